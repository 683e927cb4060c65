/*
 * Presents the before and after option values of an equipment upgrade. onInit collects the per-row
 * value labels and creates two background particles; UIUpdate hides every option widget and the
 * confirm button. setUpgrade fills the rows, restarts the particles tinted by rarity and asks the
 * item cell to run its cover event with StartAni as the callback. StartAni queues one staggered
 * iTween per row, each driving an onUpdateOptionN method that fades the row in. The last tween
 * calls onFinishEvent to show the confirm button and check the tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Popup_EquipUpgradeResult : PopupInstance<Popup_EquipUpgradeResult>
{
    public GameObject ConfirmButton;

    public UILabel[] OptionNameLabel;
    public UILabel[] OptionBeforeUpgradeLabel;

    public GameObject[] OptionUpgradeObj;

    /// <summary>
    /// Filled in onInit from the OptionUpgradeObj children, one entry per matching label, so index
    /// i lines up with row i.
    /// </summary>
    List<UILabel> OptionUpgradeValueLabel;
    List<UILabel> OptionUpgradeAddValueLabel;

    public UISprite[] OptionArrowSprite;

    public UIPanel EffectPanel;
    ParticleControl BackParticle1;
    ParticleControl BackParticle2;

    private Equip _UpgradeEquip;

    /// <summary>
    /// Equal to 1/0.7, so value * AlphaAniTime reaches full alpha at tween value 0.7, and (value -
    /// 0.3) * AlphaAniTime reaches 1 exactly at value 1.0.
    /// </summary>
    float AlphaAniTime;

    static Popup_EquipUpgradeResult()
    {
        _IsPreventTouch = true;
        _IsBg = false;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_Equip/Popup_EquipUpgradeResult";
    }

    Transform UpgradeEquipTrans;
    Cell_SummonResultItem UpgradeCell;
    protected override void onInit()
    {
        base.onInit();

        OptionUpgradeValueLabel = new List<UILabel>();
        OptionUpgradeAddValueLabel = new List<UILabel>();

        // The item cell is found among this popup's existing children rather than created here.
        UpgradeCell = GetComponentInChildren<Cell_SummonResultItem>();

        for (int i = 0; i < OptionUpgradeObj.Length; ++i)
        {
            InitUpgradeLabel(OptionUpgradeObj[i]);
        }

        UpgradeEquipTrans = UpgradeCell.cachedTransform;

        AlphaAniTime = 1.4285715f; //소수값으로 딱딱 나누어 안떨어짐.

        GameObject SummonEffect = Resources.Load("Prefabs/Particle/SummonEffect") as GameObject;
        BackParticle1 = NGUITools.AddChild(EffectPanel.cachedGameObject, SummonEffect).GetComponent<ParticleControl>();

        GameObject CardBgParticle = Resources.Load("Prefabs/Particle/EquipUpgradeBgParticle") as GameObject;
        BackParticle2 = NGUITools.AddChild(EffectPanel.cachedGameObject, CardBgParticle).GetComponent<ParticleControl>();
        BackParticle2.cachedTransform.localPosition = new Vector3(0.0f, 75.0f, 0.0f);
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        UpgradeCell.InitCard();

        for (int i = 0; i < OptionNameLabel.Length; ++i)
        {
            OptionNameLabel[i].alpha = 0.0f;
        }
        for (int i = 0; i < OptionBeforeUpgradeLabel.Length; ++i)
        {
            OptionBeforeUpgradeLabel[i].alpha = 0.0f;                       
        }
        for (int i = 0; i < OptionUpgradeValueLabel.Count; ++i)
        {
            OptionUpgradeValueLabel[i].alpha = 0.0f;
        }
        for (int i = 0; i < OptionUpgradeAddValueLabel.Count; ++i)
        {
            OptionUpgradeAddValueLabel[i].alpha = 0.0f;
        }
        for (int i = 0; i < OptionArrowSprite.Length; ++i)
        {
            OptionArrowSprite[i].alpha = 0.0f;
        }

        // Only x is reset to 0; the cell keeps its y and z.
        UpgradeEquipTrans.localPosition = new Vector3(0.0f, UpgradeEquipTrans.localPosition.y, UpgradeEquipTrans.localPosition.z);
        ConfirmButton.SetActive(false);
    }

    public void setHideUI()
    {
        HideUI();
    }

    void InitUpgradeLabel(GameObject obj)
    {
        UILabel[] Labels = obj.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < Labels.Length; ++i)
        {
            // Labels are picked by GameObject name, and any other child label is ignored.
            switch (Labels[i].name)
            {
                case "UpgradeValue":
                    OptionUpgradeValueLabel.Add(Labels[i]);
                    break;
                case "UpgradeAdd":
                    OptionUpgradeAddValueLabel.Add(Labels[i]);
                    break;
            }
        }
    }

    public void setUpgrade(Equip BeforeEquip, Equip UpgradeEquip)
    {
        // The background particle tint follows the rarity of the equipment before the upgrade.
        BackParticle2.GetComponent<ParticleSystem>().startColor = SingleInstance<GameManager>.Instance.getRarityLabelColor(BeforeEquip.ItemRarity);
        
        BackParticle1.Stop();
        BackParticle2.Stop();

        BackParticle1.SetSortingOrder(EffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
        BackParticle2.SetSortingOrder(EffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
        BackParticle1.Play();
        BackParticle2.Play();

        UpgradeCell.UserItem = UpgradeEquip;
        _UpgradeEquip = UpgradeEquip;

        // Rows are filled up to the smaller of the option count and the row count; UpgradeEquip is
        // read at the same index, so it must have at least as many options as BeforeEquip.
        for (int i = 0; i < BeforeEquip.OptionList.Count && i < OptionBeforeUpgradeLabel.Length; ++i)
        {
            OptionNameLabel[i].text = BeforeEquip.OptionList[i].OptionName;
            OptionBeforeUpgradeLabel[i].text = BeforeEquip.OptionList[i].OptionValueComment;
            OptionUpgradeValueLabel[i].text = UpgradeEquip.OptionList[i].OptionValueComment;

            // Only a changed value gets bonus text; a value going from 120 to 150 shows "(+30)".
            if(UpgradeEquip.OptionList[i].Value != BeforeEquip.OptionList[i].Value)
                OptionUpgradeAddValueLabel[i].text = CommonNew.StrBuilder.AppendFormat("(+{0})", (UpgradeEquip.OptionList[i].Value - BeforeEquip.OptionList[i].Value)).ToString();
            else
                OptionUpgradeAddValueLabel[i].text = string.Empty;

            NGUIManager.WidgetsSort(OptionUpgradeObj[i], 2.0f, UIWidget.Pivot.Right);
        }

        // StartAni runs only when the cell's cover event invokes it.
        UpgradeCell.StartCoverEvent(StartAni);
    }

    public void StartAni()
    {
        bool IsLast = false;
        int count = 0;
        while (true)
        {
            Hashtable hash = new Hashtable();
            hash.Add("looptype", iTween.LoopType.none);
            hash.Add("easetype", iTween.EaseType.easeInOutQuart);
            hash.Add("time", 0.6f);
            // Each row starts 0.3 seconds after the previous one and tweens from 0 to 1 over 0.6
            // seconds.
            hash.Add("delay", 0.3f * count);
            hash.Add("onupdatetarget", cachedGameObject);
            // The update callback is chosen by name: row 0 drives onUpdateOption1 and row 1 drives
            // onUpdateOption2.
            hash.Add("onupdate", CommonNew.StrBuilder.AppendFormat("onUpdateOption{0}", (count + 1)).ToString());
            hash.Add("from", 0.0f);
            hash.Add("to", 1.0f);

            ++count;

            // Only the tween for the last shown row calls onFinishEvent; with 3 options and 2
            // rows, that is the second tween.
            if (count >= _UpgradeEquip.OptionList.Count || count >= OptionBeforeUpgradeLabel.Length)
            {
                hash.Add("oncompletetarget", cachedGameObject);
                hash.Add("oncomplete", "onFinishEvent");
                IsLast = true;
            }

            iTween.ValueTo(cachedGameObject, hash);
            if (IsLast)
                break;
        }

        if(!IsLast)
          onFinishEvent();
    }

    void onFinishAni()
    {
    }

    void onUpdateOption1(float value)
    {
        OptionNameLabel[0].alpha = value * AlphaAniTime;
        OptionBeforeUpgradeLabel[0].alpha = value * AlphaAniTime;
        // Each part starts fading later by its offset: the arrow at value 0.1, the new value at
        // 0.2 and the bonus at 0.3. At value 0.5 the name is at about 0.71 alpha and the bonus at
        // about 0.29.
        OptionArrowSprite[0].alpha = (value - 0.1f) * AlphaAniTime;
        OptionUpgradeValueLabel[0].alpha = (value - 0.2f) * AlphaAniTime;
        OptionUpgradeAddValueLabel[0].alpha = (value - 0.3f) * AlphaAniTime;
    }

    void onUpdateOption2(float value)
    {
        OptionNameLabel[1].alpha = value * AlphaAniTime;
        OptionBeforeUpgradeLabel[1].alpha = value * AlphaAniTime;
        OptionArrowSprite[1].alpha = (value - 0.1f) * AlphaAniTime;
        OptionUpgradeValueLabel[1].alpha = (value - 0.2f) * AlphaAniTime;
        OptionUpgradeAddValueLabel[1].alpha = (value - 0.3f) * AlphaAniTime;
    }

    void onFinishEvent()
    {
        ConfirmButton.SetActive(true);

        // The tutorial is checked only after the confirm button has appeared.
        SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
    }
}
