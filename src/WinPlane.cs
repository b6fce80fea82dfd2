/*
 * Runs a results panel: each frame, Update slides it in through animateWinPlane while the static
 * isActiveToSlideIn and slideFlag are both set, sweeps the scan line while the panel is active,
 * and starts tapManager until a tap has been handled. tapManager casts a ray from the finished
 * touch or mouse click and, for three named button objects, squashes the button, plays a sound and
 * loads a scene after a short delay. loadTapFlag is the shared gate between the two: once a button
 * sets it, Update stops starting tapManager. animateGoldBadge spins and shrinks a badge into place
 * and fires a one-time effect.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text.RegularExpressions;

[System.Serializable]
public partial class winPlane : MonoBehaviour {

	public AudioClip tapOpen;
	public bool loadTapFlag;
	public GameObject scanLine;
	public GameObject holder;
	public GameObject xpBar;

	// text management
	public GameObject winLoseText;
	public GameObject unitDestroyedText;
	public GameObject unitLostText;
	public GameObject baseConqueredText;
	public GameObject baseLostText;
	public GameObject successfullRetreatText;
	public GameObject moneyCollectedText;
	public GameObject experienceGainedText;
	public GameObject goldBadge;
	public GameObject battleDuration;
	public GameObject currentRankText;
	public GameObject experienceIntText;
	public GameObject rankIcon;
	public GameObject nextButton;
	public GameObject reloadButton;

	private int experienceGained;
	private int moneyCollected;

	// texture management
	public Texture2D[] rankTextures;

	// gameFlow handling
	private bool slideFlag;
	/// <summary>
	/// Static, so one flag is shared by every winPlane and can be raised from other code without a
	/// reference to this object.
	/// </summary>
	[System.NonSerialized]
	public static bool isActiveToSlideIn;
	private bool saveFlag;

	// tapInfo
	private RaycastHit hitInfo;
	private Ray ray;
	private GameObject objectHit;

	// campaign to tel
	private string campaignMenuToLoad = "levelSelection";

	// particle management
	private bool animateOnce;
	public GameObject particleFx;
	public AudioClip boomFx;

	public void Update () {
		// player wins!
		if (isActiveToSlideIn && slideFlag) {
			if (saveFlag) {
				StartCoroutine(animateWinPlane(1));
			}
			else {
				StartCoroutine(animateWinPlane(0));
			}
		}
		// Starts a new tapManager every frame until a button sets loadTapFlag; on frames without a
		// finished tap the coroutine exits at once.
		if (!loadTapFlag) {
			StartCoroutine(tapManager());
		}
		// scanline
		if (isActiveToSlideIn) {
			moveScanLine();
		}
		// debug
		if (Input.GetKeyDown(KeyCode.W)) {
			StartCoroutine(animateWinPlane(1));
		}
	}

	/// <summary>
	/// Only the first touch counts, and only in the frame it ends; a mouse release is used when no
	/// touch ended, and with neither the coroutine stops before raycasting.
	/// </summary>
	public IEnumerator tapManager() {
		// gather touch info
		if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended) {
			ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
		}
		// mouse input is fallback
		else if (Input.GetMouseButtonUp(0)) {
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		}
		else {
			yield break;
		}
		if (Physics.Raycast (ray, out hitInfo)) {
			GameObject objectHit = hitInfo.transform.gameObject;
			switch (objectHit.name) {
			// Both __nextLevel and __backToMenu load campaignMenuToLoad, which defaults to
			// levelSelection; only __reloadLevel reloads the current scene by its name.
			case "__nextLevel":
				// Set before the 1.5 second wait so that later frames start no second tapManager
				// while this one waits for the fade and sound.
				loadTapFlag = true;
				// Squashes the tapped button almost flat on its Y axis.
				objectHit.transform.localScale = new Vector3(3.75f, 0.001f, 1.55f);
				nowLoading.canFade = true;
				playSfx(tapOpen);
				yield return new WaitForSeconds (1.5f);
				Application.LoadLevel(campaignMenuToLoad);
				break;
			case "__reloadLevel":
				loadTapFlag = true;
				objectHit.transform.localScale = new Vector3(3.75f, 0.001f, 1.55f);
				nowLoading.canFade = true;
				playSfx(tapOpen);
				yield return new WaitForSeconds (1.5f);
				Application.LoadLevel(Application.loadedLevelName);
				break;
			case "__backToMenu":
				loadTapFlag = true;
				objectHit.transform.localScale = new Vector3(3.75f, 0.001f, 1.55f);
				nowLoading.canFade = true;
				playSfx(tapOpen);
				yield return new WaitForSeconds (1.5f);
				Application.LoadLevel(campaignMenuToLoad);
				break;
			}
		}
	}

	// play sfx
	public void playSfx(AudioClip _sfx) {
		// The clip is always assigned, but Play only starts when the source is idle, so a sound
		// already playing is not restarted.
		GetComponent<AudioSource>().clip = _sfx;
		if (!GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().Play();
		}
	}

	// move scanline
	public virtual void moveScanLine() {
		// Moves 0.15 units per second along local Z; past 0.7 it wraps to -0.7, so one sweep of
		// 1.4 units takes about 9.3 seconds.
		scanLine.transform.localPosition = new Vector3 (scanLine.transform.localPosition.x, scanLine.transform.localPosition.y, scanLine.transform.localPosition.z  + 0.15f * Time.deltaTime);
		if (scanLine.transform.localPosition.z > 0.7f) {
			scanLine.transform.localPosition = new Vector3 (scanLine.transform.localPosition.x, scanLine.transform.localPosition.y, -0.7f);
		}
	}

	// activate childNode
	public void activateAllChildrens(GameObject _Parent, bool _Status) {
		// includeInactive is true so hidden children are found; the result also holds _Parent's
		// own Transform, so the parent is switched as well.
		Component[] targets = _Parent.GetComponentsInChildren(typeof(Transform), true);
		foreach(Transform child in targets) {
			child.gameObject.SetActive(_Status);
		}
	}

	// convert string
	public int convertToInt(string stringContainingNumber) {
		// Every non-digit is dropped, so "Rank 12" gives 12 and "-5" gives 5; a string with no
		// digits gives 1, and digits beyond the Int32 range make Convert.ToInt32 throw an
		// OverflowException.
		string numericOnlyString = Regex.Replace(stringContainingNumber , "[^0-9]", String.Empty);
		if (String.IsNullOrEmpty(numericOnlyString))
			numericOnlyString = "1";
		return Convert.ToInt32(numericOnlyString);
	}

	// clapp badge
	public IEnumerator animateGoldBadge (Vector3 _pos , float _rot , Vector3 _scale) {
		goldBadge.SetActive(true);
		float t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime * 1.25f;
			float scaleX = Mathf.SmoothStep(_scale.x, 0.2f, t);
			goldBadge.transform.localScale = new Vector3 (scaleX, goldBadge.transform.localScale.y , goldBadge.transform.localScale.z);
			float scaleZ = Mathf.SmoothStep(_scale.z, 0.4f, t);
			goldBadge.transform.localScale = new Vector3 (goldBadge.transform.localScale.x, goldBadge.transform.localScale.y , scaleZ);
			float angleY = Mathf.SmoothStep(150f, 0, t);
			Quaternion badgeRotation = goldBadge.transform.localRotation;
			Vector3 badgeEuler = badgeRotation.eulerAngles;
			badgeEuler.y = angleY;
			badgeRotation.eulerAngles = badgeEuler;
			goldBadge.transform.localRotation = badgeRotation;
			// animateOnce limits the boom sound and particle spawn to the first frame on which the
			// eased angle drops to 15 degrees or below.
			if (goldBadge.transform.localRotation.eulerAngles.y <= 15 && !animateOnce) {
				playSfx(boomFx);
				Instantiate (particleFx, goldBadge.transform.position , transform.rotation);
				animateOnce = true;
			}
			yield return null;
		}
	}

}
