/*
 * Paged welcome carousel. items and indexShown are parallel lists of pages and page markers, and
 * index selects the single visible entry in each. Pages change through the left and right buttons
 * or a horizontal swipe tracked in world space. A press on swipeTrigger arms the swipe, the first
 * single-touch frame records the start x, SwipeUpdate follows the finger, and lifting every finger
 * evaluates the swipe if it lasted no more than the time threshold. Reaching the last page reveals
 * the play button, and closing either finishes the underwater tutorial or starts the game.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalDialog_Welcome : Dialog
{
	#region Constants
	
		/// <summary>
		/// Minimum horizontal travel, in world units, between the start and end x for a swipe to
		/// change the page.
		/// </summary>
		private const float SWIPE_SUCCESS_DISTANCE = 25f;

	#endregion

	#region InspectorVariables
		
		public GameUIButtonScaleDown buttonPlay;

		public InputColliderTouchButton swipeTrigger;

		public GameUIButtonScaleDown buttonLeft;
	
		public GameUIButtonScaleDown buttonRight;
		
		public List<GameObject> items;

		public List<GameObject> indexShown;

	#endregion
	
	#region Private Vars

		private int index;

		private int touchCount;

		private Vector3 swipePosition;
		
		private bool swipeStarted;

		private bool swipeUpdate;

		private float swipeTimer;

		private float swipeStartXposition;

		private float swipeEndXposition;

		/// <summary>
		/// Maximum swipe duration in seconds; a slower drag is ignored however far it travels.
		/// </summary>
		private float swipeTimeThreshold = 0.3f;

	#endregion
	
	#region Unity

		/// <summary>
		/// Opens on the page at index 0 with the play button hidden.
		/// </summary>
		private void Start ()
		{
			buttonPlay.gameObject.SetActive (false);
			ShowItem ();
		}

	private void Update()
	{
		//if two fingers swipe, don't update swipe!!!!!
		touchCount = Input.touchCount;

		// A swipe begins only on a frame with exactly one touch and only after swipeTrigger was
		// pressed, so two-finger input never starts tracking.
		if(touchCount == 1 && !swipeUpdate && swipeStarted)
		{
			swipePosition = InputHelper.Tap_Position();
			swipePosition = GlobalReference.dialogs.camera.ScreenToWorldPoint(swipePosition);
				
			swipeStartXposition = swipePosition.x;
			
			swipeUpdate = true;
			Debug.Log("swipe starting position set");
		}

		else if(touchCount == 0 && swipeUpdate)
		{
			swipeUpdate = false;

			// swipeTimer is summed from Time.deltaTime in SwipeUpdate, so a 0.4 second drag fails
			// this test and the page does not change.
			if(swipeTimer <= swipeTimeThreshold)
			{
				EvaluateSwipe(swipeEndXposition);
			}

			// Cleared so the next swipe starts timing from zero.
			swipeTimer = 0;
			swipeEndXposition = 0;
		}

		// Runs after the release check, so on the frame the finger lifts, tracking is already off
		// and the end position is no longer updated.
		SwipeUpdate();
	}
	
	public override void Opened()
	{
		base.Opened();
	}

	public override void Close()
	{
		base.Close();
	}

	public override void Closed()
	{
		base.Closed();
		
		// The underwater tutorial path marks the tutorial complete and switches to underwater
		// play. Any other state clears the first-playthrough flag and starts the game from the
		// main UI state.
		if(PlayGlobal.level.currentGameState == PlayLevel.GameState.UnderwaterTutorial)
		{
			GlobalReference.data.player.underwaterTutorialComplete = true;
			GlobalReference.data.Save();
			
			PlayGlobal.level.currentGameState = PlayLevel.GameState.UnderWater;
		}

		else
		{
			GlobalReference.data.player.firstPlaythrough = false;
			GlobalReference.data.Save();
			
			PlayGlobal.ui.State_Transition(PlayUI.State.Main);
			PlayGlobal.level.StartGame();
		}
	}
	#endregion
	#region Public Methods
	private void SwipeUpdate()
	{
		if(swipeUpdate)
		{
			swipePosition = InputHelper.Tap_Position();
			swipePosition = GlobalReference.dialogs.camera.ScreenToWorldPoint(swipePosition);
			
			swipeEndXposition = swipePosition.x;
			
			swipeTimer += Time.deltaTime;
		}
	}

	
	private void EvaluateSwipe(float endSwipePosition)
	{
		// With a start x of 10 and an end x of -20, amount is -30, which is at most -25, so the
		// next page is shown. A drag from 0 to 30 gives +30 and shows the previous page.
		float amount = endSwipePosition - swipeStartXposition;

		if(amount >= SWIPE_SUCCESS_DISTANCE)
		{
			//Left swipe
			index --;
			
			// The clamp keeps index between 0 and Count - 1. A further left swipe on the first
			// page stays at 0 and plays the page sound again.
			index = Mathf.Clamp(index, 0, items.Count - 1);
			ShowItem();
			
		}
		
		else if(amount <= -SWIPE_SUCCESS_DISTANCE)
		{
			//Right Swipe
			index ++;
			
			index = Mathf.Clamp(index, 0, items.Count - 1);
			ShowItem();
			
			// The play button is shown only when moving forward onto the last page; nothing in
			// this class hides it again after Start.
			if (index == (items.Count - 1)) {
				ShowPlay();
			}
		}
	}

	private void ShowPlay()
	{
		buttonPlay.gameObject.SetActive (true);
	}

	private void ShowItem()
	{
		GlobalReference.audio.PlayClip("WELCOME PAGE SHOWN","SFX");

		for (int i = 0; i < items.Count; i ++)
		{
			items[i].SetActive (false);
		}
		
		// indexShown needs at least as many entries as items, because the same index is used for
		// both lists.
		items[index].SetActive (true);

		for (int i = 0; i < indexShown.Count; i ++)
		{
			indexShown[i].SetActive (false);
		}
		
		indexShown[index].SetActive (true);
	}

	#endregion

	#region Events

	protected override void Events_Set()
	{
		base.Events_Set();
		
		buttonPlay.__released += Event_Button_Close;

		swipeTrigger.__pressed += Event_Button_Swipe;
		swipeTrigger.__released += Event_Button_Swipe_Release;
		swipeTrigger.__canceled += Event_Button_Swipe_Canceled;

		buttonLeft.__released += Event_Button_Left;

		buttonRight.__released += Event_Button_Right;
	}
	
	protected override void Events_Clear()
	{
		base.Events_Clear();
		
		buttonPlay.__released -= Event_Button_Close;

		swipeTrigger.__pressed -= Event_Button_Swipe;
		swipeTrigger.__released -= Event_Button_Swipe_Release;
		swipeTrigger.__canceled -= Event_Button_Swipe_Canceled;

		buttonLeft.__released -= Event_Button_Left;
		
		buttonRight.__released -= Event_Button_Right;
	}
	
	private void Event_Button_Close (GameObject pCaller)
	{
		Close();
	}

	private void Event_Button_Swipe (GameObject pCaller)
	{
		swipeStarted = true;
	}
	private void Event_Button_Swipe_Release (GameObject pCaller)
	{
		swipeStarted = false;
	}

	private void Event_Button_Swipe_Canceled (GameObject pCaller)
	{
		swipeStarted = false;
	}
	

	private void Event_Button_Left (GameObject pCaller)
	{
		index --;
		index = Mathf.Clamp (index, 0, items.Count - 1);
		ShowItem ();
	}

	/// <summary>
	/// Same forward step, clamp and last-page check as a right swipe.
	/// </summary>
	private void Event_Button_Right (GameObject pCaller)
	{
		index ++;
		index = Mathf.Clamp (index, 0, items.Count - 1);
		ShowItem ();
		
		if (index == (items.Count - 1))
		{
			ShowPlay ();
		}
	}

	#endregion


		
}
