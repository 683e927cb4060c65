/*
 * Plays scenario character event 2-2, which stages thirteen Spine characters, three hidden
 * illustration sprites and, later, a red colour overlay. EventFunc maps talk counts 0, 11, 21 and
 * 32 onto popup calls. StartEvent prepares the stage on "play", and ScenarioEventExecute plays
 * each step as a coroutine. Step 0 walks the first group in, step 11 brings in characters 5–7 and
 * flashes the illustrations with electric particles, and step 21 raises the illustrations again
 * and fades in the overlay. The overlay's finish delegate starts Effect_2_21_DelegateRator, which
 * completes step 21. Sprites are reached across steps by the numbers passed to GetAbleSprite and
 * GetUsedObjectTag, so steps 11 and 21 depend on StartEvent having created numbers 1–3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScenarioCharacterEvent_2_2 : ScenarioCharacterEvent
{
    /// <summary>
    /// シナリオキャラクターの初期化
    /// </summary>
    static ScenarioCharacterEvent_2_2 ()
    {
        _PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_2";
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
        int subNo = 2;
        bool flag = true;
        switch(talkCount)
        {
        case 0:
            // Assigned again because the inherited static field may have been written by another
            // event class since the static constructor ran.
            _PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_2";
            Show().SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo);
            break;
        case 11:
        case 21:
            ActivePopup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
            break;
        case 32:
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
                ReadyBg(2,1);
                
                ReadySpineAdd(1, 4, 1, 0, 1.0f);
                ReadySpineAdd(2, 5, 2, 0, 1.0f);
                ReadySpineAdd(3, 1303, 3, 0, 1.0f);
                ReadySpineAdd(4, 2104, 2, 0, 1.0f);

                // Characters 5–7 walk in during step 11; characters 8–13 walk in during
                // Effect_2_21_DelegateRator after step 21.
                ReadySpineAdd(5, 2002, 1, 0, 1.0f);
                ReadySpineAdd(6, 2003, 2, 0, 1.0f);
                ReadySpineAdd(7, 2004, 3, 0, 1.0f);

                ReadySpineAdd(8, 2901, 1, 0, 1.0f);
                ReadySpineAdd(9, 2902, 2, 0, 1.0f);
                ReadySpineAdd(10, 2903, 3, 0, 1.0f);

                ReadySpineAdd(11, 2001, 3, 0, 1.0f);
                ReadySpineAdd(12, 2206, 2, 0, 1.0f);
                ReadySpineAdd(13, 2205, 1, 0, 1.0f);
                
                SetTargetPosition(GetCharacterData(1),new Vector3(-700f,0f,0f),ScenarioMoveType.moveBy,ScenarioFace.right);
                SetTargetPosition(GetCharacterData(2),new Vector3(-750f,0f,0f),ScenarioMoveType.moveBy,ScenarioFace.right);
                SetTargetPosition(GetCharacterData(3),new Vector3(-800f,0f,0f),ScenarioMoveType.moveBy,ScenarioFace.right);
                SetTargetPosition(GetCharacterData(4),new Vector3(-850f,0f,0f),ScenarioMoveType.moveBy,ScenarioFace.right);

                SetTargetPosition(GetCharacterData(5),new Vector3(1000f,0f,0f),ScenarioMoveType.moveBy,ScenarioFace.left);
                SetTargetPosition(GetCharacterData(6),new Vector3(1000f,0f,0f),ScenarioMoveType.moveBy,ScenarioFace.left);
                SetTargetPosition(GetCharacterData(7),new Vector3(1000f,0f,0f),ScenarioMoveType.moveBy,ScenarioFace.left);

                SetTargetPosition(GetCharacterData(8),new Vector3(1000f,0f,0f),ScenarioMoveType.moveBy,ScenarioFace.left);
                SetTargetPosition(GetCharacterData(9),new Vector3(1000f,0f,0f),ScenarioMoveType.moveBy,ScenarioFace.left);
                SetTargetPosition(GetCharacterData(10),new Vector3(1000f,0f,0f),ScenarioMoveType.moveBy,ScenarioFace.left);
                
                SetTargetPosition(GetCharacterData(11),new Vector3(1000f,0f,0f),ScenarioMoveType.moveBy,ScenarioFace.left);
                SetTargetPosition(GetCharacterData(12),new Vector3(1000f,0f,0f),ScenarioMoveType.moveBy,ScenarioFace.left);
                SetTargetPosition(GetCharacterData(13),new Vector3(1000f,0f,0f),ScenarioMoveType.moveBy,ScenarioFace.left);
                
                // Creates the three illustration sprites at alpha 0, so they stay invisible until
                // step 11 sets alpha to 1. Their last arguments, 1–3, are the numbers steps 11 and
                // 21 pass to GetUsedObjectTag to reach them.
                GetAbleSprite("IllustBattle_2002_Atlas","illust_battle",false,10,1).ThisSprite.alpha = 0f;
                GetAbleSprite("IllustBattle_2003_Atlas","illust_battle",false,11,2).ThisSprite.alpha = 0f;
                GetAbleSprite("IllustBattle_2004_Atlas","illust_battle",false,12,3).ThisSprite.alpha = 0f;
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
                        // Walks characters 1–4 in over 2.1–2.7 s; the 3.5 s wait lets the slowest
                        // move finish. Character 4 then steps to x -100 and back to x 0 with 1 s
                        // moves, each followed by a longer wait (1.5 s, then 1.7 s), for 6.7 s in
                        // all.
                        SetMoveTo(GetCharacterData(1),new Vector3(-300f,GetCharacterData(1).spineTransform.localPosition.y,0f),2.5f,ScenarioEaseType.linear);
                        SetMoveTo(GetCharacterData(2),new Vector3(-500f,GetCharacterData(2).spineTransform.localPosition.y,0f),2.2f,ScenarioEaseType.linear);
                        SetMoveTo(GetCharacterData(3),new Vector3(-400f,GetCharacterData(3).spineTransform.localPosition.y,0f),2.1f,ScenarioEaseType.linear);
                        SetMoveTo(GetCharacterData(4),new Vector3(100f,GetCharacterData(4).spineTransform.localPosition.y,0f),2.7f,ScenarioEaseType.linear);
                        yield return new WaitForSeconds(3.5f);

                        SetMoveTo(GetCharacterData(4),new Vector3(-100f,GetCharacterData(4).spineTransform.localPosition.y,0f),1f,ScenarioEaseType.linear);
                        yield return new WaitForSeconds(1.5f);
                        SetMoveTo(GetCharacterData(4),new Vector3(0,GetCharacterData(4).spineTransform.localPosition.y,0f),1f,ScenarioEaseType.linear);
                        yield return new WaitForSeconds(1.7f);

                        ScenarioManager.Instance.CheckScenarioRator();
                    break;
                }
            break;
            case 11:
                // The first argument is false for the length of this step and is set back to true
                // after CheckScenarioRator at its end.
                ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl (false,false);

                // Characters 5–7 walk from their StartEvent positions to x 300, 500 and 400; the 3
                // s wait covers the longest move, 2.5 s.
                SetMoveTo(GetCharacterData(5),new Vector3(300f,GetCharacterData(5).spineTransform.localPosition.y,0f),2.5f,ScenarioEaseType.linear);
                SetMoveTo(GetCharacterData(6),new Vector3(500f,GetCharacterData(6).spineTransform.localPosition.y,0f),2.2f,ScenarioEaseType.linear);
                SetMoveTo(GetCharacterData(7),new Vector3(400f,GetCharacterData(7).spineTransform.localPosition.y,0f),2.1f,ScenarioEaseType.linear);

                yield return new WaitForSeconds(3f);
                {
                    // Fetches the three illustration sprites created in StartEvent. Each is made
                    // visible, pivoted at its bottom, scaled 1.5 and placed 800 below the origin
                    // at x -450, 0 and 450. The relative actionBy move of +800 brings each bottom
                    // edge to y 0, with starts 0.2 s apart so they rise left to right.
                    ScenarioEffectObj illust1 = GetUsedObjectTag(1);
                    {
                        ScenarioEffectObj illust2 = GetUsedObjectTag(2);
                        {
                            ScenarioEffectObj illust3 = GetUsedObjectTag(3);
                            illust1.ThisSprite.alpha = 1f;
                            illust2.ThisSprite.alpha = 1f;
                            illust3.ThisSprite.alpha = 1f;
                            illust1.ThisSprite.pivot = UIWidget.Pivot.Bottom;
                            illust2.ThisSprite.pivot = UIWidget.Pivot.Bottom;
                            illust3.ThisSprite.pivot = UIWidget.Pivot.Bottom;
                            illust1.cachedTransform.localPosition = new Vector3(-450,-800f,0f);
                            illust2.cachedTransform.localPosition = new Vector3(0,-800f,0f);
                            illust3.cachedTransform.localPosition = new Vector3(450,-800f,0f);
                            illust1.cachedTransform.localScale = new Vector3(1.5f,1.5f,1f);
                            illust2.cachedTransform.localScale = new Vector3(1.5f,1.5f,1f);
                            illust3.cachedTransform.localScale = new Vector3(1.5f,1.5f,1f);
                            illust1.ThisCommonAction.ActionMove(ActionKind.move,ActionType.actionBy,ActionEaseType.easeOut,illust1,new Vector3(0f,800f,0f),0f,0.5f,null,false,true,1.0f);
                            yield return new WaitForSeconds(0.2f);
                            illust2.ThisCommonAction.ActionMove(ActionKind.move,ActionType.actionBy,ActionEaseType.easeOut,illust2,new Vector3(0f,800f,0f),0f,0.5f,null,false,true,1.0f);
                            yield return new WaitForSeconds(0.2f);
                            illust3.ThisCommonAction.ActionMove(ActionKind.move,ActionType.actionBy,ActionEaseType.easeOut,illust3,new Vector3(0f,800f,0f),0f,0.5f,null,false,true,1.0f);

                            {
                                // Attaches five copies of the same electric particle prefab as
                                // children of the illustrations: one on illust1, two on illust2
                                // and two on illust3, so they move with the sprites. Their sorting
                                // orders are characterAreaPanel's plus 11, 12 and 13, so each
                                // later illustration's particles draw above the earlier one's.
                                GameObject effect = null;
                                string targetParticle = "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air";
                                effect = Resources.Load(targetParticle) as GameObject;
                                effect = NGUITools.AddChild (illust1.cachedGameObject, effect);
                                ParticleControl particle = effect.GetComponent<ParticleControl>();
                                particle.cachedTransform.localScale = new Vector3(1f,1f,1f);
                                particle.cachedTransform.localPosition = new Vector3(75,120f,0f);
                                particle.SetSortingOrder(characterAreaPanel.sortingOrder+11 , 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                            }

                            {
                                GameObject effect = null;
                                string targetParticle = "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air";
                                effect = Resources.Load(targetParticle) as GameObject;
                                effect = NGUITools.AddChild (illust2.cachedGameObject, effect);
                                ParticleControl particle = effect.GetComponent<ParticleControl>();
                                particle.cachedTransform.localScale = new Vector3(1f,1f,1f);
                                particle.cachedTransform.localPosition = new Vector3(45,125f,0f);
                                particle.SetSortingOrder(characterAreaPanel.sortingOrder+12 , 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                            }

                            {
                                GameObject effect = null;
                                string targetParticle = "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air";
                                effect = Resources.Load(targetParticle) as GameObject;
                                effect = NGUITools.AddChild (illust2.cachedGameObject, effect);
                                ParticleControl particle = effect.GetComponent<ParticleControl>();
                                particle.cachedTransform.localScale = new Vector3(1f,1f,1f);
                                particle.cachedTransform.localPosition = new Vector3(90,125f,0f);
                                particle.SetSortingOrder(characterAreaPanel.sortingOrder+12 , 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                            }

                            {
                                GameObject effect = null;
                                string targetParticle = "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air";
                                effect = Resources.Load(targetParticle) as GameObject;
                                effect = NGUITools.AddChild (illust3.cachedGameObject, effect);
                                ParticleControl particle = effect.GetComponent<ParticleControl>();
                                particle.cachedTransform.localScale = new Vector3(1f,1f,1f);
                                particle.cachedTransform.localPosition = new Vector3(-20,140f,0f);
                                particle.SetSortingOrder(characterAreaPanel.sortingOrder+13 , 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                            }

                            {
                                GameObject effect = null;
                                string targetParticle = "Prefabs/Particle/Scenario/Scenario_2_2_Electric_Air";
                                effect = Resources.Load(targetParticle) as GameObject;
                                effect = NGUITools.AddChild (illust3.cachedGameObject, effect);
                                ParticleControl particle = effect.GetComponent<ParticleControl>();
                                particle.cachedTransform.localScale = new Vector3(1f,1f,1f);
                                particle.cachedTransform.localPosition = new Vector3(30,140f,0f);
                                particle.SetSortingOrder(characterAreaPanel.sortingOrder+13 , 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                            }
                            // Holds the illustrations for 2.5 s, then moves each by -800 with a
                            // 0.3 time argument instead of 0.5, again staggered by 0.2 s. This
                            // returns them to y -800, still at alpha 1, ready for step 21.
                            yield return new WaitForSeconds(2.5f);

                            illust1.ThisCommonAction.ActionMove(ActionKind.move,ActionType.actionBy,ActionEaseType.easeOut,illust1,new Vector3(0f,-800f,0f),0f,0.3f,null,false,true,1.0f);
                            yield return new WaitForSeconds(0.2f);
                            illust2.ThisCommonAction.ActionMove(ActionKind.move,ActionType.actionBy,ActionEaseType.easeOut,illust2,new Vector3(0f,-800f,0f),0f,0.3f,null,false,true,1.0f);
                            yield return new WaitForSeconds(0.2f);
                            illust3.ThisCommonAction.ActionMove(ActionKind.move,ActionType.actionBy,ActionEaseType.easeOut,illust3,new Vector3(0f,-800f,0f),0f,0.3f,null,false,true,1.0f);
                        }
                    }
                }

                // Step 11 spends 6.8 s in waits (3 + 0.2 + 0.2 + 2.5 + 0.2 + 0.2 + 0.5) before
                // CheckScenarioRator runs and the view control flag is set back to true.
                yield return new WaitForSeconds(0.5f);
                ScenarioManager.Instance.CheckScenarioRator();
                ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl (true,false);
            break;
            case 21:
                // Step 21 makes no CheckScenarioRator call of its own. It raises the illustrations
                // by +800 from y -800 to y 0, then starts a red fade whose finish delegate runs
                // Effect_2_21_DelegateRator, and that coroutine restores the view control and
                // calls CheckScenarioRator.
                ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl (false,false);

                {
                    ScenarioEffectObj illust1 = GetUsedObjectTag(1);
                    {
                        ScenarioEffectObj illust2 = GetUsedObjectTag(2);
                        {
                            ScenarioEffectObj illust3 = GetUsedObjectTag(3);
                            illust1.ThisCommonAction.ActionMove(ActionKind.move,ActionType.actionBy,ActionEaseType.easeOut,illust1,new Vector3(0f,800f,0f),0f,0.5f,null,false,true,1.0f);
                            yield return new WaitForSeconds(0.2f);
                            illust2.ThisCommonAction.ActionMove(ActionKind.move,ActionType.actionBy,ActionEaseType.easeOut,illust2,new Vector3(0f,800f,0f),0f,0.5f,null,false,true,1.0f);
                            yield return new WaitForSeconds(0.2f);
                            illust3.ThisCommonAction.ActionMove(ActionKind.move,ActionType.actionBy,ActionEaseType.easeOut,illust3,new Vector3(0f,800f,0f),0f,0.5f,null,false,true,1.0f);
                        }
                    }
                }

                yield return new WaitForSeconds(1f);

                {
                    ActionFinishDelegate delegateColor = new ActionFinishDelegate(Effect_2_21_Delegate);
                    {
                        // Creates object 4, a white sprite tinted red, scaled 2 and starting at
                        // alpha 0. ActionAlpha fades it to 1 with delegateColor as its finish
                        // delegate. Effect_2_21_DelegateRator reaches the same sprite again
                        // through GetUsedObjectTag(4).
                        ScenarioEffectObj colorBg = GetAbleSprite("ColorBg1Atlas","white",true,14,4);
                        colorBg.ThisSprite.color = Color.red;
                        colorBg.ThisSprite.alpha = 0f;
                        colorBg.cachedTransform.localScale = new Vector3(2f,2f,1f);
                        colorBg.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeInOut,colorBg.ThisWiget ,1f,0f,0.5f,delegateColor);
                    }
                }

            break;
            case 32:
                switch (strEventInfo)
                {
                    case "talk":
                        // "talk" has no animation and continues at once; "finish" waits 1 s and
                        // then ends the scenario with SetScenarioFinish.
                        ScenarioManager.Instance.CheckScenarioRator();
                    break;
                    case "finish":
                        yield return new WaitForSeconds(1f);
                        SetScenarioFinish();
                    break;
                }
            break;
        }
        SetOrderInfos ();
        yield return null;
    }
    /// <summary>
    /// Has the shape ActionFinishDelegate needs. targetObj is not used, and the follow-up work runs
    /// as a coroutine so it can wait.
    /// </summary>
    private void Effect_2_21_Delegate(GameObject targetObj)
    {
        StartCoroutine(Effect_2_21_DelegateRator());
    }
    /// <summary>
    /// Finishes step 21. It fades object 4 back to alpha 0 with no delegate and hides illustrations
    /// 1–3 outright while they sit at y 0. It then pans the view 150 to the right and walks
    /// characters 8–13 to x 530–720 over 2.1–2.5 s. The 2.5 s wait matches the slowest move before
    /// CheckScenarioRator runs and the view control flag goes back to true.
    /// </summary>
    IEnumerator Effect_2_21_DelegateRator()
    {
        {
            ScenarioEffectObj colorBg = GetUsedObjectTag (4);
            colorBg.ThisCommonAction.ActionAlpha(ActionType.actionTo,ActionEaseType.easeInOut,colorBg.ThisWiget ,0f,0f,0.5f);
        }

        GetUsedObjectTag (1).cachedGameObject.SetActive(false);
        GetUsedObjectTag (2).cachedGameObject.SetActive(false);
        GetUsedObjectTag (3).cachedGameObject.SetActive(false);

        SetViewMoveBy(new Vector3(150f,0f,0f),1f,ScenarioEaseType.linear);
        
        SetMoveTo(GetCharacterData(8),new Vector3(570f,GetCharacterData(8).spineTransform.localPosition.y),2.2f,ScenarioEaseType.linear);
        SetMoveTo(GetCharacterData(9),new Vector3(600f,GetCharacterData(9).spineTransform.localPosition.y),2.3f,ScenarioEaseType.linear);
        SetMoveTo(GetCharacterData(10),new Vector3(530f,GetCharacterData(10).spineTransform.localPosition.y),2.1f,ScenarioEaseType.linear);
        
        SetMoveTo(GetCharacterData(11),new Vector3(720f,GetCharacterData(11).spineTransform.localPosition.y),2.4f,ScenarioEaseType.linear);
        SetMoveTo(GetCharacterData(12),new Vector3(700f,GetCharacterData(12).spineTransform.localPosition.y),2.5f,ScenarioEaseType.linear);
        SetMoveTo(GetCharacterData(13),new Vector3(660f,GetCharacterData(13).spineTransform.localPosition.y),2.4f,ScenarioEaseType.linear);
        
        yield return new WaitForSeconds(2.5f);
        ScenarioManager.Instance.CheckScenarioRator();
        ScenarioManager.Instance.lastExecuteMaker.SetScenarioViewControl (true,false);
    }
}
