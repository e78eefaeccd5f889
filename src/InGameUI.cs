/*
 * Runs one level. Start reads the "Level" PlayerPref to place the player, hand it that level's
 * parking list, show that level's objects and set the time limit, and Update counts the clock down
 * once StartOk has begun play. The static flags isGameOver, isGamePaused and isGameStart gate the
 * timer, the pause button and every end dialog, so only the first of damage, time-up or success
 * takes effect. Each ending plays a sound, opens its dialog, hides the car canvas and extras,
 * freezes time two seconds later and shows an ad. The buttons set the time scale back to 1 before
 * loading another scene.
 */
using UnityEngine;

public class InGameUI : MonoBehaviour {

	public int Score;
    public GameObject[] Leveltexts;

	/// <summary>
	/// These flags are static, so they are shared and outlive scene loads. Awake resets isGameOver
	/// and isGamePaused but not isGameStart, which only StartOk and BtnResume set to true.
	/// </summary>
	public static bool isGameOver;
	public static bool isGamePaused;
	public static bool isGameStart;

	public GameObject []UIExtras;

	/// <summary>
	/// Seconds left on the clock. It keeps its inspector value when the saved level matches no case
	/// in Start, and it goes below zero for one frame before DiaTimeUp stops the countdown.
	/// </summary>
	public float TotalGameTime;
	/// <summary>
	/// TimeTaken counts elapsed seconds; TotalTime and TotalRtime are whole-second truncations of
	/// the remaining and elapsed time, refreshed each running frame.
	/// </summary>
	private float TimeTaken;
	private int TotalTime;
	private int TotalRtime;

	public UnityEngine.UI.Text TimeRemaining;
	public GameObject loading;
	public Animator Pauseanim;
	public Animator timeupAnim;
	public Animator damegedanim;
	public Animator sucessDiaAnim;
    public Animator startDiaanim;


	int scoreCounter;
    public int targetScore;
    public GameObject rcccan;
	bool Success;
	public AudioSource aud;
	public AudioClip clp;
	AudioSource audi;
	public AudioClip typer;
	public AudioClip star;
	public AudioClip failure;
	public AudioClip success;

    public Transform[] spawns;

    public GameObject[] Levelsdata;

	public GameObject []level1Parkings; 
    public GameObject[] level2Parkings;
    public GameObject[] level3Parkings;
    public GameObject[] level4Parkings;
    public GameObject[] level5Parkings;
    public GameObject[] level6Parkings;
    public GameObject[] level7Parkings;
    public GameObject[] level8Parkings;
    public GameObject[] level9Parkings;
    public GameObject[] level10Parkings;
    public GameObject[] level11Parkings;
    public GameObject[] level12Parkings;
    
    int i=0;
    public UnityEngine.UI.Slider petrolsli;
    

    /// <summary>
    /// Resets per-scene state before Start: the time scale goes back to 1 in case it was left at 0,
    /// the car canvas stays hidden until StartOk, and the end and pause flags are cleared.
    /// </summary>
    void Awake() 
    {
        Time.timeScale = 1;
        rcccan.GetComponent<Canvas>().enabled = false;
        audi = this.gameObject.GetComponent<AudioSource>();
		Success = false;
		isGameOver = isGamePaused = false;
		scoreCounter = 0;
	}

	void Start () 
    {
        // The start dialog comes up first. Each dialog animator here uses the pair NoExit false
        // and Exit true to bring it up, and the reverse pair, as in StartOk and BtnResume, to take
        // it down.
        startDiaanim.SetBool("NoExit", false);
        // Loads a fresh interstitial for this level, so BtnRestart has one to show.
        ShowAds.Instance.InitializeAdmobInterstitial();
        startDiaanim.SetBool("Exit", true);

        // The saved level number maps to array index Level − 2: Level 2 uses spawns[0],
        // level1Parkings, Leveltexts[0] and Levelsdata[0], and Level 13 uses index 11. Any other
        // value matches no case and leaves the player, its parkings and TotalGameTime as set in
        // the scene.
        switch (PlayerPrefs.GetInt("Level"))
        {
            case 2:
                GameObject.FindGameObjectWithTag("Player").transform.position = spawns[0].position;
                GameObject.FindGameObjectWithTag("Player").transform.rotation = spawns[0].transform.rotation;

                // The player's ParkingScript walks this array in order and counts finished spots
                // against its length.
                GameObject.FindGameObjectWithTag("Player").GetComponent<ParkingScript>().parkings = level1Parkings;
                Leveltexts[0].SetActive(true);
                Levelsdata[0].SetActive(true);
                // Time limits run 250 s for Levels 2 to 4, 300 for 5, 400 for 6 and 7, 500 for 8,
                // 600 for 9 to 12 and 700 for 13; every case sets targetScore to 1000.
                TotalGameTime = 250.0f;
                targetScore = 1000;
                break;

            case 3:
                 GameObject.FindGameObjectWithTag("Player").transform.position = spawns[1].position;
                 GameObject.FindGameObjectWithTag("Player").transform.rotation = spawns[1].transform.rotation;
                 GameObject.FindGameObjectWithTag("Player").GetComponent<ParkingScript>().parkings = level2Parkings;
                 Leveltexts[1].SetActive(true);
                Levelsdata[1].SetActive(true);
                TotalGameTime = 250.0f;
                targetScore = 1000;
                break;
            case 4:
                 GameObject.FindGameObjectWithTag("Player").transform.position = spawns[2].position;
                 GameObject.FindGameObjectWithTag("Player").transform.rotation = spawns[2].transform.rotation;
                GameObject.FindGameObjectWithTag("Player").GetComponent<ParkingScript>().parkings = level3Parkings;
                Leveltexts[2].SetActive(true);
                Levelsdata[2].SetActive(true);
                TotalGameTime = 250.0f;
                targetScore = 1000;
                break;
            case 5:
               GameObject.FindGameObjectWithTag("Player").transform.position = spawns[3].position;
               GameObject.FindGameObjectWithTag("Player").transform.rotation = spawns[3].transform.rotation;
                GameObject.FindGameObjectWithTag("Player").GetComponent<ParkingScript>().parkings = level4Parkings;
                Leveltexts[3].SetActive(true);
                Levelsdata[3].SetActive(true);
                TotalGameTime = 300.0f;
                targetScore = 1000;
                break;
            case 6:
               GameObject.FindGameObjectWithTag("Player").transform.position = spawns[4].position;
               GameObject.FindGameObjectWithTag("Player").transform.rotation = spawns[4].transform.rotation;
                GameObject.FindGameObjectWithTag("Player").GetComponent<ParkingScript>().parkings = level5Parkings;
                Leveltexts[4].SetActive(true);
                Levelsdata[4].SetActive(true);
                TotalGameTime = 400.0f;
                targetScore = 1000;
                break;
            case 7:
               GameObject.FindGameObjectWithTag("Player").transform.position = spawns[5].position;
               GameObject.FindGameObjectWithTag("Player").transform.rotation = spawns[5].transform.rotation;
               GameObject.FindGameObjectWithTag("Player").GetComponent<ParkingScript>().parkings = level6Parkings;
               Leveltexts[5].SetActive(true);
               Levelsdata[5].SetActive(true);
               TotalGameTime = 400.0f;
               targetScore = 1000;
                break;
            case 8:
                GameObject.FindGameObjectWithTag("Player").transform.position = spawns[6].position;
                GameObject.FindGameObjectWithTag("Player").transform.rotation = spawns[6].transform.rotation;
               GameObject.FindGameObjectWithTag("Player").GetComponent<ParkingScript>().parkings = level7Parkings;
               Leveltexts[6].SetActive(true);
               Levelsdata[6].SetActive(true);
               TotalGameTime = 500.0f;
               targetScore = 1000;
                break;
            case 9:
                GameObject.FindGameObjectWithTag("Player").transform.position = spawns[7].position;
                GameObject.FindGameObjectWithTag("Player").transform.rotation = spawns[7].transform.rotation;
               GameObject.FindGameObjectWithTag("Player").GetComponent<ParkingScript>().parkings = level8Parkings;
               Leveltexts[7].SetActive(true);
               Levelsdata[7].SetActive(true);
               TotalGameTime = 600.0f;
               targetScore = 1000;
                break;
            case 10:
                GameObject.FindGameObjectWithTag("Player").transform.position = spawns[8].position;
                GameObject.FindGameObjectWithTag("Player").transform.rotation = spawns[8].transform.rotation;
               GameObject.FindGameObjectWithTag("Player").GetComponent<ParkingScript>().parkings = level9Parkings;
               Leveltexts[8].SetActive(true);
               Levelsdata[8].SetActive(true);
               TotalGameTime = 600.0f;
               targetScore = 1000;
                break;
            case 11:
                GameObject.FindGameObjectWithTag("Player").transform.position = spawns[9].position;
                GameObject.FindGameObjectWithTag("Player").transform.rotation = spawns[9].transform.rotation;
               GameObject.FindGameObjectWithTag("Player").GetComponent<ParkingScript>().parkings = level10Parkings;
               Leveltexts[9].SetActive(true);
               Levelsdata[9].SetActive(true);
               TotalGameTime = 600.0f;
               targetScore = 1000;
                break;
            case 12:
                GameObject.FindGameObjectWithTag("Player").transform.position = spawns[10].position;
                GameObject.FindGameObjectWithTag("Player").transform.rotation = spawns[10].transform.rotation;
                GameObject.FindGameObjectWithTag("Player").GetComponent<ParkingScript>().parkings = level11Parkings;
                Leveltexts[10].SetActive(true);
                Levelsdata[10].SetActive(true);
                TotalGameTime = 600.0f;
                targetScore = 1000;
                break;
            case 13:
                GameObject.FindGameObjectWithTag("Player").transform.position = spawns[11].position;
                GameObject.FindGameObjectWithTag("Player").transform.rotation = spawns[11].transform.rotation;
                GameObject.FindGameObjectWithTag("Player").GetComponent<ParkingScript>().parkings = level12Parkings;
                Leveltexts[11].SetActive(true);
                Levelsdata[11].SetActive(true);
                TotalGameTime = 700.0f;
                targetScore = 1000;
                break;
        }
        // Hides the UIExtras 0.3 s after start; they stay off until StartOk turns them back on.
        Invoke("Deactive", 0.3f);
	}

	void Update()
	{
		// isGameStart is false until StartOk, so the clock does not run while the start dialog is
		// showing or while paused.
		if (!isGameOver && !isGamePaused && isGameStart)
		{
			TotalGameTime -= Time.deltaTime;
			TimeTaken += Time.deltaTime;
			TotalTime = (int)TotalGameTime;
			// Whole minutes and seconds, for example 250 s shows as 4:10 and 239.6 s as 3:59.
			string myTime = string.Format("{0:0}:{1:00}",Mathf.Floor( TotalGameTime/60),Mathf.Floor(TotalGameTime % 60)); 
			TotalRtime = (int)TimeTaken;
			TimeRemaining.text = myTime;
		
			// Once the time drops below zero, DiaTimeUp sets isGameOver, which stops this block
			// from the next frame. The label is forced to 0:00 because the format above would
			// print negative parts.
			if (TotalGameTime < 0f)
			{
				TimeRemaining.text = "0:00";
				DiaTimeUp ();		
			}
			
		}
	}

	/// <summary>
	/// Sets every object in UIExtras to the given state. It is called with false when a dialog
	/// opens or a spot is parked, and with true when play begins, resumes or the car is released.
	/// </summary>
	public void DeActiveAll(bool isActive)
	{
		foreach(GameObject UIExtra in UIExtras)
			UIExtra.SetActive(isActive);
	}

	/// <summary>
	/// Ends the level on damage. The guard makes it a no-op once the game is over, paused or not
	/// yet started, which is why Damage can call it every frame. The time scale drops to 0 after 2
	/// s, leaving the failure sound and dialog animation time to play.
	/// </summary>
	public void DiaDamaged()
	{
		if (!isGameOver && !isGamePaused && isGameStart) {
				isGameOver = true;
            isGameStart = false;
			aud.PlayOneShot (failure);
			Invoke ("TimeScaleZero", 2f);
			damegedanim.SetBool ("NoExit", false);
            rcccan.GetComponent<Canvas>().enabled = false;
			damegedanim.SetBool ("Exit", true);
			DeActiveAll (false);
            showAdAction();
		}
	}

	/// <summary>
	/// Reached from Update when the clock runs out; it follows the same steps and guard as
	/// DiaDamaged with the time-up dialog.
	/// </summary>
	public void DiaTimeUp()
	{
		if (!isGameOver && !isGamePaused && isGameStart)
        {
            isGameOver = true;
            aud.PlayOneShot(failure);
            Invoke("TimeScaleZero", 2f);
            rcccan.GetComponent<Canvas>().enabled = false;
            isGameStart = false;
            timeupAnim.SetBool("NoExit", false);
            timeupAnim.SetBool("Exit", true);
            DeActiveAll(false);
            showAdAction();
		}
		}
	
	/// <summary>
	/// Reached through ParkingScript.LevelComplete; the same guard means a success after damage or
	/// time-up is ignored.
	/// </summary>
	public void DiaLogSuccess()
	{
		if (!isGameOver && !isGamePaused && isGameStart) {
		
            // Level numbers start at 2, so a level's unlock value is Level − 1. Finishing Level 5
            // raises unlockLevel to at least 4, and replaying an earlier level never lowers it.
            if (PlayerPrefs.GetInt("unlockLevel") < PlayerPrefs.GetInt("Level") - 1)
				PlayerPrefs.SetInt("unlockLevel",PlayerPrefs.GetInt("Level")-1);
			aud.PlayOneShot (success);
			Invoke ("TimeScaleZero", 2f);
			rcccan.GetComponent<Canvas>().enabled = false;
            Success = true;
			Debug.Log ("hoiii");
			isGameOver = true;
            isGameStart = false;
			sucessDiaAnim.SetBool ("NoExit", false);
			sucessDiaAnim.SetBool ("Exit", true);
			DeActiveAll (false);
			// Adds this level's Score to the saved TotalEarning, so a negative Score from
			// collisions lowers the total.
			PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning")+ Score);
			showAdAction();
		} 
	}

	/// <summary>
	/// Pausing only works during play. It sets isGamePaused and clears isGameStart, so the timer
	/// stops and the end dialogs are ignored until BtnResume.
	/// </summary>
	public void BtnPause()
	{
		if (!isGameOver && !isGamePaused && isGameStart)
		{
            aud.PlayOneShot(clp);
            Pauseanim.SetBool("NoExit", false);
            Pauseanim.SetBool("Exit", true);
            // The pause dialog freezes time after 2 s; BtnResume cancels it if it has not fired.
            Invoke("TimeScaleZero", 2f);
            isGamePaused = true;
            isGameStart = false;
            DeActiveAll(false);
            rcccan.GetComponent<Canvas>().enabled = false;
            ShowAds.Instance.ShowChartboost();
			}

	}

	/// <summary>
	/// Undoes BtnPause. The time scale is also set back to 1 for the case where the 2 s freeze
	/// already ran before the cancel.
	/// </summary>
	public void BtnResume()
	{
        aud.PlayOneShot(clp);
        Pauseanim.SetBool("NoExit", true);
        Pauseanim.SetBool("Exit", false);
        CancelInvoke("TimeScaleZero");
        rcccan.GetComponent<Canvas>().enabled = true;
        isGamePaused = false;
        isGameStart = true;
        Time.timeScale = 1;
        DeActiveAll(true);
	} 

	/// <summary>
	/// Restart, Menu, Levels and Next all set the time scale to 1 before loading, since an ending
	/// or pause leaves it at 0. Restart reloads the current scene, whose Start reads the same Level
	/// pref, so the same level comes back.
	/// </summary>
	public void BtnRestart()
	{
        aud.PlayOneShot(clp);
        rcccan.GetComponent<Canvas>().enabled = true;
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
		loading.SetActive (true);
        ShowAds.Instance.ShowAdmobInterstitial();
	} 

	public void BtnMenu()
	{
        aud.PlayOneShot(clp);
        rcccan.GetComponent<Canvas>().enabled = true;
        Time.timeScale = 1;
        Application.LoadLevel(0);
		loading.SetActive (true);
	}

	public void BtnLevels()
	{
		Time.timeScale = 1;
		Application.LoadLevel(1);
		 aud.PlayOneShot(clp);
		rcccan.GetComponent<Canvas>().enabled = true;
		loading.SetActive (true);
	} 

	public void BtnNext()
	{
		rcccan.GetComponent<Canvas>().enabled = true;
		Time.timeScale = 1;
        if (PlayerPrefs.GetInt("Level") != 13)
        {
            Application.LoadLevel(1);
        }
        else
        {
            Application.LoadLevel(1);
        }
		aud.PlayOneShot(clp);
		loading.SetActive (true);
	}
    /// <summary>
    /// Score changes by +200 per bonus pickup in ParkingScript, +1000 from ParkScore and −200 per
    /// collision in Damage. Nothing clamps it, so Score can go below zero.
    /// </summary>
    public void ScorePlus()
    {
      Score += 200;
    }
    public void ParkScore()
    {
        Score += 1000;
    }
    /// <summary>
    /// Invoked by name 2 s after an ending or pause; BtnResume cancels it by the same name.
    /// </summary>
    public void TimeScaleZero()
    {
        Time.timeScale = 0;
    }
    public void ScoreMinus()
    {
        Score -= 200;
    }
    /// <summary>
    /// Closes the start dialog and begins play. Setting isGameStart to true starts the clock in
    /// Update and enables the pause button and end dialogs.
    /// </summary>
    public void StartOk()
    {
        aud.PlayOneShot(clp);
        rcccan.GetComponent<Canvas>().enabled = true;
        startDiaanim.SetBool("NoExit", true);
        startDiaanim.SetBool("Exit", false);
        isGameStart = true;
        DeActiveAll(true);
    }
    /// <summary>
    /// Forwards to the player's ParkingScript.ObjectiveOK, which releases the car after a park.
    /// </summary>
    public void ParkingObjective()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<ParkingScript>().ObjectiveOK();
    }
    void Deactive()
    {
        DeActiveAll(false);
    }

    /// <summary>
    /// adcount lives in GameManager, so it counts across levels. The main menu resets it to 0, so
    /// the first ending after it makes 1 and shows Chartboost, the second makes 2 and shows a Unity
    /// ad, and they alternate from then on.
    /// </summary>
    public void showAdAction()
    {
         GameManager.Instance.adcount++;
        if (GameManager.Instance.adcount % 2 == 0)
        {
            ShowAds.Instance.ShowUnityAd();
        }
        else
        {
            ShowAds.Instance.ShowChartboost();
        }
    }
}
