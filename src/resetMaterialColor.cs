using UnityEngine;

[System.Serializable]
public class resetMaterialColor : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		// Resets to opaque white so the material shows its texture untinted at start.
		GetComponent<Renderer>().material.color = Color.white;
	}
}
