/*
 * Runs a mission-selection screen. Tapping a level button moves a pulsing frame onto it and shows
 * the level's name, gold time and stored best time. Tapping the start button saves the chosen
 * level's data to PlayerPrefs and loads its scene. Awake sets up the labels and campaign progress,
 * and Start unlocks taps after 1.2 s. Every frame, Update runs the tap handler, recolours the
 * frame and starts the throttled play-time saver. selectedLevel, selectedLevelString and
 * tmpLevelGoldTime carry the last selection from the button branch to the start-button branch.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EpisodeSelectionManager : MonoBehaviour
{
	public int campaignID;
	
	public GameObject selectionFrame;
	public GameObject missionName;
	public GameObject missionYourTimeText;
	public GameObject missionGoldTimeText;
	
	public AudioClip clickOpen;
	public AudioClip clickStart;
	public AudioClip clickLock;
	
	// Level and Gold Time vars
	
	[System.NonSerialized]
	public static int playerAdvancedLevel;
	private int selectedLevel;
	private string selectedLevelString;
	private int tmpLevelGoldTime;
	
	/// <summary>
	/// Starts true so taps are ignored until Start's 1.2 s wait has passed.
	/// </summary>
	private bool tmpDisableTap = true;
	
	private GameObject objectHit;
	private RaycastHit hitInfo; 
	private Ray ray;
	
	private float userRecord;
	private string fetchString;
	
	/// <summary>
	/// Gate for keepTimeTrack: it stays false while a save waits out its 5 s pause, so only one
	/// save runs at a time even though Update starts the coroutine every frame.
	/// </summary>
	private bool save = true;
	
	private float totalGameTimePassed;
	private float lastSaveTime;
	private float previousSavedTime;
	
	
	
	//  Called at level's start, ready to accept inputs\\
	public virtual void Awake()
	{	
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Time.timeScale = 1.0f;
		AudioListener.volume = 1.0f;
		
		
		// Loads campaign 1 progress into playerAdvancedLevel; level 1 stays selected until a
		// button is tapped, so the start button can load it directly.
		initCampaign(1);
		selectedLevel = 1;
		selectedLevelString = "01";
		
		( missionName.GetComponent(typeof(TextMesh))  as TextMesh).text = "Select a Mission";
		( missionGoldTimeText.GetComponent(typeof(TextMesh))  as TextMesh).text = "Gold Time: ---";
		( missionYourTimeText.GetComponent(typeof(TextMesh))  as TextMesh).text = "Your Time: ---";
		// Default gold time until a button is picked; formatTime would show 1200 as 20' : 00''.
		tmpLevelGoldTime = 1200;
	}
	
	/// <summary>
	/// Builds a minutes-and-seconds label: 65 gives seconds 5, padded to "05", and minutes 1, so
	/// the result is _initString followed by 1' : 05''. Values of 1 or less, such as the 0
	/// PlayerPrefs returns for a level with no record, give "---" instead.
	/// </summary>
	public virtual string formatTime( int _time,   string _initString)
	{
		string _result = null;
		
		float _levelTime = Mathf.CeilToInt(_time);
		float _seconds = 0;
		string _secondsString = null;
		int _minutes = 0;
		
		
		_seconds = Mathf.FloorToInt(_levelTime % 60);
		
		if (_seconds >= 10)
		{
			_secondsString = _seconds.ToString();
		}
		else 
		{
			_secondsString = ("0" + _seconds.ToString() );
		}
		
		
		// Minutes wrap at 60, so 3700 seconds shows as 1' : 40''.
		_minutes = Mathf.FloorToInt(_levelTime / 60 % 60);
		
		if (_time > 1)
		{
			_result = string.Format("{0:00} : {1:00}", _minutes + "'", _secondsString + "''"); 
		}
		else
		{
			_result = "---"; 
		}
		
		return _initString + _result;
	}
	
	/// <summary>
	/// Pads single-digit numbers with a leading zero, so 7 becomes "07" and 12 stays "12", the same
	/// form the button and scene names use.
	/// </summary>
	public virtual string convertLevelIntNumberToFormattedString( int _levelIntNumber)
	{
		string _levelFormattedString = string.Empty;
		
		if (_levelIntNumber < 10)
		{
			_levelFormattedString = "0" + _levelIntNumber;
		}
		else
		{
			_levelFormattedString = _levelIntNumber.ToString();
		}
		
		return _levelFormattedString;
	}

	// Campaign Manipulation

	public virtual void initCampaign( int _campaignID)
	{
		// On first run the campaign's unlocked level is stored as 1, and later runs keep the saved
		// value. Either way it is read back into the static playerAdvancedLevel.
		if (!PlayerPrefs.HasKey("playerLevelForCampaign_" + _campaignID))
		{
			PlayerPrefs.SetInt("playerLevelForCampaign_" + _campaignID, 1);
			print("First run initiated successfully");
		}
		else
		{
			print("Continue old game...");
		}
		
		playerAdvancedLevel = PlayerPrefs.GetInt("playerLevelForCampaign_" + _campaignID);
		print("Player Advanced Level is: " + playerAdvancedLevel);
	}
	
	public virtual IEnumerator  Start()
	{
		yield return new WaitForSeconds(1.2f);
		tmpDisableTap = false;
	}
	
	public virtual void Update()
	{
		// All three run every frame. touchManager returns at once unless a tap was released, and
		// keepTimeTrack does nothing while its save flag is down.
		StartCoroutine_Auto( touchManager() );
		animateFrame();
		StartCoroutine_Auto( keepTimeTrack() );
	}
	
	public virtual IEnumerator  touchManager()
	{	
		if (tmpDisableTap) yield break;
		// Check touch/mouse inputs
		if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended) 
		{
			ray = Camera.main.ScreenPointToRay(Input.touches[0].position); 
		}
		else if (Input.GetMouseButtonUp(0))
		{
			ray = Camera.main.ScreenPointToRay(Input.mousePosition); 
		}
		else
		{
			yield break;
		}
		
		// Get Tap Raycast
		if (Physics.Raycast(ray, out hitInfo))
		{
			objectHit = hitInfo.transform.gameObject;
			
			
			string _levelNumberFormatted;
			int cnt = 1;
			_levelNumberFormatted = string.Empty;
			
			// Tries "__button_01" through "__button_10". A match ends the coroutine, so the lock
			// and start checks below only run for other objects.
			while (cnt < 11)
			{	
				// Adjust level number to two digits
				if (cnt < 10)
				{
					_levelNumberFormatted = "0" + cnt;
				}
				else
				{
					_levelNumberFormatted = cnt.ToString();
				}
				
				
				// Match collider name and level ID
				if ( objectHit.name == "__button_" + _levelNumberFormatted)
				{
					// Pass data to object
					selectedLevel = convertToInt(_levelNumberFormatted);
					selectedLevelString = _levelNumberFormatted;
					// The frame jumps to the tapped button. The button's parent must carry a
					// ButtonStateManager, whose levelName and levelGoldTime fill the name and
					// gold-time labels.
					selectionFrame.transform.position = objectHit.transform.position; 
					
					
					( missionName.GetComponent(typeof(TextMesh))  as TextMesh).text = (objectHit.transform.parent.GetComponent(typeof(ButtonStateManager))  as ButtonStateManager).levelName + " (" + selectedLevel + ")";
					
					// Print Level Gold Time
					tmpLevelGoldTime = (objectHit.transform.parent.GetComponent(typeof(ButtonStateManager))  as ButtonStateManager).levelGoldTime;
					
					
					( missionGoldTimeText.GetComponent(typeof(TextMesh))  as TextMesh).text = formatTime(tmpLevelGoldTime, "Gold Time: ");
					
					
					// Print user record value
					fetchString = "userRecord_Level_" + selectedLevel.ToString() + "_Campaign_" + campaignID.ToString();
					// The key uses the unpadded level number, for example
					// userRecord_Level_3_Campaign_1. A missing key reads as 0 and displays as ---.
					userRecord = PlayerPrefs.GetFloat(fetchString);
					
					( missionYourTimeText.GetComponent(typeof(TextMesh))  as TextMesh).text = formatTime((int) userRecord, "Your Time: ");
					
					// Play Frame Movement SFX
					playSfx(clickOpen);
					
					yield break;
				}
				
				cnt++;
			}
			
			
			
			// Check if Level Locked
			if (objectHit.name == "_Lock")
			{
				playSfx(clickLock);
			}
			
			
			// Check Start Button
			if (objectHit.name == "StartButton")
			{
				// Play SFX
				playSfx(clickStart);
				nowLoading.canFade = true;
				
				// Waits 0.5 s after the click sound before saving data and loading the scene.
				yield return new WaitForSeconds(0.5f);
				
				PlayerPrefs.DeleteKey("tmpLevelGoldTime");
				// Stores this scene's name and the selected gold time in PlayerPrefs for the
				// loaded level to read.
				PlayerPrefs.SetString("previousLevel", Application.loadedLevelName);
				
				PlayerPrefs.SetInt("tmpLevelGoldTime", tmpLevelGoldTime);
				
				string currentCampaignIdString = null;
				
				
				// Only campaignID 1 is mapped to a name; with level "03" the scene loaded is
				// campaign_One_level_03.
				if (campaignID == 1)
				{
					currentCampaignIdString = "One";
				}
				
				string levelToLoad = "campaign_" + currentCampaignIdString + "_level_" + selectedLevelString; 
				PlayerPrefs.SetString("levelToLoad", levelToLoad);
				
				// Load the selected Level
				Application.LoadLevel(levelToLoad);
				yield break;
			}
		}
	}
	
	// Audio Manipulation
	
	public virtual void playSfx( AudioClip _sfx)
	{
		( GetComponent("AudioSource") as AudioSource).clip = _sfx;
		// The clip is always swapped in, but playback only starts when the source is idle.
		if (!( GetComponent("AudioSource") as AudioSource).isPlaying)
		{
			( GetComponent("AudioSource") as AudioSource).Play();
		}
	}
	
	public virtual void animateFrame()
	{
		Color _frameColor = (selectionFrame.GetComponent("Renderer") as Renderer).material.color;
		// Red, green and blue all get the same value, 0.4 plus a ping-pong of up to 0.6, so the
		// frame pulses from grey to white. The value climbs for 0.375 s (0.6 / 1.6) and then falls
		// for 0.375 s.
		_frameColor.r = 0.4f + Mathf.PingPong(Time.time * 1.6f, 0.6f);
		(selectionFrame.GetComponent("Renderer") as Renderer).material.color = _frameColor;
		
		_frameColor = (selectionFrame.GetComponent("Renderer") as Renderer).material.color;
		_frameColor.g = 0.4f + Mathf.PingPong(Time.time * 1.6f, 0.6f);
		(selectionFrame.GetComponent("Renderer") as Renderer).material.color = _frameColor;
		
		_frameColor = (selectionFrame.GetComponent("Renderer") as Renderer).material.color;
		_frameColor.b = 0.4f + Mathf.PingPong(Time.time * 1.6f, 0.6f);
		(selectionFrame.GetComponent("Renderer") as Renderer).material.color = _frameColor;
	}
	
	// Get number from string
	
	public virtual int convertToInt( string stringContainingNumber)
	{
		// Strips every non-digit, so "__button_07" or "07" both give 7. A string with no digits
		// falls back to 1.
		string _justtheNumber = System.Text.RegularExpressions.Regex.Replace(stringContainingNumber, "[^0-9]","");
		
		if (string.IsNullOrEmpty(_justtheNumber))
		{
			_justtheNumber = "1";
		}
		
		return System.Convert.ToInt32(_justtheNumber);
	}
	
	// Keep track of game time
	
	public virtual IEnumerator  keepTimeTrack()
	{
		// Adds the time since the last save to the stored total, so saves at 0 s and 5.02 s add
		// 5.02 s. lastSaveTime starts at 0, like timeSinceLevelLoad, so the first save adds the
		// time since the scene loaded.
		if (save)
		{
			totalGameTimePassed = Time.timeSinceLevelLoad;
			save = false;
			previousSavedTime = PlayerPrefs.GetFloat("totalGameplayTime");
			previousSavedTime += totalGameTimePassed - lastSaveTime;
			
			PlayerPrefs.SetFloat("totalGameplayTime", previousSavedTime);
			lastSaveTime = Time.timeSinceLevelLoad;
			
			yield return new WaitForSeconds(5);
			save = true;
		}
	}
}
