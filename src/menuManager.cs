/*
 * Runs the main menu. On a tap or left-click release it raycasts from the main camera, and a hit
 * on a named menu button starts loadLevel, which plays the tap sound, flattens the button, sets
 * the loading fade flag and loads the scene half a second later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class menuManager : MonoBehaviour {

	public AudioClip menuTapSfx;
	private GameObject objectTapped;
	private RaycastHit hitInfo;
	private Ray ray;

	public void Awake(){
		// Time scale and listener volume are global and persist across scene loads, so both are
		// reset here.
		Time.timeScale = 1;
		AudioListener.volume = 1;
		objectTapped = null;
		PlayerPrefs.SetInt("soundEnabled", 1);
	}
	
	// Use this for initialization
	public void Start () {
		// The value -1 matches SleepTimeout.NeverSleep, which keeps the screen awake.
		Screen.sleepTimeout = (-1);
	}
	
	// Update is called once per frame
	public void Update () {
		inputManager();
	}
	
	public virtual void inputManager(){
		// A touch takes priority over the mouse, and frames with neither kind of release return
		// early.
		if(Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended){
			ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
		}else if(Input.GetMouseButtonUp(0)){
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		}else{
			return;
		}
		if(Physics.Raycast(ray, out hitInfo)){
			objectTapped = hitInfo.transform.gameObject;
			switch(objectTapped.name){
				case "MenuButton_01":
					StartCoroutine(loadLevel("campaignSelection"));
				break;
				case "MenuButton_02":
					StartCoroutine(loadLevel("skirmish-01"));
				break;
				case "MenuButton_03":
					StartCoroutine(loadLevel("endless-01"));
				break;
			}
		}
	}
	
	public virtual IEnumerator loadLevel(string _level){
		playSfx(menuTapSfx);
		// Uses the object that inputManager stored just before this coroutine started, squashing
		// its y scale as pressed feedback.
		objectTapped.transform.localScale = new Vector3(6.8f, 0.001f, 2.2f);
		nowLoading.canFade = true;
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel(_level);
	}

	public virtual void playSfx(AudioClip _sfx){
		GetComponent<AudioSource>().clip = _sfx;
		if(!GetComponent<AudioSource>().isPlaying){
			GetComponent<AudioSource>().Play();
		}
	}

}
