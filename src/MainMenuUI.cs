/*
 * Runs the main menu. Start resets global audio pause and time scale, which persist across scene
 * loads, and shows a banner. Each button plays the click sound before it toggles panels, opens an
 * SDK-supplied link or quits.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class MainMenuUI : MonoBehaviour {

	public static bool firstLoad = false;

	public AudioClip BtnClickClip;
	private AudioSource srcBtnClick;

	public GameObject MainMenu;
	public GameObject panelLevel, helpScreen, exit_Panel;

	// Use this for initialization
	void Start () {
		// The click source is added at runtime, so PlaySound only works after Start has run.
		srcBtnClick = gameObject.AddComponent<AudioSource> ();
		AudioListener.pause = false;

		// A scene left while paused would otherwise bring a zero time scale into the menu.
		Time.timeScale = 1;

		ZalrefenSdk.Instance.ShowBanner ();
	}


	public void btn_Play()
	{
		PlaySound ();
		MainMenu.SetActive (false);
		panelLevel.SetActive (true);
	}

	public void btn_RemoveAds()
	{
		PlaySound ();
	}

	public void btn_help()
	{
		PlaySound ();
		MainMenu.SetActive (false);
		helpScreen.SetActive (true);
	}

	public void btn_help_Back()
	{
		PlaySound ();
		MainMenu.SetActive (true);
		helpScreen.SetActive (false);
	}

	public void btn_More_Fun()
	{
		PlaySound ();
		Application.OpenURL (ZalrefenSdk.Instance.MoreFunURL());
	}

	public void btn_RateUs()
	{
		PlaySound ();
		Application.OpenURL (ZalrefenSdk.Instance.RateUsURL());
	}

	public void btn_Exit()
	{
		PlaySound ();
		exit_Panel.SetActive (true);
	}

	public void btn_Exit_Yes()
	{
		PlaySound ();
		Application.Quit ();
	}

	public void btn_Exit_No()
	{
		PlaySound ();
		exit_Panel.SetActive (false);
		MainMenu.SetActive (true);
	}

	/// <summary>
	/// Each call reassigns the clip and restarts playback, so a quick second click cuts off the
	/// first.
	/// </summary>
	public void PlaySound(){
		srcBtnClick.clip = BtnClickClip;
		srcBtnClick.Play ();
	}
}
