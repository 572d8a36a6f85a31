// What the editor's main scene and prefabs would hold, built in code: every manager with its
// settings, the state machine with each state and its UI, the camera, the level prefabs made of
// schemes, the car skeletons and visualisations, and the Resources the game loads. Art is a blank
// placeholder named after its role. Tests may build the scene with MainScene.Build too.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Common.Crosspromo;
using Common.Managers;
using Common.Managers.Audio;
using Common.Managers.States;
using Common.Managers.States.UI;
using GameUI;
using Gameplay;
using Gameplay.Audio;
using States;

namespace Host
{
	public static partial class MainScene
	{
		// The main scene's objects wait inactive until all are built, as a scene being loaded does;
		// the prefabs stay under an inactive holder, so that their clones come out active.
		static Transform prefabs;
		static AudioMixerGroup uiGroup;

		/// <summary>
		/// Registers the main scene with the stand-in, so that LoadMainSceneAdditively finds it.
		/// </summary>
		public static void Register(string homeUrl)
		{
			StandIn.RegisterScene("MainScene", () => Build(homeUrl));
		}

		public static void Build(string homeUrl)
		{
			prefabs = Root("Prefabs").transform;
			var mixer = new AudioMixer { name = "MainMixer" };
			var master = new AudioMixerGroup { name = "Master", audioMixer = mixer };
			uiGroup = new AudioMixerGroup { name = "UI", audioMixer = mixer };

			GameObject managers = Root("Managers");
			managers.AddComponent<DontDestroyOnLoad>();
			Transform m = managers.transform;
			Add<ConnectionInfoManager>(m, "ConnectionInfoManager", c => { c.gameName = "cars"; c.homeURL = homeUrl; });
			Add<StatsManager>(m, "StatsManager");
			Add<ModelManager>(m, "ModelManager", c =>
			{
				c.adStates = new List<string> { "success", "failure" };
				c.rateReminderLevels = new List<int> { 3 };
				c.coinsPerStar = 10;
			});
			Add<HeyzapManagerV2>(m, "HeyzapManagerV2", c =>
			{
				c.publisherId = "host-publisher-id";
				c.GetComponent<Common.Managers.Validators.ValidateAndroidManifestPackageID>().packageID = Application.identifier;
			});
			Add<SocialPlatformManager>(m, "SocialPlatformManager");
			Add<AchievementsManager>(m, "AchievementsManager");
			Add<FeedbackManager>(m, "FeedbackManager");
			Add<ShopManager>(m, "ShopManager");
			Add<ScreenOrientationManager>(m, "ScreenOrientationManager", c => c.orientation = ScreenOrientationManager.EOrientation.LANDSCAPE);
			Add<ClipsManager>(m, "ClipsManager", c =>
			{
				EnumToClip clips = c.GetComponent<EnumToClip>();
				clips.UpdateEnum();
				foreach (EnumToClip.NameAndClip pair in clips.pairs)
					pair.clip = AudioClip.Create(pair.name, 3 * 44100, 1, 44100, false);
			});
			Add<SoundsManager>(m, "SoundsManager", c => c.masterMixerGroup = master);
			Add<MixersManager>(m, "MixersManager", c => { c.mainMixer = mixer; c.uiMixerGroup = uiGroup; });
			Add<CrosspromoManager>(m, "CrosspromoManager", c =>
			{
				c.icon = new Sprite { name = "crosspromoIcon" };
				c.promotedURL = "market://details?id=com.example.othergame";
			});
			BuildWorld(m);

			GameObject canvas = Root("Canvas", true);
			BuildCommonUI(m, canvas.transform);
			BuildStates(m);

			GameObject events = Root("EventSystem");
			events.AddComponent<EventSystem>();

			// Awake in the order a loaded scene gives: managers register first.
			foreach (GameObject root in new[] { managers, canvas, events })
				root.SetActive(true);
			foreach (GameObject root in roots)
				if (root != prefabs.gameObject)
					root.SetActive(true);
			roots.Clear();
		}

		static readonly List<GameObject> roots = new List<GameObject>();

		static GameObject Root(string name, bool ui = false)
		{
			GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
			go.SetActive(false);
			roots.Add(go);
			return go;
		}

		/// <summary>
		/// A child of parent: a UI object (with a RectTransform) unless world is set.
		/// </summary>
		static GameObject Child(Transform parent, string name, bool world = false)
		{
			GameObject go = world ? new GameObject(name) : new GameObject(name, typeof(RectTransform));
			go.transform.SetParent(parent, false);
			return go;
		}

		/// <summary>
		/// A component on a new (world) child or on an object, its serialized fields made as Unity
		/// would, then set up.
		/// </summary>
		static T Add<T>(Transform parent, string name, Action<T> setup = null) where T : Component
		{
			return On(Child(parent, name, true), setup);
		}

		static T On<T>(GameObject go, Action<T> setup = null) where T : Component
		{
			T c = go.AddComponent<T>();
			Serialized(c);
			if (setup != null)
				setup(c);
			return c;
		}

		static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f))
						yield return f;
		}

		/// <summary>
		/// Unity never leaves a serialized field of a [Serializable] class, an array or a list null.
		/// </summary>
		static void Serialized(object o)
		{
			foreach (FieldInfo f in SerializedFields(o.GetType()))
			{
				Type t = f.FieldType;
				if (f.GetValue(o) != null || typeof(UnityEngine.Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t))
					continue;
				if (t.IsArray)
					f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsClass && t != typeof(string) && (t.IsDefined(typeof(SerializableAttribute), false) || t.IsGenericType)
					&& t.GetConstructor(Type.EmptyTypes) != null)
				{
					object made = Activator.CreateInstance(t);
					f.SetValue(o, made);
					if (!t.IsGenericType)
						Serialized(made);
				}
			}
		}

		// ---- The UI

		// What the placeholders of some roles show, so that the screen tells them apart.
		static readonly Dictionary<string, string> captions = new Dictionary<string, string>
		{
			{ "ruleOnEmptyRules", "PARK THE CAR" }, { "ruleOnEmptyRules2", "IN THE SHOWN PLACE" },
			{ "ruleOnEmptyRules3", "AS FAST AS YOU CAN" }, { "ruleParkOnTime", "PARK BEFORE THE TIME RUNS OUT" },
			{ "ruleDontScratch", "DO NOT SCRATCH THE CAR" }, { "ruleParkInAreas", "PARK IN EVERY PLACE IN ORDER" },
			{ "star1", "STAR" }, { "star2", "STAR" }, { "star3", "STAR" }, { "star2GameObject", "STAR" }, { "star3GameObject", "STAR" },
			{ "destroyedStarPrefab", "BROKEN STAR" }, { "noCoinsHeaderGameObject", "NOT ENOUGH COINS" },
			{ "waitingOverlayGameObject", "WAITING FOR THE AD" }, { "lockIcon", "LOCKED" }, { "boughtFrame", "BOUGHT" },
			{ "AdIcon", "AD" }, { "CupEnabled", "CUP" }, { "CupDisabled", "CUP LOCKED" }, { "filled", "STAR" },
		};

		// Where some UI goes: under the object at the path (from its owner), made when missing;
		// the rest hangs under its owner.
		static readonly Dictionary<string, string> places = Places(
			"buyGroupGameObject: buyButton, priceText, buyCarButton", "buyGroupGameObject/buyButton: buyText",
			"skipGameObject: skipButton, skipPriceText", "panel/scoresGroupGameObject: timeGameObject, coinsGameObject",
			"panel: star2GameObject, star3GameObject", "leaderboardGroupButton: leaderboardButton", "rankingsGroup: rankingsButton",
			"timeTransform: timeText", "spotsTransform: spotsText", "stars: star1, star2, star3",
			"healthTransform: healthBarBackgroundTransform, healthBarPillsTransform, healthBarFrontImage",
			"healthTransform/healthBarPillsTransform: healthBarPillsImage", "steeringWheelArea: steeringWheelImage",
			"directionArrow: directionArrowImage", "testUpgradesAreaGameObject: visualSlider, speedSlider, controlabilitySlider, "
			+ "handlingSlider, durabilitySlider, visualText, speedText, controlabilityText, handlingText, durabilityText, throttleDropdown, applyButton");

		static Dictionary<string, string> Places(params string[] lines)
		{
			var places = new Dictionary<string, string>();
			foreach (string line in lines)
				foreach (string field in line.Split(':')[1].Split(','))
					places[field.Trim()] = line.Split(':')[0];
			return places;
		}

		static bool Fillable(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract
				&& (t.Namespace == "UnityEngine.UI" || t.Namespace == "GameUI" || t == typeof(Animator) || t == typeof(TestUpgradesAreaController));
		}

		/// <summary>
		/// Fills the UI reference fields of a connector (or of any UI behaviour) that are still
		/// empty with blank objects named like the fields, placed as `places` says; prefabs go
		/// under the inactive holder.
		/// </summary>
		static void FillUI(Component owner)
		{
			Transform root = owner.transform;
			ToggleGroup group = null;
			var toggles = new List<Toggle>();
			foreach (FieldInfo f in SerializedFields(owner.GetType()))
			{
				object value = f.GetValue(owner);
				if (value is UnityEngine.Object o ? o : value != null)
				{
					if (value is ToggleGroup g) group = g;
					continue;
				}
				Type t = f.FieldType;
				if (t == typeof(Sprite))
				{
					f.SetValue(owner, new Sprite { name = f.Name });
					continue;
				}
				if (t != typeof(GameObject) && t != typeof(Transform) && t != typeof(RectTransform) && !Fillable(t))
					continue;
				Transform found = root.FindChildRecursively(f.Name), parent = f.Name.EndsWith("Prefab") ? prefabs : root;
				if (found == null && places.TryGetValue(f.Name, out string path))
					foreach (string part in path.Split('/'))
						parent = parent.Find(part) ?? Child(parent, part).transform;
				GameObject go = found != null ? found.gameObject : Child(parent, f.Name);
				if (captions.TryGetValue(f.Name, out string caption))
					Caption(go, caption);
				object made = go;
				if (t == typeof(Transform) || t == typeof(RectTransform))
					made = go.transform;
				else if (t != typeof(GameObject))
				{
					if ((t == typeof(Button) || t == typeof(Toggle)) && go.GetComponent<Image>() == null)
						go.AddComponent<Image>();
					Component c = go.GetComponent(t) ?? go.AddComponent(t);
					if (c is TestUpgradesAreaController)
						Caption(Child(c.transform, "testUpgradesButton").AddComponent<Button>().gameObject, "UPGRADE", true);
					if (Fillable(t) && t.Namespace != "UnityEngine.UI" && t != typeof(Animator))
						FillUI(c);
					made = c;
					if (c is ToggleGroup g) group = g;
					if (c is Toggle toggle) toggles.Add(toggle);
				}
				f.SetValue(owner, made);
			}
			foreach (Toggle toggle in toggles)
				toggle.group = group;
		}

		/// <summary>
		/// A text placeholder showing the caption: on the object, or on a child of it.
		/// </summary>
		static Text Caption(GameObject go, string caption, bool onChild = false)
		{
			Text text = onChild ? Child(go.transform, "label").AddComponent<Text>() : go.GetComponent<Text>() ?? go.AddComponent<Text>();
			text.text = caption;
			return text;
		}

		static void BuildCommonUI(Transform managers, Transform canvas)
		{
			TopBarController topBar = On<TopBarController>(Child(canvas, "TopBar"));
			FillUI(topBar);
			GameObject background = Child(canvas, "Background", true);
			background.AddComponent<MeshRenderer>().sharedMaterials = new[] { Material("backgroundMaterial") };
			background.AddComponent<ScrollUV>();
			Add<CommonUIManager>(managers, "CommonUIManager", c =>
			{
				c.topBar = topBar;
				c.background = On<BackgroundController>(background);
				c.backgroundOverlay = Child(canvas, "BackgroundOverlay");
			});
		}

		static Material Material(string name)
		{
			return new Material((Shader)null) { name = name };
		}

		/// <summary>
		/// The state machine with every state, each with its connector's UI under it.
		/// </summary>
		static void BuildStates(Transform managers)
		{
			Transform machine = Add<StateMachineManager>(managers, "StateMachineManager").transform;
			State<LoadingState, LoadingStateConnector>(machine);
			State<TitleState, TitleStateConnector>(machine, c => Caption(Child(c.transform, "titleText"), "CARS").gameObject.AddComponent<CircleOutline>());
			State<ChooseLevelState, ChooseLevelStateConnector>(machine, c =>
			{
				c.levelsGrid = On<GridLayoutGroup>(Child(c.transform, "levelsGrid"));
				c.levelPrefab = LevelButtonPrefab();
			});
			State<LoadGarageState, LoadingStateConnector>(machine);
			State<GarageState, GarageStateConnector>(machine, c =>
			{
				Transform upgrades = Child(c.transform, "upgrades").transform;
				foreach (UpgradeItemController.UpgradeNames upgrade in Enum.GetValues(typeof(UpgradeItemController.UpgradeNames)))
					for (int level = 1; level <= 3; level++)
						UpgradeItem(upgrades, upgrade, level);
			});
			State<LoadLevelState, LoadingStateConnector>(machine);
			State<DisplayRulesState, DisplayRulesStateConnector>(machine);
			State<GameplayState, GameplayStateConnector>(machine, c =>
			{
				c.goButton = On<AnimatedRepeatButton>(Child(c.transform, "goButton"));
				c.brakeButton = On<AnimatedRepeatButton>(Child(c.transform, "brakeButton"));
				c.healthNormalColor = Color.green;
				c.healthLowColor = Color.red;
				c.healthFrontTintColorFrom = Color.white;
				c.healthFrontTintColorTo = Color.red;
				FillUI(c);
				// The health pills lie over their whole bar.
				c.healthBarPillsTransform.anchorMin = Vector2.zero;
				c.healthBarPillsTransform.anchorMax = new Vector2(1f, 1f);
				// The upgrade test panel's area waits hidden until its button is clicked.
				c.testUpgradesController.testUpgradesAreaGameObject.SetActive(false);
				// The steering controls stay hidden until the chosen one is shown.
				foreach (Component control in new Component[] { c.steeringWheelArea, c.steeringButtonLeft, c.steeringButtonRight })
					control.gameObject.SetActive(false);
			});
			State<PauseState, PauseStateConnector>(machine);
			State<SuccessState, SuccessStateConnector>(machine, c =>
			{
				Transform panel = Child(c.transform, "panel").transform;
				panel.gameObject.AddComponent<Image>();
				panel.gameObject.AddComponent<LayoutElement>();
				panel.gameObject.AddComponent<VerticalLayoutGroup>();
				FillUI(c);
				Child(c.timeGameObject.transform, "timeText").AddComponent<Text>();
				On<AnimatedTextCounter>(Child(c.coinsGameObject.transform, "coinsCounter"));
				On<SuccessStateAnimationSoundPlayer>(Child(c.transform, "starsAnimation"), p =>
				{
					p.soundConfig.mixerGroup = uiGroup;
					// The stars animation runs while the game is frozen; its one event plays their sound.
					Animator stars = p.gameObject.AddComponent<Animator>();
					stars.updateMode = AnimatorUpdateMode.UnscaledTime;
					StandIn.SetClip(stars, new AnimationClip { name = "starsAnimation", events = new[] { new AnimationEvent { functionName = "PlayStarsSound", time = 1f } } });
				});
			});
			State<FailureState, FailureStateConnector>(machine);
			State<AddCoinsState, AddCoinsStateConnector>(machine);
			State<DidYouKnowPopupState, DidYouKnowPopupStateConnector>(machine);
			State<IsYourCarSlowPopupState, PopupStateConnector>(machine);
			State<YouFailedBadlyPopupState, PopupStateConnector>(machine);
			State<RateUsState, RateUsStateConnector>(machine, null, s => s.bundleIdentifier = Application.identifier);
			State<FeedbackState, FeedbackStateConnector>(machine);
			State<SettingsState, SettingsStateConnector>(machine);
			State<ControlSettingsState, ControlSettingsStateConnector>(machine);
			State<SoundSettingsState, SoundSettingsStateConnector>(machine);
			State<SupportState, SupportStateConnector>(machine);
		}

		static void State<TState, TConnector>(Transform machine, Action<TConnector> ui = null, Action<TState> setup = null)
			where TState : State where TConnector : UIConnector
		{
			TState state = Add(machine, typeof(TState).Name, setup);
			GameObject view = Child(state.transform, typeof(TConnector).Name);
			view.SetActive(false);
			TConnector connector = On<TConnector>(view, ui);
			FillUI(connector);
		}

		/// <summary>
		/// One level of the grid: a child per level state ("1" finished, "2" available, "3"
		/// blocked) with its button and number, the stars of a finished level and the ranking cups.
		/// </summary>
		static GameObject LevelButtonPrefab()
		{
			GameObject level = Child(prefabs, "levelPrefab");
			foreach (string state in new[] { "1", "2", "3" })
			{
				Transform stateGO = Child(level.transform, state).transform;
				Transform button = Child(stateGO, state == "1" ? "finishedLevel" : state == "2" ? "availableLevel" : "blockedLevel").transform;
				button.gameObject.AddComponent<Image>();
				button.gameObject.AddComponent<Button>();
				button.gameObject.AddComponent<ChooseLevelButtonController>();
				Child(button, "number").AddComponent<Text>();
				Caption(Child(button, "AdIcon"), captions["AdIcon"]);
				if (state == "1")
				{
					Transform stars = Child(stateGO, "StarsGroup").transform;
					for (int i = 1; i <= 3; i++)
						Caption(Child(Child(stars, "star" + i).transform, "filled"), captions["filled"]).gameObject.SetActive(false);
				}
			}
			Caption(Child(level.transform, "CupDisabled"), captions["CupDisabled"]);
			Caption(Child(level.transform, "CupEnabled"), captions["CupEnabled"]);
			return level;
		}

		static void UpgradeItem(Transform parent, UpgradeItemController.UpgradeNames upgrade, int level)
		{
			GameObject item = Child(parent, upgrade + "Upgrade" + level);
			item.AddComponent<Image>();
			item.AddComponent<Button>();
			On<UpgradeItemController>(item, c =>
			{
				c.currentUpgradeType = upgrade;
				c.upgradeLevelNo = level;
				c.backgroundFrame = new[] { Child(item.transform, "boughtBackground"), Child(item.transform, "availableBackground"), Child(item.transform, "lockedBackground") };
				FillUI(c);
				Child(c.priceFrame.transform, item.name + "Price").AddComponent<Text>();
				c.lockIcon.name = item.name + "Locked";
				c.boughtFrame.name = item.name + "Bought";
			});
		}
			/// <summary>
		/// The PlayerPrefs keys the game uses.
		/// </summary>
		public static List<string> PrefsKeys()
		{
			var keys = new List<string> { "player.coins", "player.steering.mode", "controlsSetted", "mainMuted", "ratedAlready", "registrationTs" };
			Maps.LevelsManager levels = Manager.Get<Maps.LevelsManager>();
			for (int n = 1; levels != null && n <= levels.levels.Count; n++)
				keys.AddRange(new[] { "level" + n + "Finished", "level" + n + "Skipped", "level" + n + "Stars" });
			foreach (ShopItem item in ShopItems.GetBaseShopItems())
				keys.Add("owned." + item.id);
			foreach (ShopItem item in ShopItems.GetSpecialShopItems())
				keys.Add("owned." + item.id);
			for (int n = 0; PlayerPrefs.HasKey(Common.Connection.DatapileUtil.key(n)); n++)
				keys.Add(Common.Connection.DatapileUtil.key(n));
			return keys;
		}
	}
}
