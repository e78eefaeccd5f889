/*
 * Detects when the car sits on a parking spot and runs the park, hand-off and next-spot cycle.
 * Each frame a short ray finds a "Parking" collider under the car, and while the car stays there
 * the park slider counts down from 100. At 0, the spot's ParkingIndex picks Park or Park2, which
 * freeze the car and show the passenger UI. ObjectiveOK, reached through
 * InGameUI.ParkingObjective, releases the car, destroys the spot and activates the next entry of
 * parkings, and complete turns true once every spot is done.
 */
using UnityEngine;

public class ParkingScript : MonoBehaviour {

	public RaycastHit hit;
    public GameObject parkslider;
    public GameObject carcanvas;
    public Animator anim;
    GameObject parking;
    /// <summary>
    /// Set by InGameUI.Start for the current level and walked in order, with nextParking indexing
    /// the spot to activate next.
    /// </summary>
    public GameObject[] parkings;
    GameObject parkingarea;
    int nextParking=0;
    float dot;
    public AudioSource aud;
    public AudioClip clp;
    public AudioClip diamond;
    bool chk=false;
    public float rayoffset=0;
    //passenger mover
    public GameObject instruction;
    public Canvas charcan;
    public GameObject charcam;
    bool check=false;
    bool completeSet=false;
    public bool complete=false;
    public UnityEngine.UI.Text objectivetext;
	
	void Start () 
    {
        completeSet = false;
        complete = false;
	}
	void Update () 
    {
        // CharacterPark.check is a static flag; clearing it here opens the dialog once each time
        // it is set, and never after the last spot.
        if (CharacterPark.check && nextParking < parkings.Length)
        {
            anim.SetBool("NoExit", false);
            anim.SetBool("Exit", true);
            CharacterPark.check = false;
        }

        // completeSet makes complete switch to true only once.
        if (nextParking == parkings.Length)
        {
            if (!completeSet)
            { 
                complete = true;
                completeSet = true; 
            }
        }
        if (GameObject.FindGameObjectWithTag("Parking") != null)
        {
          
            parkingarea = GameObject.FindGameObjectWithTag("Parking");
            dot = Vector3.Dot(this.transform.forward, parkingarea.transform.forward);
        }
        Vector3 up = transform.TransformDirection(Vector3.up);
        Debug.DrawRay(new Vector3(this.transform.position.x, this.transform.position.y-rayoffset, this.transform.position.z), -1* up * 2f, Color.green);
        // The start point is lowered by rayoffset in world y, and the ray runs 2 units along the
        // car's own down axis.
        if (Physics.Raycast(new Vector3(this.transform.position.x, this.transform.position.y - rayoffset, this.transform.position.z), -1 * up,out hit, 2f))
        {
            if (hit.collider.tag == "Parking")
            {      
                parking = hit.collider.gameObject;
                
                    // Starting from 100 and dropping 5 per frame, the slider reaches 0 after 20
                    // frames on the spot. It is shown only while the count is above 0.
                    if (parkslider.GetComponent<UnityEngine.UI.Slider>().value > 0)
                    {
                        parkslider.SetActive(true);
                    }
                   
                    parkslider.GetComponent<UnityEngine.UI.Slider>().value -= 5;
                    
                    if (parkslider.GetComponent<UnityEngine.UI.Slider>().value == 0)
                    {
                        // check stops Park or Park2 from running again on later frames while the
                        // slider sits at 0; ObjectiveOK clears it. A spot whose index is neither 1
                        // nor 2 never completes.
                        if (!check && parking.GetComponent<ParkingIndex>().indexofparking == 1)
                        {
                            Park();
                            check = true;
                        }
                        if (!check && parking.GetComponent<ParkingIndex>().indexofparking == 2)
                        {
                            Park2();
                            check = true;
                        }
                    }
                    
                
            }
            else
            {
                // Rolling onto anything else hides and refills the slider, so leaving a spot
                // restarts the countdown. If the ray hits nothing, the slider keeps its value.
                parkslider.SetActive(false);
                parkslider.GetComponent<UnityEngine.UI.Slider>().value = 100;
            }
        }
	}

    public void Park()
    {
        // Making the body kinematic holds the car still while the passenger scene plays.
        this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        charcan.enabled = true;
        charcam.SetActive(true);
        objectivetext.text = "Good job now take the passenger to destination ";
        if (GameObject.FindGameObjectWithTag("passenger") != null)
        {
            GameObject.FindGameObjectWithTag("passenger").GetComponent<CharacterMoveClass>().enabled = true;
        }
        instruction.SetActive(true);
        parkslider.SetActive(false);
        carcanvas.GetComponent<Canvas>().enabled=false;
        GameObject.FindGameObjectWithTag("GameUI").GetComponent<InGameUI>().DeActiveAll(false);
        // Disabling the spot's collider stops the ray from hitting it, so the countdown cannot
        // start again before ObjectiveOK destroys the spot.
        parking.GetComponent<BoxCollider>().enabled = false;

        // The bound stops nextParking from passing the end of parkings.
        if (nextParking < parkings.Length)
        {
            nextParking++;
        }
    }

    /// <summary>
    /// Same steps as Park, except the spot's own ParkingIndex.Parked runs instead of enabling the
    /// passenger's movement.
    /// </summary>
    public void Park2()
    {
        this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        charcan.enabled = true;
        charcam.SetActive(true);
        objectivetext.text = "Good job now pick up the passenger from another spot";
        parking.GetComponent<ParkingIndex>().Parked();
        instruction.SetActive(true);
        parkslider.SetActive(false);
        carcanvas.GetComponent<Canvas>().enabled = false;
        GameObject.FindGameObjectWithTag("GameUI").GetComponent<InGameUI>().DeActiveAll(false);
        parking.GetComponent<BoxCollider>().enabled = false;

        if (nextParking < parkings.Length)
        {
            nextParking++;
        }
    }

    public void ObjectiveOK()
    {
        carcanvas.GetComponent<Canvas>().enabled = true;
        GameObject.FindGameObjectWithTag("GameUI").GetComponent<InGameUI>().DeActiveAll(true);
        aud.PlayOneShot(clp);
        // With 3 spots, after the third park nextParking is 3, equal to the length, so no further
        // spot is activated; null entries are skipped.
        if (nextParking < parkings.Length && parkings[nextParking] != null)
        {
            parkings[nextParking].SetActive(true);
        }
        anim.SetBool("Exit", false);
        anim.SetBool("NoExit", true);
        this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
        // parking still refers to the spot last hit by the ray, the one just parked on.
        Destroy(parking);
        check = false;
    }
    public void OnTriggerEnter(Collider other)
    {
        // Destroying the bonus at once keeps it from scoring its 200 a second time.
        if (other.gameObject.tag == "Bonus")
        {
            aud.PlayOneShot(diamond);
            Destroy(other.gameObject);
            GameObject.FindGameObjectWithTag("GameUI").GetComponent<InGameUI>().ScorePlus();
        }
    }

    /// <summary>
    /// Hands success to InGameUI, whose guard ignores it if the game is already over, paused or not
    /// started.
    /// </summary>
    public void LevelComplete()
    {
        GameObject.FindGameObjectWithTag("GameUI").GetComponent<InGameUI>().DiaLogSuccess();
    }
}
