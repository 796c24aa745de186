/*
 * Keeps one ad helper that survives scene loads, reachable through the static Instance, which each
 * Awake overwrites. Callers store a sender with SetSenderObject before a video plays.
 * onVideoCompleted then raises OnWatchVideoCompleteEvent with that sender, but only when the video
 * was not skipped and a handler is attached.
 */
using UnityEngine;

public class TALTADORUnityAds : MonoBehaviour {
	public string UnityAdsAndroid=string.Empty;
	public delegate void OnWatchVideCompleteEventHandler(GameObject sender);
	public event OnWatchVideCompleteEventHandler OnWatchVideoCompleteEvent;

	private GameObject m_Sender;
	public GameObject CurrentSender{
		get{return m_Sender;}
	}

	public static TALTADORUnityAds Instance=null;
	private static int VideosShownCount=0;

	private void Awake(){Instance=this;}

	private void Start(){DontDestroyOnLoad(gameObject);}

	public void onVideoCompleted(string rewardItemKey, bool skipped){
		Debug.Log ("Video Completed");
		Debug.Log ("IsSkipped:" + skipped);
		Debug.Log ("RewardedKeyItem:" + rewardItemKey);
		
		if (!skipped && OnWatchVideoCompleteEvent!=null)
		{
			OnWatchVideoCompleteEvent(m_Sender);
		}
	}

	public void SetSenderObject(GameObject obj){
		m_Sender=obj;
	}

	public void ShowInGameVideo(){
		return;
	}

	public void ShowVideoAd(){
	
	}

	void Update () {}
}
