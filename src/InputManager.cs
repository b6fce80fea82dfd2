/*
 * Reports whether the first touch just ended, or the left mouse button was released, over a
 * collider whose object has the given name. The ray, hit and hit object stay in static fields for
 * callers, and masterObjectTapped updates on any hit, even when the name does not match.
 */
using UnityEngine;


[System.Serializable]
public class InputManager : MonoBehaviour
{
	[System.NonSerialized]
	public static RaycastHit masterHitInfo;
	[System.NonSerialized]
	public static Ray masterRay;
	[System.NonSerialized]
	public static GameObject masterObjectTapped;
	
	public static bool GetInput(string _targetName)
	{
		if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended)
		{
			masterRay = Camera.main.ScreenPointToRay(Input.touches[0].position);
		}
		else
		{
			if (Input.GetMouseButtonUp(0))
			{
				masterRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			}
			else
			{
				return false;
			}
		}
		
		if (Physics.Raycast(InputManager.masterRay, out InputManager.masterHitInfo))
		{
			InputManager.masterObjectTapped = masterHitInfo.transform.gameObject;
			
			if (masterObjectTapped.name == _targetName)
			{
				return true;
			}
		}
		
		return false;
	}
}
