using UnityEngine;
using System.Collections;

/// <summary>
/// Persistent background music object. Awake marks it created, keeps it across scene loads and
/// reads the volumes the main menu saved (1 when none was saved). The music follows MusicVolume.
/// </summary>
public class TALTADORDontDestroy : MonoBehaviour {

	public static float MusicVolume = 1f;
	public static float SfxVolume = 1f;
	public static bool Created = false;

	private AudioSource m_Music;

	void Awake()
	{
		// TALTADORCreateOnce reads this flag, so the prefab holding this object is spawned once.
		Created = true;
		DontDestroyOnLoad(gameObject);

		MusicVolume = PlayerPrefs.GetFloat("MusicVolume", 1f);
		SfxVolume = PlayerPrefs.GetFloat("SfxVolume", 1f);

		m_Music = GetComponent<AudioSource>();
	}

	// Update is called once per frame
	void Update ()
	{
		// The settings sliders change MusicVolume directly, so the music follows them while they
		// are dragged.
		m_Music.volume = MusicVolume;
	}
}
