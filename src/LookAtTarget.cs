using UnityEngine;

/// <summary>
/// Each frame turns this object to face the first object tagged "character park", if one exists.
/// </summary>
public class LookAtTarget : MonoBehaviour
{
    Transform target;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (GameObject.FindGameObjectWithTag("character park") != null)
        {
            target = GameObject.FindGameObjectWithTag("character park").transform;
            gameObject.transform.LookAt(target);
        }
	}
}
