using UnityEngine;
using System.Collections;

public partial class winPlane : MonoBehaviour {

	public void Start () {
		// The results wait hidden and armed; isActiveToSlideIn is a static, so the end of the last
		// match is cleared here.
		isActiveToSlideIn = false;
		slideFlag = true;
		saveFlag = gameManager.isCampaign;
		goldBadge.SetActive(false);
		activateAllChildrens(holder, false);
	}

	// show and save the results
	public IEnumerator animateWinPlane (int _save) {
		// Runs once a match, so the debug key cannot save the same results twice.
		if (!slideFlag) {
			yield break;
		}
		slideFlag = false;
		bool _goldTime = false;
		experienceGained = gameManager.unitDestroyed + 100 * gameManager.baseCaptured;
		moneyCollected = 10 * gameManager.baseCaptured;
		winLoseText.GetComponent<TextMesh>().text = gameManager.winOrLose;
		unitDestroyedText.GetComponent<TextMesh>().text = gameManager.unitDestroyed.ToString();
		unitLostText.GetComponent<TextMesh>().text = gameManager.unitLost.ToString();
		baseConqueredText.GetComponent<TextMesh>().text = gameManager.baseCaptured.ToString();
		baseLostText.GetComponent<TextMesh>().text = gameManager.baseLost.ToString();
		successfullRetreatText.GetComponent<TextMesh>().text = gameManager.successfullRetreat.ToString();
		experienceGainedText.GetComponent<TextMesh>().text = experienceGained.ToString();
		moneyCollectedText.GetComponent<TextMesh>().text = moneyCollected.ToString();
		// Rounded up to whole seconds, as the game clock shows it.
		int _duration = Mathf.CeilToInt(gameManager.gameFinishTime);
		battleDuration.GetComponent<TextMesh>().text = string.Format("{0:00} : {1:00}", _duration / 60, _duration % 60);
		if (_save == 1) {
			PlayerPrefs.SetInt("userExperience", PlayerPrefs.GetInt("userExperience") + experienceGained);
			rankManager.updateRankState(PlayerPrefs.GetInt("userExperience"));
			// Campaign levels are named like "campaign_One_level_03": level 3 of campaign 1.
			if (gameManager.winOrLose == "WIN" && Application.loadedLevelName.StartsWith("campaign_")) {
				int _level = convertToInt(Application.loadedLevelName);
				string _recordKey = "userRecord_Level_" + _level + "_Campaign_1";
				// A stored time of 1 or less is no record.
				if (PlayerPrefs.GetFloat(_recordKey) <= 1 || gameManager.gameFinishTime < PlayerPrefs.GetFloat(_recordKey)) {
					PlayerPrefs.SetFloat(_recordKey, gameManager.gameFinishTime);
				}
				if (PlayerPrefs.GetInt("playerLevelForCampaign_1") < _level + 1) {
					PlayerPrefs.SetInt("playerLevelForCampaign_1", _level + 1);
				}
				_goldTime = gameManager.gameFinishTime <= PlayerPrefs.GetInt("tmpLevelGoldTime");
			}
		}
		experienceIntText.GetComponent<TextMesh>().text = PlayerPrefs.GetInt("userExperience").ToString();
		currentRankText.GetComponent<TextMesh>().text = PlayerPrefs.GetString("currentRank");
		rankIcon.GetComponent<Renderer>().material.mainTexture = rankTextures[PlayerPrefs.GetInt("rankIndex")];
		activateAllChildrens(holder, true);
		goldBadge.SetActive(false);
		nextButton.SetActive(gameManager.winOrLose == "WIN");
		reloadButton.SetActive(true);
		// Slides the holder into view over about a second.
		Vector3 _start = holder.transform.localPosition;
		float t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime;
			holder.transform.localPosition = new Vector3(_start.x, _start.y, Mathf.SmoothStep(_start.z, 0, t));
			yield return null;
		}
		if (_goldTime) {
			StartCoroutine(animateGoldBadge(goldBadge.transform.localPosition, 150f, goldBadge.transform.localScale * 4));
		}
	}

}
