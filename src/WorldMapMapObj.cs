/*
 * Drives one clickable area on the world map. On init it loads the area's Spine animation, builds
 * an optional rare-creature cell, wires the area button to onClickArea and creates a Dungeon for
 * AreaNo. WorldMapObj later calls setArea, which decides open or locked from the player's
 * StageData and the dungeon, then styles labels, sprites, badges and the rare cell through
 * setAreaOpen. Clicking an open area either returns to the lobby (AreaNo 0) or opens the stage
 * info popup and asks WorldMapObj to zoom onto the area, with popup and map exchanging callbacks
 * for the zoom and the return. Clicking a locked area shows a message instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldMapMapObj : Common_Init
{
	public UIWidget MapWidget;                                                                          
	public int AreaNo;
	public UISprite LockSprite;
	public UISprite ActBg;
	public UISprite NameBg;
	public UILabel ActLabel;
	public UILabel NameLabel;
    public UISprite LevelOpenBg;
    public UILabel LevelLabel;
    public GameObject RareDropBg;
    public GameObject NewAreaBg;

    /// <summary>
    /// Created under RareDropBg in onInit and left null when RareDropBg is unassigned, so each use
    /// sits behind a RareDropBg null check.
    /// </summary>
    private Cell_ItemDefaultInfo FixedRareCreatureCell;

	/// <summary>
	/// Set by the click and focus paths; lets the press/release pair tell a short tap from a 0.3 s
	/// hold so only one of them acts.
	/// </summary>
	private bool isAreaClicked;

	private BoxCollider collider;
	private UIButton button;

	private SkeletonAnimation MapSpine;

	/// <summary>
	/// Built from AreaNo at the end of onInit; setArea, setAreaOpen and the click handlers all read
	/// it, so they must run after init.
	/// </summary>
	private Dungeon _UserDungeon;

	protected override void onInit()
	{
		base.onInit();
		isAreaClicked = false;

		collider = MapWidget.GetComponent<BoxCollider>();
        
		button = MapWidget.GetComponent<UIButton>();
		// Lets drags that start on the area scroll the map's UIScrollView instead of stopping at
		// the button.
		MapWidget.cachedGameObject.AddComponent<UIDragScrollView>();

		this.MapSpine = this.GetComponent<SkeletonAnimation>();

		string BundleName = "WorldMapSceneData";
		// Spine asset name comes from AreaNo, e.g. area 3 gives UI_WorldMap_Area3_Spine.
		string SpineName = CommonNew.StrBuilder.AppendFormat("UI_WorldMap_Area{0}_Spine", AreaNo).ToString();
		SingleInstance<SpineManager>.Instance.ChangeSpine(MapSpine, SpineName, BundleName, SpineName, null);

        if (RareDropBg != null)
        {
            // The item cell prefab is instantiated as a child of RareDropBg, shrunk to 0.7 and
            // moved 50 units down.
            GameObject prefab = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
            FixedRareCreatureCell = NGUITools.AddChild(RareDropBg, prefab).GetComponent<Cell_ItemDefaultInfo>();
            FixedRareCreatureCell.IsCreatureDetailInfo = false;
            FixedRareCreatureCell.cachedTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            FixedRareCreatureCell.cachedTransform.localPosition = new Vector3(0, -50, 0);
            FixedRareCreatureCell.ButtonActive(true);
            FixedRareCreatureCell.cachedGameObject.AddComponent<UIDragScrollView>();
            // The cell itself is bound as the delegate's first parameter, so onClickRare receives
            // the cell and reads the creature that setAreaOpen stores in its UserObj.
            EventDelegate onClickDungeon = new EventDelegate(this, "onClickRare");
            onClickDungeon.parameters[0].value = FixedRareCreatureCell;
            FixedRareCreatureCell.Button.onClick.Add(onClickDungeon);
        }

		EventDelegate onPressDelegate = new EventDelegate(this, "onPressArea");
		EventDelegate onReleaseDelegate = new EventDelegate(this, "onReleaseArea");
		EventDelegate onClickDelegate = new EventDelegate(this, "onClickArea");
		button.onClick.Add(onClickDelegate);

		_UserDungeon = new Dungeon(this.AreaNo);
	}

    private void onClickRare(Cell_ItemDefaultInfo cell)
    {
        Popup_CreatureRare popup = PopupInstance<Popup_CreatureRare>.Show();
        // Shows the rare creature popup for the creature held by the cell, together with this
        // area's dungeon name.
        popup.setPopup(cell.UserObj as Creature, _UserDungeon.DungeonName);
    }

	public void setArea(int OpenDungeonNo)
	{
		// Area 0 needs no StageData entry, while every other area needs one keyed by AreaNo; both
		// still require the dungeon to report IsOpen.
		bool isOpen = (AreaNo == 0 || AccountManager.Instance.Player.StageData.ContainsKey(AreaNo)) && _UserDungeon != null && _UserDungeon.IsOpen;
		setAreaOpen( isOpen );

        if (AreaNo > 0)
        {
            // The level badge appears only for an open area whose stage level 1 or 2 is open; its
            // text is the StageInfoLevel string for StageData[AreaNo][1], formatted into
            // StageInfoLevelOpen with a second builder for the inner key. The background is then
            // sized to the label plus 80.
            if (isOpen == true && (Stage.IsStageLevelOpen(AreaNo, 1) || Stage.IsStageLevelOpen(AreaNo, 2)))
            {
                LevelOpenBg.cachedGameObject.SetActive(true);
                LevelLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("StageInfoLevelOpen"), 
                    SingleInstance<StringManager>.Instance.getString( CommonNew.StrBuilder1.AppendFormat("StageInfoLevel{0}", AccountManager.Instance.Player.StageData[AreaNo][1])
                .ToString())).ToString();
                LevelOpenBg.width = LevelLabel.width + 80;
            }
            else
            {
                LevelOpenBg.cachedGameObject.SetActive(false);
            }

            if (NewAreaBg != null)
            {
                // Shows only on the area equal to OpenDungeonNo while it is open, its entry's
                // second value is 0 and its first value is below 2. StageData[AreaNo] is read only
                // after isOpen, which for AreaNo > 0 already proved the key exists.
                NewAreaBg.SetActive(isOpen == true && OpenDungeonNo == AreaNo && AccountManager.Instance.Player.StageData[AreaNo][1] == 0 && AccountManager.Instance.Player.StageData[AreaNo][0] < 2);
            }

            if (RareDropBg != null)
            {
                // Keeps whatever setAreaOpen chose but hides the rare slot whenever the new-area
                // badge shows, so the two are never both visible after setArea.
                RareDropBg.SetActive(RareDropBg.activeSelf && (NewAreaBg == null || NewAreaBg.activeSelf == false));
            }
        }

        NameLabel.text = _UserDungeon.DungeonName;
        // Name background is the label width plus 40 with a floor of 160: a 100-wide label gives
        // 160, a 150-wide label gives 190.
        NameBg.width = Mathf.Max(NameLabel.width + 40, 160);
	}

	/// <summary>
	/// Applies open or locked visuals; the LockSprite state set here is what onClickArea later
	/// reads to decide whether the area is open.
	/// </summary>
	private void setAreaOpen(bool IsOpen)
	{
		if(IsOpen)
		{
			LockSprite.cachedGameObject.SetActive(false);
			// Open areas loop the Spine clip named animation at full colour; locked ones play
			// animation2 once and are tinted black.
			this.MapSpine.state.SetAnimation(0, "animation", true);
			MapSpine.SpineColor = Color.white;

			// Dungeon number 0 gets the lobby styling; positive numbers get the Act label, e.g.
			// Act.2.
			if(_UserDungeon.DungeonNo > 0) 
			{
				ActLabel.color = new Color(97f / 255f, 18f / 255f, 0f);
				NameLabel.gradientBottom = new Color(1f, 194f / 255f, 64f / 255f);

				ActBg.spriteName = "act_bg_on";
				NameBg.spriteName = "area_name_bg_on";
				ActLabel.text = CommonNew.StrBuilder.AppendFormat("Act.{0}", _UserDungeon.DungeonNo).ToString();
                NameLabel.text = _UserDungeon.DungeonName;

                string temp = _UserDungeon.DungeonNo.ToString();

                // The rare cell is shown only when the dungeon has a RareMonster; otherwise the
                // slot is hidden.
                if (RareDropBg != null && _UserDungeon.RareMonster != null)
                {
                    RareDropBg.SetActive(true);
                    FixedRareCreatureCell.UserObj = _UserDungeon.RareMonster;
                }
                else if (RareDropBg != null)
                {
                    RareDropBg.SetActive(false);
                }
			}
			else
			{
				ActLabel.color = Color.white;
				ActLabel.text = "LOBBY";
				ActBg.spriteName = "lobby_title";
				NameBg.spriteName = "lobby_bg";
			}
		}
		else
		{
			LockSprite.cachedGameObject.SetActive(true);
            if (RareDropBg != null) RareDropBg.SetActive(false);
			this.MapSpine.state.SetAnimation(0, "animation2", false);
			MapSpine.SpineColor = Color.black;
			
			ActBg.spriteName = "act_bg_off";
			NameBg.spriteName = "area_name_bg_off";
			ActLabel.color = new Color(30f / 255f, 30f / 255f, 30f / 255f);
			NameLabel.gradientBottom = new Color(100f / 255f, 100f / 255f, 100f / 255f);
			
			ActLabel.text = CommonNew.StrBuilder.AppendFormat("Act.{0}", _UserDungeon.DungeonNo).ToString();
		}
	}
	/// <summary>
	/// Starts a hold timer; if nothing has clicked within 0.3 s, onPressAreaProcess opens the focus
	/// view.
	/// </summary>
	void onPressArea() 
	{
		isAreaClicked = false;
		StartCoroutine("onPressAreaProcess");
	}
	
	/// <summary>
	/// A release before the timer fires cancels it and counts as a plain click; once the focus view
	/// has opened, isAreaClicked is true and release does nothing.
	/// </summary>
	void onReleaseArea() 
	{
		if(isAreaClicked == false)
		{
			StopCoroutine("onPressAreaProcess");
			onClickArea();
		}
	}
	
	private IEnumerator onPressAreaProcess()
	{
		yield return new WaitForSeconds(0.3f);
		if(isAreaClicked == false)
		{
			onClickAreaFocus();
		}
	}
	
	/// <summary>
	/// During the scenario tutorial or a running beginner quest the focus popup is skipped and the
	/// area acts as clicked; otherwise Popup_WorldMapFocus highlights MapWidget and gets
	/// onClickArea as its callback.
	/// </summary>
	void onClickAreaFocus()
	{
		isAreaClicked = true;

		if(GameManager.Instance.IsScenarioTutorialOn || QuestBeginerManager.Instance.IsRunning)
		{
			onClickArea();
		}
		else
		{
			Popup_WorldMapFocus popup = PopupInstance<Popup_WorldMapFocus>.Show();
			popup.addFocustObject(MapWidget, cachedGameObject, new EventDelegate(this, "onClickArea"));
		}
	}
	
	void onClickArea()
	{
		isAreaClicked = true;
		// A hidden lock sprite means setAreaOpen judged the area open.
		if(LockSprite.cachedGameObject.activeSelf == false)
		{
			if(this.AreaNo == 0)
			{
				WorldMapObj.MapObj.Lobby();
			}
			else if(_UserDungeon != null)
			{
				Popup_StageInfo popup = PopupInstance<Popup_StageInfo>.Show();
				int level = 0;
				// Selected level is the second value of the dungeon's StageData entry, or 0 when
				// there is no entry.
				if(AccountManager.Instance.Player.StageData.ContainsKey(_UserDungeon.DungeonNo)) level = AccountManager.Instance.Player.StageData[_UserDungeon.DungeonNo][1];
				
				_UserDungeon.SelectLevel = level;
				popup.UserDungeon = _UserDungeon;

				// Zooms onto this area; WorldMapObj calls onStageAlphaEvent on each tween step and
				// onFinishMoveEvent when the zoom ends.
				WorldMapObj.MapObj.FocusMap(MapWidget.cachedTransform.localPosition, onFinishMoveEvent, onStageAlphaEvent);
			}
		}
		else if(_UserDungeon.IsOpen)
		{
			string Message = null;
			Color LabelColor = Color.white;
			Message = SingleInstance<StringManager>.Instance.getString("StageInfoLevel0");

			LabelColor = SingleInstance<GameManager>.Instance.getRarityLabelColor(6);

			// The message names the previous area, taken from index AreaNo - 1 of the list
			// InitWorldMapOpen sorted by AreaNo, which matches area AreaNo - 1 only when areas are
			// numbered from 0 without gaps.
			Dungeon temp = WorldMapObj.MapObj.WorldMapMapList[this.AreaNo - 1]._UserDungeon;
			PopupInstance<Popup_Message>.Show().setMessage(CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("WorldMapAreaClearMessage"), this.AreaNo - 1, temp.DungeonName, NGUIText.EncodeColor24(LabelColor), Message).ToString());
		}
		else
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("WorldMapAreaNotOpen"));
		}
	}
	
	private void onStageAlphaEvent(float value)
	{
		// Forwards the tween value, 0 to 1 on zoom and 1 to 0 on return, to the stage info popup's
		// background.
		PopupInstance<Popup_StageInfo>.ActivePopup().StartBgEvent(value);
	}
	
	private void onFinishMoveEvent(System.Action ReturnCallback)
	{
		// Stores the map's return callback on the popup so its exit animation can run it, then
		// starts the popup's move animation.
		PopupInstance<Popup_StageInfo>.ActivePopup().ExitAnimationCallback = ReturnCallback;
		PopupInstance<Popup_StageInfo>.ActivePopup().StartMoveEvent();
	}
}
