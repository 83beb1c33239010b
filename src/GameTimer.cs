using UnityEngine;

/// <summary>
/// Counts an action round down from TimeLimit, shows the round summary at zero and, after the
/// summary's display time, goes back to slot play.
/// </summary>
public class GameTimer : MonoBehaviour
{
	// True while an action round or its summary is on.
	public bool Is3D = false;
	public float CountdownTime = 0;
	public float TimeLimit = 60;

	private float summaryTime;

	void Update()
	{
		if (!Is3D)
		{
			return;
		}

		GameManager gameManager = GetComponent<GameManager>();

		if (!gameManager.EndOfAction)
		{
			CountdownTime -= Time.deltaTime;
			if (CountdownTime <= 0)
			{
				CountdownTime = 0;
				summaryTime = 0;
				gameManager.ShowRoundSummary();
			}
		}
		// The summary pauses the game, so its display time is counted unscaled.
		else if ((summaryTime += Time.unscaledDeltaTime) >= gameManager.DisplayRoundSummaryTime)
		{
			Is3D = false;
			gameManager.DoSlotsPlay();
			Time.timeScale = 1;
		}
	}
}
