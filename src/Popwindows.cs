/*
 * Runs one level's timer and result popups. Awake shows only the car saved in PlayerPrefs. Start
 * picks the level's time limit from MadLevel.arguments and freezes time until OkCanvas resumes it,
 * and Update counts down and calls LevelFail at zero. LevelFail and LevelUp lock the bikes and the
 * pause button, then coroutines play a sound and open the fail or success panel after a delay.
 * LevelUp adds a time bonus to the "PlayerScore" PlayerPrefs value, which every score label
 * re-reads each frame. The static gameEnd flag stops the countdown, and next, restart, back and
 * menu leave the scene through MadLevel or Application.LoadLevel.
 */
using UnityEngine;
using System.Collections;
using MadLevelManager;
using UnityEngine.UI;
using System.Linq;

public class Popwindows : MonoBehaviour {
	
	public static Popwindows instance;
	public GameObject okCanvas;
	public GameObject success;
	public GameObject fail;
	public GameObject pause;
	bool completed;
	public Image Health;
	public Text Cash;
	/// <summary>
	/// Seconds allowed per level, indexed by ActiveNo; a level argument of "3" reads element 2.
	/// </summary>
	public float [] timeForEachLevel;
	public int ActiveNo;

	[HideInInspector]
	public bool failLevel;
	[HideInInspector]
	public bool level_up;
	[HideInInspector]
	public bool level_Start;
	[HideInInspector]
	public bool  Crash;
	/// <summary>
	/// Static, so it outlives a scene reload; Start resets it to false before the countdown can
	/// run.
	/// </summary>
	public static bool gameEnd;
	public Text failScore;
	public Text PauseScore;
	public Text totalScore;
	public Text levelScore;
	public Text timer;
	public Button pausebtn;
	public float myTimer = 250f;


	public GameObject[] players;

	void Awake()
	{
		// Enables only the car whose GameObject name equals the saved "PlayerCar" string; if no
		// name matches, every car stays disabled.
		foreach(GameObject obj in players)
		{
			if(obj.name == PlayerPrefs.GetString("PlayerCar"))
			{
				obj.SetActive(true);
			}
			else
			{
				obj.SetActive(false);
			}
		}
	}

	// Use this for initialization
	void Start () {
		allAds.chartboostAdsInter ();
		gameEnd = false;
		// MadLevel.arguments must be a whole number from 1 to the array length, or int.Parse or
		// the index below throws.
		ActiveNo = int.Parse (MadLevel.arguments) - 1;
		myTimer = timeForEachLevel [ActiveNo];


		// With timeScale at 0, Time.deltaTime is 0, so the countdown in Update holds until
		// OkCanvas sets it back to 1.
		Time.timeScale = 0;
		// A second instance has already set its timer but returns here before hiding its panels.
		if (instance == null) {
						instance = this;
				} else {
						return;
				}
		success.SetActive (false);
		pause.SetActive (false);
		fail.SetActive (false);
		// Image clamps fillAmount to the 0–1 range, so this shows a full bar.
		this.Health.fillAmount = 250;


	}
	// Update is called once per frame
	void Update () {
		// Labels re-read PlayerPrefs every frame, so the bonus written by LevelUp appears without
		// further updates.
		failScore.text = PlayerPrefs.GetInt ("PlayerScore").ToString();
		totalScore.text = PlayerPrefs.GetInt ("PlayerScore").ToString ();
		PauseScore.text = PlayerPrefs.GetInt ("PlayerScore").ToString ();
		Cash.text = PlayerPrefs.GetInt ("PlayerScore").ToString ();
		if (!gameEnd) {
			if (myTimer > 0) {
				myTimer -= Time.deltaTime;
				timer.text = Mathf.FloorToInt (myTimer).ToString ();
			} else if (myTimer <= 1) {
				myTimer = 0;
				LevelFail ();
				timer.text = 0.ToString ();
				gameEnd = true;
			}
		} 
	}

	public void LevelFail()
	{
		pausebtn.interactable = false;
		// Needs players to hold at least three entries, each carrying a BikeControl.
		players [0].GetComponent <BikeControl> ().enabled = false;
		players [1].GetComponent <BikeControl> ().enabled = false;
		players [2].GetComponent <BikeControl> ().enabled = false;
		StartCoroutine ("waitForLevelFail");
		gameEnd = true;
	}
	IEnumerator waitForLevelFail()
	{
		// WaitForSeconds counts scaled time, so this delay stalls while timeScale is 0.
		yield return new WaitForSeconds (1);
		AudioSource.PlayClipAtPoint (Sound_Fail, Camera.main.transform.position);
		fail.SetActive (true);


	}
	
	public void LevelUp()
	{
		pausebtn.interactable = false;
		int curScore = PlayerPrefs.GetInt ("PlayerScore");
		players [0].GetComponent <BikeControl> ().enabled = false;
		players [1].GetComponent <BikeControl> ().enabled = false;
		players [2].GetComponent <BikeControl> ().enabled = false;

		// SuccesTrig lets the bonus be added once per scene; a repeat call writes the unchanged
		// score back. Example: 43.2 s left gives 4000, so a score of 1200 becomes 5200; under 20 s
		// gives 1000.
		if (!SuccesTrig) {
			int bonus;
			if(myTimer >=50)
			{
			bonus = 5000;
			curScore = curScore + bonus;
			}
			else if(myTimer >= 40)
			{
				bonus = 4000;
				curScore = curScore + bonus;
			}
			else if(myTimer >= 30)
			{
				bonus = 3000;
				curScore = curScore + bonus;
			}
			else if(myTimer >= 20)
			{
				bonus = 2000;
				curScore = curScore + bonus;
			}
			else
			{
				bonus = 1000;
				curScore = curScore + bonus;
			}

			SuccesTrig = true;
			levelScore.text = bonus.ToString ();
		}
		
		PlayerPrefs.SetInt ("PlayerScore", curScore);


		StartCoroutine("waitForLevelUp");
		gameEnd = true;
	}
	public bool SuccesTrig;
	/// <summary>
	/// Closes the opening panel and starts the clock, showing an AdMob interstitial if one is
	/// loaded or calling StartInterstitialAd otherwise.
	/// </summary>
	public void OkCanvas()
	{
		allAds.adMobInt ();
		Time.timeScale = 1;
		okCanvas.SetActive (false);
	}
	
	IEnumerator waitForLevelUp()
	{
		
		yield return new WaitForSeconds (2);
		AudioSource.PlayClipAtPoint (Sound_Win, Camera.main.transform.position);
		success.SetActive (true);
	}
	
	public void menu()
	{
		Application.LoadLevel ("MainMenu");
	}

	public AudioClip Sound_Win;
	public AudioClip Sound_Fail;
	
	public void next()
	{
		// Restores time first, because the 2-second wait in WaitForAnimation uses scaled time.
		Time.timeScale = 1;
		allAds.unityAdsWLeadbolt ();
		completed = true;
		MarkLevelCompleted ();
		StartCoroutine ("WaitForAnimation");
	}


	public void Pause()
	{
		pausebtn.interactable = false;
		StartCoroutine ("PausewaitAnimation");
	}
	
	/// <summary>
	/// Gameplay keeps running for one second after the button press, then the panel opens and time
	/// freezes; resume undoes both.
	/// </summary>
	IEnumerator PausewaitAnimation()
	{
		yield return new WaitForSeconds (1);
		pause.SetActive (true);
		Time.timeScale = 0;
	}
	
	public void back()
	{
		success.SetActive (false);
		Time.timeScale =1;
		pausebtn.interactable = true;
		Application.LoadLevel ("MainMenu");
	}
	public void restart()
	{
		allAds.adMobIntWithUnity ();
		// timeScale is global and survives scene loads, so it is reset before the reload.
		Time.timeScale =1;
		Application.LoadLevel(Application.loadedLevel);
		pausebtn.interactable = true;
	}

	public void Rate()
	{
		Application.OpenURL ("market://details?id=" + allAds.PACKAGE_NAME);
	}
	public void resume()
	{
		pause.SetActive (false);
		pausebtn.interactable = true;
		Time.timeScale =1;
	}

	IEnumerator WaitForAnimation() {

		yield return new WaitForSeconds(2);
		if (completed) {
			// Continues through the MadLevel extension when possible, else opens the "LevelSelect"
			// scene if the group has another level, else falls back to LoadLevelSelectScreen.
			if (MadLevel.hasExtension && MadLevel.CanContinue ()) {
				MadLevel.Continue ();
			} else if (MadLevel.HasNextInGroup (MadLevel.Type.Level)) {
				Application.LoadLevel ("LevelSelect");
			} else {
				LoadLevelSelectScreen ();
			}
		} else {
			LoadLevelSelectScreen ();
		}

	}


	private void MarkLevelCompleted() {
		MadLevelProfile.SetCompleted (MadLevel.currentLevelName, true);
		completed = true;
	}
	
	/// <summary>
	/// Prefers a level named "MainLevel"; otherwise loads the lowest-order level of type Other in
	/// the current group, logging an error when none exists.
	/// </summary>
	public void LoadLevelSelectScreen() {
		if (MadLevel.activeConfiguration.FindLevelByName ("MainLevel") != null) {
			MadLevel.LoadLevelByName ("MainLevel");
		} else {
		string currentGroup = MadLevel.currentGroupName;
		MadLevelConfiguration.Group group = MadLevel.activeConfiguration.FindGroupByName (currentGroup);
		
		var levels = MadLevel.activeConfiguration.levels
			.Where (level => level.groupId == group.id && level.type == MadLevel.Type.Other)
				.OrderBy (level => level.order);
		
		MadLevelConfiguration.Level otherLevel = levels.FirstOrDefault ();
		
		if (otherLevel != null) {
			MadLevel.LoadLevelByName (otherLevel.name);
		} else {
			// otherwise we cannot resolve this
			Debug.LogError ("Cannot found level to get back to :-(");
		}
		}
	}
	
}
