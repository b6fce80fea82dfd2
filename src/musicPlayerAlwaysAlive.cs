/*
 * The first Awake clones musicPlayerObject and keeps the clone across scene loads. The static flag
 * makes every later Awake skip, so only one clone is made.
 */
using UnityEngine;

[System.Serializable]
public class musicPlayerAlwaysAlive : MonoBehaviour {

	[System.NonSerialized]
	public static bool initFirstInstance;
	public GameObject musicPlayerObject;

	public void Awake(){
		if(!initFirstInstance){
			initFirstInstance = true;
			GameObject newInstance;

			newInstance = Instantiate(musicPlayerObject, transform.position, transform.rotation) as GameObject;
			newInstance.name = "musicPlayerStatic";
			DontDestroyOnLoad(newInstance);
		}
	}

}
