/*
 * Popup for editing a guild emblem. onInit builds three grids of eight choice cells each
 * (background emblem, symbol, colour), numbered 1 to 8, and each cell reports clicks back through
 * SetSelectedData. SetStartEmblem seeds lastEmblem, lastSymbol, lastColor and the preview, and
 * each cell click changes one of them and redraws the preview. Confirm sends the three numbers to
 * guild_emblem_change.php. ResponseGuildData then either closes the popup and refreshes the guild
 * info area, or on an error reply shows a message whose confirm leaves the guild scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_GuildEmblemCustom : PopupInstance<Popup_GuildEmblemCustom>
{
	[SerializeField]
	private UIGrid _EmblemGrid;

	[SerializeField]
	private UIGrid _SymbolGrid;

	[SerializeField]
	private UIGrid _ColorGrid;

	[SerializeField]
	private UIButton _CancelButton;

	[SerializeField]
	private UIButton _ConfirmButton;

	[SerializeField]
	private GuildEmblem _GuildEmblem;

	/// <summary>
	/// In each list, index i holds the cell for choice number i + 1.
	/// </summary>
	private List<Cell_GuildCreateData> _EmblemDataList;

	private List<Cell_GuildCreateData> _SymbolDataList;

	private List<Cell_GuildCreateData> _ColorDataList;

	/// <summary>
	/// The choices sent on confirm; they stay 0 until SetStartEmblem or a cell click sets them.
	/// </summary>
	private int lastEmblem;

	private int lastSymbol;

	private int lastColor;

	private Action<SimpleJSON.JSONNode> _ResponseCallback;

	private Action<Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE, int> _EmblemSelectCallback;

	/// <summary>
	/// Sets the shared PopupInstance flags and prefab path for this popup type once, before its
	/// first use.
	/// </summary>
	static Popup_GuildEmblemCustom()
	{
		PopupInstance<Popup_GuildEmblemCustom>._IsPreventTouch = true;
		PopupInstance<Popup_GuildEmblemCustom>._IsBg = true;
		PopupInstance<Popup_GuildEmblemCustom>._IsBgExit = false;
		PopupInstance<Popup_GuildEmblemCustom>._PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildEmblemCustom/Popup_GuildEmblemCustom";
	}

	protected override void onInit()
	{
		base.onInit();
		this._EmblemDataList = new List<Cell_GuildCreateData>();
		this._SymbolDataList = new List<Cell_GuildCreateData>();
		this._ColorDataList = new List<Cell_GuildCreateData>();
		// Both buttons call OnClickButton with themselves as the parameter, so one handler tells
		// them apart by reference.
		EventDelegate eventDelegate = new EventDelegate();
		eventDelegate.Set(this, "OnClickButton");
		eventDelegate.parameters[0].value = this._CancelButton;
		this._CancelButton.onClick.Add(eventDelegate);
		EventDelegate eventDelegate2 = new EventDelegate();
		eventDelegate2.Set(this, "OnClickButton");
		eventDelegate2.parameters[0].value = this._ConfirmButton;
		this._ConfirmButton.onClick.Add(eventDelegate2);
		GameObject original = (GameObject)Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildNew/Cell_GuildCreateData");
		// Each grid gets eight half-scale cells with numbers 1 to 8, and every cell calls
		// SetSelectedData when clicked.
		for (int i = 0; i < 8; i++)
		{
			Cell_GuildCreateData component = NGUITools.AddChild(this._EmblemGrid.cachedGameObject, original).GetComponent<Cell_GuildCreateData>();
			component.cachedTransform.localScale = new Vector3(0.5f, 0.5f, 1f);
			component.SetCreateData(Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.EMBLEM, i + 1, new Action<Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE, int>(this.SetSelectedData));
			component.cachedGameObject.name = Convert.ToString(CommonNew.StrBuilder2.AppendFormat("{0}", i + 1));
			this._EmblemDataList.Add(component);
		}
		for (int j = 0; j < 8; j++)
		{
			Cell_GuildCreateData component2 = NGUITools.AddChild(this._SymbolGrid.cachedGameObject, original).GetComponent<Cell_GuildCreateData>();
			component2.cachedTransform.localScale = new Vector3(0.5f, 0.5f, 1f);
			component2.SetCreateData(Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.SYMBOL, j + 1, new Action<Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE, int>(this.SetSelectedData));
			component2.cachedGameObject.name = Convert.ToString(CommonNew.StrBuilder2.AppendFormat("{0}", j + 1));
			this._SymbolDataList.Add(component2);
		}
		for (int k = 0; k < 8; k++)
		{
			Cell_GuildCreateData component3 = NGUITools.AddChild(this._ColorGrid.cachedGameObject, original).GetComponent<Cell_GuildCreateData>();
			component3.cachedTransform.localScale = new Vector3(0.5f, 0.5f, 1f);
			component3.SetCreateData(Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.COLOR, k + 1, new Action<Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE, int>(this.SetSelectedData));
			component3.cachedGameObject.name = Convert.ToString(CommonNew.StrBuilder2.AppendFormat("{0}", k + 1));
			this._ColorDataList.Add(component3);
		}
		// Grids are repositioned once, after all 24 cells exist.
		this._EmblemGrid.Reposition();
		this._SymbolGrid.Reposition();
		this._ColorGrid.Reposition();
	}

	protected override void onStart()
	{
		base.onStart();
	}

	/// <summary>
	/// Clears the selected mark on all 24 cells; SetStartEmblem calls it before seeding new values.
	/// </summary>
	private void InitCellDatas()
	{
		for (int i = 0; i < this._EmblemDataList.Count; i++)
		{
			this._EmblemDataList[i].SetSelected(false);
		}
		for (int j = 0; j < this._SymbolDataList.Count; j++)
		{
			this._SymbolDataList[j].SetSelected(false);
		}
		for (int k = 0; k < this._ColorDataList.Count; k++)
		{
			this._ColorDataList[k].SetSelected(false);
		}
	}

	private void OnClickButton(UIButton targetButton)
	{
		if (targetButton == this._ConfirmButton)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			// Sends background, shape and colour numbers as decimal strings under these keys.
			dictionary.Add("emblem_no", this.lastEmblem.ToString());
			dictionary.Add("emblem_shape_no", this.lastSymbol.ToString());
			dictionary.Add("emblem_color_no", this.lastColor.ToString());
			// ResponseGuildData handles the reply; the popup stays open until a reply without an
			// error arrives.
			SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_emblem_change.php", dictionary, new Action<SimpleJSON.JSONNode>(this.ResponseGuildData), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
		}
		else if (targetButton == this._CancelButton)
		{
			base.onClickExit();
		}
	}

	private void ResponseGuildData(SimpleJSON.JSONNode json)
	{
		// Does something only when GuildManager.ResponseGuildJson accepts the reply; otherwise
		// this handler does nothing.
		if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
		{
			if (json["error"] != null)
			{
				// Only two error codes get text; any other error shows the message popup with an
				// empty string.
				string text = string.Empty;
				string text2 = (string)json["error"];
				if (text2 != null)
				{
					if (!(text2 == "already_guild_drop"))
					{
						if (text2 == "no_guild_boss")
						{
							text = SingleInstance<StringManager>.Instance.getString("GuildNetworkError");
						}
					}
					else
					{
						text = SingleInstance<StringManager>.Instance.getString("GuildAlreadyDrop");
					}
				}
				// Whatever the error code, confirming the message leaves the guild scene.
				Action confirmCallback = new Action(SingleInstance<GuildManager>.Instance.ExitGuildScene);
				PopupInstance<Popup_Message>.Show().setPopupCancel(text, confirmCallback, null, null);
			}
			else
			{
				PopupInstance<Popup_GuildEmblemCustom>.Hide();
				// After a successful change the popup hides and the guild info area gets null
				// through SetGuildDataInfo.
				SingleInstance<GuildManager>.Instance.AreaGuildShowInfo.SetGuildDataInfo(null);
			}
		}
	}

	/// <summary>
	/// Call this with the guild's current emblem before the user edits: it clears every cell mark
	/// and seeds the three numbers and the preview.
	/// </summary>
	public void SetStartEmblem(int bgNo, int SymbolNo, int colorNo)
	{
		this.InitCellDatas();
		this.lastEmblem = bgNo;
		this.lastSymbol = SymbolNo;
		this.lastColor = colorNo;
		this._GuildEmblem.SetEmblemMark(this.lastEmblem, this.lastSymbol, this.lastColor);
	}

	/// <summary>
	/// Every cell calls this. The type picks which number changes; for example, clicking the third
	/// COLOR cell sets lastColor to 3 and keeps the other two. The method then clears the selected
	/// mark on that grid's cells and redraws the preview with all three numbers.
	/// </summary>
	public void SetSelectedData(Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE type, int typeNo)
	{
		List<Cell_GuildCreateData> list = null;
		switch (type)
		{
		case Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.EMBLEM:
			list = this._EmblemDataList;
			this.lastEmblem = typeNo;
			break;
		case Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.SYMBOL:
			list = this._SymbolDataList;
			this.lastSymbol = typeNo;
			break;
		case Cell_GuildCreateData.GUILD_CREATE_DATA_TYPE.COLOR:
			list = this._ColorDataList;
			this.lastColor = typeNo;
			break;
		}
		for (int i = 0; i < list.Count; i++)
		{
			list[i].SetSelected(false);
		}
		this._GuildEmblem.SetEmblemMark(this.lastEmblem, this.lastSymbol, this.lastColor);
	}
}
