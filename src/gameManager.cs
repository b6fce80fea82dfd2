using UnityEngine;
using System.Collections;

[System.Serializable]
public class gameManager : MonoBehaviour
{

    [System.NonSerialized]
    public static bool GameIsFinished = false;

    [System.NonSerialized]
    public static string winOrLose;

    [System.NonSerialized]
    public static bool enemyLost = false;

    [System.NonSerialized]
    public static bool outlanderLost = false;

    [System.NonSerialized]
    public static bool isCampaign;

    private bool canMonitor;

    public float checkPeriod = 1f;

    [System.NonSerialized]
    public static UnityScript.Lang.Array totalEnemyBase = new UnityScript.Lang.Array();

    [System.NonSerialized]
    public static UnityScript.Lang.Array totalOutlanderBase = new UnityScript.Lang.Array();

    [System.NonSerialized]
    public static UnityScript.Lang.Array totalPlayerBase = new UnityScript.Lang.Array();


    [System.NonSerialized]
    public static UnityScript.Lang.Array enemyTroopsInMove = new UnityScript.Lang.Array();

    [System.NonSerialized]
    public static UnityScript.Lang.Array outlanderTroopsInMove = new UnityScript.Lang.Array();

    [System.NonSerialized]
    public static UnityScript.Lang.Array playerTroopsInMove = new UnityScript.Lang.Array();


    //all bases in the scene
    private GameObject[] basesInTheScene;

    //monitoring statistics
    [System.NonSerialized]
    public static float gameFinishTime = 0;

    [System.NonSerialized]
    public static int unitLost = 0;

    [System.NonSerialized]
    public static int unitDestroyed = 0;

    [System.NonSerialized]
    public static int baseCaptured = 0;

    [System.NonSerialized]
    public static int baseLost = 0;

    [System.NonSerialized]
    public static int bonusUsed = 0;

    [System.NonSerialized]
    public static int successfullRetreat = 0;

    //game clock variables
    private float _restSeconds;
    private float roundedRestSeconds;
    private float displaySeconds;
    private int displayMinutes;
    private string finalTimeOut;

    public GameObject GUIClockText;

    private bool save = true;
    private float totalGameTimePassed;
    private float lastSaveTime;

    /// <summary>
    /// Statics keep their values across scene loads, so every match flag, counter and list is reset
    /// here.
    /// </summary>
    public virtual void Awake()
    {
        GameIsFinished = false;
        canMonitor = true;
        winOrLose = "LOSE";
        enemyLost = false;
        outlanderLost = false;
        isCampaign = true;

        gameFinishTime = 0;
        unitLost = 0;
        unitDestroyed = 0;
        baseCaptured = 0;
        baseLost = 0;
        bonusUsed = 0;
        successfullRetreat = 0;

        //set arrays to zero
        totalEnemyBase = new UnityScript.Lang.Array(0);
        totalOutlanderBase = new UnityScript.Lang.Array(0);
        totalPlayerBase = new UnityScript.Lang.Array(0);
        enemyTroopsInMove = new UnityScript.Lang.Array(0);
        outlanderTroopsInMove = new UnityScript.Lang.Array(0);
        playerTroopsInMove = new UnityScript.Lang.Array(0);

        //find all bases in the scene to monitor their population in overall
        basesInTheScene = GameObject.FindGameObjectsWithTag("Base");
    }

    public virtual void Update()
    {
        if (GameIsFinished == false)
        {
            //to prevent running monitor status every frame
            if (canMonitor == true)
            {
                canMonitor = false;
                StartCoroutine(activateRecheck());
                monitorGameStatus();
            }//if
        }//if

        runGameClock();
        // A coroutine starts every frame, but the save flag means storage is written at most about
        // once every 10 seconds.
        StartCoroutine(keepTimeTrack());

    }//Update

    //performing the process of game end or continuing
    public virtual void monitorGameStatus()
    {

        //reset array values to recalculate list of bases and troops every second
        totalEnemyBase.Clear();
        totalOutlanderBase.Clear();
        totalPlayerBase.Clear();
        enemyTroopsInMove.Clear();
        outlanderTroopsInMove.Clear();
        playerTroopsInMove.Clear();


        for (var i = 0; i < basesInTheScene.Length; i++)
        {
            if (((baseManager)basesInTheScene[i].GetComponent(typeof(baseManager))).baseAlliance == baseSide.captured)
            {
                totalPlayerBase.Add(basesInTheScene[i]);
            }
            else if (((baseManager)basesInTheScene[i].GetComponent(typeof(baseManager))).baseAlliance == baseSide.enemy)
            {
                totalEnemyBase.Add(basesInTheScene[i]);
            }
            else if (((baseManager)basesInTheScene[i].GetComponent(typeof(baseManager))).baseAlliance == baseSide.outlander)
            {
                totalOutlanderBase.Add(basesInTheScene[i]);
            }
        }//for

        //find all troops moving
        var troopsInScene = GameObject.FindGameObjectsWithTag("Troop");

        //keeping track of all player - enemy - outlander side numbers
        foreach (var _troop in troopsInScene)
        {
            if (((troopMover)_troop.GetComponent(typeof(troopMover))).troopAlliance == troopSide.player)
            {
                playerTroopsInMove.Add(_troop);
            }
            else if (((troopMover)_troop.GetComponent(typeof(troopMover))).troopAlliance == troopSide.enemy)
            {
                enemyTroopsInMove.Add(_troop);
            }
            else if (((troopMover)_troop.GetComponent(typeof(troopMover))).troopAlliance == troopSide.outlander)
            {
                outlanderTroopsInMove.Add(_troop);
            }
        }//for

        //checking if game is over
        if (totalEnemyBase.length < 1 && enemyTroopsInMove.length < 1 && totalOutlanderBase.length < 1 && outlanderTroopsInMove.length < 1)
        {
            //no enemy or outlander bases and troops left: player won the game
            GameIsFinished = true;
            gameFinishTime = Time.timeSinceLevelLoad;
            winOrLose = "WIN";

            //run slide action outcome animation
            //in this game it should be run after base is taped and deselected
            //so i must call it after game is finished
            winPlane.isActiveToSlideIn = true;
        }
        else if (totalPlayerBase.length < 1 && playerTroopsInMove.length < 1)
        {
            GameIsFinished = true;
            gameFinishTime = Time.timeSinceLevelLoad;
            winOrLose = "LOSE";
            //run slide action outcome animation
            //in this game it should be run after base is taped and deselected
            //so i must call it after game is finished
            winPlane.isActiveToSlideIn = true;
        }//else if

        //making sure all enemies and all outlanders are lost in the game
        //enemyLost and outlanderLost controls AI moves in in enemy and outlander AI scripts
        else if (totalEnemyBase.length < 1 && enemyTroopsInMove.length < 1)
        {
            enemyLost = true;
        }//else if
        else if (totalOutlanderBase.length < 1 && outlanderTroopsInMove.length < 1)
        {
            outlanderLost = true;
        }//else if

    }//monitorGameStatus

    public virtual void OnGUI()
    {
    }

    public virtual void runGameClock()
    {
        if (!GameIsFinished)
        {
            _restSeconds = Time.timeSinceLevelLoad;
        }
        else
        {
            _restSeconds = gameFinishTime;
        }

        // Seconds are rounded up, so 61.2 seconds becomes 62 and shows as "01 : 02".
        roundedRestSeconds = Mathf.CeilToInt(_restSeconds);
        displaySeconds = roundedRestSeconds % 60;
        displayMinutes = (int)(roundedRestSeconds / 60);

        //setting final string output to display on 3D geomtery in scene
        finalTimeOut = string.Format("{0:00} : {1:00}", displayMinutes, displaySeconds);

        ((TextMesh)GUIClockText.GetComponent(typeof(TextMesh))).text = finalTimeOut;
    }

    public virtual IEnumerator activateRecheck()
    {
        yield return new WaitForSeconds(checkPeriod);
        canMonitor = true;
    }

    public virtual IEnumerator keepTimeTrack()
    {
        totalGameTimePassed = Time.timeSinceLevelLoad;
        if (save == true)
        {
            save = false;
            //save function store data on storage
            PlayerPrefs.SetFloat("totalGameplayTime", (totalGameTimePassed - lastSaveTime) + PlayerPrefs.GetFloat("totalGameplayTime"));
            lastSaveTime = Time.timeSinceLevelLoad;

            yield return new WaitForSeconds(10);
            save = true;
        }

    }

}
