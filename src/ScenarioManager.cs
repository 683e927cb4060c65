/*
 * Loads scenario scripts from the INFO_SCENARIO table into dictionaries keyed by scenario number
 * and step number. At runtime it decides whether the player's current step may play, based on the
 * focused scene, player level, tutorial progress, battle result, stage and a slash-separated
 * condition. CheckScenario resolves a position through CheckExecuteKeyScenario, may send a server
 * update first, and then goes through CheckExecute and CheckScenarioInfo to start playback.
 * Playback gives a per-step character event the first chance to run, then shows the dialogue popup
 * and ends in FinishStepScenario. FinishStepScenario copies the position into lastExecuteScenario,
 * advances executeScenario, and runs either the stored exit callback or the step's focus or
 * tutorial follow-up. Both positions are shared with CheckNetworkScenarioData, which may add
 * scenario_no to outgoing requests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using SimpleJSON;
using UnityEngine.UI;
/// <summary>
/// ScenarioDic and executeScenario are created in initDatas, so every lookup and check below
/// depends on initDatas having run first.
/// </summary>
public class ScenarioManager : MonoSingleInstance<ScenarioManager> {
    public ScenarioCharacterEvent scenarioCharacterEvent;

    /// <summary>
    /// Coroutines parked between CheckScenarioCharacterEvent and CheckScenarioRator. Each is
    /// started at most once and cleared when started, and the play coroutine takes precedence over
    /// the next one.
    /// </summary>
    IEnumerator scenarioPlayRator = null;
    IEnumerator scenarioNextRator = null;

    /// <summary>
    /// Set from the check result when a step starts. FinishStepScenario invokes it once and clears
    /// it, and while it is set the normal follow-up and ContinueScenarioInfo are skipped.
    /// </summary>
    Action ExitCallback = null;

    // 시나리오 입력받은 정보
    Dictionary<int, ScenarioInfo> ScenarioDic = null;

    // 체크해서 입력받은 시나리오 정보
    public ScenarioMaker lastExecuteMaker = null;
    /// <summary>
    /// Position being checked or played. scenarioNo 0 with scenarioStepNo 0 means it has not yet
    /// been seeded from the account; CheckExecute does the seeding.
    /// </summary>
    public ExecuteScenarioInfo executeScenario;
    /// <summary>
    /// Snapshot of the most recently finished step, taken in UpdateLastExecuteInfo. Its stepInfo is
    /// nulled once its save data has been attached to a network request.
    /// </summary>
    public ExecuteScenarioInfo lastExecuteScenario;

    bool isFirstScenario = false;

    /// <summary>
    /// Filled by ScenarioStepFinish with the GameObjects resolved from a step's focus_target
    /// entries.
    /// </summary>
    private List<GameObject> FocusObj = null;

	private GameObject preventPopupObj = null;

	/// <summary>
	/// Set only from a step's isContinueInfo text. Empty text leaves it unchanged, so a value
	/// carries over across steps until another step sets it.
	/// </summary>
	private bool isContinueStatus = false;

	/// <summary>
	/// True while a step plays or while the carried-over continue flag is set. CheckScenario uses
	/// it to refuse check-only calls.
	/// </summary>
	public bool isRunningStatus {
		get {
			bool isRun = false;
			if( executeScenario.isRunning || isContinueStatus ) {
				isRun = true;
			}
			return isRun;
		}
	}

	void OnDestroy() { }
    /// <summary>
    /// Builds the scenario table from every INFO_SCENARIO row. Each row's scenario_condition is a
    /// JSON array of step objects, and each absent key gets a default: type "talk", empty strings,
    /// false or zero. A duplicate scenario_no, or a duplicate step number within one scenario,
    /// makes Dictionary.Add throw. Steps without a step key all get number 0, so a second such step
    /// in the same scenario also throws.
    /// </summary>
    public void initDatas() {
        isFirstScenario = true;
        ScenarioDic = new Dictionary<int, ScenarioInfo>();
        executeScenario = new ExecuteScenarioInfo();

		DataTable dataTable = SingleInstance<DBManager>.Instance.ExecuteQuery(CommonNew.StrBuilder.AppendFormat("select * from INFO_SCENARIO").ToString());
		// A null or empty result leaves ScenarioDic empty. Every later lookup then returns null
		// and no scenario can play.
		if (dataTable != null && dataTable.Rows.Count > 0) {

			for (int i = 0; i < dataTable.Rows.Count; i++) {
				DataRow dataInfo = dataTable.Rows[i];

                ScenarioInfo writeScenarioInfo = new ScenarioInfo();
                // These unboxing casts require the columns to hold Int32 and String values. Any
                // other stored type throws InvalidCastException.
                writeScenarioInfo.no = (System.Int32)dataInfo["scenario_no"];
                writeScenarioInfo.level = (System.Int32)dataInfo["scenario_level"];

                writeScenarioInfo.stepDic = new Dictionary<int, ScenarioStepInfo>();

                JSONNode stepInfo = JSON.Parse((System.String)dataInfo["scenario_condition"]);
                for ( int j = 0; j < stepInfo.AsArray.Count; j++) {
                    ScenarioStepInfo writeStepInfo = new ScenarioStepInfo();
                    JSONNode scenarioStepInfo = stepInfo[j];
                    if (scenarioStepInfo["step"] != null) {
                        writeStepInfo.stepNo = scenarioStepInfo["step"].AsInt;
                    }
                    else
                    {
                        writeStepInfo.stepNo = 0;
					}
                    if (scenarioStepInfo["scene"] != null) {
                        writeStepInfo.scene = scenarioStepInfo["scene"];
                    }
                    else
                    {
                        writeStepInfo.scene = "";
                    }
					// This key has no else branch, so IsExitPopup keeps the ScenarioStepInfo
					// default when the key is absent. Only the value 1 sets it true.
					if( scenarioStepInfo["exit_popup"] != null ) {
						writeStepInfo.IsExitPopup = scenarioStepInfo["exit_popup"].AsInt == 1 ? true : false;
					}
                    if (scenarioStepInfo["type"] != null)
                    {
                        writeStepInfo.type = scenarioStepInfo["type"];
                    }
                    else
                    {
                        // The "talk" default matters because CheckAbleScenario maps battle
                        // triggers to exit callbacks only for talk steps.
                        writeStepInfo.type = "talk";
                    }

					if( scenarioStepInfo["condition"] != null ) {
						writeStepInfo.condition = scenarioStepInfo["condition"];
					}
					else {
						writeStepInfo.condition = "";
					}

					if( scenarioStepInfo["stage"] != null ) {
						writeStepInfo.stage = scenarioStepInfo["stage"];
					}
					else {
						writeStepInfo.stage = "";
					}
					
					// Each entry is an array of key, optional index and optional enable flag.
					// Index defaults to 0 and the flag to true, so ["a", 2] gives key a, index 2,
					// enabled. With IsManager true, getForcusTargetObj skips entries whose flag is
					// false.
					if( scenarioStepInfo["focus_target"] != null ) { 
						JSONNode fcObject = scenarioStepInfo["focus_target"];
						for (int k = 0; k < fcObject.Count; k++) {
							string strKey = fcObject[k][0].Value;
							int index = 0;
							bool IsEnableSMObj = true;
							if (fcObject[k].Count > 1) {
								index = fcObject[k][1].AsInt;
							}
							if( fcObject[k].Count > 2 ) { 
								IsEnableSMObj = fcObject[k][2].AsBool;
							}
							ScenarioFocusInfo info = new ScenarioFocusInfo(strKey, index, IsEnableSMObj);
							writeStepInfo.focus_target.Add(info);
						}
					}
					// Same layout as focus_target. These entries are highlighted in place through
					// ScenarioTargetObj.Focus instead of being passed to the focus popup.
					if( scenarioStepInfo["focus_view"] != null ) {
						JSONNode fcObject = scenarioStepInfo["focus_view"];
						for (int k = 0; k < fcObject.Count; k++) {
							string strKey = fcObject[k][0].Value;
							int index = 0;
							bool IsEnableSMObj = true;
							if (fcObject[k].Count > 1) {
								index = fcObject[k][1].AsInt;
							}
							if (fcObject[k].Count > 2) {
								IsEnableSMObj = fcObject[k][2].AsBool;
							}
							ScenarioFocusInfo info = new ScenarioFocusInfo(strKey, index, IsEnableSMObj);
							writeStepInfo.focus_view.Add(info);
						}
					}
					
					// A true network flag makes CheckScenario send scenario_update.php before the
					// step plays. CheckScenarioInfo clears the flag once the step starts.
					if( scenarioStepInfo["network"] != null) {
						writeStepInfo.network = scenarioStepInfo["network"].AsBool;
					}
					else {
						writeStepInfo.network = false;
					}
					
					if (scenarioStepInfo["talk"] != null) {
                        writeStepInfo.talk = scenarioStepInfo["talk"];
                    }
                    else
                    {
                        writeStepInfo.talk = "";
                    }

					if (scenarioStepInfo["talk_delay"] != null) {
                        writeStepInfo.talk_delay = scenarioStepInfo["talk_delay"].AsFloat;
                    }
                    else
                    {
                        writeStepInfo.talk_delay = 0.0f;
                    }

					// Stored as the text "x,y" built from the first two array items, so [3,5]
					// becomes "3,5". Later code only tests whether it is empty, together with
					// server_data, to decide whether scenario_no is added to outgoing requests.
					if (scenarioStepInfo["save_point"] != null) {
						writeStepInfo.save_point = CommonNew.StrBuilder.AppendFormat( "{0},{1}", scenarioStepInfo["save_point"][0].AsInt, scenarioStepInfo["save_point"][1].AsInt).ToString();
					}
					else {
						writeStepInfo.save_point = "";
					}

					if( scenarioStepInfo["remove_save_point"] != null ) {
						writeStepInfo.remove_save_point = scenarioStepInfo["remove_save_point"].AsBool;
					}
					else {
						writeStepInfo.remove_save_point = false;
					}
					
					if( scenarioStepInfo["server_data"] != null ) {
						writeStepInfo.server_data = scenarioStepInfo["server_data"].AsBool;
					
					}
					else {
						writeStepInfo.server_data = false;
					}

					// stage_info uses the form "big:sub", while stage uses "big-sub". Both are
					// compared with BattleStageManager's BigStageNo and SubStageNo.
					if( scenarioStepInfo["stage_info"] != null ) {
						writeStepInfo.stage_info = scenarioStepInfo["stage_info"];
					}
					else {
						writeStepInfo.stage_info = "";
					}

					if (scenarioStepInfo["execute_key"] != null) {
						writeStepInfo.execute_key = scenarioStepInfo["execute_key"];
					}
					else {
						writeStepInfo.execute_key = "";
					}

					// Tutorial key that ScenarioStepFinish starts after a step that has no focus
					// entries.
					if( scenarioStepInfo["execute_tutorial"] != null ) {
						writeStepInfo.execute_tutorial = scenarioStepInfo["execute_tutorial"];
					
					}
					else {
						writeStepInfo.execute_tutorial = "";
					}

					// Tutorial key that gates the step in CheckAbleScenario.
					if( scenarioStepInfo["tutorial_limit"] != null ) {
						writeStepInfo.tutorial_limit = scenarioStepInfo["tutorial_limit"];
					
					}
					else {
						writeStepInfo.tutorial_limit = "";
					}

					// 1 requires a won battle, 2 a lost one and 0 means no requirement. The value
					// is checked only in PlayGameScene.
					if( scenarioStepInfo["execute_battle_result"] != null ) {
						writeStepInfo.execute_battle_result = scenarioStepInfo["execute_battle_result"].AsInt;
					}
					else {
						writeStepInfo.execute_battle_result = 0;
					}

					// Kept as raw text and later given to bool.Parse, so any value other than a
					// true or false string throws when the step starts.
					if( scenarioStepInfo["isContinueInfo"] != null ) {
						writeStepInfo.isContinueInfo = scenarioStepInfo["isContinueInfo"].Value;
					}
					else {
						writeStepInfo.isContinueInfo = "";
					}

					// When true, the dialogue popup's pass button is hidden for this step.
					if( scenarioStepInfo["prevent_pass"] != null ) {
						writeStepInfo.preventPass = scenarioStepInfo["prevent_pass"].AsBool;
					}
					else {
						writeStepInfo.preventPass = false;
					}

					// IncreaseStep treats stepDic.Count as the last step number. Steps are
					// therefore expected to be numbered 1 to Count without gaps.
					writeScenarioInfo.stepDic.Add(writeStepInfo.stepNo, writeStepInfo);
                }

                ScenarioDic.Add(writeScenarioInfo.no, writeScenarioInfo);
            }
        }
    }

    /// <summary>
    /// Returns null for an unknown scenario number instead of throwing.
    /// </summary>
    ScenarioInfo GetScenarioInfo(int scenarioNo ) {
        ScenarioInfo returnInfo = null;
        ScenarioDic.TryGetValue(scenarioNo, out returnInfo);
        return returnInfo;
    }

    /// <summary>
    /// Returns null when either the scenario or the step is absent, so callers must null-check the
    /// result.
    /// </summary>
    ScenarioStepInfo GetScenarioStepInfo(int scenarioNo, int stepNo ) {
        ScenarioInfo scenarioInfo = GetScenarioInfo(scenarioNo);
        if (scenarioInfo != null) {
            ScenarioStepInfo returnStepInfo = null;
            if (scenarioInfo.stepDic.TryGetValue(stepNo, out returnStepInfo)) {
                return returnStepInfo;
            }
            else {
                return null;
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Case-insensitive comparison with the focused scene name, so "playgamescene" matches
    /// "PlayGameScene".
    /// </summary>
    bool IsEqualSceneName( string checkName) { 
        string sceneName = Scene.FocusSceneName;
        if( sceneName.ToLower().CompareTo( checkName.ToLower()) == 0) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Decides whether a battle stage request should carry the account's scenario_no. The account's
    /// current step qualifies when it has a save_point or server_data. The last finished step
    /// qualifies only through server_data. In both cases, a step that names a stage must match the
    /// current big and sub stage.
    /// </summary>
    bool CheckNextBattleStageScenario() {

        int playerLevel = MonoSingleInstance<AccountManager>.Instance.Player.Level.Value;
        ScenarioInfo scenarioInfo = GetScenarioInfo(MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo);
        // A player level below the scenario's level, or an unknown scenario, ends the check at
        // once with false.
        if( scenarioInfo != null && playerLevel >= scenarioInfo.level ) {

        }
        else {
            return false;
        }

        bool IsSavePointScenario = false;
        bool IsExecuteBackScenario = false;
        ScenarioStepInfo checkStepInfo = GetScenarioStepInfo( MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo, MonoSingleInstance<AccountManager>.Instance.Player.ScenarioStep);
        if (checkStepInfo != null) {
            bool IsOnNullSavePoint = string.IsNullOrEmpty( checkStepInfo.save_point);
            if( string.IsNullOrEmpty( checkStepInfo.stage) == false) {
                // stage has the form "big-sub", so "2-5" matches BigStageNo 2 and SubStageNo 5.
                // int.Parse throws if either part is not a number.
                string[] split = checkStepInfo.stage.Split('-');
                if(int.Parse( split[0])== SingleInstance<BattleStageManager>.Instance.BigStageNo && int.Parse( split[1]) == SingleInstance<BattleStageManager>.Instance.SubStageNo ) {
                    IsSavePointScenario = true;
                }
                // A matching stage counts only when the step also carries a save point or server
                // data.
                if( IsSavePointScenario && checkStepInfo != null ) {
                    if (IsOnNullSavePoint == false || checkStepInfo.server_data == true) {
                        IsSavePointScenario = true;
                    }
                    else {
                        IsSavePointScenario = false;
                    }
                }
            }
            else {
                // With no stage named, the save data alone decides.
                if (checkStepInfo != null) {
                    if( IsOnNullSavePoint == false || checkStepInfo.server_data == true ) {
                        IsSavePointScenario = true;
                    }
                }
            }
        }

        // The last finished step is judged on server_data, with the same stage match when it names
        // a stage.
        ScenarioStepInfo backStepInfo = GetScenarioStepInfo(MonoSingleInstance<ScenarioManager>.Instance.lastExecuteScenario.scenarioNo, MonoSingleInstance<ScenarioManager>.Instance.lastExecuteScenario.scenarioStepNo);
        if (backStepInfo != null)
        {
            bool IsOnNullSavePoint = string.IsNullOrEmpty(backStepInfo.save_point);
            if (string.IsNullOrEmpty(backStepInfo.stage) == false)
            {
                string[] split = backStepInfo.stage.Split('-');
                if (int.Parse(split[0]) == SingleInstance<BattleStageManager>.Instance.BigStageNo && int.Parse(split[1]) == SingleInstance<BattleStageManager>.Instance.SubStageNo)
                {
                    IsExecuteBackScenario = true;
                }
                if (IsExecuteBackScenario && backStepInfo != null && backStepInfo.server_data == true )
                {
                    IsExecuteBackScenario = true;
                }
                else {
                    IsExecuteBackScenario = false;
                }
            }
            else
            {
                if (backStepInfo != null && backStepInfo.server_data == true )
                {
                    IsExecuteBackScenario = true;
                }
            }
        }

        if (IsSavePointScenario || IsExecuteBackScenario)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Receives each API path and its outgoing form data, and may set scenario_no so the server
    /// gets the scenario position. Removing the key first keeps Dictionary.Add from throwing on a
    /// duplicate.
    /// </summary>
    public void CheckNetworkScenarioData( string strApi, ref Dictionary<string, string> datas) {
        switch (strApi) {
            // Scenario update and user status requests leave the data untouched.
            case "game_scenario/scenario_update.php":
            case "game_user/user_status.php":
                break;
            // Battle stage requests send the account's scenario number when
            // CheckNextBattleStageScenario agrees. Clearing lastExecuteScenario.stepInfo stops the
            // default branch from sending it again.
            case "game_battle/battle_stage.php":
                if( MonoSingleInstance<ScenarioManager>.Instance.CheckNextBattleStageScenario() ) {
                    if (datas.ContainsKey("scenario_no")) {
                        datas.Remove("scenario_no");
                    }
                    Debug.Log("AccountManager.Instance.Player.ScenarioNo = " + MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo);
                    datas.Add("scenario_no", MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo.ToString());
                    lastExecuteScenario.stepInfo = null;
                }
                break;
            // Every other request sends the last finished scenario number once. This happens only
            // if both a current and a last step are loaded and the last step had a save point or
            // server data.
            default:
                if( lastExecuteScenario.stepInfo != null && executeScenario.stepInfo != null) {
                    if( string.IsNullOrEmpty( lastExecuteScenario.stepInfo.save_point) == false || lastExecuteScenario.stepInfo.server_data == true) {
                        if( datas.ContainsKey("scenario_no")) {
                            datas.Remove("scenario_no");
                        }
                        datas.Add("scenario_no", lastExecuteScenario.scenarioNo.ToString());
                        lastExecuteScenario.stepInfo = null;

                    }
                }
                break;
        }
    }

    /// <summary>
    /// Result of CheckAbleScenario: whether the step may play, and which callback
    /// FinishStepScenario should run after it.
    /// </summary>
    struct CheckAbleScenarioValue{
        public bool isAble;
        public Action callBack;
    }

    /// <summary>
    /// Checks one step against the current scene and game state without starting it. The callback
    /// starts as eventCallBack and is replaced only for talk steps in PlayGameScene. Unless
    /// isOnlyCheck is set, it also clears executeScenario.stepInfo, even when the result is false.
    /// </summary>
    CheckAbleScenarioValue CheckAbleScenario(string strCondition, int scenarioNo, int stepNo, bool isRunningCheck, Action eventCallBack = null, bool isOnlyCheck = false) {
        CheckAbleScenarioValue returnInfo = new CheckAbleScenarioValue();
        returnInfo.callBack = eventCallBack;
        returnInfo.isAble = false;

        bool isAbleStep = false;
        string currentScene = Scene.FocusSceneName;

        // No step can play while the focused scene is IntroScene.
        if (currentScene.CompareTo("IntroScene") == 0) {
            return returnInfo;
        }

        // With isRunningCheck set, a step already running blocks any new one.
        if (isRunningCheck && executeScenario.isRunning) {
            return returnInfo; 
        }

        int checkScenaroNo = scenarioNo;
        int checkScenarioStepNo = stepNo;
                
        if (isOnlyCheck == false) {
            executeScenario.stepInfo = null;
        }

        int playerLevel = MonoSingleInstance<AccountManager>.Instance.Player.Level.Value;
        ScenarioInfo scenarioInfo = GetScenarioInfo(checkScenaroNo);
        if (scenarioInfo == null || playerLevel < scenarioInfo.level) {
            return returnInfo;
        }

       
        ScenarioStepInfo scenarioStepInfo = GetScenarioStepInfo(checkScenaroNo, checkScenarioStepNo);

        // A step with tutorial_limit waits until the account's tutorial data contains that
        // tutorial's number. A tutorial key unknown to ClientDataManager does not block the step.
        if (scenarioStepInfo != null && string.IsNullOrEmpty(scenarioStepInfo.tutorial_limit) == false) {
            TutorialManager.TutorialInfoData tutorialData = null;
            SingleInstance<ClientDataManager>.Instance.getTutorialDicData().TryGetValue( scenarioStepInfo.tutorial_limit, out tutorialData);
            if( tutorialData != null && !MonoSingleInstance<AccountManager>.Instance.Player.TutorialData.ContainsKey( tutorialData.No.ToString())) {
                return returnInfo;
            }
        }

		if( scenarioStepInfo != null ) {
			// For example, execute_battle_result 2 after a won battle returns false here. Outside
			// PlayGameScene the value is ignored.
			if( scenarioStepInfo.execute_battle_result != 0 && currentScene.CompareTo("PlayGameScene") == 0 ) {
				if( ( SingleInstance<BattleDataManager>.Instance.IsBattleWin && scenarioStepInfo.execute_battle_result == 1 ) ||
					( SingleInstance<BattleDataManager>.Instance.IsBattleWin == false && scenarioStepInfo.execute_battle_result == 2 ) ) {
									
				}
				else {
					return returnInfo;
				}
				
			}


			// The caller's condition and the step's condition are split on '/' and compared part
			// by part below.
			string[] currentCondition = strCondition.Split('/');
			string[] targetCondition = scenarioStepInfo.condition.Split('/');

			// scene may list several names separated by commas, and any case-insensitive match
			// enables the step. For example, "LobbyScene,ShopScene" matches either scene.
			string[] scenarioScenes = scenarioStepInfo.scene.ToLower().Split(',');
			for( int i = 0; i < scenarioScenes.Length; i++ ) {
				if( currentScene.ToLower().CompareTo( scenarioScenes[i] ) == 0 ) {
					isAbleStep = true;
					break;
				}
			}

			// In PlayGameScene, a step condition containing a slash overrides the scene match. The
			// stage must match and the condition test must pass.
			if( currentScene.CompareTo("PlayGameScene") == 0  && targetCondition.Length > 1 ) {
				isAbleStep = false;
				bool ableStage = true;
				if (string.IsNullOrEmpty(scenarioStepInfo.stage) == false) {
					string[] split = scenarioStepInfo.stage.Split('-');
					if (int.Parse(split[0]) != SingleInstance<BattleStageManager>.Instance.BigStageNo || int.Parse(split[1]) != SingleInstance<BattleStageManager>.Instance.SubStageNo) {
						ableStage = false;
					}
				}

				if( ableStage ) { 
					// The condition passes when the step's second part is "always" and its third
					// part is 0. Otherwise the first parts must be equal, the second parts equal
					// or the step's "always", and the third parts equal or the step's 0. So
					// "x/always/0" passes for any caller, while "x/battle_start/0" needs the
					// caller parts "x" and "battle_start".
					if (( targetCondition[1].CompareTo("always") == 0 && int.Parse(targetCondition[2]) == 0 ) ||
							currentCondition[0].CompareTo(targetCondition[0]) == 0 && (currentCondition[1].CompareTo(targetCondition[1]) == 0 || targetCondition[1].CompareTo("always") == 0) && (currentCondition[2].CompareTo(targetCondition[2]) == 0 || int.Parse(targetCondition[2]) == 0)) {
						isAbleStep = true;
					}
				}

				// stage_info, for example "1:3", must also equal BigStageNo 1 and SubStageNo 3.
				if (isAbleStep && scenarioStepInfo.stage_info.Length > 0) {
					string[] split = scenarioStepInfo.stage_info.Split(':');
					if (isAbleStep && int.Parse(split[0]) != SingleInstance<BattleStageManager>.Instance.BigStageNo) {
						isAbleStep = false;
					}
					if (isAbleStep && int.Parse(split[1]) != SingleInstance<BattleStageManager>.Instance.SubStageNo) {
						isAbleStep = false;
					}
				}
				// For talk steps, the trigger in the condition chooses which scene-control method
				// runs after the talk. "always" drops any caller callback, and an unknown trigger
				// keeps it.
				if (isAbleStep && scenarioStepInfo.type.CompareTo("talk") == 0) {
					switch( targetCondition[1] ) {
						case "scene_start":
							 returnInfo.callBack = SingleInstance<BattleDataManager>.Instance.getSceneControl().SceneStartFunc;
						break;
						case "battle_start":
							returnInfo.callBack = SingleInstance<BattleDataManager>.Instance.getSceneControl().StageStartTitleEffect;
						break;
						case "battle_next":
							returnInfo.callBack = SingleInstance<BattleDataManager>.Instance.getSceneControl().BattleStart;
						break;
						case "battle_finish":
							returnInfo.callBack = SingleInstance<BattleDataManager>.Instance.getSceneControl().SetWaveMonsterDeadFinish;
						break;
						case "always":
							returnInfo.callBack  = null;
						break;
						default:
						break;
					}
				}
			}
        }

        returnInfo.isAble = isAbleStep;
        return returnInfo;
    }

    /// <summary>
    /// Runs CheckAbleScenario on executeScenario's position. On success, unless only checking, it
    /// loads the step, applies its continue flag, marks it running, stores the exit callback and
    /// starts playback. On failure it re-highlights the last finished step's focus_view targets one
    /// frame later.
    /// </summary>
    public bool CheckScenarioInfo(string strCondition, Action eventCallBack = null, bool isOnlyCheck = false, bool isRunningCheck = true ) {
        CheckAbleScenarioValue returnInfo = CheckAbleScenario(strCondition, executeScenario.scenarioNo, executeScenario.scenarioStepNo, isRunningCheck, eventCallBack, isOnlyCheck);
        if (returnInfo.isAble) {
            if (isOnlyCheck == false) {
                LogDatas("START_SCENARIO", executeScenario.scenarioNo, executeScenario.scenarioStepNo);

                executeScenario.stepInfo = GetScenarioStepInfo(executeScenario.scenarioNo, executeScenario.scenarioStepNo);

                // The flag is cleared on the step object held in ScenarioDic, so a later
                // CheckScenario at this step skips the server request.
                if (executeScenario.stepInfo.network == true) {
                    executeScenario.stepInfo.network = false;
                }
                

                CheckIsContinueStatus( executeScenario.stepInfo.isContinueInfo);
                executeScenario.isRunning = true;
                ExitCallback = returnInfo.callBack;
                ReadyPlayScenarioStep(executeScenario, executeScenario.stepInfo.talk_delay);
            }
        }
        else {
            if (lastExecuteScenario.stepInfo != null && lastExecuteScenario.stepInfo.focus_view.Count > 0) {
                IEnumerator focusRator = FocusViewRator( lastExecuteScenario.stepInfo.focus_view);
                StaticCoroutine.Instance.startStaticCoroutine(focusRator);
            }
        }

        return returnInfo.isAble;
    }

    /// <summary>
    /// Waits one frame before resolving targets. Only targets active in the hierarchy are focused.
    /// </summary>
    IEnumerator FocusViewRator( List<ScenarioFocusInfo> focus_view) {

        yield return null;

		if (focus_view.Count > 0) {
			List<ScenarioTargetObj> views = getViewTargetObj(focus_view);
			for (int i = 0; i < views.Count; i++) {
                if( views[i].cachedGameObject.activeInHierarchy && views[i].cachedGameObject.activeSelf ) { 
				    views[i].Focus( true);
                }
			}
		}
    }

	/// <summary>
	/// Shows Popup_Prevent before playback, and FinishStepScenario hides it. Scenario 0 step 11
	/// first runs an eye effect, whose completion plays the step with no talk delay. Every other
	/// step plays with its talk_delay.
	/// </summary>
	void ReadyPlayScenarioStep(ExecuteScenarioInfo executeInfo, float talkDelay) {
        PopupInstance<Popup_Prevent>.Show();

        if( executeScenario.scenarioNo == 0 && executeScenario.scenarioStepNo == 11) {
            EyeEffect.ShowEffect(EyeEffect.EyeEffectKind.EndEffect, PlayScenarioStepForEyeEffect, true, 1);
        }
        else {
            PlayScenarioStep(executeScenario, executeScenario.stepInfo.talk_delay);
        }
	}

    public void PlayScenarioStepForEyeEffect() {
        PlayScenarioStep(executeScenario, 0.0f);
    }

    /// <summary>
    /// Does not start the play coroutine itself. CheckScenarioCharacterEvent decides whether it
    /// starts now or is left for a character event.
    /// </summary>
    public void PlayScenarioStep(ExecuteScenarioInfo executeInfo, float talkDelay) {

        scenarioPlayRator = PlayScenarioStepRator(executeInfo, talkDelay);

        CheckScenarioCharacterEvent(executeInfo.scenarioNo, executeInfo.scenarioStepNo, 0, "play", scenarioPlayRator, null);
        
    }

    /// <summary>
    /// A step with talk opens the ScenarioMaker popup with FinishStepScenario as its callback. A
    /// step without talk finishes immediately.
    /// </summary>
    IEnumerator PlayScenarioStepRator(ExecuteScenarioInfo executeInfo, float talkDelay) {
        if (string.IsNullOrEmpty(executeInfo.stepInfo.talk) == false) {

            lastExecuteMaker = PopupInstance<ScenarioMaker>.Show();
			lastExecuteMaker.SetScenario(executeInfo.stepInfo.talk, FinishStepScenario, false, talkDelay);
			if( executeInfo.stepInfo.preventPass ) {
				lastExecuteMaker.passButton.cachedGameObject.SetActive( false);
			}
		}
        else {
            FinishStepScenario();
        }
        yield return null;
    }

    public void SetPreventPopupSetting( bool isOn ) {
        if( isOn) { 
            PopupInstance<Popup_Prevent>.Show();
        }
        else {
            PopupInstance<Popup_Prevent>.Hide();
        }
    }

    /// <summary>
    /// Copies the position and running flag into lastExecuteScenario and reloads its step. With
    /// remove_save_point, save_point is blanked on the shared step object, so the network checks no
    /// longer treat that step as a save point.
    /// </summary>
    void UpdateLastExecuteInfo() {
        lastExecuteScenario.isRunning = executeScenario.isRunning;
        lastExecuteScenario.scenarioNo = executeScenario.scenarioNo;
        lastExecuteScenario.scenarioStepNo = executeScenario.scenarioStepNo;
        lastExecuteScenario.stepInfo = GetScenarioStepInfo(lastExecuteScenario.scenarioNo, lastExecuteScenario.scenarioStepNo);
        if (lastExecuteScenario.stepInfo.remove_save_point) {
            lastExecuteScenario.stepInfo.save_point = "";
        }
    }
	
	/// <summary>
	/// Waits one frame with Popup_Prevent shown, then closes popups through PopupManager and hides
	/// Popup_Prevent.
	/// </summary>
	IEnumerator FinishRoutine() {
		PopupInstance<Popup_Prevent>.Show();
		yield return null;
		SingleInstance<PopupManager>.Instance.ExitAllPopup( true);
		PopupInstance<Popup_Prevent>.Hide();
	}

	/// <summary>
	/// IsForce closes popups regardless of the current step's exit_popup flag.
	/// </summary>
	public void CheckRemovePopup(bool IsForce) {
		if ( IsForce || executeScenario.stepInfo.IsExitPopup) {
			StartCoroutine(FinishRoutine());
		}
	}
	
    /// <summary>
    /// Completes the playing step. The finished step is recorded before IncreaseStep moves
    /// executeScenario on, so the follow-up below reads the finished step from lastExecuteScenario.
    /// </summary>
    public void FinishStepScenario() {
		
        if (lastExecuteMaker != null) {
            SingleInstance<PopupManager>.Instance.removePopup(lastExecuteMaker.popupScript, false);
            lastExecuteMaker = null;
        }

		// Reads executeScenario.stepInfo, so it must run before IncreaseStep replaces that value.
		CheckRemovePopup( false);

		UpdateLastExecuteInfo();

        // A step with focus_view stays current here. The step after it is reached through a "next"
        // execute key in CheckExecuteKeyScenario.
        if( executeScenario.stepInfo.focus_view.Count > 0 ) {
        } else {
            IncreaseStep();
        }

        executeScenario.isRunning = false;		
		PopupInstance<Popup_Prevent>.Hide();

        // A stored exit callback replaces the normal follow-up. Scene handling and
        // ContinueScenarioInfo run only when no callback was set.
        if (ExitCallback != null) {
            ExitCallback();
            ExitCallback = null;
        }else{

            // Only a scene value of exactly "PlayGameScene" goes to the battle scene control. A
            // comma list containing it goes to ScenarioStepFinish.
            if (lastExecuteScenario.stepInfo.scene.CompareTo("PlayGameScene") == 0) {
                SingleInstance<BattleDataManager>.Instance.getSceneControl().ScenarioFinishExecuteInfo(lastExecuteScenario);
            }else{
                ScenarioStepFinish(lastExecuteScenario);
            }

			ContinueScenarioInfo();
        }
    }

	/// <summary>
	/// Continuations keyed by the finished step. Scenario 1 step 34 immediately checks the next
	/// step, and scenario 2 step 1 runs the lobby-start tutorial check.
	/// </summary>
	void ContinueScenarioInfo() {
		switch (lastExecuteScenario.scenarioNo) {
			case 1:
				switch (lastExecuteScenario.scenarioStepNo) {
					case 34:
						CheckScenario();
						break;
				}
				break;
			case 2:
				switch (lastExecuteScenario.scenarioStepNo) {
					case 1:
						SingleInstance<TutorialManager>.Instance.CheckTutorial( "", TutorialManager.TutorialStartTrigger.LobbyStart, false);
						break;
				}
				break;
		}
	}

    /// <summary>
    /// Moves to the next step number, rolling past stepDic.Count to step 1 of the next scenario.
    /// For example, step 34 of a 34-step scenario 1 becomes scenario 2 step 1. If no step exists at
    /// the new position, stepInfo keeps the previous step.
    /// </summary>
    void IncreaseStep() {
        executeScenario.scenarioStepNo++;
        if (executeScenario.scenarioStepNo > GetScenarioInfo(executeScenario.scenarioNo).stepDic.Count) {
            isFirstScenario = true;
            executeScenario.scenarioNo++;
            executeScenario.scenarioStepNo = 1;
        }
        ScenarioStepInfo stepInfo = GetScenarioStepInfo(executeScenario.scenarioNo, executeScenario.scenarioStepNo);
        if (stepInfo != null) {
            executeScenario.stepInfo = stepInfo;
        }
    }

	/// <summary>
	/// Resolves each entry through ScenarioTargetObj.ScenarioObj by key and index and keeps the
	/// non-null GameObjects. The result is a new list, possibly empty.
	/// </summary>
	public List<GameObject> getForcusTargetObj( List<ScenarioFocusInfo> focusInfo, bool IsManager = true) {
		List<GameObject> objList = new List<GameObject>();
		if( focusInfo != null ) {
			for(int i = 0; i < focusInfo.Count;i++ ) {
				if( IsManager && !focusInfo[i].IsEnableScenarioManagerAdd ) {
					continue;
				}

				GameObject targetObj = findFocus(focusInfo[i]);
				if( targetObj != null ) {
					objList.Add(targetObj);
				}
			}
		}
		return objList;
	}

	/// <summary>
	/// Same filtering as getForcusTargetObj, but keeps the ScenarioTargetObj so callers can call
	/// Focus on it.
	/// </summary>
	List<ScenarioTargetObj> getViewTargetObj( List<ScenarioFocusInfo> focusInfo, bool IsManager = true) {
		List<ScenarioTargetObj> objList = new List<ScenarioTargetObj>();
		if( focusInfo != null ) {
			for(int i = 0; i < focusInfo.Count;i++ ) {
				if( IsManager && !focusInfo[i].IsEnableScenarioManagerAdd ) {
					continue;
				}

				ScenarioTargetObj targetObj = findViews(focusInfo[i]);
				if( targetObj != null ) {
					objList.Add(targetObj);
				}
			}
		}
		return objList;
	}

    GameObject findFocus(ScenarioFocusInfo focusInfo) {
        return ScenarioTargetObj.ScenarioObj(focusInfo.FocusKey, focusInfo.FocusIndex).cachedGameObject;
    }

    ScenarioTargetObj findViews(ScenarioFocusInfo focusInfo) {
        return ScenarioTargetObj.ScenarioObj(focusInfo.FocusKey, focusInfo.FocusIndex);
    }

    /// <summary>
    /// Follow-up for a finished step outside PlayGameScene. focus_target entries take precedence
    /// and go to Popup_ScenarioFocus. Otherwise focus_view entries are highlighted. Only a step
    /// with neither starts its execute_tutorial.
    /// </summary>
    void ScenarioStepFinish(ExecuteScenarioInfo lastScenatioInfo) {

		if( lastScenatioInfo.stepInfo.focus_target.Count > 0 ) {
            if (lastScenatioInfo.stepInfo != null) {
                FocusObj = getForcusTargetObj(lastScenatioInfo.stepInfo.focus_target);
            }

			// getForcusTargetObj returns a list on every path, so the focus popup opens even when
			// no target was resolved.
			if( FocusObj != null ) {
                Popup_ScenarioFocus scenarioFocus = PopupInstance<Popup_ScenarioFocus>.Show();
				for(int i = 0; i < FocusObj.Count; i++) {
                    scenarioFocus.AddObjectForScenario(FocusObj[i]);
				}
			}
		}
		else if( lastScenatioInfo.stepInfo.focus_view.Count > 0 ) {
			if( lastScenatioInfo.stepInfo != null ) {
				// This uses lastExecuteScenario instead of the parameter. FinishStepScenario
				// passes lastExecuteScenario, so both refer to the same step.
				IEnumerator focusRator = FocusViewRator( lastExecuteScenario.stepInfo.focus_view);
				StaticCoroutine.Instance.startStaticCoroutine(focusRator);
			}

		}
		else {
            if( !string.IsNullOrEmpty(lastScenatioInfo.stepInfo.execute_tutorial)) {
                SingleInstance<TutorialManager>.Instance.CheckTutorial(lastScenatioInfo.stepInfo.execute_tutorial, TutorialManager.TutorialStartTrigger.ScenarioResultStart, false );
            }
		}
    }
	/// <summary>
	/// Chooses the position CheckScenario will try. With no key it checks executeScenario's
	/// position; with a key starting "next" it checks the step after the last finished one. A step
	/// that defines execute_key qualifies only when the whole caller key matches it exactly. A
	/// match moves executeScenario there unless isOnlyCheck is set.
	/// </summary>
	bool CheckExecuteKeyScenario(string steKey = "", bool isOnlyCheck = false) {

        bool IsCheckAble = true;

		ScenarioStepInfo targetInfo = null;
        // 0/0 means the position has not been seeded from the account yet, so nothing can be
        // chosen.
        if (executeScenario.scenarioNo == 0 && executeScenario.scenarioStepNo == 0) {
            return false;
        }else{
            // 현재 정보에서 체크를 시작
            int checkScenarioNo = executeScenario.scenarioNo;
            int checkScenarioStepNo = executeScenario.scenarioStepNo;

            if( !string.IsNullOrEmpty( steKey) ) {
                string[] splitKey = steKey.Split(',');
                if (splitKey[0].CompareTo("next") == 0) {
                    checkScenarioNo = lastExecuteScenario.scenarioNo;
                    checkScenarioStepNo = lastExecuteScenario.scenarioStepNo + 1;
                    // Like IncreaseStep, this compares checkScenarioStepNo against the step
                    // count. Going past the last step rolls over to step 1 of the next
                    // scenario.
                    if (checkScenarioStepNo > GetScenarioInfo(checkScenarioNo).stepDic.Count) {
                        checkScenarioNo += 1;
                        checkScenarioStepNo = 1;
                    }
                }
            }


            // Uses an empty condition and isOnlyCheck true, so executeScenario.stepInfo is not
            // cleared by this probe.
            if (CheckAbleScenario( "", checkScenarioNo, checkScenarioStepNo, true, null, true).isAble) {
                targetInfo = GetScenarioStepInfo(checkScenarioNo, checkScenarioStepNo);
                if ( targetInfo != null && string.IsNullOrEmpty( targetInfo.execute_key) == false) {
                    if( targetInfo.execute_key.CompareTo(steKey) != 0 ) {
                        IsCheckAble = false;
                    }
                    else {
                        if( isOnlyCheck == false) {
                            executeScenario.scenarioNo = checkScenarioNo;
                            executeScenario.scenarioStepNo = checkScenarioStepNo;
                        }
                    }
                }

				// When the key did not match, a position equal to the last finished step is still
				// reported as able by the final check below.
				bool IsOnSameStep = false;
				if( checkScenarioNo == lastExecuteScenario.scenarioNo && checkScenarioStepNo == lastExecuteScenario.scenarioStepNo ) {
					IsOnSameStep = true;
				}
				if( IsCheckAble ) {
					// With the key accepted and the last step showing focus_view highlights, the
					// highlights are switched off. executeScenario's step is then reloaded, which
					// picks up a position moved by a "next" key.
					if (lastExecuteScenario.stepInfo != null && lastExecuteScenario.stepInfo.focus_view.Count > 0) {
						if( isOnlyCheck == false) { 
							if (lastExecuteScenario.stepInfo != null && lastExecuteScenario.stepInfo.focus_view.Count > 0) {
								List<ScenarioTargetObj> views = getViewTargetObj(lastExecuteScenario.stepInfo.focus_view);
								for (int i = 0; i < views.Count; i++) {
									views[i].Focus(false);
								}
							}
							executeScenario.stepInfo = GetScenarioStepInfo(executeScenario.scenarioNo, executeScenario.scenarioStepNo);
						}
					}
					else {
						IsOnSameStep = false;
					}
				}
				if( IsCheckAble || IsOnSameStep ) {
					IsCheckAble = true;
				}
            }
            else {
                // A position that fails CheckAbleScenario is rejected whatever the key.
                IsCheckAble = false;
            }
        }

		return IsCheckAble;
    }
    /// <summary>
    /// The response handler re-runs CheckExecute without the running check. This lets the step that
    /// CheckScenario marked as running start.
    /// </summary>
    void RequestNetworkScenario( int userScenarioNo) {
        Dictionary<string, string> placeholder = new Dictionary<string, string>();
        placeholder.Add( "scenario_no", userScenarioNo.ToString());
        SingleInstance<NetworkManager>.Instance.requestApi("game_scenario/scenario_update.php", placeholder, responseScenarioResult, Popup_Loading.LoadingType.Basic,  WWWEx.ENUM_PROGRESS_TYPE.API, true );
    }

    void responseScenarioResult(JSONNode data) {
		CheckExecute(false, false);
    }
	
	/// <summary>
	/// Empty or null info leaves isContinueStatus unchanged. bool.Parse accepts "true" or "false"
	/// in any letter case and throws on other text.
	/// </summary>
	void CheckIsContinueStatus( string info) {
		if( string.IsNullOrEmpty( info) == false ) {

			bool statusValue = bool.Parse( info );
			isContinueStatus = statusValue;
		}
	}

	/// <summary>
	/// Entry point for starting the next scenario step. It returns false while a tutorial runs, and
	/// check-only calls also return false while isRunningStatus is true. With isOnlyCheck it only
	/// reports whether the chosen step could play. Otherwise, a step with the network flag is
	/// marked running and waits for the server response, and any other step goes straight to
	/// CheckExecute.
	/// </summary>
	public bool CheckScenario( string executeKey = "", bool isOnlyCheck = false) {
	
		// Analytics records this position on every call made at scenario 0 step 11, before any of
		// the checks below.
		if ( executeScenario.scenarioNo == 0 && executeScenario.scenarioStepNo == 11) {
			Analytics.Instance.trackEvent(TrackingEventType.Intro_Scenario_Play);
		}

        if ( SingleInstance<TutorialManager>.Instance.IsRunningTutorial() ) {
            return false;
        }

		if( isOnlyCheck && isRunningStatus )
			return false;

		bool checkExecute = CheckExecuteKeyScenario(executeKey, isOnlyCheck);
		if (checkExecute) {

			if (isOnlyCheck) {
				return CheckExecute( true, true);
			}
			else {
				ScenarioStepInfo stepInfo	= GetScenarioStepInfo(executeScenario.scenarioNo, executeScenario.scenarioStepNo);
				CheckIsContinueStatus( stepInfo != null ? stepInfo.isContinueInfo : null);
				if( stepInfo != null && stepInfo.network == true) {
					executeScenario.isRunning = true;
					RequestNetworkScenario( executeScenario.scenarioNo );
					return true;
				}
				else {
					return CheckExecute( true, false);
				}
			}		
		}
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Seeds executeScenario from the account's ScenarioNo and ScenarioStep while it is still 0/0,
    /// and moves scenario 0 step 14 on to step 15. It then checks and plays the position using the
    /// focused scene name as the condition.
    /// </summary>
    bool CheckExecute( bool isRunningCheck = true, bool isOnlyCheck = false ) {

        if (executeScenario.scenarioNo == 0 && executeScenario.scenarioStepNo == 0) {
            executeScenario.scenarioNo = MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo;
            executeScenario.scenarioStepNo = MonoSingleInstance<AccountManager>.Instance.Player.ScenarioStep;
        }

		if ( MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioNo == 0 && MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioStepNo == 14) {
			MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioStepNo = 15;
		}
		
        return MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioInfo(Scene.FocusSceneName, null, isOnlyCheck, isRunningCheck);
    }

	/// <summary>
	/// Always reloads the position from the account. For scenario 0 before step 11, it sets stage
	/// 1-1 and wave 1 and starts an adventure game from the embedded stage JSON, then returns true.
	/// Otherwise it returns false.
	/// </summary>
	public bool CheckTutorialStart() {
		bool isTutorial = false;
		
		executeScenario.scenarioNo = MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo;
		executeScenario.scenarioStepNo = MonoSingleInstance<AccountManager>.Instance.Player.ScenarioStep;
		if ( executeScenario.scenarioNo == 0 && executeScenario.scenarioStepNo < 11) {


			SingleInstance<BattleStageManager>.Instance.BigStageNo = 1;
			SingleInstance<BattleStageManager>.Instance.SubStageNo = 1;
			SingleInstance<BattleStageManager>.Instance.BattleWaveNo = 1;
			string stageJson = "{\"stage\":{\"stages\":[[[0,[],1001,0,114,-1],[1,[],1103,0,114,-1],[2,[],1403,0,114,-1],[3,[],3003,0,153,-1]],[[7,[],2402,0,152,-1],[8,[],1206,0,176,-1],[9,[],3,1,176,-1]]],\"weight\":[[0.2,1.2,6],[0.2,10,35],[1,1,1]]}}";

			JSONNode stageData = JSONNode.Parse(stageJson);
			SingleInstance<PlayGameManager>.Instance.ReadyPlayGame(BattleStageMode.ADVENTURE, stageData, null, true, true);
			isTutorial = true;
		}
		
		return isTutorial;
	}

	/// <summary>
	/// Stores both coroutines. In ScenarioMakerScene the stored coroutine starts at once. In every
	/// other scene a per-step character event gets the first chance.
	/// </summary>
	public void CheckScenarioCharacterEvent(int scenarioNo, int stepNo, int talkCount, string strEventInfo, IEnumerator playRator, IEnumerator nextRator, bool isOutEffect = false ){
        scenarioPlayRator = playRator;
        scenarioNextRator = nextRator;
        // 씬이름으로 스토리 캐릭터 이벤트를 체크한다.
        string currentScene = Scene.FocusSceneName;
        switch (currentScene) {
            case "ScenarioMakerScene":
                CheckScenarioRator();
                break;
            default:{
                 StartCoroutine(CheckScenarioCharacterEventRator(scenarioNo, stepNo, talkCount, strEventInfo));
                }
            break;
        }

    }

    /// <summary>
    /// Maps scenario and step pairs to their ScenarioCharacterEvent handlers. When a handler
    /// returns true, nothing here starts the stored coroutines; they wait for a later
    /// CheckScenarioRator call. Steps without a handler, such as scenario 1 step 14, start them
    /// immediately.
    /// </summary>
    IEnumerator CheckScenarioCharacterEventRator(int scenarioNo, int stepNo, int talkCount, string strEventInfo) {
        bool isExistEvent = true;

        switch (scenarioNo){
            case 0:
                switch( stepNo) {
                    case 11:
                        isExistEvent = ScenarioCharacterEvent_0_11.EventFunc(talkCount, strEventInfo);
                        break;
                    case 19:
                        isExistEvent = ScenarioCharacterEvent_0_19.EventFunc(talkCount, strEventInfo);
                        break;
                    default:
                        isExistEvent = false;
                        break;
				}
            break;
            case 1:
                switch( stepNo) {
					case 12:
                        isExistEvent = ScenarioCharacterEvent_1_12.EventFunc(talkCount, strEventInfo);
                        break;
                    case 13:
                        isExistEvent = ScenarioCharacterEvent_1_13.EventFunc(talkCount, strEventInfo);
                        break;
					case 17:
                        isExistEvent = ScenarioCharacterEvent_1_17.EventFunc(talkCount, strEventInfo);
                        break;	
					case 19:
                        isExistEvent = ScenarioCharacterEvent_1_19.EventFunc(talkCount, strEventInfo);
                        break;
					case 22:
                        isExistEvent = ScenarioCharacterEvent_1_22.EventFunc(talkCount, strEventInfo);
                        break;
					case 24:
                        isExistEvent = ScenarioCharacterEvent_1_24.EventFunc(talkCount, strEventInfo);
                        break;
					case 26:
                        isExistEvent = ScenarioCharacterEvent_1_26.EventFunc(talkCount, strEventInfo);
                        break;
					case 27:
                        isExistEvent = ScenarioCharacterEvent_1_27.EventFunc(talkCount, strEventInfo);
                        break;
					case 28:
                        isExistEvent = ScenarioCharacterEvent_1_28.EventFunc(talkCount, strEventInfo);
                        break;
					case 29:
                        isExistEvent = ScenarioCharacterEvent_1_29.EventFunc(talkCount, strEventInfo);
                        break;
					case 30:
                        isExistEvent = ScenarioCharacterEvent_1_30.EventFunc(talkCount, strEventInfo);
                        break;
					case 31:
                        isExistEvent = ScenarioCharacterEvent_1_31.EventFunc(talkCount, strEventInfo);
                        break;
					case 32:
                        isExistEvent = ScenarioCharacterEvent_1_32.EventFunc(talkCount, strEventInfo);
                        break;	
                    default:
                        isExistEvent = false;
                        break;
				}
            break;
			case 2:
                switch( stepNo) {
					case 2:
                        isExistEvent = ScenarioCharacterEvent_2_2.EventFunc(talkCount, strEventInfo);
                        break;
					case 3:
                        isExistEvent = ScenarioCharacterEvent_2_3.EventFunc(talkCount, strEventInfo);
                        break;
					case 7:
                        isExistEvent = ScenarioCharacterEvent_2_7.EventFunc(talkCount, strEventInfo);
                        break;
					case 13:
                        isExistEvent = ScenarioCharacterEvent_2_13.EventFunc(talkCount, strEventInfo);
                        break;
					case 14:
                        isExistEvent = ScenarioCharacterEvent_2_14.EventFunc(talkCount, strEventInfo);
                        break;
					case 21:
                        isExistEvent = ScenarioCharacterEvent_2_21.EventFunc(talkCount, strEventInfo);
                        break;
					case 22:
                        isExistEvent = ScenarioCharacterEvent_2_22.EventFunc(talkCount, strEventInfo);
                        break;
					case 24:
                        isExistEvent = ScenarioCharacterEvent_2_24.EventFunc(talkCount, strEventInfo);
                        break;
					case 25:
                        isExistEvent = ScenarioCharacterEvent_2_25.EventFunc(talkCount, strEventInfo);
                        break;			
					default:
                        isExistEvent = false;
                        break;
				}
            	break;
            default:
                isExistEvent = false;
                break;
        }

        if ( !isExistEvent ) {
            CheckScenarioRator();
        }

        yield return null;

    }

    /// <summary>
    /// Starts the pending play coroutine if there is one, otherwise the next one. The field is
    /// cleared so a repeated call cannot start it twice. Returns whether anything started.
    /// </summary>
    public bool CheckScenarioRator() {

        bool checkExist = false;
        if (scenarioPlayRator != null) {
            StartCoroutine(scenarioPlayRator);
            scenarioPlayRator = null;
            checkExist = true;
        }else if(scenarioNextRator != null) {
            StartCoroutine(scenarioNextRator);
            scenarioNextRator = null;
            checkExist = true;
        }

        return checkExist;
    }

    /// <summary>
    /// A stage with StageLimitScenario opens once the account reaches the given scenario and step.
    /// The limit is a JSON array of scenario, step and message key, and the numbers go through
    /// int.Parse. A locked stage shows the message string for that key.
    /// </summary>
    public bool IsAbleScenarioStage(Stage targetStage) {
        bool isAbleStage = false;
        if( string.IsNullOrEmpty(targetStage.StageLimitScenario)) {
            isAbleStage = true;
        }
        else {
            Stage targetData = targetStage;

			SimpleJSON.JSONNode scenarioLimitInfo = SimpleJSON.JSON.Parse(targetData.StageLimitScenario);
			int scenarioNo = int.Parse((string)scenarioLimitInfo[0]);
			int scenarioStep = int.Parse((string)scenarioLimitInfo[1]);
			string strKind = scenarioLimitInfo[2].Value;

			// The second clause runs only after the first has failed, so its >= behaves as ==. For
			// a limit of scenario 1 step 5, scenario 1 step 5 or any step of scenario 2 opens the
			// stage.
			if (MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo > scenarioNo || (MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo >= scenarioNo && MonoSingleInstance<AccountManager>.Instance.Player.ScenarioStep >= scenarioStep) ) {
                isAbleStage = true;
            }

            if( isAbleStage == false ) {
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString( strKind ), null);
            }
        }

        return isAbleStage;
    }

    public void CheckScenarioBattleStartEvent(int scenarioNo, int stepNo, int waveNo) {
    }

    public void LogDatas(string eventInfo, int scMainNo, int scStepNo) {
    }

    /// <summary>
    /// Compares against executeScenario, the position being played or about to be checked, not the
    /// last finished step.
    /// </summary>
    public bool checkCurrentScenarioNoAndStep( int no, int step) {
        if( executeScenario.scenarioNo == no && executeScenario.scenarioStepNo == step) {
            return true;
        }
        else {
            return false;
        }
    }
}
