/*
 * Grants gems and lives for a rewarded Unity video ad, then locks the button for a cooldown. A tap
 * credits the rewards if Ad_Check is open and an ad is ready. ShowAD then closes Ad_Check and
 * shows the ad. The callback stores the finish time under "HE", or reopens Ad_Check if the ad was
 * skipped or failed. Update calls TimeCheck every frame, and TimeCheck reads "HE" to keep
 * Ad_Check, the spin object and the label in step.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using System.Collections.Generic;
public class CreditVideoAdd : MonoBehaviour
{
    public string unityID;
    public AudioClip Click;
    public GameObject spin;
    public GameObject Timer;
    public Text RTime;
    /// <summary>
    /// Ad_Check gates both the reward and ShowAD. It starts true in Start and is later set by the
    /// callback and by TimeCheck.
    /// </summary>
    bool Ad_Check, adFinished;


    void Start()
    {
        Ad_Check = true;
        Advertisement.Initialize(unityID);
       

    }

    public void FiveStarButton()
    {

        // Rewards are credited on a tap that lets a ready ad through, before it shows and whatever
        // its result. GetInt returns 0 for a missing key, so the first grant gives 10.
        if (Ad_Check == true && Advertisement.IsReady())
        {
            PlayerPrefs.SetInt("Gems", PlayerPrefs.GetInt("Gems") + 10);
            PlayerPrefs.SetInt("Lifes", PlayerPrefs.GetInt("Lifes")+10);
        }
        AudioSource.PlayClipAtPoint(Click, transform.position);

        Analytics.CustomEvent("Unity_Video_Ad", new Dictionary<string, object>());
       ShowAD();


    }

    public void ShowAD(string zone = "rewardedVideo")
    {
        if (Ad_Check == true)
        {

            // Closed before Show so that repeat taps during the ad cannot start a second one. Only
            // the callback or TimeCheck reopens it.
            Ad_Check = false;
            ShowOptions options = new ShowOptions();
            options.resultCallback = AdCallbackHandler;

            Advertisement.Show(zone, options);

        }

    }

    void AdCallbackHandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
               
				adFinished = true;

                // Only a finished ad starts the cooldown. A skipped or failed ad leaves "HE"
                // unchanged.
                PlayerPrefs.SetString("HE", Convert.ToString(DateTime.Now));
                Timer.SetActive(true);
                print("Show");
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad Skipped");
                Ad_Check = true;
                break;
            case ShowResult.Failed:
                Debug.Log("Ad failed");
                Ad_Check = true;
                break;
        }
    }
    void Update()
    {
        TimeCheck();
    }

    public void TimeCheck()
    {


        if (PlayerPrefs.HasKey("HE"))
        {
            // The countdown branch tests the span's total seconds; the label uses its components.
            TimeSpan elapsed = DateTime.Now.Subtract(Convert.ToDateTime(PlayerPrefs.GetString("HE")));
            // Once the countdown window has passed, both this branch and the else branch reopen
            // Ad_Check, clear the "Check" key and show "Free".
            if (elapsed.Minutes > 1)
            {
                Ad_Check = true;

                spin.SetActive(true);
                PlayerPrefs.DeleteKey("Check");
                RTime.text = "Free";
            }
            else if (elapsed.TotalSeconds < 10)
            {
                spin.SetActive(false);
                Ad_Check = false;
                Timer.SetActive(true);
                RTime.text = (-(elapsed.Minutes)).ToString() + ":" + ((10 - elapsed.Seconds)).ToString();


            }
            else
            {


                Ad_Check = true;
                spin.SetActive(true);
                PlayerPrefs.DeleteKey("Check");

               
               
                RTime.text = "Free";
            }
        }

    }
}
