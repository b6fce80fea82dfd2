/*
 * Plays the siren clip once at start, pulses the material's alpha, and destroys the object after
 * 7.5 seconds.
 */
using UnityEngine;

[System.Serializable]
public class sirenPlaneManager : MonoBehaviour {

	public AudioClip sirenSfx;

	// Use this for initialization
	public void Start () {
		playSfx(sirenSfx);
		Destroy(gameObject, 7.5f);
	}
	
	// Update is called once per frame
	public void Update () {
		// Alpha climbs from 0 to 0.4 and back every 1.04 seconds.
		var alpha = Mathf.PingPong(Time.time / 1.3f, 0.4f);
		var tempColor = GetComponent<Renderer>().material.color;
		tempColor.a = alpha;
		GetComponent<Renderer>().material.color = tempColor;
	}
	
	public virtual void playSfx(AudioClip _sfx){
		GetComponent<AudioSource>().PlayOneShot(_sfx);
	}
	
}
