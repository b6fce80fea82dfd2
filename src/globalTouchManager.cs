/*
 * Turns taps or left mouse clicks into a two-step base selection and an order that lets the
 * selected base create troops. Each frame while the game runs, Update starts touchManager, which
 * raycasts from the tap point, moves a selection circle under some bases, and branches on the
 * tapped base's alliance and the selected base's type. Selection state lives in public static
 * fields, so other scripts see one shared selection. deactiveSelection clears it on every base
 * found in Awake. After any raycast hit, taps are locked until reactiveTap reopens them 0.1
 * seconds later.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class globalTouchManager : MonoBehaviour
{
	public GameObject selectionCircle;

	/// <summary>
	/// Base that the selection circle currently sits under; null after deactiveSelection parks the
	/// circle.
	/// </summary>
	[NonSerialized]
	public static GameObject selectionCircleTarget;

	[NonSerialized]
	public static GameObject[] baseObjects;

	[NonSerialized]
	public static GameObject selectedBase;

	/// <summary>
	/// 0 means nothing selected, 1 after makeBaseHalfSelected, 2 after makeBaseFullSelected.
	/// </summary>
	[NonSerialized]
	public static int selectionLevel;

	[NonSerialized]
	public static GameObject objectTapped;

	/// <summary>
	/// Cleared on each raycast hit and set again by reactiveTap, so taps within 0.1 seconds of a
	/// hit are ignored.
	/// </summary>
	[NonSerialized]
	public static bool tapEnabled;

	private RaycastHit hitInfo;

	private Ray ray;

	public virtual void Awake()
	{
		tapEnabled = true;
		// Collected once, so bases tagged later are not reset by deactiveSelection.
		baseObjects = GameObject.FindGameObjectsWithTag("Base");
		objectTapped = GameObject.FindGameObjectWithTag("Deactivator");
	}

	public virtual IEnumerator Start()
	{
		selectedBase = null;
		selectionLevel = 0;
		selectionCircleTarget = null;
		yield return new WaitForSeconds(1f);
	}

	public virtual void Update()
	{
		if (!gameManager.GameIsFinished)
		{
			// A new coroutine starts every frame and ends at once unless a touch ended or the left
			// mouse button was pressed this frame.
			StartCoroutine_Auto(touchManager());
		}
	}

	public virtual IEnumerator touchManager()
	{
		// Only the first touch counts, and only when it is released; without such a touch, a
		// left-button press this frame is used instead.
		if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended && tapEnabled)
		{
			ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
		}
		else
		{
			if (!Input.GetMouseButtonDown(0) || !tapEnabled)
			{
				yield break;
			}
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		}
		if (Physics.Raycast(ray, out hitInfo))
		{
			objectTapped = hitInfo.transform.gameObject;
			tapEnabled = false;
			StartCoroutine_Auto(reactiveTap());
			// With nothing selected, a captured, enemy or outlander base gets the circle whether
			// or not a selection follows; neutral bases get none.
			if (objectTapped.tag == "Base" && selectedBase == null && (((baseManager)objectTapped.GetComponent(typeof(baseManager))).baseAlliance == baseSide.captured || ((baseManager)objectTapped.GetComponent(typeof(baseManager))).baseAlliance == baseSide.enemy || ((baseManager)objectTapped.GetComponent(typeof(baseManager))).baseAlliance == baseSide.outlander))
			{
				print("Tapped base name: " + objectTapped.name + " - " + Time.time);
				// The circle sits slightly below the base and toward -z, sized to 1.3 times the
				// base's x scale and 0.6 times its z scale, so a base scaled 2 on both axes gets a
				// 2.6 by 1.2 circle.
				selectionCircle.transform.position = objectTapped.transform.position - new Vector3(0f, 0.05f, 0.35f);
				Vector3 circleScale = selectionCircle.transform.localScale;
				circleScale.x = objectTapped.transform.localScale.x * 1.3f;
				selectionCircle.transform.localScale = circleScale;
				circleScale = selectionCircle.transform.localScale;
				circleScale.z = objectTapped.transform.localScale.z * 0.6f;
				selectionCircle.transform.localScale = circleScale;
				selectionCircleTarget = objectTapped;
			}
			// Tapping the Deactivator clears any selection; none of the branches below match it,
			// since they all need the Base tag.
			if (objectTapped.tag == "Deactivator")
			{
				deactiveSelection();
			}
			// A first tap on a captured base with nothing selected makes it half selected. Tapping
			// the same base again makes it fully selected, and later taps on it repeat the full
			// selection. Taps matching no branch leave the selection unchanged.
			if (objectTapped.tag == "Base" && ((baseManager)objectTapped.GetComponent(typeof(baseManager))).baseAlliance == baseSide.captured && selectedBase == null)
			{
				makeBaseHalfSelected();
			}
			else if (objectTapped.tag == "Base" && ((baseManager)objectTapped.GetComponent(typeof(baseManager))).baseAlliance == baseSide.captured && selectedBase != null && selectedBase == objectTapped)
			{
				makeBaseFullSelected();
			}
			else if (objectTapped.tag == "Base" && ((baseManager)objectTapped.GetComponent(typeof(baseManager))).baseAlliance == baseSide.captured && selectedBase != null && ((baseManager)selectedBase.GetComponent(typeof(baseManager))).baseAppliance == baseType.ground && selectedBase != objectTapped)
			{
				// A ground base needs a path from sceneGraph to the target. With one, the selected
				// base may create troops; without one, only the selection is cleared. The next
				// three branches apply the same rule to neutral, enemy and outlander targets.
				if (sceneGraph.checkPathBetweenBases(objectTapped, selectedBase))
				{
					((baseManager)selectedBase.GetComponent(typeof(baseManager))).canCreateTroops = true;
					// A short wait comes before deactiveSelection clears selectedBase and the
					// flags on every base.
					yield return new WaitForSeconds(0.02f);
					deactiveSelection();
				}
				else
				{
					print("There is no way!");
					deactiveSelection();
				}
			}
			else if (objectTapped.tag == "Base" && ((baseManager)objectTapped.GetComponent(typeof(baseManager))).baseAlliance == baseSide.neutral && selectedBase != null && ((baseManager)selectedBase.GetComponent(typeof(baseManager))).baseAppliance == baseType.ground && ((baseManager)selectedBase.GetComponent(typeof(baseManager))).baseAlliance == baseSide.captured && selectedBase != objectTapped)
			{
				if (sceneGraph.checkPathBetweenBases(objectTapped, selectedBase))
				{
					((baseManager)selectedBase.GetComponent(typeof(baseManager))).canCreateTroops = true;
					yield return new WaitForSeconds(0.02f);
					deactiveSelection();
				}
				else
				{
					print("There is no way!");
					deactiveSelection();
				}
			}
			else if (objectTapped.tag == "Base" && ((baseManager)objectTapped.GetComponent(typeof(baseManager))).baseAlliance == baseSide.enemy && selectedBase != null && ((baseManager)selectedBase.GetComponent(typeof(baseManager))).baseAppliance == baseType.ground && ((baseManager)selectedBase.GetComponent(typeof(baseManager))).baseAlliance == baseSide.captured && selectedBase != objectTapped)
			{
				if (sceneGraph.checkPathBetweenBases(objectTapped, selectedBase))
				{
					((baseManager)selectedBase.GetComponent(typeof(baseManager))).canCreateTroops = true;
					yield return new WaitForSeconds(0.02f);
					deactiveSelection();
				}
				else
				{
					print("There is no way!");
					deactiveSelection();
				}
			}
			else if (objectTapped.tag == "Base" && ((baseManager)objectTapped.GetComponent(typeof(baseManager))).baseAlliance == baseSide.outlander && selectedBase != null && ((baseManager)selectedBase.GetComponent(typeof(baseManager))).baseAppliance == baseType.ground && ((baseManager)selectedBase.GetComponent(typeof(baseManager))).baseAlliance == baseSide.captured && selectedBase != objectTapped)
			{
				if (sceneGraph.checkPathBetweenBases(objectTapped, selectedBase))
				{
					((baseManager)selectedBase.GetComponent(typeof(baseManager))).canCreateTroops = true;
					yield return new WaitForSeconds(0.02f);
					deactiveSelection();
				}
				else
				{
					print("There is no way!");
					deactiveSelection();
				}
			}
			else if (objectTapped.tag == "Base" && ((baseManager)objectTapped.GetComponent(typeof(baseManager))).baseAlliance == baseSide.captured && selectedBase != null && ((baseManager)selectedBase.GetComponent(typeof(baseManager))).baseAppliance == baseType.aerial && ((baseManager)selectedBase.GetComponent(typeof(baseManager))).baseAlliance == baseSide.captured && selectedBase != objectTapped)
			{
				((baseManager)selectedBase.GetComponent(typeof(baseManager))).canCreateTroops = true;
				// An aerial selected base skips the path check, so in this branch and the three
				// after it, any other target enables troop creation before the wait and
				// deselection.
				yield return new WaitForSeconds(0.02f);
				deactiveSelection();
			}
			else if (objectTapped.tag == "Base" && ((baseManager)objectTapped.GetComponent(typeof(baseManager))).baseAlliance == baseSide.neutral && selectedBase != null && ((baseManager)selectedBase.GetComponent(typeof(baseManager))).baseAppliance == baseType.aerial && ((baseManager)selectedBase.GetComponent(typeof(baseManager))).baseAlliance == baseSide.captured && selectedBase != objectTapped)
			{
				((baseManager)selectedBase.GetComponent(typeof(baseManager))).canCreateTroops = true;
				yield return new WaitForSeconds(0.02f);
				deactiveSelection();
			}
			else if (objectTapped.tag == "Base" && ((baseManager)objectTapped.GetComponent(typeof(baseManager))).baseAlliance == baseSide.enemy && selectedBase != null && ((baseManager)selectedBase.GetComponent(typeof(baseManager))).baseAppliance == baseType.aerial && ((baseManager)selectedBase.GetComponent(typeof(baseManager))).baseAlliance == baseSide.captured && selectedBase != objectTapped)
			{
				((baseManager)selectedBase.GetComponent(typeof(baseManager))).canCreateTroops = true;
				yield return new WaitForSeconds(0.02f);
				deactiveSelection();
			}
			else if (objectTapped.tag == "Base" && ((baseManager)objectTapped.GetComponent(typeof(baseManager))).baseAlliance == baseSide.outlander && selectedBase != null && ((baseManager)selectedBase.GetComponent(typeof(baseManager))).baseAppliance == baseType.aerial && ((baseManager)selectedBase.GetComponent(typeof(baseManager))).baseAlliance == baseSide.captured && selectedBase != objectTapped)
			{
				((baseManager)selectedBase.GetComponent(typeof(baseManager))).canCreateTroops = true;
				yield return new WaitForSeconds(0.02f);
				deactiveSelection();
			}
		}
	}

	/// <summary>
	/// objectTapped must already hold a captured base: the base is flagged as double selected and
	/// asked for its selected unit total, and its neighbours are highlighted.
	/// </summary>
	public virtual void makeBaseFullSelected()
	{
		((baseManager)objectTapped.GetComponent(typeof(baseManager))).isDoubleSelected = true;
		((baseManager)objectTapped.GetComponent(typeof(baseManager))).getTotalSelectedUnits();
		sceneGraph.highlightNeighbours(objectTapped);
		selectedBase = objectTapped;
		selectionLevel = 2;
	}

	/// <summary>
	/// Works like makeBaseFullSelected, but sets the half-selected flag and level 1.
	/// </summary>
	public virtual void makeBaseHalfSelected()
	{
		((baseManager)objectTapped.GetComponent(typeof(baseManager))).isHalfSelected = true;
		((baseManager)objectTapped.GetComponent(typeof(baseManager))).getTotalSelectedUnits();
		sceneGraph.highlightNeighbours(objectTapped);
		selectedBase = objectTapped;
		selectionLevel = 1;
	}

	public virtual void deactiveSelection()
	{
		// All three flags are reset on every base from Awake, not just the selected one.
		for (int i = 0; i < baseObjects.Length; i++)
		{
			((baseManager)baseObjects[i].GetComponent(typeof(baseManager))).isHalfSelected = false;
			((baseManager)baseObjects[i].GetComponent(typeof(baseManager))).isDoubleSelected = false;
			((baseManager)baseObjects[i].GetComponent(typeof(baseManager))).isHighlighted = false;
		}
		selectedBase = null;
		selectionLevel = 0;
		// The circle is moved to a fixed point rather than hidden.
		selectionCircle.transform.position = new Vector3(-12f, 0.19f, 10f);
		selectionCircleTarget = null;
		print("Deselected all bases !");
	}

	public virtual void playSFX(AudioClip _sfx)
	{
		// The clip is assigned on every call, but Play is called only when the source is idle.
		GetComponent<AudioSource>().clip = _sfx;
		if (!GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().Play();
		}
	}

	public virtual IEnumerator reactiveTap()
	{
		yield return new WaitForSeconds(0.1f);
		tapEnabled = true;
	}
}
