/*
 * Chooses a random background track on Awake and plays it on a loop through the attached
 * AudioSource.
 */
using UnityEngine;

[System.Serializable]
public class bgAudioManager : MonoBehaviour
{


    public AudioClip[] bgMusicArray;

    AudioClip currentMusic;

    public virtual void Awake()
    {

        // The int overload of Random.Range excludes its upper bound, so the picked index stays
        // below the array length.
        currentMusic = bgMusicArray[Random.Range(0, bgMusicArray.Length)];
        playSfx();

    }

    public virtual void playSfx()
    {
        GetComponent<AudioSource>().clip = currentMusic;
        GetComponent<AudioSource>().loop = true;
        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Play();

        }
    }

}
