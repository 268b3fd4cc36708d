/*
 * Three-page rating prompt. It always opens on the GoodTime page; yes there moves to the Rate page
 * and no moves to the Support page. The rate and support choices add an action to the __closed
 * event and then close, so the marketplace or mail client opens only once closing has finished.
 */
#region Standard

using System;

#endregion

#region Unity

using UnityEngine;

#endregion

public class GlobalDialog_RateTheGame : Dialog
{
	#region Enum

	/// <summary>
	/// Each value's integer is the index of its page in the pages array.
	/// </summary>
	enum PageType
	{
		GoodTime,
		Rate,
		Support
	}

	#endregion

	#region Inspector Vars

		public InputColliderTouchButton buttonClose;

		public InputColliderTouchButton buttonGoodTimeYes;
		public InputColliderTouchButton buttonGoodTimeNo;

		public InputColliderTouchButton buttonRateYes;
		public InputColliderTouchButton buttonRateNo;
		
		public InputColliderTouchButton buttonSupportEmail;

		public GameObject[] pages;
	
	#endregion

	#region Private Vars

		private PageType pageType;

	#endregion
	
	#region Unity

	public override void Open()
	{
		base.Open();

		// Every opening resets the prompt to the first page, whatever page was shown last time.
		Set(PageType.GoodTime);
	}
	
	#endregion

	#region Local Methods

	private void Set(PageType pPage)
	{
		pageType = pPage;

		// Exactly one page is active: the page whose index matches the current value.
		for (int i = 0; i < pages.Length; i ++)
		{
			pages[i].SetActive(i == (int) pageType);
		}
		
	}
	
	#endregion

	#region Events

	protected override void Events_Set()
	{
		base.Events_Set();

		buttonClose.__released += Event_Close;

		buttonGoodTimeYes.__released += Event_GoodTime_Yes;
		buttonGoodTimeNo.__released += Event_GoodTime_No;

		buttonRateNo.__released += Event_Rate_No;
		buttonRateYes.__released += Event_Rate_Yes;

		buttonSupportEmail.__released += Event_Support;
	}

	protected override void Events_Clear()
	{
		base.Events_Clear();

		buttonClose.__released -= Event_Close;

		buttonGoodTimeYes.__released -= Event_GoodTime_Yes;
		buttonGoodTimeNo.__released -= Event_GoodTime_No;
		
		buttonRateNo.__released -= Event_Rate_No;
		buttonRateYes.__released -= Event_Rate_Yes;
			
		buttonSupportEmail.__released -= Event_Support;
	}

	private void Event_Close (GameObject pCaller)
	{
		Close();
	}

	private void Event_GoodTime_Yes (GameObject pCaller)
	{
		Set(PageType.Rate);
	}
	
	private void Event_GoodTime_No (GameObject pCaller)
	{
		Set(PageType.Support);
	}

	private void Event_Rate_Yes (GameObject pCaller)
	{
		// Added before Close so the handler is already in place when the closed notification
		// fires.
		__closed += () => {
			GlobalReference.data.player.RateTheGame_OpenMarketplace();
		};
		
		Close();
	}
	
	private void Event_Rate_No (GameObject pCaller)
	{
		Close();
	}

	private void Event_Support (GameObject pCaller)
	{
		__closed += () => {

			// Opens the default mail client with a prefilled subject.
			Application.OpenURL("mailto:support@studio.example?subject=Logrunner");

		};

		Close();
	}

	#endregion



}
