/*
 * Popup that shows the advent dungeon boss. On each UIUpdate it sets the attribute icon,
 * background and tip text from the boss attribute. It also serves as the data provider that child
 * widgets find through interfaces: the boss creature, the end date (start date is null), the
 * strongCreatures list for a scroll view, and the boss data. The buttons open the dungeon entry
 * popup for the boss or the damage rank popup, and ready-battle also closes this popup.
 */
using UnityEngine;
using System.Collections;

public class Popup_AdventBossEnter : PopupInstance<Popup_AdventBossEnter>, IUseCreature,IUseAdventData,IUseEventInterval,IUseUltimateList,IUseAdventBossInfo
{
	public UISprite stageAtribute;
	public UISprite stageBg;
	public UILabel strTip;

	AdventDungeonData mAdventDungeonData;
	public AdventDungeonData MAdventDungeonData{
		get{
			if (mAdventDungeonData == null) {
				mAdventDungeonData = SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon ();
			}
			return mAdventDungeonData;
		}
		set{ mAdventDungeonData = value; }
	}

	#region IUseUltimateList implementation
	/// <summary>
	/// Reads the backing field, which is filled only after MAdventDungeonData has been read or set.
	/// </summary>
	public System.Collections.IList List {
		get {
			return mAdventDungeonData.strongCreatures;
		}
	}
	public UltimateScrollForPrefab.LastIndexCallback LastIndexCallback {
		get {
			return null;
		}
	}
	#endregion

	public AdventBossData BossInfo{
		get{
			return MAdventDungeonData.BossData;
		}
	}

	/// <summary>
	/// Static setup for the popup base: no background, no background exit, touch blocking, and the
	/// prefab path used to load it.
	/// </summary>
	static Popup_AdventBossEnter()
	{
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_AdventDungeon/Popup_AdventBossEnter";
	}

	public string GetEndDate ()
	{
		return MAdventDungeonData.BossData.BossEndTime;
	}

	public string GetStartDate ()
	{
		// No start date, so an EventInterval child shows an empty start label.
		return null;
	}

	#region IUseCreature implementation

	public Creature GetUsingCreature ()
	{
		return MAdventDungeonData.BossCreature;
	}
	#endregion

	/// <summary>
	/// Each attribute selects its own icon, background and tip string. An attribute outside the
	/// three cases leaves the sprites unchanged and clears the tip.
	/// </summary>
	void SetAtribute(){
		string strAtribute = string.Empty;
		switch (BossInfo.BossAtribute) {
		case AdventTower.E_Tower_Atribute.fire:
			stageAtribute.spriteName = "FIRE";
			strAtribute = SingleInstance<StringManager>.Instance.getString ("Advent_Guardian_Tip_Fire");
			stageBg.spriteName = "mapbg_02";
			break;
		case AdventTower.E_Tower_Atribute.forest:
			stageAtribute.spriteName = "EARTH";
			strAtribute = SingleInstance<StringManager>.Instance.getString ("Advent_Guardian_Tip_Forest");
			stageBg.spriteName = "mapbg_03";
			break;
		case AdventTower.E_Tower_Atribute.water:	
			stageAtribute.spriteName = "WATER";
			stageBg.spriteName = "mapbg_01";
			strAtribute = SingleInstance<StringManager>.Instance.getString ("Advent_Guardian_Tip_Water");
			break;
		}
		strTip.text = strAtribute;
	}

	/// <summary>
	/// Unlike the reward and tip buttons, this one closes the boss popup after opening the entry
	/// popup.
	/// </summary>
	public void OnClickReadyBattle(){
		Popup_AdventDungeonEnter popup = PopupInstance<Popup_AdventDungeonEnter>.Show ();
		popup.SetPopup (mAdventDungeonData.BossData.BossID,BossInfo);
		onClickExit ();
	}
	public void OnClickReciveReward(){
		Popup_AdventDungeonEnter popup = PopupInstance<Popup_AdventDungeonEnter>.Show ();
		popup.SetPopup (MAdventDungeonData.BossData.BossID,BossInfo);
	}

	public void OnClickTip(){
		Popup_AdventDungeonEnter popup = PopupInstance<Popup_AdventDungeonEnter>.Show ();
		popup.SetPopup (MAdventDungeonData.BossData.BossID,BossInfo);
	}

	public void OnClickRecord(){
		PopupInstance<Popup_AdventDamageRank>.Show ().SetPopup(BossInfo);
	}

	protected override void UIUpdate ()
	{
		base.UIUpdate ();
		SetAtribute ();
	}
}
