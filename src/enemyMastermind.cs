/*
 * Runs the enemy side's decisions in a base-capture game: every checkPeriod seconds it sorts all
 * bases by side, may send a reinforcement wave, then picks one enemy base and launches troops at
 * one of its reachable neighbours. Update drives the cycle, and activateRecheck re-arms it after
 * the period. getGameStatus must run first in each cycle because sendWave and
 * checkForPossibleMoves read the side lists and unit totals it rebuilds. The chosen base and
 * destination are kept in fields between checkForPossibleMoves, attackOrder and getPath, so these
 * calls depend on that order.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class enemyMastermind : MonoBehaviour
{

	/// <summary>
	/// Filled once in Awake, so bases tagged "Base" that appear later are never counted, searched
	/// or attacked.
	/// </summary>
	public static GameObject[] totalBasesInTheScene;

	/// <summary>
	/// These static lists are rebuilt by getGameStatus on every cycle and are shared across all
	/// instances and other scripts. "captured" bases count as the player's.
	/// </summary>
	public static Array totalNeutralBase = new Array();
	public static Array totalPlayerBase = new Array();
	public static Array totalEnemyBase = new Array();
	public static Array totalOutlanderBase = new Array();
	public GameObject troops;
	public GameObject waveCircle;
	public GameObject sirenPlane;
	bool canCheckGameStatus;
	/// <summary>
	/// Seconds between decision cycles, applied by activateRecheck.
	/// </summary>
	public float checkPeriod = 5f;
	/// <summary>
	/// Probability, from 0.1 to 0.5, that checkForPossibleMoves acts from a random enemy base
	/// instead of the most populated one.
	/// </summary>
	[Range(0.1f,0.5f)]
	public float chanceForWildSelection = 0.1f;

	public bool useNewWave = false;
	/// <summary>
	/// Seconds since level load before any wave may be sent.
	/// </summary>
	[Range(30f,90f)]
	public int newWaveStartSleep = 60;
	/// <summary>
	/// False while activateWaveCooldown is waiting, so at most one wave is started per
	/// waveSendCooldownDelay seconds.
	/// </summary>
	bool waveSendCooldown = true;
	public int waveSendCooldownDelay = 20;
	public int numberOfWaves = 1;
	/// <summary>
	/// Indexed by wave number, so it needs at least as many entries as wavesSendFlag or createWave
	/// reads past its end.
	/// </summary>
	public int[] wavesPower;
	/// <summary>
	/// Marks which waves have already been sent, so each wave is sent only once.
	/// </summary>
	public bool[] wavesSendFlag;
	/// <summary>
	/// Enemy units in bases plus enemy troops in flight. It is only summed when useNewWave is set.
	/// </summary>
	int totalUnitInAllBases;
	GameObject choosedBaseForAction;
	Array choosedBaseForActionsNeighbours = new Array();

	/// <summary>
	/// Node IDs read from the chosen base's nodesInReach, resolved to GameObjects through
	/// findObjectFromNodeID.
	/// </summary>
	int[] choosedBaseForActionsNeighboursNodeID;

	Array choosedBaseForActionsNeighboursPopulation = new Array();

	/// <summary>
	/// Each side has three lists filled together in one loop, so index i of the base, population
	/// and node ID lists always refers to the same neighbour.
	/// </summary>
	Array neutralNeighbours = new Array();

	Array neutralNeighboursNodeID = new Array();

	Array neutralNeighboursPopulation = new Array();

	Array playerNeighbours = new Array();

	Array playerNeighboursNodeID = new Array();

	Array playerNeighboursPopulation = new Array();

	Array enemyNeighbours = new Array();

	Array enemyNeighboursNodeID = new Array();

	Array enemyNeighboursPopulation = new Array();

	Array outlanderNeighbours = new Array();

	Array outlanderNeighboursNodeID = new Array();

	Array outlanderNeighboursPopulation = new Array();

	/// <summary>
	/// x holds the smallest population and y holds its index in the matching neighbour list, as
	/// returned by findMinInArray.
	/// </summary>
	Vector2 minimumNeutralPopulation;

	Vector2 minimumEnemyPopulation;

	Vector2 minimumOutlanderPopulation;

	Vector2 minimumPlayerPopulation;

	GameObject destinationBaseToSalute;

	public virtual void Awake()
	{
		totalBasesInTheScene = GameObject.FindGameObjectsWithTag("Base");
		getGameStatus();
	}

	/// <summary>
	/// Waits 2 seconds before the first cycle and swaps the side lists for new empty ones. The
	/// first Update afterwards refills them through getGameStatus.
	/// </summary>
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(2f);
		canCheckGameStatus = true;

		minimumNeutralPopulation = new Vector2(0f, 0f);
		minimumEnemyPopulation = new Vector2(0f, 0f);
		minimumOutlanderPopulation = new Vector2(0f, 0f);
		minimumPlayerPopulation = new Vector2(0f, 0f);

		totalNeutralBase = new Array(0);
		totalEnemyBase = new Array(0);
		totalOutlanderBase = new Array(0);
		totalPlayerBase = new Array(0);
		choosedBaseForActionsNeighbours = new Array(0);
		choosedBaseForActionsNeighboursPopulation = new Array(0);
	}

	public virtual void Update()
	{
		// The flag is cleared before the work and only set again by activateRecheck, so this body
		// runs at most once per checkPeriod.
		if (!gameManager.GameIsFinished && canCheckGameStatus)
		{
			canCheckGameStatus = false;
			StartCoroutine(activateRecheck());
			getGameStatus();
			sendWave();
			checkForPossibleMoves();
		}
	}

	public virtual void sendWave()
	{    
		if (!useNewWave)
		{
			return;
		}

		// Example: with 1 enemy base, or 3 enemy bases against 6 player bases (6 / 2 = 3) with 20
		// or fewer units, or any board with 15 or fewer units, a wave is sent.
		if (Time.timeSinceLevelLoad >= newWaveStartSleep && waveSendCooldown)
		{    
			if (totalEnemyBase.length <= 1 || (totalEnemyBase.length <= (totalPlayerBase.length / 2) && totalUnitInAllBases <= 20) || totalUnitInAllBases <= 15)
			{	
				print("Send a Wave!");
				// The cooldown starts even if every wave flag is already set and nothing is sent.
				waveSendCooldown = false;
				StartCoroutine(activateWaveCooldown());
				// Sends only the first wave not yet flagged, then leaves the method.
				for (int i = 0; i < wavesSendFlag.Length; i++)
				{
					if (!wavesSendFlag[i])
					{
						wavesSendFlag[i] = true;
						StartCoroutine(createWave(i));

						if (Application.loadedLevelName == "endless-01")
						{
							endlessManager.remainingWave--;
						}

						return;
					}
				}
			}
			else
			{
				print("No need to send backup Wave");
			}
		}
	}

	public virtual IEnumerator activateWaveCooldown()
	{
		yield return new WaitForSeconds(waveSendCooldownDelay);
		waveSendCooldown = true;
	}

	/// <summary>
	/// Marks a random base of any side with a ring, waits 2 seconds so the marker is seen first,
	/// then spawns the aerial troop that flies to it.
	/// </summary>
	public virtual IEnumerator createWave(int waveID)
	{
		print("created backup enemy plane ID: " + waveID);
		Instantiate(sirenPlane, new Vector3(0, 1f, 0), Quaternion.Euler(new Vector3(0f, 0f, 0f)));
		GameObject[] _randBaseArray = null;

		GameObject _randBase = null;

		_randBaseArray = GameObject.FindGameObjectsWithTag("Base");
		_randBase = _randBaseArray[Random.Range(0, _randBaseArray.Length)];
		GameObject _waveCircle = (GameObject) Instantiate(waveCircle, _randBase.transform.position, Quaternion.Euler(new Vector3(0f, 0f, 0f)));
		_waveCircle.name = "waveCircle";
		// Sets the ring slightly below the base and 0.35 toward -z, scaled to 1.3 times the base's
		// x and 0.6 times its z.
		_waveCircle.transform.position = _randBase.transform.position - new Vector3(0, 0.05f, 0.35f);
		Vector3 _circleScale = _waveCircle.transform.localScale;
		_circleScale.x = _randBase.transform.localScale.x * 1.3f;
		_circleScale.z = _randBase.transform.localScale.z * 0.6f;
		_waveCircle.transform.localScale = _circleScale;
		yield return new WaitForSeconds(2f);
		// The integer overload of Random.Range excludes its upper bound, so x is from -10 to 9.
		GameObject _troopWave = (GameObject) Instantiate(troops, new Vector3(Random.Range(-10, 10), 0f, 8f), Quaternion.Euler(new Vector3(0f, 0f, 0f)));
		_troopWave.GetComponent<troopMover>().destination = _randBase.transform;
		_troopWave.GetComponent<troopMover>().startPoint = transform;
		_troopWave.GetComponent<troopMover>().troopAlliance = troopSide.enemy;
		_troopWave.GetComponent<troopMover>().troopPower = wavesPower[waveID];
		_troopWave.name = "EnemyBackUpTroop_" + Random.Range(1, 10001);
		_troopWave.GetComponent<troopMover>().speed = 1.2f;
		_troopWave.GetComponent<troopMover>().troopAppliance = troopType.aerial;
		_waveCircle.GetComponent<waveCircleManager>().target = _troopWave;
	}

	public virtual void checkForPossibleMoves()
	{    
		if (enemyMastermind.totalEnemyBase.length < 1)
		{
			return;
		}
		int _tempPopulation = 0;
		GameObject _strongestBase = null;
		// Uses <=, so when populations tie the later base in the list wins.
		foreach(GameObject _enemyBase in enemyMastermind.totalEnemyBase)
		{
			if (_tempPopulation <= _enemyBase.GetComponent<baseManager>().baseCurrentPopulation)
			{
				_tempPopulation = _enemyBase.GetComponent<baseManager>().baseCurrentPopulation;
				_strongestBase = _enemyBase;
			}

		}

		if (Random.value < chanceForWildSelection)
		{
			choosedBaseForAction = (GameObject)enemyMastermind.totalEnemyBase[Random.Range(0, enemyMastermind.totalEnemyBase.length)];
		}
		else
		{
			choosedBaseForAction = _strongestBase;
		}

		if (choosedBaseForAction == null)
		{
			return;
		}

		choosedBaseForActionsNeighboursNodeID = choosedBaseForAction.GetComponent<baseManager>().nodesInReach;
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

		// Each neighbour must resolve to a base. A null here would fail at the GetComponent call
		// below.
		foreach(int _neigh in choosedBaseForActionsNeighboursNodeID)
		{
			choosedBaseForActionsNeighbours.Add(findObjectFromNodeID(_neigh));
		}

		foreach(GameObject _neighbour in choosedBaseForActionsNeighbours)
		{
			choosedBaseForActionsNeighboursPopulation.Add(_neighbour.GetComponent<baseManager>().baseCurrentPopulation);
		}

        foreach (GameObject _neighbour in choosedBaseForActionsNeighbours)
        {
            if (_neighbour.GetComponent<baseManager>().baseAlliance == baseSide.neutral)
            {
                neutralNeighbours.Add(_neighbour);
                neutralNeighboursPopulation.Add(_neighbour.GetComponent<baseManager>().baseCurrentPopulation);
                neutralNeighboursNodeID.Add(_neighbour.GetComponent<baseManager>().nodeID);
            }
            else if (_neighbour.GetComponent<baseManager>().baseAlliance == baseSide.enemy)
            {
                enemyNeighbours.Add(_neighbour);
                enemyNeighboursPopulation.Add(_neighbour.GetComponent<baseManager>().baseCurrentPopulation);
                enemyNeighboursNodeID.Add(_neighbour.GetComponent<baseManager>().nodeID);
            }
            else if (_neighbour.GetComponent<baseManager>().baseAlliance == baseSide.outlander)
            {
                outlanderNeighbours.Add(_neighbour);
                outlanderNeighboursPopulation.Add(_neighbour.GetComponent<baseManager>().baseCurrentPopulation);
                outlanderNeighboursNodeID.Add(_neighbour.GetComponent<baseManager>().nodeID);
            }
            else if (_neighbour.GetComponent<baseManager>().baseAlliance == baseSide.captured)
            {
                // The "captured" alliance is what this script treats as player-owned.
                playerNeighbours.Add(_neighbour);
                playerNeighboursPopulation.Add(_neighbour.GetComponent<baseManager>().baseCurrentPopulation);
                playerNeighboursNodeID.Add(_neighbour.GetComponent<baseManager>().nodeID);
            }
        }
        minimumNeutralPopulation = findMinInArray(neutralNeighboursPopulation);
		minimumEnemyPopulation = findMinInArray(enemyNeighboursPopulation);
		minimumOutlanderPopulation = findMinInArray(outlanderNeighboursPopulation);
		minimumPlayerPopulation = findMinInArray(playerNeighboursPopulation);

		float _rand = UnityEngine.Random.Range(0f,1f);


		// Priority: the weakest neutral neighbour if there is one. Otherwise the weakest player
		// base when _rand >= 0.4, or the weakest outlander base when _rand < 0.4. Otherwise the
		// enemy neighbour with the most units is picked as the target for reinforcement. If _rand
		// >= 0.4 and there are only outlander and enemy neighbours, the outlander branch fails its
		// test and the enemy branch is used.
		if (neutralNeighbours.length > 0)
		{
			destinationBaseToSalute = (GameObject)neutralNeighbours[((int)(this.minimumNeutralPopulation.y))];
		}
		else if (playerNeighbours.length > 0 && !( _rand < 0.4f ) )
		{
			this.destinationBaseToSalute = (GameObject)playerNeighbours[((int)(this.minimumPlayerPopulation.y))];
		}
		else if (outlanderNeighbours.length > 0 && !( _rand >= 0.4f ) )
		{
			this.destinationBaseToSalute = (GameObject)outlanderNeighbours[((int)(this.minimumOutlanderPopulation.y))];
		}
		else if (enemyNeighbours.length > 0)
		{
			Vector2 maxPop=  findMaxInArray(enemyNeighboursPopulation);
			destinationBaseToSalute = (GameObject)enemyNeighbours[((int)(maxPop.y))];
		}

		if (destinationBaseToSalute == null)
		{
			return;
		}

		int _selfPop = choosedBaseForAction.GetComponent<baseManager>().baseCurrentPopulation;

		int _destPop = destinationBaseToSalute.GetComponent<baseManager>().baseCurrentPopulation;

		// The ratio uses integer division. Self 50 vs 10 gives 5, sending 50 divided by 1.5 to
		// 2.5, so 20 to 33 units. Self 30 vs 12 gives 2, sending 20 to 23 units. Self 15 vs 10
		// gives 1, sending 11 units. Self 5 vs 10 gives 0, and has a 30% chance to send 4 units.
		if ((destinationBaseToSalute.GetComponent<baseManager>().baseAlliance == baseSide.captured || destinationBaseToSalute.GetComponent<baseManager>().baseAlliance == baseSide.neutral || destinationBaseToSalute.GetComponent<baseManager>().baseAlliance == baseSide.outlander) && _destPop != 0)
		{
			if (_selfPop / _destPop >= 4)
			{
				attackOrder((int)(_selfPop / UnityEngine.Random.Range(1.5f, 2.5f)));
			}
			else if (_selfPop / _destPop >= 2 && _selfPop / _destPop < 4)
			{
				attackOrder((int)(_selfPop / UnityEngine.Random.Range(1.3f, 1.5f)));
			}
			else if (_selfPop / _destPop >= 1 && _selfPop / _destPop < 2)
			{
				attackOrder((int)(_selfPop * 0.75f));
			}
			else if (_selfPop / _destPop < 1)
			{
				if (UnityEngine.Random.value < 0.3f)
				{
					attackOrder((int)(_selfPop * 0.9f));
				}
				else
				{
					print("I WANT TO WAIT ANOTHER TURN, for a better oppertunity ;)");
				}
			}
		}
		else
		{
			// Reached when reinforcing an enemy base or when the target has zero population: 75%
			// of the chosen base's units are sent.
			attackOrder((int)(_selfPop * 0.75f));
		}
	}

	/// <summary>
	/// Spawns a troop from choosedBaseForAction toward destinationBaseToSalute and removes its
	/// power from the source base. Both fields must be set by checkForPossibleMoves first. A power
	/// of 0, for example from a base with 1 unit (1 × 0.75 truncated to 0), spawns nothing.
	/// </summary>
	public virtual void attackOrder(int _attackPower)
	{
		print("Attack at (" + Time.time + ") with (" + _attackPower + ") Unit");

		if (_attackPower == 0)
		{ 
			return; 
		}

		GameObject _attackWave = (GameObject) Instantiate(troops, choosedBaseForAction.transform.position, Quaternion.Euler(new Vector3(0f, 0f, 0f)));
		_attackWave.GetComponent<troopMover>().destination = destinationBaseToSalute.transform;
		_attackWave.GetComponent<troopMover>().startPoint = choosedBaseForAction.transform;
		_attackWave.GetComponent<troopMover>().troopAlliance = troopSide.enemy;
		_attackWave.GetComponent<troopMover>().troopPower = _attackPower;

		baseType _selfBaseType = choosedBaseForAction.GetComponent<baseManager>().baseAppliance;

		// Only ground troops get a path, at speed 1. Aerial troops fly directly at speed 2. Other
		// base types get neither a name nor a speed set here.
		if (_selfBaseType == baseType.ground)
		{
			_attackWave.GetComponent<troopMover>().pathToFollow = getPath(destinationBaseToSalute, choosedBaseForAction);
			_attackWave.name = "EnemyGroundTroop_" + Random.Range(1, 10001);
			_attackWave.GetComponent<troopMover>().speed = 1f;
			_attackWave.GetComponent<troopMover>().troopAppliance = troopType.ground;
		}
		else if (_selfBaseType == baseType.aerial)
		{
			_attackWave.name = "EnemyAerialTroop_" + Random.Range(1, 10001);
			_attackWave.GetComponent<troopMover>().speed = 2f;
			_attackWave.GetComponent<troopMover>().troopAppliance = troopType.aerial;
		}

		choosedBaseForAction.GetComponent<baseManager>().baseCurrentPopulation = choosedBaseForAction.GetComponent<baseManager>().baseCurrentPopulation - _attackPower;
	}

	/// <summary>
	/// Searches the chosen base's own path list for a path with matching start and end node IDs. If
	/// several match, the last one wins; if none match, it returns null.
	/// </summary>
	public virtual Transform getPath(GameObject _end, GameObject _start)
	{    
		int _startID = _start.GetComponent<baseManager>().nodeID;
		int _endID = _end.GetComponent<baseManager>().nodeID;
		GameObject[] _pathsForBase = choosedBaseForAction.GetComponent<baseManager>().pathsToNodesInReach;
		Transform _foundPath = null;
		for (int i = 0; i < _pathsForBase.Length; i++)
		{
			if (_pathsForBase[i].GetComponent<pathManager>().fromNodeID == _startID)
			{ 
				if (_pathsForBase[i].GetComponent<pathManager>().toNodeID == _endID)
				{
					_foundPath = _pathsForBase[i].transform;
				}
			}
		}
		return _foundPath;
	}

	public virtual Vector2 findMinInArray(Array _populationArray)
	{  
		// The list is converted to int[], so it must hold only ints. An empty list returns
		// (1000000, -1). Strict < keeps the first of equal minimums.
		int[] _popArr = (int[])_populationArray.ToBuiltin(typeof(int));
		int _index = -1;
		int _min = 1000000;
		for (int i = 0; i < _popArr.Length; i++)
		{
			if (_popArr[i] < _min)
			{
				_min = _popArr[i];
				_index = i;
			}
		}
		return new Vector2(_min, _index);
	}

	public virtual Vector2 findMaxInArray(Array _populationArray)
	{   
		// Uses >= starting from 0, so equal maximums keep the last index. An empty list returns
		// (0, -1).
		int[] _popArr = (int[])_populationArray.ToBuiltin(typeof(int));
		int _index = -1;
		int _max = 0;
		for (int i = 0; i < _popArr.Length; i++)
		{
			if (_popArr[i] >= _max)
			{
				_max = _popArr[i];
				_index = i;
			}
		} 
		return new Vector2(_max, _index);
	}

	/// <summary>
	/// Linear scan of the cached bases. If node IDs repeat, the last match is returned; if none
	/// match, it returns null.
	/// </summary>
	public virtual GameObject findObjectFromNodeID(int _nodeID)
	{
		GameObject _tempObject = null;

		for (int i = 0; i < totalBasesInTheScene.Length; i++)
		{
			if (totalBasesInTheScene[i].GetComponent<baseManager>().nodeID == _nodeID)
			{
				_tempObject = totalBasesInTheScene[i];
			}
		}
		return _tempObject;
	}

	public virtual void getGameStatus()
	{
		totalNeutralBase.Clear();
		totalEnemyBase.Clear();
		totalOutlanderBase.Clear();
		totalPlayerBase.Clear();
		totalUnitInAllBases = 0;
		// Each base lands in at most one list. A base with any other alliance value is left out.
		for (int i = 0; i < totalBasesInTheScene.Length; i++)
		{
			if (totalBasesInTheScene[i].GetComponent<baseManager>().baseAlliance == baseSide.neutral)
			{
				totalNeutralBase.Add(totalBasesInTheScene[i]);
			}
			else if (totalBasesInTheScene[i].GetComponent<baseManager>().baseAlliance == baseSide.enemy)
			{
				totalEnemyBase.Add(totalBasesInTheScene[i]);
			}
			else if (totalBasesInTheScene[i].GetComponent<baseManager>().baseAlliance == baseSide.outlander)
			{
				totalOutlanderBase.Add(totalBasesInTheScene[i]);
			}
			else if (totalBasesInTheScene[i].GetComponent<baseManager>().baseAlliance == baseSide.captured)
			{
				totalPlayerBase.Add(totalBasesInTheScene[i]);
			}
		}

		// Example: enemy bases holding 12 and 8 units plus one enemy troop of power 5 in flight
		// give totalUnitInAllBases = 25.
		if (useNewWave)
		{
			foreach (GameObject _enemyBase in totalEnemyBase)
			{
				totalUnitInAllBases += _enemyBase.GetComponent<baseManager>().baseCurrentPopulation;
			}

			GameObject[] _totalTroops = GameObject.FindGameObjectsWithTag("Troop");
			Array _totalEnemyTroops =  new Array();

			foreach (GameObject _troop in _totalTroops)
			{
				if (_troop.GetComponent<troopMover>().troopAlliance == troopSide.enemy)
				{
					_totalEnemyTroops.Add(_troop);
				}
			}
			if (_totalEnemyTroops.length > 0)
			{
				foreach (GameObject _enemyTroop in _totalEnemyTroops)
				{
					totalUnitInAllBases += _enemyTroop.GetComponent<troopMover>().troopPower;
				}
			}
		}
	}

	/// <summary>
	/// Reads choosedBaseForAction without a null check, so it needs checkForPossibleMoves to have
	/// chosen a base first.
	/// </summary>
	public virtual void fullDebug()
	{ 
		print("////*******************************************************////");
		print("Enemy AI reporting for duty:");
		print("Total Bases in the scene: " + totalBasesInTheScene.Length); 
		print("Total Neutral Bases in the scene: " + totalNeutralBase.length); 
		print("Total Player Bases in the scene: " + totalPlayerBase.length); 
		print("Total Enemy Bases in the scene: " + totalEnemyBase.length); 
		print("Total Outlander Bases in the scene: " + totalOutlanderBase.length); 
		print("Selected base for action: " + choosedBaseForAction.name + " And it has " + choosedBaseForAction.GetComponent<baseManager>().baseCurrentPopulation + " troop in it"); 
		print("Selected base's Neighbours Are: "); 

		foreach(GameObject _neighbour in choosedBaseForActionsNeighbours)
		{
			print(_neighbour.name);
		}

		foreach(int _pop in choosedBaseForActionsNeighboursPopulation)
		{
			print(_pop);
		}

		print("Minimums Are: " + minimumNeutralPopulation + " - " + minimumEnemyPopulation + " - " + minimumPlayerPopulation); 
		print("AND THE POOR DESTINATION IS: " + destinationBaseToSalute); 


		print("////*******************************************************////");
	}

	public virtual IEnumerator activateRecheck()
	{ 
		yield return new WaitForSeconds(checkPeriod);
		// Once the enemy has lost, the flag stays false and Update stops running cycles.
		if (!gameManager.enemyLost)
		{
			canCheckGameStatus = true;
		}
	}
}
