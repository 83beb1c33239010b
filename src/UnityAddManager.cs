/*
 * Wraps Unity Ads. Setting DoSimpleAd or DoRewardAd makes the next Update clear the flag and show
 * one ad. The reward offer panel asks first, and agreeing sets DoRewardAd. A finished rewarded
 * video adds rewardForWatchingAdd to the balance, saves it, pushes it into the slot machine and
 * plays the panel's sound.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAddManager : MonoBehaviour {
	
	public bool DoSimpleAd;
	public bool DoRewardAd;


	[SerializeField] private GameObject AdsConfirmationUI;
	public int RoundsPerAdd = 3;
	/// <summary>
	/// Read by SlotAutoPlay, which offers an ad when the round is a multiple of this value; a value
	/// of 1 offers every round.
	/// </summary>
	public int RoundsPerRewardAdd = 5;

	[SerializeField] private int rewardForWatchingAdd = 750;

	private void Update(){

		if(DoSimpleAd){

			DoSimpleAd = false;
			ShowAd ();
		}

		if(DoRewardAd){

			DoRewardAd = false;
			ShowRewardAd ();
		}
	}

	public void ShowRewardAdOffer()
	{
		AdsConfirmationUI.SetActive (true);
	}

	public void AgreeToRewardAdOffer()
	{
		AdsConfirmationUI.SetActive (false);
		this.DoRewardAd = true;
	}

	public void CancelRewardAdOffer()
	{
		AdsConfirmationUI.SetActive (false);
	}

	public void ShowAd()
	{
		// When no ad is ready, nothing is shown and nothing is retried.
		if (Advertisement.IsReady ())
		{
			Advertisement.Show();
		}
	}

	public void ShowRewardAd()
	{
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
	}

	private void HandleShowResult (ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");

			//add some extra cash
			this.GetComponent<PersistantValues> ().PlayerAccountBalance += rewardForWatchingAdd;
			this.GetComponent<PersistantValues> ().SaveAccountData ();


			// UpdateSlotValues first copies the new balance into the machine, then
			// RefreshSlotValues redraws the money display.
			this.GetComponent<GameManager> ().SlotScreen.GetComponent<SlotAutoPlay> ().UpdateSlotValues ();
			this.GetComponent<GameManager> ().SlotScreen.GetComponent<SlotAutoPlay> ().RefreshSlotValues ();

			//play money sound
			GameObject.Find ("_GameManager").GetComponent<AudioSource> ().clip = AdsConfirmationUI.GetComponent<AudioSource> ().clip;
			GameObject.Find ("_GameManager").GetComponent<AudioSource> ().Play ();

			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}
}
