// Each test builds the Main scene through the example's own code and drives frames through the
// engine stand-in, whose state is global: the tests do not run in parallel.
using System.IO;
using System.Linq;
using Combu;
using CSFramework;
using RAIN.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests drive sign-in, the main menu, options, help, the leaderboard, the slot machine, reward
/// ads, the action round, round summaries, gore settings and enemy spawning. Each asserts on scene
/// objects found by path, saved PlayerPrefs values and component state, with time advanced through
/// Engine.Frame and Engine.Run.
/// </summary>
public class GameTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this runs before each one and every test
	/// starts from a freshly loaded Main scene.
	/// </summary>
	public GameTests()
	{
		// A new temporary file for every test, so balances and options saved by an earlier test
		// are not read back.
		PlayerPrefs.path = Path.GetTempFileName();
		// Each test gets its own platform object rather than one left behind by a previous test.
		CombuManager.platform = new CombuPlatform();
		// QuitRequested is global engine state, so a quit asserted by one test must not carry into
		// the next.
		Engine.QuitRequested = false;
		Scenes.Register();
		Load("Main");
	}

	/// <summary>
	/// Steps one frame after loading, so the scene has been through a frame before any assertion.
	/// </summary>
	static void Load(string scene)
	{
		Engine.Load(scene);
		Engine.Frame();
	}

	// A new start of the game: nobody is signed in.
	static void Restart()
	{
		// Only the local user is replaced, so registered accounts and PlayerPrefs survive. Logging
		// back in after this restores a saved balance.
		CombuManager.platform.localUser = new CombuUser();
		Load("Main");
	}

	/// <summary>
	/// The default path is the manager object. If no object matches the path, GameObject.Find
	/// returns null and the call throws.
	/// </summary>
	static T Get<T>(string path = "_GameManager") { return GameObject.Find(path).GetComponent<T>(); }
	static GameManager Game { get { return Get<GameManager>(); } }
	static PersistantValues Values { get { return Get<PersistantValues>(); } }
	static RoundSummary Summary { get { return Get<RoundSummary>(); } }
	static string Text(string path) { return Get<TextMeshProUGUI>("_GameManager/" + path).text; }
	/// <summary>
	/// In Unity, GameObject.Find returns only active objects, so a hidden panel counts as not
	/// shown.
	/// </summary>
	static bool Shown(string path) { return GameObject.Find("_GameManager/" + path) != null; }
	/// <summary>
	/// The direct children of _Enemies, listed through Transform's enumerator.
	/// </summary>
	static Transform[] Enemies { get { return GameObject.Find("_Enemies").transform.Cast<Transform>().ToArray(); } }

	static void Type(string panel, string userName, string password)
	{
		Get<InputField>("_GameManager/SocialScreen/" + panel + "/UserName").text = userName;
		Get<InputField>("_GameManager/SocialScreen/" + panel + "/Password").text = password;
		// Any panel name other than "Login" presses Register.
		if (panel == "Login") Get<SocialManager>().Login(); else Get<SocialManager>().Register();
		Engine.Frame();
	}

	/// <summary>
	/// Steps a frame so the registration panel is up before its fields are filled. The fixed
	/// password "secret" is what later logins reuse.
	/// </summary>
	static void SignIn(string userName = "alice")
	{
		Game.DoUserRegistration();
		Engine.Frame();
		Type("Register", userName, "secret");
	}

	/// <summary>
	/// Runs 2 seconds so one spin finishes. The time limit is set before GoToAction so the round's
	/// countdown uses it. The 3.1 seconds cover the get-ready phase, since the slot screen is still
	/// up at 2.8 seconds and gone at 3.1.
	/// </summary>
	static void StartAction(float timeLimit = 60)
	{
		SignIn();
		Game.StartNewGame();
		Values.DoSlotsStart = true;
		Engine.Run(2);
		Get<GameTimer>().TimeLimit = timeLimit;
		Game.GoToAction();
		Engine.Run(3.1f);
	}

	[Fact]
	public void SplashFadesInHoldsAndLoadsTheMainScene()
	{
		Load("Splash");
		Image fade = Get<Image>("Splash");
		// Run times add up: the checks fall at 0.8, 3.8, 5.8 and 10.8 seconds after loading.
		Engine.Run(0.8f);
		Assert.Equal(1, fade.color.a);
		Engine.Run(3);
		Assert.False(fade.enabled);
		Engine.Run(2);
		Assert.Equal("Splash", Engine.Scene);
		Engine.Run(5);
		Assert.Equal("Main", Engine.Scene);
	}

	[Fact]
	public void RefusedSignInsLeaveTheLoginPanelUp()
	{
		Assert.True(Shown("SocialScreen/Login"));
		// The game stays paused until someone signs in.
		Assert.Equal(0, Time.timeScale);
		// Logging in to an account that was never registered is refused.
		Type("Login", "alice", "secret");
		Assert.True(Shown("SocialScreen/Login"));
		Game.DoUserRegistration();
		// An empty password is refused.
		Type("Register", "alice", "");
		Assert.True(Shown("SocialScreen/Register"));
		SignIn();
		Restart();
		// Registering alice a second time, after a restart, is refused as a duplicate.
		SignIn();
		Assert.True(Shown("SocialScreen/Register"));
		Game.DoUserLogin();
		Type("Login", "alice", "wrong");
		Assert.True(Shown("SocialScreen/Login"));
		Assert.False(CombuManager.platform.localUser.authenticated);
	}

	[Fact]
	public void SignInShowsTheMainMenuAndLoadsTheSavedAccount()
	{
		SignIn();
		Assert.False(Shown("SocialScreen"));
		Assert.True(Shown("MainMenu"));
		Values.PlayerAccountBalance = 4321;
		// After StartNewGame and a restart, the balance reads 1000 until alice logs back in, and
		// then reads 4321 again.
		Game.StartNewGame();
		Restart();
		Assert.Equal(1000, Values.PlayerAccountBalance);
		Type("Login", "alice", "secret");
		Assert.True(Shown("MainMenu"));
		Assert.Equal(4321, Values.PlayerAccountBalance);
	}

	[Fact]
	public void MainMenuStartsContinuesPausesAndQuits()
	{
		SignIn();
		Assert.Equal("Start New Game", Text("MainMenu/StartGameButton/ButtonText"));
		Game.StartNewGame();
		Assert.True(Shown("SlotScreen") && !Shown("MainMenu"));
		Values.DoSlotsStart = true;
		Engine.Run(2);
		// Keys are prefixed with the user name. After a full spin the saved balance is still the
		// starting 1000. Returning to the menu below is what stores the machine's balance and the
		// round.
		Assert.Equal(1000, PlayerPrefs.GetInt("alice/Balance", 0));
		Get<SettingsManager>().ShowMainmenu();
		Engine.Frame();
		Assert.Equal("Continue Game", Text("MainMenu/StartGameButton/ButtonText"));
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("MainMenu") && !Shown("SlotScreen"));
		Assert.Equal(Game.CustomSlot.gameInfo.balance, PlayerPrefs.GetInt("alice/Balance", 0));
		// One spin moved the round from 1 to 2.
		Assert.Equal(2, PlayerPrefs.GetInt("alice/Round", 0));
		Get<ExitGame>("_GameManager/MainMenu/QuitGameButton").ExitThisGame();
		Assert.True(Engine.QuitRequested);
		// Cleared so that the QuitGame check below proves itself.
		Engine.QuitRequested = false;
		Game.ContinueCurrentGame();
		Assert.Equal(1, Time.timeScale);
		Assert.True(Shown("SlotScreen"));
		Game.QuitGame();
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void OptionsTakeTheSavedValuesOnceAndSaveChanges()
	{
		// Written before sign-in, so the options panel must read them when it opens.
		PlayerPrefs.SetInt("AimSensitivity", 8);
		PlayerPrefs.SetInt("ShowBloodSpray", 0);
		SignIn();
		Get<SettingsManager>().ShowOptions();
		Engine.Frame();
		Slider slider = Get<Slider>("_GameManager/PlayerOptions/ControlOptions/AimSensitivty/Slider");
		Assert.Equal(8, slider.value);
		Assert.False(Get<Toggle>("_GameManager/PlayerOptions/GoreOptions/ShowBloodSpray/Toggle").isOn);
		// The label shows the slider value times ten as a percentage: 8 gives "80%".
		Assert.Equal("80%", Get<Text>("_GameManager/PlayerOptions/ControlOptions/AimSensitivty/Label").text);
		slider.value = 7;
		Get<Toggle>("_GameManager/PlayerOptions/GoreOptions/ShowScreenSpatter/Toggle").isOn = false;
		// Writes the UI values back. The slider keeps 7 instead of being reset from the stored 8.
		Get<SettingsManager>().UpdatePlayerPrefs();
		Engine.Frame();
		Assert.Equal(7, slider.value);
		Assert.Equal("70%", Get<Text>("_GameManager/PlayerOptions/ControlOptions/AimSensitivty/Label").text);
		Assert.Equal(7, PlayerPrefs.GetInt("AimSensitivity", 0));
		Assert.Equal(0, PlayerPrefs.GetInt("ShowScreenSpatter", 1));
	}

	[Fact]
	public void HelpShowsAndHidesTheBigImages()
	{
		SignIn();
		SettingsManager settings = Get<SettingsManager>();
		settings.ShowHelp();
		// The small help images are shown, while the big ones stay hidden until asked for.
		Assert.True(Shown("Help/SlotsImage") && !Shown("Help/BigSlotsImage"));
		settings.ShowBigSlotsHelp();
		settings.ShowBigActionHelp();
		Assert.True(Shown("Help/BigSlotsImage") && Shown("Help/BigActionImage"));
		settings.HideBigSlotsHelp();
		settings.HideBigActionHelp();
		Assert.False(Shown("Help/BigSlotsImage") || Shown("Help/BigActionImage"));
	}

	[Fact]
	public void LeaderboardListsThePostedBalancesOnce()
	{
		SignIn("alice");
		Game.UpdateOnlineScore();
		Restart();
		SignIn("bob");
		Values.PlayerAccountBalance = 1500;
		Game.UpdateOnlineScore();
		Get<SettingsManager>().ShowLeaderboard();
		// Refreshed after the leaderboard opens. The rows are sorted by score from highest down,
		// with one row per user.
		Game.RefreshLeaderboardsScores();
		Transform list = Game.LeaderboardList.content;
		Assert.Equal(new[] { "bob 1500", "alice 1000" }, list.Cast<Transform>().Select(e => e.Find("Name").GetComponent<TextMeshProUGUI>().text + " " + e.Find("Score").GetComponent<TextMeshProUGUI>().text));
		Get<SettingsManager>().HideLeaderboard();
		Assert.False(Shown("Leaderboard"));
	}

	[Fact]
	public void SpinPlaysTheMachineAndKeepsTheRoundOneAhead()
	{
		SignIn();
		Values.CurrentPlayRound = 7;
		Game.StartNewGame();
		CustomSlot machine = Game.CustomSlot;
		// The machine's completed rounds stay one behind CurrentPlayRound: round 7 gives 6.
		Assert.Equal(6, machine.gameInfo.roundsCompleted);
		Game.ActionButton.interactable = false;
		Values.DoSlotsStart = true;
		// Half a second into the spin the balance has not changed yet.
		Engine.Run(0.5f);
		Assert.Equal(1000, Values.PlayerAccountBalance);
		Engine.Run(1.5f);
		Assert.Equal(7, machine.gameInfo.roundsCompleted);
		Assert.Equal(8, Values.CurrentPlayRound);
		// Either of two outcomes of the spin is accepted. The account then copies the machine's
		// balance.
		Assert.True(machine.gameInfo.balance == 999 || machine.gameInfo.balance == 1009);
		Assert.Equal(machine.gameInfo.balance, Values.PlayerAccountBalance);
		Assert.Equal("Balance " + machine.gameInfo.balance, Get<Text>("_GameManager/SlotScreen/UI/Balance").text);
		Assert.Equal("Round 8", Get<Text>("_GameManager/SlotScreen/UI/Round").text);
		// The action button is enabled again once the spin ends.
		Assert.True(Game.ActionButton.interactable);
		// The player adds a line to the two of the account: the machine keeps three.
		Values.ActiveLines = 2;
		Engine.Run(0.5f);
		machine.lineManager.EnableNextLine();
		Engine.Run(0.5f);
		Assert.Equal(3, machine.lineManager.activeLines);
	}

	[Fact]
	public void RewardOfferShowsOnlyOnItsRoundAndPaysWhenWatched()
	{
		SignIn();
		// Starting at round 3, the first spin reaches round 4 with no offer, and the second spin
		// reaches round 5, where the offer appears.
		Values.CurrentPlayRound = 3;
		Game.StartNewGame();
		Values.DoSlotsStart = true;
		Engine.Run(2);
		Assert.False(Shown("AdOffer"));
		Values.DoSlotsStart = true;
		Engine.Run(2);
		Assert.Equal(5, Values.CurrentPlayRound);
		Assert.True(Shown("AdOffer"));
		int balance = Values.PlayerAccountBalance;
		Get<UnityAddManager>().AgreeToRewardAdOffer();
		Engine.Frame();
		Assert.False(Shown("AdOffer"));
		// The 750 reward reaches the account, the machine and the saved balance together.
		Assert.Equal(balance + 750, Values.PlayerAccountBalance);
		Assert.Equal(balance + 750, Game.CustomSlot.gameInfo.balance);
		Assert.Equal(balance + 750, PlayerPrefs.GetInt("alice/Balance", 0));
		// The offer does not come back on later frames of the same round.
		Engine.Run(1);
		Assert.False(Shown("AdOffer"));
		Get<UnityAddManager>().ShowRewardAdOffer();
		// Showing the offer and then cancelling it leaves it hidden.
		Get<UnityAddManager>().CancelRewardAdOffer();
		Assert.False(Shown("AdOffer"));
		// Back from an action round, the offer waits for its next round.
		Get<GameTimer>().TimeLimit = 1;
		Game.GoToAction();
		// Ten seconds cover the one-second round, its summary and the return to the slot screen.
		Engine.Run(10);
		Assert.True(Shown("SlotScreen") && !Shown("AdOffer"));
		StringWriter log = new StringWriter();
		// Console output is captured to find the ad message. Afterwards, standard output is
		// restored with AutoFlush so later writes are not lost.
		System.Console.SetOut(log);
		Get<UnityAddManager>().DoSimpleAd = true;
		Engine.Frame();
		System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
		Assert.Contains("Ad shown", log.ToString());
	}

	[Fact]
	public void GoToActionGetsReadyThenStartsTheRound()
	{
		SignIn();
		Game.StartNewGame();
		Game.GoToAction();
		Assert.True(Shown("GetReadyText"));
		// The action button stays disabled during the get-ready phase.
		Assert.False(Game.ActionButton.interactable);
		Engine.Run(2.8f);
		Assert.True(Shown("SlotScreen"));
		Engine.Run(0.3f);
		Assert.False(Shown("SlotScreen"));
		Assert.True(Game.PlayerObject.activeSelf && Shown("ActionHUD"));
		Assert.Equal(60, Get<GameTimer>().CountdownTime, 0);
		// The sum is checked because the gun may already have fired during the last 0.3 seconds.
		Assert.Equal(300, Get<vp_FPWeaponShooter>("_Player/Camera").AmmoCount + Summary.shotsFired);
		Assert.Equal(5, Enemies.Length);
		// The expected text has two spaces between the word and the number.
		Assert.Equal("Round  1", Text("ActionHUD/Round"));
	}

	[Fact]
	public void GunFiresOnlyAtEnemiesInRangeAndKillsPayOnce()
	{
		GameObject wall = new GameObject("Wall", typeof(Collider));
		// The wall stands between the player and the enemies, so nothing is fired while it is
		// active.
		wall.transform.position = new Vector3(0, 1, 2);
		StartAction();
		Engine.Run(1);
		Assert.Equal(0, Summary.shotsFired);
		wall.SetActive(false);
		Engine.Run(2);
		// Only enemies within 20 on z are expected to be hit. At round 1, each takes one shot and
		// pays 2.
		Transform[] inRange = Enemies.Where(e => e.position.z <= 20).ToArray();
		Assert.Equal(inRange.Length, Summary.zombiesEliminated);
		Assert.Equal(inRange.Length, Summary.shotsFired);
		Assert.Equal(2 * inRange.Length, Summary.moneyMade);
		// The account runs ahead of the machine's balance by what the round has earned so far.
		Assert.Equal(Game.CustomSlot.gameInfo.balance + 2 * inRange.Length, Values.PlayerAccountBalance);
		// A killed enemy has its capsule collider disabled and its rigidbody kinematic.
		Assert.All(inRange, e => Assert.False(e.GetComponent<CapsuleCollider>().enabled || !e.GetComponent<Rigidbody>().isKinematic));
		Assert.All(inRange, e => Assert.Equal(0, e.GetComponentInChildren<AIRig>().AI.WorkingMemory.GetItem<float>("myHealth")));
		// Enemies out of range keep a health of 1.
		Assert.All(Enemies.Except(inRange), e => Assert.Equal(1, e.GetComponent<vp_DamageHandler>().CurrentHealth));
	}

	[Fact]
	public void RoundEndsInTheSummaryThenGoesBackToSlots()
	{
		StartAction(5);
		int balance = Game.CustomSlot.gameInfo.balance;
		Engine.Run(5);
		Assert.True(Shown("RoundSummary"));
		// The summary pauses the game.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(Summary.moneyMade.ToString(), Text("RoundSummary/Earnings"));
		Assert.Equal(Summary.shotsFired.ToString(), Text("RoundSummary/Shots"));
		Assert.Equal(Summary.zombiesEliminated.ToString(), Text("RoundSummary/Kills"));
		// Earnings are nonzero because enemies in range are shot during the five seconds.
		Assert.NotEqual(0, Summary.moneyMade);
		Engine.Run(5);
		Assert.False(Shown("RoundSummary"));
		Assert.True(Shown("SlotScreen"));
		Assert.Equal(GameManager.PlayStates.Slots, Game.CurrentPlayState);
		Assert.Equal(1, Time.timeScale);
		// Going back to slots adds the round's earnings to the machine's balance.
		Assert.Equal(balance + Summary.moneyMade, Game.CustomSlot.gameInfo.balance);
	}

	[Fact]
	public void GoreOptionsFollowTheSettings()
	{
		StartAction();
		Values.ShowBloodSpray = false;
		Engine.Frame();
		// Turning blood spray off clears each enemy's surface type, and turning it on restores
		// one.
		Assert.All(Enemies, e => Assert.Null(e.GetComponent<vp_SurfaceIdentifier>().SurfaceType));
		Values.ShowBloodSpray = true;
		Engine.Frame();
		Assert.All(Enemies, e => Assert.NotNull(e.GetComponent<vp_SurfaceIdentifier>().SurfaceType));
		BloodSpatterManager spatter = Get<BloodSpatterManager>("RootUI/BloodSpatter");
		Assert.True(spatter.CanSpatter);
		spatter.Spatter();
		Image[] overlays = spatter.gameObject.GetComponentsInChildren<Image>(false).ToArray();
		Assert.Contains(overlays, o => o.color.a > 0.3f);
		Engine.Run(2);
		// Two seconds are enough for every overlay to fade to fully clear.
		Assert.All(overlays, o => Assert.Equal(0, o.color.a));
		Values.ShowScreenSpatter = false;
		Engine.Frame();
		Assert.False(spatter.CanSpatter);
	}

	[Fact]
	public void CallsFromOtherAssetsShowMessagesCoinsAndClearEnemies()
	{
		StartAction();
		Game.ShowDeathMessage(1000);
		Assert.Equal("1000 credits have been deducted from your account.", Text("DeathMessage/PenaltyText"));
		// The coin emitter plays for about a second, and the death message is gone by three
		// seconds.
		Game.SpitCoins(20, 1);
		Assert.True(Game.CoinEmitter.isPlaying);
		Engine.Run(1.1f);
		Assert.False(Game.CoinEmitter.isPlaying);
		Engine.Run(2);
		Assert.False(Shown("DeathMessage"));
		WorkingMemory memory = Enemies[0].GetComponentInChildren<AIRig>().AI.WorkingMemory;
		memory.SetItem("playerObject", "_Player");
		// ForgetPlayer clears the player reference from an enemy's AI memory.
		Get<EnemyManager>("_Enemies").ForgetPlayer();
		Assert.Null(memory.GetItem<string>("playerObject"));
		Get<EnemyManager>("_Enemies").RemoveAllEnemies();
		Assert.All(Enemies, e => Assert.False(e.gameObject.activeSelf));
	}

	[Fact]
	public void SpawnersActivatedFollowTheRoundLessTheLiveEnemies()
	{
		EnemySpawnerManager spawner = Get<EnemySpawnerManager>("_EnemySpawners");
		Transform enemies = GameObject.Find("_Enemies").transform;
		// The cases are (round, live enemies, expected active spawners). At round 2, three live
		// enemies cut the count below Scenes.Spawners to 7. At round 1, four live enemies leave it
		// at 5.
		foreach (var (round, live, expected) in new[] { (1, 0, 5), (2, 0, Scenes.Spawners), (2, 3, 7), (1, 4, 5) })
		{
			spawner.DisableSpawners();
			// Clears the previous case's enemies before counting.
			foreach (Transform enemy in enemies) Object.Destroy(enemy.gameObject);
			// Bare objects with no components count as live enemies.
			for (int i = 0; i < live; i++) new GameObject("Enemy").transform.parent = enemies;
			Values.CurrentPlayRound = round;
			spawner.SpawnEnemies();
			Assert.Equal(expected, spawner.transform.Cast<Transform>().Count(s => s.gameObject.activeSelf));
		}
	}

	[Fact]
	public void EnemyPayAndHealthFollowTheRound()
	{
		// The cases are (round, pay per kill, max health). Rounds 1 and 5 match, round 6 differs,
		// and rounds 10 and 40 share a health of 2 while the pay grows.
		foreach (var (round, pay, health) in new[] { (1, 2, 1f), (5, 2, 1f), (6, 2, 6 / Mathf.PI), (10, 3, 2f), (40, 10, 2f) })
		{
			Load("Main");
			Values.CurrentPlayRound = round;
			// Activating one spawner gives a single enemy on the next frame.
			GameObject.Find("_EnemySpawners").transform.Find("Spawner1").gameObject.SetActive(true);
			Engine.Frame();
			vp_DamageHandler enemy = Enemies[0].GetComponent<vp_DamageHandler>();
			Assert.Equal(health, enemy.MaxHealth, 4);
			int balance = Values.PlayerAccountBalance;
			// Damage of 5 is above every listed max health, so one hit kills. Reloading Main
			// resets the kill count, so it reads 1 in each case.
			enemy.Damage(5);
			Engine.Run(0.5f);
			Assert.Equal(balance + pay, Values.PlayerAccountBalance);
			Assert.Equal(1, Summary.zombiesEliminated);
		}
	}
}
