/*
 * Plays the on-screen cut-in that appears when a giant's ability fires in battle. StartGiantEffect
 * is guarded by isGiantEffectIng. It can clear the follow camera and stop the battle, then
 * GiantEffectSetting records the side and sets the behind-area and UI state before the object is
 * activated. GiantTestEventOn fills the name and skill labels, mirrors the layout per side and
 * slides them in; the last slide hands off to GiantTestEventOff, which moves and fades everything
 * out. setGiantTouchStop clears the guard and reverses GiantEffectSetting, and in giant battle
 * mode GiantTestEventOn runs the rage-burst labels instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Giant 시작시 연출.
/// </summary>
public class GiantStartEffect : Common_Cached
{
    /// <summary>
    /// Its alpha is set to 0 when GiantEffectSetting turns the effect on and to 1 when it turns it
    /// off.
    /// </summary>
    public UISprite colorBlackSprite;

    /// <summary>
    /// Holder for the text block; GiantTestEventOn and GiantRageBurst set its scale, tilt and
    /// position for the side being shown.
    /// </summary>
    public Common_Cached textArea;
    public UISprite ligh1Sprite;
    public UISprite ligh2Sprite;
    public UILabel nameLabel;
    public UILabel commentLabel;
    public UILabel skillCommentLabel;

    public UILabel m_GiantRageBurstLabel;
    public UILabel m_GiantRageBurstLabel2;

    public ParticleControl[] particleCritical;
    public ParticleControl particleForce;

    public UISprite giantSprite;
    public UISprite giantBgSprite;

    public ParticleControl particle1;
    public ParticleControl particle2;

    /// <summary>
    /// Resting positions that the slide-in moves target; they are recaptured after each layout, so
    /// they match the side laid out last.
    /// </summary>
    private Vector3 basicPosLight1;
    private Vector3 basicPosLight2;
    private Vector3 basicPosNameLabel;
    private Vector3 basicPosCommentLabel;
    private Vector3 basicPosSkillCommentLabel;

    private int touchCount;
    private Dictionary<string, Transform> anchorInfoDic = new Dictionary<string, Transform>();
    private int particleEffectOrder;

    private float amountTouchGage;
    private float amountAddGage;

    private int amountBonusStatus;

    private Giant alianceGiant;
    private Giant enemyGiant;

    private int executeParticle;

    /// <summary>
    /// Set by StartGiantEffect and, within this class, cleared only by setGiantTouchStop; while it
    /// is true, further StartGiantEffect calls return at once.
    /// </summary>
    public bool isGiantEffectIng;
    /// <summary>
    /// Side recorded by GiantEffectSetting; GiantTestEventOn reads it to pick the giant and the
    /// mirrored layout, and setGiantTouchStop passes it back when turning the effect off.
    /// </summary>
    private bool isAliance;

    private float resultAddDamageRate;

    /// <summary>
    /// Movers attached in initData that run every slide and fade below; they stay null until Start
    /// has run, so the effect methods rely on Start having happened first.
    /// </summary>
    private Common_Action ligh1SpriteAction;
    private Common_Action ligh2SpriteAction;
    private Common_Action nameLabelAction;
    private Common_Action commentLabelAction;
    private Common_Action skillCommentLabelAction;

    void Start()
    {
        initData();
    }

    // 초기화.
    private void initData()
    {
        // AddMissingComponent reuses a Common_Action already on the object instead of adding a
        // second one.
        ligh1SpriteAction = ligh1Sprite.cachedGameObject.AddMissingComponent<Common_Action>();
        ligh2SpriteAction = ligh2Sprite.cachedGameObject.AddMissingComponent<Common_Action>();
        nameLabelAction = nameLabel.cachedGameObject.AddMissingComponent<Common_Action>();
        commentLabelAction = commentLabel.cachedGameObject.AddMissingComponent<Common_Action>();
        skillCommentLabelAction = skillCommentLabel.cachedGameObject.AddMissingComponent<Common_Action>();

        // 원래 좌표를 기억해 놓는다.
        basicPosLight1 = ligh1Sprite.cachedTransform.localPosition;
        // These first captures are overwritten by GiantTestEventOn and GiantRageBurst before any
        // slide uses them.
        basicPosLight2 = ligh2Sprite.cachedTransform.localPosition;
        basicPosNameLabel = nameLabel.cachedTransform.localPosition;
        basicPosCommentLabel = commentLabel.cachedTransform.localPosition;
        basicPosSkillCommentLabel = skillCommentLabel.cachedTransform.localPosition;

        // Lights and labels start invisible; GiantTestEventOn raises them to full alpha just
        // before sliding them in.
        ligh1Sprite.alpha = 0;
        ligh2Sprite.alpha = 0;
        nameLabel.alpha = 0;
        commentLabel.alpha = 0;

        // The skill comment label gets its fixed size, colour and font size only here, and it
        // starts empty.
        skillCommentLabel.text = string.Empty;
        skillCommentLabel.width = 500;
        skillCommentLabel.height = 50;
        skillCommentLabel.color = Color.yellow;
        skillCommentLabel.fontSize = 40;
        skillCommentLabel.alpha = 0;

        giantSprite.alpha = 0;
        giantSprite.cachedTransform.localPosition = new Vector3(0, 0, 0);

        StopCoroutine("giantIlustEffect");

        giantBgSprite.alpha = 0;

        particle1.cachedGameObject.SetActive(false);
        particle2.cachedGameObject.SetActive(false);
    }

    /// <summary>
    /// 지이언트 정보 설정.
    /// </summary>
    /// <param name="alianceNo"></param>
    /// <param name="enemyNo"></param>
    public void SetGiantInfo(int alianceNo, int enemyNo)
    {
        // A zero number leaves that side's field as it was (null on first use). The side later
        // shown by GiantTestEventOn must therefore have had a non-zero number set. The exception
        // is the enemy side in giant battle stages, which reads the monster list instead.
        if (0 != alianceNo)
        {
            alianceGiant = new Giant(alianceNo);
        }
        if (0 != enemyNo)
        {
            enemyGiant = new Giant(enemyNo);
        }
    }

    /// <summary>
    /// Giant버프 발동 연출 후처리.
    /// </summary>
    /// <param name="checkAliance"> Y = 내편, N = 상대편. </param>
    /// <param name="isOn"></param>
    /// <param name="isActiveOn"></param>
    private void GiantEffectSetting(bool checkAliance, bool isOn, bool isActiveOn = true, float addCameraY = 0)
    {
        isAliance = checkAliance;

        // SetUiShowControl receives !isOn, so it gets false when the effect starts and true when
        // it ends.
        if (isOn)
        {
            // 검정색 칠한다.
            colorBlackSprite.alpha = 0;
            SingleInstance<BattleDataManager>.Instance.getSceneControl().giantBehindArea.StartGiantBehind(isAliance, isOn, isActiveOn, true, 700);
            SingleInstance<BattleDataManager>.Instance.getSceneControl().SetUiShowControl(!isOn, true);
        }
        else
        {
            // 검정색 해제.
            colorBlackSprite.alpha = 1;
            // Turning off always passes true for the active flag, whatever isActiveOn was at
            // start.
            SingleInstance<BattleDataManager>.Instance.getSceneControl().giantBehindArea.StartGiantBehind(isAliance, isOn, true, true, 700);
            SingleInstance<BattleDataManager>.Instance.getSceneControl().SetUiShowControl(!isOn, true);
        }
    }

    public void StartGiantEffect(bool isAliance, bool isActiveOn = true, float cameraAddY = 600)
    {
        // Re-entry guard: a second start before setGiantTouchStop is ignored, including its camera
        // and stop calls.
        if (isGiantEffectIng)
        {
            return;
        }
        isGiantEffectIng = true;

        if (isActiveOn)
        {
            SingleInstance<BattleDataManager>.Instance.getSceneControl().followCamera.clearFollowInfo();
            SingleInstance<BattleDataManager>.Instance.SetAllStop(true);
        }

        GiantEffectSetting(isAliance, true, isActiveOn, cameraAddY);

        // The object is activated only after the side and scene state have been set.
        cachedGameObject.SetActive(true);
    }

    public void GiantTestEventOn()
    {
        // Reads battleMode from PlayGameManager; in giant battles the rage-burst coroutine runs
        // and the rest of this method is skipped.
        if (SingleInstance<PlayGameManager>.Instance.battleMode == BattleStageMode.GIANT_BATTLE)
        {
            StartCoroutine(GiantRageBurst());
            return;
        }

        if (isAliance)
        {
            nameLabel.text = alianceGiant.GiantName;
            commentLabel.text = alianceGiant.UserCreature.mSkill1.Name;
            // The skill text key is built from the creature's CharNo; for example, CharNo 12 gives
            // GiantSkillComment_12.
            skillCommentLabel.text = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder1.AppendFormat("GiantSkillComment_{0}", alianceGiant.UserCreature.mInfo.CharNo).ToString());
        }
        else
        {
            // This check reads stageMode from BattleStageManager, a different source from the
            // battleMode tested above.
            if (SingleInstance<BattleStageManager>.Instance.stageMode == BattleStageMode.GIANT_BATTLE)
            {
                CreatureBasic giant_basic = null;
                List<CreatureBasic> monsters = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0);
                // Takes the first monster in list 0 flagged as a giant; if none is found, the
                // three labels keep their previous text.
                for (int j = 0; j < monsters.Count; j++)
                {
                    if (monsters[j].isGiantCreature)
                    {
                        giant_basic = monsters[j];
                        break;
                    }
                }
                if (giant_basic != null)
                {
                    nameLabel.text = giant_basic.ability.mInfo.CharName;
                    commentLabel.text = giant_basic.ability.mSkill1.Name;
                    skillCommentLabel.text = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder1.AppendFormat("GiantSkillComment_{0}", giant_basic.ability.mInfo.CharNo).ToString());
                }
            }
            else
            {
                nameLabel.text = enemyGiant.GiantName;
                commentLabel.text = enemyGiant.UserCreature.mSkill1.Name;
                skillCommentLabel.text = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder1.AppendFormat("GiantSkillComment_{0}", enemyGiant.UserCreature.mInfo.CharNo).ToString());
            }
        }

        // Everything is made fully visible first; the slide below starts from off-screen, so
        // nothing shows at the rest spot.
        ligh1Sprite.alpha = 1;
        ligh2Sprite.alpha = 1;
        nameLabel.alpha = 1;
        commentLabel.alpha = 1;
        skillCommentLabel.alpha = 1;

        // Sign for the off-screen start offsets: 1 for the ally side, -1 for the enemy. For the
        // enemy, the name label starts at x = 2000 and the comment labels at x = -2000, the
        // reverse of the ally side.
        float func = 1.0f;

        // 보간.
        // 멀리 좌표.
        ligh1Sprite.cachedTransform.localPosition = new Vector3(0, 0, 0);
        ligh2Sprite.cachedTransform.localPosition = new Vector3(0, 0, 0);
        ligh2Sprite.cachedTransform.localRotation = Quaternion.Euler(0, 0, 90);

        // Ally layout: the text block is tilted +30 degrees at (460, 700), and the labels are
        // right-aligned by their pivots. The enemy branch mirrors this with x scale -1, -30
        // degrees, (-460, 700) and left pivots, keeping the same label offsets.
        if (isAliance)
        {
            // 아군.
            textArea.cachedTransform.localScale = new Vector3(1, 1, 1);
            textArea.cachedTransform.localRotation = Quaternion.Euler(0, 0, 30);
            textArea.cachedTransform.localPosition = new Vector3(460, 700);

            nameLabel.cachedTransform.localScale = new Vector3(1, 1, 1);
            commentLabel.cachedTransform.localScale = new Vector3(1, 1, 1);
            skillCommentLabel.cachedTransform.localScale = new Vector3(1, 1, 1);

            nameLabel.pivot = UIWidget.Pivot.BottomRight;
            commentLabel.pivot = UIWidget.Pivot.TopRight;
            skillCommentLabel.pivot = UIWidget.Pivot.TopRight;

            nameLabel.cachedTransform.localPosition = new Vector3(-40, 0, 0);
            commentLabel.cachedTransform.localPosition = new Vector3(-40, -20, 0);
            skillCommentLabel.cachedTransform.localPosition = new Vector3(-40, -180, 0);
        }
        else
        {
            // 상대편.
            func = -1;

            textArea.cachedTransform.localScale = new Vector3(-1, 1, 1);
            textArea.cachedTransform.localRotation = Quaternion.Euler(0, 0, -30);
            textArea.cachedTransform.localPosition = new Vector3(-460, 700);

            nameLabel.cachedTransform.localScale = new Vector3(-1, 1, 1);
            commentLabel.cachedTransform.localScale = new Vector3(-1, 1, 1);
            skillCommentLabel.cachedTransform.localScale = new Vector3(-1, 1, 1);

            nameLabel.pivot = UIWidget.Pivot.BottomLeft;
            commentLabel.pivot = UIWidget.Pivot.TopLeft;
            skillCommentLabel.pivot = UIWidget.Pivot.TopLeft;

            nameLabel.cachedTransform.localPosition = new Vector3(-40, 0, 0);
            commentLabel.cachedTransform.localPosition = new Vector3(-40, -20, 0);
            skillCommentLabel.cachedTransform.localPosition = new Vector3(-40, -180, 0);
        }

        //  원래 좌표 설정.
        basicPosLight1 = ligh1Sprite.cachedTransform.localPosition;
        // Rest positions are recaptured after the side-specific layout, so the slide-in lands on
        // that layout.
        basicPosLight2 = ligh2Sprite.cachedTransform.localPosition;
        basicPosNameLabel = nameLabel.cachedTransform.localPosition;
        basicPosCommentLabel = commentLabel.cachedTransform.localPosition;
        basicPosSkillCommentLabel = skillCommentLabel.cachedTransform.localPosition;

        // 멀리.
        ligh1Sprite.cachedTransform.localPosition = new Vector3(-2000 * func, 0, 0);
        // Start positions are 2000 units away along each item's axis. func flips the horizontal
        // ones for the enemy side, and the second light starts below for the ally side and above
        // for the enemy.
        ligh2Sprite.cachedTransform.localPosition = new Vector3(0, -2000 * func);
        nameLabel.cachedTransform.localPosition = new Vector3(-2000 * func, 0, 0);
        commentLabel.cachedTransform.localPosition = new Vector3(2000 * func, 0, 0);
        skillCommentLabel.cachedTransform.localPosition = new Vector3(2000 * func, 0, 0);

        // 보간.
        ligh1SpriteAction.ActionMove( ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, ligh1Sprite, basicPosLight1, 0, 0.4f );
        // Lights move with 0.4 and labels with 0.8 as their last timing argument. Only the skill
        // comment move is given GiantTestEventOff, so the exit sequence starts from that action's
        // callback rather than here.
        ligh2SpriteAction.ActionMove( ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, ligh2Sprite, basicPosLight2, 0, 0.4f );
        nameLabelAction.ActionMove( ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, nameLabel, basicPosNameLabel, 0, 0.8f );
        commentLabelAction.ActionMove( ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, commentLabel, basicPosCommentLabel, 0, 0.8f );
        skillCommentLabelAction.ActionMove( ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, skillCommentLabel, basicPosSkillCommentLabel, 0, 0.8f, GiantTestEventOff );
    }

    Common_Action rageBurstLabel_CommonAction;
    /// <summary>
    /// Lazily fetches the rage-burst label's Common_Action with GetComponent, which yields null if
    /// the object has none; the setter replaces the cached value.
    /// </summary>
    public Common_Action MoveAnim
    {
        get
        {
            if (rageBurstLabel_CommonAction == null)
                rageBurstLabel_CommonAction = m_GiantRageBurstLabel.cachedGameObject.GetComponent<Common_Action>();
            return rageBurstLabel_CommonAction;
        }
        set { rageBurstLabel_CommonAction = value; }
    }

    Common_Action rageBurstLabel_CommonAction2;
    /// <summary>
    /// Same lazy lookup for the second rage-burst label.
    /// </summary>
    public Common_Action rageAnim2
    {
        get
        {
            if (rageBurstLabel_CommonAction2 == null)
                rageBurstLabel_CommonAction2 = m_GiantRageBurstLabel2.cachedGameObject.GetComponent<Common_Action>();
            return rageBurstLabel_CommonAction2;
        }
        set { rageBurstLabel_CommonAction2 = value; }
    }

    /// <summary>
    /// Runs wholly before its single yield, since StartCoroutine executes up to the first yield at
    /// once; the yield only ends the coroutine a frame later. The layout is always the mirrored one
    /// with func fixed at 1, and the lights are not moved.
    /// </summary>
    IEnumerator GiantRageBurst()
    {
        float func = 1.0f;
        m_GiantRageBurstLabel.text = SingleInstance<StringManager>.Instance.getString("MSG_GIANT_RAGEBURST1");
        m_GiantRageBurstLabel2.text = SingleInstance<StringManager>.Instance.getString("MSG_GIANT_RAGEBURST2");
        // These field swaps persist: from here on, nameLabel and skillCommentLabel refer to the
        // rage-burst labels, so later layouts, slides and GiantTestEventOff act on them.
        nameLabel = m_GiantRageBurstLabel;
        skillCommentLabel = m_GiantRageBurstLabel2;

        textArea.cachedTransform.localScale = new Vector3(-1, 1, 1);
        textArea.cachedTransform.localRotation = Quaternion.Euler(0, 0, -30);
        textArea.cachedTransform.localPosition = new Vector3(-500, 700);

        nameLabel.cachedTransform.localScale = new Vector3(-1, 1, 1);
        commentLabel.cachedTransform.localScale = new Vector3(-1, 1, 1);
        skillCommentLabel.cachedTransform.localScale = new Vector3(-1, 1, 1);

        nameLabel.pivot = UIWidget.Pivot.BottomLeft;
        commentLabel.pivot = UIWidget.Pivot.TopLeft;
        skillCommentLabel.pivot = UIWidget.Pivot.TopLeft;

        nameLabel.cachedTransform.localPosition = new Vector3(-48, -34, 0);
        commentLabel.cachedTransform.localPosition = new Vector3(-40, -20, 0);
        skillCommentLabel.cachedTransform.localPosition = new Vector3(-132, -58, 0);

        //  원래 좌표 설정.
        basicPosLight1 = ligh1Sprite.cachedTransform.localPosition;
        // The lights keep their current spot, so their rest positions are simply recaptured as
        // they are.
        basicPosLight2 = ligh2Sprite.cachedTransform.localPosition;
        basicPosNameLabel = nameLabel.cachedTransform.localPosition;
        basicPosCommentLabel = commentLabel.cachedTransform.localPosition;
        basicPosSkillCommentLabel = skillCommentLabel.cachedTransform.localPosition;

        // 멀리.
        nameLabel.cachedTransform.localPosition = new Vector3(-2000 * func, 0, 0);
        commentLabel.cachedTransform.localPosition = new Vector3(2000 * func, 0, 0);
        skillCommentLabel.cachedTransform.localPosition = new Vector3(2000 * func, 0, 0);

        // 보간.
        nameLabelAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, nameLabel, basicPosNameLabel, 0, 0.8f);
        // The moves still run on the Common_Action components attached in initData to the original
        // label objects, with the rage-burst labels as targets; the last one again hands off to
        // GiantTestEventOff.
        commentLabelAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, commentLabel, basicPosCommentLabel, 0, 0.8f);
        skillCommentLabelAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, skillCommentLabel, basicPosSkillCommentLabel, 0, 0.8f, GiantTestEventOff);
        yield return null;
    }

    /// <summary>
    /// Slides the two rage-burst label actions out in opposite directions, 2000 units right and
    /// left; when the first move calls back, rageBurstLabel_fin deactivates both label objects.
    /// </summary>
    void rageBurstLabel_Off(GameObject targetObj)
    {
        MoveAnim.ActionMove
            (ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, rageBurstLabel_CommonAction, new Vector3(2000, 0, 0), 1.2f, 0.9f, rageBurstLabel_fin);
        rageAnim2.ActionMove
            (ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, rageBurstLabel_CommonAction2, new Vector3(-2000, 0, 0), 1.2f, 0.9f);

    }
    void rageBurstLabel_fin(GameObject targetObj)
    {
        rageAnim2.cachedGameObject.SetActive(false);
        MoveAnim.cachedGameObject.SetActive(false);
    }


    /// <summary>
    /// 끝내기.
    /// \param targetObj 타겟.
    /// </summary>
    private void GiantTestEventOff(GameObject targetObj)
    {
        // 멀리 좌표.
        ligh1SpriteAction.ActionMove( ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, ligh1Sprite, new Vector3( 2000, 0, 0 ), 1.0f, 1.0f );
        // Exit targets are fixed and not flipped by side: lights go to x = 2000 and y = 2000, the
        // name label to x = 2000, and the comment labels to x = -2000.
        ligh2SpriteAction.ActionMove( ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, ligh2Sprite, new Vector3( 0, 2000 ), 1.0f, 1.0f );
        nameLabelAction.ActionMove( ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, nameLabel, new Vector3( 2000, 0, 0 ), 1.2f, 0.9f );
        commentLabelAction.ActionMove( ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, commentLabel, new Vector3( -2000, 0, 0 ), 1.2f, 0.9f );
        skillCommentLabelAction.ActionMove( ActionKind.move, ActionType.actionTo, ActionEaseType.easeInOut, skillCommentLabel, new Vector3( -2000, 0, 0 ), 1.2f, 0.9f );

        // All five fade linearly to alpha 0 alongside the moves. Nothing here resets
        // isGiantEffectIng or the darkening; that is left to setGiantTouchStop.
        ligh1SpriteAction.ActionAlpha( ActionType.actionTo, ActionEaseType.linear, ligh1Sprite, 0, 2.0f, 1.0f );
        ligh2SpriteAction.ActionAlpha( ActionType.actionTo, ActionEaseType.linear, ligh2Sprite, 0, 2.0f, 1.0f );
        nameLabelAction.ActionAlpha( ActionType.actionTo, ActionEaseType.linear, nameLabel, 0, 2.0f, 1.0f );
        commentLabelAction.ActionAlpha( ActionType.actionTo, ActionEaseType.linear, commentLabel, 0, 2.0f, 1.0f );
        skillCommentLabelAction.ActionAlpha( ActionType.actionTo, ActionEaseType.linear, skillCommentLabel, 0, 2.0f, 1.0f );
    }

    /// <summary>
    /// 설정 h로 터치 스톱.
    /// </summary>
    public void setGiantTouchStop()
    {
        // Clearing the guard lets the next StartGiantEffect run; the off call reuses the side
        // stored at start.
        isGiantEffectIng = false;

        GiantEffectSetting(isAliance, false);
    }
}
