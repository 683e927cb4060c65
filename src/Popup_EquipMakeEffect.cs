/*
 * Plays the equipment crafting animation and then hands the crafted items to a reward popup.
 * onInit loads a Spine skeleton from an asset bundle and subscribes AniEvent to its events. Each
 * UIUpdate resets the particles and result sprite, copies the bag's object list into DropObj,
 * opens a hidden Popup_SummonResult and starts the "play1" animation. The three light_on events
 * drive flashes, screen shakes and coloured particles. The third also starts EventFinishRoutine,
 * which spins the result sprite in and reveals the reward popup with DropObj.
 */
using UnityEngine;
using System.Collections;
using Spine;
using System.Collections.Generic;

public class Popup_EquipMakeEffect : PopupInstance<Popup_EquipMakeEffect>
{
    public UIPanel SpinePanel;
    public UIPanel EffectPanel;

    SkeletonAnimation MakeSpine;
    Popup_SummonResult SummonPopup = null;

    public ParticleControl MakeEquipEffect;
    public ParticleControl MakeEquipSoul1;
    public ParticleControl MakeEquipSoul2;
    public ParticleControl MakeEquipSoul3;

    public UISprite MakeItemResult;

    static Popup_EquipMakeEffect()
    {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_Equip/Popup_EquipMakeEffect";
    }
    /// <summary>
    /// A snapshot of the bag's object list, taken at each UIUpdate and later passed to the reward
    /// popup.
    /// </summary>
    List<CommonObj> DropObj = new List<CommonObj>();

    protected override void onInit()
    {
        base.onInit();
        string SpineStr = "EquipManufacture_Spine";

        GameObject MakeSpineObj = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>(SpineStr, SpineStr);
        MakeSpineObj = NGUITools.AddChild(SpinePanel.cachedGameObject, MakeSpineObj);

        Transform MakeSpineObjTrans = MakeSpineObj.transform;
        MakeSpineObjTrans.localPosition = new Vector3(0.0f, -150.0f, 0.0f);
        MakeSpineObjTrans.localScale = new Vector3(0.95f, 0.95f, 0.95f);

        MakeSpine = MakeSpineObj.GetComponent<SkeletonAnimation>();
        MakeSpine.customTimeScale = 1.0f;

        // Every Spine event from this skeleton reaches AniEvent through this subscription.
        MakeSpine.state.Event += AniEvent;
    }

    protected override void onStart()
    {
        base.onStart();

        MakeEquipEffect.cachedTransform.localPosition = new Vector3(0.0f, 200.0f, 0.0f);

        // Each soul particle gets a fixed tint: red, blue and yellow, played on light_on1,
        // light_on2 and light_on3.
        MakeEquipSoul1.SetColor(true, Color.red);
        MakeEquipSoul2.SetColor(true, Color.blue);
        MakeEquipSoul3.SetColor(true, Color.yellow);
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

		MakeEquipEffect.SetSortingOrder(EffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		MakeEquipSoul1.SetSortingOrder(EffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
        MakeEquipSoul2.SetSortingOrder(EffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
        MakeEquipSoul3.SetSortingOrder(EffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

        MakeEquipEffect.Stop();
        MakeEquipSoul1.Stop();
        MakeEquipSoul2.Stop();
        MakeEquipSoul3.Stop();

        // The result sprite starts at zero scale, so it stays invisible until EventFinishRoutine
        // grows it.
        MakeItemResult.cachedTransform.localScale = Vector3.zero;

        DropObj.Clear();

        List<CommonObj> DefaultDropObj = AccountManager.Instance.Player.Bag.GetObjs;
        // Elements are copied into DropObj's own list, so replacing or clearing the bag's list
        // afterwards does not change what the reward popup receives.
        for (int i = 0; i < DefaultDropObj.Count; ++i)
        {
            DropObj.Add(DefaultDropObj[i]);
        }

        SummonPopup = PopupInstance<Popup_SummonResult>.Show();
        // The reward popup is opened now but kept inactive until the spin-in passes 30 percent.
        SummonPopup.cachedGameObject.SetActive(false);

        MakeSpine.cachedGameObject.SetActive(true);
        MakeSpine.state.SetAnimation(0, "play1", false);
    }
    protected override void onNotUse()
    {
        base.onNotUse();

        SummonPopup = null;
    }

    private void AniEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        string CurrAnimationName = state.GetCurrent(trackIndex).animation.name;
        string EventName = e.ToString();

        // The main effect plays on every event, including names the switch does not handle.
        MakeEquipEffect.Play();

        switch (EventName)
        {
            case "light_on1":
                PopupInstance<ShineEffect>.Show().SetShineEffect(0.0f, 0.1f, null, null, 0.7f);
                SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_EquipManufacture", "act_effect1", true);
                PopupManager.Instance.SetShakePopup(0.4f, 13.0f);
                MakeEquipSoul1.Play();
                break;
            case "light_on2":
                SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_EquipManufacture", "act_effect1", true);
                PopupInstance<ShineEffect>.Show().SetShineEffect(0.0f, 0.1f, null, null, 0.7f);
                PopupManager.Instance.SetShakePopup(0.4f, 13.0f);
                MakeEquipSoul2.Play();
                break;
            case "light_on3":
                SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_EquipManufacture", "act_effect1", true);
                // The last light uses a longer, stronger shake (0.6, 16) and no shine flash, then
                // starts the finish routine.
                PopupManager.Instance.SetShakePopup(0.6f, 16.0f);
                MakeEquipSoul3.Play();
                StartCoroutine(EventFinishRoutine());
                break;
        }
    }

    IEnumerator EventFinishRoutine()
    {
        // Timing uses realtimeSinceStartup, so the spin-in ignores Time.timeScale.
        float time = Time.realtimeSinceStartup;
        {
            bool IsShine = false;
            float AniTime = 0.7f;
            while (true)
            {
                // Gap runs from 0 to 1 over 0.7 seconds and is clamped to 1, so the exact
                // comparison below does end the loop; at Gap 0.5 the sprite is at scale 0.75 and
                // rotated 540 degrees.
                float Gap = Mathf.Min(1.0f, (Time.realtimeSinceStartup - time) / AniTime);
                {
                    float Scale = 1.5f * Gap;
                    float Rotation = 1080.0f * Gap;

                    MakeItemResult.cachedTransform.localScale = new Vector3(Scale, Scale, Scale);
                    MakeItemResult.cachedTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, Rotation));

                    // The reward popup is shown once, on the first frame past Gap 0.3 (about 0.21
                    // seconds), with this popup passed to setReward.
                    if (Gap > 0.3f && !IsShine)
                    {
                        IsShine = true;
                        SummonPopup.cachedGameObject.SetActive(true);
                        SummonPopup.setReward(DropObj, null, 0, this);
                    }

                    if (Gap == 1.0f)
                        break;

                    yield return null;
                }
            }
        }
    }

    void MakeEquipShineDone()
    {
        onClickExit();
    }
}
