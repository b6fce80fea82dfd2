/*
 * Holds a route's endpoint node IDs and its waypoints, and draws the route in the editor as joined
 * segments, red in reverse mode and green otherwise.
 */
using UnityEngine;

[System.Serializable]
public class pathManager : MonoBehaviour {

	public int fromNodeID;
	public int toNodeID;
	public Transform[] waypoints;
	public bool reverseMode;

	public void OnDrawGizmos(){
		if(waypoints != null){
			if(reverseMode){
				Gizmos.color = Color.red;
			}else{
				Gizmos.color = Color.green;
			}
			for(int i = 0; i < waypoints.Length; i++){
				Vector3 pos = waypoints[i].position;
				if(i > 0){
					Vector3 prev = waypoints[i-1].position;
					Gizmos.DrawLine(prev,pos);
				}
			}
		}
	}
}
