/*
 * Drives the advent dungeon's boss altar screen from the shared AdventDungeonData: it shows either
 * the towers and gauge label or the summoned boss, and it picks the active button group through a
 * StateControlGameObject. CheckThereBoss is the central refresh. It runs on every enable and after
 * every server response, and it restarts the gauge counter each time. Spine callbacks chain the
 * boss appearance: the warning animation ends, then "summon" plays, then "summon_idle" loops with
 * the boss character shown. The click handlers send battle-ready, complete and reset requests, and
 * each response updates the data and calls CheckThereBoss again.
 */
using UnityEngine;
using System.Collections;
using Spine;
using CommonClass;
using System.Collections.Generic;

public class AdventBossAltar : MonoBehaviour, IUsePrcieValue
{

	#region Propertys
	/// <summary>
	/// Gauge value returned by getPriceValue. Awake sets it to the data's current gauge. After
	/// that, IncreaseValue counts it up one step at a time toward the gauge, or snaps it down when
	/// the gauge is lower.
	/// </summary>
	private int iAdventSummonPercent;
	/// <summary>
	/// Fetched from SpecialDungeonMgr on first access and then cached, so every later access
	/// returns that same object even if the manager would now return another.
	/// </summary>
	public AdventDungeonData mAdventDungeonData { get {
			if (_adventDungeonData == null)
			{
				_adventDungeonData = SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon();
			}
			return _adventDungeonData;
		} }
	AdventDungeonData _adventDungeonData;

	// 기본은 뺄 수 있도록 하는 format 이다.
	int ResetCost 
	{ 
		get
		{
			// Cost is the client data weight parsed as an int, multiplied by the dungeon level.
			// For example, a weight of 50 at level 3 gives 150. int.Parse throws if the stored
			// text is not an integer.
			return int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("AdventDungeonResetCostWeight"))*mAdventDungeonData.DungeonLevel;
		}
	}

	public int getPriceValue()
	{
		return iAdventSummonPercent;
	}

	#endregion

	#region Ects

	public GameObject goTowers;
	public GameObject goLbPercent;
	public SkeletonAnimation mSkAnim;
	public SkeletonAnimation mSkCharacter;
	public SkeletonAnimation bossApearWarring;

	#endregion


	private StateControlGameObject stateCtrlGo;
	void Awake()
	{
		// Awake runs before OnEnable, so this exists before the first CheckThereBoss uses it.
		stateCtrlGo = new StateControlGameObject(gameObject);
		iAdventSummonPercent = mAdventDungeonData.BossApearGauegeInt;
	}

	void OnEnable()
	{
		// Refreshing on every enable makes a reopened altar reflect data that changed while it was
		// hidden.
		CheckThereBoss();
	}

	void Start()
	{
		// Handlers are attached once here rather than in OnEnable, so re-enabling the object does
		// not stack duplicate subscriptions.
		mSkAnim.state.End += EndAnim;
		mSkAnim.state.Complete += CompleteAnim;
		mSkAnim.state.Event += EvetCallbackAnim;

		bossApearWarring.state.End += EndWarringAni;
	}

	void EndWarringAni(Spine.AnimationState state, int trackIndex)
	{

		// The warning step ends by hiding itself and starting a one-shot "summon". Its Complete
		// then calls SummonIddle_State.
		bossApearWarring.cachedGameObject.SetActive(false);
		mSkAnim.state.SetAnimation(0,"summon", false);

	}

	void  EndAnim(Spine.AnimationState state, int trackIndex)
	{
		string strAniName = state.GetAniName(trackIndex);
		switch(strAniName)
		{
		case "summon_idle" : 
			// When the looping "summon_idle" entry ends and the boss is out, only the EnterBoss
			// group is shown.
			if(mAdventDungeonData.BossData.bIsBossApear)
			{
				stateCtrlGo.EnableThisKeyOnly("EnterBoss");
			}
			break;
		}
	}

	void EvetCallbackAnim(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		string strAniName = state.GetAniName(trackIndex);
		switch(strAniName)
		{
		case "summon" :
			break;

		}
	}

	void CompleteAnim(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		string strAniName = state.GetAniName(trackIndex);
		switch(strAniName)
		{
		// "clear" falls back to a non-looping "idle". "summon" hands over to the looping idle
		// together with the boss character.
		case "clear" :
			mSkAnim.state.SetAnimation(0,"idle",false);// not use loop 
			break;
		case "summon" :
			SummonIddle_State();
			break;
		}
	}

	void SummonIddle_State()
	{
		// Loops the altar idle, shows the boss character and swaps its skeleton to BossCreature.
		mSkAnim.state.SetAnimation(0,"summon_idle", true);

		mSkCharacter.cachedGameObject.SetActive(true);
		SingleInstance<SpineManager>.Instance.ChangeCharacterSpine(mSkCharacter, mAdventDungeonData.BossCreature);
	}

	#region Summon Percent Value

	/// <summary>
	/// Kept so CheckThereBoss can stop the previous counter before starting a new one, which leaves
	/// only one counter running.
	/// </summary>
	Coroutine increaseRoutine;

	// 일반 뽑기 확률 올리는 거
	IEnumerator IncreaseValue()
	{
		while (true)
		{
			// The loop never ends. At or above the gauge, or when the gauge is 0, the value is
			// clamped to the gauge and rechecked each second. Otherwise it rises by 1 every 0.07
			// s. For example, going from 40 to a gauge of 50 takes 10 steps, about 0.7 s.
			if(iAdventSummonPercent >=  mAdventDungeonData.BossApearGauegeInt || mAdventDungeonData.BossApearGauegeInt ==  0)
			{
				iAdventSummonPercent =  mAdventDungeonData.BossApearGauegeInt;

				yield return new WaitForSeconds(1f);
			}
			else 
			{
				iAdventSummonPercent ++;
				yield return new WaitForSeconds(0.07f);
			}
		}
	}

	#endregion

	#region Ui Show Functions

	bool CheckThereBoss()
	{
		// The boss is shown at once only when it has appeared and no "summon" sequence is pending.
		// A pending "summon" plays the warning animation first.
		bool bIsOnBossAppear = mAdventDungeonData.BossData.bIsBossApear && 
			mAdventDungeonData.BossData.AnimationType != "summon";
		bool bWarringSeco = mAdventDungeonData.BossData.AnimationType == "summon";
		mSkCharacter.cachedGameObject.SetActive(bIsOnBossAppear);
		// Towers and the gauge label are visible only while no boss has appeared.
		goTowers.SetActive(!mAdventDungeonData.BossData.bIsBossApear);
		goLbPercent.SetActive(!mAdventDungeonData.BossData.bIsBossApear);
		if(bossApearWarring.state!=null)
		bossApearWarring.cachedGameObject.SetActive(bWarringSeco); 

		//예외 
		if(bWarringSeco && bossApearWarring.state != null)
		{
			// 파훼 되기 전
			if(mAdventDungeonData.BossApearGauegeInt >= 100)
			{
				// The warning's end, whichever clip played, goes through EndWarringAni into
				// "summon", so the boss shows up after the warning.
				bossApearWarring.state.SetAnimation(0, "play2", false);
			}
			// 이미 파훼된 이후 파훼 연출
			else
			{
				bossApearWarring.state.SetAnimation(0, "play1", false);
			}
		}
		else if(bIsOnBossAppear)
		{
			// A boss that was already summoned skips the warning and goes straight to the looping
			// idle with its skeleton set.
			mSkAnim.state.SetAnimation(0, "summon_idle", true);
			SingleInstance<SpineManager>.Instance.ChangeCharacterSpine(mSkCharacter, mAdventDungeonData.BossCreature);
		}

		// AnimationType is cleared so the warning plays only once. Later refreshes see null and
		// take the direct bIsOnBossAppear path.
		mAdventDungeonData.BossData.AnimationType = null;

		if(increaseRoutine != null) StopCoroutine(increaseRoutine);
		increaseRoutine = StartCoroutine(IncreaseValue());

		// 보스 지역 아직 나오지 않음
		if(false == mAdventDungeonData.BossData.bIsBossApear)
		{
			// With no boss yet, only the "Nothing" group is active, then "Towers" is switched back
			// on and the altar loops idle.
			stateCtrlGo.EnableThisKeyOnly("Nothing");
			stateCtrlGo.EnDisableThisKey("Towers", true);

			mSkAnim.state.SetAnimation(0, "idle", true);
			return mAdventDungeonData.BossData.bIsBossApear;
		}

		// True when the boss's remaining HP is 0 or below.
		bool bUserDead = mAdventDungeonData.BossData.BossRemainHp <= 0;

		// The character is reset to the normal shader and speed first, so one that was grayed and
		// frozen by an earlier refresh recovers when the state changes.
		mSkCharacter.SetNextShaderIndex(SkeletonRenderer.SpineCurrentIndex.Normal);
		mSkCharacter.timeScaleRate = 1f;

		if(bUserDead)
		{
			// Defeated boss: the reward group is shown and the character is grayed with its time
			// scale at 0, which freezes it.
			stateCtrlGo.EnableThisKeyOnly("ReciveReward");
			mSkCharacter.SetNextShaderIndex(SkeletonRenderer.SpineCurrentIndex.Gray);
			mSkCharacter.timeScaleRate = 0f;
		}
		else if(mAdventDungeonData.BossData.bIsEnd && mAdventDungeonData.BossData.BossRemainHp > 0)
		{
			// The battle ended with HP left, so the failure reward group is shown. An ended battle
			// always lands in this branch or the one above.
			stateCtrlGo.EnableThisKeyOnly("ReciveReward_Fail");
		}
		else if(false == mAdventDungeonData.BossData.bIsEnd)
		{
			stateCtrlGo.EnableThisKeyOnly("EnterBoss");
		}

		return mAdventDungeonData.BossData.bIsBossApear;
	}


	#endregion

	#region Api Request OnClick Funcions
	public void OnClickBossEnter()
	{
		// 보스 전투 준비 요청 - 보스의 hp정보, 참여 가능 횟수 정보 갱신용

		// 요청 데이터
		Dictionary<string, string> dicParamData = new Dictionary<string, string>();
		// Sends the boss id to the battle-ready endpoint, and ResponeEnterBossReady handles the
		// reply.
		dicParamData.Add("boss_id", mAdventDungeonData.BossData.BossID.ToString());

		// 서버 요청 - 어드벤쳐 던전 넣기
		SingleInstance<NetworkManager>.Instance.requestApi("game_special_dungeon/advent_dungeon_boss_battle_ready.php", dicParamData, ResponeEnterBossReady, 
		                                                   Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);

	}

	// 보스 전투 준비 응답
	void ResponeEnterBossReady(SimpleJSON.JSONNode data)
	{
		// Api 에러 처리
		if(null != data["error"])
		{
			// Known error codes show a localized message, and unknown codes show nothing. In both
			// cases the boss info from the response is applied and the screen refreshed, so the
			// buttons match the server state.
			string error_code = data["error"].Value;
			switch(error_code)
			{
			case "INVALID_DUNGEON": // 사냥시간이 아니어서 배치실패
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MSG_ERROR_DAYDUNGEONOUT"), null);
				break;
			case "BOSS_END": // 보스 아지트 클리어
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MSG_ERROR_BOSS_END"), null);
				break;
			case "NO_REST_JOIN_BOSS": // 보스 전투 참여 횟수가 없음
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MSG_ERROR_NO_REST_JOIN_BOSS"), null);
				break;
			case "NO_REMAIN_HP": // 잔량 HP가 없을 때
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MSG_ERROR_NO_REMAIN_HP"), null);
				break;
			}

			// 보스 재참여 가능여부 및 Hp 정보 갱신해서 실제 재참여가 가능한 시점에는 참여하기 클릭시 호출 되지 말아야 한다.

			mAdventDungeonData.UpdateBossInfo(data["advent_dungeon"]["user_boss_info"]);
			CheckThereBoss();

			return;
		}

		// 팝업 로드
		PopupInstance<Popup_AdventBossEnter>.Show();
	}

	// 보스 보상 받기
	public void OnClickReciveBossReward()
	{
		// 요청 데이터
		Dictionary<string, string> dicParamData = new Dictionary<string, string>();
		dicParamData.Add("boss_id", mAdventDungeonData.BossData.BossID.ToString());
		// Both reward buttons call the same complete endpoint. Only the callback differs, and it
		// decides whether the result popup is shown as a win or a loss.
		SingleInstance<NetworkManager>.Instance.requestApi("game_special_dungeon/advent_dungeon_boss_complete.php", dicParamData, ResponeBossReward, 
		                                                   Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}

	public void OnClickReciveBossReward_Fail()
	{
		Dictionary<string, string> dicParamData = new Dictionary<string, string>();
		dicParamData.Add("boss_id", mAdventDungeonData.BossData.BossID.ToString());
		SingleInstance<NetworkManager>.Instance.requestApi("game_special_dungeon/advent_dungeon_boss_complete.php", dicParamData, ResponeBossReward_Fail,
		                                                   Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}

	// 보상 수신
	void ResponeBossReward(SimpleJSON.JSONNode obj)
	{
		RsBossReward(obj, true);

		// Runs after RsBossReward, whose CheckThereBoss has already rebuilt the button groups.
		stateCtrlGo.OffToOn("Towers");
	}

	// 보상 수신 실패
	void ResponeBossReward_Fail(SimpleJSON.JSONNode obj)
	{
		RsBossReward(obj, false);

		stateCtrlGo.OffToOn("Towers");
	}

	// 보스 파밍 결과 수신.
	void RsBossReward(SimpleJSON.JSONNode obj, bool bWin)
	{
		SimpleJSON.JSONNode adventDungeonDic = obj["advent_dungeon"];
		// Without an advent_dungeon node, neither the popup nor the refresh happens.
		if(null == adventDungeonDic)
			return;

		PopupInstance<Popup_AdventBossResult>.Show().SetPopup(adventDungeonDic, bWin, false);

		CheckThereBoss();
	}

	#endregion

	#region Feature Options

	public void OnReset()
	{
		Popup_Message popupMessage = null;

		bool bCanReSet = false;

		// At level 1, a reset is allowed only if some tower attribute is cleared at step 1, 2 or
		// 3. Any higher level can always reset.
		if(mAdventDungeonData.DungeonLevel == 1)
		{
			for(int j = 1 ; j < 4 ; j ++ )
			{
				foreach (AdventTower.E_Tower_Atribute step in System.Enum.GetValues(typeof(AdventTower.E_Tower_Atribute)))
				{
					if(mAdventDungeonData.IsCleared(step,j))
					{
						bCanReSet = true;
						// This break leaves only the inner foreach. The outer loop keeps running,
						// but the flag stays true.
						break;
					}
				}
			}
		}
		else
		{
			bCanReSet = true;
		}

		if(!bCanReSet)
		{

			popupMessage = PopupInstance<Popup_Message>.Show();
			popupMessage.setMessage(SingleInstance<StringManager>.Instance.getString("Msg_Can_Not_Advent_LevelReset"), null);
			return;
		}


		// The popup shows ResetCost, and only its confirmation calls CallbackResetLevel, which
		// sends the request.
		PopupInstance<Popup_ResetAdventLv>.Show().SetPopup(CallbackResetLevel, ResetCost);

	}

	void CallbackResetLevel()
	{
		// 어드벤쳐 던전 초기화 요청
		Dictionary<string, string> dicParamData = new Dictionary<string, string>();

		dicParamData.Add("dungeon_id", mAdventDungeonData.DungeonId.ToString());
		SingleInstance<NetworkManager>.Instance.requestApi("game_special_dungeon/advent_dungeon_reset.php", dicParamData, ResponeReset, 
		                                                   Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}

	void  ResponeReset(SimpleJSON.JSONNode obj)
	{

		// A "NO_STAGE_RECORD" error counts as success and continues to the update. Any other error
		// only shows the failure message.
		if(obj["error"] != null && obj["error"].Value != "NO_STAGE_RECORD")
		{
			Popup_Message popupMessage = PopupInstance<Popup_Message>.Show();
			popupMessage.setMessage(SingleInstance<StringManager>.Instance.getString("Msg_Can_Not_Advent_LevelReset"),
			                        null);
			return;
		}

		// The data is updated before the refresh so that CheckThereBoss and the gauge counter see
		// the reset state.
		mAdventDungeonData.UpdateUserBattleInfo(obj["advent_dungeon"]);


		CheckThereBoss();
		Popup_Message popupReset = PopupInstance<Popup_Message>.Show();
		popupReset.setMessage(SingleInstance<StringManager>.Instance.getString("Msg_Reseted_AdventDungeon"),
		                          null);



	}

	#endregion

}
