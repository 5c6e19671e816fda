/*
 * Runs a cooldown after the static-ad button. The tap stores the current time under "HE1", and
 * Update checks it every frame to toggle the spin object and show either a countdown or "Free".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class CreditStaticAd : MonoBehaviour
{
	public AudioClip Click;
	public GameObject spin;
	public GameObject Timer;
	public Text RTime;
	public static  bool Ad_Check;
	bool Ads_Active;

	void Start()
	{
		
	}
	public void StaticAd_Button()
	{
		// The time is saved as a string, so TimeCheck has to parse it back with
		// Convert.ToDateTime.
		PlayerPrefs.SetString ("HE1", Convert.ToString(DateTime.Now));
       Timer.SetActive(true);
        TorreLia.Instance.ShowInterstitialCash();

		       
		
	}
	void Update()
	{
		TimeCheck ();
	}
	public void TimeCheck()
	{
		
		
		if(PlayerPrefs.HasKey("HE1"))
		{
			TimeSpan elapsed = DateTime.Now.Subtract (Convert.ToDateTime (PlayerPrefs.GetString ("HE1")));
			if (elapsed.Minutes > 1)
			{

				spin.SetActive (true);
				RTime.text = "Free";
				Ad_Check = true;
			}
			else if (elapsed.TotalSeconds < 10)
			{
				spin.SetActive (false);
				Timer.SetActive (true);
				// For example, after 3 seconds Minutes is 0 and Seconds is 3, so the label reads
				// "0:7".
				RTime.text =(-(elapsed.Minutes)).ToString()+":"+((10-elapsed.Seconds)).ToString();
				  

			}
			else 
			{
				spin.SetActive(true);
				Ad_Check = true;
				RTime.text = "Free";
			}
		}
		
	}
}
