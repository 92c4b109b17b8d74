/*
 * Runs the HUD and session flow of a driving level. Start reads the level number from PlayerPrefs
 * to set the time limit and passenger target. Update then calls gameCalculation every frame to
 * count down the level clock and a per-passenger drop clock and to drain the fuel gauge. That
 * method reads GameManager's passenger list and RayCastControllerScript's delivered count, then
 * loads the "Game Over" scene with a result string, time and earnings stored in PlayerPrefs.
 * Pause, exit and empty-tank states slow Time.timeScale to 0.001 rather than zero, and their
 * resume or refill handlers set it back to 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HoodScript : MonoBehaviour
{
		/// <summary>
		/// Set in Awake so other scripts, and CutXpsForFuel, can reach the live HUD; if several
		/// exist, the last one to wake wins.
		/// </summary>
		public static HoodScript instance;
		public GameObject pauseMenu;
		public GameObject loading;
		public GameObject fuel;
		public GameObject fuellow;
		public GameObject dollarSign;
		public GameObject exitpanel;
		public GameObject goodJob;
		public GameObject gameComplete;
		public GameObject gameFailed;
		public GameObject refilTankDlg;
		public GameObject insuficientCash;
		public GameObject controls;
		public GameObject passengermissed;
		public Text timeText;
		public Text passengerDropTime;
		public Text passengerEarning;
		public AudioClip buttonclick;
		public AudioClip screemEffect;
		public AudioClip dollarEffect;
		public AudioClip hornEffect;
		/// <summary>
		/// Index 0 is typed at Start and index 7 when a paid refill is refused, so the array needs
		/// at least eight entries for that path.
		/// </summary>
		public string[] messages;
		public Text infomessages;
		[HideInInspector]
		public int totalPassengers;
		[HideInInspector]
		public float levelTime;
		[HideInInspector]
		public float passengerTime;
		[HideInInspector]
		public bool isPause;
		[HideInInspector]
		public bool gameOver;
		[HideInInspector]
		public bool endPosition;
		[HideInInspector]
		public bool picDone;
		/// <summary>
		/// Remaining level seconds, filled by setLevelValues and reduced by Time.deltaTime in
		/// gameCalculation.
		/// </summary>
		[HideInInspector]
		public float mytime;
		[HideInInspector]
		public float timeBarValue;
		[HideInInspector]
		public float totalTime;
		[HideInInspector]
		public int earning;
		/// <summary>
		/// Gauge fill after this frame's drain, compared against the 0.5, 0.25 and 0 thresholds.
		/// </summary>
		private float amount;
		private System.TimeSpan remainTime;
		private RayCastControllerScript raycastObj;
		private GameManager gameManagerObj;
		public AudioSource timeWarning;
		public AudioSource source;
		/// <summary>
		/// True while the exit confirmation is open; Update uses it to decide whether Escape opens
		/// or closes that panel.
		/// </summary>
		private bool isExit;
		public GameObject map;
		public GameObject helpScreen;
		public GameObject dashboard;

		void Awake ()
		{
				instance = this;
		}

		void Start ()
		{
				if (Application.platform == RuntimePlatform.Android) {
						GoogleAnalytics.instance.LogScreen ("Game Play");
				}
				// Shows the help screen on level 1, or when no level has been stored yet (GetInt
				// returns 0).
				if (PlayerPrefs.GetInt ("Level") < 2)
						helpScreen.SetActive (true);

				infomessages.GetComponent<Typing> ().Typer (messages [0], 1);
				remainTime = System.TimeSpan.FromSeconds (mytime);
				AudioListener.volume = 1;
				gameManagerObj = FindObjectOfType<GameManager> ();
				raycastObj = FindObjectOfType<RayCastControllerScript> ();
				Time.timeScale = 1;
				// Must run before the next line so totalTime captures the level's limit and not
				// the Inspector value; it also zeroes this level's Earning.
				setLevelValues ();
				totalTime = mytime;
				timeBarValue = 1f;
		}

		public void HideHelp ()
		{
				ClickFun ();
				helpScreen.SetActive (false);
		}

		void Update ()
		{
				remainTime = System.TimeSpan.FromSeconds (mytime);
				gameCalculation ();
				if (remainTime > System.TimeSpan.FromSeconds (60)) {
						// Above 60 s the time shows as "m:ss", so 300 s shows "5:00" and 600 s
						// "10:00".
						timeText.text = " " + remainTime.ToString ("m\\:ss");
				} else {
						// At or below 60 s, this shows only the seconds field of the TimeSpan
						// text. For example, 45.3 s gives "00:00:45.3000000", and characters 6–7
						// give "45 Sec".
						timeText.text = " " + remainTime.ToString ().Substring (6, 2) + " Sec";
				}

				// Escape toggles the exit panel unless the pause menu is open, in which case it
				// resumes instead.
				if (Input.GetKeyDown (KeyCode.Escape) && !isPause && !isExit) {
						ClickFun ();
						// 0.001 instead of 0 keeps time nearly frozen while still moving a little,
						// so Update and gameCalculation keep running.
						Time.timeScale = 0.001f;
						map.SetActive (false);
				
						exitpanel.SetActive (true);
						isExit = true;
						
				} else if (Input.GetKeyDown (KeyCode.Escape) && isPause) {
						ClickFun ();
						ResumeFun ();				
				} else if (Input.GetKeyDown (KeyCode.Escape) && isExit) {
						ClickFun ();
						map.SetActive (true);
						Time.timeScale = 1;
						exitpanel.SetActive (false);
						isExit = false;
				}
		}

		public void Goaway ()
		{
				CancelInvoke ("Goaway");
				// Slides the missed-passenger banner off to x = -2000 over 1 s; ignoring time
				// scale lets it animate while the game is slowed.
				LeanTween.move (passengermissed.GetComponent<RectTransform> (), new Vector3 (-2000, 0, 0), 1).setEaseSpring ().setIgnoreTimeScale (true);
		}


		void GameOverFun ()
		{
				CancelInvoke ("GameOverFun");
				gameOver = true;
		}

		/// <summary>
		/// Skips the clocks and fuel while paused, but the game-over checks further down run every
		/// frame regardless.
		/// </summary>
		public void gameCalculation ()
		{
				if (!isPause) {
						passengerEarning.text = "$ " + PlayerPrefs.GetInt ("Earning");
						if (picDone) {
								passengerTime = passengerTime - Time.deltaTime;
								passengerDropTime.text = (int)passengerTime + " sec";
								// Under 11 s, the drop timer pulses red; at 0 the missed banner
								// slides in and is pulled away 2 s later by Goaway.
								if (passengerTime < 11) {
										passengerDropTime.GetComponent<bubbleEffect> ().enabled = true;
										passengerDropTime.color = Color.red;
										
										if (passengerTime <= 0) {
												passengerDropTime.GetComponent<bubbleEffect> ().enabled = false;
												passengerDropTime.color = Color.white;
												passengerDropTime.text = "00:00 sec";
												LeanTween.move (passengermissed.GetComponent<RectTransform> (), new Vector3 (0, 0, 0), 1).setEaseSpring ().setIgnoreTimeScale (true);
												Invoke ("Goaway", 2);
												// If passengers remain, this advances to the next
												// one. With three children and tempNum 0, tempNum
												// becomes 1, child 0 is hidden, and child 1 appears
												// after 1.5 s.
												if (gameManagerObj.tempNum != gameManagerObj.childPassengers.Count - 1) {
														gameManagerObj.tempNum += 1;
														gameManagerObj.childPassengers [gameManagerObj.tempNum - 1].SetActive (false);
														Invoke ("DisableCurrentChild", 1.5f);
														ResetPassengerTimeText ();
														picDone = false;

												} else if (gameManagerObj.tempNum == gameManagerObj.childPassengers.Count - 1) {
														// On the last passenger, one delivered passenger is
														// enough to complete the level; with none, gameOver
														// is set after 3 s. picDone false stops this branch
														// repeating next frame.
														picDone = false;
														if (raycastObj.currentPassengers == totalPassengers || raycastObj.currentPassengers >= 1) {
																raycastObj.LevelCompleteCoroutine ();
														} else {
																Invoke ("GameOverFun", 3f);
														}
												}
										}
								}	
						}

						mytime = mytime - Time.deltaTime;
						if (mytime < 11) {
								timeText.GetComponent<bubbleEffect> ().enabled = true;
								timeText.color = Color.red;

						}
						// Fuel drains by 0.0048 of the bar per second of game time, so a full tank
						// lasts about 208 s.
						amount = fuel.GetComponent<Image> ().fillAmount -= 0.0048f * Time.deltaTime;
						// Half a tank turns the gauge yellow, and a quarter turns it red and shows
						// the low-fuel warning.
						if (amount <= 0.5) {
								fuel.GetComponent<Image> ().color = Color.yellow;
						}
						if (amount <= 0.25) {
								fuel.GetComponent<Image> ().color = Color.red;
								fuellow.SetActive (true);
						}
						
						// An empty tank slows time, hides the map and opens the refill dialog;
						// SpendDoller, WatchAdForFuel or NoCash end this state.
						if (amount <= 0) {
								fuellow.SetActive (false);
								refilTankDlg.SetActive (true);
								map.SetActive (false);
								Time.timeScale = 0.001f;
								Camera.main.GetComponent<AudioSource> ().mute = true;
						}
				}
				
				// endPosition is set by the time-up branch below or elsewhere; this records the
				// remaining seconds as a completed level.
				if (endPosition && !gameOver) {
						PlayerPrefs.SetInt ("Time", (int)mytime);
						PlayerPrefs.SetString ("GameOver", "LevelComplete");
						SceneManager.LoadScene ("Game Over");
				}
				// At time up with at least one delivery, this only sets endPosition, so the
				// completion is saved at the check above on the next frame.
				if (mytime <= 0) {
						if (raycastObj.currentPassengers >= 1) {
								endPosition = true;
						} else {
								gameOver = true;
								PlayerPrefs.SetInt ("Earning", 0);
								PlayerPrefs.SetInt ("Time", 0);
								PlayerPrefs.SetString ("GameOver", "TimeUp");
								SceneManager.LoadScene ("Game Over");
						}
				}	
				// Time up keeps its own result; any other path that sets gameOver lands here, reports
				// a crash and clears this level's earnings.
				else if (gameOver) {
						PlayerPrefs.SetInt ("Earning", 0);
						PlayerPrefs.SetInt ("Time", (int)mytime);
						PlayerPrefs.SetString ("GameOver", "Crash");
						SceneManager.LoadScene ("Game Over");
				}
				if (mytime < 11) {
						timeText.GetComponent<bubbleEffect> ().enabled = true;
						// Activating this object also turns on the countdown warning sound.
						timeWarning.gameObject.SetActive (true);
						timeText.color = Color.red;
				}
		}

		public void pauseFunction ()
		{
				ClickFun ();
				Time.timeScale = 0.001f;
				// Setting isPause freezes the clocks and fuel in gameCalculation and makes Escape
				// resume.
				isPause = true;
		
				map.SetActive (false);
				if (Application.platform == RuntimePlatform.Android) {
						AdmobScript.instance.showInterstitial ();
				}
				pauseMenu.SetActive (true);
				Camera.main.GetComponent<AudioSource> ().mute = false;
		}
	
		public void SpendDoller ()
		{
				// A refill costs 50 of the stored TotalEarning, so 120 leaves 70. Below 50, only
				// the insufficient-cash panel appears, and the game stays slowed.
				if (PlayerPrefs.GetInt ("TotalEarning") >= 50) {
						fuel.GetComponent<Image> ().color = Color.white;
						map.SetActive (true);
						PlayerPrefs.SetInt ("TotalEarning", PlayerPrefs.GetInt ("TotalEarning") - 50);
						refilTankDlg.SetActive (false);
						fuellow.SetActive (false);
						Time.timeScale = 1;
						fuel.GetComponent<Image> ().fillAmount = 1;
						Camera.main.GetComponent<AudioSource> ().mute = false;
				} else { 
						insuficientCash.SetActive (true);
				}
		}

		/// <summary>
		/// Ends the level with the same result as a crash: zero earnings and the Crash result.
		/// </summary>
		public void NoCash ()
		{
				PlayerPrefs.SetInt ("Earning", 0);
				PlayerPrefs.SetInt ("Time", (int)mytime);
				PlayerPrefs.SetString ("GameOver", "Crash");
				SceneManager.LoadScene ("Game Over");
		}
	
		void setLevelValues ()
		{
				PlayerPrefs.SetInt ("Earning", 0);
				// Levels 1–20 get fixed limits; any other value leaves mytime and totalPassengers
				// at their Inspector values.
				switch (PlayerPrefs.GetInt ("Level")) {
				case 1:
						mytime = 300;
						totalPassengers = 1;
						break;
				case 2:
						mytime = 350;
						totalPassengers = 1;
						break;
				case 3:
						mytime = 350;
						totalPassengers = 1;
						break;
				case 4:
						mytime = 400;
						totalPassengers = 1;
						break;
				case 5:
						mytime = 400;
						totalPassengers = 1;
						break;
				case 6:
						mytime = 400;
						totalPassengers = 2;
						break;
				case 7:
						mytime = 450;
						totalPassengers = 2;
						break;
				case 8:
						mytime = 450;
						totalPassengers = 2;
						break;
				case 9:
						mytime = 450;
						totalPassengers = 2;
						break;
				case 10:
						mytime = 450;
						totalPassengers = 2;
						break;
				case 11:
						mytime = 500;
						totalPassengers = 3;
						break;
				case 12:
						mytime = 600;
						totalPassengers = 3;
						break;
				case 13:
						mytime = 650;
						totalPassengers = 3;
						break;
				case 14:
						mytime = 700;
						totalPassengers = 3;
						break;
				case 15:
						mytime = 750;
						totalPassengers = 3;
						break;
				case 16:
						mytime = 800;
						totalPassengers = 4;
						break;
				case 17:
						mytime = 850;
						totalPassengers = 4;
						break;
				case 18:
						mytime = 900;
						totalPassengers = 4;
						break;
				case 19:
						mytime = 950;
						totalPassengers = 4;
						break;
				case 20:
						mytime = 1000;
						totalPassengers = 4;
						break;
				}
		}

		public void MenuFun ()
		{
				ClickFun ();
				loading.SetActive (true);
				SceneManager.LoadScene ("Vehicle Selection");
		}
	
		public void RestartFun ()
		{
				ClickFun ();
						if (Application.platform == RuntimePlatform.Android) {
								UnityAdsHelper.ShowAd ();
						}
						// Time scale is restored first because WaitForSeconds in waitforLevelLoad
						// counts scaled time; at 0.001 the 2 s wait would take far longer.
						Time.timeScale = 1;
						loading.SetActive (true);
						StartCoroutine (waitforLevelLoad ());
				}
	
				public void ResumeFun ()
				{
						ClickFun ();
						map.SetActive (true);
						Time.timeScale = 1;
						pauseMenu.SetActive (false);
						Camera.main.GetComponent<AudioSource> ().mute = false;
						AudioListener.volume = 1;
						isPause = false;
				}

				/// <summary>
				/// Keeps the loading panel on screen for 2 s before reloading the GamePlay scene.
				/// </summary>
				IEnumerator waitforLevelLoad ()
				{
		yield return new WaitForSeconds (2);
		SceneManager.LoadScene ("GamePlay");
		StopCoroutine (waitforLevelLoad ());
	}

		void DisableCurrentChild ()
		{
				// Activates the passenger at tempNum, which gameCalculation has already advanced
				// to the next one.
				gameManagerObj.childPassengers [gameManagerObj.tempNum].SetActive (true);
		}

		public void HornFun ()
		{
				source.PlayOneShot (hornEffect, 1);
		}

		public void DollarFun ()
		{
				source.PlayOneShot (dollarEffect, 1);
		}

		public void ClickFun ()
		{
				source.PlayOneShot (buttonclick, 1);
		}

		/// <summary>
		/// Undoes the red pulse: green text, scale 1, and any running iTween on the label stopped.
		/// </summary>
		public void ResetPassengerTimeText ()
		{
				passengerDropTime.color = Color.green;
				passengerDropTime.transform.localScale = new Vector3 (1, 1, 1);
				iTween.Stop (passengerDropTime.gameObject);
		}

		/// <summary>
		/// Refills the tank at no cash cost and restores time, audio and the map.
		/// </summary>
		public void WatchAdForFuel ()
		{
				Time.timeScale = 1;
				fuellow.SetActive (false);
				UnityAdsHelper.ShowAd ();
				map.SetActive (true);
				refilTankDlg.SetActive (false);
				AudioListener.volume = 1;
				fuel.GetComponent<Image> ().fillAmount = 1;
				fuel.GetComponent<Image> ().color = Color.white;
				Camera.main.GetComponent<AudioSource> ().mute = false;
		}

		public void CutXpsForFuel ()
		{
				// Needs strictly more than 50, so a balance of exactly 50 is refused here. A
				// refusal shows messages[7] and ends the level 2 s later through Wait.
				if (PlayerPrefs.GetInt ("TotalEarning") > 50) {
						PlayerPrefs.SetInt ("TotalEarning", PlayerPrefs.GetInt ("TotalEarning") - 50);
						fuel.GetComponent<Image> ().fillAmount = 1;
						Time.timeScale = 1;
						AudioListener.volume = 1;
				} else {
						instance.infomessages.GetComponent<Typing> ().Typer (instance.messages [7], 1);
						Invoke ("Wait", 2);
				}
		}

		void Wait ()
		{
				// gameCalculation turns this flag into a Crash result on the next frame.
				gameOver = true;

		}

		/// <summary>
		/// Confirms the exit and leaves for level selection.
		/// </summary>
		public void Yes ()
		{
				ClickFun ();
				SceneManager.LoadScene ("Level Selection");
				
		}

		/// <summary>
		/// Cancels the exit and restores normal time and the map.
		/// </summary>
		public void No ()
		{
				ClickFun ();
				map.SetActive (true);
				Time.timeScale = 1;
				exitpanel.SetActive (false);
				isExit = false;
		}
}
