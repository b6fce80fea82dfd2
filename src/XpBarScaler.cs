/*
 * Places and stretches an experience bar and its arrow along local Z from the stored
 * userExperience value, reading it at start and again half a second after the game reports it has
 * finished.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class xpBarScaler : MonoBehaviour {

	// xp reading helper
	public float xp;
	public GameObject arrowObject;
	// helper
	private bool fetchPrefs;


	// Use this for initialization
	public void Start () {
		// PlayerPrefs.GetInt returns 0 when the key is absent, which gives a zero-length bar.
		xp = PlayerPrefs.GetInt("userExperience");
	}

	// Update is called once per frame
	public void Update () {
		if (GameObject.Find("___SceneGraph") && gameManager.GameIsFinished && !fetchPrefs) {
			StartCoroutine(delayedFetch());
		}
		// Each value is capped after it is set: xp 25000 gives position 1.08 (capped to 0), scale
		// 12.5 (capped to 10) and arrow 5.9 (capped to 3.9); xp 10000 gives -2.15, 5 and -0.22.
		transform.localPosition = new Vector3 (
			transform.localPosition.x,
			transform.localPosition.y,
			xp/4650 - 4.3f
		);
		transform.localScale = new Vector3(
			transform.localScale.x,
			transform.localScale.y,
			(xp / 2000)
		);
		arrowObject.transform.localPosition = new Vector3 (
			arrowObject.transform.localPosition.x,
			arrowObject.transform.localPosition.y,
			(xp)/2450 - 4.3f
		);


		if (transform.localPosition.z > 0) {
			transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y , 0);
		}
		if (transform.localScale.z > 10) {
			transform.localScale = new Vector3 (transform.localScale.x, transform.localScale.y, 10);
		}
		if (arrowObject.transform.localPosition.z > 3.9f) {
			arrowObject.transform.localPosition = new Vector3 (arrowObject.transform.localPosition.x, arrowObject.transform.localPosition.y , 3.9f);
		}
	}

	// delayed fetch
	public IEnumerator delayedFetch() {
		// fetchPrefs is set only after this wait, so Update may start this coroutine on several
		// frames before the first one completes.
		yield return new WaitForSeconds(0.5f);
		fetchPrefs =true;
		xp = PlayerPrefs.GetInt("userExperience");
	}

}
