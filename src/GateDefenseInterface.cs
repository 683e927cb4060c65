/*
 * Runs the gate-defense battle mode. Minimi creatures spawn in a repeating cycle, with at most
 * five alive at once, and boss creatures spawn once each in list order. Each kind has its own
 * timer coroutine that only advances while the battle status flag is set, and the boss timer
 * drains the next boss thumbnail's cover sprite. CheckMonsterDeadStatus receives deaths, updates
 * the shared counters and forces the next boss in when none is alive. Once every boss has died it
 * ends the wave. The lists must be filled after Awake and before StartBattleMinimiSpawn. The
 * component also runs the opening walk-in event, loads the gate door and fades it, and suppresses
 * auto mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GateDefenseInterface : Common_Cached
{
	/// <summary>
	/// Cover sprite of the thumbnail for the boss that spawns next; CreatureSpawnRator drains its
	/// fill, and it becomes null after the last boss has spawned.
	/// </summary>
	UISprite bossCoverSprite;
	public UISprite bossThumArea;
	public UILabel f_labelExplane;

	float SpawnMinimiTime;
	float SpawnCreatureTime;

	int nextSpawOrderMinimi;
	int nextSpawnOrderCreature;
	int spawnCreatureCount;
	int spawnMinimiCount;
	int deadCreatureCount;
	int deadMinimiCount;
	/// <summary>
	/// Bosses currently alive on the field; it reaching zero triggers an immediate next-boss spawn.
	/// </summary>
	int nowCreatureCount;

	[HideInInspector]
	public List<CreatureBasic> gateDefenseMinimiList = new List<CreatureBasic>();
	[HideInInspector]
	public List<CreatureBasic> gateDefenseCreatureList = new List<CreatureBasic>();

	public List<GateDefenseBossInfo> bossThumbList = new List<GateDefenseBossInfo>();
	GateDefenseDoor gateDefenseDoor = null;

	/// <summary>
	/// Minimi currently out, capped at five by SpawnGateBattleMonster; entries are removed on death
	/// or at battle end.
	/// </summary>
	List<CreatureBasic> nowRunningMinimiList = new List<CreatureBasic>();

	/// <summary>
	/// Auto status captured in OnEnable and restored in OnDisable.
	/// </summary>
	bool bPreeAutoStatus = false;

	string strValue1 = "GateBossComment_{0}";

	void Awake()
	{
		nextSpawOrderMinimi = 0;
		nextSpawnOrderCreature = 0;

		spawnCreatureCount = 0;
		spawnMinimiCount = 0;
		deadCreatureCount = 0;
		deadMinimiCount = 0;

		SpawnMinimiTime = SingleInstance<BattleDataManager>.Instance.GateDefanceSpawnMinimi;
		SpawnCreatureTime = SingleInstance<BattleDataManager>.Instance.GateDefanceSpawnCreature;

		// Fresh lists replace any earlier ones, so they must be populated after Awake runs.
		gateDefenseMinimiList = new List<CreatureBasic>();
		gateDefenseCreatureList = new List<CreatureBasic>();

		bossThumArea.cachedTransform.localPosition = new Vector3(0f, 40f, 0f);
		bossThumArea.alpha = 1f;
	}

	void Start () 
	{
		// Outside gate-defense stages the object switches itself off; OnEnable has already run by
		// then, so OnDisable restores the auto status.
		if(SingleInstance<BattleStageManager>.Instance.stageMode != BattleStageMode.GATE_DEFENSE)
		{
			cachedGameObject.SetActive(false);
			return;
		}


		cachedTransform.localPosition = new Vector3(0f, -80f, 0f);

		// This door-fade loop runs every frame until StopAllRator or the object is disabled.
		StartCoroutine("DoorAlphaControlRator");
	}

	public void ShowLabelExplain()
	{
		SingleInstance<BattleDataManager>.Instance.getSceneControl().ShowAlertLabel(SingleInstance<StringManager>.Instance.getString("MSG_GATEDFENCE_CANT_USE_AUTO"), Color.yellow, 50);
	}

	public void StartBattleMinimiSpawn()
	{
		// bossThumbList is indexed by boss index, so it needs at least as many entries as
		// gateDefenseCreatureList. The first thumbnail gets 0f and the rest 1f.
		for(int i = 0; i < gateDefenseCreatureList.Count; i++)
		{
			if(i == 0)
			{
				bossThumbList[i].SetBossInfo(gateDefenseCreatureList[i], 0f);
			}
			else
			{
				bossThumbList[i].SetBossInfo(gateDefenseCreatureList[i], 1f);
			}
		}

		SetSpawnMinimi();
		SetSpawnCreature();
	}

	public void SetSpawnMinimi()
	{
		// Stopping first keeps a single timer loop alive, and a restart begins a full new
		// countdown.
		StopCoroutine("MinimiSpawnRator");
		StartCoroutine("MinimiSpawnRator", SpawnMinimiTime);
	}

	public void SetSpawnCreature(float forceTimer = -1f)
	{
		StopCoroutine("CreatureSpawnRator");

		// A negative value means the configured interval. Passing 0 spawns on the first
		// battle-status frame after the loop's one-frame wait, and later cycles fall back to
		// SpawnCreatureTime.
		if(forceTimer < 0f)
		{
			StartCoroutine("CreatureSpawnRator", SpawnCreatureTime);
		}
		else
		{
			StartCoroutine("CreatureSpawnRator", forceTimer);
		}
	}

	/// <summary>
	/// Returns the spawned creature, or null when nothing spawned. Minimi cycle through their list,
	/// wrapping at the end. Example: with three minimi the order is 0,1,2,0. If the chosen minimi
	/// is still running, nothing spawns and the index stays, so the cycle waits on that one. Bosses
	/// never wrap; after the last one, further boss calls return null.
	/// </summary>
	CreatureBasic SpawnGateBattleMonster(bool isMinimi, bool isAutoOn, bool isSidePos = false)
	{
		CreatureBasic targetSpawnMonster = null;

		if(isMinimi)
		{
			if(deadCreatureCount >= gateDefenseCreatureList.Count)
			{
				return targetSpawnMonster;
			}

			if(nowRunningMinimiList.Count >= 5)
			{
				return targetSpawnMonster;
			}

			targetSpawnMonster = gateDefenseMinimiList[nextSpawOrderMinimi];

			if(nowRunningMinimiList.Find(target => target == targetSpawnMonster) == null)
			{
				GateMinimiCreatureOn(targetSpawnMonster, isAutoOn, isSidePos);

				nextSpawOrderMinimi ++;
				if(nextSpawOrderMinimi >= gateDefenseMinimiList.Count)
				{
					nextSpawOrderMinimi = 0;
				}

				nowRunningMinimiList.Add(targetSpawnMonster);
			}
			else
			{
				targetSpawnMonster = null;
			}
		}
		else
		{
			if(deadCreatureCount >= gateDefenseCreatureList.Count)
			{
				return targetSpawnMonster;
			}

			if(nextSpawnOrderCreature >= gateDefenseCreatureList.Count)
			{
				return targetSpawnMonster;
			}
			
			targetSpawnMonster = gateDefenseCreatureList[nextSpawnOrderCreature];
			
			GateBossCreatureOn(targetSpawnMonster, isAutoOn, isSidePos);

			nextSpawnOrderCreature ++;
			if(nextSpawnOrderCreature >= gateDefenseCreatureList.Count)
			{
				// No next boss remains, so the countdown fill has nothing to draw on.
				bossCoverSprite = null;
			}
			else
			{
				bossCoverSprite = bossThumbList[nextSpawnOrderCreature].coverSprite;
			}

			nowCreatureCount ++;
		}
		
	
		return targetSpawnMonster;
	}

	/// <summary>
	/// Minimi keep spawning until every boss has died; boss spawning also stops once every boss has
	/// been spawned.
	/// </summary>
	bool CheckIsGateSpawnFinish(bool isMinimi)
	{
		bool bResult = false;

		if(isMinimi)
		{
			if(deadCreatureCount >= gateDefenseCreatureList.Count)
			{
				bResult = true;
			}
		}
		else
		{
			if(deadCreatureCount >= gateDefenseCreatureList.Count)
			{
				bResult = true;
			}
			else
			{
				if(nextSpawnOrderCreature >= gateDefenseCreatureList.Count)
				{
					bResult = true;
				}
			}
		}

		return bResult;
	}

	/// <summary>
	/// This check has a side effect: when every boss is dead, it force-kills all running minimi and
	/// empties their list.
	/// </summary>
	bool CheckIsGateBattleFinish()
	{
		bool bResult = false;

		if(deadCreatureCount >= gateDefenseCreatureList.Count)
		{
				bResult = true;

				for(int i = 0; i < nowRunningMinimiList.Count; i ++)
				{
					nowRunningMinimiList[i].SetCreatureForceDead();
				}
				nowRunningMinimiList.Clear();
			
		}

		return bResult;
	}

	/// <summary>
	/// Each cycle waits one frame, then sums deltaTime only while the battle is running until the
	/// delay is reached, then tries a spawn. A spawn blocked by the five-minimi cap just waits
	/// another full delay.
	/// </summary>
	IEnumerator MinimiSpawnRator(float delay)
	{
		while(true)
		{
			yield return null;
			
			float lerpTime = delay;
			float currentLerpTime = 0f;
			
			float startValue = 1f;
			float endValue = 0f;
			
			float timer = 0f;
			
			while(true)
			{
				if(SingleInstance<BattleDataManager>.Instance.isBattleStatus)
				{
					bool bIsEnd = false;
					currentLerpTime += Time.deltaTime;
					if (currentLerpTime > lerpTime) 
					{
						currentLerpTime = lerpTime;
						bIsEnd = true;
					}
					
					if(bIsEnd)
					{
						break;
					}
				}
				yield return null;
			}
			SpawnGateBattleMonster(true, true);

			if(CheckIsGateSpawnFinish(true))
			{
				break;
			}
		}
	}

	/// <summary>
	/// Works like the minimi timer but also drains the next boss cover from 1 to 0. Example: delay
	/// 10, 4 battle seconds elapsed gives t 0.4 and fill 0.6.
	/// </summary>
	IEnumerator CreatureSpawnRator(float delay)
	{
		while(true)
		{
			yield return null;
			
			float lerpTime = delay;
			
			float currentLerpTime = 0f;
			
			float startValue = 1f;
			float endValue = 0f;
			
			float timer = 0f;
			
			while(true)
			{
				if(SingleInstance<BattleDataManager>.Instance.isBattleStatus)
				{
					bool bIsEnd = false;
					currentLerpTime += Time.deltaTime;
					if (currentLerpTime > lerpTime) 
					{
						currentLerpTime = lerpTime;
						bIsEnd = true;
					}
					
					float t = currentLerpTime / lerpTime;
					float v = Mathf.Lerp(startValue, endValue, t);
					
					if(bossCoverSprite != null)
					{
						bossCoverSprite.fillAmount = v;
					}
					
					if(bIsEnd)
					{
						break;
					}
				}
				yield return null;
			}

			// A forced delay, such as 0 from CheckMonsterDeadStatus, applies to one cycle only.
			delay = SpawnCreatureTime;

			SpawnGateBattleMonster(false, true);

			if(CheckIsGateSpawnFinish(false))
			{
				break;
			}
		}
	}

	/// <summary>
	/// Starts from the stage start side position; side spawns shift x by -500 for origin-alliance
	/// creatures and +500 otherwise.
	/// </summary>
	void GateCreaturePos(CreatureBasic targetCreature, bool isSidePos)
	{
		Vector3 v = SingleInstance<BattleDataManager>.Instance.GetStageStartSidePos(targetCreature);
		if(isSidePos)
		{
			if(targetCreature.isOriginAliance() == true)
			{
				v.x -= 500f;
			}
			else
			{
				v.x += 500f;
			}
		}
		targetCreature.cachedTransform.localPosition = v;
	}

	void GateMinimiCreatureOn(CreatureBasic targetMinimi, bool isAutoOn, bool isSidePos)
	{
		// Minimi objects are reused, so a dead one is revived rather than switched on.
		if(targetMinimi.IsDead == true)
		{
			targetMinimi.setCreatureRevive(false, 1f, false, true, false);
		}
		else
		{
			targetMinimi.setCreatureOn(isAutoOn);
		}

		GateCreaturePos(targetMinimi, isSidePos);
	}

	void GateBossCreatureOn(CreatureBasic targetCreature, bool isAutoOn, bool isSidePos)
	{
		targetCreature.setCreatureOn(isAutoOn);
		
		GateCreaturePos(targetCreature, isSidePos);

		// Side spawns come from the opening event, which sets the boss text itself after the
		// walk-in.
		if(isSidePos)
		{
			return;
		}

		SetTargetCreatureText(targetCreature);
	}

	void SetTargetCreatureText(CreatureBasic targetCreature)
	{
		if(!targetCreature.isMinionCreature())
		{
			// Random.Range with ints excludes the maximum, so the key is GateBossComment_1 to
			// GateBossComment_10. Minion creatures get no text.
			targetCreature.battleStatus.SetSkillInfo(SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("GateBossComment_{0}", Random.Range(1, 11)).ToString()), 1001);
		}
	}

	/// <summary>
	/// Entry point for any death in this mode. A minimi death frees a slot under the five-minimi
	/// cap.
	/// </summary>
	public void CheckMonsterDeadStatus(CreatureBasic targetCreature)
	{
		if(targetCreature.isMinionCreature())
		{
			nowRunningMinimiList.Remove(targetCreature);
			deadMinimiCount++;
		}
		else
		{
			int nowBossWave = 0;
			// Finds the dead boss's index to mark its thumbnail; a creature not in the list ends
			// on the last index.
			for(int i = 0; i < gateDefenseCreatureList.Count; i ++)
			{
				nowBossWave = i;
				if(targetCreature == gateDefenseCreatureList[i])
					break;
			}

			UISprite targetBossSprite = bossThumbList[nowBossWave].deadSprite;

			targetBossSprite.alpha = 1f;
			
			StaticCoroutine.Instance.PingPong(targetBossSprite.cachedGameObject, 0f, false, false, null, 0f);

			nowCreatureCount--;
			deadCreatureCount++;

			// Example: three bosses, the first dies before the second spawns. The alive count
			// drops to 0 while deaths are 1 of 3, so the next cover is hidden and the next boss
			// spawns without waiting out the timer.
			if(nowCreatureCount == 0 && deadCreatureCount < gateDefenseCreatureList.Count)
			{
				if(nextSpawnOrderCreature < bossThumbList.Count)
				{
					bossThumbList[nextSpawnOrderCreature].coverSprite.alpha = 0f;
				}

				SetSpawnCreature(0f);
			}
		}

		// Runs after the counters are updated, so the last boss death ends the wave. Both timers
		// stop, every creature from getKindCreatures(false) is marked dead, and the stage is told
		// the wave finished.
		if(CheckIsGateBattleFinish())
		{
			StopCoroutine("MinimiSpawnRator");
			StopCoroutine("CreatureSpawnRator");

			if(SingleInstance<CreateCharacterManager>.Instance.getKindCreatures(false) != null)
			{
				List<CreatureBasic> playerSummonBasicList = SingleInstance<CreateCharacterManager>.Instance.getKindCreatures(false);
				for(int i = 0; i < playerSummonBasicList.Count; i++)
				{
					playerSummonBasicList[i].IsDead = true;
				}
			}
			SingleInstance<BattleStageManager>.Instance.readyMonsterList.Clear ();
			SingleInstance<BattleStageManager>.Instance.SetWaveFinishStatus ();			
			SingleInstance<BattleDataManager>.Instance.getSceneControl().SetWaveMonsterDead();
		}
	}

	public void GateMonsterStartEvent()
	{
		StartCoroutine("GateMonsterStartEventRator");
	}

	/// <summary>
	/// Opening event. After 1s, two minimi and one boss spawn at the side position without auto and
	/// each walks 600 to 799 units left. After 2s the boss text is set. After 1s more the
	/// next-monster info shows, and its finish starts the battle through StageStartBattle.
	/// </summary>
	IEnumerator GateMonsterStartEventRator()
	{

		yield return new WaitForSeconds(1f);

		CreatureBasic spawnCreature1 = SpawnGateBattleMonster(true, false, true);
		CreatureBasic spawnCreature2 = SpawnGateBattleMonster(true, false, true);
		CreatureBasic spawnCreature3 = SpawnGateBattleMonster(false, false, true);

		Vector3 targetStart;

		targetStart = new Vector3(Random.Range(600, 800) * -1, 0f, 0f) + spawnCreature1.cachedTransform.localPosition;
		spawnCreature1.basicPosition(BasicMovingType.MOVING, targetStart, true);

		targetStart = new Vector3(Random.Range(600, 800) * -1, 0f, 0f) + spawnCreature2.cachedTransform.localPosition;
		spawnCreature2.basicPosition(BasicMovingType.MOVING, targetStart, true);

		targetStart = new Vector3(Random.Range(600, 800) * -1, 0f, 0f) + spawnCreature3.cachedTransform.localPosition;
		spawnCreature3.basicPosition(BasicMovingType.MOVING, targetStart, true);

		yield return new WaitForSeconds(2f);

		SetTargetCreatureText(spawnCreature1);
		SetTargetCreatureText(spawnCreature2);
		SetTargetCreatureText(spawnCreature3);

		yield return new WaitForSeconds(1f);

		SceneControl sceneControl = SingleInstance<BattleDataManager>.Instance.getSceneControl();

		List<MonsterInfo> nextMonInfoShowList = sceneControl.CheckNextMonsterInfo();
		
		MonsterInfoAlert.MonsterInfoDelegate finishDelegate = sceneControl.StageStartBattle;
		sceneControl.monsterAlertInfo.StartMonsterInfo(nextMonInfoShowList, finishDelegate);
	}

	/// <summary>
	/// GateNo up to 7 gives 1, 8 to 14 gives 2, and anything higher gives 3; for example, GateNo 10
	/// gives 2.
	/// </summary>
	public static int GetGateBgNo()
	{
		int bgNo = 0;

		if(MonoSingleInstance<AccountManager>.Instance.Player.GateNo <= 7)
		{
			return 1;
		}
		else if(MonoSingleInstance<AccountManager>.Instance.Player.GateNo <= 14)
		{
			bgNo = 2;
		}
		else
		{
			bgNo = 3;
		}

		return bgNo;
	}

	public void SetGateDoorShow()
	{
		// The door is created only once. Example: background 2 loads GateDefenseDoor_1_2 under the
		// GateDoorMaker/1 folder.
		if(gateDefenseDoor == null)
		{
			string doorResPath = "Prefabs/PlayGame/GateDoor/GateDoorMaker/1/" + string.Format("{0}_{1}_{2}", "GateDefenseDoor", 1, GetGateBgNo());
			
			GameObject doorPref = Resources.Load<GameObject> (doorResPath);
			
			doorPref = NGUITools.AddChild (SingleInstance<BattleDataManager>.Instance.getSceneControl().characterEnter.cachedGameObject, doorPref);
			gateDefenseDoor = doorPref.GetComponent<GateDefenseDoor> ();
			
			Vector3 doorPos = SingleInstance<BattleDataManager>.Instance.GetStageStartSideBasic(false);
			doorPos.x += 100f;
			// x is offset 100 from the side returned by GetStageStartSideBasic(false), and y is
			// fixed at 100.
			doorPos.y = 100f;
			gateDefenseDoor.cachedTransform.localPosition = doorPos;

			gateDefenseDoor.SetGateDefenseDoorReady(1);
		}
	}

	IEnumerator DoorAlphaControlRator()
	{
		while(true)
		{
			if(gateDefenseDoor != null)
			{
				bool isSideCreature = false;

				// The door drops to half alpha while any auto-controlled minimi or boss has a side
				// rate of 0.7 or more; otherwise it is fully opaque.
				if(gateDefenseMinimiList.Find(target => target.creaturePosSideRate >= 0.7f && target.IsAutoControl) != null)
				{
					isSideCreature = true;
				}
				else
				{
					if(gateDefenseCreatureList.Find(target => target.creaturePosSideRate >= 0.7f && target.IsAutoControl) != null)
					{
						isSideCreature = true;
					}
				}

				if(isSideCreature)
				{
					gateDefenseDoor.SetGateAlphaEffect(0.5f);
				}
				else
				{
					gateDefenseDoor.SetGateAlphaEffect(1f);
				}
			}


			yield return null;
		}
	}

	public void StopAllRator()
	{
		StopAllCoroutines();
	}

	void OnEnable()
	{
		bPreeAutoStatus = SingleInstance<GameManager>.Instance.IsAutoStatus;

		// When gate auto skill is disabled, auto is forced off for the duration of this mode.
		if(SingleInstance<PlayGameManager>.Instance.IsEnableGateAutoSkill == false)
		{
			SingleInstance<PlayGameManager>.Instance.GetAutoBtn().AutoControl(false);
			SingleInstance<GameManager>.Instance.IsAutoStatus = false;
		}
	}
	
	void OnDisable()
	{
		if(SingleInstance<PlayGameManager>.Instance.IsEnableGateAutoSkill == false)
		{
			SingleInstance<GameManager>.Instance.IsAutoStatus = bPreeAutoStatus;
		}
	}
}
