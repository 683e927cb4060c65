/*
 * Displays a creature as a Spine character with its name, level and rarity stars, and can make the
 * character clickable so it opens an info popup. The UserCreature setter lays out the level label
 * and star row as a centered group. It then creates the Spine object on first use, or reskins it
 * when the creature or its costume has changed. InfoType swaps the vertical places of the stars
 * and the info block and assigns UserCreature again so that layout runs once more. setCreatureWin
 * builds a child collider sized to the Spine bounds, hooks animation events for sounds and for
 * returning to idle, and sends clicks to onClickCreature.
 */
using UnityEngine;

public class CreatureSpineInfo : Cell_CreatureRarity
{
    public enum ENUM_INFO_TYPE
    {
        DEFAULT,
        BATTLE_EXP
    }

    /// <summary>
    /// Which way the Spine model faces; CreatureView applies it by setting the sign of the model's
    /// x scale.
    /// </summary>
    public enum ENUM_CREATURE_VIEW
    {
        LEFT,
        RIGHT
    }

    public Transform CreatureInfosObjTrans;
    
    public UILabel CreatureLevelLabel;
    public UILabel CreatureNameLabel;

    public GameObject CreatureInfosObj;
    
    private GameObject CreatureSpineObj;
    private GameObject CreatureClickObj;
    private BoxCollider CreatureClickCollider;

    /// <summary>
    /// Audio sources under the Spine object, including inactive ones, collected once when the
    /// object is created.
    /// </summary>
    private AudioSource[] EffectSourceList;

    private SkeletonAnimation Spine;
    public SkeletonAnimation CreatureSpine { get { return this.Spine; } }

    private Transform ColliderTrans;
    private Transform CreatureSpineObjTrans;

    private Transform GradeGridTrans;

    private bool IsAnimationing;

    /// <summary>
    /// Costume of the last assigned creature, kept so that a costume change on the same creature
    /// still causes a reskin.
    /// </summary>
    private CreatureCostume BeforeCostume;

    #region Declare Properties
    private ENUM_INFO_TYPE _InfoType;
    public ENUM_INFO_TYPE InfoType
    {
        get { return _InfoType; }
        set
        {
            _InfoType = value;

            // DEFAULT shows the name label and puts the stars below the info block. BATTLE_EXP
            // hides the name and swaps those two heights. Both cases use GradeGridTrans, which
            // onInit fills.
            switch (InfoType)
            {
                case ENUM_INFO_TYPE.DEFAULT:

                    GradeGridTrans.localPosition = new Vector3(0, -53, 0);
                    CreatureInfosObjTrans.localPosition = new Vector3(0, -25, 0);
                    CreatureNameLabel.cachedGameObject.SetActive(true);
                    break;
                    
                case ENUM_INFO_TYPE.BATTLE_EXP:

                    GradeGridTrans.localPosition = new Vector3(0, -25, 0);
                    CreatureInfosObjTrans.localPosition = new Vector3(0, -53, 0);
                    CreatureNameLabel.cachedGameObject.SetActive(false);
                    break;
            }

            // Assigning the property to itself runs the setter again, so labels and stars are laid
            // out for the new mode. The skin is not rebuilt when the creature and its costume are
            // unchanged.
            UserCreature = UserCreature;
        }
    }
    #endregion

    public override Creature UserCreature
    {
        get { return base.UserCreature; }
        set
        {
            bool mIsSkinUpdea = true;
            // Skin work is skipped only when the same non-null creature arrives wearing the same
            // costume. A new creature or a changed costume forces an update.
            if (UserCreature == value && value != null && BeforeCostume == value.Costume) {
                mIsSkinUpdea = false;
            }

            base.UserCreature = value;
            // Stored after the comparison, so the next assignment compares against this costume.
            BeforeCostume = value != null ? value.Costume : null;

            if (base.UserCreature != null)
            {
                SingleInstance<GameManager>.Instance.setCreatureLevelLabel(CreatureLevelLabel, UserCreature);

                CreatureNameLabel.text = UserCreature.mInfo.CharName;
                
                // The level label and star row are centered as one group on x = 0, with a 10-unit
                // gap between them. Unlike the y of the grid, the label's y is reset to 0.
                float mPosX = 0;
                mPosX += CreatureLevelLabel.width;
                mPosX += GradeGrid.cellWidth * UserCreature.CharRarity;
                mPosX += 10;
                mPosX += (GradeStars[0].width - GradeGrid.cellWidth) / 2;

                mPosX = 0 - (mPosX / 2);

                CreatureLevelLabel.cachedTransform.localPosition = new Vector3(mPosX + (CreatureLevelLabel.width / 2), 0, 0);

                mPosX += CreatureLevelLabel.width + 10;

                GradeGrid.cachedTransform.localPosition = new Vector3(mPosX + (GradeGrid.cellWidth * UserCreature.CharRarity / 2), GradeGrid.cachedTransform.localPosition.y, 0);

                if(mIsSkinUpdea)
                {
                    if (CreatureSpineObj == null)
                    {
                        // On the first skin update the Spine object is created under this cell,
                        // its transform, animation component and audio sources are cached, and it
                        // is scaled to 0.75.
                        CreatureSpineObj = SingleInstance<PopupManager>.Instance.addSpine(UserCreature, cachedGameObject);
                        CreatureSpineObjTrans = CreatureSpineObj.transform;
                        Spine = CreatureSpineObj.GetComponent<SkeletonAnimation>();
                        EffectSourceList = Spine.GetComponentsInChildren<AudioSource>(true);

                        CreatureSpineObjTrans.localScale = new Vector3(0.75f, 0.75f, 1);
                    }
                    else
                    {
                        // Later updates reuse the object, swap its skeleton for the new creature
                        // and resize the click collider to the new bounds.
                        SingleInstance<SpineManager>.Instance.ChangeCharacterSpine(Spine, UserCreature);

                        UpdateSpineBounds();

                        // Once setCreatureWin has run, the event and complete handlers are
                        // attached to the spine state again and clicks are turned back on.
                        if (CreatureClickCollider != null)
                        {
                            CreatureSpine.state.Event += EventDelegate; ;
                            CreatureSpine.state.Complete += CompleteDelegate;

                            CreatureClickCollider.enabled = true;
                        }
                    }
                }

            }


        }
    }

    /// <summary>
    /// Write-only, and it does nothing before the Spine object exists. It keeps the size of the x
    /// scale and changes only its sign, so with the default scale LEFT gives +0.75 and RIGHT gives
    /// -0.75.
    /// </summary>
    public ENUM_CREATURE_VIEW CreatureView
    {
        set
        {
            if (CreatureSpineObj == null)
            {
                return;
            }
                        
            Vector3 mScale = CreatureSpineObjTrans.localScale;

            switch (value)
            {
                case ENUM_CREATURE_VIEW.LEFT:

                    CreatureSpineObjTrans.localScale = new Vector3(Mathf.Abs(mScale.x), mScale.y, mScale.z);

                    break;

                case ENUM_CREATURE_VIEW.RIGHT:
                    CreatureSpineObjTrans.localScale = new Vector3(-1 * Mathf.Abs(mScale.x), mScale.y, mScale.z);
                    break;
            }
        }
    }
    #region NGUI Init
    protected override void onInit()
    {
        base.onInit();
        // Cached so that InfoType and alignVertical can move the grid through this transform.
        GradeGridTrans = GradeGrid.transform;
        GradeScale = 1f;
        IsAnimationing = false;
    }

    protected override void onEnter()
    {
        base.onEnter();
    }
    #endregion

    #region Creature(OnDefense)
    /// <summary>
    /// Builds the click target only once; later calls find CreatureClickObj already set and do
    /// nothing. The Spine object must already exist, because the collider is parented under its
    /// transform and the handlers attach to its state.
    /// </summary>
    public void setCreatureWin()
    {
        if (CreatureClickObj == null)
        {
            CreatureClickObj = new GameObject();
            Transform objTrans = CreatureClickObj.transform;

            CreatureClickObj.layer = cachedGameObject.layer;
            objTrans.parent = CreatureSpineObjTrans;
            // Unit scale under the Spine transform, so the collider size is in the model's own
            // scale.
            objTrans.localScale = Vector3.one;
            CreatureClickCollider = CreatureClickObj.AddComponent<BoxCollider>();
            ColliderTrans = CreatureClickCollider.transform;

            Spine.state.Complete += CompleteDelegate;
            Spine.state.Event += EventDelegate;

            UIButton mUIButton = CreatureClickObj.AddComponent<UIButton>();
            mUIButton.IsPlayButtonEffect = false;
            EventDelegate mDel = new EventDelegate();
            // The click handler is found by the name onClickCreature, and its single bool argument
            // is fixed to true.
            mDel.Set(this, "onClickCreature");
            mDel.parameters[0].value = true;
            mUIButton.onClick.Add(mDel);

            UpdateSpineBounds();

            IsAnimationing = true;
        }
    }

    /// <summary>
    /// Sizes the collider to the Spine bounds that PopupManager reports and raises its center by
    /// half the height, so the box stands on the object's origin and reaches upward. For example,
    /// bounds 200 high give a center y of 100.
    /// </summary>
    void UpdateSpineBounds()
    {
        if (CreatureClickCollider != null)
        {
            CreatureClickCollider.size = SingleInstance<PopupManager>.Instance.getSpineBounds(CreatureSpineObj);
            ColliderTrans.localPosition = Vector3.zero;
            CreatureClickCollider.center = new Vector3(0, CreatureClickCollider.size.y / 2, 0);
        }
    }

    void onClickCreature(bool IsWait)
    {

        // Ignores the click when there is no creature or while the collider is switched off.
        if (UserCreature == null || !CreatureClickCollider.enabled)
        {
            return;
        }

        // The player's own creature opens the action info popup for the player's selected PvE
        // team; a creature owned by anyone else opens the book entry instead.
        if (UserCreature.TargetUser == MonoSingleInstance<AccountManager>.Instance.Player)
        {
            PopupInstance<Popup_CreatureInfo>.Show().setPopup(UserCreature, Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE.ACTION, MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType);
        }
        else
        {
            PopupInstance<Popup_CreatureBook>.Show().setPopup(UserCreature);
        }
    }

    /// <summary>
    /// When any animation completes on any track, track 0 goes back to a looping idle.
    /// </summary>
    void CompleteDelegate(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        this.Spine.state.SetAnimation(0, "idle", true);
    }

    /// <summary>
    /// Only events whose text contains "sound/" play a sound; the creature's number and the full
    /// event text are passed on.
    /// </summary>
    void EventDelegate(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        string mEventName = e.ToString();
        if (mEventName.Contains("sound/"))
        {
            string[] mSplits = mEventName.Split('/');
            SingleInstance<SoundManager>.Instance.playSoundEvent(this.UserCreature.mInfo.CharNo, mEventName);
        }
    }
    #endregion

    #region Common Alignment
    /// <summary>
    /// 강제로 세로 정렬을 시킴
    /// </summary>
    public void alignVertical()
    {
        // Sets the grid's x to 0, puts the level label at x 0, y -31, and moves the name label
        // down to y -90 without changing its x.
        Vector3 mPos = GradeGridTrans.localPosition;
        mPos.x = 0;
        GradeGridTrans.localPosition = mPos;
        mPos = CreatureLevelLabel.cachedTransform.localPosition;
        mPos.x = 0;
        mPos.y = -31;
        CreatureLevelLabel.cachedTransform.localPosition = mPos;
        mPos = CreatureNameLabel.cachedTransform.localPosition;
        mPos.y = -90;
        CreatureNameLabel.cachedTransform.localPosition = mPos;
    }
    #endregion
}
