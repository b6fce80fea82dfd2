using UnityEngine;

[System.Serializable]
public class followTarget : MonoBehaviour
{

    //followTarget component is used to attach signed gameobject to requested gameobject in this system
     
    public GameObject targetToFollow;
    public Vector3 offset = new Vector3(000,000,000);

    public virtual void Update()
    {
        // Runs every frame with no null check, so the target must stay alive while this is active.
        transform.position = targetToFollow.transform.position + offset;
    }
    //Update

}
