/*
 * Chooses a troop's starting sound from its troopMover. Player troops play their pre-picked taunt
 * once about 35% of the time. Otherwise, as with every other side, the troop loops a random tank
 * or plane clip that matches troopAppliance, with non-player troops at half volume.
 */
using UnityEngine;

[System.Serializable]
public class troopAudioManager : MonoBehaviour {

	public AudioClip[] tauntArray;
	public AudioClip[] defaultPlaneSfx;
	public AudioClip[] defaultTankSfx;
	AudioClip currentSfx;

	public void Awake(){
		int randNum;
		// The taunt is picked in Awake so Start can use it. The exclusive upper bound lets any
		// index of the array be chosen.
		randNum = Random.Range(0, tauntArray.Length);
		currentSfx = tauntArray[randNum];
	}

	// Use this for initialization
	public void Start () {
		if((gameObject.GetComponent("troopMover") as troopMover).troopAlliance == troopSide.player){
			// Random.value lies in 0 to 1, so this branch runs about 35% of the time.
			if(Random.value > 0.65f){
				playTaunt(currentSfx, false, 1);
			}else{
				if((gameObject.GetComponent("troopMover") as troopMover).troopAppliance == troopType.ground){
					playTaunt(defaultTankSfx[Random.Range(0, defaultTankSfx.Length)], true, 1);
				}else if((gameObject.GetComponent("troopMover") as troopMover).troopAppliance == troopType.aerial){
					playTaunt(defaultPlaneSfx[Random.Range(0, defaultPlaneSfx.Length)], true, 1);
				}
			}
		}else{
			if((gameObject.GetComponent("troopMover") as troopMover).troopAppliance == troopType.ground){
				// Non-player troops use the same looping clips as player troops but at volume 0.5.
				playTaunt(defaultTankSfx[Random.Range(0, defaultTankSfx.Length)], true, 0.5f);
			}else if((gameObject.GetComponent("troopMover") as troopMover).troopAppliance == troopType.aerial){
				playTaunt(defaultPlaneSfx[Random.Range(0, defaultPlaneSfx.Length)], true, 0.5f);
			}
		}
	}
	
	public virtual void playTaunt(AudioClip _audio, bool _loop, float _volume){
		GetComponent<AudioSource>().clip = _audio;
		GetComponent<AudioSource>().volume = _volume;
		if(_loop){
			GetComponent<AudioSource>().loop = true;
		}else{
			GetComponent<AudioSource>().loop = false;
		}
		if(!GetComponent<AudioSource>().isPlaying){
			GetComponent<AudioSource>().Play();
		}
	}
	
}
