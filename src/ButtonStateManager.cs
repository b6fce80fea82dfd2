/*
 * Configures one level-select button as locked or unlocked, and lights its medal when the stored
 * best time beats the level's gold time. Awake first shows the medal with the off material. Start
 * then calls checkLevelState with this button's buttonIndex. For an unlocked level, the record is
 * read from PlayerPrefs under a key built from the level index and the campaignID of the scene
 * object named "EpisodeSelectionManager". Earning the medal also saves a gold-badge flag under a
 * matching key.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonStateManager : MonoBehaviour
{
    private bool useLockSystem = true;

    public int levelGoldTime;

    public string levelName;

    public int buttonIndex;

    public GameObject buttonTextObject;

    public GameObject buttonTapObject;

    public GameObject lockOverlay;

    public GameObject medalTrophy;

    public Material medalOnMat;

    public Material medalOffMat;

    private float userTimeRecord;

    public virtual void Awake()
    {
        medalTrophy.GetComponent<Renderer>().enabled = true;
        medalTrophy.GetComponent<Renderer>().material = medalOffMat;
    }

    public virtual void Start()
    {
        checkLevelState(buttonIndex);
    }

    public virtual void checkLevelState(int _btnIndex)
    {
        // A level is open when its index is at or below the static playerAdvancedLevel, or when
        // useLockSystem is false, which nothing here ever sets.
        if (EpisodeSelectionManager.playerAdvancedLevel >= _btnIndex || !useLockSystem)
        {
            buttonTextObject.GetComponent<Renderer>().enabled = true;
            buttonTapObject.GetComponent<Collider>().enabled = true;
            lockOverlay.GetComponent<Renderer>().enabled = false;
            lockOverlay.GetComponent<Collider>().enabled = false;
            GameObject gameObject = GameObject.Find("EpisodeSelectionManager");
            // For example, index 3 in campaign 2 reads "userRecord_Level_3_Campaign_2". A missing
            // key reads as 0.
            userTimeRecord = PlayerPrefs.GetFloat("userRecord_Level_" + _btnIndex + "_Campaign_" +
                ((EpisodeSelectionManager)gameObject.GetComponent(typeof(EpisodeSelectionManager))).campaignID);
            // The lower bound of 1 keeps an unplayed level, with a record of 0, from counting as
            // gold. For example, a record of 42.5 against a gold time of 45 passes.
            if (userTimeRecord <= levelGoldTime && userTimeRecord > 1)
            {
                medalTrophy.GetComponent<Renderer>().material = medalOnMat;
                PlayerPrefs.SetInt("haveGoldBadgeForCampaign_" +
                    ((EpisodeSelectionManager)gameObject.GetComponent(typeof(EpisodeSelectionManager))).campaignID +
                    "_Level_" + _btnIndex, 1);
            }
        }
        else
        {
            buttonTapObject.GetComponent<Collider>().enabled = false;
            lockOverlay.GetComponent<Renderer>().enabled = true;
            lockOverlay.GetComponent<Collider>().enabled = true;
            medalTrophy.GetComponent<Renderer>().material = medalOffMat;
        }
    }
}
