// Jobs 1 and 2: the main menu and the level selection.
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Level buttons are found as `Level_0` plus the number, so these helpers cover levels 1 to 9
	/// only.
	/// </summary>
	static Material Medal(int level) { return GameObject.Find("Level_0" + level).GetComponent<ButtonStateManager>().medalTrophy.GetComponent<Renderer>().material; }

	/// <summary>
	/// A level counts as locked while its overlay's collider is enabled.
	/// </summary>
	static bool Locked(int level) { return GameObject.Find("Level_0" + level).GetComponent<ButtonStateManager>().lockOverlay.GetComponent<Collider>().enabled; }

	[Fact]
	public void MenuButtonPlaysFlattensFadesAndLoadsItsScene()
	{
		Game.Start("menu");
		// The pointer is placed and released by hand, and one frame is run, so the tap goes
		// through the normal frame update.
		Input.mousePosition = Host.Place("MenuButton_03");
		Input.mouseButtonUp = true;
		PlayerLoop.Frame();
		Assert.Contains("[sound] menuManager plays menuTap", Game.Printed());
		// The tapped button is flattened to y 0.001. The loading overlay passes alpha 0.7 by 0.4 s
		// while the menu is still loaded, and the new scene is in by 0.6 s.
		Assert.Equal(0.001f, GameObject.Find("MenuButton_03").transform.localScale.y);
		PlayerLoop.Run(0.4f);
		Assert.True(GameObject.Find("nowLoading").GetComponent<Renderer>().material.color.a > 0.7f);
		Assert.Equal("menu", Application.loadedLevelName);
		PlayerLoop.Run(0.2f);
		Assert.Equal("endless-01", Application.loadedLevelName);
		Game.Clean();
	}

	[Fact]
	public void MusicPlayerIsMadeOnceKeptAcrossLoadsAndPlaysOnlyInMenus()
	{
		Game.Start("menu");
		Assert.True(GameObject.Find("musicPlayerStatic").GetComponent<AudioSource>().isPlaying);
		Game.Printed();
		// A tap on empty space prints nothing at all.
		Host.Tap("10,10");
		Assert.Equal("", Game.Printed());
		Host.Tap("MenuButton_02");
		Assert.Equal("skirmish-01", Application.loadedLevelName);
		// In a match the persistent music source is disabled and silent. Back in the menu there is
		// exactly one `musicPlayer`, and it plays again.
		Assert.False(GameObject.Find("musicPlayerStatic").GetComponent<AudioSource>().enabled);
		Assert.False(GameObject.Find("musicPlayerStatic").GetComponent<AudioSource>().isPlaying);
		Host.Tap("pauseBtn");
		Host.Tap("_menu");
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Single(Object.FindObjectsOfType(typeof(musicPlayer)));
		Assert.True(GameObject.Find("musicPlayerStatic").GetComponent<AudioSource>().isPlaying);
		Game.Clean();
	}

	[Fact]
	public void FirstRunOpensLevelOneAndStartButtonLoadsTheSelectedLevel()
	{
		Game.Start("campaignSelection");
		// With no saved progress only level 1 opens. A tap on locked level 2 at -4,2 plays
		// `clickLock`.
		Assert.Contains("First run initiated successfully", Game.Printed());
		Assert.False(Locked(1));
		Assert.True(Locked(2));
		Host.Tap("-4,2");
		Assert.Contains("plays clickLock", Game.Printed());
		Host.Tap("__button_01");
		Assert.Equal("First Contact (1)", Game.Text("missionName"));
		// Level 1's gold time of 90 s shows as 1' : 30'', and with no record the player's time
		// shows ---.
		Assert.Equal("Gold Time: 1' : 30''", Game.Text("missionGoldTime"));
		Assert.Equal("Your Time: ---", Game.Text("missionYourTime"));
		Assert.Equal(GameObject.Find("__button_01").transform.position.x, GameObject.Find("selectionFrame").transform.position.x);
		PlayerLoop.Run(1);
		Assert.True(PlayerPrefs.GetFloat("totalGameplayTime") >= 5);
		Host.Tap("StartButton");
		Assert.Equal("campaign_One_level_01", Application.loadedLevelName);
		// Start saves the gold time, the scene to return to and the level to load, then loads that
		// level.
		Assert.Equal(90, PlayerPrefs.GetInt("tmpLevelGoldTime"));
		Assert.Equal("campaignSelection", PlayerPrefs.GetString("previousLevel"));
		Assert.Equal("campaign_One_level_01", PlayerPrefs.GetString("levelToLoad"));
		Game.Clean();
	}

	[Fact]
	public void ProgressOpensLevelsAndARecordWithinGoldTimeLightsTheMedal()
	{
		// A campaign level of 3 opens levels 1 to 3. Level 1's record of 80 is within its 90 s
		// gold time, so its medal lights and the badge is saved; the records for levels 2 and 3
		// earn no medal.
		Game.Start("levelSelection", "playerLevelForCampaign_1", 3, "userRecord_Level_1_Campaign_1", 80f, "userRecord_Level_2_Campaign_1", 1f, "userRecord_Level_3_Campaign_1", 200f);
		Assert.Contains("Continue old game...", Game.Printed());
		Assert.False(Locked(3));
		Assert.True(Locked(4));
		Assert.Equal("medalOn", Medal(1).name);
		Assert.Equal(1, PlayerPrefs.GetInt("haveGoldBadgeForCampaign_1_Level_1"));
		Assert.Equal("medalOff", Medal(2).name);
		Assert.Equal("medalOff", Medal(3).name);
		Assert.False(PlayerPrefs.HasKey("haveGoldBadgeForCampaign_1_Level_3"));
		Host.Tap("__button_01");
		Assert.Equal("Your Time: 1' : 20''", Game.Text("missionYourTime"));
		Game.Clean();
	}

	[Fact]
	public void FormatTimePadsSecondsWrapsAtAnHourAndShowsNoTimeUpToOne()
	{
		Game.Start("levelSelection");
		var episodes = GameObject.Find("EpisodeSelectionManager").GetComponent<EpisodeSelectionManager>();
		// `formatTime` gives whole minutes and zero-padded seconds, with the hour dropped: 125 and
		// 3725 both give 2' : 05''. A value of 1 shows ---.
		Assert.Equal("Gold Time: 2' : 05''", episodes.formatTime(125, "Gold Time: "));
		Assert.Equal("10' : 00''", episodes.formatTime(600, ""));
		Assert.Equal("2' : 05''", episodes.formatTime(3725, ""));
		Assert.Equal("Your Time: ---", episodes.formatTime(1, "Your Time: "));
	}

	[Fact]
	public void LevelSelectionHoldsTapsBackForItsFirstSecond()
	{
		Game.Start("menu");
		Host.Tap("MenuButton_01");
		// A tap within the first second after level selection opens is ignored, so the name stays
		// "Select a Mission". After 1 s the same tap picks level 1.
		Host.Tap("__button_01");
		Assert.Equal("Select a Mission", Game.Text("missionName"));
		Game.Start("menu");
		Host.Tap("MenuButton_01");
		PlayerLoop.Run(1);
		Host.Tap("__button_01");
		Assert.Equal("First Contact (1)", Game.Text("missionName"));
	}
}
