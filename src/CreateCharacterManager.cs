/*
 * Keeps the registries of creatures spawned for a battle stage: allied characters grouped by party
 * key, monsters grouped by wave key, flat ally and monster lists, summons, giants, giant minimap
 * markers, and a map from each creature's collider to the creature. CreateCreature instantiates
 * the creature prefab, attaches side-specific scripts and layers, files the result through the Add
 * methods and sets up its spine visuals. Lookups given key 0 fall back to SelectedCharacterTeamNo
 * for allies and to BattleStageManager's BattleWaveNo for monsters. RemoveCreature undoes one
 * registration, and InitManager runs it over every collider-mapped creature before clearing the
 * collections; Destroy calls InitManager.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using static BattleInfos;

//---------------------------------//
// Description : 캐릭터 생성 매니저입니다.
//---------------------------------//

public class CreateCharacterManager : SingleInstance<CreateCharacterManager> {

    #region instance
    CreateCharacterManager pInstance = null;

    /// <summary>
    /// Party key used whenever an ally lookup or count is given 0; the constructor sets it to 1.
    /// </summary>
    public int SelectedCharacterTeamNo;

    private List<CreatureBasic> m_SummonList = new List<CreatureBasic>();			// 소환수 목록.
    private List<CreatureBasic> m_CharacterList = new List<CreatureBasic>();		// 아군 캐릭터 목록.
    private List<CreatureBasic> m_MonsterList = new List<CreatureBasic>();			// 몬스터 목록.
    private List<CreatureBasic> m_GiantCreatureList = new List<CreatureBasic>();	// 거대 몬스터 목록.
    private List<GiantMinimi> m_GiantMinimiList = new List<GiantMinimi>();			// 거대몬스터 미니맵 목록.

    /// <summary>
    /// Keys are a creature's IncomeStageInfo, or the override key passed to AddCharacter.
    /// </summary>
    private Dictionary<int, List<CreatureBasic>> m_CharacterDic = new Dictionary<int, List<CreatureBasic>>();		// 파티별 캐릭터 묶음
    private Dictionary<int, List<CreatureBasic>> m_MonsterDic = new Dictionary<int, List<CreatureBasic>>(); 		// 웨이브별 몬스터 묶음

    /// <summary>
    /// Holds every registered creature, giants and summons included, keyed by its CreatureCol.
    /// Dictionary.Add throws if a second creature arrives with a collider that is already a key.
    /// </summary>
    private Dictionary<BoxCollider2D, CreatureBasic> m_AllCreatureList = new Dictionary<BoxCollider2D, CreatureBasic>();


    private int orderHeightAliance = 0;
    private int orderHeightEnemy = 0;

    /// <summary>
    /// 초기화.
    /// </summary>
    public CreateCharacterManager()
    {
        SelectedCharacterTeamNo = 1;
    }
    #endregion instance

    #region property
    /// <summary>
    /// Returns the live dictionary, so callers see later adds and removes.
    /// </summary>
    public Dictionary<int, List<CreatureBasic>> GetCharacterDic {
        get { return m_CharacterDic; }
    }

    public Dictionary<int, List<CreatureBasic>> GetMonsterDic {
        get { return m_MonsterDic; }
    }
    #endregion property

    /// <summary>
    /// base.Destroy runs first, then InitManager removes and destroys every registered creature.
    /// </summary>
    public override void Destroy()
    {        
        base.Destroy();
        InitManager();        
    }

	/// <summary>
	/// Fills randList with up to count live, active creatures of one side, in random order. The
	/// current party or wave list is shuffled by repeatedly taking a random element, and the side's
	/// giant, if there is one, is appended last. A creature qualifies only if it is
	/// auto-controlled, unless the stage mode is DEMO_CREATURE. For example, with count 2 and a
	/// shuffled [C, A, D, B] where C is inactive and A is dead, only auto-controlled D and B can be
	/// picked. The limit is checked after each add, so a count of 0 or less still admits the first
	/// eligible creature.
	/// </summary>
	public void getRandomCreautre(bool isAliance, int count , List<CreatureBasic> randList)
	{
		
		List<CreatureBasic> baseList = null;
		CreatureBasic giant = null;
			
		
		if(isAliance)
		{
			// May be null when no party or wave is registered under the current key; that case is
			// treated as an empty list below.
			baseList = getListCharacter ();
			giant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);
		}
			
		else
		{
			baseList = getListMonster();
			giant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(false);
		}
										  
		// An unregistered key becomes an empty list, so only the giant can then be picked.
		if (baseList == null)
			baseList = new List<CreatureBasic>();

		// The shuffle removes items, so it works on a copy; the registry's own list is left
		// untouched.
		CreatureBasic[] copyList = new CreatureBasic[baseList.Count];
		baseList.CopyTo (copyList);
		
		
		List<CreatureBasic> copyBase = new List<CreatureBasic> (copyList);  
		List<CreatureBasic> resultBase = new List<CreatureBasic> ();
		
		//copyBase 원본소실
		//와일루프로 카피본이 0이되면  무한방지
		while (copyBase.Count > 0) {
			//랜덤으로 캐릭터 모으기.  
			int ranValue = Random.Range(0, copyBase.Count);
			resultBase.Add(copyBase[ranValue]);
			copyBase.RemoveAt(ranValue);
		}
		
		if(giant!=null)
			resultBase.Add(giant);
		
		
		// Earlier contents of randList are discarded even when nothing qualifies.
		randList.Clear ();
		
		int addCount = 0;
		bool isCreature = false;
		BattleStageMode stageMode = SingleInstance<BattleStageManager>.Instance.stageMode;
		
		//거대몬스터 모드에서는 창조된 몬스터를 참조하기 때문에 활성화 체크를 하지 않는다.
		if(stageMode == BattleStageMode.DEMO_CREATURE)
			isCreature = true;
		
		//창조 캐릭터 확인을위한 반복문.
		for (int i = 0; i < resultBase.Count; i++) {
			
			CreatureBasic target = resultBase[i];
			
			//위에서 검사가 일부 통과되었기에 바로 대입 검사. 
			if(!target.cachedGameObject.activeSelf )
				continue;
			
			//창조 몬스터이거나 오토가 설정되어있다면??
			if( isCreature == true || target.IsAutoControl == true)
			{
				CreatureBasic bCreature = target;
				
				if(!bCreature.IsDead && bCreature.cachedGameObject.activeSelf)
				{
					randList.Add(bCreature);
					++addCount;
					if(addCount >= count)
						break;
				}
			}
		}
	}

    /// <summary>
    /// Returns the flat lists covering all parties or waves, not one key's list. Giants filed
    /// through AddGiant are not in them.
    /// </summary>
    public List<CreatureBasic> getKindCreatures(bool isAliance)
    {
        if (isAliance)
            return m_CharacterList;
        else
            return m_MonsterList;
    }

    /// <summary>
    /// 0 selects SelectedCharacterTeamNo. The result is null when nothing is filed under the key.
    /// </summary>
    public List<CreatureBasic> getListCharacter(int stageInfo = 0)
    {
        return GetCharacterList(stageInfo);
    }

    /// <summary>
    /// 0 selects the current BattleWaveNo. The result is null when nothing is filed under the key.
    /// </summary>
    public List<CreatureBasic> getListMonster(int stageInfo = 0)
    {
        return GetMonsterList(stageInfo);
    }

    public List<CreatureBasic> getListSummon()
    {
        return m_SummonList;
    }

    public Dictionary<BoxCollider2D, CreatureBasic> getListAllCreather()
    {
        return m_AllCreatureList;
    }

    /// <summary>
    /// 아군 캐릭터.
    /// </summary>
    /// <param name="obj">Object.</param>
    public void AddCharacter(CreatureBasic obj, int idickey = 0)
    {
		if (obj == null) {
			return;
		}

        int stageIfo = obj.IncomeStageInfo;
        if (idickey != 0)
            stageIfo = idickey;

        List<CreatureBasic> charList = null;
        if (m_CharacterDic.TryGetValue(stageIfo, out charList))
        {
            charList.Add(obj);
        }
        else
        {
            charList = new List<CreatureBasic>();
            charList.Add(obj);
            m_CharacterDic.Add(stageIfo, charList);
        }

        if (idickey != 0)
            return;

        m_CharacterList.Add(obj);
        m_AllCreatureList.Add(obj.CreatureCol, obj);
    }

    /// <summary>
    /// 적군.
    /// </summary>
    /// <param name="obj">Object.</param>
    public void AddMonster(CreatureBasic obj)
    {
        List<CreatureBasic> charList = null;
        if (m_MonsterDic.TryGetValue(obj.IncomeStageInfo, out charList))
        {
            charList.Add(obj);
        }
        else
        {
            charList = new List<CreatureBasic>();
            charList.Add(obj);
            m_MonsterDic.Add(obj.IncomeStageInfo, charList);
        }


        m_MonsterList.Add(obj);
        m_AllCreatureList.Add(obj.CreatureCol, obj);
    }

    /// <summary>
    /// 소환수.
    /// </summary>
    /// <param name="obj">Object.</param>
    public void AddSummon(CreatureBasic obj)
    {
        m_SummonList.Add(obj);
        m_AllCreatureList.Add(obj.CreatureCol, obj);
    }

	/// <summary>
	/// 거대 몬스터(아군, 적군).
	/// </summary>
	/// <param name="obj">Object.</param>
	public void AddGiant(CreatureBasic obj)
	{
		m_GiantCreatureList.Add (obj);
		m_AllCreatureList.Add(obj.CreatureCol, obj);
	}

	/// <summary>
	/// 아군, 적군 거대몬스터 각각 1마리만 리턴
	/// </summary>
	/// <returns>The giant creature.</returns>
	public CreatureBasic GetGiantCreature(bool isAliance)
	{
		CreatureBasic targetGiant = null;
		for (int i = 0; i < m_GiantCreatureList.Count; i++) {
			CreatureBasic target = m_GiantCreatureList[i];
			if(target.isOriginAliance () == isAliance)
			{
				targetGiant = target;
				break;
			}
		}
		return targetGiant;
	}

	/// <summary>
	/// 아군, 적군 거대몬스터 미니맵 각각 1마리만 리턴
	/// </summary>
	/// <returns>The giant minimi.</returns>
	public GiantMinimi GetGiantMinimi(bool isAliance)
	{
		GiantMinimi targetGiant = null;
		for (int i = 0; i < m_GiantMinimiList.Count; i++) {
			GiantMinimi target = m_GiantMinimiList[i];
			if(target.IsAliance == isAliance)
			{
				targetGiant = target;
				break;
			}
		}
		return targetGiant;
	}

	/// <summary>
	/// 거대 몬스터 목록 리턴
	/// </summary>
	/// <returns>The giant list.</returns>
	public List<CreatureBasic> GetGiantList()
	{
		return m_GiantCreatureList;
	}

	/// <summary>
	/// 거대 몬스터 미니맵 목록 리턴
	/// </summary>
	/// <returns>The giant minimi list.</returns>
	public List<GiantMinimi> GetGiantMinimiList()
	{
		return m_GiantMinimiList;
	}

    /// <summary>
    /// 생성된 캐릭터 Remove.
    /// </summary>
    /// <param name="obj">Object.</param>
    public void RemoveCreature(CreatureBasic obj, bool isDestroy = true)
    {
        CreatureBasic tempObj = null;
		if (obj.isGiantCreature) {
			tempObj = m_GiantCreatureList.Find(target => target == obj);
			if(tempObj != null)
				m_GiantCreatureList.Remove(tempObj);
		}
		else if (obj.isOriginAliance())
        {
            tempObj = m_CharacterList.Find(target => target == obj);
            if (tempObj != null)
                m_CharacterList.Remove(tempObj);

            // Only the IncomeStageInfo entry is searched, so a copy filed under an AddCharacter
            // override key stays in that other party.
            List<CreatureBasic> charList = null;
            // Only this creature is taken out of the party entry for its IncomeStageInfo.
            if (m_CharacterDic.TryGetValue(obj.IncomeStageInfo, out charList))
            {
                charList.Remove(obj);
            }
        }
        else
        {
            tempObj = m_MonsterList.Find(target => target == obj);
            if (tempObj != null)
                m_MonsterList.Remove(tempObj);

            List<CreatureBasic> charList = null;
            // Only this monster is taken out of its wave entry.
            if (m_MonsterDic.TryGetValue(obj.IncomeStageInfo, out charList))
            {
                charList.Remove(obj);
            }
        }

        m_SummonList.Remove(obj);

        if (m_AllCreatureList.ContainsKey(obj.CreatureCol))
            m_AllCreatureList.Remove(obj.CreatureCol);

        if (isDestroy)
            Object.Destroy(obj.cachedGameObject);

        if (obj.followPlayer != null)
            obj.followPlayer.DestroyObj();

        if (obj.battleStatus != null)
            obj.battleStatus.DestroyObj();
    }


    /// <summary>
    /// 새로운 스테이지 시작시 기본값으로 초기화.
    /// </summary>
    public void InitManager()
    {
        List<CreatureBasic> removeList = new List<CreatureBasic>(m_AllCreatureList.Values);
        for (int i = 0; i < removeList.Count; i++)
        {
            RemoveCreature(removeList[i]);
        }

		m_CharacterList.Clear();
		m_MonsterList.Clear();
		m_SummonList.Clear();
		m_AllCreatureList.Clear();
		m_CharacterDic.Clear();
		m_MonsterDic.Clear();


		m_GiantCreatureList.Clear ();

		//거대 몬스터 미니맵 정보를 제거한다.
		for (int i = 0; i < m_GiantMinimiList.Count; i++) {
			m_GiantMinimiList[i].DestroyInit();
		}
    }


    /// <summary>
    /// 캐릭터 숫자 리턴.
    /// </summary>
    /// <param name="forceStageIfo">Force stage ifo.</param>
    /// <returns>The character count.</returns>
    public int GetCharacterCreatureCount(int forceStageIfo = 0)
    {
        if (forceStageIfo == 0)
        {
            forceStageIfo = SelectedCharacterTeamNo;
        }

        List<CreatureBasic> charList = null;
        m_CharacterDic.TryGetValue(forceStageIfo, out charList);

        if (charList != null)
            return charList.Count;
        else
            return 0;
    }

    /// <summary>
    /// 몬스터 숫자 메서드.
    /// </summary>
    /// <param name="forceStageIfo">Force stage ifo.</param>
    /// <returns>The monster count.</returns>
    public int GetMonsterCreatureCount(int forceStageIfo = 0)
    {
        if (forceStageIfo == 0)
        {
            forceStageIfo = SingleInstance<BattleStageManager>.Instance.BattleWaveNo;
        }

        List<CreatureBasic> charList = null;
        m_MonsterDic.TryGetValue(forceStageIfo, out charList);

        if (charList != null)
            return charList.Count;
        else
            return 0;
    }

    /// <summary>
    /// 캐릭터 목록 얻기.
    /// </summary>
    /// <param name="forceStageIfo">Force stage ifo.</param>
    /// <returns>The character list</returns>
    private List<CreatureBasic> GetCharacterList(int forceStageIfo = 0)
    {
        if (forceStageIfo == 0)
        {
            forceStageIfo = SelectedCharacterTeamNo;
        }

        List<CreatureBasic> charList = null;
        m_CharacterDic.TryGetValue(forceStageIfo, out charList);
        return charList;
    }

    /// <summary>
    /// 캐릭터 얻기.
    /// </summary>
    /// <returns>The character list.</returns>
    /// <param name="forceStageIfo">Force stage ifo.</param>
    public CreatureBasic GetCharacterCreature(int charPos, int forceStageIfo = 0)
    {
        if (forceStageIfo == 0)
        {
            forceStageIfo = SelectedCharacterTeamNo;
        }

        CreatureBasic creature = null;
        List<CreatureBasic> charList = null;
        if (m_CharacterDic.TryGetValue(forceStageIfo, out charList))
        {
            if (charPos <= charList.Count)
                creature = charList[charPos-1];
        }

        return creature;
    }


    /// <summary>
    /// 몬스터 목록 얻기 메서드.
    /// </summary>
    /// <param name="forceStageIfo">Force stage ifo.</param>
    /// <returns>The monster list.</returns>
    private List<CreatureBasic> GetMonsterList(int forceStageIfo = 0)
    {
        if (forceStageIfo == 0)
        {
            forceStageIfo = SingleInstance<BattleStageManager>.Instance.BattleWaveNo;
        }

        List<CreatureBasic> charList = null;
        m_MonsterDic.TryGetValue(forceStageIfo, out charList);
        return charList;
    }

    /// <summary>
    /// 몬스터 얻기.
    /// </summary>
    /// <returns>The monster creature.</returns>
    /// <param name="forceStageIfo">Force stage ifo.</param>
    public CreatureBasic GetMonsterCreature(int charPos, int forceStageIfo = 0)
    {
        if (forceStageIfo == 0)
        {
            forceStageIfo = SingleInstance<BattleStageManager>.Instance.BattleWaveNo;
        }

        CreatureBasic creature = null;
        List<CreatureBasic> charList = null;
        if (m_MonsterDic.TryGetValue(forceStageIfo, out charList))
        {
            if (charPos <= charList.Count)
                creature = charList[charPos-1];
        }

        return creature;
    }

    /// <summary>
    /// 캐릭터 생성하기
    /// </summary>
    /// <param name="abilityInfo">Ability info.</param>
    /// <param name="incomeStageInfo">Income stage info.</param>
    /// <returns>The creature.</returns>
    public CreatureBasic CreateCreature(Creature abilityInfo, int incomeStageInfo = 1)
    {
        GameObject obj = null;
        GameObject effObj = null;
        GameObject colliderObj = null;
        string scriptName = string.Empty;
        string subScriptName = string.Empty;

        int physicLayer = 0;
        int autoDetectLayer = 0;            // 자동 감지 레이어
        int attackLayeraaa = 0;     // 공격 마스크 객체 레이어 
        int groudnd = 0;
        bool isGiant = false;

        if (abilityInfo.mInfo.CharType == ENUM_CREATURE_TYPE.GIANT)
            isGiant = true;

        bool isAliance = false;

        if (abilityInfo.mAbility.nKind == EnumCharacterKind.kindCharacter 
            || abilityInfo.mAbility.nKind == EnumCharacterKind.kindSummonAliance)
        {
            scriptName = CommonNew.StrBuilder.AppendFormat("CharacterAction_{0}", abilityInfo.mInfo.ScriptNo).ToString();

            // scriptno가 0일 경우 기본 Action 사용
            if (abilityInfo.mInfo.ScriptNo == 0)
                scriptName = "CharacterAction_Default";

            groudnd = 8;	// 유닛 땅 체크.
            attackLayeraaa = 17; // 캐릭터 공격 객체 레이어 체크 
            physicLayer = 23;
            autoDetectLayer = 12;	// 자동인식 Layer 체크.

            isAliance = true;
        }
        else if 
            (abilityInfo.mAbility.nKind == EnumCharacterKind.kindMonster||abilityInfo.mAbility.nKind == EnumCharacterKind.kindSummonEnemy)
        {
            scriptName = CommonNew.StrBuilder.AppendFormat("CharacterAction_{0}", abilityInfo.mInfo.ScriptNo).ToString();

            // scriptno가 0일 경우
            if (abilityInfo.mInfo.ScriptNo == 0)
                scriptName = "CharacterAction_Default";

            groudnd = 9;			// 몬스터 땅 체크.
            attackLayeraaa = 18;	// 몬스터 공격 객체 레이어 체크 
            physicLayer = 24;
            autoDetectLayer = 13;	// 자동인식 Layer 체크.
        }

        // The prefab is placed under the scene's characterEnter transform and gets its scene
        // references before any registration.
        obj = Object.Instantiate(Resources.Load("Prefabs/CreatureInfo/CreatureBasic"), new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
        Transform trans = obj.transform;
        trans.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        trans.parent = SingleInstance<BattleDataManager>.Instance.getSceneControl().characterEnter.cachedTransform;
        CreatureBasic character = obj.GetComponent<CreatureBasic>();

        SceneControl TempSceneControl = SingleInstance<BattleDataManager>.Instance.getSceneControl();

        character.sceneColtrol = TempSceneControl;
        character.followCamera = TempSceneControl.followCamera;
        character.shadowPanelTransform = TempSceneControl.shadowAreaTransrofm;
        character.battleStatusAreaTransform = TempSceneControl.battleStatusAreaPanel.cachedTransform;
        character.bossHpArea = TempSceneControl.bossHpArea;

        character.characterEnter = TempSceneControl.characterEnter;

        CreatureBasic tempCreature = null;
        if (abilityInfo.mAbility.nKind == EnumCharacterKind.kindCharacter 
            || abilityInfo.mAbility.nKind == EnumCharacterKind.kindSummonAliance)
        {
            obj.AddComponent<CharacterScript>();
            tempCreature = obj.GetComponent<CreatureBasic>();
            tempCreature.creatureCharacterScript = obj.GetComponent<CharacterScript>();
            tempCreature.ability = abilityInfo;
            tempCreature.isGiantCreature = isGiant;
            if (abilityInfo.mAbility.nKind == EnumCharacterKind.kindCharacter)
            {
                tempCreature.IncomeStageInfo = incomeStageInfo;

				if(isGiant)
					AddGiant(tempCreature);
				else
					AddCharacter(tempCreature);
            }
            else
            {
                tempCreature.IncomeStageInfo = 0;
                AddSummon(tempCreature);
            }
        }
        else if 
            (abilityInfo.mAbility.nKind == EnumCharacterKind.kindMonster||abilityInfo.mAbility.nKind == EnumCharacterKind.kindSummonEnemy)
        {
            obj.AddComponent<MonsterScript>();
            tempCreature = obj.GetComponent<CreatureBasic>();
            tempCreature.creatureMonsterScript = obj.GetComponent<MonsterScript>();
            tempCreature.ability = abilityInfo;
            tempCreature.isGiantCreature = isGiant;

            if (abilityInfo.mAbility.nKind == EnumCharacterKind.kindMonster)
            {
                tempCreature.IncomeStageInfo = incomeStageInfo;
				// Outside GIANT_BATTLE an enemy giant goes to the giant list. In GIANT_BATTLE it
				// is filed as an ordinary wave monster, so wave lookups and counts include it.
				if(isGiant && SingleInstance<BattleStageManager>.Instance.stageMode != BattleStageMode.GIANT_BATTLE)
					AddGiant(tempCreature);
				else
					AddMonster(tempCreature);
            }
            else
            {
                tempCreature.IncomeStageInfo = 0;
                AddSummon(tempCreature);
            }

            if (abilityInfo.mAbility.nKind == EnumCharacterKind.kindMonster)
            {
                // 보상은 보상 아이템에 맞게 바꿔야함 보상관련 필드에 표기, 항아리 이미지는 바꾸면 안됨
                tempCreature.rewardItem.cachedTransform.parent = tempCreature.cachedTransform;
            }
        }

        tempCreature.AttackObj.layer = attackLayeraaa;
        tempCreature.initDataAwake();

        // 유닛 창조시에 CharacterInterval 값을 검증하고 잘못된 값이 들어갔을 경우 재설정.
        BattleStageMode stageMode = SingleInstance<BattleStageManager>.Instance.stageMode;
        // InterfaceNo is read after registration, so the new ally is already counted; the first
        // non-giant ally in the selected party gets 1. In GIANT_BATTLE the flat ally list is
        // counted instead. In the default case the count is of SelectedCharacterTeamNo's party,
        // even when incomeStageInfo names another party. Rumble and guild battles leave
        // InterfaceNo untouched.
        switch (stageMode)
        {
            case BattleStageMode.RUMBLE_BATTLE:
            case BattleStageMode.GUILD_GREAT_BATTLE:
                break;

            case BattleStageMode.GIANT_BATTLE:
                if (isAliance == true)
                {
                    int giantCount = getKindCreatures(true).Count;
                    tempCreature.InterfaceNo = giantCount;
                }
                break;

            default:
                if (isAliance == true)
                {
                    int count = GetCharacterCreatureCount();

                    if (isGiant == false)
                        tempCreature.InterfaceNo = count;
                }
                break;

        }
        // 캐릭터 id 설정
        switch (abilityInfo.mAbility.nKind)
        {
            case EnumCharacterKind.kindCharacter:
            case EnumCharacterKind.kindSummonAliance:
                tempCreature.IsAliancePlayer = true;
                break;
        }

        Vector3 creatureSpinePos;
        creatureSpinePos.x = 0.0f;
        creatureSpinePos.y = 0.0f;
        creatureSpinePos.z = 0.0f;

        colliderObj = tempCreature.skeletonAnimation.cachedGameObject;

        float startTime = Time.realtimeSinceStartup;
        float preTime = Time.realtimeSinceStartup;
        SingleInstance<SpineManager>.Instance.ChangeCharacterSpine(tempCreature.skeletonAnimation, abilityInfo);

        // 캐릭터 좌우반전 설정
        tempCreature.skeletonAnimation.cachedTransform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
        // 이펙트 스파인 설정
        SingleInstance<SpineManager>.Instance.ChangeEffectSpine(tempCreature.etcSkeleton1, "EtcEffect_Common", "etc_effect.skel", "EtcSkeletonData", "EtcAtlas");
        // Alpha 0 leaves the effect skeletons invisible until something raises it; IgnoreTimeScale
        // keeps them animating whatever the time scale is.
        tempCreature.etcSkeleton1.SpineColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        tempCreature.etcSkeleton1.IgnoreTimeScale = true;

        SingleInstance<SpineManager>.Instance.ChangeEffectSpine(tempCreature.etcSkeleton2, "EtcEffect_Common", "etc_effect.skel", "EtcSkeletonData", "EtcAtlas");
        tempCreature.etcSkeleton2.SpineColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        tempCreature.etcSkeleton2.IgnoreTimeScale = true;
        if (isAliance == false)
        {
            tempCreature.etcSkeleton2.cachedTransform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
        }

        // 몬스터의 자식오브젝트에 개체 대입
        tempCreature.AttackObj.AddComponent(System.Type.GetType(scriptName));
        colliderObj.AddComponent<AutoDetecter>(); // 자동 인식 방식

        colliderObj.GetComponent<AutoDetecter>().kind = abilityInfo.mAbility.nKind;
        colliderObj.layer = autoDetectLayer;

        tempCreature.autoDecter = colliderObj.GetComponent<AutoDetecter>();
        tempCreature.actionDector = tempCreature.AttackObj.GetComponent(scriptName.ToString()) as AutoActionDetecter;
        tempCreature.buffControl = tempCreature.GetComponent<BuffControl>();

        tempCreature.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        tempCreature.physicLayer = physicLayer;
        tempCreature.cachedGameObject.layer = physicLayer;

        tempCreature.CharacterGroundCheck.gameObject.layer = groudnd;
        tempCreature.CreatureStand.setInitTarget(tempCreature);

        // Each creation gives the Creature a fresh BattleDataInfo, discarding any earlier battle
        // data on it.
        abilityInfo.mBattleDataInfo = new BattleDataInfo();

        setCommonCharacterEtcInfos(tempCreature, tempCreature.skeletonAnimation.cachedTransform);

        if (abilityInfo.mAbility.nKind == EnumCharacterKind.kindCharacter)
        {
            setCharacterEtcInfos(tempCreature, tempCreature.skeletonAnimation.cachedTransform);
        }
        else if (abilityInfo.mAbility.nKind == EnumCharacterKind.kindMonster)
        {
            setMonsterEtcInfos(tempCreature, tempCreature.skeletonAnimation.cachedTransform);
        }
        else if (abilityInfo.mAbility.nKind == EnumCharacterKind.kindSummonAliance 
            || abilityInfo.mAbility.nKind == EnumCharacterKind.kindSummonEnemy)
        {
            setSummonEtcInfos(tempCreature, tempCreature.skeletonAnimation.cachedTransform);
        }

        return tempCreature;
    }

    private void setCommonCharacterEtcInfos(CreatureBasic creatureBasic, Transform ChaAni)
    {
    }

    /// <summary>
    /// Overwrites the spine transform's scale and local position: giants get their table values,
    /// and others get scale (-1, 1, 1) and position zero.
    /// </summary>
    private void setCharacterEtcInfos(CreatureBasic creatureBasic, Transform ChaAni)
    {
        ChaAni.localScale = GiantScaleInfo(creatureBasic.ability.mInfo.CharNo);
        ChaAni.localPosition = GiantPosInfo(creatureBasic.ability.mInfo.CharNo, creatureBasic);
    }

    private void setMonsterEtcInfos(CreatureBasic creatureBasic, Transform ChaAni)
    {
        ChaAni.localScale = GiantScaleInfo(creatureBasic.ability.mInfo.CharNo);
        ChaAni.localPosition = GiantPosInfo(creatureBasic.ability.mInfo.CharNo, creatureBasic);
    }

    //거대몬스터의 크기를 지정합니다. 아군과 적군의 경우 크기는 같지만 y값의 rotation이 다릅니다.
    public Vector3 GiantScaleInfo(int creatureNo)
    {
        Vector3 avec3 = new Vector3(1.0f, 1.0f, 1.0f);
        switch (creatureNo)
        {
            //타이탄
            case 901:
                avec3.x = avec3.x * 1.8f;
                avec3.y = avec3.y * 1.8f;
                avec3.z = avec3.z * 1.0f;
                break;
            //드래마
            case 902:
                avec3.x = avec3.x * 1.8f;
                avec3.y = avec3.y * 1.8f;
                avec3.z = avec3.z * 1.0f;
                break;
			//007_우사기
            case 903:
				avec3.x = avec3.x * 1.6f;
				avec3.y = avec3.y * 1.6f;
				avec3.z = avec3.z * 1.0f;
                break;
            //008_코스타그란데
            case 904:
                avec3.x = avec3.x * 1.3f;
                avec3.y = avec3.y * 1.3f;
                avec3.z = avec3.z * 1.0f;
                break;
            //메이저 빌런
            case 905:
                avec3.x = avec3.x * 1.3f;
                avec3.y = avec3.y * 1.3f;
                avec3.z = avec3.z * 1.0f;
                break;
        }
        
        //z축을 기준으로 반전시킴(rotation.z = 180)
        avec3.x = avec3.x * -1.0f;

        return avec3;
    }

    //거대몬스터의 위치를 지정함. super character의 자식으로 들어가기 때문에 로컬 기준.
    private Vector3 GiantPosInfo(int creatureNo, CreatureBasic _cb)
    {
        if (_cb.isGiantCreature == false) // 거대몬스터가 아니면 포지션 변경없이 반환
            return Vector3.zero;

        Vector3 avec3 = new Vector3(0.0f, 0.0f, 0.0f);
        switch (creatureNo)
        { // 거대몬스터 크기별로 위치값 변경
            //타이탄
            case 901:
                avec3 = new Vector3(-300.0f, -150.0f, 0.0f); //왼쪽으로 -300만큼 보정
                break;
            //드래마
            case 902:
                avec3 = new Vector3(-300.0f, -30.0f, 0.0f);
                break;
            //보스우사기
            case 903:
                avec3 = new Vector3(-300.0f, -30.0f, 0.0f);
                break;
            //보스코스타
            case 904:
                avec3 = new Vector3(-350.0f, -30.0f, 0.0f);
                break;
            //보스빌런
            case 905:
                avec3 = new Vector3(-50.0f, -30.0f, 0.0f);
                break;
			default:
				avec3 = new Vector3(-350.0f, -30.0f, 0.0f);
				break;

        }
        return avec3;
    }

    private void setSummonEtcInfos(CreatureBasic creatureBasic, Transform ChaAni)
    {
    }

    /// <summary>
    /// kind에 맞는 캐릭터의 목록을 생성해 리턴
    /// </summary>
    /// <returns>The creature list.</returns>
    /// <param name="isAliance">If set to <c>true</c> is aliance.</param>
    public List<CreatureBasic> getCreatureList(bool isAliance, bool isDeadOrInActive = false, bool isWithSummon = false)
    {
        List<CreatureBasic> baseList = null;
        List<CreatureBasic> baseList2 = null;
        List<CreatureBasic> summonList = null;
        List<CreatureBasic> resultBase = new List<CreatureBasic>();

        if (isAliance)
        {
            // 아군이면 캐릭터 리스트, 소환수 리스트
            baseList = SingleInstance<CreateCharacterManager>.Instance.getListCharacter();
            summonList = SingleInstance<CreateCharacterManager>.Instance.getListSummon();

            for (int i = 0; baseList != null && i < baseList.Count; i++)
            {
                CreatureBasic _cb = baseList[i];
                if (isDeadOrInActive == true)
                {
                    resultBase.Add(_cb);
                }
                else
                {
                    if (_cb.cachedGameObject.activeSelf == false || _cb.IsDead == true)
                        continue;

                    resultBase.Add(_cb);
                }
            }
        }
        else
        {
            // 적이면 몬스터 리스트, 소환수 리스트
            baseList2 = SingleInstance<CreateCharacterManager>.Instance.getListMonster();
            summonList = SingleInstance<CreateCharacterManager>.Instance.getListSummon();

            for (int i = 0; baseList2 != null && i < baseList2.Count; i++)
            {
                CreatureBasic _cb = baseList2[i];
                if (isDeadOrInActive == true)
                {
                    resultBase.Add(_cb);
                }
                else
                {
                    if (_cb.cachedGameObject.activeSelf == false || _cb.IsDead == true)
                        continue;

                    resultBase.Add(_cb);
                }
            }
        }

        // isWithSummon이 True이면 소환수도 Summon List 리턴
        if (isWithSummon == true)
        {
            
            for (int i = 0; i < summonList.Count; i++)
            {
                CreatureBasic _cb = summonList[i];
                if (isDeadOrInActive == true)
                {
                    if (_cb.isOriginAliance() != isAliance)
                        continue;

                    resultBase.Add(_cb);
                }
                else
                {
                    if (_cb.gameObject.activeSelf == false || _cb.IsDead == true || _cb.isOriginAliance() != isAliance)
                        continue;

                    resultBase.Add(_cb);
                }
            }
        }
        return resultBase;
    }

	/// <summary>
	/// 거대몬스터 -> 아군, 적군 미니맵 생성
	/// </summary>
	/// <returns>The giant.</returns>
	/// <param name="isAliance">If set to <c>true</c> is aliance.</param>
	public GiantMinimi CreateGiantMinimi(int giantNo, bool isAliance)
	{
		GameObject obj = Object.Instantiate(Resources.Load("Prefabs/CreatureInfo/GiantMinimi"), new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
		GiantMinimi target = obj.GetComponent<GiantMinimi>();
		target.cachedTransform.parent = SingleInstance<BattleDataManager>.Instance.getSceneControl().characterEnter.cachedTransform;
		target.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		target.targetSkeleton.GetComponent<Renderer>().sortingOrder = SingleInstance<BattleDataManager>.Instance.OrderPlayerSmall + 1;
		target.SetGiantInfo(giantNo, isAliance);

		//리스트에 추가해서 관리한다.
		m_GiantMinimiList.Add (target);
		return target;
	}
}
