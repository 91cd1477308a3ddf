/*
 * Plays the main scene and web menu through the test host. Each test loads a scene, sets static
 * game state or moves the car, steps frames, and checks timer, score, arches, sounds, GUI and
 * scene changes. Load and Go are shared with the menu tests. Static fields such as score, time
 * left and the health bar are set directly, so a test sees whatever the scene's scripts leave in
 * them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
	/// <summary>
	/// Picks the newest object with that name, so a spawned clone wins over an older one. Last
	/// throws if no object matches.
	/// </summary>
	internal static GameObject Go(string name) { return Host.objects.Last(_o => _o.name == name); }

	/// <summary>
	/// Steps two frames after loading, so the scene's objects are set up before the test looks at
	/// them.
	/// </summary>
	internal static void Load(string scene) {
		Scenes.Register();
		Application.LoadLevel(scene);
		Host.Step(2);
	}

	static GameObject Car { get { return GameObject.FindWithTag("Car"); } }

	// One 0.1 s frame, as when the device stalls; returns how many scene transitions it made.
	static int TransitionsInASlowFrame() {
		float _step = Host.frameStep;
		Host.frameStep = 0.1f;
		string _log = MenuTests.Logged(() => Host.Step());
		// Restores the step, so later frames run at the normal length.
		Host.frameStep = _step;
		// Splitting on the key gives one more piece than the number of times it appears, so a
		// single hi-score write in the log splits into two pieces and returns 1.
		return _log.Split("DubaiHiScore").Length - 1;
	}

	/// <summary>
	/// Ignores height. For example, (0,5,0) and (3,0,4) are 5 apart.
	/// </summary>
	static float Flat(Vector3 a, Vector3 b) { return Vector3.Distance(new Vector3(a.x, 0, a.z), new Vector3(b.x, 0, b.z)); }

	/// <summary>
	/// Sets the health bar, puts the car one unit above the current arch, and runs one frame so the
	/// arch is passed. It returns the passed arch.
	/// </summary>
	static GameObject PassArch(float bar) {
		Load("MainScene");
		HBBack.barDisplay = bar;
		var _old = GameObject.FindWithTag("Arch");
		Car.transform.position = _old.transform.position + Vector3.up;
		Host.Step();
		return _old;
	}

	[Fact]
	public void PassingAnArchScoresAddsTimeAndSpawnsTheNextOnTheTerrain() {
		var _old = PassArch(0);
		var _am = _old.GetComponent<ArchManager>();
		var _new = GameObject.FindWithTag("Arch");
		Assert.Equal(1, ScoreScript.scoreCount);
		Assert.Equal("Checkpoint(Clone)", _new.name);
		float _d = Flat(_old.transform.position, _new.transform.position);
		// The new arch must lie within the old arch's spawn ring, and at least the bounds margin
		// inside the 1000-unit map along x.
		Assert.InRange(_d, _am.minSpawnRadius, _am.maxSpawnRadius);
		Assert.InRange(_new.transform.position.x, _am.boundsThreshold, 1000 - _am.boundsThreshold);
		RaycastHit _hit;
		// Casts down from high above to find the terrain under the new arch. The arch may sit at
		// most the allowed offset below the ground.
		Physics.Raycast(_new.transform.position + Vector3.up * 1000, -Vector3.up, out _hit);
		Assert.InRange(_hit.point.y - _new.transform.position.y, 0, _am.maxArchYOffset);
		// Expected time is 60 minus two frame steps, plus 0.05 per unit between the arches, plus
		// 2. Arches 100 apart give 60 - 2*step + 5 + 2.
		Assert.Equal(60 - 2 * Host.frameStep + Vector3.Distance(_old.transform.position, _new.transform.position) * 0.05f + 2, TimerScript.timeLeft, 2);
		Assert.Equal(Car.transform.position, ArchManager.checkpointPosition);
		// The passed arch is untagged and has no colliders, and its transform is the only one left
		// under it, so it cannot be passed again.
		Assert.Equal("Untagged", _old.tag);
		Assert.Empty(_old.GetComponents<Collider>());
		Assert.Single(_old.GetComponentsInChildren<Transform>());
		// With an empty health bar no shield is spawned.
		Assert.DoesNotContain(Host.objects, _o => _o.name == "HealShield(Clone)");
		// After 200 frames the old arch is destroyed. Unity's == makes a destroyed object equal
		// null.
		Host.Step(200);
		Assert.True(_old == null);
	}

	[Fact]
	public void AFullHealthBarSpawnsAShieldNearTheNewArch() {
		PassArch(50);
		var _shield = Go("HealShield(Clone)");
		Assert.InRange(Flat(_shield.transform.position, GameObject.FindWithTag("Arch").transform.position), 5, 15);
	}

	[Theory]
	[InlineData(10, true)]
	[InlineData(2, false)]
	public void HittingTheArchPlaysACrashBySpeed(float speed, bool high) {
		Load("MainScene");
		var _sc = Car.GetComponent<SoundController>();
		// Puts the car 12 units to the side of the arch, so it hits the frame instead of passing
		// through, and the score stays 0.
		Car.transform.position = GameObject.FindWithTag("Arch").transform.position + new Vector3(12, 1, 0);
		Car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, speed);
		Host.Step();
		// Speed 10 picks the high-speed crash sound and speed 2 the low-speed one.
		Assert.Equal(high, _sc.crashHiSpeedSource.isPlaying);
		Assert.Equal(!high, _sc.crashLowSpeedSource.isPlaying);
		Assert.Equal(0, ScoreScript.scoreCount);
	}

	[Fact]
	public void TimerTurnsRedThenTimesOutToTheMenu() {
		Load("MainScene");
		var _text = Go("Timer").GetComponent<GUIText>();
		Assert.Equal("00:59", _text.text);
		TimerScript.timeLeft = 10.5f;
		Host.Step();
		// At 10.5 seconds left, green drops below half.
		Assert.True(_text.color.g < 0.5f);
		Host.Step(10);
		// Ten frames later the alpha has also dropped below half.
		Assert.True(_text.color.a < 0.5f);
		TimerScript.timeLeft = 0.5f;
		Host.Step();
		Assert.Equal("00:00", _text.text);
		Assert.True(Go("OutOfTimeText").activeSelf);
		// After 148 more frames the scene is still the game. The next slow frame makes exactly one
		// transition, to the web menu.
		Host.Step(148);
		Assert.Equal("MainScene", Application.loadedLevelName);
		Assert.Equal(1, TransitionsInASlowFrame());
		Assert.Equal("MainMenuWEB", Application.loadedLevelName);
	}

	[Fact]
	public void TimeAddedAfterTimeOutKeepsTheGameGoing() {
		Load("MainScene");
		TimerScript.timeLeft = 0.5f;
		Host.Step(10);
		// Time added after the timer ran out stops the timeout, so the scene stays and the text
		// hides.
		TimerScript.timeLeft += 10;
		Host.Step(160);
		Assert.Equal("MainScene", Application.loadedLevelName);
		Assert.False(Go("OutOfTimeText").activeSelf);
	}

	[Fact]
	public void HiScoreIsStoredWhenNoneOrHigherAndShownInTheMenu() {
		Load("MainMenuWEB");
		// The label starts hidden because no hi score is stored yet.
		Assert.False(Go("HiScore").activeSelf);
		ScoreScript.scoreCount = 5;
		FinishTransition.DoTransitionTo("MainMenuWEB");
		Host.Step();
		Assert.Equal("Hi-Score: 5", Go("HiScore").GetComponent<UILabel>().text);
		// A lower score does not overwrite the stored 5, but the higher 7 does.
		ScoreScript.scoreCount = 3;
		FinishTransition.DoTransitionTo("MainMenuWEB");
		Assert.Equal(5, PlayerPrefs.GetInt("DubaiHiScore"));
		ScoreScript.scoreCount = 7;
		FinishTransition.DoTransitionTo("MainMenuWEB");
		Assert.Equal(7, PlayerPrefs.GetInt("DubaiHiScore"));
	}

	[Fact]
	public void ScoreIsShownAndANewGameStartsFromZero() {
		Load("MainScene");
		ScoreScript.scoreCount = 4;
		Host.Step();
		Assert.Equal("4", Go("Score").GetComponent<GUIText>().text);
		// Reloading the scene resets the count to 0.
		Application.LoadLevel("MainScene");
		Host.Step(2);
		Assert.Equal("0", Go("Score").GetComponent<GUIText>().text);
	}

	[Fact]
	public void ARolledCarShowsResetAndRespawnsUprightAtTheCheckpoint() {
		Load("MainScene");
		var _reset = Go("ResetButton");
		// A 90-degree roll shows the reset button. Levelling the car hides it.
		Car.transform.eulerAngles = new Vector3(0, 0, 90);
		Host.Step();
		Assert.True(_reset.activeSelf);
		Car.transform.eulerAngles = Vector3.zero;
		Host.Step();
		Assert.False(_reset.activeSelf);
		// Leaves the car tipped and moving, with its drivetrain off and throttle zero. Respawning
		// must undo all of these.
		Car.transform.eulerAngles = new Vector3(0, 30, 120);
		Car.transform.position = new Vector3(100, 5, 100);
		Car.GetComponent<Rigidbody>().velocity = new Vector3(3, 0, 1);
		Car.GetComponent<Drivetrain>().enabled = false;
		Car.GetComponent<CarDamage>().adjustedThrottle = 0;
		Host.Step();
		EventManager.RespawnCar();
		Host.Step();
		Assert.Equal(ArchManager.checkpointPosition, Car.transform.position);
		Assert.Equal(Vector3.zero, Car.transform.eulerAngles);
		Assert.Equal(Vector3.zero, Car.GetComponent<Rigidbody>().velocity);
		Assert.True(Car.GetComponent<Drivetrain>().enabled);
		Assert.Equal(1, Car.GetComponent<CarDamage>().adjustedThrottle);
		Assert.False(_reset.activeSelf);
	}

	[Fact]
	public void BustedShowsWastedThenTheMenu() {
		Load("MainScene");
		// The busted flag shows the wasted text. After 148 frames, one slow frame makes a single
		// transition to the web menu.
		RespawnManager.busted = true;
		Host.Step();
		Assert.True(Go("WastedText").activeSelf);
		Host.Step(148);
		Assert.Equal(1, TransitionsInASlowFrame());
		Assert.Equal("MainMenuWEB", Application.loadedLevelName);
	}

	[Fact]
	public void CompassPointsAtTheArchAndFollowsTheNextOne() {
		Load("MainScene");
		var _compass = Go("Compass").transform.position;
		// The 80x80 compass rect sits at the compass object's viewport position. y is flipped
		// because GUI rects are measured from the top.
		Assert.Equal(new Rect(_compass.x * Screen.width, (1 - _compass.y) * Screen.height, 80, 80), GUI.lastRect);
		Assert.Equal(0, GUI.lastAngle, 3);
		Car.transform.eulerAngles = new Vector3(0, 90, 0);
		Host.Step();
		// Turning the car 90 degrees about y turns the needle to -90.
		Assert.Equal(-90, GUI.lastAngle, 3);
		Car.transform.position = GameObject.FindWithTag("Arch").transform.position;
		// Two frames let the car pass the arch and the next arch spawn. The needle then matches
		// the negated angle of the car-to-arch vector in the x-z plane.
		Host.Step(2);
		var _to = GameObject.FindWithTag("Arch").transform.position - Car.transform.position;
		Assert.Equal(-Mathf.Atan2(_to.z, _to.x) * Mathf.Rad2Deg, GUI.lastAngle, 2);
	}

	[Fact]
	public void PauseFreezesTheGameUntilResumeAndMenuUnfreezes() {
		Load("MainScene");
		var _panel = Go("PausePanel");
		Assert.Equal(Vector3.zero, _panel.transform.localScale);
		Assert.False(Go("BGalpha").GetComponent<UIWidget>().enabled);
		_panel.BroadcastMessage("Activate");
		// While paused the panel grows to full size, and the timer still reads 00:59 after 100
		// frames.
		Host.Step(100);
		Assert.Equal(Vector3.one, _panel.transform.localScale);
		Assert.Equal("00:59", Go("Timer").GetComponent<GUIText>().text);
		_panel.BroadcastMessage("BTN_Resume");
		Host.Step(100);
		Assert.Equal(Vector3.zero, _panel.transform.localScale);
		// After resuming, the same 100 frames run the timer down to 00:57.
		Assert.Equal("00:57", Go("Timer").GetComponent<GUIText>().text);
		_panel.BroadcastMessage("Activate");
		_panel.BroadcastMessage("BTN_Menu");
		Host.Step();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// The menu button loads the menu and leaves the time scale at 1.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void AudioStorePlaysNamedClipsOnObjectsThatGoAway() {
		Load("MainScene");
		// Each named clip plays on an object named after it. An unknown name creates nothing, and
		// the created object is gone 25 frames later.
		Go("AudioStore").BroadcastMessage("PlayJS", "checkpoint");
		AudioStore.Play("nope");
		Host.Step();
		Assert.True(Go("checkpoint").GetComponent<AudioSource>().isPlaying);
		Assert.DoesNotContain(Host.objects, _o => _o.name == "nope");
		Host.Step(25);
		Assert.DoesNotContain(Host.objects, _o => _o.name == "checkpoint");
		var _source = Car.GetComponent<AudioSource>();
		// playSound plays the clip on the source it is given.
		AudioStore.use.playSound(_source, "crash");
		Assert.True(_source.isPlaying);
		var _second = new GameObject("AudioStore2");
		_second.AddComponent<AudioStore>();
		// A second store is destroyed within one frame.
		Host.Step();
		Assert.True(_second == null);
	}

	[Fact]
	public void TerrainIsMirroredAndSmallBehavioursApply() {
		Load("MainScene");
		var _heights = Go("Terrain").GetComponent<Terrain>().terrainData.GetHeights(0, 0, 33, 33);
		// Row 0 of the heights has a bump of 0.02 at column 5, and row 32 is flat there.
		Assert.Equal(0.02f, _heights[0, 5], 5);
		Assert.Equal(0, _heights[32, 5]);
		Car.transform.eulerAngles = new Vector3(0, 90, 0);
		Host.Step();
		var _shadow = Go("BlobShadow").transform;
		// Unity's Vector3 == allows a small tolerance, so float rounding does not fail these
		// checks.
		Assert.True(Car.transform.position + Vector3.up * 8.246965f == _shadow.position);
		Assert.True(-Vector3.up == _shadow.forward);
		Assert.True(Car.transform.forward == _shadow.rotation * Vector3.up);
		Assert.Equal(CarDynamics.Controller.mobile, Car.GetComponent<CarDynamics>().controller);
		var _stars = Go("Starticles").GetComponent<Renderer>();
		Assert.Equal("Foreground", _stars.sortingLayerName);
		Assert.Equal(5, _stars.sortingOrder);
	}
}
