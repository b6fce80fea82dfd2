// Jobs 8 and 9: the match's status and clock, and the results with what they save.
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultsTests
{
	static winPlane Results() { return GameObject.Find("winPlane").GetComponent<winPlane>(); }

	[Fact]
	public void ACampaignWinSlidesTheResultsInAndSavesRecordProgressExperienceRankAndBadge()
	{
		// Starting experience of 3950 sits just under the 4000 threshold, so this win's experience
		// lifts the rank to Private.
		Game.WinLevelOne("userExperience", 3950);
		Assert.Equal("WIN", gameManager.winOrLose);
		float finish = gameManager.gameFinishTime;
		// Experience earned is units destroyed plus 100 per base captured: 20 destroyed with 3
		// captures gives 320.
		int experience = gameManager.unitDestroyed + 100 * gameManager.baseCaptured;
		// The results holder starts below z -19 and has slid to 0 after 3 s.
		Assert.True(Results().holder.transform.localPosition.z < -19);
		PlayerLoop.Run(3);
		Assert.Equal(0, Results().holder.transform.localPosition.z, 3);
		Assert.Equal("WIN", Game.Text("winLoseText"));
		Assert.Equal(gameManager.unitDestroyed.ToString(), Game.Text("unitDestroyedText"));
		Assert.Equal("3", Game.Text("baseConqueredText"));
		Assert.Equal(experience.ToString(), Game.Text("experienceGainedText"));
		Assert.Equal("30", Game.Text("moneyCollectedText"));
		Assert.Equal(Game.Text("clock"), Game.Text("battleDuration"));
		Assert.Equal(3950 + experience, PlayerPrefs.GetInt("userExperience"));
		Assert.Equal((3950 + experience).ToString(), Game.Text("experienceIntText"));
		Assert.Equal(3950 + experience, GameObject.Find("xpBar").GetComponent<xpBarScaler>().xp);
		Assert.Equal("Private [lvl 1]", Game.Text("currentRankText"));
		Assert.Equal("rank_1", GameObject.Find("rankIcon").GetComponent<Renderer>().material.mainTexture.name);
		// A win saves the finish time as the level record, raises the campaign level to 2, and
		// shows the next button and gold badge.
		Assert.Equal(finish, PlayerPrefs.GetFloat("userRecord_Level_1_Campaign_1"));
		Assert.Equal(2, PlayerPrefs.GetInt("playerLevelForCampaign_1"));
		Assert.True(Results().nextButton.activeInHierarchy && Results().goldBadge.activeInHierarchy);
		Assert.Contains("[sound] winPlane plays boom", Game.Printed());
		Assert.NotNull(GameObject.Find("particleFx(Clone)"));
		// Next leads to level selection with level 2 open. The 1.5 s wait outlasts the one-second
		// hold on taps before level 1 is picked.
		Host.Tap("__nextLevel");
		PlayerLoop.Run(0.6f);
		Assert.Equal("levelSelection", Application.loadedLevelName);
		Assert.False(GameObject.Find("Level_02").GetComponent<ButtonStateManager>().lockOverlay.GetComponent<Collider>().enabled);
		PlayerLoop.Run(1.5f);
		Host.Tap("__button_01");
		var episodes = GameObject.Find("EpisodeSelectionManager").GetComponent<EpisodeSelectionManager>();
		Assert.Equal(episodes.formatTime((int)finish, "Your Time: "), Game.Text("missionYourTime"));
		Assert.Equal("medalOn", GameObject.Find("Level_01").GetComponent<ButtonStateManager>().medalTrophy.GetComponent<Renderer>().material.name);
		Game.Clean();
	}

	[Fact]
	public void ALossShowsLoseWithNoNextButtonSavesNoRecordAndReloadsTheLevel()
	{
		// Making base 1 neutral at start ends level 2 at once as a loss.
		Game.Start("campaign_One_level_02", () => Game.Base(1).baseAlliance = baseSide.neutral, "playerLevelForCampaign_1", 2, "userExperience", 100);
		Assert.True(gameManager.GameIsFinished);
		Assert.Equal("LOSE", gameManager.winOrLose);
		PlayerLoop.Run(1.5f);
		Assert.Equal("LOSE", Game.Text("winLoseText"));
		Assert.False(Results().nextButton.activeInHierarchy);
		Assert.True(Results().reloadButton.activeInHierarchy);
		// A loss leaves experience, campaign level and records as they were.
		Assert.Equal(100, PlayerPrefs.GetInt("userExperience"));
		Assert.False(PlayerPrefs.HasKey("userRecord_Level_2_Campaign_1"));
		Assert.Equal(2, PlayerPrefs.GetInt("playerLevelForCampaign_1"));
		Assert.False(Results().goldBadge.activeInHierarchy);
		Game.Printed();
		// Reload loads the same level again, clears the finished flag and hides the results
		// holder.
		Host.Tap("__reloadLevel");
		PlayerLoop.Run(0.6f);
		Assert.Contains("[load] campaign_One_level_02", Game.Printed());
		Assert.False(gameManager.GameIsFinished);
		Assert.False(Results().holder.activeInHierarchy);
		Game.Clean();
	}

	[Fact]
	public void ASkirmishWinSavesExperienceButNoCampaignRecord()
	{
		// With bases 3 and 5 made neutral the skirmish is won at once. It saves experience and the
		// Soldier rank, but no campaign level or records.
		Game.Start("skirmish-01", () => { Game.Base(3).baseAlliance = baseSide.neutral; Game.Base(5).baseAlliance = baseSide.neutral; });
		Assert.Equal("WIN", gameManager.winOrLose);
		PlayerLoop.Run(1.5f);
		Assert.True(PlayerPrefs.HasKey("userExperience"));
		Assert.Equal("Soldier [lvl 0]", PlayerPrefs.GetString("currentRank"));
		Assert.False(PlayerPrefs.HasKey("playerLevelForCampaign_1"));
		Assert.DoesNotContain(new[] { 1, 2, 3, 4, 5 }, n => PlayerPrefs.HasKey("userRecord_Level_" + n + "_Campaign_1"));
		Game.Clean();
	}

	[Fact]
	public void TheClockStopsAtTheFinishAndPlayTimeIsSaved()
	{
		Game.WinLevelOne();
		float finish = gameManager.gameFinishTime;
		string clock = Game.Text("clock");
		// The clock shows the finish time rounded up to whole seconds as minutes : seconds, so
		// 83.2 becomes 84, shown as "01 : 24". It stays unchanged after the finish.
		Assert.Equal(string.Format("{0:00} : {1:00}", Mathf.CeilToInt(finish) / 60, Mathf.CeilToInt(finish) % 60), clock);
		PlayerLoop.Run(3);
		Assert.Equal(finish, gameManager.gameFinishTime);
		Assert.Equal(clock, Game.Text("clock"));
		Assert.True(PlayerPrefs.GetFloat("totalGameplayTime") > 20);
		Game.Clean();
	}

	[Fact]
	public void ASideWithNothingLeftStopsItsAIWhileTheMatchGoesOn()
	{
		// Only the enemy is knocked out, so its lost flag is set while the outlander and the match
		// carry on. After 10 s there are no enemy troops but there are outlander ones.
		Game.Start("skirmish-01", () => Game.Base(3).baseAlliance = baseSide.neutral);
		Assert.True(gameManager.enemyLost);
		Assert.False(gameManager.outlanderLost || gameManager.GameIsFinished);
		PlayerLoop.Run(10);
		Assert.Empty(Game.Troops(troopSide.enemy));
		Assert.NotEmpty(Game.Troops(troopSide.outlander));
		Game.Clean();
	}

	[Fact]
	public void RankThresholdsAreLowerInclusiveAndANegativeValueKeepsTheRank()
	{
		Game.Start("menu");
		// Each threshold includes its lower bound: 3999 stays at index 0, 4000 reaches 1 and 20000
		// reaches 5. A value of -1 leaves the stored rank at General.
		rankManager.updateRankState(3999);
		Assert.Equal(0, PlayerPrefs.GetInt("rankIndex"));
		Assert.Equal("Soldier [lvl 0]", PlayerPrefs.GetString("currentRank"));
		rankManager.updateRankState(4000);
		Assert.Equal(1, PlayerPrefs.GetInt("rankIndex"));
		Assert.Equal("Private [lvl 1]", PlayerPrefs.GetString("currentRank"));
		rankManager.updateRankState(20000);
		Assert.Equal(5, PlayerPrefs.GetInt("rankIndex"));
		rankManager.updateRankState(-1);
		Assert.Equal(5, PlayerPrefs.GetInt("rankIndex"));
		Assert.Equal("General [lvl 5]", PlayerPrefs.GetString("currentRank"));
	}
}
