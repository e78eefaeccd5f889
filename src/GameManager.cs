/*
 * Lazily created singleton that is not a MonoBehaviour, so its counters survive scene loads.
 * InGameUI uses adcount to alternate ads, and the main menu resets it.
 */
using UnityEngine;

public class GameManager {

    private static GameManager instance;
    public int scorecount;
    public int dropcount;
    public int adcount;

    public GameObject HandObject;
    public Vector3 v_LastPosition = Vector3.zero;
    public Vector3 v_CurrentPosition = Vector3.zero;

    private GameManager()
    {
    }
    
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameManager();
            }
            return instance;
         }
    }
}
