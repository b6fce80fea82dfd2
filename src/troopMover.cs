/*
 * Moves one troop unit to a target base and settles the outcome when it gets there. Start waits
 * briefly, turns movement on and calls init, which builds ground waypoints from the children of
 * pathToFollow and styles the body by type and side. Each FixedUpdate steps the unit toward the
 * current waypoint or the destination, picks a frame from a 6 by 6 sprite sheet by its yaw, and on
 * arrival calls unloadAndDestroy. That method either adds the troop to a base of its own side or
 * hands the attack to resolvePostAttack, which rewrites the base's population, owner, name and
 * material and the shared gameManager counters. The unit is then destroyed, as it also is in
 * Update once its power drops to 0 or below.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class troopMover : MonoBehaviour
{
	/// <summary>
	/// Target base; it must carry a baseManager, which unloadAndDestroy reads and writes on
	/// arrival.
	/// </summary>
	public Transform destination;
	public Transform startPoint;
	/// <summary>
	/// Parent whose direct children, in sibling order, become the ground waypoints; when null, a
	/// ground troop heads straight for destination, as an aerial one does.
	/// </summary>
	public Transform pathToFollow;
	/// <summary>
	/// Public, but init rebuilds it for ground troops that have a path, replacing any array set
	/// beforehand.
	/// </summary>
	public Transform[] waypoints;
	/// <summary>
	/// Distance per second; each step moves speed times the step time, so 0 leaves the unit in
	/// place.
	/// </summary>
	public float speed = 0;
	/// <summary>
	/// Shown on the indicator every frame and used as attack or reinforcement strength on arrival;
	/// at 0 or below Update destroys the unit.
	/// </summary>
	public int troopPower = 0;
	public troopSide troopAlliance;
	public troopType troopAppliance;
	/// <summary>
	/// Must hold a TextMesh, which init and Update cast and write without a null check.
	/// </summary>
	public GameObject troopNumberIndicator;
	public GameObject troopBody;
	/// <summary>
	/// Turned with LookAt so its yaw selects the sprite-sheet frame; the troop's own transform is
	/// never rotated in this class.
	/// </summary>
	public GameObject rotationDummy;
	public GameObject smokeFX;
	public GameObject trailFX_L;
	public GameObject trailFX_R;
	public GameObject baseCaptureFx;
	public GameObject retreatFX;
	/// <summary>
	/// Index 0 is used for ground troops and index 1 for aerial ones, so at least two entries are
	/// needed.
	/// </summary>
	public Material[] troopMaterials;
	private GameObject globalTouchManagerGO;
	/// <summary>
	/// Extra seconds to wait after the 0.05 s start pause; 0 or less lets the unit move at once.
	/// </summary>
	private float startDelay = 0;
	private bool activeToMove = false;
	/// <summary>
	/// Arrival tolerance in world units, checked against the full 3D distance after the height
	/// clamp.
	/// </summary>
	private float waypointRadius = 0.1f;
	private bool faceHeading = true;
	/// <summary>
	/// Lerp rate for currentHeading; the blend factor is damping times the step time, e.g. 16 ×
	/// 0.02 = 0.32 per step.
	/// </summary>
	private float damping = 16;
	private Vector3 targetHeading;
	/// <summary>
	/// Smoothed heading used only to face the sprite; movement itself follows moveDirection.
	/// </summary>
	private Vector3 currentHeading;
	private Vector3 moveDirection;
	/// <summary>
	/// Index into waypoints of the point the unit is heading for.
	/// </summary>
	private int targetwaypoint = 0;
	/// <summary>
	/// Current frame of the 36-frame sprite sheet, from 0 to 35.
	/// </summary>
	private int index = 0;
	private Vector2 size;
	private float uIndex = 0;
	private float vIndex = 0;
	/// <summary>
	/// UV offset of the current frame, written to the body's main texture.
	/// </summary>
	private Vector2 offset;

	public virtual IEnumerator Start()
	{
		// init and the touch-manager lookup run only after this pause, so the unit stays unstyled
		// and still for at least 0.05 s.
		yield return new WaitForSeconds(0.05f);
		// A positive startDelay hands the wait to the activate coroutine; otherwise movement is
		// switched on right away.
		if (!(startDelay <= 0))
		{
			StartCoroutine_Auto(activate());
		}
		else
		{
			activeToMove = true;
		}
		// Looked up by tag once; resolvePostAttack reads it to clear the selection, so an object
		// with this tag must exist before a troop arrives.
		globalTouchManagerGO = GameObject.FindGameObjectWithTag("GlobalTouchManager");
		init();
	}

	public virtual IEnumerator activate()
	{
		// Runs as a coroutine from Start; movement begins only after startDelay more seconds.
		yield return new WaitForSeconds(startDelay);
		activeToMove = true;
	}

	public virtual void init()
	{
		((TextMesh)troopNumberIndicator.GetComponent(typeof(TextMesh))).text = troopPower.ToString();
		// Seeds the smoothed heading from the spawn facing, so the first steps blend from that
		// facing and not from a zero vector.
		currentHeading = transform.forward;
		if (troopAppliance == troopType.ground && pathToFollow)
		{
			// Sized from childCount and filled by enumerating the Transform, which yields direct
			// children only, in sibling order.
			waypoints = new Transform[pathToFollow.childCount];
			int waypointCount = 0;
			foreach (Transform waypoint in pathToFollow)
			{
				waypoints[waypointCount++] = waypoint;
			}
			// With no children the component is disabled, which stops Update and FixedUpdate, so
			// the mover never indexes the empty array.
			if (waypoints.Length <= 0)
			{
				UnityEngine.Debug.Log("No waypoints on " + name);
				enabled = false;
			}
			targetwaypoint = 0;
		}
		if (troopAppliance == troopType.ground)
		{
			// Ground troops get material 0, grow by 15 percent and hide both trails; aerial troops
			// get material 1, shrink by 15 percent and hide the smoke.
			troopBody.GetComponent<Renderer>().material = troopMaterials[0];
			troopBody.transform.localScale = troopBody.transform.localScale * 1.15f;
			trailFX_L.SetActive(false);
			trailFX_R.SetActive(false);
		}
		else if (troopAppliance == troopType.aerial)
		{
			troopBody.GetComponent<Renderer>().material = troopMaterials[1];
			troopBody.transform.localScale = troopBody.transform.localScale * 0.85f;
			smokeFX.SetActive(false);
		}
		// The tint must follow the material swap above: setting the colour first would be lost
		// when the material is replaced.
		if (troopAlliance == troopSide.player)
		{
			troopBody.GetComponent<Renderer>().material.color = Color.cyan;
		}
		else if (troopAlliance == troopSide.enemy)
		{
			troopBody.GetComponent<Renderer>().material.color = Color.red;
		}
		else if (troopAlliance == troopSide.outlander)
		{
			// RGB 1, 0.6, 0 gives an orange tint.
			troopBody.GetComponent<Renderer>().material.color = new Color(1, 0.6f, 0, 1);
		}
	}

	public virtual void Update()
	{
		((TextMesh)troopNumberIndicator.GetComponent(typeof(TextMesh))).text = troopPower.ToString();
		// Any power of 0 or below removes the unit; Destroy takes effect at the end of the frame,
		// not at once.
		if (troopPower <= 0)
		{
			Destroy(gameObject);
		}
	}

	public virtual void FixedUpdate()
	{
		// Both types use a 6 by 6 sheet; only the clamp height differs, 0.21 for ground and 0.25
		// for all others.
		if (troopAppliance == troopType.ground)
		{
			setupTroopsMovement(troopAppliance, 6, 6, 0.21f);
		}
		else
		{
			setupTroopsMovement(troopAppliance, 6, 6, 0.25f);
		}
	}

	public virtual void setupTroopsMovement(troopType _type, int _xTiles, int _yTiles, float _yOffset)
	{
		// Nothing moves until activeToMove is set by Start or activate.
		if (activeToMove)
		{
			if (_type == troopType.ground && pathToFollow)
			{
				// Ground troops with a path aim at the current waypoint; all others aim at the
				// destination directly.
				moveDirection = waypoints[targetwaypoint].position - gameObject.transform.position;
			}
			else
			{
				moveDirection = destination.position - gameObject.transform.position;
			}

			// Normalizing gives a fixed step of speed times the step time, which inside
			// FixedUpdate is the fixed time step: speed 2 at 0.02 s moves 0.04 units, whatever the
			// distance left.
			moveDirection = moveDirection.normalized * Time.deltaTime * speed;
			// The heading is blended toward the step vector, so its length shrinks to about one
			// step; only its direction matters to LookAt below.
			currentHeading = Vector3.Lerp(currentHeading, moveDirection, damping * Time.deltaTime);
			gameObject.transform.position = gameObject.transform.position + moveDirection;
			if (faceHeading)
			{
				// Looking at a point one heading ahead turns the dummy toward the direction of
				// travel.
				rotationDummy.transform.LookAt(gameObject.transform.position + currentHeading);
				// Yaw lies from 0 up to 360, giving 1 to 36, one frame per 10 degrees; the modulo
				// below folds 36 (yaw 350 and up) back to 0. Yaw 95 gives (int)10.5 = 10.
				index = (int)(1 + rotationDummy.transform.eulerAngles.y / 10);
				int tileCount = _xTiles * _yTiles;
				float x = 1.0f / _xTiles;
				float y = 1.0f / _yTiles;
				index %= tileCount;
				size = new Vector2(x, y);
				// Column is index mod 6 and row is integer division by 6; index 10 gives column 4,
				// row 1.
				uIndex = index % _xTiles;
				vIndex = index / _yTiles;
				// Rows count down from the top of the texture: row 1 gives y = 1 - 1/6 - 1/6 ≈
				// 0.667, and column 4 gives x = 4/6 ≈ 0.667.
				offset = new Vector2(uIndex * size.x, 1.0f - size.y - vIndex * size.y);
				// Writing through renderer.material changes this unit's own material instance, so
				// other troops keep their frames.
				troopBody.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
				Vector3 position = gameObject.transform.position;
				// Height is pinned after every move, so the y part of the direction never builds
				// up.
				position.y = _yOffset;
				gameObject.transform.position = position;
			}
			if (_type == troopType.ground && pathToFollow)
			{
				// Distance is measured after the height clamp, so a waypoint counts as reached
				// only if it lies within 0.1 of that height too. Once the last waypoint is reached
				// the unit unloads at destination, so the path's final child marks where unloading
				// happens.
				if (!(Vector3.Distance(gameObject.transform.position, waypoints[targetwaypoint].position) > waypointRadius))
				{
					targetwaypoint++;
					if (targetwaypoint >= waypoints.Length)
					{
						targetwaypoint = 0;
						unloadAndDestroy(destination.gameObject);
					}
				}
			}
			else if (!(Vector3.Distance(gameObject.transform.position, destination.position) > waypointRadius))
			{
				// Aerial troops, and ground troops without a path, unload once within 0.1 of the
				// destination itself.
				unloadAndDestroy(destination.gameObject);
			}
		}
	}

	/// <summary>
	/// Settles a hostile arrival at _dest. Defence is population × fortification ×
	/// _defenceMutliplyer, attack power is subtracted from it, and the sign of the remainder
	/// decides whether the base holds or changes owner. The locals keep the pre-attack values while
	/// the base component is rewritten below.
	/// </summary>
	public virtual void resolvePostAttack(GameObject _dest, int _attPower, int _defenceMutliplyer, string _newName, string _newType)
	{
		baseSide baseAlliance = ((baseManager)_dest.GetComponent(typeof(baseManager))).baseAlliance;
		baseType baseAppliance = ((baseManager)_dest.GetComponent(typeof(baseManager))).baseAppliance;
		int baseCurrentPopulation = ((baseManager)_dest.GetComponent(typeof(baseManager))).baseCurrentPopulation;
		int baseFortification = ((baseManager)_dest.GetComponent(typeof(baseManager))).baseFortification;
		// With the retreat bonus the attack is halved, rounding up (7 becomes 4); the retreat text
		// and counter report this halved value.
		if (((baseManager)_dest.GetComponent(typeof(baseManager))).goodRetreatBonus)
		{
			_attPower = (int)Mathf.Ceil((float)_attPower / 2);
			gameManager.successfullRetreat++;
			createRetreatTextMesh(_dest, _attPower);
		}
		((baseManager)_dest.GetComponent(typeof(baseManager))).baseCurrentPopulation = (int)Mathf.Ceil((float)(baseCurrentPopulation * baseFortification * _defenceMutliplyer - _attPower));
		// The line above stores defence minus attack in scaled units: population 10, fortification
		// 2, multiplier 2 and attack 15 give 40 - 15 = 25. The ceiling changes nothing, since
		// every term is an integer. A result of zero or more means the base holds.
		if (((baseManager)_dest.GetComponent(typeof(baseManager))).baseCurrentPopulation >= 0)
		{
			// Selection is cleared when the tapped object is this base, matched by name.
			if (_dest.name == globalTouchManager.objectTapped.name)
			{
				((globalTouchManager)globalTouchManagerGO.GetComponent(typeof(globalTouchManager))).deactiveSelection();
			}
			((baseManager)_dest.GetComponent(typeof(baseManager))).baseCurrentPopulation = ((baseManager)_dest.GetComponent(typeof(baseManager))).baseCurrentPopulation / (baseFortification * _defenceMutliplyer);
			// Above, the remainder is scaled back by integer division: 25 / (2 × 2) = 6, so the
			// defenders lost 10 - 6 = 4, the amount added to the counters below.
			if (troopAlliance == troopSide.player)
			{
				// After a player attack the base is flagged to show its population, and its losses
				// go to unitDestroyed.
				showUnitsInsideBaseForGlance(_dest);
				gameManager.unitDestroyed = gameManager.unitDestroyed + (baseCurrentPopulation - ((baseManager)_dest.GetComponent(typeof(baseManager))).baseCurrentPopulation);
			}
			else
			{
				// Enemy or outlander attacks add to unitLost only when the base is the player's
				// captured one; their attacks on each other change no counter.
				if (troopAlliance == troopSide.enemy && baseAlliance == baseSide.captured)
				{
					gameManager.unitLost = gameManager.unitLost + (baseCurrentPopulation - ((baseManager)_dest.GetComponent(typeof(baseManager))).baseCurrentPopulation);
				}
				else if (troopAlliance == troopSide.outlander && baseAlliance == baseSide.captured)
				{
					gameManager.unitLost = gameManager.unitLost + (baseCurrentPopulation - ((baseManager)_dest.GetComponent(typeof(baseManager))).baseCurrentPopulation);
				}
			}
		}
		else
		{
			// The base falls: besides clearing the selection, its bubble and counter are hidden.
			if (_dest.name == globalTouchManager.objectTapped.name)
			{
				((globalTouchManager)globalTouchManagerGO.GetComponent(typeof(globalTouchManager))).deactiveSelection();
				((baseManager)_dest.GetComponent(typeof(baseManager))).selectedUnitBubble.SetActive(false);
				((baseManager)_dest.GetComponent(typeof(baseManager))).selectedUnitCounter.SetActive(false);
			}
			// A player capture counts one base and every pre-attack defender as destroyed, then
			// hands the base to the player.
			if (troopAlliance == troopSide.player)
			{
				gameManager.baseCaptured++;
				gameManager.unitDestroyed = gameManager.unitDestroyed + baseCurrentPopulation;
				((baseManager)_dest.GetComponent(typeof(baseManager))).baseAlliance = baseSide.captured;
			}
			else
			{
				if (troopAlliance == troopSide.enemy)
				{
					// Taking a player-owned base counts one lost base and all its pre-attack
					// defenders as lost units.
					if (baseAlliance == baseSide.captured)
					{
						gameManager.baseLost++;
						gameManager.unitLost = gameManager.unitLost + baseCurrentPopulation;
					}
					((baseManager)_dest.GetComponent(typeof(baseManager))).baseAlliance = baseSide.enemy;
				}
				else if (troopAlliance == troopSide.outlander)
				{
					if (baseAlliance == baseSide.captured)
					{
						gameManager.baseLost++;
						gameManager.unitLost = gameManager.unitLost + baseCurrentPopulation;
					}
					((baseManager)_dest.GetComponent(typeof(baseManager))).baseAlliance = baseSide.outlander;
				}
			}
			((baseManager)_dest.GetComponent(typeof(baseManager))).name = "__" + _newName + _newType + "Base_" + UnityEngine.Random.Range(1, 100000);
			((baseManager)_dest.GetComponent(typeof(baseManager))).baseCurrentPopulation = Mathf.Abs(((baseManager)_dest.GetComponent(typeof(baseManager))).baseCurrentPopulation);
			// Above, the name becomes "__" + side + type + "Base_" + a number from 1 to 99999,
			// e.g. "__EnemyAerialBase_4821", and the population becomes the surplus in scaled
			// units, not divided back: population 3, fortification 1, multiplier 2 and attack 10
			// give 6 - 10 = -4, so the new owner holds 4. The material then follows the new owner
			// at the base's fortification level.
			updateBaseMaterial(_dest, ((baseManager)_dest.GetComponent(typeof(baseManager))).baseFortification);
			// The capture effect is spawned at the base's position and rotation, not parented to
			// it.
			Instantiate(baseCaptureFx, _dest.transform.position, _dest.transform.rotation);
		}
	}

	/// <summary>
	/// Decides what arriving at _targetBase means from the troop side, base side, base type and
	/// troop type. Every condition tests the snapshot taken at the top, so a capture made by
	/// resolvePostAttack cannot make a later block match too, and at most one block runs. Reads
	/// come from _targetBase while writes go to destination; in the calls shown both are the same
	/// object.
	/// </summary>
	public virtual void unloadAndDestroy(GameObject _targetBase)
	{
		baseSide baseAlliance = ((baseManager)_targetBase.GetComponent(typeof(baseManager))).baseAlliance;
		baseType baseAppliance = ((baseManager)_targetBase.GetComponent(typeof(baseManager))).baseAppliance;
		int baseCurrentPopulation = ((baseManager)_targetBase.GetComponent(typeof(baseManager))).baseCurrentPopulation;
		int baseFortification = ((baseManager)_targetBase.GetComponent(typeof(baseManager))).baseFortification;
		// Reaching a friendly base adds power: the full amount when the types match, half rounded
		// up when ground and aerial differ (power 5 adds 3). The player's own bases are the
		// captured ones.
		if ((troopAlliance == troopSide.player && baseAlliance == baseSide.captured && baseAppliance == baseType.ground) && troopAppliance == troopType.ground)
		{
			((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation = ((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation + troopPower;
		}
		if (troopAlliance == troopSide.player && baseAlliance == baseSide.captured && baseAppliance == baseType.ground && troopAppliance == troopType.aerial)
		{
			((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation = (int)(((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation + Mathf.Ceil((float)troopPower / 2));
		}
		if (troopAlliance == troopSide.player && baseAlliance == baseSide.captured && baseAppliance == baseType.aerial && troopAppliance == troopType.ground)
		{
			((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation = (int)(((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation + Mathf.Ceil((float)troopPower / 2));
		}
		if (troopAlliance == troopSide.player && baseAlliance == baseSide.captured && baseAppliance == baseType.aerial && troopAppliance == troopType.aerial)
		{
			((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation = ((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation + troopPower;
		}
		// Hostile arrivals use multiplier 1 when troop and base types match and 2 when they
		// differ, doubling the defence; the type string follows the base, so a base keeps its type
		// when captured.
		if (troopAlliance == troopSide.player && baseAlliance == baseSide.neutral && baseAppliance == baseType.ground && troopAppliance == troopType.ground)
		{
			resolvePostAttack(destination.gameObject, troopPower, 1, "Player", "Ground");
		}
		if (troopAlliance == troopSide.player && baseAlliance == baseSide.neutral && baseAppliance == baseType.ground && troopAppliance == troopType.aerial)
		{
			resolvePostAttack(destination.gameObject, troopPower, 2, "Player", "Ground");
		}
		if (troopAlliance == troopSide.player && baseAlliance == baseSide.neutral && baseAppliance == baseType.aerial && troopAppliance == troopType.ground)
		{
			resolvePostAttack(destination.gameObject, troopPower, 2, "Player", "Aerial");
		}
		if (troopAlliance == troopSide.player && baseAlliance == baseSide.neutral && baseAppliance == baseType.aerial && troopAppliance == troopType.aerial)
		{
			resolvePostAttack(destination.gameObject, troopPower, 1, "Player", "Aerial");
		}
		if (troopAlliance == troopSide.player && baseAlliance == baseSide.enemy && baseAppliance == baseType.ground && troopAppliance == troopType.ground)
		{
			resolvePostAttack(destination.gameObject, troopPower, 1, "Player", "Ground");
		}
		if (troopAlliance == troopSide.player && baseAlliance == baseSide.enemy && baseAppliance == baseType.ground && troopAppliance == troopType.aerial)
		{
			resolvePostAttack(destination.gameObject, troopPower, 2, "Player", "Ground");
		}
		if (troopAlliance == troopSide.player && baseAlliance == baseSide.enemy && baseAppliance == baseType.aerial && troopAppliance == troopType.ground)
		{
			resolvePostAttack(destination.gameObject, troopPower, 2, "Player", "Aerial");
		}
		if (troopAlliance == troopSide.player && baseAlliance == baseSide.enemy && baseAppliance == baseType.aerial && troopAppliance == troopType.aerial)
		{
			resolvePostAttack(destination.gameObject, troopPower, 1, "Player", "Aerial");
		}
		if (troopAlliance == troopSide.player && baseAlliance == baseSide.outlander && baseAppliance == baseType.ground && troopAppliance == troopType.ground)
		{
			resolvePostAttack(destination.gameObject, troopPower, 1, "Player", "Ground");
		}
		if (troopAlliance == troopSide.player && baseAlliance == baseSide.outlander && baseAppliance == baseType.ground && troopAppliance == troopType.aerial)
		{
			resolvePostAttack(destination.gameObject, troopPower, 2, "Player", "Ground");
		}
		if (troopAlliance == troopSide.player && baseAlliance == baseSide.outlander && baseAppliance == baseType.aerial && troopAppliance == troopType.ground)
		{
			resolvePostAttack(destination.gameObject, troopPower, 2, "Player", "Aerial");
		}
		if (troopAlliance == troopSide.player && baseAlliance == baseSide.outlander && baseAppliance == baseType.aerial && troopAppliance == troopType.aerial)
		{
			resolvePostAttack(destination.gameObject, troopPower, 1, "Player", "Aerial");
		}
		// Enemy attacks on the player's, outlander and neutral bases follow the same multiplier
		// rule.
		if (troopAlliance == troopSide.enemy && baseAlliance == baseSide.captured && baseAppliance == baseType.ground && troopAppliance == troopType.ground)
		{
			resolvePostAttack(destination.gameObject, troopPower, 1, "Enemy", "Ground");
		}
		if (troopAlliance == troopSide.enemy && baseAlliance == baseSide.captured && baseAppliance == baseType.ground && troopAppliance == troopType.aerial)
		{
			resolvePostAttack(destination.gameObject, troopPower, 2, "Enemy", "Ground");
		}
		if (troopAlliance == troopSide.enemy && baseAlliance == baseSide.captured && baseAppliance == baseType.aerial && troopAppliance == troopType.ground)
		{
			resolvePostAttack(destination.gameObject, troopPower, 2, "Enemy", "Aerial");
		}
		if (troopAlliance == troopSide.enemy && baseAlliance == baseSide.captured && baseAppliance == baseType.aerial && troopAppliance == troopType.aerial)
		{
			resolvePostAttack(destination.gameObject, troopPower, 1, "Enemy", "Aerial");
		}
		if (troopAlliance == troopSide.enemy && baseAlliance == baseSide.outlander && baseAppliance == baseType.ground && troopAppliance == troopType.ground)
		{
			resolvePostAttack(destination.gameObject, troopPower, 1, "Enemy", "Ground");
		}
		if (troopAlliance == troopSide.enemy && baseAlliance == baseSide.outlander && baseAppliance == baseType.ground && troopAppliance == troopType.aerial)
		{
			resolvePostAttack(destination.gameObject, troopPower, 2, "Enemy", "Ground");
		}
		if (troopAlliance == troopSide.enemy && baseAlliance == baseSide.outlander && baseAppliance == baseType.aerial && troopAppliance == troopType.ground)
		{
			resolvePostAttack(destination.gameObject, troopPower, 2, "Enemy", "Aerial");
		}
		if (troopAlliance == troopSide.enemy && baseAlliance == baseSide.outlander && baseAppliance == baseType.aerial && troopAppliance == troopType.aerial)
		{
			resolvePostAttack(destination.gameObject, troopPower, 1, "Enemy", "Aerial");
		}
		if (troopAlliance == troopSide.enemy && baseAlliance == baseSide.neutral && baseAppliance == baseType.ground && troopAppliance == troopType.ground)
		{
			resolvePostAttack(destination.gameObject, troopPower, 1, "Enemy", "Ground");
		}
		if (troopAlliance == troopSide.enemy && baseAlliance == baseSide.neutral && baseAppliance == baseType.ground && troopAppliance == troopType.aerial)
		{
			resolvePostAttack(destination.gameObject, troopPower, 2, "Enemy", "Ground");
		}
		if (troopAlliance == troopSide.enemy && baseAlliance == baseSide.neutral && baseAppliance == baseType.aerial && troopAppliance == troopType.ground)
		{
			resolvePostAttack(destination.gameObject, troopPower, 2, "Enemy", "Aerial");
		}
		if (troopAlliance == troopSide.enemy && baseAlliance == baseSide.neutral && baseAppliance == baseType.aerial && troopAppliance == troopType.aerial)
		{
			resolvePostAttack(destination.gameObject, troopPower, 1, "Enemy", "Aerial");
		}
		// Enemy troops reinforcing enemy bases, with the same full or half rule.
		if ((troopAlliance == troopSide.enemy && baseAlliance == baseSide.enemy && baseAppliance == baseType.ground) && troopAppliance == troopType.ground)
		{
			((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation = ((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation + troopPower;
		}
		if (troopAlliance == troopSide.enemy && baseAlliance == baseSide.enemy && baseAppliance == baseType.ground && troopAppliance == troopType.aerial)
		{
			((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation = (int)(((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation + Mathf.Ceil((float)troopPower / 2));
		}
		if (troopAlliance == troopSide.enemy && baseAlliance == baseSide.enemy && baseAppliance == baseType.aerial && troopAppliance == troopType.ground)
		{
			((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation = (int)(((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation + Mathf.Ceil((float)troopPower / 2));
		}
		if (troopAlliance == troopSide.enemy && baseAlliance == baseSide.enemy && baseAppliance == baseType.aerial && troopAppliance == troopType.aerial)
		{
			((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation = ((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation + troopPower;
		}
		// Outlander attacks on the player's captured bases.
		if (troopAlliance == troopSide.outlander && baseAlliance == baseSide.captured && baseAppliance == baseType.ground && troopAppliance == troopType.ground)
		{
			resolvePostAttack(destination.gameObject, troopPower, 1, "Outlander", "Ground");
		}
		if (troopAlliance == troopSide.outlander && baseAlliance == baseSide.captured && baseAppliance == baseType.ground && troopAppliance == troopType.aerial)
		{
			resolvePostAttack(destination.gameObject, troopPower, 2, "Outlander", "Ground");
		}
		if (troopAlliance == troopSide.outlander && baseAlliance == baseSide.captured && baseAppliance == baseType.aerial && troopAppliance == troopType.ground)
		{
			resolvePostAttack(destination.gameObject, troopPower, 2, "Outlander", "Aerial");
		}
		if (troopAlliance == troopSide.outlander && baseAlliance == baseSide.captured && baseAppliance == baseType.aerial && troopAppliance == troopType.aerial)
		{
			resolvePostAttack(destination.gameObject, troopPower, 1, "Outlander", "Aerial");
		}
		// Outlander troops reinforcing outlander bases, with the same full or half rule.
		if ((troopAlliance == troopSide.outlander && baseAlliance == baseSide.outlander && baseAppliance == baseType.ground) && troopAppliance == troopType.ground)
		{
			((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation = ((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation + troopPower;
		}
		if (troopAlliance == troopSide.outlander && baseAlliance == baseSide.outlander && baseAppliance == baseType.ground && troopAppliance == troopType.aerial)
		{
			((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation = (int)(((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation + Mathf.Ceil((float)troopPower / 2));
		}
		if (troopAlliance == troopSide.outlander && baseAlliance == baseSide.outlander && baseAppliance == baseType.aerial && troopAppliance == troopType.ground)
		{
			((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation = (int)(((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation + Mathf.Ceil((float)troopPower / 2));
		}
		if (troopAlliance == troopSide.outlander && baseAlliance == baseSide.outlander && baseAppliance == baseType.aerial && troopAppliance == troopType.aerial)
		{
			((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation = ((baseManager)destination.gameObject.GetComponent(typeof(baseManager))).baseCurrentPopulation + troopPower;
		}
		// Outlander attacks on neutral and enemy bases.
		if (troopAlliance == troopSide.outlander && baseAlliance == baseSide.neutral && baseAppliance == baseType.ground && troopAppliance == troopType.ground)
		{
			resolvePostAttack(destination.gameObject, troopPower, 1, "Outlander", "Ground");
		}
		if (troopAlliance == troopSide.outlander && baseAlliance == baseSide.neutral && baseAppliance == baseType.ground && troopAppliance == troopType.aerial)
		{
			resolvePostAttack(destination.gameObject, troopPower, 2, "Outlander", "Ground");
		}
		if (troopAlliance == troopSide.outlander && baseAlliance == baseSide.neutral && baseAppliance == baseType.aerial && troopAppliance == troopType.ground)
		{
			resolvePostAttack(destination.gameObject, troopPower, 2, "Outlander", "Aerial");
		}
		if (troopAlliance == troopSide.outlander && baseAlliance == baseSide.neutral && baseAppliance == baseType.aerial && troopAppliance == troopType.aerial)
		{
			resolvePostAttack(destination.gameObject, troopPower, 1, "Outlander", "Aerial");
		}
		if (troopAlliance == troopSide.outlander && baseAlliance == baseSide.enemy && baseAppliance == baseType.ground && troopAppliance == troopType.ground)
		{
			resolvePostAttack(destination.gameObject, troopPower, 1, "Outlander", "Ground");
		}
		if (troopAlliance == troopSide.outlander && baseAlliance == baseSide.enemy && baseAppliance == baseType.ground && troopAppliance == troopType.aerial)
		{
			resolvePostAttack(destination.gameObject, troopPower, 2, "Outlander", "Ground");
		}
		if (troopAlliance == troopSide.outlander && baseAlliance == baseSide.enemy && baseAppliance == baseType.aerial && troopAppliance == troopType.ground)
		{
			resolvePostAttack(destination.gameObject, troopPower, 2, "Outlander", "Aerial");
		}
		if (troopAlliance == troopSide.outlander && baseAlliance == baseSide.enemy && baseAppliance == baseType.aerial && troopAppliance == troopType.aerial)
		{
			resolvePostAttack(destination.gameObject, troopPower, 1, "Outlander", "Aerial");
		}
		// The unit is removed whatever the outcome, including when no block matched.
		Destroy(gameObject);
	}

	public virtual void createRetreatTextMesh(GameObject _targetBase, int _unitDestroyed)
	{
		// Spawned at the base with a 90-degree tilt about X; the prefab needs a
		// globalTextMeshManager, whose textOutput gets text such as "4 Killed in Retreat!".
		GameObject retreatText = (GameObject)Instantiate(retreatFX, _targetBase.transform.position, Quaternion.Euler(90, 0, 0));
		retreatText.name = "RetreatText";
		((globalTextMeshManager)retreatText.GetComponent(typeof(globalTextMeshManager))).textOutput = _unitDestroyed + " Killed in Retreat!";
	}

	/// <summary>
	/// Takes the end base first, then the start base. It scans the start base's paths for one
	/// leading from the start's node to the end's node; if several match, the last one wins, and if
	/// none match it returns null.
	/// </summary>
	public virtual Transform getPath(GameObject _end, GameObject _start)
	{
		int startNodeID = ((baseManager)_start.GetComponent(typeof(baseManager))).nodeID;
		int endNodeID = ((baseManager)_end.GetComponent(typeof(baseManager))).nodeID;
		Transform result = null;
		for (int i = 0; i < ((baseManager)_start.GetComponent(typeof(baseManager))).pathsToNodesInReach.Length; i++)
		{
			if (((pathManager)((baseManager)_start.GetComponent(typeof(baseManager))).pathsToNodesInReach[i].GetComponent(typeof(pathManager))).fromNodeID == startNodeID && ((pathManager)((baseManager)_start.GetComponent(typeof(baseManager))).pathsToNodesInReach[i].GetComponent(typeof(pathManager))).toNodeID == endNodeID)
			{
				result = ((baseManager)_start.GetComponent(typeof(baseManager))).pathsToNodesInReach[i].transform;
			}
		}
		return result;
	}

	/// <summary>
	/// resolvePostAttack calls this only after a player attack that the base survives.
	/// </summary>
	public virtual void showUnitsInsideBaseForGlance(GameObject _destinationBase)
	{
		((baseManager)_destinationBase.GetComponent(typeof(baseManager))).showPopulationAfterAttack = true;
	}

	/// <summary>
	/// Material arrays hold ground styles at even slots and aerial styles at odd slots. Levels 1, 2
	/// and 3 map to 0/1, 2/3 and 4/5. Any other level leaves materialIndex at 0, and a neutral base
	/// is not restyled.
	/// </summary>
	public virtual void updateBaseMaterial(GameObject _targetBase, int _level)
	{
		// Read after resolvePostAttack has set the new owner, so the material set used belongs to
		// the side that took the base.
		baseSide baseAlliance = ((baseManager)_targetBase.GetComponent(typeof(baseManager))).baseAlliance;
		baseType baseAppliance = ((baseManager)_targetBase.GetComponent(typeof(baseManager))).baseAppliance;
		int materialIndex = 0;
		if (baseAlliance == baseSide.captured)
		{
			if (baseAppliance == baseType.ground)
			{
				if (_level == 1)
				{
					materialIndex = 0;
				}
				else if (_level == 2)
				{
					materialIndex = 2;
				}
				else if (_level == 3)
				{
					materialIndex = 4;
				}
				// Level 3 reads index 5, so each material array needs six entries to cover every
				// level.
				_targetBase.GetComponent<Renderer>().material = ((baseManager)_targetBase.GetComponent(typeof(baseManager))).capturedBaseMeterial[materialIndex];
			}
			else
			{
				if (_level == 1)
				{
					materialIndex = 1;
				}
				else if (_level == 2)
				{
					materialIndex = 3;
				}
				else if (_level == 3)
				{
					materialIndex = 5;
				}
				_targetBase.GetComponent<Renderer>().material = ((baseManager)_targetBase.GetComponent(typeof(baseManager))).capturedBaseMeterial[materialIndex];
			}
		}
		else if (baseAlliance == baseSide.enemy)
		{
			if (baseAppliance == baseType.ground)
			{
				if (_level == 1)
				{
					materialIndex = 0;
				}
				else if (_level == 2)
				{
					materialIndex = 2;
				}
				else if (_level == 3)
				{
					materialIndex = 4;
				}
				_targetBase.GetComponent<Renderer>().material = ((baseManager)_targetBase.GetComponent(typeof(baseManager))).enemyBaseMeterial[materialIndex];
			}
			else
			{
				if (_level == 1)
				{
					materialIndex = 1;
				}
				else if (_level == 2)
				{
					materialIndex = 3;
				}
				else if (_level == 3)
				{
					materialIndex = 5;
				}
				_targetBase.GetComponent<Renderer>().material = ((baseManager)_targetBase.GetComponent(typeof(baseManager))).enemyBaseMeterial[materialIndex];
			}
		}
		else if (baseAlliance == baseSide.outlander)
		{
			if (baseAppliance == baseType.ground)
			{
				if (_level == 1)
				{
					materialIndex = 0;
				}
				else if (_level == 2)
				{
					materialIndex = 2;
				}
				else if (_level == 3)
				{
					materialIndex = 4;
				}
				_targetBase.GetComponent<Renderer>().material = ((baseManager)_targetBase.GetComponent(typeof(baseManager))).outlanderBaseMeterial[materialIndex];
			}
			else
			{
				if (_level == 1)
				{
					materialIndex = 1;
				}
				else if (_level == 2)
				{
					materialIndex = 3;
				}
				else if (_level == 3)
				{
					materialIndex = 5;
				}
				_targetBase.GetComponent<Renderer>().material = ((baseManager)_targetBase.GetComponent(typeof(baseManager))).outlanderBaseMeterial[materialIndex];
			}
		}
	}
}
