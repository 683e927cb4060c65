/*
 * Picks and attaches the scene controller for the current battle mode. It also hands that
 * controller the serialized scene data and registers it with BattleDataManager.
 */
using UnityEngine;

public class SceneControlMaker : Common_Cached {
    [SerializeField]
    SceneControlData sceneControlData;

    SceneControlAdventure    adventure;
    SceneControlArenaBattle  arenaBattle;
    SceneControlRumbleBattle rumbleBattle;
	SceneControlGiantBattle  giantBattle;
	SceneControlGateDefense  gateDefense;
    SceneControlGuildGreatBattle guildGreatBattle;
    SceneControlDayDungeon sceneDayDungeon;
    SceneControlDemoCreature demoCreature;
    SceneControlTestMode     testMode;

    SceneControl targetSceneControl;
    void Awake()
    {
        // Each listed mode adds its own SceneControl subclass to this GameObject. Other modes
        // build the type name from the enum, so a member named X looks up the class
        // "SceneControlX".
        BattleStageMode ttmode = SingleInstance<BattleStageManager>.Instance.stageMode;
        switch(ttmode)
        {
        case BattleStageMode.ADVENTURE:
            adventure = cachedGameObject.AddComponent<SceneControlAdventure>();
            targetSceneControl = adventure;
            break;
        case BattleStageMode.ARENA_BATTLE:
            arenaBattle = cachedGameObject.AddComponent<SceneControlArenaBattle>();
            targetSceneControl = arenaBattle;
            break;
        case BattleStageMode.RUMBLE_BATTLE:
            rumbleBattle = cachedGameObject.AddComponent<SceneControlRumbleBattle>();
            targetSceneControl = rumbleBattle;
            break;
        case BattleStageMode.GIANT_BATTLE:
            giantBattle = cachedGameObject.AddComponent<SceneControlGiantBattle>();
            targetSceneControl = giantBattle;
            break;
        case BattleStageMode.GATE_DEFENSE:
            
            gateDefense = cachedGameObject.AddComponent<SceneControlGateDefense>();
            targetSceneControl = gateDefense;
            break;
        case BattleStageMode.GUILD_GREAT_BATTLE:
            guildGreatBattle = cachedGameObject.AddComponent<SceneControlGuildGreatBattle>();
            targetSceneControl = guildGreatBattle;
            break;
        case BattleStageMode.DEMO_CREATURE:
            demoCreature = cachedGameObject.AddComponent<SceneControlDemoCreature>();
            targetSceneControl = demoCreature;
            break;
        case BattleStageMode.TEST_MODE:
            testMode = cachedGameObject.AddComponent<SceneControlTestMode>();
            targetSceneControl = testMode;
            break;
        case BattleStageMode.DAY_DUNGEON_BATTLE:
			targetSceneControl = cachedGameObject.AddComponent<SceneControlDayDungeon>();
            break;
        default:
            string curClassName = "SceneControl";
            curClassName += SingleInstance<BattleStageManager>.Instance.stageMode.ToString();
            // The `as` cast yields null if the added component is not a SceneControl. The null
            // check below then skips the data hand-off and registration.
            targetSceneControl = cachedGameObject.AddComponent(System.Type.GetType(curClassName)) as SceneControl;
            break;
        }

        if (targetSceneControl != null)
        {
            // The serialized data must be copied here, because the controller is added at runtime
            // and gets no inspector values of its own.
            targetSceneControl.sceneControlData = sceneControlData;
            SingleInstance<BattleDataManager>.Instance.setSceneControl(targetSceneControl);
        }
                
    }

    
	/// <summary>
	/// 자동전투 버튼이 잠겨있을때 클릭 막을때
	/// </summary>
	public void onClickAutoSkillLock()
    {
		// Only gate defense and rumble battle show a locked-auto message, in yellow. Clicks in
		// other modes do nothing.
		switch (SingleInstance<BattleStageManager>.Instance.stageMode)
		{
		case BattleStageMode.GATE_DEFENSE:
			SingleInstance<BattleDataManager>.Instance.getSceneControl().ShowAlertLabel(SingleInstance<StringManager>.Instance.getString("MSG_GATEDFENCE_CANT_USE_AUTO"), Color.yellow);
			break;
        case BattleStageMode.RUMBLE_BATTLE:
            SingleInstance<BattleDataManager>.Instance.getSceneControl().ShowAlertLabel(SingleInstance<StringManager>.Instance.getString("MSG_RUMBLEBATTLE_CANT_USE_MANUAL"), Color.yellow);
            break;
		}
    }
}
