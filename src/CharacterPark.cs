using UnityEngine;

/// <summary>
/// The spot beside the car's door: the passenger that ParkingScript.Park sent gets in here, and once
/// the last spot is done the level is complete.
/// </summary>
public class CharacterPark : MonoBehaviour {

    public static bool check;

    void Awake()
    {
        // Statics survive scene reloads, so each level starts with it cleared.
        check = false;
    }

    void Update()
    {
        if (check && GameObject.FindGameObjectWithTag("Player").GetComponent<ParkingScript>().complete)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<ParkingScript>().LevelComplete();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // A passenger still waiting, that the car only drives past, is left alone.
        if (other.gameObject.tag == "passenger" && other.GetComponent<CharacterMoveClass>().enabled)
        {
            Destroy(other.gameObject);
            check = true;
        }
    }
}
