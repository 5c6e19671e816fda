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
		// Stored under "HE1" before the ad call; TimeCheck counts from this moment.
		DateTime date = System.DateTime.Now;
		                string datestring = Convert.ToString(date);
                                PlayerPrefs.SetString ("HE1", datestring);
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
			string FirstTime = PlayerPrefs.GetString ("HE1");
			// Parsed with the current culture, as Convert.ToString wrote it; a stored string that
			// fails to parse throws here every frame.
			DateTime datetime = Convert.ToDateTime (FirstTime);
			DateTime currentdatetime = DateTime.Now;
			TimeSpan timesub = currentdatetime.Subtract (datetime);
			if (timesub.Minutes > 1)
			{

				spin.SetActive (true);
				RTime.text = "Free";
				Ad_Check = true;
			}
			else if (timesub.TotalSeconds < 10)
			{
				spin.SetActive (false);
				Timer.SetActive (true);
				// Example: five seconds after the stamp, Minutes is 0 and Seconds is 5, so the
				// label reads "0:5".
				RTime.text =(-(timesub.Minutes)).ToString()+":"+((10-timesub.Seconds)).ToString();
				  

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
