// The scenes, built in code the way the engine would load them: each object is named after the
// field that holds it, and a component's unset public fields get new child objects of that name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// The number of child nodes under /data/fishes, set by Register. Register makes that many fish
	/// prefabs, and Menu uses it for its fish and camera points.
	/// </summary>
	static int fishCount;

	/// <summary>
	/// Clearing Engine.scenes first keeps a second call from adding each scene twice. Each fish
	/// prefab is registered as "Fishes/fish" plus its index, the path PlayerInit.FishName and Menu
	/// load.
	/// </summary>
	public static void Register()
	{
		Engine.scenes.Clear();
		Engine.scenes.Add(new KeyValuePair<string, Action>("Splash", Splash));
		Engine.scenes.Add(new KeyValuePair<string, Action>("Menu", Menu));
		Engine.scenes.Add(new KeyValuePair<string, Action>("1", Run));
		Engine.scenes.Add(new KeyValuePair<string, Action>("Lock", Lock));

		XmlDocument xml = new XmlDocument();
		xml.LoadXml(DataFile("data.xml").text);
		fishCount = xml.SelectSingleNode("/data/fishes").ChildNodes.Count;
		// The fish models: blank placeholders, each with an Animator.
		for (int i = 0; i < fishCount; i++)
			Resources.prefabs["Fishes/fish" + i] = Engine.Asset(() =>
			{
				// The Animator sits on a child named "model", not on the root, so PlayerInit finds
				// it through GetComponentInChildren.
				GameObject fish = new GameObject("fish");
				Add<Animator>("model", fish.transform);
				return fish;
			});
	}

	public static TextAsset DataFile(string name)
	{
		// Reads the file from the Data folder under the program's base directory;
		// File.ReadAllBytes throws if the file is absent.
		return new TextAsset(File.ReadAllBytes(System.IO.Path.Combine(AppContext.BaseDirectory, "Data", name)));
	}

	/// <summary>
	/// Parents with worldPositionStays false, so the local transform is kept. The active flag is
	/// applied after parenting.
	/// </summary>
	public static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		return Make(name, parent, active).AddComponent<T>();
	}

	// Gives each unset public field of the component a new child object named after the field (lists
	// get count of them).
	public static T Fill<T>(T component, int count = 3) where T : Component
	{
		// Looks only at public instance fields. A field already set is skipped, so the scene code
		// assigns its own fields first and calls Fill last, and Fill adds children only for the
		// rest.
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.GetValue(component) != null) continue;
			Type type = field.FieldType;
			// A List of GameObject or of a Component gets count children named after the field
			// plus an index. A field "icons" with count 3 gives icons0, icons1 and icons2, and
			// count 0 gives an empty list that is not null. Lists of other types stay null.
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && Part(type.GetGenericArguments()[0]))
			{
				IList list = (IList)Activator.CreateInstance(type);
				for (int i = 0; i < count; i++) list.Add(Child(component.transform, field.Name + i, type.GetGenericArguments()[0]));
				field.SetValue(component, list);
			}
			else if (Part(type))
				field.SetValue(component, Child(component.transform, field.Name, type));
		}
		return component;
	}

	/// <summary>
	/// True for GameObject and for Component or any type derived from it.
	/// </summary>
	static bool Part(Type type) { return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type); }

	static object Child(Transform parent, string name, Type type)
	{
		GameObject go = Make(name, parent);
		if (type == typeof(GameObject)) return go;
		// Every GameObject already has a Transform, so that type returns the existing one and adds
		// nothing.
		if (type == typeof(Transform)) return go.transform;
		return go.AddComponent(type);
	}

	/// <summary>
	/// A panel starts inactive unless the caller asks for it active.
	/// </summary>
	static GameObject Panel(string name, Transform parent, bool active = false)
	{
		GameObject go = Make(name, parent, active);
		go.AddComponent<UIPanel>();
		return go;
	}

	static GameObject LoadingPanel(Transform parent)
	{
		GameObject panel = Make("LoadingPanel", parent, false);
		// The tip label carries SetLabelRandomTip, and the whole panel starts hidden.
		Add<UILabel>("tip", panel.transform).gameObject.AddComponent<SetLabelRandomTip>();
		return panel;
	}

	static Camera MainCamera(Transform parent = null)
	{
		Camera camera = Add<Camera>("Main Camera", parent);
		// The tag is the one Unity's Camera.main looks for.
		camera.gameObject.tag = "MainCamera";
		return camera;
	}

	/// <summary>
	/// Used by both Menu and Run, so the Data, achievements, missions and music objects exist in
	/// each of them.
	/// </summary>
	static void Managers()
	{
		Add<Data>("Data").file = DataFile("data.xml");
		Fill(Add<AchievementsManager>("AchievementsManager")).gameObject.AddComponent<AudioSource>();
		Add<MissionManager>("MissionManager");
		Add<Music>("Music").gameObject.AddComponent<AudioSource>();
	}

	static void Splash()
	{
		Transform ui = Make("UI").transform;
		Logo logo = Add<Logo>("Logo", ui);
		Loading loading = Add<Loading>("Loading", ui, false);
		// nextPanel is set before Fill, so Fill leaves it pointing at Loading.
		logo.nextPanel = loading.gameObject;
		Fill(logo);
		Fill(loading);
		// The tip shows with the progress bar, once the language pack is loaded.
		loading.progressBar.SetActive(false);
		Add<UILabel>("tip", loading.progressBar.transform).gameObject.AddComponent<SetLabelRandomTip>();
		MainCamera();
	}

	static void Lock()
	{
		Add<Lock>("Lock");
		MainCamera();
	}

	static void Menu()
	{
		Managers();
		Add<ParticleSystem>("LowParticles").gameObject.AddComponent<LowParticles>();

		Transform points = Make("CameraPoints").transform;
		MenuCamera menuCamera = MainCamera().gameObject.AddComponent<MenuCamera>();
		menuCamera.camSpeed = 3;
		// One camera point per fish, 4 units apart along x, the same spacing the fish get below:
		// fish 2 and point2 both sit at x = 8.
		menuCamera.points = Enumerable.Range(0, fishCount).Select(i => Point("point" + i, points, new Vector3(4 * i, 2, -5))).ToList();
		Fill(menuCamera);

		Path path = Add<Path>("Path");
		path.fishes = Make("fishes", path.transform).transform;
		for (int i = 0; i < fishCount; i++)
		{
			// Instantiates the prefab that Register stored for this index.
			GameObject fish = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Fishes/fish" + i));
			fish.transform.SetParent(path.fishes, false);
			fish.transform.localPosition = new Vector3(4 * i, 0, 0);
		}
		// The three path points run straight ahead at z = 10, 20 and 30, and the last one is at
		// ground height.
		path.p1 = Point("p1", path.transform, new Vector3(0, 1, 10));
		path.p2 = Point("p2", path.transform, new Vector3(0, 1, 20));
		path.p3 = Point("p3", path.transform, new Vector3(0, 0, 30));

		DailyReward dailyReward = Add<DailyReward>("DailyReward", null, false);
		dailyReward.gameObject.AddComponent<Popup>();
		// Three reward objects and seven ticks, all inactive, are set before Fill so they are not
		// replaced.
		dailyReward.rewards = Enumerable.Range(0, 3).Select(i => Make("reward" + i, dailyReward.transform, false)).ToList();
		dailyReward.ticks = Enumerable.Range(0, 7).Select(i => Make("tick" + i, dailyReward.transform, false)).ToList();
		Fill(dailyReward);

		GameObject root = Make("UI");
		root.AddComponent<UIPanel>();
		MenuRoot menuRoot = root.AddComponent<MenuRoot>();
		Transform ui = root.transform;
		List<GameObject> panels = new List<GameObject>();

		Main main = Add<Main>("Main", ui);
		main.dailyReward = dailyReward.gameObject;
		main.camPoints = new List<Transform> { Point("camPoint", ui, new Vector3(0, 2, -8)) };
		main.garageCamPoint = Point("garageCamPoint", ui, new Vector3(0, 2, -5));
		Fill(main);
		panels.Add(main.gameObject);
		panels.Add(Make("Profile", ui, false));

		Garage garage = Add<Garage>("Garage", ui, false);
		// Each stat label is nested one level down, under its own Stat object.
		garage.StatLabels = Enumerable.Range(0, 3).Select(i => Add<UILabel>("StatLabel" + i, Make("Stat" + i, garage.transform).transform)).ToList();
		garage.Popups = Enumerable.Range(0, 3).Select(i => Add<StatPopup>("Popup" + i, garage.transform, false).gameObject).ToList();
		Fill(garage);
		panels.Add(garage.gameObject);

		Missions missions = Add<Missions>("Missions", ui, false);
		missions.NextRankPopup = Make("NextRankPopup", missions.transform, false);
		Transform rankUp = missions.NextRankPopup.transform;
		missions.rankLabel2 = Add<UILabel>("rankLabel2", rankUp);
		missions.NewRewardLabel2 = Add<UILabel>("NewRewardLabel2", rankUp);
		missions.NewRewardDescription2 = Add<UILabel>("NewRewardDescription2", rankUp);
		Fill(missions);
		panels.Add(missions.gameObject);
		panels.Add(Make("Bank", ui, false));

		Options options = Add<Options>("Options", ui, false);
		options.CheatButton = Make("CheatButton", options.transform, false);
		Fill(options);
		panels.Add(options.gameObject);
		panels.Add(Add<ResetPopup>("Reset", ui, false).gameObject);
		panels.Add(Add<ExitPopup>("Exit", ui, false).gameObject);
		GameObject credits = Add<UILabel>("Credits", ui, false).gameObject;
		credits.AddComponent<SetCreditsText>();
		panels.Add(credits);

		GameObject shop = Panel("Shop", ui);
		shop.AddComponent<UIDraggablePanel>();
		Fill(shop.AddComponent<Boosts>());
		panels.Add(shop);

		OpenMysteryBox mysteryBox = Add<OpenMysteryBox>("MysteryBox", ui, false);
		mysteryBox.gameObject.AddComponent<AudioSource>();
		mysteryBox.RewardPanel = Make("RewardPanel", mysteryBox.transform, false);
		mysteryBox.NewRewardLabel = Add<UILabel>("NewRewardLabel", mysteryBox.RewardPanel.transform);
		mysteryBox.NewRewardDescription = Add<UILabel>("NewRewardDescription", mysteryBox.RewardPanel.transform);
		Fill(mysteryBox);
		panels.Add(mysteryBox.gameObject);

		panels.Add(AchievementsPanel(ui).gameObject);

		// panels collects every menu screen above, Main first.
		menuRoot.panels = panels;
		menuRoot.TopPanel = Make("TopPanel", ui);
		Fill(menuRoot.TopPanel.AddComponent<TopBar>());
		menuRoot.LoadingPanel = LoadingPanel(ui);
		menuRoot.endPoint = Point("endPoint", ui, new Vector3(0, 3, 40));
	}

	// The achievements panel of the menu and of the score screen: ten entries named by their id,
	// each header with its text.
	static Achievements AchievementsPanel(Transform parent)
	{
		Achievements achievements = Add<Achievements>("Achievements", parent, false);
		achievements.mainPanel = Panel("mainPanel", achievements.transform, true).GetComponent<UIPanel>();
		achievements.mainPanel.gameObject.AddComponent<UIDraggablePanel>();
		achievements.achievements = Enumerable.Range(0, 10).Select(i =>
		{
			Achievement achievement = Add<Achievement>(i.ToString(), achievements.mainPanel.transform);
			achievement.ClaimButton = Make("ClaimButton", achievement.transform, false);
			achievement.Completed = Make("Completed", achievement.transform, false);
			achievement.Header = Add<UILabel>("Header", achievement.transform);
			achievement.Header.gameObject.AddComponent<SetLabelText>().stringID = "TID_ACHIEVEMENT_" + i;
			// Fill runs after the four fields are set, so only the entry's other fields get new
			// children.
			return Fill(achievement);
		}).ToList();
		return achievements;
	}

	static Transform Point(string name, Transform parent, Vector3 position)
	{
		Transform point = Make(name, parent).transform;
		// Sets the world position after parenting, so the point lands at the given world
		// coordinates whatever its parent's position is.
		point.position = position;
		return point;
	}

	// A blank placeholder prefab with a box collider.
	static GameObject Prefab(string name, Vector3 center, Vector3 size, bool trigger = false)
	{
		// The placeholder is built through Engine.Asset from this factory, with one box collider
		// whose center, size and trigger flag are the given ones.
		return Engine.Asset(() =>
		{
			GameObject go = new GameObject(name);
			Collider collider = go.AddComponent<Collider>();
			collider.center = center;
			collider.size = size;
			collider.isTrigger = trigger;
			return go;
		});
	}

	// A pickup prefab: a trigger with its component, whose model is a child.
	static GameObject Pickup<T>() where T : MonoBehaviour
	{
		GameObject go = Prefab(typeof(T).Name, Vector3.zero, Vector3.one, true);
		// The pickup component is added and filled through a second Engine.Asset call on the same
		// object. Fill gives the component's unset object and component fields new children.
		Engine.Asset(() => Fill(go.AddComponent<T>()));
		return go;
	}

	/// <summary>
	/// Builds the UI panels first and the run objects after them, wiring each component's fields
	/// before its Fill so Fill only adds children for what is left. The HUD, pause, revive and
	/// score panels are made active, get their components, and are deactivated at the end of their
	/// own step.
	/// </summary>
	static void Run()
	{
		Managers();
		Add<GameEvents>("GameEvents");
		Add<TimeManager>("TimeManager");

		// The UI first, so the components of the run can point at it.
		Transform ui = Make("UI").transform;
		GameObject hud = Panel("HUD", ui);
		GameObject pause = Panel("Pause", ui);
		GameObject revive = Panel("Revive", ui);
		GameObject popups = Make("Popups", ui, false);
		GameObject scoreCount = Panel("ScoreCount", ui);
		GameObject loading = LoadingPanel(ui);

		Stats stats = Add<Stats>("Stats");
		stats.scoreText = Add<UILabel>("scoreText", hud.transform);
		stats.coinsText = Add<UILabel>("coinsText", hud.transform);
		stats.scoreMultiText = Add<UILabel>("scoreMultiText", hud.transform);
		Fill(stats);

		PickUps pickUps = Add<PickUps>("PickUps");
		pickUps.coin = Pickup<Coin>();
		pickUps.coinRush = Pickup<CoinRush>();
		pickUps.magnet = Pickup<Magnet>();
		pickUps.coinMulti = Pickup<CoinMulti>();
		pickUps.scoreMulti = Pickup<ScoreMulti>();
		pickUps.revive = Pickup<Revive>();
		pickUps.randomBoost = Pickup<RandomBoost>();
		pickUps.mysteryBox = Pickup<MysteryBox>();

		TrackBuilder trackBuilder = Add<TrackBuilder>("TrackBuilder");
		trackBuilder.worldScenarioFile = DataFile("worldScenario.txt");
		trackBuilder.tracksGroups = new List<TrackBuilder.Group>();
		trackBuilder.joints = new List<TrackBuilder.TrackJoint>();
		Enemies enemies = Add<Enemies>("Enemies");
		enemies.levelScenarioFile = DataFile("levelScenario.txt");
		enemies.worlds = new List<WorldObstacles>();
		// There are two worlds, each with one track group holding one track. Joint 0 leads from
		// world 0 to 1 and joint 1 from world 1 back to 0.
		for (int world = 0; world < 2; world++)
		{
			// The joint's art holds a Nitro pickup on the middle lane.
			GameObject joint = Engine.Asset(() => new GameObject("joint" + world));
			Pickup<Nitro>().transform.SetParent(joint.transform, false);
			trackBuilder.tracksGroups.Add(new TrackBuilder.Group { list = new List<GameObject> { Engine.Asset(() => new GameObject("track" + world)) } });
			trackBuilder.joints.Add(new TrackBuilder.TrackJoint { track = joint, from = world, to = 1 - world });
			enemies.worlds.Add(Obstacles());
		}

		CurvedWorldRandomizer curvedWorld = Add<CurvedWorldRandomizer>("CurvedWorldRandomizer");
		// Three x offsets and three y offsets, with a new choice every 2 to 4 units of interval
		// time.
		curvedWorld.Xvalues = new[] { -2f, 0f, 2f };
		curvedWorld.Yvalues = new[] { -1f, 0f, 1f };
		curvedWorld.minIntervalTime = 2;
		curvedWorld.maxIntervalTime = 4;

		GameObject player = Make("Player");
		player.tag = "Player";
		Fill(player.AddComponent<PlayerInit>());
		Movement movement = player.AddComponent<Movement>();
		movement.minSpeed = 20;
		movement.maxSpeed = 25;
		movement.acceleration = 0.5f;
		Fill(movement);
		// Controls gets one child per list field. DeathCollision gets zero, so its list fields are
		// empty lists and not null.
		Fill(player.AddComponent<Controls>(), 1);
		DeathCollision deathCollision = player.AddComponent<DeathCollision>();
		deathCollision.revivePopup = revive;
		Fill(deathCollision, 0);
		// A kinematic rigidbody with a trigger collider; PlayerInit.Revive restores exactly these
		// two settings.
		player.AddComponent<Rigidbody>().isKinematic = true;
		Collider body = player.AddComponent<Collider>();
		body.isTrigger = true;
		body.size = new Vector3(1, 1, 2);
		Camera camera = MainCamera(player.transform);
		// The camera is a child of the player, 3 units up and 6 behind, so it moves with the
		// player.
		camera.transform.localPosition = new Vector3(0, 3, -6);
		camera.gameObject.AddComponent<CameraFollow>();

		PowerSelectInGame powerSelect = Add<PowerSelectInGame>("PowerSelect", ui);
		powerSelect.HUDPanel = hud;
		Fill(powerSelect);

		HUDButtons hudButtons = hud.AddComponent<HUDButtons>();
		hudButtons.PausePanel = pause;
		Fill(hudButtons);
		HUDControls hudControls = Fill(hud.AddComponent<HUDControls>());
		// The controls are hidden while the HUD is still active, and only then is the HUD
		// deactivated.
		hudControls.ShowControls(false);
		hud.SetActive(false);

		PauseMenu pauseMenu = pause.AddComponent<PauseMenu>();
		pauseMenu.HUDPanel = hud;
		pauseMenu.LoadingPanel = loading;
		pauseMenu.PopupsWindow = popups;
		Fill(pauseMenu);
		pause.SetActive(false);

		RevivePopup revivePopup = revive.AddComponent<RevivePopup>();
		revivePopup.NextWindow = popups;
		revivePopup.LoadingPanel = loading;
		Fill(revivePopup);
		revive.SetActive(false);

		Popups popupsWindow = popups.AddComponent<Popups>();
		popupsWindow.NextWindow = scoreCount;
		popupsWindow.LoadingPanel = loading;
		popupsWindow.NewHighScorePopup = Panel("NewHighScorePopup", popups.transform);
		popupsWindow.NewRankPopup = Panel("NewRankPopup", popups.transform);
		popupsWindow.NewMysteryBoxPopup = Panel("NewMysteryBoxPopup", popups.transform);
		// Each of the three result popups gets a Popup component.
		foreach (GameObject popup in new[] { popupsWindow.NewHighScorePopup, popupsWindow.NewRankPopup, popupsWindow.NewMysteryBoxPopup })
			popup.AddComponent<Popup>();
		Fill(popupsWindow);

		ScoreCount score = scoreCount.AddComponent<ScoreCount>();
		scoreCount.AddComponent<AudioSource>();
		score.LoadingPanel = loading;
		score.NewAchievements = Make("NewAchievements", scoreCount.transform);
		score.availabeleNumberLabel = Add<UILabel>("availabeleNumberLabel", score.NewAchievements.transform);
		Achievements achievements = AchievementsPanel(ui);
		// back points at the score screen, so this achievements panel returns there and not to a
		// menu.
		achievements.back = scoreCount;
		score.achievements = achievements.gameObject;
		Fill(score);
		scoreCount.SetActive(false);

		TutPopup tutorial = Add<TutPopup>("Tutorial", ui);
		tutorial.player = player;
		Fill(tutorial);
	}

	// One world's obstacles: blank placeholders, a lane wide (the wide ones two lanes) and in front
	// of the player's box.
	static WorldObstacles Obstacles()
	{
		Vector3 low = new Vector3(0, 0.5f, 0), lane = new Vector3(1.6f, 1, 1), wide = new Vector3(3.6f, 1, 1);
		GameObject bot = Prefab("bot", low, new Vector3(1.6f, 1, 2));
		bot.AddComponent<BotCar>();
		bot.AddComponent<Rigidbody>().isKinematic = true;
		GameObject wideBot = Prefab("wideBot", low, new Vector3(3.6f, 1, 2));
		wideBot.AddComponent<BotCar>();
		wideBot.AddComponent<Rigidbody>().isKinematic = true;
		GameObject trampoline = Prefab("trampoline", Vector3.zero, new Vector3(1.6f, 1, 2), true);
		trampoline.AddComponent<Trampoline>();
		GameObject booster = Prefab("booster", Vector3.zero, new Vector3(1.6f, 1, 10), true);
		booster.AddComponent<FastForward>();
		return new WorldObstacles
		{
			shortObstacles = new List<GameObject> { Prefab("short", low, lane) },
			highObstacles = new List<GameObject> { Prefab("high", new Vector3(0, 4, 0), new Vector3(1.6f, 8, 1)) },
			foatingObstacles = new List<GameObject> { Prefab("floating", new Vector3(0, 1.2f, 0), new Vector3(1.6f, 2.6f, 1)) },
			dynamicObstacles = new List<GameObject> { bot },
			bridgeObstacles = new List<GameObject> { Prefab("bridge", low, new Vector3(5.6f, 1, 1)) },
			millObstacles = new List<GameObject> { Prefab("mill", new Vector3(0, 2, 0), new Vector3(1.6f, 4, 1)) },
			trampolines = new List<GameObject> { trampoline },
			boosters = new List<GameObject> { booster },
			wideShortObstacles = new List<GameObject> { Prefab("wideShort", low, wide) },
			wideHighObstacles = new List<GameObject> { Prefab("wideHigh", new Vector3(0, 4, 0), new Vector3(3.6f, 8, 1)) },
			wideFoatingObstacles = new List<GameObject> { Prefab("wideFloating", new Vector3(0, 1.2f, 0), new Vector3(3.6f, 2.6f, 1)) },
			wideDynamicObstacles = new List<GameObject> { wideBot },
		};
	}
}
