using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TodoNewicon : UpdatePopup
{
    private enum ENUM_ALARM_TYPE
    {
        NONE,
        BEGINER,
        TODO
    }

    private enum ENUM_TODO_TYPE
    {
        NONE,
        SKILLMAX,
        SUMMON_CREATURE_FREE,
        SUMMON_WEAPON_FREE,
        SUMMON_ARMOR_FREE,
        SUMMON_ACC_FREE,
        ARENA_DRAFT_REWARD,
        CREATURE_EVOLUTION,
        SPECIALQUEST_NEW,
        NEXT_ATTEND_REWARD,
    }


    private class TodoTypeData
    {
        private ENUM_TODO_TYPE _Type;
        private int _WaitTime;

        private double _DelayTime;

        protected TodoTypeData() { }

        public TodoTypeData(ENUM_TODO_TYPE Type, int WaitTime)
        {
            _Type = Type;
            _WaitTime = WaitTime;
            // A saved delay is loaded only for kinds that can set one; with nothing saved,
            // _DelayTime stays 0.
            if (WaitTime > 0)
            {
                string Value = SingleInstance<ClientDataManager>.Instance.getUserClientData(Key);
                if (string.IsNullOrEmpty(Value) == false)
                {
                    _DelayTime = double.Parse(Value);
                }
            }
        }

        public ENUM_TODO_TYPE Type 
        { 
            get { return _Type; } 
        }

        public bool IsEnable 
        {
            // With a delay of 0 this is true whenever NowTime is positive. After setDelayTime it
            // stays false until NowTime passes the stored value.
            get { return SingleInstance<GameManager>.Instance.NowTime > _DelayTime; }
        }

        private string Key
        {
            get { return CommonNew.StrBuilder1.AppendFormat("{0}TODO{1}", MonoSingleInstance<AccountManager>.Instance.UserNo, Type).ToString(); }
        }

        public void setDelayTime()
        {
            if (_WaitTime > 0)
            {
                _DelayTime = SingleInstance<GameManager>.Instance.NowTime + _WaitTime;
                SingleInstance<ClientDataManager>.Instance.setUserClientData(Key, _DelayTime.ToString());
            }
        }
    }

    public LobbyFocusObj FocusObj;
    public UILabel TextLabel;
    public UILabel CommentLabel;
    public UISprite EffectSprite;
    public UISprite RewardIcon;

    private UISprite NewIcon;
    private TweenScale EffectTweenScale;
    private TweenAlpha EffectTweenAlpha;
    private UIButton Button;
    /// <summary>
    /// Created once in onInit and started by onEnter, so every start uses this same iterator
    /// object.
    /// </summary>
    private IEnumerator Rouine;

    private List<TodoTypeData> TodoList = new List<TodoTypeData>();

    [SerializeField]
    private AttendReward attendReward;

    private Summon FreeSummonWeapon;
    private Summon FreeSummonAcc;
    private Summon FreeSummonArmor;
    private Summon FreeSummonCreature;

    private ENUM_ALARM_TYPE AlarmType;
    private TodoTypeData Type;
    private QuestBeginer TargetBeginer;
    private Creature EvolutionCreature;

    protected override void onInit()
    {
        base.onInit();

        NewIcon = this.GetComponent<UISprite>();
        Button = this.GetComponent<UIButton>();
        EffectTweenScale = EffectSprite.GetComponent<TweenScale>();
        EffectTweenAlpha = EffectSprite.GetComponent<TweenAlpha>();

        EventDelegate Event = new EventDelegate();
        // The click handler is bound by method name, so renaming onClickTodo disconnects the
        // button.
        Event.Set(this, "onClickTodo");
        Button.onClick.Add(Event);

        Rouine = CheckTodoRoutine();

        Summon TargetSummon = null;

        // Each of the four searches keeps the first summon of its type flagged IsFree. A search
        // that finds nothing leaves its field unchanged.
        TargetSummon = MonoSingleInstance<AccountManager>.Instance.SummonData.SummonList.Find(delegate(Summon target)
        {
            return target.SummonType == Summon.ENUM_SUMMON_TYPE.ACC && target.IsFree == true;
        });
        if (TargetSummon != null)
        {
            FreeSummonAcc = TargetSummon;
        }

        TargetSummon = MonoSingleInstance<AccountManager>.Instance.SummonData.SummonList.Find(delegate(Summon target)
        {
            return target.SummonType == Summon.ENUM_SUMMON_TYPE.WEAPON && target.IsFree == true;
        });
        if (TargetSummon != null)
        {
            FreeSummonWeapon = TargetSummon;
        }

        TargetSummon = MonoSingleInstance<AccountManager>.Instance.SummonData.SummonList.Find(delegate(Summon target)
        {
            return target.SummonType == Summon.ENUM_SUMMON_TYPE.ARMOR && target.IsFree == true;
        });
        if (TargetSummon != null)
        {
            FreeSummonArmor = TargetSummon;
        }

        TargetSummon = MonoSingleInstance<AccountManager>.Instance.SummonData.SummonList.Find(delegate(Summon target)
        {
            return target.SummonType == Summon.ENUM_SUMMON_TYPE.CREATURE && target.IsFree == true;
        });
        if (TargetSummon != null)
        {
            FreeSummonCreature = TargetSummon;
        }


        // Builds one entry per enum value except NONE. SKILLMAX waits 600 after a click,
        // NEXT_ATTEND_REWARD waits 60 * 120 = 7200, and the rest wait 0, so clicking them stores
        // no delay.
        System.Array Value = System.Enum.GetValues(typeof(ENUM_TODO_TYPE));
        for (int i = 0; i < Value.Length; i++)
        {
            ENUM_TODO_TYPE TodoType = (ENUM_TODO_TYPE)Value.GetValue(i);
            TodoTypeData Data = null;
            switch (TodoType)
            {
                case ENUM_TODO_TYPE.NONE:                       break;
                case ENUM_TODO_TYPE.SKILLMAX:                   Data = new TodoTypeData(TodoType, 600); break;
                case ENUM_TODO_TYPE.NEXT_ATTEND_REWARD:         Data = new TodoTypeData(TodoType, 60 * 120); break;

                default:                                        Data = new TodoTypeData(TodoType, 0); break;
            }

            if (Data != null)
            {
                TodoList.Add(Data);
            }
        }
    }

    protected override void onEnter()
    {
        base.onEnter();

        // Clearing first makes the routine's first tick choose a fresh prompt each time this is
        // entered.
        ResetTodo();

        StartCoroutine(Rouine);
    }

    /// <summary>
    /// Clearing these lets the next UpdateTodo choose again; EvolutionCreature and the free summon
    /// fields are kept.
    /// </summary>
    public void ResetTodo() 
    {
        Type = null;
        TargetBeginer = null;
        AlarmType = ENUM_ALARM_TYPE.NONE;
    }

    private void onClickTodo()
    {
        bool Reset = false;

        // With AlarmType NONE a click does nothing, and UpdateTodo also disables the button in
        // that state.
        switch (AlarmType)
        {
            case ENUM_ALARM_TYPE.BEGINER:
                TargetBeginer.QuickStart();
                MonoSingleInstance<QuestBeginerManager>.Instance.StartQuestBeginer(TargetBeginer);
                break;
            case ENUM_ALARM_TYPE.TODO:
                ENUM_TODO_TYPE type = Type.Type;
                switch (type)
                {
                    case ENUM_TODO_TYPE.SKILLMAX:
                        PopupInstance<Popup_Squad>.Show();
                        MonoSingleInstance<AlarmManager>.Instance.PushAlarm(SingleInstance<StringManager>.Instance.getString("TodoMessageSkillMsg"));
                    break;
	                case ENUM_TODO_TYPE.SUMMON_ACC_FREE:
                        { Popup_Summon popup = PopupInstance<Popup_Summon>.Show(); popup.SelectedButton = popup.AccButton; }
                    break;
                    case ENUM_TODO_TYPE.SUMMON_ARMOR_FREE:
                        { Popup_Summon popup = PopupInstance<Popup_Summon>.Show(); popup.SelectedButton = popup.ArmorButton; }
                    break;
                    case ENUM_TODO_TYPE.SUMMON_CREATURE_FREE:
                        { Popup_Summon popup = PopupInstance<Popup_Summon>.Show(); popup.SelectedButton = popup.HeroButton; }
                    break;
                    case ENUM_TODO_TYPE.SUMMON_WEAPON_FREE:
                        { Popup_Summon popup = PopupInstance<Popup_Summon>.Show(); popup.SelectedButton = popup.WeaponButton; }
                    break;

                    case ENUM_TODO_TYPE.ARENA_DRAFT_REWARD:
                        UserBattleMode Mode = UserBattleMode.UserBattleModeList.Find(delegate(UserBattleMode target)
                        {
                            return target.ModeType == UserBattleMode.ENUM_USER_BATTLE_MODE_TYPE.ARENA;
                        });
                        { 
                            Popup_Arena popup = PopupInstance<Popup_Arena>.Show();
                            popup.InvalidateContents(Mode.IsAbleContentDay);
                        }
                    break;

                    case ENUM_TODO_TYPE.CREATURE_EVOLUTION:
                        { Popup_CreatureInfo popup = PopupInstance<Popup_CreatureInfo>.Show(); popup.setPopup(EvolutionCreature, Popup_CreatureInfo.ENUM_CREATUREINFO_TYPE.ACTION, ENUM_TEAM_TYPE.PVE_1); }
                    break;

                    case ENUM_TODO_TYPE.SPECIALQUEST_NEW:
                        { Popup_SpecialQuest popup = PopupInstance<Popup_SpecialQuest>.Show(); popup.fromTodoGuide = true; Reset = true; }
                    break;
                    case ENUM_TODO_TYPE.NEXT_ATTEND_REWARD:
                        { Popup_AttendReward popup = PopupInstance<Popup_AttendReward>.Show(); popup.setAttend( false ); Reset = true; }
                        break;
                }
                Type.setDelayTime();
                break;
        }

        if (Reset == true)
        {
            ResetTodo();
            UpdateTodo();
        }
    }

    /// <summary>
    /// Never ends on its own; it re-checks once a second for as long as the coroutine runs.
    /// </summary>
    private IEnumerator CheckTodoRoutine()
    {
        while (true)
        {
            UpdateTodo();
            yield return new WaitForSeconds(1.0f);
        }
    }


    private void UpdateTodo()
    {
        // Value starts true when a prompt is already held, so an existing selection is laid out
        // again each tick without being re-chosen.
        bool Value = (AlarmType != ENUM_ALARM_TYPE.NONE);
        bool IsItem = (AlarmType == ENUM_ALARM_TYPE.BEGINER);

        // Nothing new is chosen while ScenarioNo is 0 or less.
        if (AlarmType == ENUM_ALARM_TYPE.NONE && MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo > 0)
        {
            TargetBeginer = MonoSingleInstance<AccountManager>.Instance.BeginerQuestList.Find(delegate(QuestBeginer target)
            {
                return target.QuestStatus == Quest.ENUM_QUEST_STATUS.ING;
            });
            if (TargetBeginer != null)
            {
                AlarmType = ENUM_ALARM_TYPE.BEGINER;
                Value = true;
                TextLabel.gameObject.SetActive(true);
                NewIcon.spriteName = "alert_bg_startquest";

                // The reward icon is shown only when the quest reward is an Item; IsItem becomes
                // false otherwise.
                Item QuestReward = TargetBeginer.TargetQuest.QuestReward as Item;
                SingleInstance<GameManager>.Instance.setItemImage(RewardIcon, QuestReward, true);
                RewardIcon.cachedTransform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                IsItem = (QuestReward != null);

                TextLabel.text = TargetBeginer.TargetQuest.QuestTitle;
                CommentLabel.text = TargetBeginer.TargetQuest.QuestComment;
                // Beginner prompts show the title, with the comment placed below it at y -20 in
                // font size 20.
                Vector3 localPosition = CommentLabel.transform.localPosition;
                CommentLabel.transform.localPosition = new Vector3(localPosition.x, -20, localPosition.z);
                CommentLabel.fontSize = 20;
            }
            else if (Type == null)
            {
                SingleInstance<GameManager>.Instance.ShuffleList<TodoTypeData>(TodoList);
                for (int i = 0; i < TodoList.Count; i++)
                {
                    if (IsTodoType(TodoList[i]) == true)
                    {
                        Type = TodoList[i];
                        break;
                    }
                }
                if (Type != null)
                {
                    AlarmType = ENUM_ALARM_TYPE.TODO;
                    NewIcon.spriteName = "alert_bg";
                    switch (Type.Type)
                    {
                        case ENUM_TODO_TYPE.SKILLMAX:               CommentLabel.text = SingleInstance<StringManager>.Instance.getString("TodoMessageSkill"); break;
		                case ENUM_TODO_TYPE.SUMMON_ACC_FREE:        CommentLabel.text = SingleInstance<StringManager>.Instance.getString("TodoMessageSummonAcc"); break;
                        case ENUM_TODO_TYPE.SUMMON_ARMOR_FREE:      CommentLabel.text = SingleInstance<StringManager>.Instance.getString("TodoMessageSummonArmor"); break;
                        case ENUM_TODO_TYPE.SUMMON_CREATURE_FREE:   CommentLabel.text = SingleInstance<StringManager>.Instance.getString("TodoMessageSummonCreature"); break;
                        case ENUM_TODO_TYPE.SUMMON_WEAPON_FREE:     CommentLabel.text = SingleInstance<StringManager>.Instance.getString("TodoMessageSummonWeapon"); break;

                        case ENUM_TODO_TYPE.ARENA_DRAFT_REWARD:     CommentLabel.text = SingleInstance<StringManager>.Instance.getString("TodoMessageArenaDraftReward"); break;

                        case ENUM_TODO_TYPE.CREATURE_EVOLUTION:     CommentLabel.text = SingleInstance<StringManager>.Instance.getString("TodoMessageCreatureEvolution"); break;

                        case ENUM_TODO_TYPE.SPECIALQUEST_NEW:       CommentLabel.text = SingleInstance<StringManager>.Instance.getString("TodoMessageSpecialQuestNew"); break;
                        case ENUM_TODO_TYPE.NEXT_ATTEND_REWARD:
                            CommentLabel.text = SingleInstance<StringManager>.Instance.getString("TodoMessageNextAttendReward"); 
                            attendReward.cachedGameObject.SetActive( true );
                            attendReward.setAttendDay( MonoSingleInstance<AccountManager>.Instance.Player.NextAttendReward, MonoSingleInstance<AccountManager>.Instance.Player.NextAttendDay );
                            attendReward.setAttend( ENUM_ATTEND_REWARD_TYPE.NOT );
                            break;
                    }

                    Value = true;
                    TextLabel.gameObject.SetActive(false);
                    Vector3 localPosition = CommentLabel.transform.localPosition;
                    CommentLabel.transform.localPosition = new Vector3(localPosition.x, 0, localPosition.z);
                    CommentLabel.fontSize = 24;

                    if( attendReward.cachedGameObject.activeSelf )
                    {
                        // Places the attendance button to the right of the comment at comment x +
                        // comment width + 15 + half the scaled button width. Example: x 0, width
                        // 200 and an 80-wide button at scale 1 give 0 + 200 + 15 + 40 = 255.
                        attendReward.cachedTransform.localPosition = new Vector3( CommentLabel.cachedTransform.localPosition.x + CommentLabel.width + 15 + attendReward.Button.BtnSprite.width * attendReward.cachedTransform.localScale.x * 0.5f, 0, 0 );
                    }
                }
            }
        }

        attendReward.cachedGameObject.SetActive( AlarmType == ENUM_ALARM_TYPE.TODO && Type.Type == ENUM_TODO_TYPE.NEXT_ATTEND_REWARD );
   
        if (Value == true)
        {
            // Width is the largest of title + 180, comment + 180 and 388, plus the full scaled
            // attendance button when visible. Example: title 100 and comment 250 give max(280,
            // 430, 388) = 430, or 510 with an 80-wide button at scale 1.
            NewIcon.width = Mathf.Max(Mathf.Max(TextLabel.width + 180, CommentLabel.width + 180), 388) + (!attendReward.cachedGameObject.activeSelf ? 0 : (int)(attendReward.Button.BtnSprite.width * attendReward.cachedTransform.localScale.x));
            // The effect sits at half the width and the collider follows the new size. Both tweens
            // restart on every tick that shows a prompt, so the effect replays each second.
            EffectSprite.transform.localPosition = new Vector3(NewIcon.width / 2, 0, 0);
            NewIcon.ResizeCollider();

            EffectTweenAlpha.ResetToBeginning();
            EffectTweenScale.ResetToBeginning();
            EffectTweenAlpha.Play();
            EffectTweenScale.Play();
        }

        // With no prompt the icon, effect and comment are hidden, the button is disabled and lobby
        // focus is enabled again.
        Button.normalSprite = NewIcon.spriteName;
        RewardIcon.gameObject.SetActive(IsItem);
        FocusObj.IsEnableFocus = !Value;
        NewIcon.enabled = Value;
        EffectSprite.gameObject.SetActive(Value);
        CommentLabel.gameObject.SetActive(Value);
        Button.isEnabled = Value;
    }
	

    private bool IsTodoType(TodoTypeData Todo)
    {
        if (Todo.IsEnable == true)
        {
            ENUM_TODO_TYPE type = Todo.Type;
            switch (type)
            {
                case ENUM_TODO_TYPE.SKILLMAX:
                    // Eligible once skill points reach or exceed the maximum.
                    return MonoSingleInstance<AccountManager>.Instance.Player.SkillPoint >= MonoSingleInstance<AccountManager>.Instance.Player.SkillPointMax;

		        case ENUM_TODO_TYPE.SUMMON_ACC_FREE:
                    return (FreeSummonAcc != null && FreeSummonAcc.IsFreeSummon == true && SingleInstance<TutorialManager>.Instance.IsAbleContent(1) == true);
                
                case ENUM_TODO_TYPE.SUMMON_ARMOR_FREE:
                    return FreeSummonArmor != null && FreeSummonArmor.IsFreeSummon == true && SingleInstance<TutorialManager>.Instance.IsAbleContent(1) == true;

                case ENUM_TODO_TYPE.SUMMON_CREATURE_FREE:
                    return FreeSummonCreature != null && FreeSummonCreature.IsFreeSummon == true && SingleInstance<TutorialManager>.Instance.IsAbleContent(1) == true;

                case ENUM_TODO_TYPE.SUMMON_WEAPON_FREE:
                    return FreeSummonWeapon != null && FreeSummonWeapon.IsFreeSummon == true && SingleInstance<TutorialManager>.Instance.IsAbleContent(1) == true;

                case ENUM_TODO_TYPE.ARENA_DRAFT_REWARD:
                    return MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.IsArenaDraftReward;

                case ENUM_TODO_TYPE.CREATURE_EVOLUTION:
                    bool First = false;
                    // Candidates are creatures below Creature.MaxRarity that are at their level
                    // cap. The first one the player can afford in both GOLD and BEYOND for its
                    // rarity is kept in EvolutionCreature for the click.
                    List<Creature> CreatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.FindAll(delegate(Creature target)
                    {
                        return target.CharRarity < Creature.MaxRarity && target.mLevel.NowLevel == target.CharMaxLevel;
                    });
                    for (int i = 0; i < CreatureList.Count; i++)
                    {
                        if (MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.GOLD, Popup_CreatureEvolution.getEvolutionGoldPrice(CreatureList[i].CharRarity), false) == true &&
                            MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.BEYOND, Popup_CreatureEvolution.getEvolutionBeyondPrice(CreatureList[i].CharRarity), false) == true)
                        {
                            First = true;
                            EvolutionCreature = CreatureList[i];
                            break;
                        }
                    }

                    return First;

                case ENUM_TODO_TYPE.SPECIALQUEST_NEW:
                    {
                        bool res = false;

                        // True when any valid special quest is flagged IsToDoNew; an empty list
                        // gives false.
                        var validSpecialList = SingleInstance<ClientDataManager>.Instance.ValidInfoSpecialQuestList;
                        System.DateTime nowDateTime = System.DateTime.Now;
                        
                        for( int i = 0; i < validSpecialList.Count; i++ )
                        {
                            if( validSpecialList[i].IsToDoNew == true )
                            {
                                res = true;
                                break;
                            }
                        }

                        return res;
                    }

                    case ENUM_TODO_TYPE.NEXT_ATTEND_REWARD:
                        // Always eligible once its delay has passed, so after each click it
                        // returns when the 7200 wait has elapsed.
                        return true;
            }
        }

        return false;
    }
}
