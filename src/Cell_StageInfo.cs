/*
 * A stage list cell. Assigning UserStage loads a background atlas chosen by main number, shows or
 * hides the bonus icon, writes the "main-sub" number and passes the boss to BossCell. It also
 * lights the stars and tints and locks the cell according to stage type. onInit adds a collider
 * and button if they are absent and caches the star sprites. Init runs lazily from the setter on
 * first use, because it needs UserStage for the select background.
 */
using UnityEngine;
using System.Collections.Generic;
using static CommonNew;

public class Cell_StageInfo : Common_Init
{
	public UILabel		StageNumberLabel;
	public UISprite		SelectBg;
	public UISprite		LockSprite;
    public UISprite     StageBg;
    public Cell_StageMonster BossCell;
    public UISprite BonusIcon;
    public GameObject StarObj;
    public GameObject NoneChampionObj;
    //-----------

    UISprite BgSprite;
    BoxCollider collider;

    private UIButton _Button;
    public UIButton Button { get { return _Button; } }

    bool IsInit;
	List<UISprite>	GraySpriteList;

    UISprite[] StarSprites;

    private Stage _UserStage;
    public Stage UserStage
    {
        get { return _UserStage; }
        set
        {
            // Stored first because Init and setSelectBg read UserStage later in this setter.
            _UserStage = value;
            if (UserStage != null)
            {
                string atlasName = StrBuilder.AppendFormat("UI_StageInfo_Bg{0}_Atlas", UserStage.MainNo).ToString();
                UIAtlas atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(atlasName,atlasName);
                StageBg.atlas = atlas;
                StageBg.spriteName = UserStage.StageMap;

                switch (UserStage.BonusType)
                {
                    case Stage.ENUM_STAGE_BONUS_TYPE.NONE:
                        BonusIcon.cachedGameObject.SetActive(false);
                        break;
                    default:
                        BonusIcon.cachedGameObject.SetActive(true);
                        BonusIcon.spriteName = Stage.BonusTypeString(UserStage.BonusType);
                        SingleInstance<GameManager>.Instance.setSpriteOriginSize(BonusIcon,0.8f);
                        break;
                }
                if (StageNumberLabel != null)
                    {
                        StageNumberLabel.text = StrBuilder.AppendFormat("{0}-{1}",
                                            UserStage.MainNo,
                                            UserStage.StageNo).ToString();
                    }

				BossCell.UserCreature = UserStage.Boss;

				int GradeCount = 0;
                int StageCount = 0;
                // Without History both counts stay 0, so every star shows off.
                if (UserStage.History != null)
                {
                    StageCount = UserStage.History.StageClearCount;
                    GradeCount = UserStage.History.StageGradeCount;
                }
                // The first GradeCount stars turn on: with GradeCount 2 and three star sprites,
                // stars 0 and 1 are on and star 2 is off.
                for(int i = 0;i < StarSprites.Length;i++)
                {
                    if (GradeCount > i)
                        StarSprites[i].spriteName = "star_on";
                    else
                        StarSprites[i].spriteName = "star_off";
                }
                // IN keeps white and an enabled button, and VIEW tints black. LOCK also disables
                // the button and shows the lock sprite. Stage types with no case keep these
                // defaults.
                Color tempColor = Color.white;
				Button.enabled = true;
				bool IsLockSpriteActive = false;

				switch (UserStage.StageType)
				{
					case Stage.ENUM_STAGE_TYPE.IN:
						break;
					case Stage.ENUM_STAGE_TYPE.VIEW:
						tempColor = Color.black;
						break;
					case Stage.ENUM_STAGE_TYPE.LOCK:
						Button.enabled = false;
						tempColor = Color.black;
						IsLockSpriteActive = true;
						break;
				}

                // Init must run before the tint loop so that GraySpriteList is filled on the first
                // assignment.
                Init();

				for (int i = 0; i < GraySpriteList.Count; i++)
				{
					GraySpriteList[i].color = tempColor;
				}
				if (LockSprite != null)
					LockSprite.cachedGameObject.SetActive(IsLockSpriteActive);
            }
        }
    }
    

    protected override void onInit()
    {
        base.onInit();

        collider = NGUITools.AddMissingComponent<BoxCollider>(this.gameObject);
        _Button = NGUITools.AddMissingComponent<UIButton>(this.gameObject);
        BgSprite = this.GetComponent<UISprite>();
		GraySpriteList = new List<UISprite>();
        StarSprites = StarObj.GetComponentsInChildren<UISprite>();
        IsInit = false;
    }



	/// <summary>
	/// Collects every child sprite, including inactive ones, except LockSprite, SelectBg and the
	/// direct children of LockSprite. This lets the lock and selection art keep their own colors
	/// while the rest is tinted. It then sets the unselected background and marks itself done, so
	/// later calls return at once.
	/// </summary>
	void Init()
	{
		
		if (IsInit == true)
			return;
		UISprite[] sprites = this.GetComponentsInChildren<UISprite>(true);
		for (int i = 0; i < sprites.Length; i++)
		{
			if (sprites[i] != LockSprite && sprites[i] != SelectBg && LockSprite.cachedTransform != sprites[i].cachedTransform.parent)
			{
				GraySpriteList.Add(sprites[i]);
			}
		}
		setSelectBg(false);
		IsInit = true;
	}


    /// <summary>
    /// Turns the button and its collider on or off together.
    /// </summary>
    public void ActiveButton(bool data)
    {
        Button.enabled = data;
        collider.enabled = data;
    }

    /// <summary>
    /// The sprite index is StageLevel plus one, so level 0 uses select_list_bg1 or normal_list_bg1.
    /// The sprite is then reset to its original size. UserStage must already be set.
    /// </summary>
    public void setSelectBg(bool data)
    {
        if (data)
            SelectBg.spriteName = StrBuilder.AppendFormat("select_list_bg{0}", UserStage.StageLevel + 1).ToString();
        else
            SelectBg.spriteName = StrBuilder.AppendFormat("normal_list_bg{0}", UserStage.StageLevel + 1).ToString();
        SingleInstance<GameManager>.Instance.setSpriteOriginSize(SelectBg,1f);
    }
}
