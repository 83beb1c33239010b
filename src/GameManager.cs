/*
 * Drives the game's screen flow through the PlayStates values: login and registration screens, a
 * slots screen, a timed get-ready pause, an action round with the player and enemies, and a round
 * summary. Update polls the two login states each frame and moves to Action once the platform user
 * is authenticated. StartNewGame leads through DoSlotsPlay to SetupSlotsPlay, and GoToAction
 * waits, then calls DoActionPlay, which calls SetupActionPlay. Sibling components
 * (PersistantValues, RoundSummary, SettingsManager, AudioSource, Canvas) are fetched on the same
 * GameObject and carry the saved progress between screens.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using Combu;
using CSFramework;
using RAIN.Minds;
using RAIN.Core;
using RAIN.Perception;
using RAIN.Motion;
using RAIN.Navigation;
using RAIN.Animation;
using RAIN.Utility;
using RAIN.Action;
using RAIN.Navigation.Graph;
using RAIN.BehaviorTrees;
using RAIN.Navigation.Targets;
using RAIN.Util;
using UnityEngine.UI;
using TMPro;

public class GameManager : MonoBehaviour 
{

	public enum PlayStates{Login, NewUser, Action, Summary, Slots, DoAd}

	public GameObject PlayerObject;
	public PlayStates CurrentPlayState;
	public EnemySpawnerManager enemySpawner;
	public GameObject MobileUI;
	public GameObject StartGameButton;
	public GameObject QuitGameButton;
	public GameObject ActionHUD;
	public GameObject RoundSummaryScreen;
	public GameObject MainMenuScreen;
	public GameObject PlayerOptionsScreen;
	public GameObject SlotScreen;
	public ParticleSystem CoinEmitter;
	public GameObject SocialScreen;
	public ScrollRect LeaderboardList;
	public RectTransform LeaderboardEntryTemplate;
	public RectTransform DeathMessage;
	public TextMeshProUGUI PenaltyText;
	public Camera SlotsCamera;
	public Button ActionButton;
	public CustomSlot CustomSlot;
	public TextMeshProUGUI GetReadyText;
	public AudioClip ReadyForAcionSound;
	public AudioClip RoundSummarySound;
	public int DeathPenaltyAmount = 1000;
	public float DisplayRoundSummaryTime = 5.0f;
	public float DisplayGetReadyTime = 3.0f;
	[HideInInspector] public bool SpawnEnemies = true;
	[HideInInspector] public bool ActionButtonInertactable = true;
	public bool EndOfAction = false;

	[HideInInspector] public bool GameInProgress = false;
	private PersistantValues persistantValues;

	[SerializeField] private GameObject leftController;
	[SerializeField] private GameObject rightController;

	//initialisation
	void Start () 
	{
		// Scene objects are found by name. If one is renamed, Find returns null and the later
		// SetActive or GetComponent calls throw.
		PlayerObject = GameObject.Find("_Player");
		MobileUI = GameObject.Find("RootUI");
		persistantValues = GetComponent<PersistantValues>();
		enemySpawner = GameObject.Find("_EnemySpawners").GetComponent<EnemySpawnerManager>();

		// A button assigned in the Inspector is kept, and only an unset one falls back to the
		// child path lookup.
		if(StartGameButton == null)
		{
			StartGameButton = transform.Find("MainMenu/StartGameButton").gameObject;
		}

		if(QuitGameButton == null)
		{
			QuitGameButton = transform.Find("MainMenu/QuitGameButton").gameObject;	
		}

		GetComponent<SettingsManager>().ShowMainmenu();
	}

	void Update()
	{

		// DoUserLogin runs every frame while in Login, so the paused, player-hidden screen is
		// applied again each time.
		if(CurrentPlayState == PlayStates.Login)
		{
			DoUserLogin();
		}
		else if (CurrentPlayState == PlayStates.NewUser)
		{
			DoUserRegistration();
		}

		// This check comes after the calls above, so authentication switches the state to Action
		// in the same frame and ends the repeated calls.
		if(CurrentPlayState == PlayStates.Login || CurrentPlayState == PlayStates.NewUser)
		{
			if(CombuManager.platform.localUser.authenticated)
			{
				CurrentPlayState = PlayStates.Action;
				GetComponent<SettingsManager>().ShowMainmenu();
			}
		}


	}

	public void DoUserLogin()
	{
		CurrentPlayState = PlayStates.Login;
		PlayerObject.SetActive(false);
		MobileUI.SetActive(false);
		// A time scale of zero freezes scaled time, including Invoke timers, until StartNewGame
		// sets it back to 1.
		Time.timeScale = 0;
		SocialScreen.SetActive(true);
		SocialScreen.transform.Find("Register").gameObject.SetActive(false);
		SocialScreen.transform.Find("Login").gameObject.SetActive(true);
	}

	public void DoUserRegistration()
	{
		CurrentPlayState = PlayStates.NewUser;
		SocialScreen.transform.Find("Login").gameObject.SetActive(false);
		SocialScreen.transform.Find("Register").gameObject.SetActive(true);
	}

	public void GoToAction()
	{
		// A press is ignored while the slot is in any state other than Idle.
		if (CustomSlot.state != CustomSlot.State.Idle) 
		{
			return;
		}
		
		// Progress is saved before the delay starts, so the values are stored before the action
		// screen is set up.
		GetComponent<RoundSummary>().Reset();
		SlotScreen.GetComponent<SlotAutoPlay>().SaveSlotValues();
		GetComponent<PersistantValues>().SavePlayerPrefs();
		ActionButton.interactable = false;
		persistantValues.HasPlayedOnce = true;
		GetReadyText.gameObject.SetActive(true);
		GetComponent<AudioSource>().clip = ReadyForAcionSound;
		GetComponent<AudioSource>().Play();
		// Invoke calls the method by its name string after DisplayGetReadyTime seconds of scaled
		// time, 3 by default, so renaming DoActionPlay breaks it without a compile error.
		Invoke("DoActionPlay", DisplayGetReadyTime);
		ActionButtonInertactable = false;
	}

	public void SetupActionPlay()
	{
		SlotScreen.SetActive(false);
		EndOfAction = false;
		GameObject.Find("_Enemies").GetComponent<EnemyManager>().ForgetPlayer();
		PlayerObject.SetActive(true);
		MobileUI.SetActive(true);
		ActionHUD.SetActive(true);
		GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
		persistantValues.GetComponent<GameTimer>().Is3D = true;

		// The countdown restarts only when it has run out. For example, 0.4 is reset to TimeLimit,
		// while 42 carries over into the new round.
		if(persistantValues.GetComponent<GameTimer>().CountdownTime < 1)
		{
			persistantValues.GetComponent<GameTimer>().CountdownTime = persistantValues.GetComponent<GameTimer>().TimeLimit;
		}

		RefreshPlayerAmmo();
	}

	public void DoActionPlay()
	{
		persistantValues.SavePlayerPrefs();
		SetupActionPlay();

		// GoToAction has already set HasPlayedOnce, so on that path enemies spawn only when
		// arriving from a state other than Action, such as Slots after DoSlotsPlay.
		if(CurrentPlayState != PlayStates.Action|| !GetComponent<PersistantValues>().HasPlayedOnce)
		{
			GetComponent<PersistantValues>().HasPlayedOnce = true;
			enemySpawner.SpawnEnemies();
			CurrentPlayState = PlayStates.Action;
			RefreshPlayerAmmo();
		}

	}
	public void SetupSlotsPlay()
	{
		// Prefs are loaded first so that the slot refresh below reads the saved values.
		GetComponent<PersistantValues>().LoadPlayerPrefs();

		if(!SlotScreen.gameObject.activeSelf)
		{
			SlotScreen.gameObject.SetActive(true);
		}

		SlotScreen.GetComponent<SlotAutoPlay>().UpdateSlotValues();
		SlotScreen.GetComponent<SlotAutoPlay>().RefreshSlotValues();
		RoundSummaryScreen.SetActive(false);
		enemySpawner.DisableSpawners();
		PlayerObject.SetActive(false);
		
		GameObject.Find("_Enemies").GetComponent<EnemyManager>().ForgetPlayer();
		RoundSummaryScreen.SetActive(false);
		MobileUI.SetActive(false);
		ActionHUD.SetActive(false);
		GetReadyText.gameObject.SetActive(false);
		SlotScreen.SetActive(true);

	}

	public void DoSlotsPlay()
	{
		SetupSlotsPlay();
		// The slots screen renders through a camera, while SetupActionPlay switches the same
		// canvas back to overlay.
		GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
		CurrentPlayState = PlayStates.Slots;
		SlotScreen.GetComponent<SlotAutoPlay>().CanOfferAd = true;
		ActionButtonInertactable = true;
	}

	public void ShowRoundSummary()
	{
		EndOfAction = true;
		// Both touch controllers are reset before the mobile UI is hidden.
		leftController.GetComponent<vp_UITouchController>().ResetController();
		rightController.GetComponent<vp_UITouchControllerLook>().ResetController();
		MobileUI.SetActive(false);
		RoundSummaryScreen.SetActive(true);
		// The "0" format prints each total as a whole number with no decimals.
		RoundSummaryScreen.transform.FindChild("Earnings").GetComponent<TextMeshProUGUI>().text = GetComponent<RoundSummary>().moneyMade.ToString("0");
		RoundSummaryScreen.transform.FindChild("Shots").GetComponent<TextMeshProUGUI>().text = GetComponent<RoundSummary>().shotsFired.ToString("0");
		RoundSummaryScreen.transform.FindChild("Kills").GetComponent<TextMeshProUGUI>().text = GetComponent<RoundSummary>().zombiesEliminated.ToString("0");		
		GetComponent<AudioSource>().clip = RoundSummarySound;
		GetComponent<AudioSource>().Play();
		// The game pauses on the summary. In this class only StartNewGame sets the time scale back
		// to 1.
		Time.timeScale = 0;
	}

	public void StartNewGame()
	{
		// A running game cannot be restarted here; ContinueCurrentGame handles the opposite case.
		if (GameInProgress)
		{
			return;          
		}

		Time.timeScale = 1;
		GameInProgress = true;
		persistantValues.SaveAccountData();
		persistantValues.GetComponent<GameTimer>().Is3D = false;		
		// The start button's own clip is borrowed as the start sound.
		GetComponent<AudioSource>().clip = StartGameButton.GetComponent<AudioSource>().clip;
		GetComponent<AudioSource>().Play();
		MainMenuScreen.SetActive(false);
		DoSlotsPlay();
	}

	public void ContinueCurrentGame()
	{
		if (!GameInProgress)
		{
			return;          
		}

		GetComponent<AudioSource>().clip = StartGameButton.GetComponent<AudioSource>().clip;
		GetComponent<AudioSource>().Play();
		GetComponent<SettingsManager>().ShowGameScreen();
	}

	public void UpdateOnlineScore()
	{
		GetComponent<SocialManager>().LeaderboardsPost();

	}

	public void RefreshLeaderboardsScores()
	{
		GetComponent<SocialManager>().LeaderboardsScores();	
	}

	public void QuitGame()
	{
		Application.Quit();
	}

	public void RefreshPlayerAmmo()
	{
		// The weapon pickup and its ammo pickup are given to the player's collider. DoActionPlay
		// can call this a second time in one setup.
		GameObject.Find("_Pickups/TommyGun").GetComponent<vp_ItemPickup>().TryGiveTo(GameObject.Find("_Player").GetComponent<Collider>());
		GameObject.Find("_Pickups/TommyGunAmmo").GetComponent<vp_ItemPickup>().TryGiveTo(GameObject.Find("_Player").GetComponent<Collider>());
	}

	public void SpitCoins(int emissionRate, float duration)
	{
		CoinEmitter.emissionRate = emissionRate;
		CoinEmitter.Play();
		// After duration seconds of scaled time the emitter is stopped.
		Invoke("StopSpitCoins", duration);
	}

	void StopSpitCoins()
	{
		CoinEmitter.Stop();
	}

	public void ShowDeathMessage(int penaltyAmount)
	{

		PenaltyText.text = penaltyAmount.ToString() + " credits have been deducted from your account.";
		DeathMessage.gameObject.SetActive(true);
		// The message hides itself after 3 seconds of scaled time.
		Invoke("HideDeathMessage", 3);
	}

	void HideDeathMessage()
	{
		DeathMessage.gameObject.SetActive(false);
	}
}
