using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Follows Target each physics step, restarts the level on death or replay, and on load moves the
/// player and camera to the stored checkpoint of the same level.
/// </summary>
public class TALTADORCameraController : MonoBehaviour
{
	public GameObject Target; //nevédett cél
	public float Distance = 0.32f; //kamera saját távolsága
	public float VerticalAlignment; //kamera helye függőlegesre
	public float HorizontalAlignment = 1; //kamera helye vízszintesre
	public float LerpSpeed = 0.05f; //kamera követési sebessége

	public float OriginalHoriontalAlignment { get; set; }

	private TALTADORCharacterController ctr;

	public GameObject EffectObject;
	public GameObject FadeScreen;

	private bool animPlaying;

	public bool EnableFog;

    bool doReplayAnimation;

	public bool UseDeadAreasMinX;
	public Vector3 DeadAreaStart;
	public Vector3 DeadAreaEnd;
	public bool ForceConstantDistance;

	public bool pause = true;
	private float cnt = 0.1f;
	
	// Use this for initialization
	public bool IsOrthographicsSorting = true;
	void Start ()
	{
		if (IsOrthographicsSorting) {
		camera.transparencySortMode = TransparencySortMode.Orthographic;
		} else {
		camera.transparencySortMode = TransparencySortMode.Perspective;
		}
		Application.targetFrameRate = 30;

		if (Target != null) {
		ctr = Target.GetComponent<TALTADORCharacterController>();
		}

		OriginalHoriontalAlignment = HorizontalAlignment;
		RenderSettings.fog = EnableFog;

		if (FadeScreen == null) {
			FadeScreen = Instantiate(Resources.Load("FadeScreen")) as GameObject;		
		}

		if (EffectObject != null) {
			TALTADOR3DRenderSort rs = EffectObject.AddComponent<TALTADOR3DRenderSort>();
			rs.sortingLayerName = "front";
			rs.sortingOrder = 30;
			foreach(Transform t in EffectObject.transform) {
				TALTADOR3DRenderSort rs2 = t.gameObject.AddComponent<TALTADOR3DRenderSort>();
				rs2.sortingLayerName = "front";
				rs2.sortingOrder = 30;
			}
		}

		//We check the screen height and adjust the camera distance accordingly
		if(!TALTADORLoadScreen.LevelName.Contains("Menu") && !ForceConstantDistance) {
			// Screen height is capped at 900 and divided by 800, so the distance grows by at most
			// 1.125x and never shrinks: 600 px gives 0.75 and Max keeps 0.32, while 900 px gives
			// 0.36.
			float heightScale = Mathf.Min(900, Screen.height);
			heightScale = (heightScale / 800.0f);

			float scaledDistance = this.Distance * heightScale;
			Distance = Mathf.Max(Distance, scaledDistance);
		}

		// On a replay pause stays true, so FixedUpdate leaves the camera still until something
		// clears it.
		if (!TALTADORLastCheckPoint.Replay) {
			
			pause = false;
        
			// The checkpoint only applies when it was saved in the level now loading, otherwise
			// the scene's own start positions are kept.
			if (TALTADORLastCheckPoint.LevelName == TALTADORLoadScreen.LevelName) {
				Debug.Log("Use Checkpoint");
				if (ctr != null) {
					Debug.Log("ctr ok");
					ctr.transform.position = TALTADORLastCheckPoint.CheckPointPosition;

					// Space levels also move the ship and the camera pivot to the checkpoint and
					// restore the pivot's tween distance; this assumes ctr is an
					// TALTADORSpaceShipController and that both objects exist in the scene.
					if(TALTADORLastCheckPoint.IsSpaceLevel) {
						var spaceship = (TALTADORSpaceship) FindObjectOfType(typeof(TALTADORSpaceship));
                        spaceship.gameObject.transform.position = TALTADORLastCheckPoint.CheckPointPosition;

						var pivot = GameObject.Find(TALTADORLastCheckPoint.SpaceCameraPivot);
						pivot.transform.position = TALTADORLastCheckPoint.CheckPointPosition;

						(ctr as TALTADORSpaceShipController).CameraPivot = pivot;
						(ctr as TALTADORSpaceShipController).CameraPivot.GetComponent<ENKITweenSpeedAdjust>().CurrentDistance = TALTADORLastCheckPoint.SpaceCameraPivotDistance;
						ctr.anim.SetTrigger("AlwaysStandTrigger");
					}
				}
				transform.position = TALTADORLastCheckPoint.CheckPointPosition;
				Debug.Log("set Camera ok");
			}
		}
	}

	void startLoseAnim()
	{
		EffectObject.SetActive(true);
		// This runs each step while doReplayAnimation is set; the flag starts the lose trigger,
		// fade and loseAnimation once.
		if (!animPlaying) {
			animPlaying = true;
			if (FadeScreen != null) {
				FadeScreen.SetActive(true);
			}
			EffectObject.GetComponent<Animator>().SetTrigger("LoseAnimTrigger");
			StartCoroutine("loseAnimation");
		}
		TALTADORGameData.ContextMenuController.gameObject.SetActive(false);
	}

	IEnumerator DelayStart()
	{
		yield return new WaitForSeconds (1.5f);
		startLoseAnim ();
	}

	IEnumerator loseAnimation()
	{
		// The fade colour moves toward black each frame of the 2.5 s wait.
		for (float t = 0; t < 2.5f; t += Time.deltaTime) {
			if (FadeScreen != null) {
				FadeScreen.guiTexture.color = Color.Lerp(FadeScreen.guiTexture.color, Color.black, Time.deltaTime / 2);
			}
			yield return null;
		}

		pause = true;
		// Reloading the current scene restarts the level; Start then applies the checkpoint again.
		Application.LoadLevel (Application.loadedLevelName);
		TALTADORLoadScreen.IsWinningScreen = false;
	}

    public void Replay()
    {
        doReplayAnimation = true;
    }
    
    // Update is called once per frame
	void FixedUpdate ()
	{
        if (doReplayAnimation)
        {
            startLoseAnim();
            return;
        }

		if (Target == null ) {	
			return;
		}

		if (pause) {
			return;
		}

		if (ctr != null) {
			if (ctr.Death) {
				// Death stays true until the reload; pausing starts DelayStart once and keeps the
				// camera still.
				StartCoroutine("DelayStart");
				pause = true;
				return;
			}
		}
		Vector3 newPosition;
		newPosition = new Vector3(Target.transform.position.x, Target.transform.position.y, Target.transform.position.z);
		Vector3 resultPosition;
		// The lerp starts from the camera position, which already holds last step's offsets, so
		// the offsets are added on top of a lerped offset position.
		resultPosition = Vector3.Lerp(transform.position, newPosition, LerpSpeed);
		resultPosition.z -= Distance;
		resultPosition.x += HorizontalAlignment;
		resultPosition.y += VerticalAlignment;

		// Only the minimum X is clamped; DeadAreaEnd is not read here.
		if (UseDeadAreasMinX && resultPosition.x < DeadAreaStart.x) {
			resultPosition.x = DeadAreaStart.x;
		}

		transform.position = resultPosition;
	}
}
