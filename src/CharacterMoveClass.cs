using UnityEngine;

/// <summary>
/// Walks the passenger forward; LookAtTarget keeps it facing the spot beside the car's door.
/// ParkingScript.Park enables it.
/// </summary>
public class CharacterMoveClass : MonoBehaviour {

    public float speed = 2f;

	void Update () {
        transform.position += transform.forward * speed * Time.deltaTime;
	}
}
