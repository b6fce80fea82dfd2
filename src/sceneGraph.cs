/*
 * Keeps a static array of objects tagged Base, filled in Awake, and answers graph queries through
 * each base's baseManager: nodeID lookup, highlighting reachable neighbours, and checking whether
 * a sender lists a receiver. The static helpers rely on Awake having run first.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class sceneGraph : MonoBehaviour {

	[System.NonSerialized]
	public static GameObject[] basesInTheScene;

	// Use this for initialization
	public void Awake () {
		basesInTheScene = GameObject.FindGameObjectsWithTag("Base");
	}
	
	public virtual IEnumerator Start () {
		yield return new WaitForSeconds(1);
	}
	
	public virtual void debugBases(){
		foreach(GameObject item in basesInTheScene){
			print(item.name);
		}
	}
	
	public static void highlightNeighbours(GameObject _selectedBase){
		for(int i = 0; i < (_selectedBase.GetComponent("baseManager") as baseManager).nodesInReach.Length; i++){
			(findObjectFromNodeID((_selectedBase.GetComponent("baseManager") as baseManager).nodesInReach[i]).GetComponent("baseManager") as baseManager).isHighlighted = true;
		}
	}
	
	public static GameObject findObjectFromNodeID(int _nodeID){
		GameObject result = null;
		for(int i = 0; i < basesInTheScene.Length; i++){
			// There is no break, so with duplicate nodeIDs the last match wins, and with no match
			// the result stays null.
			if((basesInTheScene[i].GetComponent("baseManager") as baseManager).nodeID == _nodeID){
				result = basesInTheScene[i];
			}
		}
		return result;
	}
	
	public static bool checkPathBetweenBases(GameObject _recieverBase, GameObject _senderBase){
		int senderNodeID = (_senderBase.GetComponent("baseManager") as baseManager).nodeID;
		int recieverNodeID = (_recieverBase.GetComponent("baseManager") as baseManager).nodeID;
		int[] senderNodesInReach = (_senderBase.GetComponent("baseManager") as baseManager).nodesInReach;
		int doesPathExist = 0;
		for(int i = 0; i < senderNodesInReach.Length; i++){
			// Reach is one-way because only the sender's list is checked, so a path from A to B
			// says nothing about a path from B to A.
			if(senderNodesInReach[i] == recieverNodeID){
				doesPathExist += 1;
			}
		}
		return doesPathExist != 0;
	}

}
