/*
 * Runs the in-game HUD: pause menu, sound toggle, scene-changing buttons and aspect-ratio
 * placement. Awake restores the saved sound choice into the static soundEnable and
 * musicPlayer.globalSoundPlayFlag. Start shifts the HUD sideways to suit the screen ratio. Each
 * Update places the pause holder from shouldDisplay, starts touchManager to act on the latest tap
 * or click, redraws the sound button, handles Escape and syncs AudioListener.pause. PauseGame and
 * UnPauseGame switch time scale, audio, the pause plane and currentPage together.
 */
using System;
using UnityEngine;

[Serializable]
public class hudManagaer : MonoBehaviour
{
    /// <summary>
    /// Static, so one setting is shared by every instance and outlives scene loads.
    /// </summary>
    [NonSerialized]
    public static bool soundEnable = true;

    /// <summary>
    /// Together with shouldStop, this makes each pause toggle flip the pause holder. mainMenu
    /// copies shouldDisplay into shouldStop every frame, so the next toggle sees the holder already
    /// shown and clears shouldDisplay.
    /// </summary>
    private bool shouldDisplay;

    private bool shouldStop;

    public GameObject soundButton;

    public Texture2D[] soundBtnTextures;

    public GameObject pausePlane;

    public GameObject pauseHolder;

    private Page currentPage = Page.PLAY;

    private RaycastHit hitInfo;

    private Ray ray;

    private GameObject objectHit;

    public virtual void Awake()
    {
        shouldDisplay = false;
        shouldStop = false;
        Time.timeScale = 1f;
        pausePlane.SetActive(false);
        AudioListener.volume = 1f;
        // A missing "soundEnabled" key reads as 1, so sound starts on as soundEnable does.
        if (PlayerPrefs.GetInt("soundEnabled", 1) == 1)
        {
            soundEnable = true;
            musicPlayer.globalSoundPlayFlag = true;
        }
        else
        {
            soundEnable = false;
            musicPlayer.globalSoundPlayFlag = false;
        }
    }

    public virtual void Start()
    {
        // Both sizes are cast to float before dividing, so the ratio keeps its fraction.
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;
        float screenRatio = screenWidth / screenHeight;
        // This case covers ratios above 1.6 up to 1.67, and keeps the base x of 8.88.
        if (!(screenRatio > 1.67f) && !(screenRatio <= 1.6f))
        {
            Vector3 position = transform.localPosition;
            position.x = 8.88f;
            transform.localPosition = position;
        }
        else if (!(screenRatio <= 1.67f) && !(screenRatio > 1.78f))
        {
            Vector3 position = transform.localPosition;
            position.x = 8.88f + (screenRatio - 1.67f) * 3.4f;
            transform.localPosition = position;
        }
        else if (!(screenRatio < 1.5f) && !(screenRatio > 1.6f))
        {
            Vector3 position = transform.localPosition;
            position.x = 8.88f - (1.67f - screenRatio) * 3f;
            transform.localPosition = position;
        }
    }

    public virtual void Update()
    {
        mainMenu();
        // A new coroutine starts every frame. It ends at once unless a touch ended or the left
        // mouse button was released this frame.
        StartCoroutine(touchManager());
        if (soundEnable)
        {
            // Index 0 is the sound-on texture and index 1 the sound-off one, so the array needs at
            // least two entries.
            soundButton.GetComponent<Renderer>().material.mainTexture = soundBtnTextures[0];
        }
        else
        {
            soundButton.GetComponent<Renderer>().material.mainTexture = soundBtnTextures[1];
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (currentPage)
            {
                case Page.PLAY:
                    {
                        PauseGame();
                        break;
                    }
                case Page.PAUSE:
                    {
                        UnPauseGame();
                        break;
                    }
                default:
                    {
                        currentPage = Page.PLAY;
                        break;
                    }
            }
            // Trace: on the first toggle shouldStop is false, so shouldDisplay stays true. The
            // next mainMenu raises the holder to y 4 and sets shouldStop. On the second toggle
            // shouldStop is true, so shouldDisplay is cleared and the holder drops back to y −5.
            shouldDisplay = true;
            if (shouldDisplay)
            {
                if (shouldStop)
                {
                    shouldDisplay = false;
                }
            }
        }
        // This runs after any PauseGame call in the same frame, so with sound on it clears the
        // pause flag PauseGame set. While paused, silence then comes from the volume of 0.
        if (soundEnable)
        {
            AudioListener.pause = false;
        }
        else
        {
            AudioListener.pause = true;
        }
    }

    public virtual void mainMenu()
    {
        if (shouldDisplay)
        {
            Vector3 position = pauseHolder.transform.localPosition;
            position.y = 4f;
            pauseHolder.transform.localPosition = position;
            shouldStop = true;
        }
        else
        {
            Vector3 position = pauseHolder.transform.localPosition;
            position.y = -5f;
            pauseHolder.transform.localPosition = position;
            shouldStop = false;
        }
    }

    public virtual System.Collections.IEnumerator touchManager()
    {
        // A finished first touch takes priority. If touches exist but the first has not ended, the
        // mouse release is checked instead.
        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended)
        {
            ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
        }
        else
        {
            if (!Input.GetMouseButtonUp(0))
            {
                yield break;
            }
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        }
        if (Physics.Raycast(ray, out hitInfo))
        {
            objectHit = hitInfo.transform.gameObject;
            // Buttons are matched by GameObject name, so renaming a button in the scene
            // disconnects it here.
            switch (objectHit.name)
            {
                case "_replay":
                    {
                        touchRecolor(hitInfo.transform.gameObject);
                        // The hit button is tinted red before the load. WaitForSeconds uses scaled
                        // time, so at the paused time scale of 0.001 this 0.0002 s wait lasts
                        // about 0.2 s of real time.
                        yield return new WaitForSeconds(0.0002f);
                        Application.LoadLevel(Application.loadedLevelName);
                        break;
                    }
                case "winReply":
                    {
                        touchRecolor(hitInfo.transform.gameObject);
                        yield return new WaitForSeconds(0.0002f);
                        Application.LoadLevel(Application.loadedLevelName);
                        break;
                    }
                // The new choice is saved to the same key Awake reads, so it persists across
                // sessions.
                case "_sound":
                    {
                        if (soundEnable)
                        {
                            soundEnable = false;
                            musicPlayer.globalSoundPlayFlag = false;
                            PlayerPrefs.SetInt("soundEnabled", 0);
                        }
                        else
                        {
                            soundEnable = true;
                            musicPlayer.globalSoundPlayFlag = true;
                            PlayerPrefs.SetInt("soundEnabled", 1);
                        }
                        break;
                    }
                case "_menu":
                    {
                        touchRecolor(hitInfo.transform.gameObject);
                        yield return new WaitForSeconds(0.0002f);
                        Application.LoadLevel("menu");
                        break;
                    }
                case "_back":
                    {
                        touchRecolor(hitInfo.transform.gameObject);
                        yield return new WaitForSeconds(0.0002f);
                        Application.LoadLevel(PlayerPrefs.GetString("previousLevel"));
                        break;
                    }
                case "_resume":
                    {
                        // "_resume" and "pauseBtn" run the same toggle as the Escape key,
                        // including the shouldDisplay/shouldStop flip.
                        switch (currentPage)
                        {
                            case Page.PLAY:
                                {
                                    PauseGame();
                                    break;
                                }
                            case Page.PAUSE:
                                {
                                    UnPauseGame();
                                    break;
                                }
                            default:
                                {
                                    currentPage = Page.PLAY;
                                    break;
                                }
                        }
                        shouldDisplay = true;
                        if (shouldDisplay)
                        {
                            if (shouldStop)
                            {
                                shouldDisplay = false;
                            }
                        }
                        break;
                    }
                case "winMenu":
                    {
                        touchRecolor(hitInfo.transform.gameObject);
                        yield return new WaitForSeconds(0.0002f);
                        Application.LoadLevel("menu");
                        break;
                    }
                case "pauseBtn":
                    {
                        switch (currentPage)
                        {
                            case Page.PLAY:
                                {
                                    PauseGame();
                                    break;
                                }
                            case Page.PAUSE:
                                {
                                    UnPauseGame();
                                    break;
                                }
                            default:
                                {
                                    currentPage = Page.PLAY;
                                    break;
                                }
                        }
                        shouldDisplay = true;
                        if (shouldDisplay)
                        {
                            if (shouldStop)
                            {
                                shouldDisplay = false;
                            }
                        }
                        break;
                    }
            }
        }
    }

    public virtual void PauseGame()
    {
        // The time scale is set very low rather than to 0, so scaled waits such as those in
        // touchManager still finish.
        Time.timeScale = 0.001f;
        AudioListener.pause = true;
        AudioListener.volume = 0f;
        pausePlane.SetActive(true);
        currentPage = Page.PAUSE;
    }

    public virtual void UnPauseGame()
    {
        Time.timeScale = 1f;
        AudioListener.pause = false;
        AudioListener.volume = 1f;
        pausePlane.SetActive(false);
        currentPage = Page.PLAY;
    }

    public virtual void LateUpdate()
    {
        // Once the game is finished, the HUD is pinned every frame to a fixed position, overriding
        // the x chosen in Start.
        if (gameManager.GameIsFinished)
        {
            transform.localPosition = new Vector3(8.88f, 0f, 5.14f);
        }
    }

    public virtual void playSfx(AudioClip _sfx)
    {
        AudioSource audioSource = (AudioSource)GetComponent(typeof(AudioSource));
        // This lets one-shot effects play at their own volume even after PauseGame has set the
        // listener volume to 0. It needs an AudioSource on this object.
        audioSource.ignoreListenerVolume = true;
        GetComponent<AudioSource>().PlayOneShot(_sfx);
    }

    public virtual void touchRecolor(GameObject _obj)
    {
        // Writing to material creates a per-object material instance, so only the hit button turns
        // red.
        _obj.GetComponent<Renderer>().material.color = Color.red;
    }
}
