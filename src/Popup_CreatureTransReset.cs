/*
 * Lets the player reset a creature's transmission option to another type for cash. Setting
 * TargetCreature fills in the current option text, the cost and up to two option buttons with the
 * creature's enabled transmission types other than its current one, then selects the first.
 * Clicking an option button highlights it and records its type in selectedType. The reset button
 * checks cash against the same cost and sends the creature tag and selected type to the server,
 * and the response shows a success message whose close exits the popup. onInit must run before
 * TargetCreature is set, since it builds OptionList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
public class Popup_CreatureTransReset : PopupInstance< Popup_CreatureTransReset >
{
	[SerializeField] UILabel nowTransOption;
	[SerializeField] UIGrid resetGrid;
	[SerializeField] UIButton resetOptionBtn1;
	[SerializeField] UIButton resetOptionBtn2;
	[SerializeField] CommonPrice price;
	[SerializeField] UIButton resetBtn;
	[SerializeField] UIButton cancelBtn;

	class OptionType
	{
		public Creature.Transmission.ENUM_TRANSMISSION_TYPE type;
		public UIButton button;
	}

	UIButton selectedBtn;
	Creature.Transmission.ENUM_TRANSMISSION_TYPE selectedType;
	
	List<OptionType> OptionList;
	Creature _targetCreature;

	/// <summary>
	/// Sets the shared popup settings: a background that does not close on tap, blocked touch, and
	/// the prefab path to load.
	/// </summary>
	static Popup_CreatureTransReset()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_CreatureUpgrade/Popup_CreatureTransReset";
	}

	public Creature TargetCreature
	{
		set {
			this._targetCreature = value;

			if(this._targetCreature != null)
			{
				this.nowTransOption.text = this._targetCreature.TransmissionText;
				// The cost is the client data weight parsed as an int, times the creature's
				// rarity. For example, weight 50 and rarity 3 give 150 cash. int.Parse throws if
				// the stored value is not an integer string.
				float price = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureTransRestCostWeight")) * this._targetCreature.CharRarity;
				this.price.setPrice(price, Item.ENUM_ITEM_BUY_TYPE.CASH, false);

				// The current type is filtered out so every offered option differs from it, and
				// list order decides which button shows which type.
				List<Creature.Transmission.ENUM_TRANSMISSION_TYPE> availables = this._targetCreature.mInfo.EnableTransmissionList.FindAll( target => { return target != this._targetCreature.TransmissionType; } );
				// OptionList holds two entries, so at most the first two available types are
				// shown, and any button past the available count is hidden.
				for(int i=0; i < this.OptionList.Count; ++i)
				{
					if(i < availables.Count)
					{
						this.OptionList[i].type = availables[i];
						this.OptionList[i].button.cachedGameObject.SetActive(true);
						this.OptionList[i].button.titlelabel.text = Creature.TransmissionTextForType(availables[i], this._targetCreature.mLevel.NowLevel, this._targetCreature.mInfo.CharTransRate);
					}
					else
					{
						this.OptionList[i].button.cachedGameObject.SetActive(false);
					}
				}

				// Repositions the grid so it lays out only the buttons that are still active.
				this.resetGrid.Reposition();
				this.selectedBtn = null;
				// Clearing selectedBtn first forces onClickOptionBtn past its same-button check,
				// so the first button is always reselected and selectedType refreshed. If no other
				// option exists, nothing is selected and reset does nothing.
				if(availables.Count > 0)
					this.onClickOptionBtn( OptionList[0] );
			}
		}
	}

	protected override void onInit()
	{
		base.onInit();
		OptionList = new List<OptionType>();
		OptionType first = new OptionType();
		first.button = this.resetOptionBtn1;
		OptionList.Add(first);

		// Each option button passes its own OptionType as the delegate parameter, so one handler
		// serves both buttons.
		EventDelegate firstDelegate = new EventDelegate();
		firstDelegate.Set(this, "onClickOptionBtn");
		firstDelegate.parameters[0].value = first;
		this.resetOptionBtn1.onClick.Add( firstDelegate );
		
		OptionType second = new OptionType();
		second.button = this.resetOptionBtn2;
		OptionList.Add(second);
		EventDelegate secondDelegate = new EventDelegate();
		secondDelegate.Set(this, "onClickOptionBtn");
		secondDelegate.parameters[0].value = second;
		this.resetOptionBtn2.onClick.Add( secondDelegate );

		EventDelegate resetDelegate = new EventDelegate();
		resetDelegate.Set(this, "onClickReset");
		this.resetBtn.onClick.Add( resetDelegate );

		EventDelegate cancelDelegate = new EventDelegate();
		cancelDelegate.Set(this, "onClickCancel");
		this.cancelBtn.onClick.Add( cancelDelegate );

		this.selectedBtn = null;
	}

	void onClickOptionBtn(OptionType option)
	{
		UIButton targetBtn = option.button;
		if(targetBtn == selectedBtn) return;

		for(int i=0; i < this.OptionList.Count; ++i)
		{
			UIButton btn = this.OptionList[i].button;
			// Only visible buttons are restyled, and hidden ones keep their previous sprite and
			// colour.
			if(btn.gameObject.activeSelf)
			{
				
				if(targetBtn == this.OptionList[i].button) 
				{
					btn.normalSprite = "popup_btn_sel";
					btn.BtnSprite.spriteName = btn.normalSprite;
					// The selected button gets a yellow title, and the others are reset to white.
					btn.titlelabel.color = new Color(248f / 255, 243f / 255, 0f, 1);
				}
				else
				{
					btn.normalSprite = "popup_btn_nor";
					btn.BtnSprite.spriteName = btn.normalSprite;
					btn.titlelabel.color = new Color(1, 1, 1, 1);
				}
			}
		}
		
		this.selectedBtn = targetBtn;
		this.selectedType = option.type;
	}

	void onClickReset()
	{
		if(this.selectedBtn == null) return;
		// Uses the same formula as the price shown when TargetCreature was set.
		float cost = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureTransRestCostWeight")) * this._targetCreature.CharRarity;
		if(AccountManager.Instance.Player.Cash < cost)
		{
			Popup_Guide guidePopup = PopupInstance< Popup_Guide >.Show();
			// If the player lacks cash, the guide popup shows the cash shortage message and its
			// button data, and no request is sent.
			guidePopup.setMessage( AccountManager.Instance.ResourceLeakCallback[Item.ENUM_ITEM_BUY_TYPE.CASH].Message, AccountManager.Instance.ResourceLeakCallback[Item.ENUM_ITEM_BUY_TYPE.CASH].BtnData );
			return;
		}

		Dictionary<string, string> requestData = new Dictionary<string,string>();
		requestData.Add("creature_tag", this._targetCreature.CharTag.ToString());
		// The enum is sent by its name string.
		requestData.Add("trans_type", this.selectedType.ToString());

		SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_transmission_reset.php", requestData,  this.response, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}

	void response(SimpleJSON.JSONNode json)
	{
		// Builds the message from selectedType at response time: the new option text in [c] tags,
		// followed by the success string.
		string msg = CommonNew.StrBuilder1.AppendFormat("[c]{0}[/c]\n{1}", Creature.TransmissionTextForType(this.selectedType, this._targetCreature.mLevel.NowLevel, this._targetCreature.mInfo.CharTransRate), SingleInstance<StringManager>.Instance.getString("CreatureTransmissionChangeSuccess")).ToString();
		// Closing the success message also closes this popup.
		PopupInstance<Popup_Message>.Show().setPopupCancel(msg, ()=>{onClickExit();}, null, null);
	}

	
	void onClickCancel()
	{
		this.onClickExit();
	}

}
