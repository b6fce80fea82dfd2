/*
 * Drifts a cloud toward the opposite side of the scene at a random speed, destroying it once it
 * passes x ±25.
 */
using UnityEngine;

[System.Serializable]
public class CloudMover : MonoBehaviour {

	float speed;

	float dir;

	public void Awake(){
		// Integer overload, so the speed is a whole number from 2 to 11, with the upper bound
		// excluded.
		speed = Random.Range(2,12);
		
		if(transform.position.x >= 0){
			dir = -1;
		}
		else{
			dir = 1;
		}
	}

	// Update is called once per frame
	public void Update () {
		transform.position = transform.position + new Vector3(0.1f*dir,0f,0.035f) * Time.deltaTime * speed;
		if(transform.position.x > 25 || transform.position.x < -25){
			Destroy(gameObject);
		}
	}
}
