using UnityEngine;
using TMPro;

/// <summary>
/// Mirrors the balance and round from PersistantValues into the HUD text every frame.
/// </summary>
public class UpdatePlayStats : MonoBehaviour {

	public TextMeshProUGUI PlayerAccountBalance;
	public TextMeshProUGUI CurrentRound;

	private PersistantValues perstantValues;

	void Start()
	{	
		perstantValues = GameObject.Find("_GameManager").GetComponent<PersistantValues> ();

		// The serialized fields are replaced by the children found at these paths.
		this.PlayerAccountBalance = this.transform.Find ("BalanceContainer/BalanceText").GetComponent<TextMeshProUGUI> ();
		this.CurrentRound = this.transform.Find("Round").GetComponent<TextMeshProUGUI>();
	}

	void Update()
	{	
		this.PlayerAccountBalance.text = perstantValues.PlayerAccountBalance.ToString();
		this.CurrentRound.text = "Round  " + perstantValues.CurrentPlayRound.ToString();
	}
}
