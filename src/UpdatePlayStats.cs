/*
 * Shows the account balance and round number from the _GameManager's PersistantValues, rewriting
 * both texts every frame.
 */
using UnityEngine;
using TMPro;

public class UpdatePlayStats : MonoBehaviour {

	public TextMeshProUGUI PlayerAccountBalance;
	public TextMeshProUGUI CurrentRound;

	private PersistantValues persistantValues;

	void Start()
	{	
		persistantValues = GameObject.Find("_GameManager").GetComponent<PersistantValues> ();

		// Replaces any inspector-assigned fields with the children at these paths.
		this.PlayerAccountBalance = this.transform.Find ("BalanceContainer/BalanceText").GetComponent<TextMeshProUGUI> ();
		this.CurrentRound = this.transform.Find("Round").GetComponent<TextMeshProUGUI>();
	}

	void Update()
	{	
		this.PlayerAccountBalance.text = persistantValues.PlayerAccountBalance.ToString();
		// Two spaces follow the word, for example "Round  4".
		this.CurrentRound.text = "Round  " + persistantValues.CurrentPlayRound.ToString();
	}
}
