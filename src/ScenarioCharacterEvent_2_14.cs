/*
 * Plays scenario character event 2-14. The static EventFunc maps a talk count and event string
 * onto calls to the popup. StartEvent stages the background and five Spine characters when the
 * event string is "play". The ScenarioEventExecute coroutine then plays the timed animation for
 * each handled step. Each step ends with ScenarioManager.Instance.CheckScenarioRator or, for
 * "finish", SetScenarioFinish, and then SetOrderInfos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScenarioCharacterEvent_2_14 : ScenarioCharacterEvent
{
    /// <summary>
    /// シナリオキャラクターの初期化
    /// </summary>
    static ScenarioCharacterEvent_2_14 ()
    {
        _PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_14";
    }
    override protected void onInit ()
    {
        base.onInit ();
    }
    
    /// <summary>
    /// ポップアップ表示開始.
    /// </summary>
    override public void OnStart ()
    {
        base.OnStart ();
    }
    /// <summary>
    /// イベント函数.
    /// </summary>
    /// <param name="talkCount">会話カウント</param>
    /// <param name="strEventInfo">話のイベント</param>
    public static bool EventFunc( int talkCount,string strEventInfo)
    {
        int mainNo = 2;
        int subNo = 14;
        bool flag = true;
        switch(talkCount)
        {
            case 0:
                // _PopupName is a static field inherited from the base class, so it is assigned
                // again here; Show() then loads this event's prefab even if another event class
                // has written the field since the static constructor ran.
                _PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_14";
                Show().SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo);
                break;
            case 13:
                switch(strEventInfo)
                {
                    case "talk":
                        ActivePopup().SetScenarioTalkEvent(mainNo, subNo, talkCount, strEventInfo);
                        break;
                    case "finish":
                        ActivePopup().SetScenarioTalkEvent(mainNo, subNo, talkCount, strEventInfo);
                        break;
                    default:
                        flag = false;
                        break;
                }
                break;
            default:
                flag = false;
                break;
        }
        return flag;
    }
    
    /// <summary>
    /// 実行シナリオ開始処理
    /// </summary>
    override protected void StartEvent()
    {
        switch (scEventInfo)
        {
            case "play":
                ReadyBg(2,2);
                
                // The first argument of each ReadySpineAdd call is the number later passed to
                // GetCharacterData to reach that character, here 1 to 5.
                ReadySpineAdd(1, 4, 1, 0, 1.0f);
                ReadySpineAdd(2, 5, 3, 0, 1.0f);
                ReadySpineAdd(3, 1303, 2, 0, 1.0f);
                ReadySpineAdd(4, 2104, 2, 0, 1.0f);
                ReadySpineAdd(5, 2002, 2, 0, 1.0f);
                
                // Characters 1–4 are placed on the left facing right, and character 5 is placed
                // 390 to the right facing left, so the two sides face each other.
                SetTargetPosition(GetCharacterData(1),new Vector3(-300.0f,0f,0f),ScenarioMoveType.moveBy,ScenarioFace.right);
                SetTargetPosition(GetCharacterData(2),new Vector3(-350.0f,0f,0f),ScenarioMoveType.moveBy,ScenarioFace.right);
                SetTargetPosition(GetCharacterData(3),new Vector3(-400.0f,0f,0f),ScenarioMoveType.moveBy,ScenarioFace.right);
                SetTargetPosition(GetCharacterData(4),new Vector3(-300.0f,0f,0f),ScenarioMoveType.moveBy,ScenarioFace.right);
                SetTargetPosition(GetCharacterData(5),new Vector3(390.0f,0f,0f),ScenarioMoveType.moveBy,ScenarioFace.left);
                // Character 5 starts in its "dead" animation; step 0 switches it to "scenario_1"
                // after the heal particles.
                GetCharacterData(5).SetAnimation("dead",1,string.Empty,true);
            break;
        }
        base.StartEvent ();
    }
    /// <summary>
    /// シナリオイベント実行
    /// </summary>
    override protected IEnumerator ScenarioEventExecute (int mainNo,int subNo,int talkCount,string strEventInfo)
    {
        base.ScenarioEventExecute (mainNo, subNo, talkCount, strEventInfo);

        switch (talkCount) 
        {
            case 0:
                switch (strEventInfo)
                {
                    case "play":
                        // Pans the view 150 to the right while character 3 walks to x 0, taking
                        // its y from character 4's current local position; the 1.5 s wait outlasts
                        // the 1 s move.
                        SetViewMoveBy(new Vector3(150f,0f,0f),1f,ScenarioEaseType.linear);
                        SetMoveTo(GetCharacterData(3),new Vector3(0f,GetCharacterData(4).spineTransform.localPosition.y,0f),1f,ScenarioEaseType.linear);
                        yield return new WaitForSeconds(1.5f);
                        GetCharacterData(3).SetAnimation("skill",1,"idle");
                        yield return new WaitForSeconds(1f);

                        // Spawns six heal particles as children of character 5, 0.2 s apart (1.2 s
                        // in all). Random.Range with int arguments excludes its upper bound, so
                        // local x runs from 50 to 249 and y from 0 to 149; for example, a roll of
                        // -30 gives x 120.
                        for (int i =0; i < 6;i++)
                        {
                            ParticleControl healParticle = null;
                            {
                                string targetParticle = "Prefabs/Particle/Scenario/Scenario_2_3_Heal_1";
                                {
                                    GameObject effect = Resources.Load(targetParticle) as GameObject;
                                    effect = NGUITools.AddChild (GetCharacterData (5).commonCached.cachedGameObject, effect);
                                    healParticle = effect.GetComponent<ParticleControl>();
                                    healParticle.cachedTransform.localPosition = new Vector3(Random.Range(-100,100)+150,Random.Range(0,150),0f);
                                    // The sorting order is character 5's renderer order plus 10,
                                    // so the particles draw in front of that character.
                                    healParticle.SetSortingOrder(GetCharacterData(5).spineSkeleton.cachedRenderer.sortingOrder+10, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                                    yield return new WaitForSeconds(0.2f);
                                }
                            }
                        }
                        yield return new WaitForSeconds(2f);
                        // After the particles, character 5 leaves "dead" for "scenario_1", with
                        // "idle" as the follow-up argument; then character 4 moves to x 200.
                        GetCharacterData(5).SetAnimation("scenario_1",1,"idle");
                        yield return new WaitForSeconds(0.5f);
                        SetMoveTo(GetCharacterData(4),new Vector3(200f,GetCharacterData(4).spineTransform.localPosition.y,0f),1f,ScenarioEaseType.linear);
                        yield return new WaitForSeconds(1.5f);

                        // Reached only after about 7.7 s of waits (1.5 + 1 + 1.2 + 2 + 0.5 + 1.5).
                        ScenarioManager.Instance.CheckScenarioRator();
                    break;
                }
            break;
            case 13:
                switch (strEventInfo)
                {
                    case "talk":
                        // "talk" has no animation and continues at once; "finish" waits 1 s and
                        // ends the scenario with SetScenarioFinish instead.
                        ScenarioManager.Instance.CheckScenarioRator();
                    break;
                    case "finish":
                        yield return new WaitForSeconds(1f);
                        SetScenarioFinish();
                    break;
                }
            break;
        }
        // Runs after every branch, including unhandled talk counts.
        SetOrderInfos ();
        yield return null;
    }
    private void Effect_2_21_Delegate(GameObject targetObj)
    {
        StartCoroutine(Effect_2_21_DelegateRator());
    }
    IEnumerator Effect_2_21_DelegateRator()
    {
        {
            ScenarioEffectObj colorBg = GetUsedObjectTag (4);
            colorBg.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeInOut,colorBg.ThisWiget ,0f,0f,0.5f);
        }
        SetTargetPosition(GetCharacterData(5),new Vector3(1000f,0f,0f),ScenarioMoveType.moveBy,ScenarioFace.left);
        SetTargetPosition(GetCharacterData(6),new Vector3(1000f,0f,0f),ScenarioMoveType.moveBy,ScenarioFace.left);
        SetTargetPosition(GetCharacterData(7),new Vector3(1000f,0f,0f),ScenarioMoveType.moveBy,ScenarioFace.left);

        GetUsedObjectTag (1).cachedGameObject.SetActive(false);
        GetUsedObjectTag (2).cachedGameObject.SetActive(false);
        GetUsedObjectTag (3).cachedGameObject.SetActive(false);

        SetMoveTo(GetCharacterData(8),new Vector3(370f,GetCharacterData(8).spineTransform.localPosition.y),2.2f,ScenarioEaseType.linear);
        SetMoveTo(GetCharacterData(9),new Vector3(400f,GetCharacterData(9).spineTransform.localPosition.y),2.3f,ScenarioEaseType.linear);
        SetMoveTo(GetCharacterData(10),new Vector3(330f,GetCharacterData(10).spineTransform.localPosition.y),2.1f,ScenarioEaseType.linear);
        SetMoveTo(GetCharacterData(11),new Vector3(520f,GetCharacterData(11).spineTransform.localPosition.y),2.4f,ScenarioEaseType.linear);
        SetMoveTo(GetCharacterData(12),new Vector3(500f,GetCharacterData(12).spineTransform.localPosition.y),2.5f,ScenarioEaseType.linear);
        SetMoveTo(GetCharacterData(13),new Vector3(460f,GetCharacterData(13).spineTransform.localPosition.y),2.4f,ScenarioEaseType.linear);

        yield return new WaitForSeconds(2.5f);
        ScenarioManager.Instance.CheckScenarioRator();
        ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl (true,false);
    }
}
