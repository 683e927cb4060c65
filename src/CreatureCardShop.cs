/*
 * Plays the creature summon cutscene. Two Spine skeletons, the card and the sky, run the animation
 * whose index is the static iPlayCard, and CheckSummonObj is what sets that index. Update drives a
 * timeline from fTimeDel, which OnEnable and OnDisable reset. The camera first turns toward a
 * pivot bone on the card. Once past ShineStartTime it may show a ShineEffect and rises until
 * fTimeFinish, when the object deactivates itself and plays the card-open sounds. Spine events on
 * the card skeleton alternate two sound effects.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

public class CreatureCardShop : Common_Cached
{
    public SkeletonAnimation skelaniCardUp;
    public SkeletonAnimation skelaniSky;

    public Popup_SummonResult Popupt_SummonResult;
    public Camera CamShopEffectCam;

    public Transform gizMoCardTr;
    private Transform camTr;
    public Vector3 vPosToMoveInit;
    /// <summary>
    /// Update does nothing until fTimeDel reaches this many seconds.
    /// </summary>
    public const float fCardLookStartTime = 0.3f;
    /// <summary>
    /// Seconds since the object was enabled; every timeline threshold in Update is compared against
    /// it.
    /// </summary>
    public float fTimeDel;

    public float fSpeedRot = 5f;
    /// <summary>
    /// The camera rises between ShineStartTime and fTimeFinish, about 1.3 seconds with these
    /// defaults.
    /// </summary>
    public float ShineStartTime = 1.5f;
    public float fTimeFinish = 2.8f;

    /// <summary>
    /// OnEnable snaps the camera to this local pose before tweening it toward vPosToMoveInit.
    /// </summary>
    Vector3 vPosStart = new Vector3(0, 100f, -500f);
    Quaternion rotStart = Quaternion.Euler(0, 0, 0);

    private float alphaB;
    /// <summary>
    /// Found by name in Start; Update reads its x each frame, so the card skeleton must contain a
    /// bone named line_pivot_point.
    /// </summary>
    Bone CardPivot;

    /// <summary>
    /// Static, so it is shared by every instance and by EffectSummonEquip. Holds the animation
    /// index, set to the best rolled rarity minus 3 and clamped at 0.
    /// </summary>
    public static int iPlayCard;
    /// <summary>
    /// Cycles 0, 1, 0, … so successive Spine events alternate the two sounds.
    /// </summary>
    int iCntSound;

    bool bAni;

    bool bAnistarted = true;

    /// <summary>
    /// One-shot guard that limits the shine check to once per enable; OnEnable sets it back to
    /// true.
    /// </summary>
    bool bStartCamSecondMove = true;

    public ShineEffect se;

	/// <summary>
	/// Invoked without a null check once ShineStartTime passes, so it must be assigned by then.
	/// Returning true skips the ShineEffect popup.
	/// </summary>
	public bAction callbackFin;

    /// <summary>
    /// Event data is not inspected: the first event plays act_effect1, the second act_effect2, and
    /// the third starts the cycle again.
    /// </summary>
    public void SoundEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		var name = state.GetCurrent(trackIndex).animation.name;
		var paramName = e.ToString();

		switch (iCntSound)
		{
		case 0:
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_SummonShop", "act_effect1", true);
			break;
		case 1:
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_SummonShop", "act_effect2", true);
			break;
		}

		++iCntSound;

		if (iCntSound >= 2) iCntSound = 0;
	}

    void Awake()
    {
        string fileName = "SummonEffect";
        string animName = "Summon1";

        SingleInstance<SpineManager>.Instance.ChangeSpine(skelaniCardUp, animName, fileName, animName);

        animName = "Summon2";

        SingleInstance<SpineManager>.Instance.ChangeSpine(skelaniSky, animName, fileName, animName);

    }

    // Use this for initialization
    void Start()
    {

        camTr = CamShopEffectCam.transform;
        ExposedList<Bone> lstBone = skelaniCardUp.skeleton.Bones;

        for (int i = 0; i < lstBone.Count; i++)
        {
            if (lstBone.Items[i].ToString().CompareTo("line_pivot_point") == 0)
            {
                CardPivot = lstBone.Items[i];
                break;
            }
        }

        // Subscribed in Start rather than OnEnable, so re-enabling the object does not stack
        // duplicate sound handlers.
        this.skelaniCardUp.state.Event += this.SoundEvent;

        this.skelaniCardUp.state.ClearTracks();  //clear out all running animations
        this.skelaniCardUp.state.SetAnimation_AniIndex(0, iPlayCard, false, ref bAni);  //starts playing the given animation, starting at frame 0

        this.skelaniSky.state.ClearTracks();  //clear out all running animations
        this.skelaniSky.state.SetAnimation_AniIndex(0, iPlayCard, false, ref bAni);  //starts playing the given animation, starting at frame 0

        this.skelaniSky.state.End += this.Finish;	//set the callback for when the animation is done playing
    }

	public void Finish(Spine.AnimationState state, int trackIndex)
    {

        bAnistarted = true;

    }

    void OnEnable()
    {
        if (!camTr)
            camTr = CamShopEffectCam.transform;

        fTimeDel = 0f;
        camTr.localRotation = rotStart;
        camTr.localPosition = vPosStart;
        alphaB = 0f;

        CamShopEffectCam.enabled = true;

        MonoSingleInstance<ActionManager>.Instance.MoveTo(vPosToMoveInit, camTr, this, 100f, null, false);

        // On first activation OnEnable runs before Start; if the state is not yet available, Start
        // performs the same track reset.
        if (this.skelaniCardUp.state != null)
        {
            this.skelaniCardUp.state.ClearTracks();  //clear out all running animations
            this.skelaniCardUp.state.SetAnimation_AniIndex(0, iPlayCard, false, ref bAni);  //starts playing the given animation, starting at frame 0

            this.skelaniSky.state.ClearTracks();  //clear out all running animations
            this.skelaniSky.state.SetAnimation_AniIndex(0, iPlayCard, false, ref bAni);  //starts playing the given animation, starting at frame 0
        }

        bStartCamSecondMove = true;

        // The camera clears to a solid colour during the cutscene; Update switches it to
        // depth-only just before it ends.
        CamShopEffectCam.clearFlags = CameraClearFlags.SolidColor;
    }

    void OnDisable()
    {
        fTimeDel = 0f;
        bAnistarted = true;

        CamShopEffectCam.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        fTimeDel += Time.deltaTime;

        if (fTimeDel < fCardLookStartTime)
            return;

        // The look target follows the pivot bone's x on the y axis. For example, bone x 120 places
        // the target at y 70.
        gizMoCardTr.localPosition = new Vector3(0f, CardPivot.x - 50f, -0.1f);

        Quaternion targetRot = Quaternion.LookRotation(gizMoCardTr.localPosition - camTr.localPosition);
        // The interpolation factor is per frame: at 60 fps with fSpeedRot 5 it is about 0.083, so
        // the camera eases toward the target.
        camTr.rotation = Quaternion.Slerp(camTr.rotation, targetRot, Time.deltaTime * fSpeedRot);

        if (fTimeDel > ShineStartTime)
        {
			if (bStartCamSecondMove)
			{
				if (!callbackFin())
				{
					se = PopupInstance<ShineEffect>.Show();
					se.cachedGameObject.layer = LayerMask.NameToLayer("Effect");

					se.SetShineEffect(0f, 1.2f, Popupt_SummonResult.onShineOver, Popupt_SummonResult.onShineFinish, 0.7f);
					se.cachedTransform.localPosition += new Vector3(0f, 0f, -100f);
				}

				bStartCamSecondMove = false;
			}
        }

        // The camera rises 600 units per second; over the default 1.5–2.8 second window that is
        // about 780 units.
        if (fTimeDel > ShineStartTime && fTimeDel < fTimeFinish)
            camTr.localPosition += new Vector3(0f, 600f * Time.deltaTime, 0f);

        if (fTimeDel > fTimeFinish - 0.1f)
        {
            CamShopEffectCam.clearFlags = CameraClearFlags.Depth;
        }

        if (fTimeDel > fTimeFinish)
        {
            if (se != null)
            {
                se.cachedGameObject.layer = LayerMask.NameToLayer("Interface");
            }

            // Deactivating stops Update, so this block runs only once; OnDisable then resets the
            // timer and disables the camera.
            this.cachedGameObject.SetActive(false);

            SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Summon", "summon_card_open", false);
            SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Summon", "summon_effect", false);
        }
    }

    //내부적으로 보인다면 컷씬을 실행합니다.
    internal bool CheckSummonObj(List<CommonObj> RewardList, SummonRarityInterface userPull)
    {
        //보상중의 가장 높은 등급을 가지고있는다.
        int CurrenRarity = 0;
        int MinRarity = 5;
        // With an empty list CurrenRarity stays 0 and the method returns false.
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
            iPlayCard = 0;
            return false;
        }
        else
        {
            //3등급 이상일경우 소환컷씬이 나온다.
            //그와 함께 확률을 돌린다.
            //기본 - 최저 등급이 +1 확률로 플레이해야하는 소환카드가 달라진다.
            int MinRarityCheck = userPull.MinRarity;
            // The pull's minimum rarity is floored at 3. For example, a max reward of 5 with a
            // floor of 3 gives Check_CloneValue 3.
            if (MinRarityCheck <= 3)
                MinRarityCheck = 3;

            //소환구슬일경우에는 보상이 여러개일수 있기때문에 보상아이템중 최고등급에서 플레이어 소환 등급 -1 을 하여 등급차이를 구한다.
            int Check_CloneValue = CurrenRarity - MinRarityCheck + 1;

            //가져온 등급차이를 이용하여 확률값을 구한다.
            List<int> RareLst = SingleInstance<ClientDataManager>.Instance.GetSummonEffect_Rate(Check_CloneValue);
            // The integer overload excludes its upper bound, so the roll is 0 to 98.
            int RateValue = Random.Range(0, 99);
            if (RareLst != null)
            {
                int CheckRate = 0;
                // Walks cumulative thresholds, and each miss lowers the displayed rarity by one.
                // For example, with [60,30,10] and a roll of 75: 60 misses, so rarity goes from 5
                // to 4; 90 hits, so iPlayCard becomes 1. If the list is null, the maximum reward
                // rarity is used unchanged.
                for (int i = 0; i < RareLst.Count; i++)
                {
                    if (RareLst[i] + CheckRate >= RateValue)
                    {
                        break;
                    }
                    else
                    {
                        CurrenRarity--;
                        CheckRate += RareLst[i];
                    }
                }
            }

            iPlayCard = CurrenRarity - 3;
            iPlayCard = System.Math.Max(0, iPlayCard);
            return true;
        }

    }

    public delegate bool bAction();
}
