/*
 * Edits the three-slot ARENA_DRAFT team, with a sortable list of the player's creatures to pick
 * from. Each UIUpdate records which creature sits in each slot, and every squad change compares
 * the slots with that record, so the pick button is active only when the lineup differs. Leaving
 * through exit rolls the changes back before closing, while the pick button closes and keeps them.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_ArenaDraft : Popup_SquadSetting<Popup_ArenaDraft> 
{
    public GameObject CreatureListBgObj;

    public UIButton DraftPickBtn;
    
    public GameObject DraftBg;

    public UltimateScroll CreatureListScroll;
    public UILabel TeamBattlePoint;
    public GameObject TeamBattlePointParent;
    
    /// <summary>
    /// Slot count for the draft team, used when the slots are built.
    /// </summary>
    public static int DraftMaxTeamCount = 3;
    /// <summary>
    /// Record, per slot, of the creature's CharTag when the popup opened, with -1 for an empty
    /// slot. It is indexed by slot in the same order as getJoinCreatureInfoList.
    /// </summary>
    public List<int> originalSquadCreatureUniNo;

    static Popup_ArenaDraft()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_Arena/Popup_ArenaDraft";
    }
    
    protected override void onInit()
    {
        base.onInit();

        originalSquadCreatureUniNo = new List<int>();

        SelectTeamType = ENUM_TEAM_TYPE.ARENA_DRAFT;
        SelectSortType = UserBag.ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_HIGH;

        setCreatureSortFilterArea( CreatureListBgObj, new Vector3(-12f, 297f, 0f) );

        GameObject cell = Resources.Load( "Prefabs/UI/Popup/Common/Cell_CreatureThum" ) as GameObject;
        // The slots are laid out from x=-116 in steps of 116 at y=-20, and each tap passes its own
        // cell to onClickSquad.
        List<Cell_CreatureThum> DraftCells = InitCreatureTeam<Cell_CreatureThum>( SelectTeamType, cell, DraftBg, new Vector3(-116f, -20f, 0f), new Vector3(116f, 0f, 0f), DraftMaxTeamCount );
        for(int i = 0; i < DraftCells.Count; ++i)
        {
            EventDelegate SquadCallback = new EventDelegate();
            SquadCallback.Set(this, "onClickSquad");
            SquadCallback.parameters[0].obj = DraftCells[i];
            DraftCells[i].button.IsPlayButtonEffect = false;
            DraftCells[i].button.onClick.Add( SquadCallback );
        }
        
        {
            EventDelegate DraftPickCallback = new EventDelegate();
            DraftPickCallback.Set(this, "onClickPick");
            DraftPickBtn.onClick.Add( DraftPickCallback );
        }
    }

    protected override void onStart()
    {
        base.onStart();

        DraftPickBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_StageInfo", "stage_in"));
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        popupScript.AddGlobalNavi(StringManager.Instance.getString("ArenaTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true,
                                  Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA );

        // Rebuilds the record. Team positions are one-based, so slot i matches the saved creature
        // at position i+1, and an unfilled position records -1.
        originalSquadCreatureUniNo.Clear();

        List<Cell_CreatureRarity> joinCreatures = getJoinCreatureInfoList(SelectTeamType);
        List<Creature> savedJoinCreatures = AccountManager.Instance.Player.Bag.SelectCreatureList(SelectTeamType);
        for (int i = 0; i < joinCreatures.Count; ++i)
        {
            var findItem = savedJoinCreatures.Find(target => target.getCreatureTeamPos(SelectTeamType) == (i+1));
            if (findItem == null)
            {
                originalSquadCreatureUniNo.Add(-1);
            }
            else
            {
                originalSquadCreatureUniNo.Add(findItem.CharTag);
            }
        }

        // Runs after the record is rebuilt, so the button starts disabled for an unchanged lineup.
        checkSquadButton();

        onClickCreatureSortTab();

        HideUI();
    }

    private void onClickCreatureSortTab()
    {
        // Fills the scroll with the player's whole creature list in the selected sort order for
        // this team.
        SetTeamList( CreatureListScroll, null, AccountManager.Instance.Player.Bag.CreatureList, SelectSortType, SelectTeamType, true );
    }

    void onClickDraftPick()
    {
    }

    protected override void setBattlePointLabel( int Point, ENUM_TEAM_TYPE TeamType)
    {
        if( TeamType != SelectTeamType )
        {
            return;
        }

        TeamBattlePoint.text = Point.ToString("#,#");
        // Re-lays the point row centered, with 5-unit gaps, after the text width changes.
        NGUIManager.WidgetsSort( TeamBattlePointParent, 5f, UIWidget.Pivot.Center );
    }

    protected override void onClickExit()
    {
        // Exit undoes squad edits through Rollback before closing; onClickPick closes without it
        // and keeps the edits.
        Rollback();

        base.onClickExit();
    }

    void onClickPick()
    {
        base.onClickExit();
    }

    private void checkSquadButton()
    {
        List<Cell_CreatureRarity> joinCreatures = getJoinCreatureInfoList(SelectTeamType);

        bool isChanged = false;
        // Compares slot by slot: with a record of [12, -1, 30] and current slots [12, 45, 30],
        // slot 2 differs and the loop stops there. The record needs an entry for every slot, which
        // UIUpdate provides.
        for (int i = 0; i < joinCreatures.Count; ++i)
        {
            int uid = -1;
            if (joinCreatures[i].UserCreature != null)
            {
                uid = joinCreatures[i].UserCreature.CharTag;
            }

            if (uid != originalSquadCreatureUniNo[i])
            {
                isChanged = true;
                break;
            }
        }

        if (isChanged)
        {
            DraftPickBtn.BtnSprite.spriteName = "scale_enter_btn_bg";
        }
        else
        {
            DraftPickBtn.BtnSprite.spriteName = "scale_enter_btn_bg2";
        }

        DraftPickBtn.normalSprite = DraftPickBtn.BtnSprite.spriteName;

        // An unchanged lineup gets the grey sprite and a disabled button, so picking requires an
        // actual change.
        DraftPickBtn.isEnabled = isChanged;
    }

    protected override void UpdateSquad()
    {
        base.UpdateSquad();

        // Every squad edit re-evaluates the pick button.
        checkSquadButton();
    }
}
