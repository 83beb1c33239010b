using UnityEngine;
using Elona.Slot;
using CSFramework;


/// <summary>
/// Keeps the slot machine's balance, bet, lines and round in step with PersistantValues and starts
/// rounds when requested.
/// </summary>
public class SlotAutoPlay : MonoBehaviour {

	public bool CanOfferAd = true;
	public ElosUI slotsUI;
	[HideInInspector]
	public bool OfferingAd = false;

	[SerializeField] private CustomSlot customSlot;
	public CustomSlot.State machineState;

	private PersistantValues persistantValues;
	private bool autoPlayTriggered;
	private bool pollSlots = true;
	private bool refreshSlotLines = true;

	void Start()
	{	
		persistantValues = GameObject.Find("_GameManager").GetComponent<PersistantValues>();

		persistantValues.LoadPlayerPrefs ();
		this.RefreshSlotValues ();
	}

	void Update()
	{
		machineState = customSlot.state;

		if(pollSlots){
		
			pollSlots = false;
			// Polling runs every quarter second, and pollSlots stays false until PollSlots re-arms
			// it, so only one poll is pending at a time.
			Invoke ("PollSlots", 0.25f);
		}
	}

	//refresh the slot lines and UI from the Persistant Values
	public void RefreshSlotValues()
	{
		if(!this.transform.gameObject.activeSelf){
			return;
		}
		//prevent the values from updating while an autoplay round is running
		if(autoPlayTriggered && machineState != CustomSlot.State.Idle)
		{	
			return;
		}

		if (customSlot.lineManager.activeLines != persistantValues.ActiveLines && refreshSlotLines) {
			refreshSlotLines = false;

			// Enables the lines the machine lacks; it has no way to disable one.
			for (int i = customSlot.lineManager.activeLines; i < persistantValues.ActiveLines; i++) {

				customSlot.lineManager.EnableNextLine ();
			}
		}
		slotsUI.RefreshMoney();
		slotsUI.RefreshBet();
		slotsUI.RefreshRoundInfo ();
	}

	//update the CustomSlot values for this script
	public void UpdateSlotValues()
	{
		if(customSlot.gameInfo.balance != persistantValues.PlayerAccountBalance) 
		{
			customSlot.gameInfo.balance = persistantValues.PlayerAccountBalance;
		}

		if(customSlot.gameInfo.bet != persistantValues.BetPerLine)
		{
			customSlot.gameInfo.bet = persistantValues.BetPerLine;
		}

		if(customSlot.gameInfo.roundsCompleted != persistantValues.CurrentPlayRound - 1)
		{	
			//the completed rounds are one behind the current play round
			customSlot.gameInfo.roundsCompleted = persistantValues.CurrentPlayRound - 1;
		}
	}

	public void SaveSlotValues()
	{	
		persistantValues.PlayerAccountBalance = customSlot.gameInfo.balance;
		persistantValues.ActiveLines = customSlot.lineManager.activeLines;
		persistantValues.BetPerLine = customSlot.gameInfo.bet;
		// Stored as the next round to play, one ahead of the completed count; UpdateSlotValues
		// reverses this.
		persistantValues.CurrentPlayRound = customSlot.gameInfo.roundsCompleted + 1;
	}

	void PollSlots()
	{	
		
		if(this.transform.parent.GetComponent<GameManager>().CurrentPlayState == GameManager.PlayStates.Slots)
		{
			if (!refreshSlotLines) {
				
				refreshSlotLines = true;
			}

			this.RefreshSlotValues ();
			
			if(persistantValues.DoSlotsStart)
			{
				this.RefreshSlotValues ();
				persistantValues.DoSlotsStart = false;

				autoPlayTriggered = true;
				customSlot.Play();
			}
		}
			

		// Only in slot play: the poll pending when the slot screen hides for an action round still
		// runs, and saving the machine then would undo the round's earnings.
		// The machine's own state: machineState still reads Idle right after Play.
		if(autoPlayTriggered && customSlot.state == CustomSlot.State.Idle && this.transform.parent.GetComponent<GameManager>().CurrentPlayState == GameManager.PlayStates.Slots)
		{	
			//Save slots to the account once around the loop
			this.SaveSlotValues();
			autoPlayTriggered = false;

			// A RoundsPerRewardAdd of 1 offers on every round; zero would divide by zero in the
			// modulo.
			if(persistantValues.CurrentPlayRound % this.transform.parent.GetComponent<UnityAddManager>().RoundsPerRewardAdd == 0 || this.transform.parent.GetComponent<UnityAddManager>().RoundsPerRewardAdd == 1)
			{	
				if(CanOfferAd && persistantValues.ShowAdOffers)
				{
					this.CheckOfferAd();
				}
			}

			if (this.transform.parent.GetComponent<GameManager> ().ActionButtonInertactable) {
				this.transform.parent.GetComponent<GameManager> ().ActionButton.interactable = true;
			}
		}

		pollSlots = true;
	}

	void CheckOfferAd()
	{	
		if(CanOfferAd == false)
		{
			return;
		}

		// Cleared before showing, so one SlotAutoPlay instance offers the ad at most once.
		CanOfferAd = false;
		this.transform.parent.GetComponent<UnityAddManager>().ShowRewardAdOffer();
	}
}
