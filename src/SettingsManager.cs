/*
 * Handles menu navigation and player options on a UI canvas. Update keeps looking up the
 * PersistantValues on the object named _GameManager until it finds it. The first time the options
 * screen is active, Update copies the stored preferences into the slider and toggles.
 * UpdatePlayerPrefs writes the controls back and saves them, and both paths refresh the
 * sensitivity label. The Show and Hide methods switch screens and set the canvas to screen-space
 * overlay. ShowMainmenu pauses time, and ShowGameScreen resumes it and restarts the current play
 * state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{	
	public RectTransform MainMenu;
	public RectTransform OptionsScreen;
	public RectTransform HelpScreen;
	public RectTransform LeaderboardScreen;
	public RectTransform SlotsImage;
	public RectTransform BigSlotsImage;
	public RectTransform ActionImage;
	public RectTransform BigActionImage;
	[SerializeField] private Text aimSensLabel;

	private PersistantValues persistantValues;
	/// <summary>
	/// Cleared after the first apply, so the controls are filled from stored values only once;
	/// applying them every frame would reset the player's edits.
	/// </summary>
	private bool applyPrefs = true;

	public void Update()
	{	
		// Searched by name every frame until found; persistantValues stays null while no object
		// named _GameManager exists, and nothing is applied until then.
		if(GameObject.Find("_GameManager") && persistantValues == null)
		{	
			persistantValues = GameObject.Find("_GameManager").GetComponent<PersistantValues>();
		}

		if(persistantValues && OptionsScreen.gameObject.activeInHierarchy && applyPrefs)
		{	
			this.applyPrefs = false;
			this.ApplyPlayerPrefs();
		}
	}

	public void ApplyPlayerPrefs()
	{	
		// Reloads the stored preferences before copying them, so the controls show the saved
		// values rather than any unsaved ones.
		persistantValues.LoadPlayerPrefs();

		this.transform.Find("PlayerOptions/ControlOptions/AimSensitivty/Slider").GetComponent<Slider>().value = persistantValues.AimSensitivity;
		this.transform.Find("PlayerOptions/GoreOptions/ShowBloodSpray/Toggle").GetComponent<Toggle>().isOn = persistantValues.ShowBloodSpray;
		this.transform.Find("PlayerOptions/GoreOptions/ShowScreenSpatter/Toggle").GetComponent<Toggle>().isOn = persistantValues.ShowScreenSpatter;

		this.UpdatePrefLabels ();
	}

	public void UpdatePlayerPrefs()
	{	
		// The slider value is truncated to an int, so 7.8 is stored as 7.
		persistantValues.AimSensitivity = (int)this.transform.Find("PlayerOptions/ControlOptions/AimSensitivty/Slider").GetComponent<Slider>().value;
		persistantValues.ShowBloodSpray = this.transform.Find("PlayerOptions/GoreOptions/ShowBloodSpray/Toggle").GetComponent<Toggle>().isOn;
		persistantValues.ShowScreenSpatter = this.transform.Find("PlayerOptions/GoreOptions/ShowScreenSpatter/Toggle").GetComponent<Toggle>().isOn;

		persistantValues.SavePlayerPrefs();

		this.UpdatePrefLabels ();
	}

	void UpdatePrefLabels()
	{	
		// Shows the sensitivity times ten as a percentage, so 7 reads "70%"; the "##0" format
		// keeps at least one digit, so 0 reads "0%".
		aimSensLabel.text = (persistantValues.AimSensitivity * 10).ToString ("##0") + "%";
	}

	public void ShowGameScreen()
	{	

		this.LeaderboardScreen.gameObject.SetActive (false);
		this.OptionsScreen.gameObject.SetActive (false);
		this.MainMenu.gameObject.SetActive (false);
		
		//restart game play
		if(GetComponent<GameManager>().CurrentPlayState == GameManager.PlayStates.Action)
		{
			// Only the Action and Slots states restart play; any other state just hides the
			// screens and resumes time.
			GetComponent<GameManager>().DoActionPlay();
		}
		else if(GetComponent<GameManager>().CurrentPlayState == GameManager.PlayStates.Slots)
		{
			GetComponent<GameManager>().DoSlotsPlay();
		}

		// Undoes the pause set by ShowMainmenu.
		Time.timeScale = 1;
	}

	public void ShowMainmenu()
	{	
		//save the slot values
		if(GetComponentInChildren<SlotAutoPlay>() != null)
		{
			// Slot values are copied into the account and saved only when a SlotAutoPlay child
			// exists.
			GetComponentInChildren<SlotAutoPlay>().SaveSlotValues();
			GetComponent<PersistantValues>().SaveAccountData();
		}

		GetComponent<GameManager>().SlotScreen.SetActive(false);
		GetComponent<GameManager>().PlayerObject.SetActive(false);

		// A time scale of 0 stops time-scaled updates and Invoke timers while the main menu is up.
		Time.timeScale = 0;
		GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
		GetComponent<GameManager>().SocialScreen.SetActive(false);

		this.HelpScreen.gameObject.SetActive (false);
		this.OptionsScreen.gameObject.SetActive (false);
		this.MainMenu.gameObject.SetActive (true);
	}

	public void ShowOptions()
	{
		GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;

		this.HelpScreen.gameObject.SetActive (false);
		this.MainMenu.gameObject.SetActive (false);
		this.OptionsScreen.gameObject.SetActive (true);
	}

	public void ShowLeaderboard()
	{
		// Requests the scores before the leaderboard screen is made active.
		GetComponent<SocialManager> ().LeaderboardsScores ();
		GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;

		this.LeaderboardScreen.gameObject.SetActive(true);
	}

	public void HideLeaderboard()
	{
		
		this.LeaderboardScreen.gameObject.SetActive(false);
	}

	public void ShowHelp()
	{
		GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
		this.OptionsScreen.gameObject.SetActive (false);
		this.HelpScreen.gameObject.SetActive (true);
	}

	public void ShowBigSlotsHelp()
	{
		BigSlotsImage.gameObject.SetActive (true);
	}

	public void HideBigSlotsHelp()
	{
		BigSlotsImage.gameObject.SetActive (false);
	}

	public void ShowBigActionHelp()
	{
		BigActionImage.gameObject.SetActive (true);
	}

	public void HideBigActionHelp()
	{
		BigActionImage.gameObject.SetActive (false);
	}
}
