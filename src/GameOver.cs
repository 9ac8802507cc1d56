/*
 * Shows the result screen after a level, picking a panel from the PlayerPrefs string "GameOver"
 * (TimeUp, Crash, LevelComplete or Skip) and reading the "Level", "Time" and "Earning" values the
 * level left behind. It banks the earning, unlocks levels and asks for a rating. Its button
 * handlers either return to the menu or load a level scene after a two-second wait that shows an
 * interstitial ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {

	public GameObject crash;
	public GameObject timeUp;
	public GameObject levelComplete;
	public GameObject skipDialog;
	public GameObject nextButton;
	public GameObject loading;
	public Text earningTxt;
	public Text timeTxt;
	public GameObject dialog;

	public  AudioClip levelCompleteClip;
	public  AudioClip gameOverClip;


	private  AudioSource mAudioSource1 ;
	private  AudioSource mAudioSource2 ;
	private int totalEarning;


	void Awake () 
	{
		// Loads the interstitial early so it is ready by the time wait shows it.
		AdmobAd.Instance().LoadInterstitialAd(true);

	}

	// Use this for initialization
	void Start () {
	
		// Adds this round's earning to the saved total each time this scene starts.
		totalEarning = PlayerPrefs.GetInt ("TotalEarning") + PlayerPrefs.GetInt ("Earning");
		PlayerPrefs.SetInt ("TotalEarning", totalEarning);
		timeTxt.GetComponent<Text> ().text =  PlayerPrefs.GetInt("Time")+ " Sec";
		earningTxt.GetComponent<Text> ().text = "$ " +PlayerPrefs.GetInt("Earning");
		if (PlayerPrefs.GetString ("GameOver") == "TimeUp") 
		{
			GoogleAnalytics.instance.LogScreen("Time up= "+PlayerPrefs.GetInt ("Level"));
			mAudioSource1 = gameObject.AddComponent<AudioSource>();
			mAudioSource1.clip = gameOverClip;
			mAudioSource1.Play();
			timeUp.SetActive (true);
		}

		if (PlayerPrefs.GetString ("GameOver") == "Crash") 
		{
			GoogleAnalytics.instance.LogScreen("Level Failed= "+PlayerPrefs.GetInt ("Level"));
			mAudioSource1 = gameObject.AddComponent<AudioSource>();
			mAudioSource1.clip = gameOverClip;
			mAudioSource1.Play();
			crash.SetActive (true);
		}
		
		if (PlayerPrefs.GetString ("GameOver") == "LevelComplete") 
		{
			GoogleAnalytics.instance.LogScreen("Level Complete= "+PlayerPrefs.GetInt ("Level"));
			// Unlocks a new level only when the newest unlocked one was just won; replaying level
			// 2 with level 5 unlocked changes nothing.
			if(PlayerPrefs.GetInt ("UnlockedLevel") == PlayerPrefs.GetInt ("Level"))
			{
				PlayerPrefs.SetInt ("UnlockedLevel", PlayerPrefs.GetInt ("UnlockedLevel")+1);
			}
			mAudioSource2 = gameObject.AddComponent<AudioSource>();
			mAudioSource2.clip = levelCompleteClip;
			mAudioSource2.Play();

			// Asks for a rating after levels 3, 6, 9 and so on, until the player accepts.
			if(PlayerPrefs.GetInt("RateUs")==0 && PlayerPrefs.GetInt("Level")%3==0)
			{
				dialog.SetActive(true);
			}


			if(PlayerPrefs.GetInt("Level")<15)
			{
				nextButton.SetActive(true);
				levelComplete.SetActive (true);
			}
			
			// Level 15 is the last, so no next button is offered.
			if(PlayerPrefs.GetInt("Level")==15)
			{
				levelComplete.SetActive (true);
				nextButton.SetActive (false);
			}
			
		}

		if (PlayerPrefs.GetString ("GameOver") == "Skip") 
		{
			GoogleAnalytics.instance.LogScreen("Level Skipped= "+PlayerPrefs.GetInt ("Level"));
			skipDialog.SetActive (true);
			nextButton.SetActive(true);
		}

	
	}

	public void Menufunction()
	{
		loading.SetActive (true);
		Application.LoadLevel ("Main Menu");
	}

	public void RestartFunction()
	{
		loading.SetActive (true);
		StartCoroutine ("wait");
	}

	/// <summary>
	/// Does nothing from level 15 on, matching the hidden next button; otherwise it raises Level
	/// and loads that level through wait.
	/// </summary>
	public void NextFunction()
	{	if(PlayerPrefs.GetInt("Level")<15)
		{
			loading.SetActive (true);
			PlayerPrefs.SetInt ("Level", PlayerPrefs.GetInt ("Level")+1);
			StartCoroutine ("wait");
		}

	}

	public void RateYes()
	{

		dialog.SetActive (false);
		Application.OpenURL("market://details?id=com.example.excavatorgame");
		// Setting RateUs to 1 stops the rating dialog from appearing again.
		PlayerPrefs.SetInt ("RateUs", 1);
	}
	
	public void RateNo()
	{
		dialog.SetActive (false);
	}

	IEnumerator wait ()
	{	
		yield return new WaitForSeconds (2f);
		AdmobAd.Instance().ShowInterstitialAd();
		// Scene names are "Level" plus the number, e.g. "Level4"; a restart reloads the current
		// level because only NextFunction raises the number first.
		Application.LoadLevel ("Level" + PlayerPrefs.GetInt ("Level"));
		
		AdsHandler.Instance.LoadAd();
		StopCoroutine ("wait");
	}
}
