/*
 * Runs a gameplay scene from start to result. On start it fades out the please-wait overlay,
 * either right away or, when the SDK reports a loaded interstitial, only after Update sees that ad
 * closed. GameOver and LevelComplete share the isOver and isCompleted flags, so only the first of
 * them starts its delayed coroutine; that coroutine swaps the gameplay panel for a result panel
 * and shows a banner. Buttons pause by zeroing Time.timeScale, resume by restoring it, and leave
 * through SceneManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using GoogleMobileAds.Api;

public class GameManager : MonoBehaviour {
	public Animation fadAnimation;
	public GameObject pnLevelComplete,pnGamePlay,pnGameOver,pnPause;
	public GameObject nextButton;

	public GameObject pnPleaseWait;
	public GameObject fadScreen;

	public GameObject all;

	public GameObject rigControls;

	public LevelManager levelManager;

	// Game Over and level Complete conditions
	private bool isCompleted;
	private bool isOver;

	public GameObject emptyGameObject;

	// button click
	public AudioClip buttonClick;
	private AudioSource audioSource;

	// ADS
	private bool waitingForAd, fadeStarted;

	public GameObject btn1, btn2, btn3;

	// Use this for initialization
	void Awake()
	{
		ZalrefenSdk.Instance.ShowSequence (1);
	}

	void Start () {
		audioSource = GameObject.Find ("Canvas").GetComponent<AudioSource> ();
		AudioListener.pause = false;


		if(!levelManager)
		{
			levelManager = FindObjectOfType<LevelManager> ();
		}
		// Only a loaded interstitial defers the fade; any other state fades the overlay over one
		// second now and then deactivates it.
		if (ZalrefenSdk.Instance.DoneWithAds == InterstitalState.Loaded) {
			waitingForAd = true;

		} else {
			pnPleaseWait.GetComponent<Image> ().DOFade (0f, 1f).SetEase (Ease.Linear).OnComplete (delegate() {
				pnPleaseWait.GetComponent<Image> ().gameObject.SetActive (false);
			});
		}

	}

	void Update()
	{
		// fadeStarted makes the fade start only once, even though Update keeps seeing the Closed state
		// on later frames.
		if (waitingForAd && (ZalrefenSdk.Instance.DoneWithAds == InterstitalState.Closed) && (!fadeStarted)) {
			fadeStarted = true;
			pnPleaseWait.GetComponent<Image> ().DOFade (0f, 1f).SetEase (Ease.Linear).OnComplete (delegate() {
				pnPleaseWait.GetComponent<Image> ().gameObject.SetActive (false);
				Debug.Log("time: "+Time.time);
			});
		}
	}

	public void BlinkingScreen()
	{
		fadScreen.SetActive (true);

		fadAnimation.Play ("FadInOut");
		// The 4-second scale tween serves as the timer that hides the fade screen again.
		fadScreen.transform.DOScale (2, 4).OnComplete (delegate () {
			fadScreen.SetActive (false);
		});


	}

	public void btn_Next()
	{
		// Level stops at Levels.Length: with 10 levels, Level 10 stays 10 and the loading scene
		// replays it.
		if (Preferences.Instance.Level < levelManager.Levels.Length) {
			Preferences.Instance.Level++;
		}
		SceneManager.LoadScene("LoadingScene");

	}

	public void btn_MainMenu()
	{
		SceneManager.LoadScene ("MainMenu");
	}

	IEnumerator lateMenuGo()
	{

		pnPleaseWait.SetActive (true);
		yield return new WaitForSeconds (0.5f);
	}



	public void btn_Replay()
	{
		SceneManager.LoadScene ("LoadingScene");
	}

	public void btn_pause()
	{
		if (isCompleted) {
			return;
		}
		pnGamePlay.SetActive (false);
		pnPause.SetActive (true);
		// Zero time scale stalls scaled waits, such as those in the result coroutines, until
		// btn_resume sets it back to 1.
		Time.timeScale = 0;
		ZalrefenSdk.Instance.ShowBanner ();
		ZalrefenSdk.Instance.ShowSequence (2);
	}

	public void btn_resume()
	{
				Time.timeScale = 1;
		pnGamePlay.SetActive (true);
		pnPause.SetActive (false);
		ZalrefenSdk.Instance.HideBanner ();
	}

	public void btn_moreFun()
	{
		Application.OpenURL (ZalrefenSdk.Instance.MoreFunURL ());
	}

	public void btn_rate_Now()
	{
		Application.OpenURL (ZalrefenSdk.Instance.RateUsURL ());
	}

	public void GameOver()
	{
		
		// isOver is set even when the level is already complete, so repeated calls return at once
		// and a completed level never gets the game-over panel.
		if (!isOver) {
			isOver = true;
		} else {
			return;
		}
		Debug.Log ("Game Over Fun");

		if (isCompleted) {
			return;
		}
		StartCoroutine (waitGameOver ());

	}

	public void LevelComplete()
	{
		
		if (!isCompleted) {
			isCompleted = true;
		} else {
			return;
		}
		Debug.Log ("Level Complete Fun");

		if (isOver) {
			return;
		}


		StartCoroutine (waitlevelComplete ());


	}

	IEnumerator waitlevelComplete()
	{
		yield return new WaitForSeconds (3);
		pnGamePlay.SetActive (false);

		pnLevelComplete.SetActive (true);

		if(Preferences.Instance.Level>=10)
		{
			nextButton.SetActive (false);
		}
		// Unlock advances only when the finished level is the highest unlocked one and still below
		// Levels.Length: Level 3, LevelUnlock 3 and 10 levels give LevelUnlock 4, while replaying
		// level 2 changes nothing.
		if ((Preferences.Instance.Level == Preferences.Instance.LevelUnlock) && Preferences.Instance.LevelUnlock < levelManager.Levels.Length) {
			Preferences.Instance.LevelUnlock++;
		}
		ZalrefenSdk.Instance.ShowSequence (2);
		ZalrefenSdk.Instance.ShowBanner ();
	}

	IEnumerator waitGameOver()
	{
		yield return new WaitForSeconds (2);
		pnGameOver.SetActive (true);
		pnGamePlay.SetActive (false);
		ZalrefenSdk.Instance.ShowSequence (2);
		ZalrefenSdk.Instance.ShowBanner ();
	}

}
