// The host's part of the game: what the scene files and prefabs hold, built in code from what the
// scripts look up (names, tags, children, inspector fields). Art is blank, sounds are clips of a
// set length.
using UnityEngine;
using CYRETIX;

public static class Scenes {
	/// <summary>Resets the engine and registers the four scenes and the two prefabs.</summary>
	public static void Register() {
		// Reset clears the scene and prefab tables, so it must run before any registration;
		// calling Register again starts over from an empty engine.
		Host.Reset();
		Host.RegisterScene("MainMenu", MainMenu);
		Host.RegisterScene("MainMenuWEB", MainMenuWEB);
		// EmptyScene holds only a Loader object carrying LoaderScript.
		Host.RegisterScene("EmptyScene", () => Make("Loader").AddComponent<LoaderScript>());
		Host.RegisterScene("MainScene", MainScene);
		// A prefab is built here at once, not when a scene loads; Checkpoint gets the same arch
		// setup and the same Arch tag as the arch placed in MainScene.
		Host.RegisterPrefab("Checkpoint", () => Arch(Make("Checkpoint", null, "Arch")));
		Host.RegisterPrefab("HealShield", () => Make("HealShield"));
	}

	/// <summary>
	/// Every object starts as a root unless a parent is given, and is tagged Untagged unless a tag
	/// is given.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, string tag = "Untagged") {
		var _go = new GameObject(name) { tag = tag };
		if(parent != null) {
			_go.transform.parent = parent.transform;
		}
		return _go;
	}

	static AudioSource Source(GameObject go, string clip) {
		var _au = go.AddComponent<AudioSource>();
		// Every clip made here lasts 0.5 s, so a Play keeps isPlaying true for 25 frames of 0.02
		// s.
		_au.clip = new AudioClip(clip, 0.5f);
		return _au;
	}

	static UILabel Label(string name, string text, GameObject parent = null) {
		var _label = Make(name, parent).AddComponent<UILabel>();
		_label.text = text;
		return _label;
	}

	static GUIText Text(string name, string text) {
		var _text = Make(name).AddComponent<GUIText>();
		_text.text = text;
		return _text;
	}

	/// <summary>
	/// MainMenu has no MainCamera, so Camera.main is null and Host.Mouse raycasts no clicks in this
	/// scene.
	/// </summary>
	static void MainMenu() {
		var _ads = Make("ADCP");
		_ads.AddComponent<Ad_Admob>();
		_ads.AddComponent<Ad_MoreGamers>();
		_ads.AddComponent<ADCP>();
		var _mgr = Make("AdManager").AddComponent<AdManager>();
		// One chained assignment sets all three flags to true.
		_mgr.b_NeedInterstitial = _mgr.b_NeedSquare = _mgr.b_AutoShowSquare = true;
		var _square = Make("SquareAD", null, "squareAD");
		_square.AddComponent<SquareAdBH>().t_DefaultImage = new Texture2D(300, 250) { name = "default square" };
		// The AD texture widget matches the 300 by 250 size of the default square image.
		var _ad = Make("AD", _square).AddComponent<UITexture>();
		_ad.width = 300;
		_ad.height = 250;
		Make("BG", _square).AddComponent<UIWidget>();
		Make("TitleScreen").AddComponent<TitleScreenBH>().ADMGR = _mgr;
		Label("HiScore", "").gameObject.AddComponent<HiScoreLabel>();
		Label("LoadingPanel", "Loading").gameObject.AddComponent<LoadingPanelBH>();
		var _phone = Make("PhoneBTNs").AddComponent<PhoneBTNs>();
		_phone.URL_GPlay = "market://details?id=game";
		_phone.URL_IOS = "itms-apps://itunes.apple.com/app/game";
		_phone.URL_Amazon = "amzn://apps/android?p=game";
		_phone.URL_WP8 = "ms-windows-store:navigate?appid=game";
		Make("GameManager").AddComponent<GameManager>();
	}

	static void MainMenuWEB() {
		// The camera sits 10 units behind the buttons' plane; with orthographicSize 5 on the 800
		// by 600 screen the view is 10 units high and about 13.3 wide.
		var _cam = Make("Main Camera", null, "MainCamera");
		_cam.transform.position = new Vector3(0, 0, -10);
		_cam.AddComponent<Camera>().orthographicSize = 5;
		var _shake = _cam.AddComponent<CamshakeManager>();
		_shake.artyEndShakeDuration = _shake.artyStartShakeDuration = _shake.rocketShakeDuration = 0.5f;
		_shake.MGShakeDuration = 0.3f;
		_shake.MGShakeDelay = 0.05f;
		_shake.nukeShakeDuration = _shake.scoreShakeDuration = 1f;
		_shake.nukeStrength = 0.5f;
		_shake.artyEndStrength = _shake.artyStartStrength = 0.4f;
		_shake.rocketStrength = 0.3f;
		_shake.scoreStrength = 0.2f;
		_shake.MGStrength = 0.1f;
		var _pressed = new Sprite { name = "pressed" };
		var _unpressed = new Sprite { name = "unpressed" };
		string[] _names = { "PlayButton", "QuitButton", "InfoButton", "SoundButton" };
		for(int _i = 0; _i < _names.Length; _i++) {
			var _button = Make(_names[_i]);
			// Buttons stand 2 units apart at x -3, -1, 1 and 3, at y -2, so their unit boxes never
			// overlap. PlayButton maps to screen point (220, 180): x is (-3/6.67+1)/2*800 = 220, y
			// is (-2/5+1)/2*600 = 180, and the ray cast back from there starts at x -3, y -2.
			_button.transform.position = new Vector3(-3 + 2 * _i, -2, 0);
			_button.AddComponent<SpriteRenderer>().sprite = _unpressed;
			_button.AddComponent<BoxCollider>();
			var _bm = _button.AddComponent<ButtonManager>();
			_bm.pressed = _pressed;
			_bm.unpressed = _unpressed;
			// Only SoundButton is one-state.
			_bm.One_State = _names[_i] == "SoundButton";
		}
		var _title = Make("Title");
		_title.transform.position = new Vector3(0, 3.5f, 0);
		_title.AddComponent<BoxCollider>().size = new Vector3(6, 1, 1);
		_title.AddComponent<MoveFromTo>().speed = 2;
		_title.AddComponent<WobbleManager>();
		var _audio = Make("AudioManager");
		// The click source is added first and the music source second; music1 takes the second
		// one's clip.
		Source(_audio, "click");
		var _music = _audio.AddComponent<AudioManager>();
		_music.music1 = Source(_audio, "music").clip;
		Label("HiScore", "").gameObject.AddComponent<HiScoreLabel>();
	}

	static void MainScene() {
		var _terrain = Make("Terrain");
		// 33 by 33 height samples spread over 1000 by 1000 units, with heights scaled by 100.
		var _data = new TerrainData(33, 33, new Vector3(1000, 100, 1000));
		var _heights = new float[33, 33];
		for(int _r = 0; _r < 33; _r++) {
			for(int _c = 0; _c < 33; _c++) {
				// Height grows with the row, that is with z: row 32 gets 0.02, or 2 units, so the
				// ground climbs 2 units from z 0 to z 1000.
				_heights[_r, _c] = 0.02f * _r / 32;
			}
		}
		_data.SetHeights(0, 0, _heights);
		_terrain.AddComponent<Terrain>().terrainData = _data;
		_terrain.AddComponent<TerrainRotation>();

		var _reset = Label("ResetButton", "RESET").gameObject;
		// Program finds the car by its Car tag, not by its name.
		var _car = Make("Toyota", null, "Car");
		// At z 500 the row is 500/1000*32 = 16, giving a height of 0.01 times 100 = 1, so the
		// car's centre starts at ground height.
		_car.transform.position = new Vector3(500, 1, 500);
		_car.AddComponent<Rigidbody>();
		_car.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
		var _sc = _car.AddComponent<SoundController>();
		_sc.crashHiSpeedSource = Source(_car, "crash high");
		_sc.crashLowSpeedSource = Source(_car, "crash low");
		_car.AddComponent<CarDamage>();
		_car.AddComponent<Drivetrain>();
		_car.AddComponent<CarDynamics>();
		_car.AddComponent<MobileControls>();
		// The reset button is the RESET label's object.
		_car.AddComponent<RespawnManager>().resetButton = _reset;
		Make("BlobShadow", _car).AddComponent<BlobShadowController>();

		// The arch stands 60 units ahead of the car in z. Pushed along z, the car's box (x 499 to
		// 501, z up to 502) first meets the gate trigger's box (x 490 to 510, z 559 to 561), so
		// OnTriggerEnter goes to both objects; the leg at x 511 to 513 lies outside the car's
		// path.
		Arch(Make("Arch", null, "Arch")).transform.position = new Vector3(500, 0, 560);
		Text("Timer", "").gameObject.AddComponent<TimerScript>().startingSeconds = 60;
		Text("OutOfTimeText", "OUT OF TIME");
		Text("WastedText", "WASTED");
		Text("Score", "").gameObject.AddComponent<ScoreScript>();
		var _compass = Make("Compass");
		_compass.transform.position = new Vector3(0.45f, 0.95f, 0);
		_compass.AddComponent<CompassManager>().arrow = new Texture2D(64, 64) { name = "arrow" };
		// This camera keeps the default orthographicSize of 5.
		var _cam = Make("Camera", null, "MainCamera");
		_cam.transform.position = new Vector3(500, 20, 480);
		_cam.AddComponent<Camera>();

		var _ui = Make("UI Root");
		Make("BGalpha", _ui).AddComponent<UIWidget>();
		var _pause = Make("PausePanel", _ui);
		_pause.AddComponent<UIPanel>();
		_pause.AddComponent<PausePanelBH>();
		Label("PausedLabel", "PAUSED", _pause);

		var _store = Make("AudioStore");
		_store.AddComponent<AudioSource>();
		_store.AddComponent<AudioStore>().store = new[] {
			new AudioPack { name = "checkpoint", clip = new AudioClip("checkpoint", 0.5f) },
			new AudioPack { name = "crash", clip = new AudioClip("crash", 1f) },
		};
		var _stars = Make("Starticles");
		_stars.AddComponent<Renderer>();
		var _sorter = _stars.AddComponent<StarticleSorter>();
		_sorter.layerName = "Foreground";
		_sorter.sortingOrder = 5;
	}

	/// <summary>An arch: a trigger box across the gate, a solid box beside it and two blank parts.</summary>
	static GameObject Arch(GameObject go) {
		var _am = go.AddComponent<ArchManager>();
		_am.minSpawnRadius = 80;
		_am.maxSpawnRadius = 150;
		_am.boundsThreshold = 50;
		_am.maxArchYOffset = 5;
		_am.minShieldSpawnRadius = 5;
		_am.maxShieldSpawnRadius = 15;
		_am.shieldSpawnThreshold = 50;
		_am.shieldYOffset = 1;
		// The gate is a 20 by 10 by 2 trigger centred on the object, so crossing it sends
		// OnTriggerEnter rather than OnCollisionEnter.
		var _gate = go.AddComponent<BoxCollider>();
		_gate.size = new Vector3(20, 10, 2);
		_gate.isTrigger = true;
		// The leg is solid and spans x +11 to +13, clear of the gate's half width of 10; a
		// rigidbody touching it sends OnCollisionEnter with its relative velocity.
		var _leg = go.AddComponent<BoxCollider>();
		_leg.size = new Vector3(2, 10, 2);
		_leg.center = new Vector3(12, 0, 0);
		// Two bare children with no components.
		Make("ArchMesh", go);
		Make("Flag", go);
		return go;
	}
}
