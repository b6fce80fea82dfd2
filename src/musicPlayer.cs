/*
 * Enables this object's AudioSource only in the menu, campaign and level selection scenes while
 * the static flag is true, and disables it everywhere else.
 */
using UnityEngine;

[System.Serializable]
public class musicPlayer : MonoBehaviour {

	[System.NonSerialized]
	public static bool globalSoundPlayFlag;

	public void Awake(){
		// Each new instance turns the flag back on.
		globalSoundPlayFlag = true;
	}

	// Update is called once per frame
	public void Update () {
		if(Application.loadedLevelName == "campaignSelection" || Application.loadedLevelName == "levelSelection" || Application.loadedLevelName == "menu"){
			if(globalSoundPlayFlag){
				(GetComponent("AudioSource") as AudioSource).enabled = true;
			}else{
				(GetComponent("AudioSource") as AudioSource).enabled = false;
			}
		}else{
			(GetComponent("AudioSource") as AudioSource).enabled = false;
		}
	}
	
}
