// Jobs 6 and 7: the enemy's AI with its backup waves, and the outlanders' AI.
using System.Linq;
using UnityEngine;
using Xunit;

public class AiTests
{
	[Fact]
	public void EnemySendsAShareOfItsStrongestBaseToANeutralNeighbourFirst()
	{
		// The setup fixes base 3's starting count, and Game.Start seeds Random with 7, so the
		// share sent repeats from run to run.
		Game.Start("campaign_One_level_01", () => Game.Base(3).baseStartingPopulation = 18);
		// 0.2 s is 10 frames of 0.02 s, and Single below fails unless exactly one enemy troop has
		// left by then.
		PlayerLoop.Run(0.2f);
		troopMover troop = Game.Troops(troopSide.enemy).Single();
		baseManager target = troop.destination.GetComponent<baseManager>();
		Assert.Equal(baseSide.neutral, target.baseAlliance);
		Assert.Contains(target.nodeID, new[] { 2, 4 });
		// 20 units against 5: a ratio of 4 sends 20 / 1.5..2.5 of them.
		Assert.InRange(troop.troopPower, 8, 13);
		// The AI prints the number it sends, and the printed number must match the troop's power.
		Assert.Contains("with (" + troop.troopPower + ") Unit", Game.Printed());
		// The sent units leave base 3, so base and troop together hold its 20 units, or 21 if it
		// grew meanwhile.
		Assert.InRange(Game.Base(3).baseCurrentPopulation + troop.troopPower, 20, 21);
		Game.Clean();
	}

	[Fact]
	public void WithNoNeutralNeighbourTheEnemyAttacksThePlayerOrBacksItsOwnBase()
	{
		Game.Start("campaign_One_level_01", () =>
		{
			Game.Base(2).baseAlliance = baseSide.captured;
			Game.Base(4).baseAlliance = baseSide.enemy;
			Game.Base(3).baseStartingPopulation = 25;
		});
		Game.RunUntil(() => Game.Troops(troopSide.enemy).Length > 0, 30);
		troopMover troop = Game.Troops(troopSide.enemy).Single();
		Assert.Equal(3, troop.startPoint.GetComponent<baseManager>().nodeID);
		// Node 2 would be an attack on the player, and node 4 a backup of the enemy's own base.
		Assert.Contains(troop.destination.GetComponent<baseManager>().nodeID, new[] { 2, 4 });
		Game.Clean();
	}

	[Fact]
	public void EndlessWavesCountDownWithASirenACircleAndAnAerialTroop()
	{
		// An enemy with no neighbour keeps its one base, so every wave is needed.
		Game.Start("endless-01", () => Game.Base(3).nodesInReach = new int[0]);
		Assert.Equal("3 Wave to go", Game.Text("waveText"));
		Game.RunUntil(() => GameObject.Find("sirenPlane(Clone)") != null, 40);
		GameObject circle = GameObject.Find("waveCircle");
		// The wave circle sits over a base, matched on its x position alone.
		Assert.Contains(GameObject.FindGameObjectsWithTag("Base"), b => b.transform.position.x == circle.transform.position.x);
		// Five more frames let the siren's sound print and the counter drop.
		PlayerLoop.Run(0.1f);
		Assert.Contains("[sound] sirenPlane(Clone) plays siren", Game.Printed());
		Assert.Equal("2 Wave to go", Game.Text("waveText"));
		Game.RunUntil(() => Game.Troops(troopSide.enemy).Any(t => t.name.StartsWith("EnemyBackUpTroop_")), 3);
		troopMover wave = Game.Troops(troopSide.enemy).Single(t => t.name.StartsWith("EnemyBackUpTroop_"));
		Assert.Equal(10, wave.troopPower);
		Assert.Equal(troopType.aerial, wave.troopAppliance);
		Game.RunUntil(() => Game.Text("waveText") == "Final Wave", 60);
		// By the final wave all three waves have been flagged as sent.
		Assert.Equal(new[] { true, true, true }, GameObject.Find("enemyMastermind").GetComponent<enemyMastermind>().wavesSendFlag);
		Game.Clean();
	}

	[Fact]
	public void OutlandersActInASkirmishAndSwitchThemselvesOffElsewhere()
	{
		Game.Start("skirmish-01");
		Game.RunUntil(() => Game.Troops(troopSide.outlander).Length > 0, 10);
		troopMover troop = Game.Troops(troopSide.outlander).First();
		Assert.Equal(5, troop.startPoint.GetComponent<baseManager>().nodeID);
		Assert.Equal(2, troop.destination.GetComponent<baseManager>().nodeID);
		Assert.Equal("path_5_2", troop.pathToFollow.name);
		Assert.StartsWith("OutlanderGroundTroop_", troop.name);
		Game.Clean();
		// Find sees only active objects, so in a campaign level the outlander mastermind is either
		// absent or switched off.
		Game.Start("campaign_One_level_01");
		Assert.Null(GameObject.Find("outlanderMastermind"));
		// That is 500 frames, and no outlander troop leaves in them.
		PlayerLoop.Run(10);
		Assert.Empty(Game.Troops(troopSide.outlander));
	}
}
