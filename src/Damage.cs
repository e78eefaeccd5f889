/*
 * Treats the slider as the car's health. A collision with anything not tagged "safe" costs 30 and
 * 200 score, and a "Damaged" trigger empties it at once.
 */
using UnityEngine;

public class Damage : MonoBehaviour {
    bool gameoverchk;
    public UnityEngine.UI.Slider sli;
    public bool healthchk = false;
	void Start () {

        healthchk = false; 
        gameoverchk = false;
	}
	
	// Update is called once per frame
	void Update () {

        // This fires every frame while the value stays 0, but DiaDamaged acts only once because it
        // sets isGameOver.
        if (sli.value == 0)
        {
            GameObject.FindGameObjectWithTag("GameUI").GetComponent<InGameUI>().DiaDamaged();
        }
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag!="safe")
        {
            GameObject.FindGameObjectWithTag("GameUI").GetComponent<InGameUI>().ScoreMinus();
            sli.value -= 30f;
            Debug.Log("hello");
        }
    }

    void OnCollisionStay(Collision other)
    {
        sli.value = sli.value;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Damaged")
        {
            sli.value = 0;
        }
    }
}
