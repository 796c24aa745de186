/*
 * Builds a snake behind this object. Start clones BodyObject BodyCount times and TailObject once,
 * gives each clone a TALTADORSnakeBody that trails the piece before it, and can set sprite sorting
 * so the head draws on top. FixedUpdate turns the head toward its own motion the way
 * TALTADORSnakeBody does, and pushes the spacing and rotation settings to every part each step, so
 * changes to them reach the parts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TALTADORSnakeCreator : MonoBehaviour {
	public GameObject BodyObject;

	public GameObject TailObject;

	public int BodyCount = 5;

	public bool ChangeRenderOrder = false;
	
	private List<GameObject> m_Parts = new List<GameObject>();
	public float BodySpacing = 2;
	public float FirstBodyPartSpacing = 1;

	public float TailBodySpacing = 2.5f;

	public float RotationLerpSpeed = 0.1f;
	public float PartsRotationSpeed = 0.1f;

	private Vector3 CurrentSpeed;
	private Vector3 PreviousPosition;

	// Use this for initialization
	void Start () {
		PreviousPosition = transform.position;

		// Create all snake pieces
		for(int i=0;i<BodyCount;i++)
		{

			GameObject part = Instantiate( BodyObject) 
							as GameObject;	
			var body = part.AddComponent<TALTADORSnakeBody>();
			if(i==0)
			{
				body.VerticalSpacing = FirstBodyPartSpacing;
				body.goLeader = this.gameObject;
			}
			else
			{
				body.VerticalSpacing = BodySpacing;
				// Each body part follows the one made just before it, so the chain runs head, part
				// 0, part 1 and on.
				body.goLeader = m_Parts[i-1];
			}

			m_Parts.Add(part);

			part.SetActive(true);

		}

		var tail = Instantiate(TailObject) as GameObject;
		var tailBody = tail.AddComponent<TALTADORSnakeBody>();
		tailBody.VerticalSpacing = TailBodySpacing;
		// With BodyCount 0 the tail follows the head.
		tailBody.goLeader = m_Parts.Count > 0 ? m_Parts[m_Parts.Count-1] : this.gameObject;
		m_Parts.Add(tail);
		tail.SetActive(true);

		if(ChangeRenderOrder)
		{
			SpriteRenderer srHead = GetComponent<SpriteRenderer>();
			if(srHead!=null)
				srHead.sortingOrder = BodyCount + 2;
			
			// With BodyCount 3 the head gets 5, the parts 4, 3 and 2, and the tail 1; a part
			// without a SpriteRenderer uses no number, and Math.Max keeps values at 0 or above.
			int index = BodyCount +1;
			
			foreach(var part in m_Parts)
			{
				var sr = part.GetComponent<SpriteRenderer>();
				if(sr!=null)
				{
					sr.sortingOrder = Math.Max(index,0);
					index--;
				}
			}
		}
	}

	void rotate()
	{
		if(CurrentSpeed!=Vector3.zero)
		{		
			float AngleRad = Mathf.Atan2(CurrentSpeed.x, CurrentSpeed.y);
			float AngleDeg = (180 / Mathf.PI) * AngleRad;
			
			Quaternion TargetRotation = Quaternion.AngleAxis(-AngleDeg, new Vector3(0, 0, 1));
			transform.rotation = Quaternion.Lerp(transform.rotation, TargetRotation, RotationLerpSpeed);
		}
	}

	private void FixedUpdate()
	{
		CurrentSpeed = (transform.position - PreviousPosition) / Time.deltaTime;
		PreviousPosition = transform.position;

		rotate();

		//update all thier setting
		for(int i=0;i<m_Parts.Count;i++)
		{
			// Index 0 is the first body part and the last index is the tail; with BodyCount 0 the
			// only part is the tail, which takes FirstBodyPartSpacing here.
			if(i==0)
				m_Parts[i].GetComponent<TALTADORSnakeBody>().VerticalSpacing = FirstBodyPartSpacing;
			else if(i<m_Parts.Count-1)
				m_Parts[i].GetComponent<TALTADORSnakeBody>().VerticalSpacing = BodySpacing;
			else 
				m_Parts[i].GetComponent<TALTADORSnakeBody>().VerticalSpacing = TailBodySpacing;
			
			m_Parts[i].GetComponent<TALTADORSnakeBody>().RotationLerpSpeed = PartsRotationSpeed;
		}
	}
}
