/*
 * Popup for choosing the player's mascot creature: a filtered, sorted creature list on a panel
 * that slides in, with a preview cell showing the current or tapped choice.
 * refreshSortCreatureList rebuilds CreatureList from the bag using the sort filter stored for this
 * popup type, and SetCreatureList sorts it and rebinds the recycled scroll cells. Tapping a
 * creature only changes the preview. Save sends the change to the server, and Back slides the
 * panel out before closing. The back and save buttons stay disabled while a slide in runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Popup_EditMascot : PopupInstance<Popup_EditMascot>
{
	/// <summary>
	/// Static popup settings: no background, no exit on background tap, touches blocked, and the
	/// prefab path used to load the popup.
	/// </summary>
	static Popup_EditMascot()
	{
		PopupInstance<Popup_EditMascot>._IsBg = false;
		PopupInstance<Popup_EditMascot>._IsBgExit = false;
		PopupInstance<Popup_EditMascot>._IsPreventTouch = true;
		PopupInstance<Popup_EditMascot>._PopupName = "Prefabs/UI/Popup/Popup_EditMascot";
	}

	/// <summary>
	/// Adds the preview cell and the sort filter area, connects the filter callbacks, and wires
	/// Back to moveSlide(false) and Save to onClickSave. Filter settings are looked up by
	/// GetType(), so this popup reads its own stored filter.
	/// </summary>
	protected override void onInit()
	{
		base.onInit();

		// Can be null when no such object is in the scene; responseSetMascot checks it before use.
		todoNew = FindObjectOfType<TodoNewicon>();

		GameObject gobj = Resources.Load("Prefabs/UI/Popup/Popup_CreatureUpgrade/Cell_CreatureUpgradeMaterial") as GameObject;
		previewCell = NGUITools.AddChild(bg.cachedGameObject, gobj).GetComponent<Cell_CreatureUpgradeMaterial>();
		previewCell.cachedTransform.localPosition = new Vector3(-293f, 104f, 0f);
		previewCell.cachedTransform.localScale = new Vector3(1.25f, 1.25f, 1f);

		_isTransOn = false;

		GameObject gobj2 = Resources.Load("Prefabs/UI/Popup/Popup_CreatureSortFilter/CreatureSortFilterArea") as GameObject;
		this._sortFilterArea = NGUITools.AddChild(CreatureListBg, gobj2).GetComponent<CreatureSortFilterArea>();
		this._sortFilterArea.cachedTransform.localPosition = new Vector3(-12f, 315f, 0f);
		this._sortFilterArea.setSortFilterType(GetType(), true);
		this._sortFilterArea.ResetCallback = new Action(this.resetFilterCallback);
		this._sortFilterArea.TransOnCallback = new Action<bool>(this.transOnCallback);
		this._sortFilterArea.ConfirmFilterCallback = new Action(this.confirmFilterCallback);
		this._sortFilterArea.transOn = this._isTransOn;

		var backEvent = new EventDelegate(this, "moveSlide");
		backEvent.parameters[0].value = false;
		backButton.onClick.Add(backEvent);

		EventDelegate saveEvent = new EventDelegate(this, "onClickSave");
		saveButton.onClick.Add(saveEvent);
	}

	private void confirmFilterCallback()
	{
		// The list is rebuilt before sorting, so a changed filter takes effect and the scroll
		// returns to the top.
		this.refreshSortCreatureList();
		this.SetCreatureList(true);
	}

	private void resetFilterCallback()
	{
		// Clears the stored filter, then rebuilds and re-sorts the list with the scroll back at
		// the top.
		SingleInstance<ClientDataManager>.Instance.getCreatureSortFilter(GetType()).resetFilterData();
		this.refreshSortCreatureList();
		this.SetCreatureList(true);
	}
	private void transOnCallback(bool on)
	{
		// The transmission toggle only changes how cells draw, so the list is rebound without a
		// rebuild or a scroll reset.
		this._isTransOn = on;
		this._sortFilterArea.transOn = this._isTransOn;
		this.SetCreatureList(false);
	}
	/// <summary>
	/// Rebuilds CreatureList in place from the bag. An empty filter category is ignored; a
	/// non-empty one requires the creature's value to be in it, and every non-empty category must
	/// match. For example, a rarity list of {5} with all other lists empty keeps only rarity 5
	/// creatures.
	/// </summary>
	private void refreshSortCreatureList()
	{
		List<Creature> target = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList;

		if (this.CreatureList == null)
		{
			this.CreatureList = new List<Creature>();
		}
		else
		{
			this.CreatureList.Clear();
		}

		var sortFilter = SingleInstance<ClientDataManager>.Instance.getCreatureSortFilter(GetType());
		for (int i = 0; i < target.Count; i++)
		{
			var creature = target[i];

			if (0 < sortFilter.RarityList.Count && false == sortFilter.RarityList.Contains(creature.CharRarity))
			{
				continue;
			}

			if (0 < sortFilter.AttributeList.Count && false == sortFilter.AttributeList.Contains(creature.Attribute))
			{
				continue;
			}

			if (0 < sortFilter.TransList.Count && false == sortFilter.TransList.Contains(creature.TransmissionType))
			{
				continue;
			}

			if (0 < sortFilter.ActList.Count && false == sortFilter.ActList.Contains(creature.mInfo.CharBookNo))
			{
				continue;
			}

			if (0 < sortFilter.ClassList.Count && false == sortFilter.ClassList.Contains(creature.mInfo.CharSimpleType))
			{
				continue;
			}

			this.CreatureList.Add(target[i]);
		}
	}


	protected override void UIUpdate()
	{
		// On each refresh the list is rebuilt, the global navigation bar is added with four
		// currencies, the preview is reset to the current mascot and the panel slides in.
		base.UIUpdate();
		this.refreshSortCreatureList();
		this.SetCreatureList(true);
        this.popupScript.AddGlobalNavi(null, GlobalNavigation.ENUM_NAVI_TYPE.PROFILE, true, false, false, new Item.ENUM_ITEM_BUY_TYPE[]{
            Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.GARNET, Item.ENUM_ITEM_BUY_TYPE.STAMINA});
		this.previewCell.UserCreature = MonoSingleInstance<AccountManager>.Instance.Player.Bag.MascotCreature;
		this.moveSlide(true);
	}

	protected override void onStart()
	{
		base.onStart();
		this.refreshSortCreatureList();
		this.SetCreatureList(true);
	}

	private int getCreatureListCount()
	{
		if (this.CreatureList != null)
		{
			return this.CreatureList.Count;
		}
		return 0;
	}

	/// <summary>
	/// Fills a pooled cell with a creature and applies the current transmission display setting.
	/// </summary>
	private void setCreatureCell(int CellIndex, int index)
	{
		if (this.CreatureList != null)
		{
			Cell_CreatureInfo cell_CreatureInfo = this.CreatureInfoCellList[CellIndex];
			cell_CreatureInfo.UserCreature = this.CreatureList[index];
			cell_CreatureInfo.setTransBuffUI(this._isTransOn);
		}
	}

	/// <summary>
	/// Sorting happens here, so every caller shows the stored sort order after any rebuild. Cells
	/// are created and wired only once, and each passes itself to onClickCreature.
	/// </summary>
	public void SetCreatureList(bool IsReset = true)
	{
		UserBag.CreatureSort(ENUM_TEAM_TYPE.NONE, SingleInstance<ClientDataManager>.Instance.getCreatureSortFilter(GetType()).sortType, this.CreatureList, true);

		if (false == this.CreatureListScroll.IsInit)
		{
			GameObject gobj = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureInfo") as GameObject;
			this.CreatureInfoCellList = this.CreatureListScroll.setUltimateScroll<Cell_CreatureInfo>(gobj, new UltimateScroll.OnListCount(this.getCreatureListCount), new UltimateScroll.OnListNotification(this.setCreatureCell));
			for (int i = 0; i < this.CreatureInfoCellList.Count; i++)
			{
				Cell_CreatureInfo cell_CreatureInfo = this.CreatureInfoCellList[i];
				cell_CreatureInfo.IsJoinCover = false;

				EventDelegate eventDelegate = new EventDelegate(this, "onClickCreature");
				eventDelegate.parameters[0].obj = cell_CreatureInfo;

                cell_CreatureInfo.button.IsPlayButtonEffect = false;
				cell_CreatureInfo.button.onClick.Add(eventDelegate);
			}
		}
		if (IsReset)
		{
			this.CreatureListScroll.ResetPosition(0);
		}
		this.CreatureListScroll.CallNotiAllCell();
	}

	private void onClickCreature(Cell_CreatureInfo cell)
	{
		// Only changes the preview; nothing is sent until Save.
		this.previewCell.UserCreature = cell.UserCreature;
	}

	/// <summary>
	/// Tweens the bg panel's x from 1260 to 218 when sliding in, or back again when sliding out,
	/// over 0.3 seconds through onUpdateSlide. Both buttons are disabled while the tween runs:
	/// onFinishSlideIn re-enables them, and slide out ends by closing the popup.
	/// </summary>
	private void moveSlide(bool isSlideIn)
	{
		if (isSlideIn)
		{
			GlobalNavigation.NaviObj.fadePowerUI(0.2f, 0f, true);
		}
		else
		{
			GlobalNavigation.NaviObj.fadePowerUI(0.2f, 0.1f, false);
		}
		backButton.enabled = false;
		saveButton.enabled = false;
		float time = 0.3f;
		Hashtable _table = new Hashtable();
		_table.Add("time", time);
		_table.Add("onupdatetarget", base.cachedGameObject);
		_table.Add("onupdate", "onUpdateSlide");
		_table.Add("from", isSlideIn ? 1260f : 218f);
		_table.Add("to", isSlideIn ? 218f : 1260f);
		_table.Add("oncompletetarget", base.cachedGameObject);
		_table.Add("oncomplete", isSlideIn ? "onFinishSlideIn" : "onFinishSlideOut");
		iTween.ValueTo(base.cachedGameObject, _table);
	}

	private void onUpdateSlide(float value)
	{
		// Only x is changed, so the panel keeps its y and z.
		Vector3 result = bg.cachedTransform.localPosition;
		result.x = value;
		bg.cachedTransform.localPosition = result;
	}
	private void onFinishSlideIn()
	{
		backButton.enabled = true;
		saveButton.enabled = true;
		this.setQuestBeginer();
	}
	private void onFinishSlideOut()
	{
		onClickExit();
	}

	/// <summary>
	/// Does nothing when there is no preview creature or it is already the mascot. The request
	/// holds a one-element JSON array whose entry gives team type 6, the new creature's tag and the
	/// current mascot's tag to exclude, or an empty string when there is no mascot.
	/// </summary>
	private void onClickSave()
	{
		if (this.previewCell.UserCreature == null)
		{
			return;
		}
		if (this.previewCell.UserCreature == MonoSingleInstance<AccountManager>.Instance.Player.Bag.MascotCreature)
		{
			return;
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		SimpleJSON.JSONArray jsonArray = new SimpleJSON.JSONArray();;

		var jsonClass = new SimpleJSON.JSONClass();
		jsonClass.Add("creature_team_type", (6).ToString());
		jsonClass.Add("creature_team", this.previewCell.UserCreature.CharTag.ToString());
		jsonClass.Add("creature_team_exclude", (MonoSingleInstance<AccountManager>.Instance.Player.Bag.MascotCreature != null ? MonoSingleInstance<AccountManager>.Instance.Player.Bag.MascotCreature.CharTag.ToString() : string.Empty));
		jsonArray.Add(string.Empty, jsonClass);

		dictionary.Add("creature_team_json", jsonArray.ToString());

		SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_change_mascot.php", dictionary, new Action<SimpleJSON.JSONNode>(this.responseSetMascot), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
	}

	private void responseSetMascot(SimpleJSON.JSONNode data)
	{
		this.previewCell.UserCreature = MonoSingleInstance<AccountManager>.Instance.Player.Bag.MascotCreature;

		bool clear = MonoSingleInstance<AccountManager>.Instance.CallClearQuestList();
		if(clear && todoNew != null)
		{
			todoNew.ResetTodo();
		}
    }

	private CreatureSortFilterArea _sortFilterArea;

	[SerializeField]
	private GameObject CreatureListBg;

	[SerializeField]
	private UltimateScroll CreatureListScroll;

	[SerializeField]
	private UISprite bg;

	[SerializeField]
	private UIButton backButton;

	[SerializeField]
	private UIButton saveButton;

	/// <summary>
	/// Filtered creatures that the scroll reads from; created on the first rebuild and cleared in
	/// place afterwards.
	/// </summary>
	private List<Creature> CreatureList;

	private List<Cell_CreatureInfo> CreatureInfoCellList;

	private Cell_CreatureUpgradeMaterial previewCell;

	/// <summary>
	/// Whether cells show transmission buff info; mirrored into the filter area.
	/// </summary>
	private bool _isTransOn;

	TodoNewicon todoNew;
}
