/*
 * Relays a Facebook login request: Login raises OnRequestFacebookLoginEvent only when a handler is
 * subscribed, and Awake publishes the latest instance through Instance.
 */
using UnityEngine;

public class TALTADORFacebook : MonoBehaviour {
	
	public delegate void OnRequestFacebookLoginEventHandler();
	public event OnRequestFacebookLoginEventHandler OnRequestFacebookLoginEvent;


	private static TALTADORFacebook m_Instance;

	
	public static TALTADORFacebook Instance
	{
		get{ return m_Instance; }
		
	}

	public void Login () 
	{
			if(OnRequestFacebookLoginEvent != null)
				OnRequestFacebookLoginEvent();
	}
	
	void Awake()
	{
		m_Instance = this;
	}
	
	void Start () 
	{

	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
