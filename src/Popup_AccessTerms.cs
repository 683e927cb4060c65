/*
 * Shows two access-terms texts in scrolling lists and, in agree mode, records acceptance. onStart
 * passes each text through a hidden label so NGUI saves the wrapped version, splits it into lines,
 * and feeds those lines to two UltimateScroll views through count and cell-fill callbacks.
 * Agreeing requires every check button to be enabled, then stores NewAccessTermsTime under the
 * AccessTerms client-data key. Both agreeing and exiting close the popup after a brief
 * touch-blocking popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_AccessTerms : PopupInstance<Popup_AccessTerms>
{
	public enum ENUM_ACCESSTERMS_TYPE
	{
		AGREE,
		VIEW,
	}

	static Popup_AccessTerms()
	{
		_PopupName = "Prefabs/UI/Popup/Popup_AccessTerms/Popup_AccessTerms";

		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
	}

	private ENUM_ACCESSTERMS_TYPE _Type;
	/// <summary>
	/// Write-only. AGREE shows every agreement object and hides the exit button; VIEW does the
	/// reverse.
	/// </summary>
	public ENUM_ACCESSTERMS_TYPE Type
	{
		set
		{
			_Type = value;
			switch( _Type )
			{
			case ENUM_ACCESSTERMS_TYPE.AGREE:
				for( int i = 0; i < AgreeObjs.Length; ++i )
				{
					AgreeObjs[i].SetActive( true );
				}
				ExitBtn.cachedGameObject.SetActive( false );
				break;
			case ENUM_ACCESSTERMS_TYPE.VIEW:
				for( int i = 0; i < AgreeObjs.Length; ++i )
				{
					AgreeObjs[i].SetActive( false );
				}
				ExitBtn.cachedGameObject.SetActive( true );
				break;
			}
		}
	}

	public GameObject[] AgreeObjs;
	public BtnCheck[] CheckBtns;
	public UIButton ExitBtn;


	#region Member variables (Label)
	public UILabel		   TestLabel;
	
	public UltimateScroll PersonalScroll;
	public UltimateScroll ServiceScroll;
	private List<string>		PersonalList;
	private List<string>		ServiceList;
	private List<Cell_AccessComment> PersonalCommentList;
	private List<Cell_AccessComment> ServiceCommentList;

	#endregion

	[HideInInspector]
	public int NewAccessTermsTime;

	private static string AccessTermsKey { get { return "AccessTerms"; } }
	/// <summary>
	/// Reads the stored acceptance time. Missing or empty data gives 0, and a non-numeric value
	/// makes int.Parse throw.
	/// </summary>
	public static int AccessTermsTime { get {
			string String = SingleInstance<ClientDataManager>.Instance.getGameClientData( AccessTermsKey );
			int Time = 0;
			if( string.IsNullOrEmpty( String ) == false )
			{
				Time = int.Parse( String );
			}
			return Time;
		} }

	protected override void onInit()
	{
		base.onInit();
		EventDelegate ExitEvent = new EventDelegate();
		ExitEvent.Set( this, "onClickExit" );
		ExitBtn.onClick.Add( ExitEvent );
	}

	protected override void onStart()
	{
		base.onStart();

		TestLabel.cachedGameObject.SetActive( false );

		for( int i = 0; i < CheckBtns.Length; ++i )
		{
			CheckBtns[i].ClickCallback = new System.Action( onClickAgree );
		}

		for( int i = 0; i < AgreeObjs.Length; ++i )
		{
			NGUIManager.WidgetsSort( AgreeObjs[i], 5f, UIWidget.Pivot.Center, null );
		}

		string[] Strs = SingleInstance<ClientDataManager>.Instance.getAccessTerms();

		// Setting isSavedResizeText before assigning the label text lets the wrapped text be read
		// back from NGUIText.resizeText. The step repeats for Strs[1], so the terms array needs at
		// least two entries.
		NGUIText.isSavedResizeText = true;
		TestLabel.text = Strs[0];
		{
			string Text = NGUIText.resizeText;
			
			PersonalList = getTextList( Text );
		}
		


		NGUIText.isSavedResizeText = true;
		TestLabel.text = Strs[1];
		{
			string Text = NGUIText.resizeText;

			ServiceList = getTextList( Text );
		}

		// Both scrolls share one cell prefab but keep separate cell lists and callbacks.
		GameObject CellObj = Resources.Load( "Prefabs/UI/Popup/Popup_AccessTerms/Cell_AccessComment" ) as GameObject;
		
		PersonalCommentList = PersonalScroll.setUltimateScroll<Cell_AccessComment>( CellObj, getPersonalListCount, setPersonalCell );
		ServiceCommentList = ServiceScroll.setUltimateScroll<Cell_AccessComment>( CellObj, getServiceListCount, setServiceCell );

		PersonalScroll.ResetPosition();
		PersonalScroll.CallNotiAllCell();
		ServiceScroll.ResetPosition();
		ServiceScroll.CallNotiAllCell();
	}

	private List<string> getTextList( string text )
	{
		List<string> TempList = new List<string>();

		// Splits on each character of NewLine separately. Where NewLine is "\r\n", every line
		// break therefore adds an extra empty entry between lines, and blank lines stay in the
		// list.
		string[] Ary = text.Split( System.Environment.NewLine.ToCharArray() );

		foreach( string Str in Ary )
		{
			TempList.Add( Str );
		}

		return TempList;
	}

	private int getPersonalListCount()
	{
		return PersonalList.Count;
	}
	
	/// <summary>
	/// CellIndex picks the pooled cell, and index picks the line that cell should show.
	/// </summary>
	private void setPersonalCell( int CellIndex, int index )
	{		
		PersonalCommentList[CellIndex].label.text = PersonalList[index];
	}

	private int getServiceListCount()
	{
		return ServiceList.Count;
	}
	
	private void setServiceCell( int CellIndex, int index )
	{		
		ServiceCommentList[CellIndex].label.text = ServiceList[index];
	}

	#region UI

	protected override void UIUpdate()
	{
		base.UIUpdate();

		PersonalScroll.ResetPosition();
		ServiceScroll.ResetPosition();
	}

	#endregion

	#region Functions : private

	void onClickAgree()
	{
		// Agreement needs every check button enabled; with no check buttons it passes at once.
		bool IsAgree = true;
		for( int i = 0; i < CheckBtns.Length; ++i )
		{
			if( CheckBtns[i].IsEnable == false )
			{
				IsAgree = false;
				break;
			}
		}

		if( IsAgree )
		{
			SingleInstance<ClientDataManager>.Instance.setGameClientData( AccessTermsKey, NewAccessTermsTime.ToString() );

			onClickExit();
		}
	}

	protected override void onClickExit()
	{
		StartCoroutine( WaitRoutine() );
	}

	/// <summary>
	/// Shows the prevent popup for 0.1 seconds to block input, then runs the base exit. Because
	/// onClickExit is overridden, both the agree and exit clicks go through this delay.
	/// </summary>
	IEnumerator WaitRoutine()
	{
		PopupInstance<Popup_Prevent>.Show();
		yield return new WaitForSeconds( 0.1f );
		PopupInstance<Popup_Prevent>.Hide();
		base.onClickExit();
	}

	#endregion Functions : private
}
