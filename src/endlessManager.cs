/*
 * Shows how many enemy waves remain on a 3D text object, reading the starting count once from the
 * enemyMastermind component in Start.
 */
using UnityEngine;

[System.Serializable]
public class endlessManager : MonoBehaviour
{

    [System.NonSerialized]
    public static int remainingWave;

    public GameObject enemyAI;
    public GameObject wave3dText;


    public virtual void Start()
    {
        remainingWave = ((enemyMastermind)enemyAI.GetComponent(typeof(enemyMastermind))).numberOfWaves;
    }

    public virtual void Update()
    {
        // A count of zero or less shows the final-wave label instead of a number.
        if (remainingWave > 0)
        {
            ((TextMesh)wave3dText.GetComponent(typeof(TextMesh))).text = remainingWave + " Wave to go";
        }
        else
        {
            ((TextMesh)wave3dText.GetComponent(typeof(TextMesh))).text = "Final Wave";
        }
    }



}
