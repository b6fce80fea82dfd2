using UnityEngine;
using System.Collections;

[System.Serializable]
public class waveCircleManager : MonoBehaviour {

	internal GameObject target;
	bool runUpdate;

	// Use this for initialization
	public IEnumerator Start () {
		runUpdate = false;
		// The three-second grace period keeps the circle alive before a target is assigned.
		yield return new WaitForSeconds(3);
		runUpdate = true;
	}
	
	// Update is called once per frame
	public void Update () {
		if(runUpdate && !target){
			Destroy(gameObject);
		}
	}
	
}
