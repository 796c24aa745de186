/*
 * Runs the end-of-level sequence. Entering the trigger freezes the player, starts the winning
 * music and fireworks, captures the score and starts two coroutines. After 2 seconds FixedUpdate
 * begins its work, and after 5 seconds the player may stop even without touching the platform.
 * Until then the player is forced to run. After that the score counts up one step per 50 ms of
 * wall-clock time, triggering gem animations. Once the count passes the score, the HideList
 * renderers are hidden, the winning UI is shown and the best score is saved.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
public class TALTADORWinningPlatform : MonoBehaviour {
	public GameObject TopGem;
	public GameObject LeftGem;
	public GameObject RightGem;
	public AudioSource DiamondSoundFX;
	public TextMesh TextObject;
	/// <summary>
	/// Stopwatch measures real time, so the count-up is not slowed by Time.timeScale.
	/// </summary>
	private Stopwatch timer = new Stopwatch();
	private long fillTime = 50; //miliseconds 
	public GameObject[] FireWorks;
	public AudioSource FireworkSFX;
	public AudioSource WinningMusic;
	public GameObject[] HideList;
	public GameObject[] DisableList;
	public bool IsBossLevel;

	private GameObject playerObject;
	private bool allowStart;

	private bool start;

	private int totalCount;
	private int shownCount;

	private bool winningUIShown;

	public int GemsCollected;

	public GameObject BackgroundLayer;
	public bool NoBackgroundAnimation;
	// Use this for initialization
	void Start () {
		// Without the Appear animation, the background is made fully opaque and its children are
		// shown at start.
		if(NoBackgroundAnimation){
			((SpriteRenderer)BackgroundLayer.renderer).color = new Color(1,1,1,1);
			foreach(Transform tr in BackgroundLayer.transform){
				tr.gameObject.SetActive(true);
				if(tr.renderer!=null){
					tr.renderer.enabled=true;
				}
			}
		}
	}

	/* WE are waiting 5 seconds so the run is visible
	 */
	private IEnumerator extraCheck(){
		yield return new WaitForSeconds(5);
		if(!allowStart){
			allowStart=true;
		}
	}

	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag=="Player"){
			if(IsBossLevel){
				// Boss levels always score 100, so the count reaches 90 and all three gems appear.
				TALTADORGameData.ContextMenuController.Score=100;
			}

			totalCount = TALTADORGameData.ContextMenuController.Score;
			playerObject = other.gameObject;
			if(Camera.main.GetComponent<TALTADORCameraController>()!=null){
				playerObject.transform.position = new Vector3(playerObject.transform.position.x,playerObject.transform.position.y,playerObject.transform.position.z-0.03f);
				Camera.main.GetComponent<TALTADORCameraController>().HorizontalAlignment=0.2f;
			}
			playerObject.GetComponent<TALTADORCharacterController>().WinningFreeze=true;
			StartCoroutine("delayStart");

			TALTADORDontDestroy music =  FindObjectOfType<TALTADORDontDestroy>();
			if(music!=null){
				music.audio.Stop();
			}

			TALTADORLoadScreen.IsWinningScreen=true;

			WinningMusic.volume=TALTADORDontDestroy.MusicVolume;
			WinningMusic.Play();
			FireworkSFX.volume = TALTADORDontDestroy.SfxVolume;
			FireworkSFX.Play();

			StartCoroutine("extraCheck");

			foreach(GameObject g in DisableList){
				g.SetActive(false);
			}

			foreach(GameObject fw in FireWorks){
				fw.SetActive(true);
			}

			TALTADORGameData.ContextMenuController.HideMenus();

			TALTADORAnalytics.Instance.AddLevelCompleteEvent(TALTADORLoadScreen.LevelName, totalCount);
		}
	}

	void OnCollisionEnter(Collision other){
		if(other.gameObject.tag=="Player"){
			// Landing on the platform lets the count-up start before the 5-second fallback.
			allowStart=true;
		}
	}

	private IEnumerator delayStart(){
		yield return new WaitForSeconds(2);
		start=true;
		timer.Start();
	}

	private void FixedUpdate () {
		if(start){
			
			// Until allowed to stop, the player keeps running so the run onto the platform is
			// seen.
			if(!allowStart){
				playerObject.GetComponent<TALTADORCharacterController>().forceRun(1.0f);
				playerObject.GetComponent<TALTADORCharacterController>().AlwaysRunHack=true;
				return;
			}
			playerObject.GetComponent<TALTADORCharacterController>().AlwaysRunHack=false;
			playerObject.GetComponent<TALTADORCharacterController>().AlwaysStandHack=true;
			
			if(timer.ElapsedMilliseconds >fillTime){

				// Counts run from 0 up to totalCount inclusive. A score of 60 takes 61 steps, at
				// least about 3 seconds, and ends with two gems.
				if(shownCount <= totalCount){
					TextObject.text = shownCount.ToString();
					DiamondSoundFX.volume = TALTADORDontDestroy.SfxVolume;
					DiamondSoundFX.Play();
					// Gem one appears at 1, gem two at 50 and gem three at 90; a score of 0 gives
					// no gem.
					if(shownCount==1){
						GemsCollected=1;
						LeftGem.GetComponent<Animator>().SetTrigger("Collect");
					}else if(shownCount==50){
						GemsCollected=2;
						RightGem.GetComponent<Animator>().SetTrigger("Collect");
					}else if (shownCount==90){
						TopGem.GetComponent<Animator>().SetTrigger("Collect");
						GemsCollected=3;
					}
					// Restarting the stopwatch spaces each count step by fillTime.
					timer.Reset();
					timer.Start();
					shownCount++;
				}else{
					// Once past the score, this branch runs once: the timer is reset and not
					// started again.
					timer.Reset();
					if(!NoBackgroundAnimation){
						BackgroundLayer.GetComponent<Animator>().SetTrigger("Appear");
					}
					foreach(GameObject g in HideList){
						Renderer[] allChildRenderers = g.GetComponentsInChildren<Renderer>();
						foreach(Renderer r in allChildRenderers){
							r.enabled=false;
						}
						if(g.renderer!=null){
							g.renderer.enabled=false;
						}
					}
					//winning screen ui
					if(!winningUIShown){
						winningUIShown=true;
						TALTADORGameData.ContextMenuController.ShowWinningUI(true);
						int levelScore=PlayerPrefs.GetInt(TALTADORLoadScreen.LevelName);
						// Keeps the higher of this run's score and the stored score for the level;
						// a missing key reads 0.
						PlayerPrefs.SetInt(TALTADORLoadScreen.LevelName,Mathf.Max(totalCount,levelScore));
						PlayerPrefs.Save();
						ENKGPS.Instance.CheckAchievements();
						ENKGPS.Instance.PostLeaderboardScore();
					}
				}
			}			
		}
	}
}
