/*
 * Sweeps a scan line toward negative z at 0.95 units per second, wrapping it from below -7.5 back
 * to 7.5.
 */
using UnityEngine;

[System.Serializable]
public class ScanLineMover : MonoBehaviour {

	// Update is called once per frame
	public virtual void Update () {
		moveScanLine();
	}
	
	public virtual void moveScanLine(){
		float newZ = transform.position.z - 0.95f * Time.deltaTime;
		Vector3 pos = transform.position;
		pos.z = newZ;
		transform.position = pos;
		if(transform.position.z < -7.5f){
			Vector3 resetPos = transform.position;
			// Any overshoot past -7.5 is dropped rather than carried over.
			resetPos.z = 7.5f;
			transform.position = resetPos;
		}
	}
	
}
