/*
 * Shows one creature's stats, skill icons, illustration and animated spine model, with page
 * buttons that cycle through a creature list. All view updates happen in the UserChar setter. The
 * setter moves the popup's lock from the old creature to the new one, and it reloads the atlases
 * and spine only when the creature actually changes. Closing the popup sets UserChar to null,
 * which releases the lock. Paging is off while PageCreatureList is null.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_CreatureRare : PopupInstance<Popup_CreatureRare> {
	public GameObject HideObj;

	public UIButton ExitBtn;

	public UILabel StatusAttLabel;
	public UILabel StatusCriLabel;
	public UILabel StatusDefLabel;
	public UILabel StatusHpLabel;
	public UILabel StatusBlockLabel;
	public UILabel StatusPvpDefLabel;
	public Cell_CreatureType TypeCell;
	public UISprite TypeSprite;
	public UILabel NameLabel;
	public UISprite SpineShadow;
	public UIGrid GradeGrid;
	public UILabel VoiceActorLabel;
	public UISprite CreatureAttributeSprite;
	/// <summary>
	/// Filled in onInit from this object's own components. The UserChar setter uses them, so it
	/// must not run before onInit.
	/// </summary>
	UISprite BgSprite;
	SkeletonAnimation Spine;

	public UISprite IllustBg;
	public UISprite IllustSprite;
	public UILabel RareExplainLabel;

	TweenAlpha IllustTween;

	public UIButton LeftPageBtn;
	public UIButton RightPageBtn;

	public UIButton TestBtn;

	public GameObject SkillIconObj;
	Cell_SkillIcon[] SkillIcons;
	
	public UILabel DropPercentLabel;
  	/// <summary>
  	/// Created on the first creature shown, then reused by swapping its character.
  	/// </summary>
  	GameObject SpineObj;

	Creature _UserChar;
	Creature UserChar {
		get {
			return _UserChar;
		}
		set {
			// temp is true only for a different, non-null creature. Setting the same creature
			// again refreshes the labels but skips the asset and spine reloads.
			bool temp = false;
			// The lock on the old creature is released first. Setting the same creature again
			// releases its lock and then adds it back.
			if(UserChar != null) UserChar.ReleaseLock(this);
			if(UserChar != value && value != null) temp = true;

			_UserChar = value;
			TypeCell.UserCreature = UserChar;

			if (UserChar != null) {
				UserChar.AddLock(this);
				GradeCell.UserCreature = UserChar;

				// The atlas name depends on rarity, and the same string is used as both the bundle
				// name and the asset name.
				string Atlas = CommonNew.StrBuilder.AppendFormat("UI_CreatureInfoPopup_Bg{0}_Atlas", UserChar.CharRarity).ToString();
				BgSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(Atlas, Atlas,true,false);

				if(temp) {
					string BgAtlas = CommonNew.StrBuilder.AppendFormat("Creature_Illust_{0}_Bg_Atlas", UserChar.mInfo.CharBookNo).ToString();
					IllustBg.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(BgAtlas, BgAtlas, true, false);
					
					if(SpineObj == null) {
                      SpineObj = SingleInstance<PopupManager>.Instance.addSpineWithTouchFuntion(UserChar, SpineShadow.cachedGameObject);
                      // The negative x scale mirrors the model horizontally.
                      SpineObj.transform.localScale = new Vector3(-0.9f, 0.9f, 1f);
                      SpineObj.GetComponent<NGUIDepth>().type = NGUIDepth.ENUM_NGUI_DEPTH_TYPE.BACK;
                      Spine = SpineObj.GetComponent<SkeletonAnimation>();
                      f_SpineCreatureSound = SpineObj.GetComponent<SpineCreatureSound>();

					} else {
                      SingleInstance<SpineManager>.Instance.ChangeCharacterSpine(Spine, UserChar);
                    }
                    // f_SpineCreatureSound is only assigned when SpineObj is created, so this line
                    // depends on that first creature having gone through the creation branch.
                    f_SpineCreatureSound.iCreatureNo = UserChar.mInfo.CharNo;
					UpdateLeftInfo();

					string IllustAtlas = UserChar.IllustBattleAtlas;
					IllustSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(IllustAtlas, IllustAtlas, true, false);
				}

				NameLabel.text = UserChar.CharFullName;
				VoiceActorLabel.text = UserChar.mInfo.CharVoiceActor;
				TypeSprite.spriteName = Creature.getTypeSpriteName(UserChar);
				SingleInstance<GameManager>.Instance.setSpriteOriginSize(TypeSprite, 1f);

				System.Text.StringBuilder attBuilder = CommonNew.StrBuilder;
				// Shows the total, then the bonus in an NGUI color tag. For example, a base of 100
				// and a bonus of 20 gives "120" followed by a green "(+20)".
				attBuilder.Append(UserChar.mAbility.nAtt + UserChar.mAddAbility.nAtt);
				if(UserChar.mAddAbility.nAtt > 0) {
					attBuilder.AppendFormat("[{0}](+{1})[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.GREEN)), UserChar.mAddAbility.nAtt);
				} else if (UserChar.mAddAbility.nAtt < 0) {
					// The bonus is negated so that its sign is written by the format; a bonus of
					// -15 prints as a red "(-15)".
					attBuilder.AppendFormat("[{0}](-{1})[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)), -UserChar.mAddAbility.nAtt);
				}
				StatusAttLabel.text = attBuilder.ToString();

				System.Text.StringBuilder criBuilder = CommonNew.StrBuilder;
				// Rates are printed as stored, with only a "%" added and no scaling.
				criBuilder.AppendFormat("{0}%", UserChar.mAbility.fCriRate + UserChar.mAddAbility.fCriRate);
				if (UserChar.mAddAbility.fCriRate > 0) {
					criBuilder.AppendFormat("[{0}](+{1}%)[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.GREEN)), UserChar.mAddAbility.fCriRate);
				} else if (UserChar.mAddAbility.fCriRate < 0) {
					criBuilder.AppendFormat("[{0}](-{1}%)[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)), -UserChar.mAddAbility.fCriRate);
				}
				StatusCriLabel.text = criBuilder.ToString();

				System.Text.StringBuilder defBuilder = CommonNew.StrBuilder;
				defBuilder.Append(UserChar.mAbility.nDef + UserChar.mAddAbility.nDef);
				if(UserChar.mAddAbility.nDef > 0) {
					defBuilder.AppendFormat("[{0}](+{1})[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.GREEN)), UserChar.mAddAbility.nDef);
				} else if (UserChar.mAddAbility.nDef < 0) {
					defBuilder.AppendFormat("[{0}](-{1})[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)), -UserChar.mAddAbility.nDef);
				}
				StatusDefLabel.text = defBuilder.ToString();

				System.Text.StringBuilder hpBuilder = CommonNew.StrBuilder;
				hpBuilder.Append(UserChar.mAbility.nHp + UserChar.mAddAbility.nHp);
				if (UserChar.mAddAbility.nHp > 0) {
					hpBuilder.AppendFormat("[{0}](+{1})[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.GREEN)), UserChar.mAddAbility.nHp);
				} else if (UserChar.mAddAbility.nHp < 0) {
					hpBuilder.AppendFormat("[{0}](-{1})[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)), -UserChar.mAddAbility.nHp);
				}
				StatusHpLabel.text = hpBuilder.ToString();

				System.Text.StringBuilder blockBuilder = CommonNew.StrBuilder;
				blockBuilder.AppendFormat("{0}%", UserChar.mAbility.fBlockRate + UserChar.mAddAbility.fBlockRate);
				if (UserChar.mAddAbility.fBlockRate > 0) {
					blockBuilder.AppendFormat("[{0}](+{1}%)[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.GREEN)), UserChar.mAddAbility.fBlockRate);
				} else if (UserChar.mAddAbility.fBlockRate < 0) {
					blockBuilder.AppendFormat("[{0}](-{1}%)[-]", NGUIText.EncodeColor24(SingleInstance<StringManager>.Instance.getStringColor(StringManager.ENUM_TEXT_COLOR.RED)), -UserChar.mAddAbility.fBlockRate);
				}
				StatusBlockLabel.text = blockBuilder.ToString();

				System.Text.StringBuilder pvpDefBuilder = CommonNew.StrBuilder;
				// Unlike the other rates, PvP defense is scaled by 100 (0.25 gives "25%"), and no
				// bonus part is shown.
				pvpDefBuilder.AppendFormat("{0}%", (UserChar.mAbility.fPvpDef + UserChar.mAddAbility.fPvpDef)*100f);
				StatusPvpDefLabel.text = pvpDefBuilder.ToString();

				// Maps each icon index to a skill type. Index 0, and any index past 4, keeps the
				// SKILL default.
				for (int i = 0; i < SkillIcons.Length; i++) {
					Skill.ENUM_SKILL_TYPE SkillType = Skill.ENUM_SKILL_TYPE.SKILL;

					switch(i) {
					case 1:
						SkillType = Skill.ENUM_SKILL_TYPE.ACTION;
						break;
					case 2:
						SkillType = Skill.ENUM_SKILL_TYPE.PASSIVE;
						break;
					case 3:
						SkillType = Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1;
						break;
					case 4:
						SkillType = Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2;
						break;
					}

					SkillIcons[i].setUserCreatureSkill(UserChar, SkillType, false);
				}

				CreatureAttributeSprite.spriteName = Creature.getAttributeSpriteName(UserChar);
			}
		}
	}

	Cell_CreatureRarity GradeCell;

	static Popup_CreatureRare() {
		_IsBg = true;
		_IsBgExit = false;

		_IsPreventTouch = true;

		_PopupName = "Prefabs/UI/Popup/Popup_CreatureRare/Popup_CreatureRare";
	}

	/// <summary>
	/// A null list turns paging off: UpdateInfo hides the page buttons and onClickPage returns at
	/// once.
	/// </summary>
	List<Creature> _PageCreatureList;
	List<Creature> PageCreatureList {
		get {
			return _PageCreatureList;
		}
		set {
			_PageCreatureList = value;
		}
	}

  SpineCreatureSound f_SpineCreatureSound;

	protected override void onInit() {
		base.onInit();
		GradeCell = GetComponent<Cell_CreatureRarity>();
		BgSprite = GetComponent<UISprite>();

		PageCreatureList = null;

		// The order of the icons in the hierarchy decides which skill type each icon gets.
		SkillIcons = SkillIconObj.GetComponentsInChildren<Cell_SkillIcon>();

		IllustTween = IllustSprite.GetComponent<TweenAlpha>();

		EventDelegate LeftPageDelegate = new EventDelegate();
		LeftPageDelegate.Set(this, "onClickPage");
		// The button itself is passed as the parameter, so onClickPage can tell the two buttons
		// apart.
		LeftPageDelegate.parameters[0].obj = LeftPageBtn;
		LeftPageBtn.onClick.Add(LeftPageDelegate);

		EventDelegate RightPageDelegate = new EventDelegate();
		RightPageDelegate.Set(this, "onClickPage");
		RightPageDelegate.parameters[0].obj = RightPageBtn;
		RightPageBtn.onClick.Add(RightPageDelegate);

		EventDelegate TestDelegate = new EventDelegate();
		TestDelegate.Set(this, "onClickTest");
		TestBtn.onClick.Add(TestDelegate);

		EventDelegate ExitDelegate = new EventDelegate();
		ExitDelegate.Set(this, "onClickExit");
		ExitBtn.onClick.Add(ExitDelegate);
	}

	protected override void onStart() {
		base.onStart();

		LeftPageBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_UpDown","Open"));
		RightPageBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_UpDown","Open"));
	}

  protected override void UIUpdate () {
    base.UIUpdate();

    SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown","Open", false, 1f);

    // The demo battle button is disabled while the focused scene is the battle scene.
    if(Scene.FocusSceneName.CompareTo("PlayGameScene") == 0) {
      TestBtn.isEnabled = false;
    }


    MonoSingleInstance<ScenarioManager>.Instance.CheckScenario (string.Empty);

    UpdateLeftInfo();
    HideUI();
    setBackGround();
  }

	protected override void onClickExit() {
		// Setting UserChar to null releases the creature lock and skips all view updates.
		UserChar = null;
		base.onClickExit();
	}
	
	public void setPopup(Creature Creature, string AreaName) {
		// UserChar must be set before UpdateInfo, because UpdateInfo returns at once when it is
		// null.
		UserChar = Creature;
		RareExplainLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureRareExplain"), AreaName).ToString();
		UpdateInfo();
	}

	public void onClickTest() {
		SingleInstance<PlayGameManager>.Instance.demoAbility = UserChar;
		SingleInstance<PlayGameManager>.Instance.ReadyPlayGame(BattleStageMode.DEMO_CREATURE, null, null, true, true);
	}

	void onClickPage(UIButton button) {
		if (PageCreatureList == null || PageCreatureList.Count <= 0) return;

		ClearChildPopup();

		// If the current creature is not in the list, IndexOf returns -1. Left then wraps to the
		// last entry, and right goes to entry 0. From index 0 of 5 entries, left goes to index 4.
		int index = PageCreatureList.IndexOf(UserChar);
		if(button == LeftPageBtn) {
			if(index > 0) {
				index --;
			} else {
				index = PageCreatureList.Count - 1;
			}
		}else if (button == RightPageBtn) {
			if(index < PageCreatureList.Count - 1) {
				index ++;
			} else {
				index = 0;
			}
		}

		UserChar = PageCreatureList[index];
	}

	public void ActivePageButton(bool data) {
		LeftPageBtn.cachedGameObject.SetActive(data);
		RightPageBtn.cachedGameObject.SetActive(data);
	}

	void UpdateInfo() {
		if (UserChar == null) return;

		ActivePageButton (PageCreatureList != null);
	}

	void UpdateLeftInfo() {
		// Puts the illustration fade back at its start, fully visible and paused.
		IllustTween.ResetToBeginning();
		IllustSprite.alpha = 1;
		IllustTween.enabled = false;
	}
}
