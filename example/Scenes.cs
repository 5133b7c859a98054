// The scenes' part: builds the objects each scene holds, with their serialized fields set. Art and sound are blank.
using System.Collections.Generic;
using System.Linq;
using SelbeRio.Common;
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Interface.Android;
using SelbeRio.Interface.DRM;
using SelbeRio.Interface.Events;
using SelbeRio.Interface.InterfacePlayList;
using SelbeRio.Interface.Navigation;
using SelbeRio.Interface.UI;
using SelbeRio.Interface.Video;
using SelbeRio.Visual;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Example {
	/// Object names (every scene also has "navigation"; Seq children are named parent-0, parent-1, ...):
	/// Init: config (ProductConfig), init (GlobalInit; its prefab loadingScreen).
	/// VideoPlayer: player (FullscreenPlayer, VideoPlayer, GameControl), outroButtons > continue, restart.
	/// VideoDownloader: downloader, status. DRM: drm.
	/// Interface, Interface_Capitol: camera, menu (MainInterface), autoplay, settingsButton, cuprinsButton, buyButton,
	///  version, chapter1, chapter2, site, playStore, folder, start, pulse, pulseStop, lectia1, lectia2, voices;
	///  settings > settingsClose, backgroundVolume, sfxVolume, voiceVolume, offlineStorage, resolution;
	///  cuprins > cuprinsClose; messageBox > messageText, ok, yes, no;
	///  buyBox > buyClose, buyQuestion > buy, showActivate; buyCode > code, activate, activateError.
	/// Every game: game, close (GameCloseButton). cap1game1, cap1game3: lives > life1, life2, life3.
	/// cap1game1 (FlowerGame): flowerOption1-3, paperOption1-3, bowOption1-3, bigFlower > bigBlossom, bigPaper, bigBow,
	///  smallFlower > smallBlossom, smallPaper, smallBow, check, character.
	/// cap1game2 (ColorizeFlowerWater): hand > circle1-3, bottle > bottleFull, bottleEmpty, glass > glassTop,
	///  perfume > nozzle, flower > stem, petals, flowerInGlass > stemInGlass, clock > hourHand, minuteHand.
	/// cap1game3 (ShapeMatcher): box1-4 > boxNBack, boxNCircle, boxNSquare, boxNTriangle, boxNStar; spawnTop, spawnBottom;
	///  spawned shape(Clone) > circle, square, triangle, star.
	public static class Scenes {
		/// <summary>
		/// This name is both the scene Program.Start loads and the case in Build that sets up
		/// config and init.
		/// </summary>
		public const string First = "Init";
		/// <summary>
		/// One order serves both the shape prefab's children (lowercased) and each box's children.
		/// Index i therefore means the same shape in both places.
		/// </summary>
		static readonly string[] Shapes = { "Circle", "Square", "Triangle", "Star" };

		/// <summary>
		/// Called with the name of the scene being built. Every scene gets a navigation object
		/// first, and an unknown name gets nothing else.
		/// </summary>
		public static void Build(string scene) {
			Make("navigation").AddComponent<NavigationEventManager>();
			switch (scene) {
			case First: Init(); break;
			case "VideoPlayer": Player(); break;
			case "VideoDownloader": Make("downloader").AddComponent<VideoDownloader>().statusText = Add<Text>("status"); break;
			case "DRM": Make("drm").AddComponent<DRM>(); break;
			case "Interface": case "Interface_Capitol": Menu(); break;
			case "cap1game1": Flowers(); break;
			case "cap1game2": Colorize(); break;
			case "cap1game3": ShapeGame(); break;
			}
		}

		/// <summary>
		/// SetParent keeps local values, so x and y are relative to the parent. An object made
		/// inactive hides its children too.
		/// </summary>
		static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0) {
			GameObject g = new GameObject(name);
			if (parent != null) g.transform.SetParent(parent.transform, false);
			g.transform.localPosition = new Vector3(x, y);
			g.SetActive(active);
			return g;
		}

		static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component {
			return Make(name, parent, active).AddComponent<T>();
		}

		/// <summary>
		/// A 1x1 texture with the pivot at the bottom-left corner. The name marks which picture it
		/// stands for.
		/// </summary>
		static Sprite Blank(string name) {
			Sprite s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
			s.name = name;
			return s;
		}

		static SpriteRenderer Pic(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0) {
			SpriteRenderer r = Make(name, parent, active, x, y).AddComponent<SpriteRenderer>();
			r.sprite = Blank(name);
			return r;
		}

		static GameObject Obj(string name, GameObject parent = null, bool active = true) { return Pic(name, parent, active).gameObject; }

		/// <summary>
		/// 4410 samples at 44100 Hz, mono: a clip a tenth of a second long.
		/// </summary>
		static AudioClip Clip(string name) { return AudioClip.Create(name, 4410, 1, 44100, false); }

		/// <summary>
		/// Children are named name-0 up to name-(count-1) and exist before the ObjectSequence is
		/// attached. For example, Seq("character", null, 3) makes character-0, character-1 and
		/// character-2.
		/// </summary>
		static ObjectSequence Seq(string name, GameObject parent, int count, float x = 0, float y = 0) {
			GameObject g = Make(name, parent, true, x, y);
			for (int i = 0; i < count; i++) Pic(name + "-" + i, g);
			return g.AddComponent<ObjectSequence>();
		}

		/// <summary>
		/// A target containing "game" becomes a GAME action with subtype NORMAL; anything else
		/// becomes a MOVIE action with subtype PART. For example, "cap1game1" is a game and "c1l1"
		/// is a movie. Targets keep their order.
		/// </summary>
		static CapitolList Chapter(params string[] targets) {
			CapitolList c = new CapitolList();
			foreach (string t in targets)
				c.elements.Add(new InterfaceAction { type = t.Contains("game") ? ActionType.GAME : ActionType.MOVIE, subType = t.Contains("game") ? ActionSubType.NORMAL : ActionSubType.PART, target = t });
			return c;
		}

		static void Init() {
			ProductConfig c = Make("config").AddComponent<ProductConfig>();
			c.PRODUCT_NAME = "Flowers";
			c.PACKAGE_NAME = "com.example.flowers";
			c.PRODUCT_ID = "flowers";
			c.VERSION_STRING = "1.0.0.0";
			c.IAP_ITEM_NAME = "full_version";
			c.GOOGLE_LICENSING_PUBLIC_KEY = "stand-in";
			c.SAVEFILE_FOLDER_NAME = "Flowers";
			c.SETTINGS_FILE_NAME = "settings.sav";
			c.STREAMING_URL_BASE = c.DOWNLOAD_URL_BASE = "http://publisher.example/movies/";
			c.VERSION_FILE_NAME = "flowers.txt";
			c.UPDATE_URL = "http://publisher.example/setup/flowers.exe";
			c.CRASH_REPORTING_UUID = "00000000-0000-0000-0000-000000000000";
			c.SECURITY_DATA = "68,65,84,65";
			// Chapter one alternates three movies with three games, and chapter two holds two
			// movies. VideoDownloader walks the movie actions of such chapters.
			c.chapters = new List<CapitolList> { Chapter("c1l1", "cap1game1", "c1l2", "cap1game2", "c1l3", "cap1game3"), Chapter("c2l1", "c2l2") };
			GameObject loading = Host.Prefab("loadingScreen");
			loading.AddComponent<LoadingScreen>();
			loading.AddComponent<Text>().text = "Loading...";
			// The loading screen is passed to GlobalInit as a prefab rather than placed in the
			// scene.
			Make("init").AddComponent<GlobalInit>().loadingScreenPrefab = loading;
		}

		static void Player() {
			GameObject p = Make("player");
			FullscreenPlayer f = p.AddComponent<FullscreenPlayer>();
			f.player = p.AddComponent<VideoPlayer>();
			// The outro buttons start inactive. Continue and restart sit under this object, so
			// they show only once it is turned on.
			f.restartAndContinue = Make("outroButtons", p, false);
			GameControl g = p.AddComponent<GameControl>();
			g.continueButton = Obj("continue", f.restartAndContinue);
			g.restartButton = Obj("restart", f.restartAndContinue);
		}

		/// <summary>
		/// The dialog root starts inactive with its own Canvas, and every control added under it is
		/// hidden with it. Program's set command reports such controls as unreachable until the
		/// dialog opens.
		/// </summary>
		static T Dialog<T>(string name) where T : Component {
			GameObject g = Make(name, null, false);
			g.AddComponent<Canvas>();
			return g.AddComponent<T>();
		}

		static void Menu() {
			// The Camera is added before EDUCam, because EDUCam.updateAspect reads the Camera on
			// its own object.
			Make("camera").AddComponent<Camera>().gameObject.AddComponent<EDUCam>();
			MainInterface m = Make("menu").AddComponent<MainInterface>();
			SpriteRenderer auto = Pic("autoplay");
			InterfaceButton ib = auto.gameObject.AddComponent<InterfaceButton>();
			// The normal state reuses the renderer's own blank sprite, so the button starts out
			// showing it.
			ib.normalState = auto.sprite;
			ib.overState = Blank("autoplayOver");
			ib.handCursor = new Texture2D(32, 32) { name = "hand" };
			m.autoPlayButton = auto.gameObject;
			m.settingsButton = Obj("settingsButton");
			m.cuprinsButton = Obj("cuprinsButton");
			m.buyButton = Obj("buyButton");
			Text version = Add<Text>("version");
			version.text = "1.0.0.0";
			m.versionIndicator = version.gameObject;
			// Both chapter indicators start hidden.
			m.currentChapterIndicators = new[] { Obj("chapter1", null, false), Obj("chapter2", null, false) };

			SettingsCanvas s = m.settingsCanvas = Dialog<SettingsCanvas>("settings");
			GameObject sg = s.gameObject;
			s.closeButton = Add<Button>("settingsClose", sg);
			s.backgroundVolume = Add<Slider>("backgroundVolume", sg);
			s.sfxVolume = Add<Slider>("sfxVolume", sg);
			s.voiceVolume = Add<Slider>("voiceVolume", sg);
			s.offlineStorage = Add<Toggle>("offlineStorage", sg);
			s.resolutionChoice = Add<Dropdown>("resolution", sg);
			// The labels use the width x height form that StringUtils.stringToResolution splits on
			// 'x'.
			s.resolutionChoice.AddOptions(new List<string> { "1280x720", "1920x1080", "1024x768" });

			m.cuprinsCanvas = Dialog<CuprinsCanvas>("cuprins");
			m.cuprinsCanvas.closeButton = Add<Button>("cuprinsClose", m.cuprinsCanvas.gameObject);

			MessageBox mb = m.messageBox = Dialog<MessageBox>("messageBox");
			mb.text = Add<Text>("messageText", mb.gameObject);
			mb.okButton = Add<Button>("ok", mb.gameObject);
			mb.yesButton = Add<Button>("yes", mb.gameObject);
			mb.noButton = Add<Button>("no", mb.gameObject);

			BuyBox b = m.buyBox = Dialog<BuyBox>("buyBox");
			b.closeButton = Add<Button>("buyClose", b.gameObject);
			// Of the two buy panels, the question panel starts visible and the code panel starts
			// hidden.
			b.questionPanel = Make("buyQuestion", b.gameObject);
			b.buyButton = Add<Button>("buy", b.questionPanel);
			b.showActivateButton = Add<Button>("showActivate", b.questionPanel);
			b.codePanel = Make("buyCode", b.gameObject, false);
			b.codeInputField = Add<InputField>("code", b.codePanel);
			b.activateButton = Add<Button>("activate", b.codePanel);
			b.activateErrorText = Add<Text>("activateError", b.codePanel);

			Obj("site").AddComponent<SiteButton>().url = "http://publisher.example";
			Obj("playStore").AddComponent<PlayStoreButton>();
			Obj("folder").AddComponent<FolderButton>();
			SpriteRenderer start = Pic("start");
			ColorizeStartButton cs = start.gameObject.AddComponent<ColorizeStartButton>();
			cs.startRenderer = start;
			cs.overColor = new Color(1f, 0.8f, 0.4f);
			ScalePulser pulse = Obj("pulse").AddComponent<ScalePulser>();
			// Clicking pulse starts the pulsing and clicking pulseStop ends it.
			pulse.gameObject.AddComponent<Button>().onClick.AddListener(pulse.startPulsating);
			Add<Button>("pulseStop").onClick.AddListener(pulse.endPulsating);
			Obj("lectia1").AddComponent<NameSayer>();
			Obj("lectia2").AddComponent<NameSayer>();
			// The two voice clips carry the same names as the lectia1 and lectia2 objects.
			Make("voices").AddComponent<AddStandaloneSounds>().sounds = new[] { Clip("lectia1"), Clip("lectia2") };
		}

		/// <summary>
		/// LifeHUD hides icons from the end. With three lives, the first decreaseLifes hides life3
		/// and returns 2, and once all three are hidden further calls keep returning 0.
		/// </summary>
		static LifeHUD Lives() {
			LifeHUD h = Make("lives").AddComponent<LifeHUD>();
			h.lifes = new[] { Obj("life1", h.gameObject), Obj("life2", h.gameObject), Obj("life3", h.gameObject) };
			return h;
		}

		/// <summary>
		/// The ParticleSystem goes on first, because ParticleSystemCleaner looks it up in Awake.
		/// </summary>
		static ParticleSystemCleaner Effect() {
			GameObject e = Host.Prefab("goodEffect");
			e.AddComponent<ParticleSystem>();
			return e.AddComponent<ParticleSystemCleaner>();
		}

		static ObjectSequence[] Options(string name) {
			// Three sequences of four children each, at y -3 and x = 3i - 6. For i = 1, 2 and 3
			// that gives x = -3, 0 and 3.
			return Enumerable.Range(1, 3).Select(i => Seq(name + i, null, 4, 3 * i - 6, -3)).ToArray();
		}

		/// <summary>
		/// For example, Set("big", 2) makes bigFlower at (2, 1), holding bigBlossom, bigPaper and
		/// bigBow with four children each.
		/// </summary>
		static FlowerSet Set(string name, float x) {
			FlowerSet s = Make(name + "Flower", null, true, x, 1).AddComponent<FlowerSet>();
			s.flowers = Seq(name + "Blossom", s.gameObject, 4);
			s.paper = Seq(name + "Paper", s.gameObject, 4);
			s.bow = Seq(name + "Bow", s.gameObject, 4);
			return s;
		}

		static void Flowers() {
			FlowerGame g = Make("game").AddComponent<FlowerGame>();
			g.lifeHUD = Lives();
			g.goodFX = Clip("good"); g.badFX = Clip("bad"); g.clickFX = Clip("click");
			g.flowers = Options("flowerOption");
			g.papers = Options("paperOption");
			g.bows = Options("bowOption");
			g.bigFlower = Set("big", 2);
			g.smallFlower = Set("small", -4);
			g.checkBtn = Pic("check", null, true, 5, -1);
			g.character = Seq("character", null, 3, -6, 2);
			g.goodEffectPrefab = Effect();
			Obj("close").AddComponent<GameCloseButton>();
		}

		static void Colorize() {
			ColorizeFlowerWater g = Make("game").AddComponent<ColorizeFlowerWater>();
			g.goodFX = Clip("good"); g.pourWaterFX = Clip("pour"); g.fallInWaterFX = Clip("drop"); g.clockFX = Clip("clock"); g.clickFX = Clip("click");
			g.goodEffectPrefab = Effect();
			HelpingHandController hand = g.helpingHand = Obj("hand").AddComponent<HelpingHandController>();
			hand.circles = new[] { Obj("circle1", hand.gameObject, false), Obj("circle2", hand.gameObject, false), Obj("circle3", hand.gameObject, false) };
			// The bottle's children are assigned explicitly in the order full, then empty.
			g.bottle = Make("bottle", null, true, -4, 0).AddComponent<ObjectSequence>();
			g.bottle.children = new[] { Obj("bottleFull", g.bottle.gameObject), Obj("bottleEmpty", g.bottle.gameObject) };
			g.glass = Obj("glass");
			g.glassAnimator = g.glass.AddComponent<Animator>();
			g.glassPosition = Make("glassTop", g.glass, true, 0, 1).transform;
			g.perfume = Pic("perfume", null, true, 4, 0).gameObject;
			g.perfumeParticlePosition = Make("nozzle", g.perfume, true, 0.5f, 0.5f).transform;
			g.perfumeParticlePrefab = Host.Prefab("perfumeDrop");
			g.perfumeParticlePrefab.AddComponent<SpriteRenderer>();
			g.flower = Make("flower", null, true, 2.5f, -1);
			g.flowerTulpineRenderer = Pic("stem", g.flower);
			g.flowerTopRenderer = Pic("petals", g.flower, true, 0, 1);
			// The flower in the glass starts hidden, with its own Animator and a separate one on
			// its stem.
			g.flowerInGlass = Make("flowerInGlass", null, false, 0, 1);
			g.flowerInGlassAnimator = g.flowerInGlass.AddComponent<Animator>();
			g.tulpinaInGlassAnimator = Add<Animator>("stemInGlass", g.flowerInGlass);
			GameObject clock = Make("clock", null, true, -6, 3);
			g.clockHour = Obj("hourHand", clock).transform;
			g.clockMinute = Obj("minuteHand", clock).transform;
			Obj("close").AddComponent<GameCloseButton>();
		}

		static void ShapeGame() {
			ShapeMatcher g = Make("game").AddComponent<ShapeMatcher>();
			// The game is set to ask three times.
			g.toAsk = 3;
			g.lifeHUD = Lives();
			g.goodFX = Clip("good"); g.badFX = Clip("bad"); g.clickFX = Clip("click");
			GameObject shape = Host.Prefab("shape");
			foreach (string s in Shapes) Pic(s.ToLower(), shape);
			g.shapePrefab = shape.AddComponent<ObjectSequence>();
			g.goodEffectPrefab = Effect();
			g.boxes = new ObjectSequence[4];
			for (int i = 0; i < 4; i++) {
				string n = "box" + (i + 1);
				// Boxes sit at y -3 and x = 3i - 4.5, which gives -4.5, -1.5, 1.5 and 4.5.
				GameObject box = Make(n, null, true, 3 * i - 4.5f, -3);
				// The back picture is a child of the box but stays out of the sequence's children.
				Pic(n + "Back", box);
				g.boxes[i] = box.AddComponent<ObjectSequence>();
				g.boxes[i].children = Shapes.Select(s => Obj(n + s, box)).ToArray();
				// Sorting order 2 draws the shapes above the box back, which keeps the default
				// order 0.
				foreach (GameObject c in g.boxes[i].children) c.GetComponent<SpriteRenderer>().sortingOrder = 2;
			}
			g.upperSpawnLimit = Make("spawnTop", null, true, -5, 3).transform;
			g.lowerSpawnLimit = Make("spawnBottom", null, true, 5, 0).transform;
			Obj("close").AddComponent<GameCloseButton>();
		}
	}
}
