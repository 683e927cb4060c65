/*
 * Runs a battle screen's two rows of five creature slots, one for allies and one for enemies,
 * spawns creatures onto the stage when a slot is clicked, and animates a soul gauge for each side.
 * SetInterfaceSetting rebuilds the slot dictionaries and binds each creature to a 1-based slot.
 * Slot clicks then go through ThumbButtonClick, and StartInterface starts slot 1 on each side. The
 * spawn order counters are passed by ref into the slot thumbs, and the value read back is shown on
 * every slot not yet spawned. A coroutine started in onStart polls both gauge values every frame
 * and animates the fill when one changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Interface_GuildGreatBattle : Common_Init {
    
    /// <summary>
    /// Parents for the slot thumbnails that InitInterfaceUI creates; Reposition lays them out after
    /// all slots are added.
    /// </summary>
    [SerializeField] private UIGrid alianceGrid;
    [SerializeField] private UIGrid enemyGrid;

    [SerializeField] private UISprite alianceSoulSprite;
    [SerializeField] private UILabel alianceSoulLabel;
    [SerializeField] private UISprite enemySoulSprite;
    [SerializeField] private UILabel enemySoulLabel;
    
    // 출전 몬스터 인터페이스 리스트
    private Dictionary<int, BattleThumb> alianceBattleDic;
    /// <summary>
    /// Keyed 1 to 5 by slot number, and null until InitInterfaceUI runs.
    /// </summary>
    private Dictionary<int, BattleThumb> enemyBattleDic;

    // 이전에 썼던 소울 값 ( 참조하여 값이 이전 값과 다를 시 변경하도록 세팅
    private float prevAlianceSoulValue = 0f;
    /// <summary>
    /// Last gauge value applied per side; starting at 0 means a gauge that is still 0 triggers no
    /// first update.
    /// </summary>
    private float prevEnemySoulValue = 0f;

    // 소울 UI Fill 러틴
    private IEnumerator alianceSoulRator;
    /// <summary>
    /// Running fill coroutine per side, kept so a new gauge change can stop the old animation
    /// before starting its own.
    /// </summary>
    private IEnumerator enemySoulRator;

    // 순서 넘버들
    private int spawnOrderAliance = 0;
    /// <summary>
    /// Handed by ref to BattleThumb.SetCreaturePlayOn, which may change them; no code here resets
    /// them.
    /// </summary>
    private int spawnOrderEnemy = 0;

    // 배틀에 출전된 크리쳐들
    private List<CreatureBasic> alianceList = new List<CreatureBasic>();
    /// <summary>
    /// Each SetInterfaceSetting call appends to these lists and nothing here clears them.
    /// </summary>
    private List<CreatureBasic> enemyList = new List<CreatureBasic>();

    // 크리쳐별 힐 이펙트 오브젝트 참조
    private Dictionary<CreatureBasic, ParticleControl> healEffectDic = new Dictionary<CreatureBasic, ParticleControl>();

    #region <! Property. 스폰 넘버 관련 !>

    public int SpawnOrderAliance {
        get { return this.spawnOrderAliance; }
    }

    public int SpawnOrderEnemy {
        get { return this.spawnOrderEnemy; }
    }

    /// <summary>
    /// Exposes the live dictionary, which is null before the first SetInterfaceSetting call.
    /// </summary>
    public Dictionary<int, BattleThumb> AlianceBattleDic {
        get { return this.alianceBattleDic; }
    }

    public Dictionary<int, BattleThumb> EnemyBattleDic {
        get { return this.enemyBattleDic; }
    }

    #endregion

    #region <!Method.!>

    /// <summary>
    /// Also stops UpdateRator and any gauge fill, so the gauges stop updating until onStart runs
    /// again.
    /// </summary>
    public void ClearAllRutines() {
        this.StopAllCoroutines();
    }

    #region <!Method.Life cycle.!>

    protected override void onInit() {
        #region <!. 부모 클래스 .!>
        base.onInit();
        #endregion
    }

    protected override void onStart() {
        #region <!. 부모 클래스 .!>
        base.onStart();
        #endregion

        #region <!. 로직 .!>
        
        // Stopping by name first keeps a repeated onStart from running two polling loops; the
        // string form only stops coroutines that were started by name, as here.
        base.StopCoroutine("UpdateRator");
        base.StartCoroutine("UpdateRator");
        #endregion
    }

    protected override void onEnter() {
        #region <!. 부모 클래스 .!>
        base.onEnter();
        #endregion
    }

    #endregion

    #region <!Method.for interface.!>

    /// <summary>
    /// 인터페이스 초기세팅 및 정보 저장 리스트화
    /// </summary>
    private void InitInterfaceUI () {

        // New dictionaries on each call; thumbs from an earlier call are not destroyed here, so
        // their GameObjects stay under the grids.
        alianceBattleDic = new Dictionary<int, BattleThumb>();
        enemyBattleDic = new Dictionary<int, BattleThumb>();

        // 아군 인터페이스 끝 번호부터 초기화
        for ( int index = 5; index >= 1; index-- )
        {
            BattleThumb newBattleThumb = null;
            // Ally slots are created from 5 down to 1 and enemy slots from 1 up to 5, and each
            // GameObject is named after its slot number.
            GameObject prefab = ( Resources.Load( "Prefabs/PlayGame/BattleThumb/BattleThumb" ) as GameObject );
            prefab = NGUITools.AddChild( alianceGrid.cachedGameObject, prefab );
            prefab.name = index.ToString();
            newBattleThumb = prefab.GetComponent<BattleThumb>();
            newBattleThumb.cachedTransform.localScale = new Vector3( 1f, 1f, 1f );
            // Key equals slot number, which matches the InterfaceNo later given to creatures.
            alianceBattleDic.Add( index, newBattleThumb );
        }

        // 적군 인터페이스 처음번호부터
        for ( int index = 1; index <= 5; index++ )
        {
            BattleThumb newBattleThumb = null;
            GameObject prefab = ( Resources.Load( "Prefabs/PlayGame/BattleThumb/BattleThumb" ) as GameObject );
            prefab = NGUITools.AddChild( enemyGrid.cachedGameObject, prefab );
            prefab.name = index.ToString();
            newBattleThumb = prefab.GetComponent<BattleThumb>();
            newBattleThumb.cachedTransform.localScale = new Vector3( 1f, 1f, 1f );
            enemyBattleDic.Add( index, newBattleThumb );
        }

        // 그리드 업데이트
        alianceGrid.Reposition();
        enemyGrid.Reposition();
    }

    /// <summary>
    /// 인터페이스 인포값 세팅 ( 데이터 매니저에 저장되있는 값을 직접 참조 - 데이터 매니저 값은 InzOut할 때마다 다시 세팅되기 때문에, 강제 주입할때만 쓰임 )
    /// </summary>
    /// <param name="infoAlianceList"></param>
    /// <param name="infoEnemyList"></param>
    public void SetInterfaceSetting ( List<CreatureBasic> infoAlianceList, List<CreatureBasic> infoEnemyList ) {

        #region <!. 인터페이스 재설정, 딕셔너리 갱신 .!>
        // More than five creatures on a side would throw at the dictionary lookup below, since
        // only keys 1 to 5 exist.
        this.InitInterfaceUI();
        #endregion

        #region <!. 인터페이스 내 클릭버튼 이벤트 .!>
        // The wrapper is needed because ThumbButtonClick has a third optional parameter, which an
        // Action<int, CreatureBasic> cannot bind to; clicks therefore always arrive with isForce
        // false.
        Action<int, CreatureBasic> thumbEvent = new Action<int, CreatureBasic>( this.ThumbButtonClick_Coppyed );
        #endregion

        for ( int index = 1; index <= infoAlianceList.Count; index++ ) {
            alianceList.Add( infoAlianceList[index - 1] );
            // List position plus one becomes the slot number, so the third creature goes to slot
            // 3.
            infoAlianceList[index - 1].InterfaceNo = index;
            alianceBattleDic[index].SetBattleThumbAbility( infoAlianceList[index-1], index, thumbEvent );
        }

        for ( int index = 1; index <= infoEnemyList.Count; index++ ) {
            enemyList.Add( infoEnemyList[index - 1] );
            infoEnemyList[index - 1].InterfaceNo = index;
            enemyBattleDic[index].SetBattleThumbAbility( infoEnemyList[index - 1], index, thumbEvent );
        }
    }

    /// <summary>
    /// 인터페이스 번호쓰로 출전 정보를 가져옴. ( 클릭했을때 )
    /// </summary>
    /// <param name="interfaceNo"></param>
    /// <param name="targetCreature"></param>
    /// <param name="isForce"></param>
    public void ThumbButtonClick ( int interfaceNo, CreatureBasic targetCreature, bool isForce = false ) {

        #region <!. 조건 처리 .!>
        // A normal click is ignored while the skill-pause flag is set, while time is paused, or
        // when the creature is dead; isForce skips all three checks.
        if ( !isForce ) {
            if ( SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng ||
                Time.timeScale <= 0 ||
                targetCreature.IsDead ) {
                return;
            }
        }
        #endregion

        #region <!. 리소스 인터페이스 정보, 자리정보 딕셔너리 가져오기 .!>
        BattleThumb targetThumb = null;
        Dictionary<int, BattleThumb> targetDic = null;
                      
        // The side comes from isOriginAliance; an interfaceNo outside 1 to 5 throws
        // KeyNotFoundException.
        if ( targetCreature.isOriginAliance() ) {
            targetDic = alianceBattleDic;
            targetThumb = alianceBattleDic[interfaceNo];
        }

        else {
            targetDic = enemyBattleDic;
            targetThumb = enemyBattleDic[interfaceNo];
        }

        int spawnNumberIndex = 0;
        #endregion

        #region <!. 타겟 버튼 타이머 온, 스폰 순서 넘버 타겟 버튼에 세팅 .!>
        if ( targetThumb != null ) {

            if ( targetCreature.isOriginAliance() ) {
                targetThumb.SetCreaturePlayOn( ref spawnOrderAliance );
                // The counter is read after the call, so it reflects any change the thumb made
                // through the ref.
                spawnNumberIndex = spawnOrderAliance;
            }

            else {
                targetThumb.SetCreaturePlayOn( ref spawnOrderEnemy );
                spawnNumberIndex = spawnOrderEnemy;
            }
            #endregion

            #region <!. 해당 딕셔너리 .!>
            // Every unspawned slot on this side restarts its timer and shows the next order
            // number. For example, a counter of 2 makes them all display 3.
            for ( int index = 1; index <= targetDic.Count; index++ ) {
                if ( targetDic[index].IsSpawed == false ) {
                    targetDic[index].SetTimerOn();
                    targetDic[index].SetSpawnOrderNo( spawnNumberIndex + 1 );
                }
            }
            #endregion

            #region <!. 스폰 해라 .!>
            // The creature is placed only after its own side's slots are updated.
            this.SetSpawnCreature( targetCreature );
            #endregion
        }
    }

    /// <summary>
    /// delegate coppy used
    /// </summary>
    /// <param name="interfaceNo"></param>
    /// <param name="targetCreature"></param>
    public void ThumbButtonClick_Coppyed ( int interfaceNo, CreatureBasic targetCreature ) {
        this.ThumbButtonClick( interfaceNo, targetCreature );
    }

    /// <summary>
    /// 인터페이스 버튼 내 타이머 타입 스타트
    /// </summary>
    public void StartInterface () {

        // SetInterfaceSetting must run first, or these dictionaries are null. Slot 1 on each side
        // is started without a click or spawn, and slots 2 to 5 get timers and the next order
        // number without an IsSpawed check.
        alianceBattleDic[1].SetCreaturePlayOn( ref spawnOrderAliance );
        enemyBattleDic[1].SetCreaturePlayOn( ref spawnOrderEnemy );

        for ( int index = 2; index <= alianceBattleDic.Count; index++ ) {
            alianceBattleDic[index].SetTimerOn();
            alianceBattleDic[index].SetSpawnOrderNo( spawnOrderAliance + 1 );
        }

        for ( int index = 2; index <= enemyBattleDic.Count; index++ ) {
            enemyBattleDic[index].SetTimerOn();
            enemyBattleDic[index].SetSpawnOrderNo( spawnOrderEnemy + 1 );
        }
    }

    /// <summary>
    /// Creature 체크 및 소울 UI 체크
    /// </summary>
    /// <returns></returns>
    IEnumerator UpdateRator () {

        // Loops until stopped, checking both gauges once per frame.
        while ( true ) {

            #region <!. Soul UI Check .!>
            CheckSoulSprite( true );
            CheckSoulSprite( false );
            #endregion

            yield return null;
        }
    }

    /// <summary>
    /// 인터페이스 글로벌 쿨타임 마무리
    /// </summary>
    /// <param name="isAliance"></param>
    private void RetryTimer ( bool isAliance ) {

        Dictionary<int, BattleThumb> targetDic = null;
        if ( isAliance ) { targetDic = alianceBattleDic; } else { targetDic = enemyBattleDic; }

        // Restarts the timer on every slot of one side, spawned or not.
        for ( int index = 1; index <= targetDic.Count; index++ ) { targetDic[index].SetTimerOn(); }
    }

    private void SetSpawnCreature(CreatureBasic targetCreature) {

        // Half the area width is used as the offset from stage position 1. With RimitAreaSize
        // 1000, allies appear at stage x minus 500 plus half their collider width, which puts the
        // collider's left edge on that boundary.
        float rimitArea = ( SingleInstance<BattleDataManager>.Instance.RimitAreaSize * 0.5f );
        int creaturePosZ = 100;

        if ( targetCreature.isOriginAliance() ) {
            Vector3 spawnPos = SingleInstance<BattleDataManager>.Instance.getBasicStagePos( 1 );
            spawnPos.x -= rimitArea;
            // creaturePosZ is added to the ground y, so creatures stand 100 units above
            // GroundBasicY.
            spawnPos.y = ( SingleInstance<BattleDataManager>.Instance.GroundBasicY + creaturePosZ );
            spawnPos.x += ( targetCreature.PhysicCol.size.x * 0.5f );
            targetCreature.creatureTransform.localPosition = spawnPos;
            targetCreature.setCreatureOn( true );
        }

        else {
            // Mirror of the ally case: stage x plus half the area minus half the collider width,
            // so the collider's right edge sits on the boundary.
            Vector3 spawnPos = SingleInstance<BattleDataManager>.Instance.getBasicStagePos( 1 );
            spawnPos.x += rimitArea;
            spawnPos.y = ( SingleInstance<BattleDataManager>.Instance.GroundBasicY + creaturePosZ );
            spawnPos.x -= ( targetCreature.PhysicCol.size.x * 0.5f );
            targetCreature.creatureTransform.localPosition = spawnPos;
            targetCreature.setCreatureOn( true );
        }
    }

    /// <summary>
    /// 소울 UI A 증가 러틴
    /// </summary>
    /// <param name="SoulSprite"></param>
    /// <param name="toValue"></param>
    /// <returns></returns>
    IEnumerator SoulGageAmountRator (UISprite SoulSprite,float toValue) {

        // 리미트 걸린 딜레이.
        float lerpTime = 0.5f;

        // The tween lasts half a second and starts from the sprite's current fill, so an
        // interrupted animation carries on from where it stopped.
        float currentLerpTime = 0f;

        float startValue = SoulSprite.fillAmount;
        float endValue = toValue;

        while ( true )
        {
            bool isFinish = false;

            // Unscaled time keeps the gauge animating while Time.timeScale is 0.
            currentLerpTime += Time.unscaledDeltaTime;

            // Elapsed time is clamped to the duration so t never passes 1, and the loop runs its
            // last frame.
            if ( currentLerpTime > lerpTime ) {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            float t = currentLerpTime / lerpTime;
            // Smoothstep easing, 3t² − 2t³. For example, t 0.25 gives 0.15625 and t 0.5 gives 0.5.
            t = t * t * ( 3f - 2f * t );
            float value = Mathf.Lerp( startValue, endValue, t );
            SoulSprite.fillAmount = value;

            if ( isFinish ) {
                // Setting the target exactly avoids float drift from the eased lerp.
                SoulSprite.fillAmount = endValue;
                break;
            }

            yield return null;
        }

    }

    /// <summary>
    /// 소울 UI 일치성 체크
    /// </summary>
    private void CheckSoulSprite(bool isAliance) {

        float currentSoulValue = 0f;
        UISprite targetSoulSprite = null;
        UILabel targetSoulLabel = null;
        float prevSouldValue = 0f;

        if ( isAliance ) {
            prevSouldValue = this.prevAlianceSoulValue;
            currentSoulValue = SingleInstance<BattleDataManager>.Instance.getSceneControl().GiantGageAliance;
            targetSoulSprite = this.alianceSoulSprite;
            targetSoulLabel = this.alianceSoulLabel;
        }

        else {
            prevSouldValue = this.prevEnemySoulValue;
            currentSoulValue = SingleInstance<BattleDataManager>.Instance.getSceneControl().GiantGageEnemy;
            targetSoulSprite = this.enemySoulSprite;
            targetSoulLabel = this.enemySoulLabel;
        }
        
        // Uses an exact float comparison, so any change at all restarts the fill animation.
        if ( prevSouldValue != currentSoulValue ) {

            #region <!. 새로 세팅된 값 보존. .!>
            float currentMaxLimit = 9f;
            float formerValue;
            int battleSoulIntegerValue;
            // At 9 or above the label keeps its previous text, while the fill still animates.
            // Below 9, the value times ten is truncated, so 3.47 becomes 34.7 and shows "34".
            if ( currentSoulValue >= currentMaxLimit ) { } else {
                formerValue = currentSoulValue * 10f;
                battleSoulIntegerValue = (int)formerValue;
                targetSoulLabel.text = battleSoulIntegerValue.ToString();
            }
            #endregion

            // The gauge value runs 0..9 and is shown as value*10 in the label. Fill is value *
            // (100/9) * 0.01, which is value/9, so it reaches 1.0 at a value of
            // 9. Example: 4.5 gives 4.5 * 11.11 * 0.01 ≈ 0.5.
            float toPercent = 100 / currentMaxLimit;

            float realTargetPercent = currentSoulValue * toPercent;
            realTargetPercent *= 0.01f;

            if ( isAliance ) {

                // Stopping the old animation keeps two coroutines from writing fillAmount at once.
                if ( alianceSoulRator != null ) {
                    this.StopCoroutine( alianceSoulRator );
                    alianceSoulRator = null;
                }

                alianceSoulRator = this.SoulGageAmountRator( targetSoulSprite, realTargetPercent );

                StartCoroutine( alianceSoulRator );
                // Saved here so the same value does not restart the animation on the next frame.
                this.prevAlianceSoulValue = currentSoulValue;
            }

            else {

                if ( enemySoulRator != null ) {
                    this.StopCoroutine( enemySoulRator );
                    enemySoulRator = null;
                }

                enemySoulRator = this.SoulGageAmountRator( targetSoulSprite, realTargetPercent );

                StartCoroutine( enemySoulRator );
                this.prevEnemySoulValue = currentSoulValue;
            }
        }
    }

    #endregion                            

    #endregion
}
