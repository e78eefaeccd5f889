/*
 * Drives the main menu. Escape opens the exit dialog, whose Yes quits and No closes it, and the
 * settings dialog picks the steering mode in the RCC_Settings singleton. Start also resets
 * GameManager.adcount, so ad alternation restarts from the menu.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {

	public GameObject ExitDailog;
	public Animator anim;
	public Animator anim2;
	public AudioSource aud;
	public AudioClip clp;

    void Start()
    {
        GameManager.Instance.adcount = 0;
        // Opens the settings dialog at start whenever the FirstTime pref holds anything but 1.
        if (PlayerPrefs.GetInt("FirstTime") !=1)
        {
            //First time check
            anim2.SetBool("NoExit", false);
            anim2.SetBool("Exit", true);
        }
    }

	// Update is called once per frame
    void Update()
    { 
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            aud.PlayOneShot(clp);
            anim.SetBool("NoExit", false);
            anim.SetBool("Exit", true);
        }
    }

    public void Play()
    {
        // Loads the next scene in build order. From scene 0 that is scene 1, the same scene
        // InGameUI's BtnLevels loads.
        Application.LoadLevel(Application.loadedLevel+ 1);
        aud.PlayOneShot(clp);
    }

    public void RateUs()
    {
        aud.PlayOneShot(clp);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.bat.car.driving.simulator");
    }

    public void YesBtn()
    {
        Application.Quit();
        aud.PlayOneShot(clp);
    }
    public void NoBtn()
    {
        anim.SetBool("Exit", false);
        anim.SetBool("NoExit",true);
        aud.PlayOneShot(clp);
    }
    public void SettingBtn()
    {
        anim2.SetBool("NoExit", false);
        anim2.SetBool("Exit", true);
        aud.PlayOneShot(clp);
    }
    public void SettingClose()
    {
        anim2.SetBool("Exit", false);
        anim2.SetBool("NoExit", true);
        aud.PlayOneShot(clp);
    }
    /// <summary>
    /// Tilt, Steering and Buttons each set the two RCC_Settings flags to one of three combinations
    /// and close the settings dialog. Only Steering also saves its choice to PlayerPrefs.
    /// </summary>
    public void Tilt()
    {
        RCC_Settings.Instance. useAccelerometerForSteering=true;
        RCC_Settings.Instance.useSteeringWheelForSteering = false;
        aud.PlayOneShot(clp);
        anim2.SetBool("Exit", false);
        anim2.SetBool("NoExit", true);
    }
    public void Steering()
    {
        RCC_Settings.Instance.useAccelerometerForSteering = false ;
        RCC_Settings.Instance.useSteeringWheelForSteering = true  ;
        PlayerPrefs.SetInt("MobileControll",1);
        PlayerPrefs.SetInt("TiltCont", 0);
        PlayerPrefs.SetInt("Steeringcont",1);
        aud.PlayOneShot(clp);
        anim2.SetBool("Exit", false);
        anim2.SetBool("NoExit", true);
    }
    public void Buttons()
    {
        RCC_Settings.Instance.useAccelerometerForSteering = false ;
        RCC_Settings.Instance.useSteeringWheelForSteering = false;
        aud.PlayOneShot(clp);
        anim2.SetBool("Exit", false);
        anim2.SetBool("NoExit", true);
    }
}
