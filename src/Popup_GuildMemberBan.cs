/*
 * Lets a guild officer expel a member by picking one of four reasons and adding an optional memo.
 * Popup_GuildMember opens this popup and passes the member through SetBanMember. onEnter clears
 * the boxes and the memo each time the popup opens. Every button goes to OnCLickButton: a checkbox
 * sets _SelectedCheckBoxNo, confirm sends the drop request with that number as the drop type, and
 * cancel closes the popup. ResponseBanMember maps server errors to messages and on success calls
 * FinishMemberBan.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleJSON;

public class Popup_GuildMemberBan : PopupInstance<Popup_GuildMemberBan>
{
	[SerializeField]
	UIButton		_CheckBoxButton1;
	[SerializeField]
	UIButton		_CheckBoxButton2;
	[SerializeField]
	UIButton		_CheckBoxButton3;
	[SerializeField]
	UIButton		_CheckBoxButton4;
	[SerializeField]
	UIInput			_Input;
	[SerializeField]
	UIButton		_CancelButton;
	[SerializeField]
	UIButton		_ConfirmButton;

	/// <summary>
	/// One flag per reason box; at most one is true, because every checkbox click clears all four
	/// first.
	/// </summary>
	bool			_IsCheck1;
	bool			_IsCheck2;
	bool			_IsCheck3;
	bool			_IsCheck4;
	/// <summary>
	/// 0 means no reason has been chosen; 1 to 4 identify the checked box and are sent as
	/// drop_type.
	/// </summary>
	int				_SelectedCheckBoxNo;

	/// <summary>
	/// Memo text with line breaks escaped, written when the input is submitted.
	/// </summary>
	string			_ResultText;

	/// <summary>
	/// Set through SetBanMember; confirm reads its user number, so it must be set before the
	/// request is sent.
	/// </summary>
	GuildMemberData targetMember;
	
	static Popup_GuildMemberBan()
	{
		_IsPreventTouch			= true;
		_IsBg					= true; 
		_IsBgExit				= false; 
		_PopupName				= "Prefabs/UI/Popup/Popup_Guild/GuildMemberBan/Popup_GuildMemberBan";
	}
	
	protected override void onInit() 
	{
		base.onInit ();
		
		_Input.activeTextColor = Color.black;
		_Input.defaultColor = Color.black;
		
		// The 100-character limit matches the cut applied again on confirm; onValidate passes
		// typed characters through GameManager.CheckInput.
		_Input.characterLimit = 100;
		_Input.onValidate = SingleInstance<GameManager>.Instance.CheckInput;
		
		// Checkboxes, confirm and cancel all share one handler, and each delegate carries its own
		// button as the argument.
		EventDelegate del = new EventDelegate();
		del.Set(this, "OnCLickButton");
		del.parameters[0].value = _CheckBoxButton1;
		_CheckBoxButton1.onClick.Add(del);

		EventDelegate del2 = new EventDelegate();
		del2.Set(this, "OnCLickButton");
		del2.parameters[0].value = _CheckBoxButton2;
		_CheckBoxButton2.onClick.Add(del2);

		EventDelegate del3 = new EventDelegate();
		del3.Set(this, "OnCLickButton");
		del3.parameters[0].value = _CheckBoxButton3;
		_CheckBoxButton3.onClick.Add(del3);

		EventDelegate del4 = new EventDelegate();
		del4.Set(this, "OnCLickButton");
		del4.parameters[0].value = _CheckBoxButton4;
		_CheckBoxButton4.onClick.Add(del4);

		EventDelegate del5 = new EventDelegate();
		del5.Set(this, "OnCLickButton");
		del5.parameters[0].value = _ConfirmButton;
		_ConfirmButton.onClick.Add(del5);

		EventDelegate del6 = new EventDelegate();
		del6.Set(this, "OnCLickButton");
		del6.parameters[0].value = _CancelButton;
		_CancelButton.onClick.Add(del6);

		EventDelegate.Set(_Input.onChange, OnChangeInput);
		EventDelegate.Set(_Input.onSubmit, OnSubmitInput);
	}
	
	protected override void onStart()
	{
		base.onStart ();
	}

	/// <summary>
	/// Resetting on every entry keeps a previous reason or memo from carrying over.
	/// </summary>
	protected override void onEnter()
	{
		base.onEnter();

		InitUIStatus();
	}

	public void SetBanMember(GuildMemberData data)
	{
		targetMember = data;
	}

	void InitButtonStatus()
	{
		_IsCheck1 = false;
		_IsCheck2 = false;
		_IsCheck3 = false;
		_IsCheck4 = false;
		
		_CheckBoxButton1.BtnSprite.spriteName = "btn_check_off";
		_CheckBoxButton2.BtnSprite.spriteName = "btn_check_off";
		_CheckBoxButton3.BtnSprite.spriteName = "btn_check_off";
		_CheckBoxButton4.BtnSprite.spriteName = "btn_check_off";
		
		_SelectedCheckBoxNo = 0;
	}
	
	void OnCLickButton(UIButton targetButton)
	{
		if (targetButton == _ConfirmButton)
		{
			// 강퇴요청
			if( _SelectedCheckBoxNo > 0 )
			{
				// Reads the label text, which OnChangeInput keeps in step with the processed text.
				string memo = _Input.label.text;

				// A 130-character memo, for example, is cut to its first 100 characters.
				if( memo.Length > 100 )
				{
					memo = memo.Substring( 0, 100 );
				}

				Dictionary<string, string> param = new Dictionary<string, string> ();
				param.Add("drop_user_no", targetMember.GuildUser.No.ToString());
				param.Add("drop_type", _SelectedCheckBoxNo.ToString());
				param.Add("drop_message", memo);
				SingleInstance<NetworkManager>.Instance.requestApi( "game_guild/guild_compulsion_drop.php"
				                                                   , param
				                                                   , ResponseBanMember
				                                                   , Popup_Loading.LoadingType.Basic
				                                                   , WWWEx.ENUM_PROGRESS_TYPE.API
				                                                   , true );
			}
			else
			{
				PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildMemberBanNoneType"));
			}
		}
		else if(targetButton == _CancelButton)
		{
			onClickExit();
			
			return;
		}
		else
		{
			// InitButtonStatus clears every flag first, so the toggle below always turns the
			// clicked box on; the boxes act as a single choice, and clicking a box again leaves it
			// checked.
			InitButtonStatus();
			if (targetButton == _CheckBoxButton1)
			{
				_IsCheck1 = !_IsCheck1;
				if (_IsCheck1 == false)
				{
					_CheckBoxButton1.BtnSprite.spriteName = "btn_check_off";
				}
				else
				{
					_CheckBoxButton1.BtnSprite.spriteName = "btn_check_on";
					_SelectedCheckBoxNo = 1;
				}
			}
			else if (targetButton == _CheckBoxButton2)
			{
				_IsCheck2 = !_IsCheck2;
				if (_IsCheck2 == false)
				{
					_CheckBoxButton2.BtnSprite.spriteName = "btn_check_off";
				}
				else
				{
					_CheckBoxButton2.BtnSprite.spriteName = "btn_check_on";
					_SelectedCheckBoxNo = 2;
				}
			}
			else if (targetButton == _CheckBoxButton3)
			{
				_IsCheck3 = !_IsCheck3;
				if (_IsCheck3 == false)
				{
					_CheckBoxButton3.BtnSprite.spriteName = "btn_check_off";
				}
				else
				{
					_CheckBoxButton3.BtnSprite.spriteName = "btn_check_on";
					_SelectedCheckBoxNo = 3;
				}
			}
			else if (targetButton == _CheckBoxButton4)
			{
				_IsCheck4 = !_IsCheck4;
				if (_IsCheck4 == false)
				{
					_CheckBoxButton4.BtnSprite.spriteName = "btn_check_off";
				}
				else
				{
					_CheckBoxButton4.BtnSprite.spriteName = "btn_check_on";
					_SelectedCheckBoxNo = 4;
				}
			}
		}
	}
	
	void InitUIStatus()
	{
		InitButtonStatus();
		
		_Input.value = string.Empty;
		// Both the value and the label are cleared, because confirm reads the label and not the
		// value.
		_Input.label.text = string.Empty;
	}
	
	void OnChangeInput()
	{
		// Copies the label's processed text back into its text on every change, so the text that
		// confirm reads matches what is shown.
		_Input.label.text = _Input.label.ProcessedText;
	}
	
	void OnSubmitInput()
	{
		// Replaces the platform newline with a literal backslash-n sequence.
		_ResultText = _Input.label.text.Replace(Environment.NewLine, "\\n");
	}

	void ResponseBanMember(JSONNode json)
	{
		// Runs only when GuildManager.ResponseGuildJson returns true; an unlisted error code shows
		// nothing.
		if( SingleInstance<GuildManager>.Instance.ResponseGuildJson(json) == true )
		{
			if(json["error"] != null)
			{
				switch((string)json["error"])
				{
					case "ban_name":
					{
						PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("GuildNickErrorBanName"), SingleInstance<StringManager>.Instance.getString("Confirm"), null);
						break;
					}
					case "nantoo_drop":
					{
						PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("GuildOutGreatBattle1"), SingleInstance<StringManager>.Instance.getString("Confirm"), null);
						break;
					}
					case "already_guild_drop":
					{
						PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildCommonError"), SingleInstance<GuildManager>.Instance.ExitGuildScene);
						break;
					}
					case "no_guild_carry":
					{
						PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildCommonError"), SingleInstance<GuildManager>.Instance.ExitGuildScene);
						break;
					}
					case "no_higher_drop":
					{
						PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildCommonError"), SingleInstance<GuildManager>.Instance.ExitGuildScene);
						break;
					}
					// A member who has already left the guild counts as done, so this case
					// finishes the same way as a success.
					case "already_target_guild_drop":
					{
						FinishMemberBan();
						break;
					}
				}
			}
			else
			{
				FinishMemberBan();
			}
		}
	}

	/// <summary>
	/// Closes this popup and the member popup, then removes the member from GuildManager's cached
	/// list and rebuilds that list with setGuildList(true). If Find returns null, List.Remove(null)
	/// simply returns false and the rebuild still runs.
	/// </summary>
	void FinishMemberBan()
	{
		PopupInstance<Popup_GuildMemberBan>.Hide();
		PopupInstance<Popup_GuildMember>.Hide();

		// 해당 길드원 정보 삭제 후 길드 정보 리스트 업데이트 해줌
		// 어짜피 삭제 되었을테니 찾을 필요는 없지만 혹시 몰라 체크해줌
		GuildMemberData temp = SingleInstance<GuildManager>.Instance.AreaGuildShowInfo.GuildMemberDataList.Find(
			(GuildMemberData target) => target.GuildUser.No == targetMember.GuildUser.No);

		SingleInstance<GuildManager>.Instance.AreaGuildShowInfo.GuildMemberDataList.Remove(temp);
		SingleInstance<GuildManager>.Instance.AreaGuildShowInfo.setGuildList(true);
	}
}
