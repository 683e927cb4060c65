using System.Collections.Generic;
using UnityEngine;
using Spine;

/// <summary>
/// Plays the equipment summon cutscene; the Spine animation's events drive the sounds, the fades
/// and the switch to the looping result animation.
/// </summary>
public class EffectSummonEquip : Common_Cached
{
    public SkeletonAnimation skelEquipAni;

    public Popup_SummonResult Popupt_SummonResult;

    private Transform camTr;
    private float alphaB;

    bool bAni = true;

    int iCntSound;

    private ShineEffect se;
	public CallbackFin mCallbackFin;

	public CallbackFin mCallbackFadeOut;

	// 소리 이벤트를 처리합니다.
	public void AnimationEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        string paramName = e.ToString();
        switch (paramName)
        {
            // After the enter animation, loops the result animation with the same number as the
            // enter clip.
            case "actFinish":
                {
                    // Animation names are 1-based ("enter1", "result1") while iPlayCard is
                    // 0-based.
                    this.skelEquipAni.state.SetAnimation(0, "result" + (CreatureCardShop.iPlayCard + 1).ToString(), true);
                }
                break;

            default:
                break;
        }

        if (paramName.Contains("sound"))
        {
            // Sound events are named "sound/<clip>"; an event with no slash throws on args[1].
            var args = paramName.Split('/');
            SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_SummonShopEquip", args[1], false);
        }

        if (paramName.Contains("Fadein"))
        {
            // Fadein is mapped to the shine on the result popup, assigned in Awake.
            if (mCallbackFin != null)
            {
                mCallbackFin();
            }
        }

        if (paramName.Contains("Fadeout"))
        {
            if (mCallbackFadeOut != null)
            {
                mCallbackFadeOut();
            }
        }
    }

    void Awake()
    {
        //스파인 파일들을 로딩한다.
        string fileName = "SummonEffect";
        string animName = "equipSummonSkel";

        SingleInstance<SpineManager>.Instance.ChangeSpine(skelEquipAni, animName, fileName, animName);

        // Popupt_SummonResult must already be set in the inspector, since Awake reads it.
        mCallbackFin = Popupt_SummonResult.ShineForSummonCardResult;
    }

    void Start()
    {
        this.skelEquipAni.state.Event += AnimationEvent;

        this.skelEquipAni.state.ClearTracks();  //clear out all running animations
        this.skelEquipAni.state.SetAnimation(0, "enter" + (CreatureCardShop.iPlayCard + 1).ToString(), false);  //starts playing the given animation, starting at frame 0

        this.skelEquipAni.state.End += this.Finish;	//set the callback for when the animation is done playing
    }

	public void Finish(Spine.AnimationState state, int trackIndex)
    {

    }

    void OnEnable()
    {
        // The state is null before the skeleton has initialised; the first play is started from
        // Start instead.
        if (this.skelEquipAni.state != null)
        {
            this.skelEquipAni.state.ClearTracks();  //clear out all running animations
            this.skelEquipAni.state.SetAnimation(0, "enter" + (CreatureCardShop.iPlayCard + 1).ToString(), false);  //starts playing the given animation, starting at frame 0
        }

        Popupt_SummonResult.BgSprite_equipSummon.enabled = true;
    }

    void OnDisable()
    {
    }

    //내부적으로 보인다면 컷씬을 실행합니다.
    internal bool CheckSummonObj(List<CommonObj> RewardList, Item_Pull userPull)
    {
        //보상중의 가장 높은 등급을 가지고있는다.
        int CurrenRarity = 0;
        int MinRarity = 5;
        for (int i = 0; i < RewardList.Count; i++)
        {
            if (CurrenRarity <= RewardList[i].ObjectRarity)
                CurrenRarity = RewardList[i].ObjectRarity;

            if (MinRarity >= RewardList[i].ObjectRarity)
                MinRarity = RewardList[i].ObjectRarity;
        }

        //3등급 이하는 소환 컷씬 없이 보상만 보여준다.
        if (CurrenRarity < 3)
        {
            return false;
        }
        else
        {
            //3등급 이상일경우 소환컷씬이 나온다.
            //그와 함께 확률을 돌린다.
            //기본 - 최저 등급이 +1 확률로 플레이해야하는 소환카드가 달라진다.
            int MinRarityCheck = userPull.MinRarity;
            if (MinRarityCheck <= 3)
                MinRarityCheck = 3;

            //소환구슬일경우에는 보상이 여러개일수 있기때문에 보상아이템중 최고등급에서 플레이어 소환 등급 -1 을 하여 등급차이를 구한다.
            int Check_CloneValue = CurrenRarity - userPull.MinRarity + 1;

            //가져온 등급차이를 이용하여 확률값을 구한다.
            List<int> RareLst = SingleInstance<ClientDataManager>.Instance.GetSummonEffect_Rate(Check_CloneValue);
            // Here the upper bound is 100, so the roll spans 0..99.
            int RateValue = Random.Range(0, 100);
            if (RareLst != null)
            {
                int CheckRate = 0;
                for (int i = 0; i < RareLst.Count; i++)
                {
                    if (RareLst[i] + CheckRate >= RateValue)
                    {
                        break;
                    }
                    else
                    {
                        CurrenRarity--;
                        CheckRate = RareLst[i];
                    }
                }
            }

            int CheckCloneValue = CurrenRarity - 3;
            CheckCloneValue = System.Math.Min(0, CheckCloneValue);

            // Every equipment draw that reaches this point plays the first enter/result animation;
            // the rolled rarity does not change the index.
            CreatureCardShop.iPlayCard = 0;
            return true;
        }
    }

    public delegate void CallbackFin();
}
