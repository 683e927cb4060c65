/*
 * Lets the user pick one of three monthly purchase limits. Two labels show amounts from the
 * MonthLimitCash1 and MonthLimitCash2 client data, and the third shows a no-limit string. Each
 * button calls onClickConfirmButton with 1, 2 or 3. The caller's update callback gets the choice
 * first; choices 1 and 2 then ask for a yes/no confirmation, while 3 confirms directly. Confirm or
 * cancel runs its stored delegate once, clears both delegates, and closes.
 */
using System;
using UnityEngine;

public class Popup_AgeCheckConfirm : PopupInstance<Popup_AgeCheckConfirm>
{
	[SerializeField]
	UILabel limitLabel1;
	
	[SerializeField]
	UILabel limitLabel2;
	
	[SerializeField]
	UILabel limitLabel3;

	[SerializeField]
	UIButton button1;

	[SerializeField]
	UIButton button2;

	[SerializeField]
	UIButton button3;
	
	[SerializeField]
	UIButton closeButton;

	private EventDelegate _cancelCallback;
	private EventDelegate _confirmCallback;

	private Action<int> _updateTypeCallback;

	static Popup_AgeCheckConfirm()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		
		_PopupName = "Prefabs/UI/Popup/Popup_AgeCheckConfirm";
	}
	
	protected override void onInit()
	{
		base.onInit();

		// int.Parse throws if either client value is not a number.
		int limitCashFirst = int.Parse( SingleInstance<ClientDataManager>.Instance.getFlexibleClientData("MonthLimitCash1") );
		int limitCashSecond = int.Parse( SingleInstance<ClientDataManager>.Instance.getFlexibleClientData("MonthLimitCash2") );

		limitLabel1.text = CommonNew.StrBuilder.AppendFormat( SingleInstance<StringManager>.Instance.getString("LimitCashPerMonth"), limitCashFirst ).ToString();
		limitLabel2.text = CommonNew.StrBuilder.AppendFormat( SingleInstance<StringManager>.Instance.getString("LimitCashPerMonth"), limitCashSecond ).ToString();
		limitLabel3.text = SingleInstance<StringManager>.Instance.getString("NoLimit1");
		
		EventDelegate closeEvent = new EventDelegate( this, "onClickCloseButton" );
		closeButton.onClick.Add( closeEvent );
		
		EventDelegate event1 = new EventDelegate();
		event1.Set( this, "onClickConfirmButton" );
		// Set builds the parameter slot for onClickConfirmButton's int argument, so the value can
		// only be assigned after Set.
		event1.parameters[0].value = 1;
		button1.onClick.Add( event1 );
		
		EventDelegate event2 = new EventDelegate();
		event2.Set( this, "onClickConfirmButton" );
		event2.parameters[0].value = 2;
		button2.onClick.Add( event2 );
		
		EventDelegate event3 = new EventDelegate();
		event3.Set( this, "onClickConfirmButton" );
		event3.parameters[0].value = 3;
		button3.onClick.Add( event3 );
	}
	
	protected override void UIUpdate()
	{
		base.UIUpdate();
		
		StartCoroutine( BgEffectRator() );
		
		SingleInstance<SoundManager>.Instance.playEffect( "Sound_Effect_Confirm", "Open" );
	}

	/// <summary>
	/// Clearing the update callback on exit means a reused instance needs setConfirmData again
	/// before a choice is reported.
	/// </summary>
	protected override void onClickExit()
	{
		base.onClickExit();

		_updateTypeCallback = null;
	}
	
	private void onClickConfirmButton( int flag )
	{
		if( _updateTypeCallback != null )
		{
			_updateTypeCallback( flag );
		}

		switch( flag )
		{
			case 1:
			case 2:
			{
				PopupInstance<Popup_Message>.Show().setPopupConfirm( SingleInstance<StringManager>.Instance.getString("CheckAgeWarningMessage1"), confirm, cancel, SingleInstance<StringManager>.Instance.getString("Yes") , SingleInstance<StringManager>.Instance.getString("No") );
			}
				break;
			case 3:
			{
				confirm();
			}
				break;
		}
	}

	/// <summary>
	/// Runs the cancel delegate at most once, clears the confirm delegate so it cannot fire later,
	/// and closes.
	/// </summary>
	private void cancel()
	{
		if( _cancelCallback != null )
		{
			_cancelCallback.Execute();
			_cancelCallback = null;
		}
		
		_confirmCallback = null;
		
		onClickExit();
	}
	
	private void confirm()
	{
		if( _confirmCallback != null )
		{
			_confirmCallback.Execute();
			_confirmCallback = null;
		}
		
		_cancelCallback = null;
		
		onClickExit();
	}
	
	/// <summary>
	/// Call before a button is pressed. Any argument may be null; a null update callback just skips
	/// reporting the choice.
	/// </summary>
	public void setConfirmData( EventDelegate confirm, EventDelegate cancel, Action<int> update )
	{
		_confirmCallback = confirm;
		_cancelCallback = cancel;
		
		_updateTypeCallback = update;
	}
	
	private void onClickCloseButton()
	{
		onClickExit();
	}
}
