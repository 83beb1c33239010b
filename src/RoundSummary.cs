using UnityEngine;

/// <summary>
/// Counts what one action round earned, the shots fired and the enemies killed.
/// </summary>
public class RoundSummary : MonoBehaviour
{
	public int moneyMade;
	public int shotsFired;
	public int zombiesEliminated;

	public void Reset()
	{
		moneyMade = 0;
		shotsFired = 0;
		zombiesEliminated = 0;
	}

	public void AddMoney(int amount)
	{
		moneyMade += amount;
	}

	public void AddElimination()
	{
		zombiesEliminated++;
	}
}
