using UnityEngine;

/// <summary>
/// Marks a parking spot: indexofparking 1 is a pickup, 2 a drop-off.
/// </summary>
public class ParkingIndex : MonoBehaviour {

    public int indexofparking;

    /// <summary>
    /// Called by ParkingScript.Park2: the passenger is delivered, which opens the objective dialog
    /// or, after the last spot, ends the level.
    /// </summary>
    public void Parked()
    {
        GameObject.FindGameObjectWithTag("GameUI").GetComponent<InGameUI>().ParkScore();
        CharacterPark.check = true;
    }
}
