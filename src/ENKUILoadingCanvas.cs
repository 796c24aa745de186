/*
 * Keeps one loading overlay alive across scenes: the first instance becomes the static Instance
 * and survives scene loads, while later copies destroy themselves. ShowLoading turns on the camera
 * and the loading panel. HideLoading turns off the camera, fires the fade animation and hides both
 * panels half a second later.
 */
using UnityEngine;
using System.Collections;

public class ENKUILoadingCanvas : MonoBehaviour {


    public GameObject LoadingPanel;
    public GameObject LogoPanel;
    public GameObject FadePanel;
    public GameObject m_Camera;

    private static ENKUILoadingCanvas m_Instance;

    private Animator anim;




    public static ENKUILoadingCanvas Instance
    {
        get { return m_Instance; }
    }

    public void ShowLoading()
    {
       
        m_Camera.SetActive(true);
        LoadingPanel.SetActive(true);
    }

    IEnumerator delayedPanelsDeactivate(bool activate)
    {
        yield return new WaitForSeconds(0.5f);
        LoadingPanel.SetActive(activate);
        LogoPanel.SetActive(false);
    }

    public void HideLoading()
    {

        m_Camera.SetActive(false);
        anim.SetTrigger("FadeTrigger");
        StartCoroutine(delayedPanelsDeactivate(false));

    }

	// Use this for initialization
	void Awake () 
    {

        // The first canvas is kept by DontDestroyOnLoad; a copy from a scene loaded again is
        // destroyed.
        if (m_Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        m_Instance = this;

        DontDestroyOnLoad(gameObject);

        anim = GetComponent<Animator>();
        // firstTime is static, so only the first Awake to reach this point shows the logo; any
        // later one shows the loading panel.
        if (firstTime)
        {
            firstTime = false;
            LogoPanel.SetActive(true);
            LoadingPanel.SetActive(false);

        }
        else
        {
            LoadingPanel.SetActive(true);
            LogoPanel.SetActive(false);
        }
	
	}
    static bool firstTime = true;
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {


	
	}
}
