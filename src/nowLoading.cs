using UnityEngine;

[System.Serializable]
public class nowLoading : MonoBehaviour {

	[System.NonSerialized]
	public static bool canFade;

	public void Awake(){
		// A static outlives its scene, so the fade of the load that led here is cleared, and the
		// overlay starts clear.
		canFade = false;
		Color _color = GetComponent<Renderer>().material.color;
		_color.a = 0;
		GetComponent<Renderer>().material.color = _color;
	}

	// Update is called once per frame
	public void Update () {
		// Full alpha after about half a second, the wait before a menu loads the next level.
		if(canFade){
			Color _color = GetComponent<Renderer>().material.color;
			_color.a += Time.deltaTime * 2;
			if(_color.a > 1){
				_color.a = 1;
			}
			GetComponent<Renderer>().material.color = _color;
		}
	}
}
