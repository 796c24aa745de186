using UnityEngine;

public class TALTADORCreateOnce : MonoBehaviour {

	public GameObject PrefabTemplate;
	public bool KeepOnly = false;
	/// <summary>
	/// Without KeepOnly, spawns PrefabTemplate unless TALTADORDontDestroy.Created is set. With
	/// KeepOnly, it only persists itself.
	/// </summary>
	void Awake()
	{
		if(!KeepOnly)
		{
			if(!TALTADORDontDestroy.Created)
			{
				 Instantiate(PrefabTemplate); 
			}
		}
		else
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
