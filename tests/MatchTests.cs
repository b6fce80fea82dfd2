// Jobs 3, 4 and 5: commanding troops, the bases, and what a troop does when it arrives.
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
	[Fact]
	public void TappingOwnBaseSelectsHalfThenAllAndATapInReachSendsThemAlongThePath()
	{
		Game.Start("campaign_One_level_01");
		baseManager home = Game.Base(1);
		int before = home.baseCurrentPopulation;
		// The first tap on an own base selects half its units, which may round either way: 11
		// units give 5 or 6. It also highlights bases 2 and 4, which are in reach, but not base 3.
		Game.TapBase(1);
		Assert.True(home.isHalfSelected);
		Assert.InRange(home.totalSelectedUnit, before / 2, (before + 1) / 2);
		Assert.True(home.selectedUnitBubble.activeInHierarchy);
		Assert.Equal(home.totalSelectedUnit.ToString(), home.selectedUnitCounter.GetComponent<TextMesh>().text);
		Assert.True(Game.Base(2).isHighlighted && Game.Base(4).isHighlighted && !Game.Base(3).isHighlighted);
		// The second tap selects all units. The count may reach `before` + 2 because the base
		// keeps growing between the taps.
		Game.TapBase(1);
		Assert.True(home.isDoubleSelected);
		int sent = home.totalSelectedUnit;
		Assert.InRange(sent, before, before + 2);
		// Tapping a highlighted base sends one ground troop carrying every selected unit along
		// `path_1_2`. At most 2 units stay home, and both the selection and the highlights are
		// cleared.
		Game.TapBase(2);
		troopMover troop = Game.Troops(troopSide.player).Single();
		Assert.Equal(sent, troop.troopPower);
		Assert.Equal("path_1_2", troop.pathToFollow.name);
		Assert.Equal(troopType.ground, troop.troopAppliance);
		Assert.InRange(home.baseCurrentPopulation, 0, 2);
		Assert.False(home.isDoubleSelected || Game.Base(2).isHighlighted);
		PlayerLoop.Run(2);
		// After 2 s the troop lies between x -4 and -2.5 with z above 0.1, on the way along its
		// path.
		Assert.InRange(troop.transform.position.x, -4, -2.5f);
		Assert.True(troop.transform.position.z > 0.1f);
		Game.Clean();
	}

	[Fact]
	public void ABaseOutOfReachOrTheGroundDeselects()
	{
		Game.Start("campaign_One_level_01");
		Game.TapBase(1);
		// Base 3 is out of reach of base 1, so the tap logs the message, drops the selection and
		// sends nothing.
		Game.TapBase(3);
		Assert.Contains("There is no way!", Game.Printed());
		Assert.False(Game.Base(1).isHalfSelected);
		Assert.Empty(Game.Troops(troopSide.player));
		Game.TapBase(1);
		// `Host.Tap` takes either an object name or an "x,y" place. Here it lands on the ground,
		// which also clears the selection and the highlights.
		Host.Tap("-10,-8");
		Assert.False(Game.Base(1).isHalfSelected || Game.Base(2).isHighlighted);
		Game.Clean();
	}

	[Fact]
	public void OwnAndEnemyBasesGrowToCapacityNeutralOnesDoNot()
	{
		// The enemy AI is off so no base loses units. Base 3 starts at 28 to show growth stopping
		// at 30, while neutral base 2 stays at 5.
		Game.Start("campaign_One_level_01", () => { Game.NoEnemyAI(); Game.Base(3).baseStartingPopulation = 28; });
		PlayerLoop.Run(0.1f);
		int home = Game.Base(1).baseCurrentPopulation;
		// The 3 s that follow add 2 or 3 units to base 1.
		PlayerLoop.Run(3);
		Assert.InRange(Game.Base(1).baseCurrentPopulation - home, 2, 3);
		Assert.Equal(5, Game.Base(2).baseCurrentPopulation);
		Assert.Equal(30, Game.Base(3).baseCurrentPopulation);
	}

	[Fact]
	public void SizeMaterialCounterAndReachFollowTheBase()
	{
		// Fortification 2 on base 3 is what selects its `enemyGroundBase_2` material. Scale,
		// counter size, material and name all follow each base's side, type and size.
		Game.Start("campaign_One_level_01", () => Game.Base(3).baseFortification = 2);
		baseManager home = Game.Base(1), neutral = Game.Base(2), enemy = Game.Base(3), aerial = Game.Base(4);
		Assert.Equal(2.3f, home.transform.localScale.x, 3);
		Assert.Equal(0.41f, home.populationCounter.transform.localScale.x, 3);
		Assert.Equal(1.9f, neutral.transform.localScale.x, 3);
		Assert.Equal("capturedGroundBase_1", home.GetComponent<Renderer>().material.name);
		Assert.Equal("enemyGroundBase_2", enemy.GetComponent<Renderer>().material.name);
		Assert.Equal("neutralAerialBase_1", aerial.GetComponent<Renderer>().material.name);
		Assert.StartsWith("__PlayerGroundBase_", home.name);
		Assert.StartsWith("__NeutralAerialBase_", aerial.name);
		Assert.True(home.populationCounter.GetComponent<Renderer>().enabled && neutral.populationCounter.GetComponent<Renderer>().enabled);
		// The counter is hidden on the enemy base and shown on own and neutral ones.
		Assert.False(enemy.populationCounter.GetComponent<Renderer>().enabled);
		// Aerial base 4 reaches bases 1, 2 and 3, while ground base 1 reaches only 2 and 4.
		Assert.Equal(new[] { 1, 2, 3 }, aerial.nodesInReach.OrderBy(n => n));
		Game.Clean();
	}

	[Fact]
	public void ATroopThatOutnumbersTheDefenceTakesTheBase()
	{
		Game.Start("campaign_One_level_01", Game.NoEnemyAI);
		Game.Send(1, 2);
		int power = Game.Troops(troopSide.player).Single().troopPower;
		Game.RunUntil(() => Game.Troops(troopSide.player).Length == 0, 10);
		baseManager taken = Game.Base(2);
		Assert.Equal(baseSide.captured, taken.baseAlliance);
		Assert.StartsWith("__PlayerGroundBase_", taken.name);
		Assert.Equal("capturedGroundBase_1", taken.GetComponent<Renderer>().material.name);
		// Against neutral base 2's 5 defenders the troop captures the base with `power` - 5 left,
		// so 12 sent leaves 7. Those 5 count as destroyed units, and one capture is recorded.
		Assert.Equal(power - 5, taken.baseCurrentPopulation);
		Assert.Equal(1, gameManager.baseCaptured);
		Assert.Equal(5, gameManager.unitDestroyed);
		Assert.NotNull(GameObject.Find("baseCaptureFx(Clone)"));
		Game.Clean();
	}

	[Fact]
	public void ABaseThatHoldsKeepsTheRestAndShowsItsCounterForThreeSeconds()
	{
		// Base 2 is made an enemy holding 60 of 60, so any attack from base 1 fails. Every
		// attacker counts as destroyed, and the base shows its counter until between 3 and 3.1 s
		// later.
		Game.Start("campaign_One_level_01", () => { Game.NoEnemyAI(); Game.Base(2).baseAlliance = baseSide.enemy; Game.Base(2).baseStartingPopulation = 60; Game.Base(2).baseCapacity = 60; });
		Game.TapBase(1);
		Game.TapBase(2);
		int power = Game.Troops(troopSide.player).Single().troopPower;
		Game.RunUntil(() => Game.Troops(troopSide.player).Length == 0, 10);
		baseManager held = Game.Base(2);
		Assert.Equal(baseSide.enemy, held.baseAlliance);
		Assert.True(held.populationCounter.GetComponent<Renderer>().enabled);
		Assert.Equal(power, gameManager.unitDestroyed);
		PlayerLoop.Run(3.1f);
		Assert.False(held.populationCounter.GetComponent<Renderer>().enabled);
		Game.Clean();
	}

	[Fact]
	public void DifferentTypesDoubleTheDefenceAndHalveAReinforcement()
	{
		Game.Start("campaign_One_level_01", Game.NoEnemyAI);
		Game.Send(1, 4);
		int power = Game.Troops(troopSide.player).Single().troopPower;
		Game.RunUntil(() => Game.Troops(troopSide.player).Length == 0, 10);
		Assert.Equal(baseSide.captured, Game.Base(4).baseAlliance);
		// Base 4 is aerial and the troop from base 1 is ground, so its 5 defenders count double
		// and `power` - 10 remain.
		Assert.Equal(power - 10, Game.Base(4).baseCurrentPopulation);
		Game.Send(4, 1);
		troopMover flight = Game.Troops(troopSide.player).Single();
		Assert.Equal(troopType.aerial, flight.troopAppliance);
		int reinforcement = flight.troopPower;
		PlayerLoop.Run(1);
		// Aerial troops fly straight. After 1 s the troop satisfies z * 6 = (x + 6) * 5, a line
		// through x = -6, z = 0 rising 5 in z for every 6 in x.
		Assert.Equal(flight.transform.position.z * 6, (flight.transform.position.x + 6) * 5, 1);
		Game.RunUntil(() => flight.transform.position.x < -5.8f, 10);
		int home = Game.Base(1).baseCurrentPopulation;
		Game.RunUntil(() => Game.Troops(troopSide.player).Length == 0, 1);
		// A reinforcement of the other type adds half its power, rounded up: 9 units add 5. One
		// extra unit is allowed for base growth during the run.
		Assert.InRange(Game.Base(1).baseCurrentPopulation - home, (reinforcement + 1) / 2, (reinforcement + 1) / 2 + 1);
		Game.Clean();
	}

	[Fact]
	public void ATroopArrivingJustAfterABaseSentAllItsUnitsLosesHalfInRetreat()
	{
		Game.Start("campaign_One_level_01", () =>
		{
			// The player holds bases 2 and 4, and enemy base 3 starts with 60 of a 100 capacity.
			// The enemy AI's `checkPeriod` is raised to 100.
			Game.Base(2).baseAlliance = baseSide.captured;
			Game.Base(2).baseStartingPopulation = 30;
			Game.Base(3).baseStartingPopulation = 60;
			Game.Base(3).baseCapacity = 100;
			Game.Base(4).baseAlliance = baseSide.captured;
			Game.Base(4).baseStartingPopulation = 50;
			GameObject.Find("enemyMastermind").GetComponent<enemyMastermind>().checkPeriod = 100;
		});
		Game.TapBase(2);
		Game.TapBase(2);
		// Base 2 has all its units selected. The wait lasts until an enemy troop bound for base 2
		// is past x 1.2, and only then does the tap on base 1 empty base 2, just before the troop
		// arrives.
		Game.RunUntil(() => Game.Troops(troopSide.enemy).Any(t => t.destination == Game.Base(2).transform && t.transform.position.x < 1.2f), 20);
		troopMover attacker = Game.Troops(troopSide.enemy).Single();
		int power = attacker.troopPower;
		Game.TapBase(1);
		Game.RunUntil(() => !attacker, 5);
		// That arrival counts as a successful retreat. The enemy takes base 2 with (`power` + 1) /
		// 2 minus up to 2, and the text reports (`power` + 1) / 2 killed: 25 gives 13 killed and
		// 11 to 13 left.
		Assert.Equal(1, gameManager.successfullRetreat);
		Assert.Equal(baseSide.enemy, Game.Base(2).baseAlliance);
		Assert.InRange(Game.Base(2).baseCurrentPopulation, (power + 1) / 2 - 2, (power + 1) / 2);
		PlayerLoop.Run(0.1f);
		GameObject text = GameObject.Find("RetreatText");
		Assert.Equal((power + 1) / 2 + " Killed in Retreat!", text.GetComponent<TextMesh>().text);
		PlayerLoop.Run(3.2f);
		// Within 3.3 s the retreat text rises more than 1.9 above the base and fades below alpha
		// 0.2. It is gone a second later.
		Assert.True(text.transform.position.z > Game.Base(2).transform.position.z + 1.9f);
		Assert.True(text.GetComponent<Renderer>().material.color.a < 0.2f);
		PlayerLoop.Run(1);
		Assert.Null(GameObject.Find("RetreatText"));
		Game.Clean();
	}
}
