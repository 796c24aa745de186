/*
 * Snaps a horizontal ScrollRect to whole pages, one per child of ScreensContainer. Start records
 * the container's local position for each page by setting the normalized position to i/(n-1), then
 * moves to StartingScreen. After a drag, or after GoToNext or GoToPrevious, Update lerps the
 * container to the nearest recorded position. CurrentIndex reads the page back from the normalized
 * position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
	[RequireComponent(typeof(ScrollRect))]
	[AddComponentMenu("UI/Extensions/Horizontal Scroll Snap")]
	public class HorizontalScrollSnap : MonoBehaviour, IDragHandler, IEndDragHandler, IEventSystemHandler, IBeginDragHandler
	{
		[Tooltip("the container the screens or pages belong to")]
		public Transform ScreensContainer;

		[Tooltip("how many screens or pages are there within the content")] 
		private int Screens = 1;
		[Tooltip("which screen or page to start on (starting at 1 for you designers)")]
		public int StartingScreen;
		
		private List<Vector3> _positions;
		private ScrollRect _scroll_rect;
		private Vector3 _lerp_target;
		private bool _lerp;



		public float ItemWidth=400f;


		void Start ()
		{
			_scroll_rect = gameObject.GetComponent<ScrollRect>();

			_scroll_rect.inertia = false;
			_lerp = false;
			
			Screens = ScreensContainer.transform.childCount;

			_positions = new List<Vector3>();
			
			if (Screens > 0)
			{
				for (int i = 0; i < Screens; i++)
				{
					// With 5 pages the positions visited are 0, 0.25, 0.5, 0.75 and 1; Max(1, …)
					// keeps a single page from dividing by zero.
					_scroll_rect.horizontalNormalizedPosition = (float)i / Mathf.Max(1, Screens - 1);
					_positions.Add(ScreensContainer.localPosition);
				}
			}

			// StartingScreen is used as a zero-based index: 2 of 5 pages gives 0.5.
			_scroll_rect.horizontalNormalizedPosition = (float)StartingScreen / Mathf.Max(1, Screens-1);
		}
		public void UpdateStartIndex(){
			gameObject.GetComponent<ScrollRect>().horizontalNormalizedPosition = StartingScreen / Mathf.Max(1f,(ScreensContainer.transform.childCount-1));
			
		}

		void Update ()
		{
			if (_lerp)
			{
				// Covers the fraction 10*deltaTime of the remaining distance each frame and stops
				// once within 0.001.
				ScreensContainer.localPosition = Vector3.Lerp(ScreensContainer.localPosition, _lerp_target, 10*Time.deltaTime);
				if(Vector3.Distance(ScreensContainer.localPosition,_lerp_target) < 0.001f) {
					_lerp = false;
				}
			}
		}

		private int CurrentIndex
		{
			get
			{
				if(_scroll_rect != null){
					// The position is rounded, so a snap that stops just short of a page gives that page.
					return Mathf.RoundToInt(_scroll_rect.horizontalNormalizedPosition * (Screens-1));
				}
				return 0;
			}
		}
		
		public void OnBeginDrag(PointerEventData eventData){}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (_scroll_rect.horizontal)
			{
				_lerp = true;
				_lerp_target = FindClosestFrom(ScreensContainer.localPosition, _positions);
			}
		}

		public void OnDrag(PointerEventData eventData)
		{
			// A new drag cancels any snap in progress.
			_lerp = false;
		}

		public void GoToNext()
		{
			// Moves the container by one ItemWidth and snaps to the page nearest that point; later
			// pages sit further left.
			if (CurrentIndex < Screens - 1)
			{
				_lerp = true;
				_lerp_target = FindClosestFrom(ScreensContainer.localPosition - new Vector3(ItemWidth, 0,0), _positions);
			}
		}

		public void GoToPrevious()
		{
			if (CurrentIndex > 0)
			{
				_lerp = true;
				_lerp_target = FindClosestFrom(ScreensContainer.localPosition + new Vector3(ItemWidth, 0,0), _positions);
			}
		}
		
		/// <summary>
		/// Builds the positions through Start if they are missing, then returns the nearest one
		/// from _positions; on a tie the first stays.
		/// </summary>
		Vector3 FindClosestFrom(Vector3 start, List<Vector3> positions)
		{
			Vector3 closest = Vector3.zero;
			float distance = Mathf.Infinity;

			if(_positions == null){
				Start();
			}
			else if(_positions.Count == 0){
				Start();
			}

			foreach (Vector3 position in _positions)
			{
				if (Vector3.Distance(start, position) < distance)
				{
					distance = Vector3.Distance(start, position); 	
					closest = position;
				}
			}
			return closest;
		}

	}
}
