/*
 * Plays another scripted character scene on the shared ScenarioCharacterBasic popup, with five
 * spine characters and a stain sprite over the left illustration. EventFunc opens the popup for
 * talk step 0 and forwards steps 21, 22 and 25 to the active popup. StartEvent stages the
 * characters on "play", and ScenarioEventExecute runs each step's timed movement and effects. The
 * effectSteinSprite field is the state shared across steps: step 21 creates it, step 22 fades it
 * out and step 25 "talk" makes it opaque again. Step 21 therefore has to run before the other two.
 */
using UnityEngine;
using System.Collections;

public class ScenarioCharacterEvent_2_3 : ScenarioCharacterEvent
{
    private UISprite effectSteinSprite;

    static ScenarioCharacterEvent_2_3()
    {
        // Runs once, before the class is first used, to point the shared popup name at this
        // scene's prefab. EventFunc repeats the assignment at step 0.
        PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_3";
    }

    protected override void onInit()
    {
        base.onInit();
    }

    // Use this for initialization
    public override void OnStart()
    {
        base.OnStart();
    }

    /// <summary>
    /// Step 0 opens the popup whatever strEventInfo is, while ScenarioEventExecute's step 0 acts
    /// only on "play". Steps 21 and 22 forward an empty string regardless of the info. Returns
    /// false for every other talkCount, and for step 25 with info other than "talk" or "finish".
    /// </summary>
    public static bool EventFunc(int talkCount, string strEventInfo)
    {
        int mainNo = (int)ScenarioCharacterTable.enumMain.Main_2;
        int subNo = (int)ScenarioTable.EnumTable_2.Character_3;
        bool breakLoop = true;
        switch (talkCount)
        {
            case 0:
            PopupInstance<ScenarioCharacterBasic>._PopupName = "Prefabs/Scenario/CharacterEvent/SernarioCharacterEvent_2_3";
            PopupInstance<ScenarioCharacterBasic>.Show().SetScenarioPlayEvent(mainNo, subNo, talkCount, strEventInfo);
            break;
            case 21:
            case 22:
            PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(mainNo, subNo, talkCount, string.Empty);
            break;
            case 25:
            switch (strEventInfo)
            {
                case "talk":
                PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(mainNo, subNo, talkCount, "talk");
                break;
                case "finish":
                PopupInstance<ScenarioCharacterBasic>.ActivePopup().SetScenarioTalkEvent(mainNo, subNo, talkCount, "finish");
                break;
                default:
                breakLoop = false;
                break;
            }
            break;
            default:
            breakLoop = false;
            break;

        }
        return breakLoop;
    }

    protected override void StartEvent()
    {
        // Only "play" stages the scene. Characters 1 to 4 face right, and character 5 alone faces
        // left and starts in "dead".
        switch (scEventInfo)
        {
            case "play":
            ReadyBg((int)ScenarioCharacterTable.enumMain.Main_2, 1);
            ReadySpineAdd(1, 4, 1, 0, 1.0F);
            ReadySpineAdd(2, 5, 3, 0, 1.0F);
            ReadySpineAdd(3, 1303, 2, 0, 1.0F);
            ReadySpineAdd(4, 2104, 2, 0, 1.0F);
            ReadySpineAdd(5, 2003, 2, 0, 1.0F);

            SetTargetPosition(GetCharacterData(1), new Vector3(-300, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
            SetTargetPosition(GetCharacterData(2), new Vector3(-350, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
            SetTargetPosition(GetCharacterData(3), new Vector3(-400, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
            SetTargetPosition(GetCharacterData(4), new Vector3(-300, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.right);
            SetTargetPosition(GetCharacterData(5), new Vector3(390, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
            GetCharacterData(5).SetAnimation("dead", 1, string.Empty, true);
            break;
        }
        base.StartEvent();
    }

    protected override IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo)
    {
        base.ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo);
        switch (talkCount)
        {
            case 0:
            switch (strEventInfo)
            {
                case "play":
                // Step 0 walks character 3 to x 0 on character 4's row. Six heal particles then
                // appear on character 5, 0.2 s apart, before 5 plays scenario_1 and 4 moves to x
                // 200. In all it waits 1.5 + 1.0 + 6 × 0.2 + 2.0 + 0.5 + 1.5 = 7.7 s before
                // CheckScenarioRator.
                SetViewMoveBy(new Vector3(150, 0, 0), 1.0F, ScenarioEaseType.linear);
                SetMoveTo(GetCharacterData(3), new Vector3(0, GetCharacterData(4).spineTransform.localPosition.y, 0), 1.0F, ScenarioEaseType.linear, true);
                yield return new WaitForSeconds(1.5F);
                GetCharacterData(3).SetAnimation("skill", 1, "idle", true);
                yield return new WaitForSeconds(1.0F);
                for (int i = 0; i < 6; i++)
                {
                    ParticleControl healParticle = null;
                    //이팩트 생성
                    {
                        string targetParticle = "Prefabs/Particle/Scenario/Scenario_2_3_Heal_1";
                        {
                            GameObject effect = Resources.Load(targetParticle) as GameObject;
                            effect = NGUITools.AddChild(GetCharacterData(5).commonCached.cachedGameObject, effect);
                            healParticle = effect.GetComponent<ParticleControl>();
                            // Unity's integer Random.Range excludes its upper bound, so x falls in
                            // 50..249 and y in 0..149, relative to character 5. For example, a
                            // draw of -100 gives x 50.
                            healParticle.cachedTransform.localPosition = new Vector3(Random.Range(-100, 100) + 150, Random.Range(0, 150), 0.0F);
                            // Ten above character 5's sorting order, so each particle draws over
                            // that character.
                            healParticle.SetSortingOrder((GetCharacterData(5).spineSkeleton.cachedRenderer.sortingOrder + 10), 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                        }
                        yield return new WaitForSeconds(0.2F);
                    }
                }
                yield return new WaitForSeconds(2.0F);
                GetCharacterData(5).SetAnimation("scenario_1", 1, "idle", true);
                yield return new WaitForSeconds(0.5F);
                SetMoveTo(GetCharacterData(4), new Vector3(200, GetCharacterData(4).spineTransform.localPosition.y, 0), 1.0F, ScenarioEaseType.linear, true);
                yield return new WaitForSeconds(1.5F);
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                break;
            }
            break;
            case 21:
            {
                // Character 1's position is read before the move, so character 4 stops 100 units
                // to its right at the same height.
                Vector3 toPos = GetCharacterData(1).commonCached.cachedTransform.localPosition;
                MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(false);
                SetMoveTo(GetCharacterData(4), new Vector3(toPos.x + 100, toPos.y, 0), 1.5F, ScenarioEaseType.linear, true);
                SetViewZoom(ScenarioEaseType.easeOut, 1.3F, 1.0F);
                SetViewMoveTo(new Vector3(-420, -100, 0), 1.0F, ScenarioEaseType.linear);
                yield return new WaitForSeconds(2.0F);
            }
            GetCharacterData(4).SetAnimation("scenario_1", 1, "idle", true);
            yield return new WaitForSeconds(2.0F);
            // The stain sprite is created at the very end of the step, after CheckScenarioRator
            // and the return of view control.
            MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
            MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true);
            string FocusAtlasName = "Scenario_Character_4";
            // The atlas is fetched from the asset bundle using the same name for both the bundle
            // and the object.
            UIAtlas atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(FocusAtlasName, FocusAtlasName, true);
            // The sprite is parented to the left illustration rather than this popup, with depth
            // one above that illustration, so it draws over it.
            effectSteinSprite = NGUITools.AddSprite(MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.illustLeft.cachedGameObject, atlas, "setain_flushing", MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.illustLeft.depth + 1);
            effectSteinSprite.cachedTransform.localPosition = new Vector3(237, 510, 0);
            effectSteinSprite.cachedTransform.localScale = new Vector3(0.7F, 0.7F, 1.0F);
            break;
            case 22:
            MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
            {
                // A new Common_Action is added to the sprite's object each time step 22 runs, and
                // it fades the sprite toward 0.
                Common_Action stainAction = effectSteinSprite.cachedGameObject.AddComponent<Common_Action>();
                stainAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, effectSteinSprite, 0.0F, 0.0F, 0.5F);
            }
            break;
            case 25:
            switch (strEventInfo)
            {
                case "talk":
                // Setting alpha directly undoes step 22's fade at once.
                effectSteinSprite.alpha = 1.0F;
                MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
                break;
                case "finish":
                yield return new WaitForSeconds(1.0F);
                SetScenarioFinish();
                break;
            }
            break;
        }

        SetOrderInfos();
        yield return null;
    }
    //시나리오용 이팩트
    void Effect_2_21_Delegate(GameObject targetObj)
    {
        StartCoroutine(Effect_2_21_DelegateRator());
    }

    /// <summary>
    /// Fades the tag-4 object out, sends characters 5, 6 and 7 1000 units along x facing left, and
    /// hides tags 1 to 3. It then moves characters 8 to 13 to x between 330 and 520 on their own
    /// rows over 2.1 to 2.5 s. The 2.5 s wait covers the slowest move before the step advances and
    /// view control returns.
    /// </summary>
    IEnumerator Effect_2_21_DelegateRator()
    {
        {
            ScenarioEffectObj flushingObj = GetUsedObjectTag(4);
            flushingObj.ThisCommonAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeInOut, flushingObj.ThisWiget, 0.0F, 0.0F, 0.5F);
        }
        SetTargetPosition(GetCharacterData(5), new Vector3(1000, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
        SetTargetPosition(GetCharacterData(6), new Vector3(1000, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
        SetTargetPosition(GetCharacterData(7), new Vector3(1000, 0, 0), ScenarioMoveType.moveBy, ScenarioFace.left);
        GetUsedObjectTag(1).cachedGameObject.SetActive(false);
        GetUsedObjectTag(2).cachedGameObject.SetActive(false);
        GetUsedObjectTag(3).cachedGameObject.SetActive(false);
        SetMoveTo(GetCharacterData(8), new Vector3(370, GetCharacterData(8).spineTransform.localPosition.y, 0), 2.2F, ScenarioEaseType.linear, true);
        SetMoveTo(GetCharacterData(9), new Vector3(400, GetCharacterData(9).spineTransform.localPosition.y, 0), 2.3F, ScenarioEaseType.linear, true);
        SetMoveTo(GetCharacterData(10), new Vector3(330, GetCharacterData(10).spineTransform.localPosition.y, 0), 2.1F, ScenarioEaseType.linear, true);
        SetMoveTo(GetCharacterData(11), new Vector3(520, GetCharacterData(11).spineTransform.localPosition.y, 0), 2.4F, ScenarioEaseType.linear, true);
        SetMoveTo(GetCharacterData(12), new Vector3(500, GetCharacterData(12).spineTransform.localPosition.y, 0), 2.5F, ScenarioEaseType.linear, true);
        SetMoveTo(GetCharacterData(13), new Vector3(460, GetCharacterData(13).spineTransform.localPosition.y, 0), 2.4F, ScenarioEaseType.linear, true);
        yield return new WaitForSeconds(2.5F);
        MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
        MonoSingleInstance<ScenarioManager>.Instance.lastExecuteMaker.SetScenarioViewControl(true);
    }

}
