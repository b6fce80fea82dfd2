/*
 * Spawns a cloud effect at random intervals from one of two off-screen sides. Start decides once
 * whether clouds appear at all, and Update launches each spawn while canCreateCloud is set.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FXCreator : MonoBehaviour
{
	public GameObject[] cloudFX;
	
	private float cloudFxCreationChance = 0.3f;
	private bool canCreateCloud;
	private float cloudCreationDelay;

	public virtual IEnumerator  Start()
	{
		// A roll of 0.3 or less leaves canCreateCloud false, so no cloud ever appears. Otherwise
		// the first cloud comes after 5–19 s.
		if (!(Random.value <= this.cloudFxCreationChance))
		{
			canCreateCloud = false;
			yield return new WaitForSeconds(Random.Range(5, 20));
			// The integer Range excludes its maximum, giving 30–59, so later gaps last 36–70.8 s.
			this.cloudCreationDelay = Random.Range(30, 60);
			canCreateCloud = true;
		}
	}
	
	public virtual void Update()
	{
		if (canCreateCloud)
		{
			StartCoroutine_Auto( createCloudFX() );
		}
	}
	
	public virtual IEnumerator createCloudFX()
	{
		this.canCreateCloud = false;
		
		Vector3 _creationPos = default(Vector3);
		
		if (!(Random.value <= 0.5f))
		{
			_creationPos = new Vector3(15, 0.6f, -3.5f);
		}
		else
		{
			_creationPos = new Vector3(-15, 0.6f, -3);
		}
		
		GameObject  _tmpCloud = (GameObject)Instantiate(cloudFX[0], _creationPos, Quaternion.Euler(0, 180, 0));
		_tmpCloud.name = "CloudFX";
		yield return new WaitForSeconds(this.cloudCreationDelay * 1.2f); 
		canCreateCloud = true; 
	}
}
