/*
 * Drives the guild donation popup: guild grade and upgrade progress, week and total donation
 * panels for the player and for the guild, and gold, medal and cash sliders. onInit writes default
 * text and binds each button to a handler by method name. UIUpdate resets which panels show, and
 * onEnter loads data through SetGuildDonationData. Slider handlers snap drags to multiples of each
 * type's minimum donation, block going below today's donated amount and keep the extra amount in a
 * lastSlide field, which the donate button sends to the server. The response clears that amount,
 * refreshes the UI and shows an upgrade effect if the grade changed.
 */
using SimpleJSON;
using System;
using System.Collections;
using UnityEngine;

public class Popup_GuildDonation : Popup_UpDownAnimation<Popup_GuildDonation>
{
    /// <summary>
    /// Donation kinds bound to the three donate buttons; onClickDonationBtn maps GOLD, MEDAL and
    /// CASH to donation numbers 1, 2 and 3, the same numbers used to look up daily donations and
    /// donation limits.
    /// </summary>
    private enum ENUM_DONATION_TYPE
    {
        GOLD, MEDAL, CASH
    }
    /// <summary>
    /// Picks whether a donation panel shows weekly or all-time figures; UpdateDataUI fills one
    /// panel of each pair with each value.
    /// </summary>
    public enum ENUM_TYPE_DATE
    {
        WEEK,
        TOTAL,
    }

    [SerializeField]
    private GuildInfoData guildInfoData;

    [SerializeField]
    private UISprite guildGradeSprite;

    [SerializeField]
    private UISprite guildUpgradeSlideSprite;

    [SerializeField]
    private UILabel guildGradeLabel;

    [SerializeField]
    private UILabel levelTitleLabel;

    [SerializeField]
    private UILabel guildRemainUpgradePointLabel;

    [SerializeField]
    private UILabel guildRemainUpgradePointTitleLabel;

    [SerializeField]
    private UILabel guildPointLabel;

    [SerializeField]
    private UILabel guildConvertCoinLabel;

    [SerializeField]
    private UILabel weeklyGoldLabel;
    [SerializeField]
    private UILabel weeklyMedalLabel;
    [SerializeField]
    private UILabel weeklyCashLabel;

    [SerializeField]
    private UILabel userWeeklyGoldLabel;
    [SerializeField]
    private UILabel userWeeklyMedalLabel;
    [SerializeField]
    private UILabel userWeeklyCashLabel;
    [SerializeField]
    private UILabel userGuildPointLabel;
    [SerializeField]
    private UILabel userConvertCoinLabel;

    [SerializeField]
    private UILabel userDonationTip1Label;
    [SerializeField]
    private UILabel userDonationTip2Label;
    [SerializeField]
    private UILabel userDonationTip3Label;

    /// <summary>
    /// Progress sprites filled in UpdateSlideUI with today's donated amount divided by that type's
    /// daily Max.
    /// </summary>
    [SerializeField]
    private UISprite userDonationGoldSlide;

    [SerializeField]
    private UISprite userDonationMedalSlide;

    [SerializeField]
    private UISprite userDonationCashSlide;

    [SerializeField]
    private UIButton weeklyDonationLeftBtn;
    [SerializeField]
    private UIButton weeklyDonationRightBtn;
    [SerializeField]
    private UIButton userWeeklyDonationLeftBtn;
    [SerializeField]
    private UIButton userWeeklyDonationRightBtn;
    [SerializeField]
    private UIButton goldDonationBtn;
    [SerializeField]
    private UIButton medalDonationBtn;
    [SerializeField]
    private UIButton cashDonationBtn;

    /// <summary>
    /// Their 0 to 1 values are turned into donation amounts by the matching on...SlideValueChange
    /// handler, which may push the value back to the last accepted step.
    /// </summary>
    [SerializeField]
    private UISlider slideGold;

    [SerializeField]
    private UISlider slideMedal;

    [SerializeField]
    private UISlider slideDia;

    /// <summary>
    /// Player donation panels for the week and for all time; only one is active once a slide
    /// finishes, and myWeekDataMoveRator swaps them.
    /// </summary>
    [SerializeField]
    private Area_MyDonation myWeekData;

    [SerializeField]
    private Area_MyDonation myTotalData;

    /// <summary>
    /// Guild donation panels, swapped the same way as the player ones but sliding 700 units instead
    /// of 600.
    /// </summary>
    [SerializeField]
    private Area_GuildDonation guildWeekData;

    [SerializeField]
    private Area_GuildDonation guildTotalData;

    [SerializeField]
    private UILabel todayDonateGoldLabel;

    [SerializeField]
    private UILabel todayDonateMedalLabel;

    [SerializeField]
    private UILabel todayDonateDiaLabel;
    

    /// <summary>
    /// Player panel currently on screen; myWeekDataMoveRator compares against it to pick the other
    /// panel and replaces it when the slide ends.
    /// </summary>
    private Area_MyDonation nowMyTargetMyData;

    private Area_GuildDonation nowGuildTargetMyData;

    /// <summary>
    /// Running slide coroutines, kept so a new click or InitGuildUIData can stop one before
    /// starting another.
    /// </summary>
    private IEnumerator myDataRator;
    private IEnumerator guildDataRator;

    /// <summary>
    /// Guild grade read just before a donation request; ResponseGuildDonation compares it with the
    /// grade after the refresh to decide whether to show the upgrade effect.
    /// </summary>
    private Guild.ENUM_GUILD_GRADE prevGuildGrade;



    // 최소기부 제한
    private int minDominateGold;
    /// <summary>
    /// With minDominateGold above, amounts of each type already donated today, read in
    /// UpdateSlideUI; a slider total may not go below them, and the pending extra amount is
    /// measured from them.
    /// </summary>
    private int minDominateMedal;
    private int minDominateDia;

    // 강제 맥스값 지정
    private float maxRageGold = 0;
    /// <summary>
    /// With maxRageGold above, slider positions (0 to 1) of the last accepted step; a rejected drag
    /// puts the slider back here.
    /// </summary>
    private float maxRageMedal = 0;
    private float maxRageCash = 0;

    // 슬라이드 확정값
    private int lastSlideGold = 0;
    /// <summary>
    /// With lastSlideGold above, the extra amount per type to donate on top of today's donations;
    /// the donate button sends it as donation_count, and a successful response sets it back to 0.
    /// </summary>
    private int lastSlideMedal = 0;
    private int lastSlideCash = 0;

    /// <summary>
    /// Set on the first UpdateSlideUI call so tip text and slider start positions are written once;
    /// refreshes after a donation leave the slider positions alone.
    /// </summary>
    private bool isOnceSlideUI = false;

    /// <summary>
    /// Assigned in UpdateDataUI and read by UpdateSlideUI, the slider handlers and
    /// onClickDonationBtn, so UpdateDataUI has to run before them.
    /// </summary>
    private UserGuild myUserGuildData;
    private GuildData myGuildData;

    private UICamera uiCamera = null;

    /// <summary>
    /// Donation number (1 to 3) of the request in flight, 0 otherwise; tells ResponseGuildDonation
    /// which lastSlide value to clear.
    /// </summary>
    private int lastDonateType = 0;

    /// <summary>
    /// Sets the static PopupInstance options for this popup type, including the prefab resource
    /// path it is loaded from.
    /// </summary>
    static Popup_GuildDonation()
    {
        PopupInstance<Popup_GuildDonation>._IsPreventTouch = true;
        PopupInstance<Popup_GuildDonation>._IsBg = false;
        PopupInstance<Popup_GuildDonation>._IsBgExit = false;
        PopupInstance<Popup_GuildDonation>._PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildDonation/Popup_GuildDonation";
    }

    /// <summary>
    /// Zeroes the slider state fields, writes default grade and label text, and binds every button.
    /// Each EventDelegate names a private handler by string and fills its single parameter: the
    /// left and right buttons pass true and false, and the donate buttons pass their donation type.
    /// Because the handler is found by name, renaming one breaks its binding without a compile
    /// error.
    /// </summary>
    protected override void onInit()
    {
        base.onInit();

        // 초기화
        this.maxRageGold = 0;
        this.maxRageMedal = 0;
        this.maxRageCash = 0;
        this.lastSlideGold = 0;
        this.lastSlideMedal = 0;
        this.lastSlideCash = 0;


        Guild.ENUM_GUILD_GRADE guildGrade = Guild.ENUM_GUILD_GRADE.GOLD;
        SingleInstance<GameManager>.Instance.SetGuildGradeMark(this.guildGradeSprite, guildGrade);
        SingleInstance<GameManager>.Instance.SetGuildGradeName(this.guildGradeLabel, guildGrade);
        Vector3 position = this.guildGradeLabel.cachedTransform.localPosition;
        // Places the level title 5 units right of the grade label's right edge, taken as the
        // label's x plus its width.
        float num = position.x + (float)this.guildGradeLabel.width + 5f; // 이름 라벨 띄우기
        position = this.levelTitleLabel.cachedTransform.localPosition;
        position.x = num;
        this.levelTitleLabel.cachedTransform.localPosition = position;


        int remainPoint = 1004;

        this.guildRemainUpgradePointLabel.text = CommonNew.StrBuilder.Append(SingleInstance<StringManager>.Instance.getString("GuildRemainUpdragePoint"))
            .AppendFormat(" {0}pt", remainPoint.ToString("N0")).ToString();


        int guildPoint = 12345;
        this.guildPointLabel.text = string.Format("{0}pt", guildPoint.ToString("N0"));

        int convertCoin = 210000;
        this.guildConvertCoinLabel.text = CommonNew.StrBuilder.AppendFormat("{0}pt", convertCoin.ToString("N0")).ToString();

        this.guildUpgradeSlideSprite.fillAmount = 0.5f;

        int weeklyMaxValue = 999999;
        this.weeklyGoldLabel.text = weeklyMaxValue.ToString("N0");
        this.weeklyMedalLabel.text = weeklyMaxValue.ToString("N0");
        this.weeklyCashLabel.text = weeklyMaxValue.ToString("N0");

        this.userWeeklyGoldLabel.text = weeklyMaxValue.ToString("N0");
        this.userWeeklyMedalLabel.text = weeklyMaxValue.ToString("N0");
        this.userWeeklyCashLabel.text = weeklyMaxValue.ToString("N0");
        this.userGuildPointLabel.text = weeklyMaxValue.ToString("N0");
        this.userConvertCoinLabel.text = weeklyMaxValue.ToString("N0");

        this.todayDonateGoldLabel.text = "0";
        this.todayDonateMedalLabel.text = "0";
        this.todayDonateDiaLabel.text = "0";

        // weeklyDonationLeftBtn weeklyDonationRightBtn userWeeklyDonationLeftBtn userWeeklyDonationRightBtn goldDonationBtn medalDonationBtn cashDonationBtn
        EventDelegate del01 = new EventDelegate();
        del01.Set(this, "onClickWeeklyDonationBtn");
        del01.parameters[0].value = true;
        this.weeklyDonationLeftBtn.onClick.Add(del01);

        EventDelegate del02 = new EventDelegate();
        del02.Set(this, "onClickWeeklyDonationBtn");
        del02.parameters[0].value = false;
        this.weeklyDonationRightBtn.onClick.Add(del02);


        EventDelegate del03 = new EventDelegate();
        del03.Set(this, "onClickUserWeeklyDonationBtn");
        del03.parameters[0].value = true;
        this.userWeeklyDonationLeftBtn.onClick.Add(del03);

        EventDelegate del04 = new EventDelegate();
        del04.Set(this, "onClickUserWeeklyDonationBtn");
        del04.parameters[0].value = false;
        this.userWeeklyDonationRightBtn.onClick.Add(del04);


        EventDelegate del05 = new EventDelegate();
        del05.Set(this, "onClickDonationBtn");
        del05.parameters[0].value = ENUM_DONATION_TYPE.GOLD;
        this.goldDonationBtn.onClick.Add(del05);

        EventDelegate del06 = new EventDelegate();
        del06.Set(this, "onClickDonationBtn");
        del06.parameters[0].value = ENUM_DONATION_TYPE.MEDAL;
        this.medalDonationBtn.onClick.Add(del06);

        EventDelegate del07 = new EventDelegate();
        del07.Set(this, "onClickDonationBtn");
        del07.parameters[0].value = ENUM_DONATION_TYPE.CASH;
        this.cashDonationBtn.onClick.Add(del07);



    }

    protected override void onStart()
    {
        base.onStart();
    }

    /// <summary>
    /// Adds the navigation bar with the donate title and the gold, cash, garnet and guild coin
    /// currency displays, sets the background and puts both panel pairs back to the week view.
    /// </summary>
    protected override void UIUpdate()
    {
        base.UIUpdate();


        this.popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("GuildDonate"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, new Item.ENUM_ITEM_BUY_TYPE[]
		{
            Item.ENUM_ITEM_BUY_TYPE.GOLD,
			Item.ENUM_ITEM_BUY_TYPE.CASH,
			Item.ENUM_ITEM_BUY_TYPE.GARNET,
            Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN
        });

        this.popupScript.setBackGround();

        InitGuildUIData();
    }

    protected override void FinishMoveOn()
    {
        base.FinishMoveOn();

        HideUI();
    }

    /// <summary>
    /// Reloads donation data on every entry. The UICamera on the main camera is fetched only while
    /// the cached reference is null, and its touchDragThreshold is set to 0 at that time.
    /// </summary>
    protected override void onEnter()
    {
        base.onEnter();

        SetGuildDonationData();

        if (this.uiCamera == null)
        {
            uiCamera = Camera.main.gameObject.GetComponent<UICamera>();

            // 드래그 OFF
            this.uiCamera.touchDragThreshold = 0;
        }
    }

    /// <summary>
    /// After the base exit handling, asks GuildManager to refresh the guild lobby data.
    /// </summary>
    protected override void onClickExit()
    {
        base.onClickExit();

        SingleInstance<GuildManager>.Instance.GuildLobbyDataUpdate();
    }

    /// <summary>
    /// Stops any running slide coroutine and puts both panel pairs back on their week panel at
    /// fixed positions (player at y 164, guild at y 20), hiding the total panels. Stopping first
    /// matters because a coroutine left running would keep moving the panels and would later
    /// overwrite the current-panel field.
    /// </summary>
    private void InitGuildUIData()
    {
        if (this.myDataRator != null)
        {
            StopCoroutine(this.myDataRator);
            this.myDataRator = null;
        }
        this.nowMyTargetMyData = myWeekData;
        this.myWeekData.cachedTransform.localPosition = new Vector3(0, 164f, 0);
        this.myWeekData.cachedGameObject.SetActive(true);
        this.myTotalData.cachedGameObject.SetActive(false);

        if (this.guildDataRator != null)
        {
            StopCoroutine(this.guildDataRator);
            this.guildDataRator = null;
        }
        this.nowGuildTargetMyData = guildWeekData;
        this.guildWeekData.cachedTransform.localPosition = new Vector3(0, 20f, 0f);
        this.guildWeekData.cachedGameObject.SetActive(true);
        this.guildTotalData.cachedGameObject.SetActive(false);
    }

    /// <summary>
    /// UpdateDataUI must run before UpdateSlideUI, which reads the myUserGuildData that
    /// UpdateDataUI assigns.
    /// </summary>
    private void SetGuildDonationData()
    {
        UpdateDataUI();
        UpdateSlideUI();
    }

    /// <summary>
    /// Re-reads the player's guild membership and the guild data, then fills the guild info, grade
    /// mark and name, point and coin labels, the upgrade bar and all four donation panels.
    /// </summary>
    private void UpdateDataUI()
    {
        myUserGuildData = MonoSingleInstance<AccountManager>.Instance.Player.UserGuildData;
        myGuildData = SingleInstance<GuildManager>.Instance.PlayerGuildData;

        guildInfoData.SetGuildData(this.myGuildData, GuildInfoData.ENUM_GUILD_SUBTITLE_TYPE.MASTER_NAME, GuildInfoData.ENUM_GUILD_HUMAN_POSITION.RIGHT);

        SingleInstance<GameManager>.Instance.SetGuildGradeMark(this.guildGradeSprite, myGuildData.GuildInfo.Grade);
        SingleInstance<GameManager>.Instance.SetGuildGradeName(this.guildGradeLabel, myGuildData.GuildInfo.Grade);
        // Puts the level title 10 units right of and 4 units below the grade label's right edge.
        this.levelTitleLabel.cachedTransform.localPosition = this.guildGradeLabel.cachedTransform.localPosition + new Vector3(guildGradeLabel.width + 10, -4, 0);

        // 길드 포인트 / 업그레이드 진행상황
        int accruePoint = myGuildData.GuildInfo.AccruePoint;

        int differenceValue = 0;
        // Point threshold of the next grade. A result of 0 is treated as max grade: the bar is
        // full and differenceValue stays 0.
        int nextGuildPoint = SingleInstance<ClientDataManager>.Instance.getGuildPointData((((int)myGuildData.GuildInfo.Grade) + 1));

        if (nextGuildPoint == 0)
        {
            // MAX GRADE
            this.guildUpgradeSlideSprite.fillAmount = 1f;
        }
        else
        {
            // Progress is measured within the current grade's band. Example: current grade
            // threshold 1000, next 3000, accrued 2000 gives differenceValue 1000 and fill (2000 -
            // 1000) / (3000 - 1000) = 0.5.
            differenceValue = nextGuildPoint - accruePoint;

            float prevGuildPoint = SingleInstance<ClientDataManager>.Instance.getGuildPointData(((int)myGuildData.GuildInfo.Grade));
            float nextPoint = (nextGuildPoint - prevGuildPoint);
            float nowPoint = (accruePoint - prevGuildPoint);

            this.guildUpgradeSlideSprite.fillAmount = nowPoint / nextPoint;
        }

        this.guildPointLabel.text = CommonNew.StrBuilder2.AppendFormat("{0}pt", accruePoint).ToString();
        this.guildRemainUpgradePointLabel.text = CommonNew.StrBuilder2.AppendFormat("{0}pt", differenceValue).ToString();

        // 다음 업그레이드까지 남은 거리 포지션 조정
        this.guildRemainUpgradePointTitleLabel.cachedTransform.localPosition = new Vector3(257, 103, 0);

        this.guildConvertCoinLabel.text = CommonNew.StrBuilder2.AppendFormat("{0}coin", myGuildData.GuildInfo.AccrueCoin).ToString();

        myWeekData.SetMyDonationData(ENUM_TYPE_DATE.WEEK, this.myUserGuildData);
        myTotalData.SetMyDonationData(ENUM_TYPE_DATE.TOTAL, this.myUserGuildData);

        guildWeekData.SetGuildDonationData(ENUM_TYPE_DATE.WEEK, this.myGuildData.GuildInfo);
        guildTotalData.SetGuildDonationData(ENUM_TYPE_DATE.TOTAL, this.myGuildData.GuildInfo);
    }

    /// <summary>
    /// Shows the pending extra amounts, then fills each progress sprite with today's donated amount
    /// divided by that type's daily Max. For example, 4000 gold donated against a Max of 32000
    /// gives a fill of 0.125.
    /// </summary>
    private void UpdateSlideUI()
    {
        // 슬라이드
        todayDonateGoldLabel.text = this.lastSlideGold.ToString();
        todayDonateMedalLabel.text = this.lastSlideMedal.ToString();
        todayDonateDiaLabel.text = this.lastSlideCash.ToString();

        // 오늘 최소기부 획득량
        minDominateGold = myUserGuildData.getDailyDonationData(1);
        minDominateMedal = myUserGuildData.getDailyDonationData(2);
        minDominateDia = myUserGuildData.getDailyDonationData(3);

        // 오늘 총 기부 가능량
        int max;
        max = SingleInstance<ClientDataManager>.Instance.getGuildDonationData(1).Max;

        int garnetMax;
        garnetMax = SingleInstance<ClientDataManager>.Instance.getGuildDonationData(2).Max;

        int cashMax;
        cashMax = SingleInstance<ClientDataManager>.Instance.getGuildDonationData(3).Max;

        // 슬라이드 세팅
        float slideGoldValue = (float)minDominateGold / max;
        float slideMedalValue = (float)minDominateMedal / garnetMax;
        float slideDiaValue = (float)minDominateDia / cashMax;


        this.userDonationGoldSlide.fillAmount = slideGoldValue;
        this.userDonationMedalSlide.fillAmount = slideMedalValue;
        this.userDonationCashSlide.fillAmount = slideDiaValue;

        // Only on the first call, this formats the three tip labels from one template with each
        // type's Min and Max. It also starts each slider at today's donated fraction. Storing that
        // fraction in maxRage makes it the position a rejected drag returns to.
        if (isOnceSlideUI == false)
        {
            isOnceSlideUI = true;

            // 팝업 기부 가이드
            string gold = SingleInstance<StringManager>.Instance.getString("GOLD");
            string medal = SingleInstance<StringManager>.Instance.getString("Medal");
            string cash = SingleInstance<StringManager>.Instance.getString("CASH");

            userDonationTip1Label.text = CommonNew.StrBuilder2.AppendFormat(
                SingleInstance<StringManager>.Instance.getString("GuildDominateTip"),
                SingleInstance<ClientDataManager>.Instance.getGuildDonationData(1).Min,
                gold,
                SingleInstance<ClientDataManager>.Instance.getGuildDonationData(1).Max,
                gold).ToString();

            userDonationTip2Label.text = CommonNew.StrBuilder2.AppendFormat(
                SingleInstance<StringManager>.Instance.getString("GuildDominateTip"),
                SingleInstance<ClientDataManager>.Instance.getGuildDonationData(2).Min,
                medal,
                SingleInstance<ClientDataManager>.Instance.getGuildDonationData(2).Max,
                medal).ToString();

            userDonationTip3Label.text = CommonNew.StrBuilder2.AppendFormat(
                SingleInstance<StringManager>.Instance.getString("GuildDominateTip"),
                SingleInstance<ClientDataManager>.Instance.getGuildDonationData(3).Min,
                cash,
                SingleInstance<ClientDataManager>.Instance.getGuildDonationData(3).Max,
                cash).ToString();

            // 슬라이드 기본값
            this.slideGold.value = slideGoldValue;
            this.slideMedal.value = slideMedalValue;
            this.slideDia.value = slideDiaValue;

            this.maxRageGold = slideGold.value;
            this.maxRageMedal = slideMedal.value;
            this.maxRageCash = slideDia.value;
        }

    }

    /// <summary>
    /// Slides the current player panel 600 units out (right when moveToRight, else left) while the
    /// other panel comes in from the opposite side to take the current panel's start position.
    /// Easing is 1 - cos(t * pi / 2) over 0.2 s, so motion starts slow; at half time the panels
    /// have covered about 0.29 of the distance. On the last frame the timer is clamped so both land
    /// exactly, the old panel is hidden, the current-panel field is swapped and the buttons
    /// disabled by the click handler are re-enabled.
    /// </summary>
    private IEnumerator myWeekDataMoveRator(bool moveToRight)
    {
        // 현재
        Area_MyDonation nowTarget = this.nowMyTargetMyData;

        // 다음
        Area_MyDonation nextTarget = null;
        if (nowTarget == this.myWeekData)
        {
            nextTarget = this.myTotalData;
        }
        else
        {
            nextTarget = this.myWeekData;
        }
        // Activated before the loop so it is visible while moving in.
        nextTarget.cachedGameObject.SetActive(true);

        // 현재
        Vector3 nowStartPos = nowTarget.cachedTransform.localPosition;
        Vector3 nowEndPos = Vector3.zero;

        // 다음
        Vector3 nextStartPos = Vector3.zero;
        // Captured before the loop, since nowTarget's position changes every frame.
        Vector3 nextEndPos = nowTarget.cachedTransform.localPosition;

        if (moveToRight)
        {
            nowEndPos = nowTarget.cachedTransform.localPosition + new Vector3(600f, 0f, 0f);
            nextStartPos = nowTarget.cachedTransform.localPosition + new Vector3(-600f, 0f, 0f);
        }
        else
        {
            nowEndPos = nowTarget.cachedTransform.localPosition + new Vector3(-600f, 0f, 0f);
            nextStartPos = nowTarget.cachedTransform.localPosition + new Vector3(600f, 0f, 0f);
        }

        float timer = 0f;
        float duration = 0.2f;
        while (true)
        {
            bool isFinish = false;
            timer += Time.deltaTime;
            if (timer > duration)
            {
                timer = duration;
                isFinish = true;
            }

            float t = timer / duration;
            t = 1f - Mathf.Cos(t * 3.14159274f * 0.5f);

            nowTarget.cachedTransform.localPosition = Vector3.Lerp(nowStartPos, nowEndPos, t);
            nextTarget.cachedTransform.localPosition = Vector3.Lerp(nextStartPos, nextEndPos, t);
            if (isFinish)
            {
                nowTarget.cachedGameObject.SetActive(false);

                this.nowMyTargetMyData = nextTarget;

                this.userWeeklyDonationLeftBtn.isEnabled = true;
                this.userWeeklyDonationRightBtn.isEnabled = true;

                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Same slide as myWeekDataMoveRator for the guild panels, with a 700-unit offset; at the end
    /// it re-enables the guild week buttons.
    /// </summary>
    private IEnumerator guildWeekDataMoveRator(bool moveToRight)
    {
        // 현재
        Area_GuildDonation nowTarget = nowGuildTargetMyData;

        // 다음
        Area_GuildDonation nextTarget = null;
        if (nowTarget == guildWeekData)
        {
            nextTarget = guildTotalData;
        }
        else
        {
            nextTarget = guildWeekData;
        }
        nextTarget.cachedGameObject.SetActive(true);

        // 현재
        Vector3 nowStartPos = nowTarget.cachedTransform.localPosition;
        Vector3 nowEndPos = Vector3.zero;

        // 다음
        Vector3 nextStartPos = Vector3.zero;
        Vector3 nextEndPos = nowTarget.cachedTransform.localPosition;

        if (moveToRight)
        {
            nowEndPos = nowTarget.cachedTransform.localPosition + new Vector3(700f, 0f, 0f);
            nextStartPos = nowTarget.cachedTransform.localPosition + new Vector3(-700f, 0f, 0f);
        }
        else
        {
            nowEndPos = nowTarget.cachedTransform.localPosition + new Vector3(-700f, 0f, 0f);
            nextStartPos = nowTarget.cachedTransform.localPosition + new Vector3(700f, 0f, 0f);
        }

        float timer = 0f;
        float duration = 0.2f;
        while (true)
        {
            bool isFinish = false;
            timer += Time.deltaTime;
            if (timer > duration)
            {
                timer = duration;
                isFinish = true;
            }

            float t = timer / duration;
            t = 1f - Mathf.Cos(t * 3.14159274f * 0.5f);

            nowTarget.cachedTransform.localPosition = Vector3.Lerp(nowStartPos, nowEndPos, t);
            nextTarget.cachedTransform.localPosition = Vector3.Lerp(nextStartPos, nextEndPos, t);
            if (isFinish)
            {
                nowTarget.cachedGameObject.SetActive(false);

                this.nowGuildTargetMyData = nextTarget;

                this.weeklyDonationLeftBtn.isEnabled = true;
                this.weeklyDonationRightBtn.isEnabled = true;

                break;
            }

            yield return null;
        }
    }
    
    
    


    // 슬라이드 바꼈을때
    public void onGoldSlideValueChange(float value)
    {
        // 최대 / 최소 = 배율
        int max = SingleInstance<ClientDataManager>.Instance.getGuildDonationData(1).Max;
        // Number of Min-sized steps across the slider; Max / Min is integer division, so Max 32000
        // and Min 1000 give 32. The 0 to 1 value is rounded to a whole step and multiplied back by
        // Min. For example, value 0.5 gives step 16 and calcValue 16000, today's total including
        // what was already donated.
        float increaseMax = max / SingleInstance<ClientDataManager>.Instance.getGuildDonationData(1).Min;

        // value를 배율로 변경
        float roundValue = Mathf.Round(value * increaseMax);
        // 변경된 배율이 0~32사이의 최소값으로 잡힐 때 값
        int calcValue = (int)(roundValue * SingleInstance<ClientDataManager>.Instance.getGuildDonationData(1).Min);

        // isMin: the chosen total is at least what was donated today; a smaller total is rejected.
        bool isMin = false; // 최소값 도달
        if (calcValue >= minDominateGold)
        {
            isMin = true;
        }

        bool isValue = false; // 최대값 도달
        // isValue: the extra part, total minus today's donations, fits in the player's gold.
        if (calcValue - minDominateGold <= MonoSingleInstance<AccountManager>.Instance.Player.Gold.Value)
        {
            isValue = true;
        }

        // Accepted. With 4000 already donated and the example total of 16000, lastSlideGold
        // becomes 12000 and maxRageGold 16 / 32 = 0.5, and the slider snaps to that step.
        if (isMin && (isValue == true))
        {
            lastSlideGold = calcValue - myUserGuildData.getDailyDonationData(1);
            todayDonateGoldLabel.text = lastSlideGold.ToString();
            this.maxRageGold = (float)roundValue / (float)increaseMax;
            this.slideGold.value = maxRageGold;
        }
        else
        {
            // Rejected: the slider goes back to the last accepted position; if neither flag holds,
            // lastSlideGold keeps its previous value.
            this.slideGold.value = maxRageGold;

            if (isMin)
            {
                // 보유량이 남았을 경우
                int calcMax = SingleInstance<ClientDataManager>.Instance.getGuildDonationData(1).Max - minDominateGold;
                int playerGold = MonoSingleInstance<AccountManager>.Instance.Player.Gold.Value;

                // The player lacks the gold for the chosen step, so the pending amount becomes the
                // most that fits both today's remaining allowance and the player's gold, rounded
                // down to a multiple of Min. Example: Max 32000, 4000 donated and 12500 gold give
                // min(28000, 12000) = 12000.
                playerGold = playerGold - (playerGold % SingleInstance<ClientDataManager>.Instance.getGuildDonationData(1).Min);

                lastSlideGold = Mathf.Min(calcMax, playerGold);
                todayDonateGoldLabel.text = lastSlideGold.ToString();
            }
            else if (isValue)
            {
                // 최소기부를 안했을 경우
                lastSlideGold = 0;
                todayDonateGoldLabel.text = lastSlideGold.ToString();
            }
        }
    }

    public void onMedalSlideValueChange(float value)
    {
        // 최대 / 최소 = 배율
        int max = SingleInstance<ClientDataManager>.Instance.getGuildDonationData(2).Max;
        // Same rules as the gold handler for donation number 2, checked against the player's
        // Garnet balance and the medal slider.
        float increaseMax = max / SingleInstance<ClientDataManager>.Instance.getGuildDonationData(2).Min;

        // value를 배율로 변경
        float roundValue = Mathf.Round(value * increaseMax);
        // 변경된 배율이 0~32사이의 최소값으로 잡힐 때 값
        int calcValue = (int)(roundValue * SingleInstance<ClientDataManager>.Instance.getGuildDonationData(2).Min);

        bool isMin = false; // 최소값 도달
        if (calcValue >= minDominateMedal)
        {
            isMin = true;
        }

        bool isValue = false; // 최대값 도달
        if (calcValue - minDominateMedal <= MonoSingleInstance<AccountManager>.Instance.Player.Garnet.Value)
        {
            isValue = true;
        }

        if (isMin && (isValue == true))
        {
            lastSlideMedal = calcValue - myUserGuildData.getDailyDonationData(2);
            todayDonateMedalLabel.text = lastSlideMedal.ToString();
            this.maxRageMedal = (float)roundValue / (float)increaseMax;
            this.slideMedal.value = maxRageMedal;
        }
        else
        {
            this.slideMedal.value = maxRageMedal;

            if (isMin)
            {
                // 보유량이 남았을 경우
                int calcMax = SingleInstance<ClientDataManager>.Instance.getGuildDonationData(2).Max - minDominateMedal;
                int playerMedal = MonoSingleInstance<AccountManager>.Instance.Player.Garnet.Value;

                // Rounded down to a multiple of the medal Min before taking the smaller of
                // allowance and balance.
                playerMedal = playerMedal - (playerMedal % SingleInstance<ClientDataManager>.Instance.getGuildDonationData(2).Min);

                lastSlideMedal = Mathf.Min(calcMax, playerMedal);
                todayDonateMedalLabel.text = lastSlideMedal.ToString();
            }
            else if (isValue)
            {
                // 최소기부를 안했을 경우
                lastSlideMedal = 0;
                todayDonateMedalLabel.text = lastSlideMedal.ToString();
            }
        }

    }

    public void onCashSlideValueChange(float value)
    {
        // 최대 / 최소 = 배율
        int max = SingleInstance<ClientDataManager>.Instance.getGuildDonationData(3).Max;
        // Same rules as the gold handler for donation number 3, checked against Player.Cash, which
        // is read as a plain int rather than through Value.
        float increaseMax = max / SingleInstance<ClientDataManager>.Instance.getGuildDonationData(3).Min;

        // value를 배율로 변경
        float roundValue = Mathf.Round(value * increaseMax);
        // 변경된 배율이 0~32사이의 최소값으로 잡힐 때 값
        int calcValue = (int)(roundValue * SingleInstance<ClientDataManager>.Instance.getGuildDonationData(3).Min);

        bool isMin = false; // 최소값 도달
        if (calcValue >= minDominateDia)
        {
            isMin = true;
        }

        bool isValue = false; // 최대값 도달
        if (calcValue - minDominateDia <= MonoSingleInstance<AccountManager>.Instance.Player.Cash)
        {
            isValue = true;
        }

        if (isMin && (isValue == true))
        {
            lastSlideCash = calcValue - myUserGuildData.getDailyDonationData(3);
            todayDonateDiaLabel.text = lastSlideCash.ToString();
            this.maxRageCash = (float)roundValue / (float)increaseMax;
            this.slideDia.value = maxRageCash;
        }
        else
        {
            this.slideDia.value = maxRageCash;

            if (isMin)
            {
                // 보유량이 남았을 경우
                int calcMax = SingleInstance<ClientDataManager>.Instance.getGuildDonationData(3).Max - minDominateDia;
                int playerCash = MonoSingleInstance<AccountManager>.Instance.Player.Cash;

                playerCash = playerCash - (playerCash % SingleInstance<ClientDataManager>.Instance.getGuildDonationData(3).Min);

                lastSlideCash = Mathf.Min(calcMax, playerCash);
                todayDonateDiaLabel.text = lastSlideCash.ToString();
            }
            else if (isValue)
            {
                // 최소기부를 안했을 경우
                lastSlideCash = 0;
                todayDonateDiaLabel.text = lastSlideCash.ToString();
            }
        }

    }



    // MOVE 버튼
    private void onClickWeeklyDonationBtn(bool left)
    {
        // Both guild panel buttons stay disabled until guildWeekDataMoveRator finishes. The left
        // button passes true, so moveToRight is false: the panel slides left and the other one
        // enters from the right.
        this.weeklyDonationLeftBtn.isEnabled = false;
        this.weeklyDonationRightBtn.isEnabled = false;


        // A running slide is stopped first so two coroutines never move the same panels.
        if (this.guildDataRator != null)
        {
            StopCoroutine(this.guildDataRator);
        }
        this.guildDataRator = this.guildWeekDataMoveRator(!left);
        StartCoroutine(this.guildDataRator);
    }

    private void onClickUserWeeklyDonationBtn(bool left)
    {
        // Same as the guild handler, for the player panels and myWeekDataMoveRator.
        this.userWeeklyDonationLeftBtn.isEnabled = false;
        this.userWeeklyDonationRightBtn.isEnabled = false;

        if (this.myDataRator != null)
        {
            StopCoroutine(this.myDataRator);
        }
        this.myDataRator = this.myWeekDataMoveRator(!left);
        StartCoroutine(this.myDataRator);
    }

    // 기부버튼 클릭
    private void onClickDonationBtn(ENUM_DONATION_TYPE type)
    {
        int _donationNo = 0;
        int slideValue = 0;

        // Maps the button's type to its pending amount and to the donation number used by the
        // server and by the client data lookups.
        switch (type)
        {
            case ENUM_DONATION_TYPE.GOLD:
                slideValue = this.lastSlideGold;
                _donationNo = 1;
                break;
            case ENUM_DONATION_TYPE.MEDAL:
                slideValue = this.lastSlideMedal;
                _donationNo = 2;
                break;
            case ENUM_DONATION_TYPE.CASH:
                slideValue = this.lastSlideCash;
                _donationNo = 3;
                break;
        }

        // Only a positive pending amount is sent; prevGuildGrade and lastDonateType are saved
        // first so the response can detect a grade change and clear the right slider amount.
        if (slideValue > 0)
        {
            if (_donationNo != 0)
            {
                prevGuildGrade = MonoSingleInstance<AccountManager>.Instance.Player.GuildData.Grade;
                this.lastDonateType = _donationNo;
                // Request
                System.Collections.Generic.Dictionary<string, string> param = new System.Collections.Generic.Dictionary<string, string>();

                param.Add("donation_no", _donationNo.ToString());
                // The request carries the donation number and the extra amount, not today's total.
                param.Add("donation_count", slideValue.ToString());

                SingleInstance<NetworkManager>.Instance.requestApi(
                    "game_guild/guild_donation.php",
                    param,
                    ResponseGuildDonation,
                    Popup_Loading.LoadingType.Basic,
                    WWWEx.ENUM_PROGRESS_TYPE.API,
                    true);
            }
        }
        else
        {
            // With nothing pending, the message depends on whether today's donations already equal
            // the daily Max for that type.
            if (SingleInstance<ClientDataManager>.Instance.getGuildDonationData(_donationNo).Max == myUserGuildData.getDailyDonationData(_donationNo))
                PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildDonateMax"), null, null, null, null, null);
            else
                PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildDonateNoneValue"), null, null, null, null, null);
        }
    }
    

    /// <summary>
    /// Runs when the donation request returns; nothing happens unless
    /// GuildManager.ResponseGuildJson returns true. The error "already_guild_drop" shows a message
    /// whose action exits the guild scene. On success, the donated type's pending amount is cleared
    /// before SetGuildDonationData, so its label shows 0 while sliders keep their positions because
    /// isOnceSlideUI is already set.
    /// </summary>
    private void ResponseGuildDonation(JSONNode json)
    {
        if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
        {
            if (json["error"] != null)
            {
                switch ((string)json["error"])
                {
                    case "already_guild_drop":
                        Action exitAction = new Action(SingleInstance<GuildManager>.Instance.ExitGuildScene);
                        PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildCommonError"), exitAction, null, null);
                        break;
                }
            }
            else
            {
                // 입력해놓은 값을 0으로. 기부 성공
                switch (lastDonateType)
                {
                    case 1:
                        this.lastSlideGold = 0;
                        break;
                    case 2:
                        this.lastSlideMedal = 0;
                        break;
                    case 3:
                        this.lastSlideCash = 0;
                        break;
                }
                this.lastDonateType = 0;

                SetGuildDonationData();

                // 길드 등급 변경
                if (prevGuildGrade != MonoSingleInstance<AccountManager>.Instance.Player.GuildData.Grade)
                {
                    PopupInstance<Popup_GuildUpgradeEffect>.Show().SetEventStart(MonoSingleInstance<AccountManager>.Instance.Player.GuildData.Grade, null);
                }
            }
        }
    }
}
