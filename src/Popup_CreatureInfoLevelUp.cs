/*
 * Drives a popup where the player picks how many creature experience tickets to spend, previews
 * the resulting level and stats, sends the level-up request and then animates the experience
 * gauge. setLevelUpCreature assigns the creature, and the UserCreature setter works out the ticket
 * cap, resets the selection and redraws through UpdateCreatureLevelInfo. The four count buttons
 * share one coroutine that steps the count while a button is held, and releasing stops it. The use
 * button opens a confirm popup whose callback, requestLevelUp, posts the request. Its response
 * runs GaugeAnimationRoutine, which replays the fill level by level and then reassigns
 * UserCreature to rebuild the preview.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Data;

public class Popup_CreatureInfoLevelUp : PopupInstance<Popup_CreatureInfoLevelUp>
{
	/// <summary>
	/// Runs before any instance exists and sets this popup type's shared flags (no background, no
	/// background exit, no touch prevention) and the resource path its prefab is loaded from.
	/// </summary>
	static Popup_CreatureInfoLevelUp() { _IsBg = _IsBgExit = _IsPreventTouch = false; _PopupName = "Prefabs/UI/Popup/Popup_CreatureInfo/Popup_CreatureInfoLevelUp"; }

	/// <summary>
	/// Shared by every instance and looked up once in onInit. Its ItemParam is used as the
	/// experience one ticket grants, and both the setter and UpdateCreatureLevelInfo divide by it.
	/// </summary>
	private static Item LevelUpTicket = null;

    public UILabel AttNameLabel = null;
    public UILabel DefNameLabel = null;
    public UILabel HpNameLabel = null;
    public UILabel BattlePointNameLabel = null;

    public GameObject TicketCountSortObj = null;

    public UILabel CreatureLevelNowLevelLabel = null;
	public UILabel CreatureLevelResultLevelLabel = null;
	public UILabel CreatureLevelHaveTicketCountLabel = null;
	public UILabel CreatureLevelUseTicketCountLabel = null;
	
	public UIEventTrigger LeftCountBtn = null;
	public UIEventTrigger RightCountBtn = null;
	public UIEventTrigger Left10CountBtn = null;
	public UIEventTrigger Right10CountBtn = null;

	public UISprite CreatureLevelNowExpSprite = null;
	public UISprite CreatureLevelResultExpSprite = null;

	public UIButton CreatureUseTicketBtn = null;



	public GameObject CreatureLevelNowLevelObj = null;
	public GameObject CreatureLevelResultLevelObj = null;



	/// <summary>
	/// Selected ticket count, kept between 0 and MaxCreatureExpTicketCount by CountRoutine.
	/// </summary>
	private int UseCreatureExpTicketCount = 0;
	private int MaxCreatureExpTicketCount = 0;
	/// <summary>
	/// Result level whose stats are on screen; -1 forces the next UpdateCreatureLevelInfo to
	/// rebuild the stat preview.
	/// </summary>
	private int CreatureLevelUpSaveLevel = -1;




	public UILabel BeforeAttLabel = null;
    public UILabel BeforeDefLabel = null;
    public UILabel BeforeHpLabel = null;
    public UILabel BeforeBattlePointLabel = null;

    public GameObject UpgradeAttObj = null;
	public GameObject UpgradeDefObj = null;
	public GameObject UpgradeHpObj = null;
	public GameObject UpgradeBattlePointObj = null;

	public UIPanel ParticlePanel = null;



	/// <summary>
	/// Taken in onInit from the result gauge sprite and the four upgrade value labels, then reset,
	/// paused and resumed around the gauge animation.
	/// </summary>
	private TweenAlpha ResultExpTweenAlpha = null;

	private TweenAlpha ResultAttTweenAlpha = null;
	private TweenAlpha ResultDefTweenAlpha = null;
	private TweenAlpha ResultHpTweenAlpha = null;
	private TweenAlpha ResultBattlePointTweenAlpha = null;

	/// <summary>
	/// Filled with three instances in onStart; GaugeAnimationRoutine cycles through them by level.
	/// </summary>
	private List<ParticleControl> ExpUpParticleList = null;




	/// <summary>
	/// Copy of the creature set to the previewed level, so its stats can be read without changing
	/// the real creature.
	/// </summary>
	private Creature _ExpCloneChar = null;
	/// <summary>
	/// Level recorded just before the request is sent; GaugeAnimationRoutine starts replaying from
	/// it.
	/// </summary>
	private int ExpSaveLevel = 0;

	private UILabel UpgradeAttLabel = null;
	private UILabel UpgradeAddAttLabel = null;

	private UILabel UpgradeDefLabel = null;
	private UILabel UpgradeAddDefLabel = null;

	private UILabel UpgradeHpLabel = null;
	private UILabel UpgradeAddHpLabel = null;

	private UILabel UpgradeBattlePointLabel = null;
	private UILabel UpgradeAddBattlePointLabel = null;



	/// <summary>
	/// Step applied on each CountRoutine tick, set by whichever count button was pressed.
	/// </summary>
	private int IncreaseCountValue = 0;
	
	/// <summary>
	/// One enumerator created in onInit and shared by every count button, so onUnPressCount stops
	/// the same instance that a press started.
	/// </summary>
	private IEnumerator CountRoutineFunc = null;
















	
	private Creature _UserCreature = null;
	private Creature UserCreature
	{
		get 
		{
			return _UserCreature;
		}
		set
		{
			_UserCreature = value;
			
			if(UserCreature != null)
			{
				int NeedExp = 0;
				// Sums the experience still needed to reach CharMaxLevel. E.g. level 5 of max 7,
				// needing 100 then 150, with NowExp 30: 100 - 30 + 150 = 220. At max level the
				// loop does not run and NeedExp stays 0.
				for(int i = UserCreature.mLevel.NowLevel; i < UserCreature.CharMaxLevel; i++)
				{
					NeedExp += Creature.getMaxExp(i, UserCreature.CharRarity);
					if(i == UserCreature.mLevel.NowLevel)
					{
						NeedExp -= UserCreature.mLevel.NowExp;
					}
				}
				
				// Ceiling division: 220 experience at 50 per ticket gives 4 remainder 20, so 5
				// tickets.
				MaxCreatureExpTicketCount = (NeedExp / LevelUpTicket.ItemParam) + (NeedExp % LevelUpTicket.ItemParam == 0 ? 0 : 1);
				// The cap also never exceeds the tickets the player owns.
				if(MonoSingleInstance<AccountManager>.Instance.Player.CreatureExpTicket.Value < MaxCreatureExpTicketCount)
				{
					MaxCreatureExpTicketCount = MonoSingleInstance<AccountManager>.Instance.Player.CreatureExpTicket.Value;
				}
				
				// A new creature or a refresh always starts from zero selected tickets and forces
				// the stat preview to be rebuilt.
				UseCreatureExpTicketCount = 0;
				CreatureLevelUpSaveLevel = -1;
				UpdateCreatureLevelInfo();
			}
		}
	}













	protected override void onInit()
	{
		base.onInit();

		
		CountRoutineFunc = CountRoutine();
		ExpUpParticleList = new List<ParticleControl>();
		
		// Every count button calls the same handler with its step passed as the first parameter:
		// -1, +1, -10 or +10.
		EventDelegate LeftCountBtn_EventDelegate = new EventDelegate();
		LeftCountBtn_EventDelegate.Set(this, "onClickLevelUpTicketCount");
		LeftCountBtn_EventDelegate.parameters[0].value = -1;
		LeftCountBtn.onPress.Add(LeftCountBtn_EventDelegate);
		
		
		
		EventDelegate RightCountBtn_EventDelegate = new EventDelegate();
		RightCountBtn_EventDelegate.Set(this, "onClickLevelUpTicketCount");
		RightCountBtn_EventDelegate.parameters[0].value = 1;
		RightCountBtn.onPress.Add(RightCountBtn_EventDelegate);

		
		EventDelegate Left10CountBtn_EventDelegate = new EventDelegate();
		Left10CountBtn_EventDelegate.Set(this, "onClickLevelUpTicketCount");
		Left10CountBtn_EventDelegate.parameters[0].value = -10;
		Left10CountBtn.onPress.Add(Left10CountBtn_EventDelegate);
		
		
		
		EventDelegate Right10CountBtn_EventDelegate = new EventDelegate();
		Right10CountBtn_EventDelegate.Set(this, "onClickLevelUpTicketCount");
		Right10CountBtn_EventDelegate.parameters[0].value = 10;
		Right10CountBtn.onPress.Add(Right10CountBtn_EventDelegate);
		
		
		// Releasing any count button stops the shared counting coroutine.
		EventDelegate LeftCountBtn_Release_EventDelegate = new EventDelegate();
		LeftCountBtn_Release_EventDelegate.Set(this, "onUnPressCount");
		LeftCountBtn.onRelease.Add(LeftCountBtn_Release_EventDelegate);
		
		
		EventDelegate RightCountBtn_Release_EventDelegate = new EventDelegate();
		RightCountBtn_Release_EventDelegate.Set(this, "onUnPressCount");
		RightCountBtn.onRelease.Add(RightCountBtn_Release_EventDelegate);
		
		
		EventDelegate Left10CountBtn_Release_EventDelegate = new EventDelegate();
		Left10CountBtn_Release_EventDelegate.Set(this, "onUnPressCount");
		Left10CountBtn.onRelease.Add(Left10CountBtn_Release_EventDelegate);
		
		
		EventDelegate Right10CountBtn_Release_EventDelegate = new EventDelegate();
		Right10CountBtn_Release_EventDelegate.Set(this, "onUnPressCount");
		Right10CountBtn.onRelease.Add(Right10CountBtn_Release_EventDelegate);
		
		
		EventDelegate UseLevelTicket_EventDelegate = new EventDelegate();
		UseLevelTicket_EventDelegate.Set(this, "onClickUseLevelTicket");
		CreatureUseTicketBtn.onClick.Add(UseLevelTicket_EventDelegate);

		// Finds each upgrade group's value and increment labels; onInit needs them before it reads
		// their tweens below.
		InitUpgradeLabel(UpgradeAttObj, ref UpgradeAttLabel, ref UpgradeAddAttLabel);
		InitUpgradeLabel(UpgradeDefObj, ref UpgradeDefLabel, ref UpgradeAddDefLabel);
		InitUpgradeLabel(UpgradeHpObj, ref UpgradeHpLabel, ref UpgradeAddHpLabel);
		InitUpgradeLabel(UpgradeBattlePointObj, ref UpgradeBattlePointLabel, ref UpgradeAddBattlePointLabel);

		
		ResultExpTweenAlpha				= CreatureLevelResultExpSprite.GetComponent<TweenAlpha>();
		ResultAttTweenAlpha				= UpgradeAttLabel.GetComponent<TweenAlpha>();
		ResultDefTweenAlpha				= UpgradeDefLabel.GetComponent<TweenAlpha>();
		ResultHpTweenAlpha				= UpgradeHpLabel.GetComponent<TweenAlpha>();
		ResultBattlePointTweenAlpha 	= UpgradeBattlePointLabel.GetComponent<TweenAlpha>();




		// The ticket item is looked up only once; the first row whose type is CREATURE_EXP is
		// used. If none is found, LevelUpTicket stays null.
		if(LevelUpTicket == null)
		{
			DataTable ItemExpTableData	= SingleInstance<DBManager>.Instance.ExecuteQuery("select item_no from INFO_ITEM where item_type = 'CREATURE_EXP'");
			if(ItemExpTableData != null && ItemExpTableData.Rows.Count > 0)
			{
				int item_no = (int)ItemExpTableData.Rows[0]["item_no"];
				LevelUpTicket = SingleInstance<GameManager>.Instance.makeItem(item_no);
			}
		}

		AttNameLabel.text			= CommonNew.StrBuilder.AppendFormat("- {0} -", SingleInstance<StringManager>.Instance.getString("EquipOption1")).ToString();
		DefNameLabel.text			= CommonNew.StrBuilder.AppendFormat("- {0} -", SingleInstance<StringManager>.Instance.getString("EquipOption4")).ToString();
		HpNameLabel.text			= CommonNew.StrBuilder.AppendFormat("- {0} -", SingleInstance<StringManager>.Instance.getString("EquipOption5")).ToString();
		BattlePointNameLabel.text	= CommonNew.StrBuilder.AppendFormat("- {0} -", SingleInstance<StringManager>.Instance.getString("BattlePoint")).ToString();
	}





	
	/// <summary>
	/// Creates three experience particles under ParticlePanel, all at the same local position, and
	/// sets the popup position.
	/// </summary>
	protected override void onStart()
	{
		base.onStart();

		GameObject ExpUpParticleObj = (GameObject)Resources.Load("Prefabs/Particle/ExpUpParticle");
		for( int i = 0; i < 3; ++i )
		{
			ParticleControl _ExpUpParticle = NGUITools.AddChild(ParticlePanel.cachedGameObject, ExpUpParticleObj).GetComponent<ParticleControl>();
			_ExpUpParticle.cachedTransform.localPosition = new Vector3(-360, 177, 0);
			
			ExpUpParticleList.Add(_ExpUpParticle);
		}
		
		
		
		PopupPos = new Vector3(-320, 0, 0);
	}













	/// <summary>
	/// Keeps the level-up particles stopped whenever the base UI update runs.
	/// </summary>
	protected override void UIUpdate()
	{
		base.UIUpdate();
		
		for( int i = 0; i < ExpUpParticleList.Count; ++i )
		{
			ExpUpParticleList[i].Stop();
		}
	}

	public void setLevelUpCreature(Creature Creature)
	{
		UserCreature = Creature;
	}



	/// <summary>
	/// Matches child labels by object name. A group with no match leaves its ref unchanged, and
	/// when several labels share a name the last one found is kept.
	/// </summary>
	private void InitUpgradeLabel(GameObject obj, ref UILabel UpgradeLabel, ref UILabel UpgradeAddLabel)
	{
		UILabel[] UpgradeLabels	= obj.GetComponentsInChildren<UILabel>();
		for( int i = 0; i < UpgradeLabels.Length; ++ i )
		{
			string sObjName = UpgradeLabels[i].name;
			
			switch( sObjName )
			{
			case "UpgradeValue":
				UpgradeLabel		= UpgradeLabels[i];
				break;
				
			case "UpgradeAdd":
				UpgradeAddLabel		= UpgradeLabels[i];
				break;
				
			default:
				break;
			}
		}
	}



	/// <summary>
	/// Refuses with a message when no tickets are selected or the creature is already at max level.
	/// Otherwise it asks for confirmation, and only the confirm button calls requestLevelUp. If
	/// LevelUpTicket is null, nothing happens.
	/// </summary>
	private void onClickUseLevelTicket()
	{
		if(UseCreatureExpTicketCount <= 0)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureInfoTicketUseError1"));
			return;
		}
		if(UserCreature.mLevel.NowLevel >= UserCreature.CharMaxLevel)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MessageLevelUpError"));
			return;
		}
		if(LevelUpTicket != null)
		{
			PopupInstance<Popup_Confirm>.Show().setPopupConfirm( LevelUpTicket.ItemName, Color.white,
			                                                     SingleInstance<StringManager>.Instance.getString("CreatureInfoRandLevelUpMsg"),
			                                                     SingleInstance<StringManager>.Instance.getString("LevelUp"), requestLevelUp );
			return;
		}
	}



	/// <summary>
	/// Stores the step and starts or resumes the shared counting routine, which keeps running until
	/// the button is released.
	/// </summary>
	private void onClickLevelUpTicketCount(int value)
	{
		IncreaseCountValue = value;
		StartCoroutine(CountRoutineFunc);
	}
	
	
	private void onUnPressCount()
	{
		StopCoroutine(CountRoutineFunc);
	}
	
	
	
	/// <summary>
	/// While a button is held, each tick applies the step, redraws and then waits 0.1 seconds, so
	/// holding repeats the change.
	/// </summary>
	private IEnumerator CountRoutine()
	{
		while(true)
		{
			if(IncreaseCountValue < 0)
			{
				// Decreasing clamps at 0, and a further decrease from 0 wraps to the cap. E.g.
				// count 3 with -10 becomes 0, and the next tick jumps to the maximum.
				UseCreatureExpTicketCount = (UseCreatureExpTicketCount > 0 ? Mathf.Max(0, UseCreatureExpTicketCount + IncreaseCountValue) : MaxCreatureExpTicketCount);
			}
			else
			{
				// Increasing clamps at the cap, and a further increase from the cap wraps to 0.
				// E.g. cap 5 and count 4 with +10 becomes 5, then 0.
				UseCreatureExpTicketCount = (UseCreatureExpTicketCount < MaxCreatureExpTicketCount ? Mathf.Min(MaxCreatureExpTicketCount, UseCreatureExpTicketCount + IncreaseCountValue) : 0);
			}
			
			UpdateCreatureLevelInfo();
			yield return new WaitForSeconds(0.1f);
		}
	}



	private void UpdateCreatureLevelInfo()
	{
		int ExpPoint							= 100 / LevelUpTicket.ItemParam;
		int NeedExp								= Creature.getMaxExp(UserCreature.mLevel.NowLevel, UserCreature.CharRarity);


		// Fraction of the current level's bar already filled.
		float NowFillSpriteValue				= ((float)UserCreature.mLevel.NowExp / (float)NeedExp);
		
		int ResultExp							= UserCreature.mLevel.NowExp + (UseCreatureExpTicketCount * LevelUpTicket.ItemParam);
		// The result gauge only shows progress within the current level and is capped at a full
		// bar once the ticket experience passes it.
		float ResultFillSpriteValue				= (ResultExp <= NeedExp ? (float)ResultExp / (float)NeedExp : 1f);
		
		// Carries the total experience through successive levels. With NowExp 30 and 3 tickets of
		// 50, ResultExp is 180: level 5 needs 100, leaving 80 at level 6, which needs 150, so the
		// result is level 6. The loop also stops at CharMaxLevel.
		int ResultLevel							= UserCreature.mLevel.NowLevel;
		while(true)
		{
			int NeedRevertExp = Creature.getMaxExp(ResultLevel, UserCreature.CharRarity);
			if(ResultLevel >= UserCreature.CharMaxLevel || ResultExp < NeedRevertExp)
			{
				break;
			}
			
			ResultLevel	+= 1;
			ResultExp	-= NeedRevertExp;
		}
		
		
		
		CreatureLevelNowExpSprite.fillAmount			= NowFillSpriteValue;
		CreatureLevelResultExpSprite.fillAmount			= ResultFillSpriteValue;
		
		CreatureLevelNowLevelLabel.text					= UserCreature.mLevel.NowLevel.ToString();
		CreatureLevelResultLevelLabel.text				= ResultLevel.ToString();
		
		CreatureLevelHaveTicketCountLabel.text			= MonoSingleInstance<AccountManager>.Instance.Player.CreatureExpTicket.Value.ToString();
		CreatureLevelUseTicketCountLabel.text			= UseCreatureExpTicketCount.ToString();

		
		
		// Stats are recomputed only when the previewed level changes, not on every count tick.
		if(CreatureLevelUpSaveLevel != ResultLevel)
		{
			CreatureLevelUpSaveLevel						= ResultLevel;
			
			// The clone's level is set to the result and updateStatus recomputes its stats, so the
			// real creature is never modified.
			_ExpCloneChar									= UserCreature.Clone() as Creature;
			_ExpCloneChar.mLevel.NowLevel					= ResultLevel;
			_ExpCloneChar.updateStatus();
			
			
			
			
			// Displayed stats are the base ability plus the added ability, both before and after.
			int BeforeAtt						= UserCreature.mAbility.nAtt + UserCreature.mAddAbility.nAtt;
			BeforeAttLabel.text					= BeforeAtt.ToString();
			
			int ResultAtt						= _ExpCloneChar.mAbility.nAtt + _ExpCloneChar.mAddAbility.nAtt;
			UpgradeAttLabel.text				= CommonNew.StrBuilder.AppendFormat("{0}", ResultAtt).ToString();
			
			int GapAtt							= ResultAtt - BeforeAtt;
			UpgradeAddAttLabel.text				= CommonNew.StrBuilder.AppendFormat(" +{0}", GapAtt).ToString();
			
			// Repositions the value and increment labels after their text widths change.
			NGUIManager.WidgetsSort(UpgradeAttObj, 2f, UIWidget.Pivot.Center);
			
			
			
			
			int BeforeDef						= UserCreature.mAbility.nDef + UserCreature.mAddAbility.nDef;
			BeforeDefLabel.text					= BeforeDef.ToString();
			
			int ResultDef						= _ExpCloneChar.mAbility.nDef + _ExpCloneChar.mAddAbility.nDef;
			UpgradeDefLabel.text				= CommonNew.StrBuilder.AppendFormat("{0}", ResultDef).ToString();
			
			int GapDef							= ResultDef - BeforeDef;
			UpgradeAddDefLabel.text				= CommonNew.StrBuilder.AppendFormat(" +{0}", GapDef).ToString();
			
			NGUIManager.WidgetsSort(UpgradeDefObj, 2f, UIWidget.Pivot.Center);
			
			
			
			
			int BeforeHp						= UserCreature.mAbility.nHp + UserCreature.mAddAbility.nHp;
			BeforeHpLabel.text					= BeforeHp.ToString();
			
			int ResultHp						= _ExpCloneChar.mAbility.nHp + _ExpCloneChar.mAddAbility.nHp;
			UpgradeHpLabel.text					= CommonNew.StrBuilder.AppendFormat("{0}", ResultHp).ToString();
			
			int GapHp							= ResultHp - BeforeHp;
			UpgradeAddHpLabel.text				= CommonNew.StrBuilder.AppendFormat(" +{0}", GapHp).ToString();
			
			NGUIManager.WidgetsSort(UpgradeHpObj, 2f, UIWidget.Pivot.Center);
			
			
			
			
			// Battle point uses the creature's Power value directly, not a sum of parts.
			int beforePower						= UserCreature.Power;
			BeforeBattlePointLabel.text			= beforePower.ToString();
			
			int resultPower						= _ExpCloneChar.Power;
			UpgradeBattlePointLabel.text		= CommonNew.StrBuilder.AppendFormat("{0}", resultPower).ToString();

			int gapPower						= resultPower - beforePower;
			UpgradeAddBattlePointLabel.text		= CommonNew.StrBuilder.AppendFormat(" +{0}", gapPower).ToString();
			
			NGUIManager.WidgetsSort(UpgradeBattlePointObj, 2f, UIWidget.Pivot.Center);
		}
		
		
		
		// Level and ticket count labels change width on every call, so they are realigned each
		// time.
		NGUIManager.WidgetsSort(CreatureLevelNowLevelObj, 3f, UIWidget.Pivot.Right);
		NGUIManager.WidgetsSort(CreatureLevelResultLevelObj, 3f, UIWidget.Pivot.Right);
		NGUIManager.WidgetsSort(TicketCountSortObj, 5f, UIWidget.Pivot.Right);
	}



	/// <summary>
	/// Pauses the base UI update until GaugeAnimationRoutine finishes, and records the starting
	/// level for the animation.
	/// </summary>
	private void requestLevelUp()
	{
		IsEnableUpdate = false;

		ExpSaveLevel = UserCreature.mLevel.NowLevel;
        Dictionary<string, string> param = new Dictionary<string, string>();
		// The request sends the creature's tag and the selected ticket count, and ResponseLevelUp
		// handles the reply.
		param.Add("creature_no", UserCreature.CharTag.ToString());
		param.Add("ticket_count", UseCreatureExpTicketCount.ToString());
		SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_levelup.php", param, ResponseLevelUp, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}
	
	/// <summary>
	/// Blocks input with Popup_Prevent. It then rewinds and disables the result tweens with full
	/// alpha, so the previews stay solid while the gauge plays.
	/// </summary>
	private void ResponseLevelUp(SimpleJSON.JSONNode data)
	{
		PopupInstance<Popup_Prevent>.Show();

		ResultExpTweenAlpha.ResetToBeginning();
		ResultAttTweenAlpha.ResetToBeginning();
		ResultDefTweenAlpha.ResetToBeginning();
		ResultHpTweenAlpha.ResetToBeginning();
		ResultBattlePointTweenAlpha.ResetToBeginning();
	
		CreatureLevelResultExpSprite.alpha 	= 1f;
		UpgradeAttLabel.alpha 				= 1f;
		UpgradeDefLabel.alpha 				= 1f;
		UpgradeHpLabel.alpha 				= 1f;
		UpgradeBattlePointLabel.alpha 		= 1f;

		ResultExpTweenAlpha.enabled 		= false;
		ResultAttTweenAlpha.enabled 		= false;
		ResultDefTweenAlpha.enabled 		= false;
		ResultHpTweenAlpha.enabled 			= false;
		ResultBattlePointTweenAlpha.enabled	= false;

		
		StartCoroutine(GaugeAnimationRoutine());
	}
	
	private IEnumerator GaugeAnimationRoutine()
	{
		for( int i = 0; i < ExpUpParticleList.Count; ++i )
		{
			ExpUpParticleList[i].Stop();
			// Places the particles in front of ParticlePanel's sorting order before any of them
			// play.
			ExpUpParticleList[i].SetSortingOrder(ParticlePanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		}

		// Hides the result gauge so only the animated current gauge is visible.
		CreatureLevelResultExpSprite.cachedGameObject.SetActive(false);



		// Decides which level plays at full speed. Normally it is the final level; at max level it
		// is the one before. E.g. going from 5 to 8: levels 5 to 7 play at one-tenth time and
		// level 8 at full time, unless 8 is the max level, in which case level 7 plays at full
		// time.
		int AddLevel = 0;
		if(UserCreature.mLevel.NowLevel == UserCreature.CharMaxLevel)	AddLevel = 1;
		
		// Visits each level from the saved level to the current one inclusive; with no level
		// gained there is one pass and no particle.
		for(int i = ExpSaveLevel; i <= UserCreature.mLevel.NowLevel; i++)
		{
			bool IsParticle = false;
			
			CreatureLevelNowLevelLabel.text = i.ToString();

			float ResultTime		= 1f;
			
			float ChangeTime		= 0f;
			
			float StartFill			= 0f;
			float NeedFill			= 0f;
			float time				= Time.realtimeSinceStartup;
			
			
			// The first level continues from the shown fill to the previewed result fill, the last
			// level fills from empty to the current experience ratio, and levels in between fill a
			// whole bar.
			if(i == ExpSaveLevel)
			{
				StartFill			= CreatureLevelNowExpSprite.fillAmount;
				NeedFill			= CreatureLevelResultExpSprite.fillAmount - StartFill;
			}
			else if(i == UserCreature.mLevel.NowLevel)
			{
				IsParticle			= true;
				
				StartFill			= 0f;
				NeedFill			= (float)UserCreature.mLevel.NowExp / (float)Creature.getMaxExp(UserCreature.mLevel.NowLevel, UserCreature.CharRarity);
			}
			else
			{
				IsParticle			= true;
				
				StartFill			= 0f;
				NeedFill			= 1f;
			}
			
			// Duration is one second scaled by how much bar is filled, so a half bar takes 0.5
			// seconds before any speed-up.
			ResultTime				*= NeedFill;
			
			if(i + AddLevel != UserCreature.mLevel.NowLevel)
			{
				ResultTime *= 0.1f;
			}



			if(IsParticle)
			{
				SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_CreatureInfo", "levelup", true);
				// Each level gained plays sound and a particle, rotating through the three
				// particles by level.
				ExpUpParticleList[i % ExpUpParticleList.Count].Stop();
				ExpUpParticleList[i % ExpUpParticleList.Count].Play();
			}




			// Uses real time, so time scale does not slow the fill. The loop runs at least one
			// frame, and Mathf.Min keeps the fill from overshooting.
			do
			{
				ChangeTime							= Time.realtimeSinceStartup - time;
				CreatureLevelNowExpSprite.fillAmount	= StartFill + NeedFill * Mathf.Min(1f, ChangeTime / ResultTime);
				yield return null;
			}
			while(ChangeTime <= ResultTime);
		}



		CreatureLevelResultExpSprite.cachedGameObject.SetActive(true);

		IsEnableUpdate = true;
		// Self-assignment re-runs the setter, so the cap, count and stat preview are rebuilt from
		// the creature's current level and experience.
		UserCreature = UserCreature;

		PopupInstance<Popup_Prevent>.Hide();

		// Re-enables the tweens that were paused in ResponseLevelUp.
		ResultExpTweenAlpha.enabled = true;
		ResultAttTweenAlpha.enabled = true;
		ResultDefTweenAlpha.enabled = true;
		ResultHpTweenAlpha.enabled = true;
		ResultBattlePointTweenAlpha.enabled = true;
	}
}
