/*
 * Handles menu buttons. Each one plays the click clip at this object's position, then shows or
 * hides the exit panel, quits the application, or opens an external page.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class GameQuit: MonoBehaviour 
{

	public AudioClip Click;
	public GameObject ExitPannel;

	public void Exit()
	{       
       
        AudioSource.PlayClipAtPoint(Click, transform.position);


            // An interstitial is requested before the panel appears. Exit_Yes or Exit_No then
            // closes out the panel.
            TorreLia.Instance.ShowInterstitial();
            ExitPannel.SetActive(true);
      
                                   
				
	}

	public void Exit_Yes()
	{
										     AudioSource.PlayClipAtPoint (Click, transform.position);

											 // Application.Quit has no effect in the Unity editor,
											 // so this only closes built players.
											 Application.Quit();

											   


	}
	public void Exit_No()
	{	
												    AudioSource.PlayClipAtPoint (Click, transform.position);


                                            ExitPannel.SetActive (false);
											
						    
	}
	public void RateUS()
	{
		AudioSource.PlayClipAtPoint(Click, transform.position);
		
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.bubble.shooter.classical.shooter");

	}

	public void PrivacyPolicy()
	{
		AudioSource.PlayClipAtPoint(Click, transform.position);
		
		Application.OpenURL("https://policy.example/2019/07/privacy-policy.html");
		}
	}
