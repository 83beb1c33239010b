// The host's part of the scenes that Unity would load: builds their objects in code, with the names
// and paths that the scripts look up, and fills the [SerializeField] fields as Unity's loader would.
using System;
using System.Linq;
using System.Reflection;
using CSFramework;
using Elona.Slot;
using RAIN.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public const int Spawners = 8;

	/// <summary>
	/// Must run before Engine.Load, which calls Scenes[name] directly; a name not registered here
	/// throws KeyNotFoundException. The dictionary keys are also the names that a pending scene
	/// load has to match.
	/// </summary>
	public static void Register()
	{
		Engine.Scenes["Splash"] = BuildSplash;
		Engine.Scenes["Main"] = BuildMain;
	}

	/// <summary>
	/// Builds a single object. The RectTransform in the type list becomes its transform instead of
	/// a plain Transform, and NextScene names a key that Register adds.
	/// </summary>
	static void BuildSplash()
	{
		GameObject fade = new GameObject("Splash", typeof(RectTransform), typeof(Image), typeof(ScreenFadeInOut));
		fade.GetComponent<Image>().color = Color.black;
		fade.GetComponent<ScreenFadeInOut>().NextScene = "Main";
	}

	static void BuildMain()
	{
		// The types are attached in the order given, and Engine.Frame calls Awake, Start and
		// Update in that same order. The RectTransform makes ui a RectTransform, so every object
		// that Make creates below it gets one too.
		GameObject manager = new GameObject("_GameManager", typeof(RectTransform), typeof(Canvas), typeof(AudioSource), typeof(PersistantValues),
			typeof(RoundSummary), typeof(GameTimer), typeof(SocialManager), typeof(UnityAddManager), typeof(SettingsManager));
		Transform ui = manager.transform;

		// Make creates MainMenu here, and the later paths that start with "MainMenu/" find it by
		// name and only add children below it.
		GameObject menu = Make(ui, "MainMenu", typeof(MainMenu));
		Make(ui, "MainMenu/StartGameButton", typeof(Button), typeof(AudioSource));
		Make(ui, "MainMenu/StartGameButton/ButtonText", typeof(TextMeshProUGUI));
		Make(ui, "MainMenu/QuitGameButton", typeof(Button), typeof(ExitGame));

		// Only the screen itself is inactive. Children made under it later stay active themselves,
		// but activeInHierarchy is false for them, so GameObject.Find and the printed screen skip
		// them until the screen is set active.
		GameObject options = Make(ui, "PlayerOptions", false);
		Make(ui, "PlayerOptions/ControlOptions/AimSensitivty/Slider", typeof(Slider));
		Make(ui, "PlayerOptions/GoreOptions/ShowBloodSpray/Toggle", typeof(Toggle));
		Make(ui, "PlayerOptions/GoreOptions/ShowScreenSpatter/Toggle", typeof(Toggle));
		GameObject help = Make(ui, "Help", false);
		GameObject leaderboard = Make(ui, "Leaderboard", false);
		// Content must exist before the ScrollRect is filled in below. Because ui is a
		// RectTransform, Content got a RectTransform and the cast succeeds.
		Make(ui, "Leaderboard/List/Content");
		// The template stays inactive. Clones copy its active flag, so LeaderboardsScores sets
		// each clone active itself.
		GameObject template = Make(ui, "Leaderboard/EntryTemplate", false);
		Make(ui, "Leaderboard/EntryTemplate/Name", typeof(TextMeshProUGUI));
		Make(ui, "Leaderboard/EntryTemplate/Score", typeof(TextMeshProUGUI));
		Make(ui, "Leaderboard/List", typeof(ScrollRect)).GetComponent<ScrollRect>().content = (RectTransform)ui.Find("Leaderboard/List/Content");

		// Titles, where the art would say what a screen is.
		foreach (string screen in new[] { "PlayerOptions", "Help", "Help/BigSlotsImage", "Help/BigActionImage", "Leaderboard" })
		{
			// The title is the last part of the path: "Help/BigSlotsImage" gets the text
			// "BigSlotsImage". This call also creates Help/BigSlotsImage as an active object, and
			// the SettingsManager call further down finds it, adds an Image and sets it inactive.
			// If those two calls ran in the reverse order, the image would end up active.
			Make(ui, screen + "/Title", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>().text = screen.Split('/').Last();
		}
		GameObject social = Make(ui, "SocialScreen", false);
		foreach (string panel in new[] { "Login", "Register" })
		{
			// SocialManager.Field reads these through
			// SocialScreen.transform.Find("Login/UserName") and similar, so these paths have to
			// match it exactly.
			Make(ui, "SocialScreen/" + panel + "/Title", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>().text = panel;
			Make(ui, "SocialScreen/" + panel + "/UserName", typeof(InputField));
			Make(ui, "SocialScreen/" + panel + "/Password", typeof(InputField));
		}

		GameObject slotScreen = Make(ui, "SlotScreen", typeof(SlotAutoPlay));
		CustomSlot machine = Make(ui, "SlotScreen/Machine", typeof(CustomSlot)).GetComponent<CustomSlot>();
		ElosUI slotsUI = Make(ui, "SlotScreen/UI", typeof(ElosUI)).GetComponent<ElosUI>();
		// Set takes name and value pairs. These four are ElosUI's public fields, and its Refresh
		// methods write "Balance", "Bet" and "Round" lines into the three Text objects.
		Set(slotsUI, "slot", machine, "money", Text(ui, "SlotScreen/UI/Balance"), "bet", Text(ui, "SlotScreen/UI/Bet"), "roundInfo", Text(ui, "SlotScreen/UI/Round"));
		Set(slotScreen.GetComponent<SlotAutoPlay>(), "slotsUI", slotsUI, "customSlot", machine);
		Make(ui, "SlotScreen/ActionButton", typeof(Button));

		// UpdatePlayStats counts as live only while ActionHUD is active in the hierarchy, so its
		// Awake and Start wait until the HUD is first shown.
		GameObject hud = Make(ui, "ActionHUD", false, typeof(UpdatePlayStats));
		Make(ui, "ActionHUD/BalanceContainer/BalanceText", typeof(TextMeshProUGUI));
		Make(ui, "ActionHUD/Round", typeof(TextMeshProUGUI));
		GameObject summary = Make(ui, "RoundSummary", false);
		foreach (string count in new[] { "Earnings", "Shots", "Kills" }) Make(ui, "RoundSummary/" + count, typeof(TextMeshProUGUI));
		Make(ui, "GetReadyText", false, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>().text = "Get ready!";
		GameObject death = Make(ui, "DeathMessage", false);
		Make(ui, "DeathMessage/PenaltyText", typeof(TextMeshProUGUI));
		GameObject adOffer = Make(ui, "AdOffer", false, typeof(AudioSource));
		// The Text helper creates AdOffer/Text with a Text component. Because AdOffer is inactive,
		// the offer does not print until something activates it.
		Text(ui, "AdOffer/Text").text = "Watch an ad for 750 credits?";
		Make(ui, "CoinEmitter", typeof(ParticleSystem));

		// BigSlotsImage and BigActionImage are passed false, so they end up inactive even though
		// the title loop above created them active.
		Set(ui.GetComponent<SettingsManager>(), "MainMenu", menu.transform, "OptionsScreen", options.transform, "HelpScreen", help.transform,
			"LeaderboardScreen", leaderboard.transform, "SlotsImage", Make(ui, "Help/SlotsImage", typeof(Image)).transform,
			"BigSlotsImage", Make(ui, "Help/BigSlotsImage", false, typeof(Image)).transform, "ActionImage", Make(ui, "Help/ActionImage", typeof(Image)).transform,
			"BigActionImage", Make(ui, "Help/BigActionImage", false, typeof(Image)).transform, "aimSensLabel", Text(ui, "PlayerOptions/ControlOptions/AimSensitivty/Label"));
		Set(ui.GetComponent<UnityAddManager>(), "AdsConfirmationUI", adOffer);

		// The player: the camera at its eye looks down +z, where the enemies stand in a line.
		GameObject player = new GameObject("_Player", typeof(Collider));
		// The eye is a child of _Player, so vp_ItemPickup.TryGiveTo, which calls
		// GetComponentInChildren on the collider, finds this vp_FPWeaponShooter when it is given
		// _Player's Collider.
		GameObject eye = Make(player.transform, "Camera", typeof(Camera), typeof(vp_FPWeaponShooter), typeof(AutoFireGun));
		// Positions are not inherited from the parent, so both are set. Sharing a point matters
		// for the ray: from the eye, the vector to _Player's collider centre has length 0, which
		// is less than 0.25 (radius 0.5 squared), so Physics.Raycast skips that collider instead
		// of hitting the player.
		player.transform.position = eye.transform.position = new Vector3(0, 1, 0);
		Set(eye.GetComponent<AutoFireGun>(), "mainCamera", eye.GetComponent<Camera>(), "shootDistance", 20);

		// RootUI is created without a RectTransform, so the objects Make builds under it get plain
		// Transforms.
		Transform touch = new GameObject("RootUI").transform;
		GameObject left = Make(touch, "LeftController", typeof(vp_UITouchController));
		GameObject right = Make(touch, "RightController", typeof(vp_UITouchControllerLook));

		// One enemy a spawner, 4 units apart: the first five stand within the gun's shootDistance.
		vp_SurfaceType blood = new vp_SurfaceType();
		// The same vp_SurfaceType instance is also given to each zombie's vp_SurfaceIdentifier
		// below.
		Set(new GameObject("_Enemies", typeof(EnemyManager)).GetComponent<EnemyManager>(), "surface", blood);
		Transform spawnerRoot = new GameObject("_EnemySpawners", typeof(EnemySpawnerManager)).transform;
		// Spawner1 to Spawner8 start inactive. Their zombies are therefore inactive in the
		// hierarchy, and Physics.Raycast cannot hit them until a spawner is activated.
		GameObject[] spawners = Enumerable.Range(1, Spawners).Select(i => Make(spawnerRoot, "Spawner" + i, false)).ToArray();
		foreach (GameObject spawner in spawners)
		{
			GameObject zombie = Make(spawner.transform, "Zombie", typeof(vp_DamageHandler), typeof(Rigidbody), typeof(CapsuleCollider), typeof(vp_SurfaceIdentifier), typeof(EnemyAIBridge));
			// Returns 8 from the stub's layer table.
			zombie.layer = LayerMask.NameToLayer("Enemy");
			// Spawner k puts its zombie at z = 4k, from 4 up to 32. With the default collider
			// radius of 0.5, the ray from the eye meets zombie k at 4k - 0.5: 19.5 for the fifth
			// and 23.5 for the sixth.
			zombie.transform.position = new Vector3(0, 1, 4 * (Array.IndexOf(spawners, spawner) + 1));
			zombie.GetComponent<vp_SurfaceIdentifier>().SurfaceType = blood;
			Make(zombie.transform, "AI", typeof(AIRig));
		}
		Set(spawnerRoot.GetComponent<EnemySpawnerManager>(), "spawners", spawners);

		Transform pickups = new GameObject("_Pickups").transform;
		Make(pickups, "TommyGun", typeof(vp_ItemPickup)).GetComponent<vp_ItemPickup>().Ammo = 50;
		Make(pickups, "TommyGunAmmo", typeof(vp_ItemPickup)).GetComponent<vp_ItemPickup>().Ammo = 100;

		// Both overlays are made before BloodSpatter gets its component, so the Make call below
		// finds the existing BloodSpatter object and only adds BloodSpatterManager to it.
		Image[] overlays = { Make(touch, "BloodSpatter/Spatter1", typeof(Image)).GetComponent<Image>(), Make(touch, "BloodSpatter/Spatter2", typeof(Image)).GetComponent<Image>() };
		// Alpha 0 keeps both overlays invisible until their colour is changed.
		foreach (Image overlay in overlays) overlay.color = Color.clear;
		Set(Make(touch, "BloodSpatter", typeof(BloodSpatterManager)).GetComponent<BloodSpatterManager>(), "bloodspatter", overlays.Select(o => o.gameObject).ToArray());

		// Added last, so that its Start runs after SlotAutoPlay's (ShowMainmenu saves the slot values).
		Set(manager.AddComponent<GameManager>(), "ActionHUD", hud, "RoundSummaryScreen", summary, "MainMenuScreen", menu, "PlayerOptionsScreen", options,
			"SlotScreen", slotScreen, "CoinEmitter", ui.Find("CoinEmitter").GetComponent<ParticleSystem>(), "SocialScreen", social,
			"LeaderboardList", ui.Find("Leaderboard/List").GetComponent<ScrollRect>(), "LeaderboardEntryTemplate", template.transform,
			"DeathMessage", death.transform, "PenaltyText", ui.Find("DeathMessage/PenaltyText").GetComponent<TextMeshProUGUI>(),
			"ActionButton", ui.Find("SlotScreen/ActionButton").GetComponent<Button>(), "CustomSlot", machine,
			"GetReadyText", ui.Find("GetReadyText").GetComponent<TextMeshProUGUI>(), "leftController", left, "rightController", right);
	}

	/// <summary>Finds or makes each object along the path below root; the last one gets the
	/// components. Objects on a canvas get a RectTransform.</summary>
	static GameObject Make(Transform root, string path, params Type[] components)
	{
		// With active true, a path that already exists is set active again, even if an earlier
		// call made it inactive.
		return Make(root, path, true, components);
	}

	/// <summary>
	/// Objects are looked up by name, taking the first child with that name, and only missing ones
	/// are created. Objects created along the way stay active; only the last object gets the
	/// components and the active flag. Calling Make again on an existing path adds duplicate
	/// components.
	/// </summary>
	static GameObject Make(Transform root, string path, bool active, params Type[] components)
	{
		Transform parent = root;
		foreach (string name in path.Split('/'))
		{
			Transform next = parent.Find(name);
			if (next == null)
			{
				// Whether a new object gets a RectTransform depends on root, not on the parent it
				// is placed under.
				next = new GameObject(name, root is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]).transform;
				// Setting parent also adds the object to the parent's child list, which is what
				// Find searches on the next step.
				next.parent = parent;
			}
			parent = next;
		}
		foreach (Type type in components) parent.gameObject.AddComponent(type);
		parent.gameObject.SetActive(active);
		return parent.gameObject;
	}

	static Text Text(Transform root, string path)
	{
		return Make(root, path, typeof(Text)).GetComponent<Text>();
	}

	/// <summary>Sets fields by name, public or private, as the loader fills serialized fields.</summary>
	static void Set(object target, params object[] namesAndValues)
	{
		// The values come in name and value pairs; an odd count throws IndexOutOfRangeException
		// when it reaches the missing value.
		for (int i = 0; i < namesAndValues.Length; i += 2)
		{
			// A name that GetField does not find gives null here, so the call throws
			// NullReferenceException. Private fields declared in a base class are not found this
			// way. A value of the wrong type makes SetValue throw.
			target.GetType().GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, namesAndValues[i + 1]);
		}
	}
}
