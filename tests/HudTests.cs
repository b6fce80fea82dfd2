// Jobs 10 to 13: the HUD, the ambience, InputManager.GetInput and the path gizmos.
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests
{
	/// <summary>
	/// Looks the HUD up again on every call, so each assertion reads the component from whichever
	/// scene `Game.Start` loaded last.
	/// </summary>
	static hudManagaer Hud() { return GameObject.Find("HUD").GetComponent<hudManagaer>(); }

	/// <summary>
	/// Used as a setup callback. Making base 3 neutral before play begins is what the tests that
	/// pass it treat as an immediate win.
	/// </summary>
	static void QuickWin() { Game.Base(3).baseAlliance = baseSide.neutral; }

	[Fact]
	public void PauseButtonResumeAndEscapePauseAndResumeTheMatch()
	{
		// The trailing key and value seed `soundEnabled` as 1, so the match opens with sound on;
		// the volume and texture checks below depend on this.
		Game.Start("campaign_One_level_01", "soundEnabled", 1);
		Host.Tap("pauseBtn");
		// Pausing sets `timeScale` to 0.001 rather than 0, mutes the listener, shows the pause
		// plane and lifts the pause holder from y -5 to 4. Resume restores 1, full volume and -5.
		Assert.Equal(0.001f, Time.timeScale);
		Assert.Equal(0, AudioListener.volume);
		Assert.True(Hud().pausePlane.activeInHierarchy);
		Assert.Equal(4, Hud().pauseHolder.transform.localPosition.y);
		Host.Tap("_resume");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, AudioListener.volume);
		Assert.False(Hud().pausePlane.activeInHierarchy);
		Assert.Equal(-5, Hud().pauseHolder.transform.localPosition.y);
		// Escape is pressed twice to show that it toggles: the first press pauses and the second
		// resumes, with the same two holder positions as the buttons.
		Host.Key("Escape");
		Assert.Equal(0.001f, Time.timeScale);
		Assert.Equal(4, Hud().pauseHolder.transform.localPosition.y);
		Host.Key("Escape");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(-5, Hud().pauseHolder.transform.localPosition.y);
		Game.Clean();
	}

	[Fact]
	public void SoundButtonSwitchesSoundSavesItAndSwapsItsTexture()
	{
		Game.Start("campaign_One_level_01", "soundEnabled", 1);
		Renderer button = GameObject.Find("_sound").GetComponent<Renderer>();
		Assert.Equal("soundOn", button.material.mainTexture.name);
		Host.Tap("_sound");
		// Each tap flips three things together: the stored flag, the button texture between
		// `soundOn` and `soundOff`, and `AudioListener.pause`.
		Assert.Equal(0, PlayerPrefs.GetInt("soundEnabled"));
		Assert.Equal("soundOff", button.material.mainTexture.name);
		Assert.True(AudioListener.pause);
		Host.Tap("_sound");
		Assert.Equal(1, PlayerPrefs.GetInt("soundEnabled"));
		Assert.Equal("soundOn", button.material.mainTexture.name);
		Assert.False(AudioListener.pause);
		Game.Clean();
	}

	[Fact]
	public void ReplayReloadsTheLevelAndBackLoadsThePreviousOne()
	{
		Game.Start("campaign_One_level_03", "previousLevel", "levelSelection");
		Host.Tap("pauseBtn");
		// Called only to drain the print log, so the `Contains` check below sees output from the
		// replay tap alone.
		Game.Printed();
		Host.Tap("_replay");
		Assert.Contains("[load] campaign_One_level_03", Game.Printed());
		// Replay is tapped while paused at 0.001, so it must also restore normal time.
		Assert.Equal(1, Time.timeScale);
		Host.Tap("pauseBtn");
		Host.Tap("_back");
		// Back loads the scene named by the `previousLevel` value seeded at start.
		Assert.Equal("levelSelection", Application.loadedLevelName);
		Game.Clean();
	}

	[Fact]
	public void AfterTheEndWinMenuLoadsTheMenu()
	{
		Game.Start("campaign_One_level_01", QuickWin);
		PlayerLoop.Run(1.5f);
		Host.Tap("winMenu");
		Assert.Equal("menu", Application.loadedLevelName);
		Game.Clean();
	}

	[Fact]
	public void TheHudFollowsTheScreenRatioAndIsPinnedOnceTheMatchEnds()
	{
		Game.Start("campaign_One_level_01");
		// The HUD x is 8.88 plus 3.4 times the screen ratio's excess over 1.67. At 1920x1080 that
		// is 8.88 + (1.7778 - 1.67) * 3.4 ≈ 9.2465.
		Assert.Equal(8.88f + (1920f / 1080 - 1.67f) * 3.4f, Hud().transform.localPosition.x, 3);
		// A 1500x1000 screen has a ratio of 1.5, which the assertion expects as 8.88 - 0.17 * 3 =
		// 8.37. The size is put back to 1920x1080 before asserting, so later starts use the wide
		// ratio again.
		Screen.width = 1500;
		Screen.height = 1000;
		Game.Start("campaign_One_level_01");
		Screen.width = 1920;
		Screen.height = 1080;
		Assert.Equal(8.88f - 0.17f * 3, Hud().transform.localPosition.x, 3);
		Game.Start("campaign_One_level_01", QuickWin);
		// Once the match has ended the HUD sits at a fixed (8.88, 0, 5.14) whatever the ratio.
		Assert.Equal(new Vector3(8.88f, 0, 5.14f).ToString(), Hud().transform.localPosition.ToString());
		Game.Clean();
	}

	[Fact]
	public void AmbiencePlaysTracksAndTauntsDriftsCloudsAndLinesAndKeepsTheMarker()
	{
		Game.Start("campaign_One_level_01", () =>
		{
			// The ground is tinted red before start so the white check below shows that start
			// resets it. The fixed seed makes the track choice and cloud timing repeat from run to
			// run.
			GameObject.Find("Ground").GetComponent<Renderer>().material.color = Color.red;
			UnityEngine.Random.InitState(1);
		});
		Assert.Equal(Color.white.ToString(), GameObject.Find("Ground").GetComponent<Renderer>().material.color.ToString());
		AudioSource music = GameObject.Find("bgAudioManager").GetComponent<AudioSource>();
		Assert.True(music.loop && music.isPlaying);
		Assert.StartsWith("battleMusic_", music.clip.name);
		// By 0.2 s the enemy has sent exactly one troop, whose looping `tankEngine` source plays
		// at half volume.
		PlayerLoop.Run(0.2f);
		AudioSource engine = Game.Troops(troopSide.enemy).Single().GetComponent<AudioSource>();
		Assert.Equal("tankEngine", engine.clip.name);
		Assert.True(engine.loop);
		Assert.Equal(0.5f, engine.volume);
		// The marker sits 0.3 above base 1 and 1.5 ahead of it in z.
		Assert.Equal((Game.Base(1).transform.position + new Vector3(0, 0.3f, 1.5f)).ToString(), GameObject.Find("marker").transform.position.ToString());
		Transform scanLine = GameObject.Find("scanLine").transform;
		// The scan line starts near z 5.5, has dropped below 5 by the time a cloud appears, and is
		// then waited on until it passes 7.
		Assert.InRange(scanLine.position.z, 5.4f, 5.6f);
		Game.RunUntil(() => GameObject.Find("CloudFX") != null, 20);
		Transform cloud = GameObject.Find("CloudFX").transform;
		// A cloud appears 15 units out on one side, has moved inward a second later, and is waited
		// on for up to 200 s until destroyed.
		Assert.Equal(15, Mathf.Abs(cloud.position.x));
		Assert.True(scanLine.position.z < 5);
		Game.RunUntil(() => scanLine.position.z > 7, 10);
		PlayerLoop.Run(1);
		Assert.True(Mathf.Abs(cloud.position.x) < 15);
		Game.RunUntil(() => !cloud, 200);
		Game.Clean();
	}

	[Fact]
	public void GetInputIsTrueOnTheReleaseFrameOfATapOnTheNamedObject()
	{
		Game.Start("campaign_One_level_01");
		GameObject home = Game.Base(1).gameObject, neutral = Game.Base(2).gameObject;
		// Only hovering over the base leaves `GetInput` false. It turns true once the button is
		// released over the base, and it also records the tapped object and the raycast hit.
		Input.mousePosition = Host.Place(home.name);
		Assert.False(InputManager.GetInput(home.name));
		Input.mouseButtonUp = true;
		Assert.True(InputManager.GetInput(home.name));
		Assert.Same(home, InputManager.masterObjectTapped);
		Assert.Same(home.transform, InputManager.masterHitInfo.transform);
		// A release counts only for the name of the object it landed on.
		Assert.False(InputManager.GetInput(neutral.name));
		// Advancing a frame clears the mouse release. An ended touch over the neutral base then
		// counts the same way, and one frame later it no longer does.
		PlayerLoop.Frame();
		Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = Host.Place(neutral.name) } };
		Assert.True(InputManager.GetInput(neutral.name));
		PlayerLoop.Frame();
		Assert.False(InputManager.GetInput(neutral.name));
	}

	[Fact]
	public void PathGizmosJoinConsecutiveWaypointsGreenOrRedInReverse()
	{
		Game.Start("campaign_One_level_01");
		pathManager path = GameObject.Find("path_1_2").GetComponent<pathManager>();
		Game.Printed();
		// `path_1_2` draws a single segment between its consecutive waypoints, green by default
		// and red once `reverseMode` is set.
		path.OnDrawGizmos();
		Assert.Equal("[gizmo] line (-2.6, 0.2, 0.4) to (0.0, 0.2, 0.0) in RGBA(0.000, 1.000, 0.000, 1.000)", Game.Printed().Trim());
		path.reverseMode = true;
		path.OnDrawGizmos();
		Assert.EndsWith("in RGBA(1.000, 0.000, 0.000, 1.000)", Game.Printed().Trim());
	}
}
