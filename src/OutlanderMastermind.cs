/*
 * Runs the outlander side's AI, spawning troop waves between bases. Every checkPeriod seconds it
 * sorts the bases into lists by alliance, then picks an outlander base. That is usually the most
 * populated one, sometimes a random one. It sorts that base's reachable neighbours by alliance,
 * picks a target and sends part or all of the base's population toward it. Update gates each cycle
 * with canCheckGameStatus, which Start sets after two seconds and activateRecheck sets again after
 * each period. The per-turn choice (chosen base, neighbour lists, minima, destination) lives in
 * shared fields, so attackOrder and getPath rely on checkForPossibleMoves having set
 * choosedBaseForAction and destinationBaseToSalute first.
 */
using System;
using System.Collections;

using UnityEngine;

[Serializable]
public class outlanderMastermind : MonoBehaviour
{
	/// <summary>
	/// Filled once in Awake from objects tagged "Base"; bases created later are never seen by this
	/// AI.
	/// </summary>
	private GameObject[] totalBasesInTheScene;
	
	/// <summary>
	/// Rebuilt by getGameStatus each cycle; only totalOutlanderBase drives decisions, the other
	/// three are only printed by fullDebug.
	/// </summary>
	private UnityScript.Lang.Array totalNeutralBase = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array totalPlayerBase = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array totalEnemyBase = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array totalOutlanderBase = new UnityScript.Lang.Array();
	
	public GameObject troops;
	private bool canCheckGameStatus;
	public float checkPeriod = 4f;
	/// <summary>
	/// Chance per cycle of picking a random outlander base instead of the most populated one; 0.2
	/// gives about one cycle in five.
	/// </summary>
	public float chanceForWildSelection = 0.2f;
	
	public bool outlanderIsInTheScene;

	private GameObject choosedBaseForAction;
	/// <summary>
	/// Each neighbour list and its NodeID and Population lists below are parallel, so index i in
	/// each refers to the same base; this is what lets the index returned by findMinInArray select
	/// a base.
	/// </summary>
	private UnityScript.Lang.Array choosedBaseForActionsNeighbours = new UnityScript.Lang.Array();
	private int[] choosedBaseForActionsNeighboursNodeID;
	private UnityScript.Lang.Array choosedBaseForActionsNeighboursPopulation = new UnityScript.Lang.Array();
	
	private UnityScript.Lang.Array neutralNeighbours = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array neutralNeighboursNodeID = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array neutralNeighboursPopulation = new UnityScript.Lang.Array();

	private UnityScript.Lang.Array playerNeighbours = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array playerNeighboursNodeID = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array playerNeighboursPopulation = new UnityScript.Lang.Array();

	private UnityScript.Lang.Array enemyNeighbours = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array enemyNeighboursNodeID = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array enemyNeighboursPopulation = new UnityScript.Lang.Array();

	private UnityScript.Lang.Array outlanderNeighbours = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array outlanderNeighboursNodeID = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array outlanderNeighboursPopulation = new UnityScript.Lang.Array();

	/// <summary>
	/// x holds the population found and y its index in the matching neighbour list, or -1 when
	/// nothing was picked.
	/// </summary>
	private Vector2 minimumNeutralPopulation = new Vector2();
	private Vector2 minimumEnemyPopulation = new Vector2();
	private Vector2 minimumOutlanderPopulation = new Vector2();
	private Vector2 minimumPlayerPopulation = new Vector2();
	
	private GameObject destinationBaseToSalute;
	
	public virtual void Awake()
	{
		// The rest of Awake still runs, so the base cache is filled even then; Start and Update do
		// not run while the object is inactive.
		if (!outlanderIsInTheScene) gameObject.SetActive(false);
		totalBasesInTheScene = GameObject.FindGameObjectsWithTag("Base");
		getGameStatus();
	}
	
	public virtual IEnumerator Start()
	{
		// The first decision waits two seconds after start, then Update takes over the timing.
		yield return new WaitForSeconds(2f);
		canCheckGameStatus = true;
		minimumNeutralPopulation = new Vector2(0, 0);
		minimumEnemyPopulation = new Vector2(0, 0);
		minimumOutlanderPopulation = new Vector2(0, 0);
		minimumPlayerPopulation = new Vector2(0, 0);
		// These replace the lists with fresh instances; getGameStatus refills the base lists on
		// the next cycle.
		totalNeutralBase = new UnityScript.Lang.Array(0);
		totalEnemyBase = new UnityScript.Lang.Array(0);
		totalOutlanderBase = new UnityScript.Lang.Array(0);
		totalPlayerBase = new UnityScript.Lang.Array(0);
		choosedBaseForActionsNeighbours = new UnityScript.Lang.Array(0);
		choosedBaseForActionsNeighboursPopulation = new UnityScript.Lang.Array(0);
	}
	
	public virtual void Update()
	{
		// Once the game is finished no further decisions are made.
		if (!gameManager.GameIsFinished)
		{
			if (canCheckGameStatus)
			{
				// Closing the gate before starting the timer makes later frames skip until
				// activateRecheck reopens it, giving one decision per checkPeriod.
				canCheckGameStatus = false;
				StartCoroutine(activateRecheck());
				// Must come before checkForPossibleMoves, which reads totalOutlanderBase to choose
				// the acting base.
				getGameStatus();
				checkForPossibleMoves();
			}
		}
	}
	
	public virtual void checkForPossibleMoves()
	{
		if (totalOutlanderBase.length < 1) return;
		
		int populationToBeat = 0;
		GameObject strongestBase = null;
		foreach (GameObject outlanderBase in totalOutlanderBase)
		{
			// With <= a later base of equal population replaces an earlier one, e.g. populations
			// 5, 8, 8 select the third base.
			if (populationToBeat <= (outlanderBase.GetComponent(typeof(baseManager)) as baseManager).baseCurrentPopulation)
			{
				populationToBeat = (outlanderBase.GetComponent(typeof(baseManager)) as baseManager).baseCurrentPopulation;
				strongestBase = outlanderBase;
			}
		}
		
		
		if (UnityEngine.Random.value < chanceForWildSelection)
		{
			// The int overload of Random.Range excludes its upper bound, so every index from 0 to
			// length-1 is possible.
			choosedBaseForAction = totalOutlanderBase[UnityEngine.Random.Range(0, totalOutlanderBase.length)] as GameObject;
		}
		else
			choosedBaseForAction = strongestBase;
		
		// Covers strongestBase staying null when no base passed the comparison above.
		if (choosedBaseForAction == null) return;
		
		choosedBaseForActionsNeighboursNodeID = (choosedBaseForAction.GetComponent(typeof(baseManager)) as baseManager).nodesInReach;
		
		// These fields persist between cycles, so they are emptied first; otherwise old neighbours
		// would pile up and the parallel indices would drift apart.
		choosedBaseForActionsNeighbours.Clear();
		choosedBaseForActionsNeighboursPopulation.Clear();
		neutralNeighbours.Clear();
		neutralNeighboursNodeID.Clear();
		neutralNeighboursPopulation.Clear();
		playerNeighbours.Clear();
		playerNeighboursNodeID.Clear();
		playerNeighboursPopulation.Clear();
		enemyNeighbours.Clear();
		enemyNeighboursNodeID.Clear();
		enemyNeighboursPopulation.Clear();
		outlanderNeighbours.Clear();
		outlanderNeighboursNodeID.Clear();
		outlanderNeighboursPopulation.Clear();
		destinationBaseToSalute = null;
		
		foreach (int nodeID in choosedBaseForActionsNeighboursNodeID)
			choosedBaseForActionsNeighbours.Add(findObjectFromNodeID(nodeID));
		
		foreach (GameObject neighbour in choosedBaseForActionsNeighbours)
		{
			choosedBaseForActionsNeighboursPopulation.Add((neighbour.GetComponent(typeof(baseManager)) as baseManager).baseCurrentPopulation);
		}
		
		foreach (GameObject neighbour in choosedBaseForActionsNeighbours)
		{
			// Neighbours whose alliance matches none of the four checked values go into no list;
			// captured bases fill the player lists.
			if ((neighbour.GetComponent(typeof(baseManager)) as baseManager).baseAlliance == baseSide.neutral)
			{
				neutralNeighbours.Add(neighbour);
				neutralNeighboursPopulation.Add((neighbour.GetComponent(typeof(baseManager)) as baseManager).baseCurrentPopulation);
				neutralNeighboursNodeID.Add((neighbour.GetComponent(typeof(baseManager)) as baseManager).nodeID);
			}
			else if ((neighbour.GetComponent(typeof(baseManager)) as baseManager).baseAlliance == baseSide.enemy)
			{
				enemyNeighbours.Add(neighbour);
				enemyNeighboursPopulation.Add((neighbour.GetComponent(typeof(baseManager)) as baseManager).baseCurrentPopulation);
				enemyNeighboursNodeID.Add((neighbour.GetComponent(typeof(baseManager)) as baseManager).nodeID);
			}
			else if ((neighbour.GetComponent(typeof(baseManager)) as baseManager).baseAlliance == baseSide.outlander)
			{
				outlanderNeighbours.Add(neighbour);
				outlanderNeighboursPopulation.Add((neighbour.GetComponent(typeof(baseManager)) as baseManager).baseCurrentPopulation);
				outlanderNeighboursNodeID.Add((neighbour.GetComponent(typeof(baseManager)) as baseManager).nodeID);
			}
			else if ((neighbour.GetComponent(typeof(baseManager)) as baseManager).baseAlliance == baseSide.captured)
			{
				playerNeighbours.Add(neighbour);
				playerNeighboursPopulation.Add((neighbour.GetComponent(typeof(baseManager)) as baseManager).baseCurrentPopulation);
				playerNeighboursNodeID.Add((neighbour.GetComponent(typeof(baseManager)) as baseManager).nodeID);
			}
		}
		
		// An empty list yields y = -1, but each minimum is only used as an index below when its
		// list is non-empty.
		minimumNeutralPopulation = findMinInArray(neutralNeighboursPopulation);
		minimumEnemyPopulation = findMinInArray(enemyNeighboursPopulation);
		minimumOutlanderPopulation = findMinInArray(outlanderNeighboursPopulation);
		minimumPlayerPopulation = findMinInArray(playerNeighboursPopulation);

		// Neutral neighbours always come first; then roll >= 0.5 allows an enemy target and roll <
		// 0.5 a player target. E.g. roll 0.7 with only player and outlander neighbours skips both,
		// so the strongest outlander neighbour is reinforced instead.
		float roll = UnityEngine.Random.Range(0f, 1f);
		
		if (neutralNeighbours.length > 0)
		{
			destinationBaseToSalute = neutralNeighbours[(int)minimumNeutralPopulation.y] as GameObject;
		}
		else if (enemyNeighbours.length > 0 && !(roll < 0.5f))
		{
			destinationBaseToSalute = enemyNeighbours[(int)minimumEnemyPopulation.y] as GameObject;
		}
		else if (playerNeighbours.length > 0 && !(roll >= 0.5f))
		{
			destinationBaseToSalute = playerNeighbours[(int)minimumPlayerPopulation.y] as GameObject;
		}
		else if (outlanderNeighbours.length > 0)
		{
			// Ties go to the last matching neighbour because findMaxInArray compares with >=.
			Vector2 maximumOutlanderPopulation = findMaxInArray(outlanderNeighboursPopulation);
			destinationBaseToSalute = outlanderNeighbours[(int)maximumOutlanderPopulation.y] as GameObject;
		}
		
		// No target means this cycle is skipped; the timer already started in Update will reopen
		// the gate.
		if (destinationBaseToSalute == null) return;

		int attackerPopulation = (choosedBaseForAction.GetComponent(typeof(baseManager)) as baseManager).baseCurrentPopulation;
		int defenderPopulation = (destinationBaseToSalute.GetComponent(typeof(baseManager)) as baseManager).baseCurrentPopulation;
		
		// Ratios use integer division. Attacker 30 against 7 gives 4 and sends 15. Attacker 20
		// against 7 gives 2 and sends (int)(20/1.4f) = 14. Attacker 10 against 7 gives 1 and sends
		// all 10. Attacker 6 against 7 gives 0 and sends all 6 with a 30% chance, otherwise it
		// waits. An empty defender or an outlander target always gets the full population.
		if ((destinationBaseToSalute.GetComponent(typeof(baseManager)) as baseManager).baseAlliance == baseSide.captured || (destinationBaseToSalute.GetComponent(typeof(baseManager)) as baseManager).baseAlliance == baseSide.neutral || (destinationBaseToSalute.GetComponent(typeof(baseManager)) as baseManager).baseAlliance == baseSide.enemy)
		{
			if (defenderPopulation != 0)
			{
				if (attackerPopulation / defenderPopulation >= 4)
					attackOrder(attackerPopulation / 2);
				else if (attackerPopulation / defenderPopulation >= 2 && attackerPopulation / defenderPopulation < 4)
					attackOrder((int)(attackerPopulation / 1.4f));
				else if (attackerPopulation / defenderPopulation >= 1 && attackerPopulation / defenderPopulation < 2)
					attackOrder(attackerPopulation);
				else if (attackerPopulation / defenderPopulation < 1)
				{
					if (UnityEngine.Random.value < 0.3f)
					{
						attackOrder(attackerPopulation);
						return;
					}
					
					print("I WANT TO WAIT ANOTHER TURN, for a better oppertunity ;)");
					return;
				}
			}
			else
				attackOrder(attackerPopulation);
		}
		else
			attackOrder(attackerPopulation);
	}
	
	/// <summary>
	/// Spawns one troops instance at the chosen base aimed at destinationBaseToSalute. It then
	/// subtracts _attackPower from the chosen base's population. A power of 0 is logged but returns
	/// before anything is spawned or deducted.
	/// </summary>
	public virtual void attackOrder(int _attackPower)
	{
		print("Attack at (" + Time.time + ") with (" + _attackPower + ") Unit");
		if (_attackPower == 0) return;
		
		GameObject attackWave = Instantiate(troops, choosedBaseForAction.transform.position, Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
		(attackWave.GetComponent(typeof(troopMover)) as troopMover).destination = destinationBaseToSalute.transform;
		(attackWave.GetComponent(typeof(troopMover)) as troopMover).startPoint = choosedBaseForAction.transform;
		(attackWave.GetComponent(typeof(troopMover)) as troopMover).troopAlliance = troopSide.outlander;
		(attackWave.GetComponent(typeof(troopMover)) as troopMover).troopPower = _attackPower;

		// Ground bases get a path from getPath and speed 1. Aerial bases get speed 2 and no path.
		// Any other type keeps the prefab's own name, speed and troop type.
		baseType appliance = (choosedBaseForAction.GetComponent(typeof(baseManager)) as baseManager).baseAppliance;
		if (appliance == baseType.ground)
		{
			(attackWave.GetComponent(typeof(troopMover)) as troopMover).pathToFollow = getPath(destinationBaseToSalute, choosedBaseForAction);
			// The suffix is a random 1 to 10000, so two troops can end up with the same name.
			attackWave.name = "OutlanderGroundTroop_" + UnityEngine.Random.Range(1, 10001);
			(attackWave.GetComponent(typeof(troopMover)) as troopMover).speed = 1f;
			(attackWave.GetComponent(typeof(troopMover)) as troopMover).troopAppliance = troopType.ground;
		}
		else if (appliance == baseType.aerial)
		{
			attackWave.name = "OutlanderAerialTroop_" + UnityEngine.Random.Range(1, 10001);
			(attackWave.GetComponent(typeof(troopMover)) as troopMover).speed = 2f;
			(attackWave.GetComponent(typeof(troopMover)) as troopMover).troopAppliance = troopType.aerial;
		}
		
		(choosedBaseForAction.GetComponent(typeof(baseManager)) as baseManager).baseCurrentPopulation = (choosedBaseForAction.GetComponent(typeof(baseManager)) as baseManager).baseCurrentPopulation - _attackPower;
	}
	
	/// <summary>
	/// Searches the chosen base's pathsToNodesInReach, not _start's; in the call from attackOrder
	/// these are the same base. The last path matching both node IDs wins, and null is returned
	/// when none matches.
	/// </summary>
	public virtual Transform getPath(GameObject _end, GameObject _start)
	{
		int startNodeID = (_start.GetComponent(typeof(baseManager)) as baseManager).nodeID;
		int endNodeID = (_end.GetComponent(typeof(baseManager)) as baseManager).nodeID;
		GameObject[] paths = (choosedBaseForAction.GetComponent(typeof(baseManager)) as baseManager).pathsToNodesInReach;
		Transform path = null;
		for (int i = 0; i < paths.Length; i++) if ((paths[i].GetComponent(typeof(pathManager)) as pathManager).fromNodeID == startNodeID && (paths[i].GetComponent(typeof(pathManager)) as pathManager).toNodeID == endNodeID) path = paths[i].transform;
		return path;
	}
	
	/// <summary>
	/// ToBuiltin converts the list to int[]. Strict &lt; keeps the first of equal minimums. The
	/// 1000000 start means an empty list, or one with only larger values, returns (1000000, -1).
	/// </summary>
	public virtual Vector2 findMinInArray(UnityScript.Lang.Array _populationArray)
	{
		int[] populations = (int[]) _populationArray.ToBuiltin(typeof(int));
		int index = -1;
		int minimum = 1000000;
		for (int i = 0; i < populations.Length; i++)
			if (populations[i] < minimum)
			{
				minimum = populations[i];
				index = i;
			}
			
		return new Vector2(minimum, index);
	}
	
	/// <summary>
	/// Starting at 0 with &gt;= keeps the last of equal maximums. An empty list, or one with only
	/// negative values, returns index -1.
	/// </summary>
	public virtual Vector2 findMaxInArray(UnityScript.Lang.Array _populationArray)
	{
		int[] populations = (int[]) _populationArray.ToBuiltin(typeof(int));
		int index = -1;
		int maximum = 0;
		for (int i = 0; i < populations.Length; i++)
			if (populations[i] >= maximum)
			{
				maximum = populations[i];
				index = i;
			}
		return new Vector2(maximum, index);
	}
	
	/// <summary>
	/// Linear scan of the cached bases; if several share the node ID the last one wins, and null
	/// comes back when none matches.
	/// </summary>
	public virtual GameObject findObjectFromNodeID(int _nodeID)
	{
		GameObject result = null;
		for (int i = 0; i < totalBasesInTheScene.Length; i++)
			if ((totalBasesInTheScene[i].GetComponent(typeof(baseManager)) as baseManager).nodeID == _nodeID)
				result = totalBasesInTheScene[i];
		return result;
	}
	
	/// <summary>
	/// Rebuilds the four alliance lists from the cached bases; called from Awake and then at the
	/// start of each decision cycle.
	/// </summary>
	public virtual void getGameStatus()
	{
		totalNeutralBase.Clear();
		totalEnemyBase.Clear();
		totalOutlanderBase.Clear();
		totalPlayerBase.Clear();
		for (int i = 0; i < totalBasesInTheScene.Length; i++)
		{
			if ((totalBasesInTheScene[i].GetComponent(typeof(baseManager)) as baseManager).baseAlliance == baseSide.neutral)
				totalNeutralBase.Add(totalBasesInTheScene[i]);
			if ((totalBasesInTheScene[i].GetComponent(typeof(baseManager)) as baseManager).baseAlliance == baseSide.enemy)
				totalEnemyBase.Add(totalBasesInTheScene[i]);
			if ((totalBasesInTheScene[i].GetComponent(typeof(baseManager)) as baseManager).baseAlliance == baseSide.outlander)
				totalOutlanderBase.Add(totalBasesInTheScene[i]);
			if ((totalBasesInTheScene[i].GetComponent(typeof(baseManager)) as baseManager).baseAlliance == baseSide.captured)
				totalPlayerBase.Add(totalBasesInTheScene[i]);
		}
	}
	
	/// <summary>
	/// Prints the current counts and choice; it reads choosedBaseForAction.name, so
	/// checkForPossibleMoves must have chosen a base first.
	/// </summary>
	public virtual void fullDebug()
	{
		print("////*******************************************************////");
		print("Outlander AI reporting for duty:");
		print("Total Bases in the scene: " + totalBasesInTheScene.Length);
		print("Total Neutral Bases in the scene: " + totalNeutralBase.length);
		print("Total Player Bases in the scene: " + totalPlayerBase.length);
		print("Total Enemy Bases in the scene: " + totalEnemyBase.length);
		print("Total Outlander Bases in the scene: " + totalOutlanderBase.length);
		print("Base Selection for action: " + choosedBaseForAction.name + " And it has " + (choosedBaseForAction.GetComponent(typeof(baseManager)) as baseManager).baseCurrentPopulation + " troop in it");
		print("SelectedBase's Neighbours Are: ");
		
		foreach (GameObject neighbour in choosedBaseForActionsNeighbours)
			print(neighbour.name);
		
		foreach (int population in choosedBaseForActionsNeighboursPopulation)
			print(population);
		
		print("Minimums Are: " + minimumNeutralPopulation + " - " + minimumEnemyPopulation + " - " + minimumPlayerPopulation);
		print("AND THE POOR DESTINATION IS: " + destinationBaseToSalute);
	}
	
	/// <summary>
	/// Reopens the gate only while the outlander has not lost. Nothing else in this class sets
	/// canCheckGameStatus true after Start, so a loss stops the AI for good.
	/// </summary>
	public virtual IEnumerator activateRecheck()
	{
		yield return new WaitForSeconds(checkPeriod);
		if (!gameManager.outlanderLost)
			canCheckGameStatus = true;
	}
}
