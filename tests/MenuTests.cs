/*
 * Drives the menus through the test host with mouse clicks, key presses and broadcast messages,
 * then checks button sprites, scene loads, quitting, event subscribers, audio, title motion,
 * camera shakes, the loading text and store links. Console output is captured with Logged, which
 * the game tests also use to count scene changes.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests {
	/// <summary>
	/// Redirects console output into a buffer while the action runs. The finally block puts the old
	/// writer back even if the action throws.
	/// </summary>
	internal static string Logged(Action act) {
		var _was = Console.Out;
		var _out = new StringWriter();
		Console.SetOut(_out);
		try { act(); }
		finally { Console.SetOut(_was); }
		return _out.ToString();
	}

	/// <summary>
	/// Presses on one object and releases on another, with a frame after each. Releasing elsewhere
	/// tests cancelling.
	/// </summary>
	static void Click(string press, string release) {
		Host.MouseDown(Program.ScreenPoint(GameTests.Go(press)));
		Host.Step();
		Host.MouseUp(Program.ScreenPoint(GameTests.Go(release)));
		Host.Step();
	}

	static SpriteRenderer Sprite(string name) { return GameTests.Go(name).GetComponent<SpriteRenderer>(); }

	[Fact]
	public void PlayButtonPressesThenLoadsTheGame() {
		GameTests.Load("MainMenuWEB");
		// This screen point lands on the play button.
		Host.MouseDown(new Vector3(220, 180, 0));
		Host.Step();
		Assert.Equal("pressed", Sprite("PlayButton").sprite.name);
		Host.MouseUp(new Vector3(220, 180, 0));
		Host.Step();
		// Release loads the empty scene. The next frame moves on to the game.
		Assert.Equal("EmptyScene", Application.loadedLevelName);
		Host.Step();
		Assert.Equal("MainScene", Application.loadedLevelName);
	}

	[Fact]
	public void ReleaseElsewhereCancelsAndSoundButtonToggles() {
		GameTests.Load("MainMenuWEB");
		// Pressing play and releasing on quit neither loads the game nor quits.
		Click("PlayButton", "QuitButton");
		Assert.Equal("unpressed", Sprite("PlayButton").sprite.name);
		Assert.Equal("MainMenuWEB", Application.loadedLevelName);
		Assert.False(Host.quit);
		// Each full click on the sound button flips its sprite.
		Click("SoundButton", "SoundButton");
		Assert.Equal("pressed", Sprite("SoundButton").sprite.name);
		Click("SoundButton", "SoundButton");
		Assert.Equal("unpressed", Sprite("SoundButton").sprite.name);
		Click("QuitButton", "QuitButton");
		Assert.True(Host.quit);
	}

	[Fact]
	public void LeftMenuButtonsLeaveTheStaticEvents() {
		GameTests.Load("MainMenuWEB");
		Application.LoadLevel("MainScene");
		Host.Step();
		Application.LoadLevel("MainMenuWEB");
		Host.Step(2);
		// Reads the private static event by reflection. After going menu, game, menu, it expects
		// five handlers.
		var _quit = (Delegate)typeof(EventManager).GetField("OnQuitClicked", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Assert.Equal(5, _quit.GetInvocationList().Length);
	}

	[Fact]
	public void InfoClicksAndSoundTogglesMuteOnEverySource() {
		GameTests.Load("MainMenuWEB");
		var _sources = GameTests.Go("AudioManager").GetComponents<AudioSource>();
		Click("InfoButton", "InfoButton");
		// The info click plays the first source. Each sound click flips mute on every source.
		Assert.True(_sources[0].isPlaying);
		Click("SoundButton", "SoundButton");
		Assert.All(_sources, _s => Assert.True(_s.mute));
		Click("SoundButton", "SoundButton");
		Assert.All(_sources, _s => Assert.False(_s.mute));
	}

	[Fact]
	public void TitleWobblesOnMouseUpAndMovesToAndFro() {
		GameTests.Load("MainMenuWEB");
		var _title = GameTests.Go("Title").transform;
		// Mouse-up starts a wobble. Over 60 frames the scale swings between 0.9 and 1.1 and ends
		// at one.
		_title.gameObject.BroadcastMessage("OnMouseUp");
		float _min = _title.localScale.x, _max = _min;
		for(int _i = 0; _i < 60; _i++) {
			Host.Step();
			_min = Math.Min(_min, _title.localScale.x);
			_max = Math.Max(_max, _title.localScale.x);
		}
		Assert.Equal(0.9f, _min, 4);
		Assert.Equal(1.1f, _max, 4);
		Assert.True(_title.localScale == Vector3.one);
		// 39 frames later the title is at (0, 2.65, -0.2). After 100 more it has reached (0, 3.5,
		// 0).
		Host.Step(39);
		Assert.True(_title.position == new Vector3(0, 2.65f, -0.2f));
		Host.Step(100);
		Assert.True(_title.position == new Vector3(0, 3.5f, 0));
	}

	[Fact]
	public void CameraShakesByPriorityAndEscapeRestores() {
		GameTests.Load("MainMenuWEB");
		var _cam = Camera.main;
		var _shake = _cam.GetComponent<CamshakeManager>();
		// Broadcasts a shake, runs one frame, and checks the resulting zoom.
		Action<string, float> _expect = (_play, _size) => {
			_cam.gameObject.BroadcastMessage(_play);
			Host.Step();
			Assert.Equal(_size, _cam.orthographicSize, 4);
		};
		// While the nuke shake runs, each later shake leaves the zoom at 4.5.
		_expect("PlayNukeShake", 4.5f);
		Assert.True(_cam.transform.position != new Vector3(0, 0, -10));
		_expect("PlayArtyEndShake", 4.5f);
		_expect("PlayRocketShake", 4.5f);
		_expect("PlayMGShake", 4.5f);
		// After 50 frames the zoom and position are back at 5 and the origin.
		Host.Step(50);
		Assert.Equal(5, _cam.orthographicSize);
		Assert.True(_cam.transform.position == new Vector3(0, 0, -10));
		_expect("PlayArtyStartShake", 4.6f);
		_expect("PlayRocketShake", 4.6f);
		_expect("PlayMGShake", 4.6f);
		Host.Step(30);
		_expect("PlayRocketShake", 4.7f);
		_expect("PlayMGShake", 4.7f);
		// Escape stops the shake and restores zoom and position at once.
		Host.Key(KeyCode.Escape);
		Host.Step();
		Assert.Equal(5, _cam.orthographicSize);
		Assert.True(_cam.transform.position == new Vector3(0, 0, -10));
		_expect("PlayArtyEndShake", 4.6f);
		// The score shake replaces the arty-end one, taking the zoom to 4.8.
		_expect("PlayScoreShake", 4.8f);
		Host.Step(20);
		_expect("PlayRocketShake", 4.7f);
	}

	[Fact]
	public void LoadingPanelRunsItsDotsOnceShown() {
		GameTests.Load("MainMenu");
		var _panel = GameTests.Go("LoadingPanel");
		Assert.False(_panel.activeSelf);
		_panel.SetActive(true);
		var _seen = new System.Collections.Generic.List<string>();
		// Records each change of text over 50 frames. The dots grow to three, then the text
		// returns to plain Loading.
		for(int _i = 0; _i < 50; _i++) {
			Host.Step();
			string _text = _panel.GetComponent<UILabel>().text;
			if(_seen.Count == 0 || _seen.Last() != _text) {
				_seen.Add(_text);
			}
		}
		Assert.Equal(new[] { "Loading", "Loading.", "Loading..", "Loading...", "Loading" }, _seen);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void StoreLinksOpenAndAnalyticsSaysItIsNotDeclared() {
		GameTests.Load("MainMenu");
		var _phone = GameTests.Go("PhoneBTNs");
		string _log = Logged(() => {
			_phone.BroadcastMessage("GPlayBTN");
			_phone.BroadcastMessage("IOSBTN");
			_phone.BroadcastMessage("AmazonBTN");
			_phone.BroadcastMessage("WP8BTN");
			AnalyticsBH.SendEvent("n", "a", "c", "s");
		});
		var _urls = _phone.GetComponent<PhoneBTNs>();
		// Each store button logs an OpenURL call with its own URL field.
		foreach(var _url in new[] { _urls.URL_GPlay, _urls.URL_IOS, _urls.URL_Amazon, _urls.URL_WP8 }) {
			Assert.Contains("OpenURL(" + _url + ")", _log);
		}
		// The analytics call only logs that its define is missing.
		Assert.Contains("CYRETIX_ANALYTICS not declared", _log);
	}
}
