using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// Battle Character Easy set
/// </summary>
public class CharacterEnter : Common_Cached
{
	public GameObject stageParentObj;	// 배경이 들어 갈 최상의 부모
	public Transform thisTransrofm;

	public UIPanel rewardItemPanel;

	public void battleDataSetting( CreatureBasic targetCreature, Creature ability, bool isCheckTeamChain = false )
	{
		SingleInstance< BattleDataManager >.Instance.ReadyEtcEffectOption( targetCreature );
		targetCreature.IsAreaChainStatus = false;

		if (isCheckTeamChain == true)
		{			
			targetCreature.IsAreaChainStatus = SingleInstance< BattleDataManager >.Instance.IsAbleTeamChain(targetCreature);			
		}
		
		
		int tHp = ability.mAbility.nHp;
		float tAtt = ability.mAbility.nAtt;
		int tDef = ability.mAbility.nDef;

		targetCreature.battleOrigin.hpTotal = tHp + ability.mAddAbility.nHp;
		targetCreature.battleOrigin.att = (int)(tAtt + ability.mAddAbility.nAtt);
		targetCreature.battleOrigin.def = tDef + ability.mAddAbility.nDef;
		targetCreature.battleOrigin.cri = (int)(ability.mAbility.fCriRate + ability.mAddAbility.fCriRate);
		targetCreature.battleOrigin.block = (int)(ability.mAbility.fBlockRate + ability.mAddAbility.fBlockRate);

		float valuePower = 1f;
		targetCreature.IsAreaChainStatus = false;

		// 에어리어 체인
		if( isCheckTeamChain == true && SingleInstance< BattleStageManager >.Instance.stageMode != BattleStageMode.DEMO_CREATURE )
		{
			bool isAreaChain = SingleInstance<BattleDataManager>.Instance.IsAbleTeamChain(targetCreature);

			if (isAreaChain == true)
			{
				// AreaChainPowerRate.Count는 대상 최저 레어리티만 가능합니다.
				if (targetCreature.ability.mInfo.CharRarity > SingleInstance<BattleDataManager>.Instance.AreaChainPowerRate.Count)
				{
					
				}
				else
				{
					valuePower = SingleInstance<BattleDataManager>.Instance.AreaChainPowerRate[targetCreature.ability.mInfo.CharRarity - 1];
					targetCreature.battleOrigin.hpTotal = (int)(targetCreature.battleOrigin.hpTotal * valuePower);
					targetCreature.battleOrigin.att = (int)(targetCreature.battleOrigin.att * valuePower);
					targetCreature.battleOrigin.def = (int)(targetCreature.battleOrigin.def * valuePower);
				}

				targetCreature.IsAreaChainStatus = true;
			}
		}
		
		targetCreature.battleOrigin.moveSpeed = ability.mAbility.fMaxSpeed + ability.mAddAbility.fMaxSpeed;
		targetCreature.battleOrigin.moveForce = ability.mAbility.nMoveForce;

		// 스킬 쿨타임 세팅
		targetCreature.battleOrigin.coolDownSkill = ability.mAbility.coolDownToSkill1 + ability.mAddAbility.coolDownToSkill1;
		targetCreature.battleOrigin.coolDownAction1 = ability.mAbility.coolDownToAction1 + ability.mAddAbility.coolDownToAction1;
		targetCreature.battleOrigin.coolDownAction2 = ability.mAbility.coolDownToAction2 + ability.mAddAbility.coolDownToAction2;
		targetCreature.battleOrigin.coolDownAction3 = ability.mAbility.coolDownToAction3 + ability.mAddAbility.coolDownToAction3;
		targetCreature.battleOrigin.coolDownAction4 = ability.mAbility.coolDownToAction4 + ability.mAddAbility.coolDownToAction4;

		// 초기 HP값 설정
		int startHp = 0;
		if (ability.mAbility.nStartHp > 0)
		{
			startHp = ability.mAbility.nStartHp;
			if (startHp > targetCreature.battleOrigin.hpTotal)
			{
				startHp = targetCreature.battleOrigin.hpTotal;
			}
		}
		else
		{
			startHp = targetCreature.battleOrigin.hpTotal;
		}
		AbilityStruct tAbilityRate = new AbilityStruct();


		//userBuff
		int userUpHp = 0;
		if(!targetCreature.isGiantCreature&&targetCreature.isOriginAliance()&&SingleInstance<BattleStageManager>.Instance.userBuffList!=null)
		{
			for(int ii=0;ii < SingleInstance<BattleStageManager>.Instance.userBuffList.Count;ii++)
			{
				Buff userBuff = SingleInstance<BattleStageManager>.Instance.userBuffList[ii];
				switch(userBuff.BuffType)
				{
					case Buff.ENUM_BUFF_TYPE.ATT_UP:
						tAbilityRate.nAtt = (int)(targetCreature.battleOrigin.att * ((userBuff.BuffValue) * 0.01f)); 
						break;
					case Buff.ENUM_BUFF_TYPE.DEF_UP:
						tAbilityRate.nDef = (int)(targetCreature.battleOrigin.def * ((userBuff.BuffValue) * 0.01f)); 
						break;
					case Buff.ENUM_BUFF_TYPE.HP_UP:
						userUpHp = (int)(targetCreature.battleOrigin.hpTotal * ((userBuff.BuffValue) * 0.01f));
						break;
				}
			}
		}


		// 크리쳐들의 hp를 넣어준다...
		if( targetCreature.isOriginAliance() == true )
		{
			targetCreature.SaveOnlyOnceEtcOption.Clear();

			// 한번만 발동되어야 하는 효과
			for( int etci = 0; etci < ability.OnceBattleOptionList.Count; etci++ )
			{				
				targetCreature.SetSaveOnlyOnceEtcInfo( ability.OnceBattleOptionList[ etci ] );			
			}

			switch( SingleInstance<BattleStageManager>.Instance.stageMode )
			{
				case BattleStageMode.GATE_DEFENSE:
					if( ability.NowHpPercent == 0 )
					{
						targetCreature.IsDead = true;
					}
				break;
			}
			if( targetCreature.IsDead == false )
			{
				if (startHp > 0)
				{
					targetCreature.battleOrigin.hp = startHp;
				}
				else
				{
					targetCreature.battleOrigin.hp = targetCreature.battleOrigin.hpTotal;
				}
			}
			targetCreature.battleOrigin.hp += userUpHp;
			targetCreature.battleOrigin.hpTotal += userUpHp;
		}
		else
		{
			if (ability.mAbility.nStartHp > 0)
			{
				targetCreature.battleOrigin.hp = startHp;
			}
			else
			{
				targetCreature.battleOrigin.hp = targetCreature.battleOrigin.hpTotal;
			}
		}

		if( ability.mAbility.nStartHp == 0 )
		{
			targetCreature.battleOrigin.hpAmount = 0;
		}
		else
		{
			targetCreature.battleOrigin.hpAmount = (float)targetCreature.battleOrigin.hp / (float)targetCreature.battleOrigin.hpTotal;
		}
		

		
		targetCreature.battleBuffRate = tAbilityRate;

		targetCreature.battleOrigin.resist = ability.mAbility.fResistRate + ability.mAddAbility.fResistRate + tAbilityRate.fResistRate;

		// 아레나 PvP 캐릭터 능력치
		AbilityStruct tAbilityPvpRate = new AbilityStruct();
		tAbilityPvpRate.nAtt = (int)(targetCreature.battleOrigin.att * (ability.mAbility.fPvpAtt + ability.mAddAbility.fPvpAtt + ability.mBuffAbility.fPvpAtt) / 100f);
		tAbilityPvpRate.nDef = (int)(targetCreature.battleOrigin.def * (ability.mAbility.fPvpDef + ability.mAddAbility.fPvpDef + ability.mBuffAbility.fPvpDef) / 100f);
		targetCreature.battlePvpRate = tAbilityPvpRate;

		targetCreature.battleOrigin.moveForce *= 1.5f;

		float addCoolDown_1 = 0f;
		float addCoolDown_2 = 0f;
		float addCoolDown_3 = 0f;
		float addCoolDown_4 = 0f;
		float addCoolDown_S = 0f;

		if (targetCreature.ability.mAbility.statusInfoJson["action1"]["cooldown_info"] != null)
		{
			addCoolDown_1 = ability.mAbility.statusInfoJson["action1"]["cooldown_info"].AsFloat;
			addCoolDown_1 *= ability.mActionList[0].Level;
		}
		if (targetCreature.ability.mAbility.statusInfoJson["action2"]["cooldown_info"] != null)
		{
			addCoolDown_2 = ability.mAbility.statusInfoJson["action2"]["cooldown_info"].AsFloat;
			addCoolDown_2 *= ability.mActionList[1].Level;
		}
		if (targetCreature.ability.mAbility.statusInfoJson["action3"]["cooldown_info"] != null)
		{
			addCoolDown_3 = ability.mAbility.statusInfoJson["action3"]["cooldown_info"].AsFloat;
			addCoolDown_3 *= ability.mActionList[2].Level;
		}
		if (targetCreature.ability.mAbility.statusInfoJson["action4"]["cooldown_info"] != null)
		{
			addCoolDown_4 = ability.mAbility.statusInfoJson["action4"]["cooldown_info"].AsFloat;
			addCoolDown_4 *= ability.mActionList[3].Level;

		}

		if (targetCreature.ability.mAbility.statusInfoJson["skill"]["cooldown_info"] != null)
		{
			addCoolDown_S = ability.mAbility.statusInfoJson["skill"]["cooldown_info"].AsFloat;
			addCoolDown_S *= ability.mSkill1.Level;
		}

		targetCreature.battleOrigin.coolDownSkill -= addCoolDown_S;
		targetCreature.battleOrigin.coolDownAction1 -= addCoolDown_1;
		targetCreature.battleOrigin.coolDownAction2 -= addCoolDown_2;
		targetCreature.battleOrigin.coolDownAction3 -= addCoolDown_3;
		targetCreature.battleOrigin.coolDownAction4 -= addCoolDown_4;

		if (targetCreature.battleOrigin.coolDownSkill <= 1)
		{
			targetCreature.battleOrigin.coolDownSkill = 1f;
		}
		if (targetCreature.battleOrigin.coolDownAction1 <= 1)
		{
			targetCreature.battleOrigin.coolDownAction1 = 1f;
		}
		if (targetCreature.battleOrigin.coolDownAction2 <= 1)
		{
			targetCreature.battleOrigin.coolDownAction2 = 1f;
		}
		if (targetCreature.battleOrigin.coolDownAction3 <= 1)
		{
			targetCreature.battleOrigin.coolDownAction3 = 1f;
		}
		if (targetCreature.battleOrigin.coolDownAction4 <= 1)
		{
			targetCreature.battleOrigin.coolDownAction4 = 1f;
		}

		targetCreature.battleAddRate = new BattleDataStruct();
	}

	/// <summary>
	/// 게임 플레이에 필요한 오브젝트
	/// 1. 배경
	/// 2. 캐릭터
	/// 3. 이펙트
	/// 4. 몬스터
	/// </summary>
	public void GamePlayReady()
	{
		BattleStageMode tMode = SingleInstance< BattleStageManager >.Instance.stageMode;
		int stageArea = 1;
		int stageBgNo = 1;
		StringBuilder bgStr = CommonNew.StrBuilder;

		switch( tMode )
		{
			case BattleStageMode.ARENA_BATTLE:
				bgStr.AppendFormat("Prefabs/PlayGame/Stage/StageMaker/PvpArea/PvpArea_Maker");
			break;

			case BattleStageMode.RUMBLE_BATTLE:
				bgStr.AppendFormat("Prefabs/PlayGame/Stage/StageMaker/RumbleArea/RumbleArea_Maker");
			break;
			case BattleStageMode.GUILD_GREAT_BATTLE:
				bgStr.AppendFormat("Prefabs/PlayGame/Stage/StageMaker/GuildGreatBattle/GuildGreatBattle_Maker");
			break;

			case BattleStageMode.GIANT_BATTLE:
				bgStr.AppendFormat("Prefabs/PlayGame/Stage/StageMaker/GiantArea/GiantArea{0}_Maker", 1);
			break;

			case BattleStageMode.ADVENTURE:
			case BattleStageMode.DAY_DUNGEON_BATTLE:
				// 삼항으로 바꾸면 warning이 떠서 바꿈
				if( SingleInstance< PlayGameManager >.Instance.TargetStage != null )
				{
					string[] tBGNum = SingleInstance< PlayGameManager >.Instance.TargetStage.StageMap.Split('_');
					stageArea = int.Parse(tBGNum[0]);
					stageBgNo = int.Parse(tBGNum[1]);
				}
				
				bgStr.AppendFormat("Prefabs/PlayGame/Stage/StageMaker/Stage{0}/StageBg{1}_{2}_Maker", stageArea, stageArea, stageBgNo);
			break;

			case BattleStageMode.DEMO_CREATURE:
				bgStr.AppendFormat("Prefabs/PlayGame/Stage/StageMaker/Stage{0}/StageBg{1}_{2}_Maker", 1, 1, 3);
			break;
			case BattleStageMode.GATE_DEFENSE:
				bgStr.AppendFormat("Prefabs/PlayGame/Stage/StageMaker/GateDefenseArea/GateDefenseArea_{0}_{1}_Maker", 1, GateDefenseInterface.GetGateBgNo() );
			break;
            case BattleStageMode.AdventDungeon:
                bgStr.AppendFormat("Prefabs/PlayGame/Stage/StageMaker/AdventDungeonStage/AdventDungeonStage_{0}", ((int)AdventDungeonData.mSelectAttribute).ToString() );
                break;
			case BattleStageMode.TEST_MODE:
			default:
			bgStr.AppendFormat("Prefabs/PlayGame/Stage/StageMaker/Stage{0}/StageBg{1}_{2}_Maker", 1, 1, 1);
			break;
		}

		SingleInstance< BattleDataManager >.Instance.mapSkinNo = stageBgNo;

		// 배경 생성
		GameObject tInst = (GameObject)Resources.Load( bgStr.ToString(), typeof(GameObject) );
		tInst = NGUITools.AddChild( stageParentObj, tInst);
		tInst.transform.localScale = new Vector3( 1, 1, 1);

		// 마나바 등이 들어가고 있다...
		SingleInstance< BattleDataManager >.Instance.getSceneControl().stageBgEffect = tInst.GetComponent< StageBgEffect >();
		SingleInstance< BattleDataManager >.Instance.getSceneControl().stageBgEffect.SetStageInfo( tMode, stageArea, stageBgNo );
		SingleInstance< BattleDataManager >.Instance.getSceneControl().stageBgEffect.SetViewCamera();

		// 기타 배틀데이터 세팅
		SingleInstance< BattleDataManager >.Instance.InitBattleDataInfo();
	}

	public void ReadyPrefabs()
	{
		EffectReady();
		ThrowReady();
		DamageLabelReady();
		InfoTextReady();
	}

	public void GiantReady()
	{
		// 한번만 쓰일 기간틱용
		int giantID = 0;
		CreatureBasic giantCreature = null;

		int targetGiantID = 0;
		CreatureBasic targetGiantCreature = null;

		switch (SingleInstance<BattleStageManager>.Instance.stageMode)
		{
			case BattleStageMode.RUMBLE_BATTLE:
			case BattleStageMode.GUILD_GREAT_BATTLE:
				break;

			default:
				// 몬스터 전투력은 임의로 100 * 캐릭터 최합력 * 모름..
				int sumPower = 0;
				// 1프레임안에 아이디 값 넣어줌..
				if( MonoSingleInstance< AccountManager >.Instance.Player.ScenarioNo == 0 )
				{
					sumPower = 20000;
				}
				else
				{
					List<CreatureBasic> tList = SingleInstance< CreateCharacterManager >.Instance.getListCharacter( 0 );
					if (tList != null)
					{
						for (int i = 0; i < tList.Count; i++)
						{
							sumPower += tList[i].ability.Power;
						}

						sumPower = (int)(sumPower * MonoSingleInstance<AccountManager>.Instance.Player.SelectedGiant.GiantBattlePointRate);
					}
					else
						sumPower = 100;
				}

				giantID = MonoSingleInstance< AccountManager >.Instance.Player.SelectedGiant.UserCreature.mInfo.CharNo;

				Creature giantAbility = new Creature();
				giantAbility.setData(giantID, giantID, sumPower, 1f, 1f, 1f, -1);
				giantAbility.mAbility.nKind = BattleInfos.EnumCharacterKind.kindCharacter;
				giantAbility.mSkill1.Level = MonoSingleInstance< AccountManager >.Instance.Player.SelectedGiant.UserCreature.mSkill1.Level;

				giantCreature = SingleInstance< CreateCharacterManager >.Instance.CreateCreature( giantAbility, 0 );
				battleDataSetting(giantCreature, giantAbility);

				SingleInstance< BattleDataManager >.Instance.getSceneControl().InterfacePlayer.interfaceGiantArea.SetGiantCreatureInfo( giantCreature );

				//giant effect
				int costumNo = giantID - 900;
				string giantsummoneffect1 = "GiantSummonEffect_Effect1";
				string giantsummoneffect2 = CommonNew.StrBuilder.AppendFormat( "GiantSummonEffect_Effect2_{0}", costumNo ).ToString();
				string giantsummoneffect3 = "GiantSummonEffect_Effect3";
				string giantsummoneffect4 = "GiantSummonEffect_Effect4";

				string giantsummon1 = "giant_summon_effect1.skel";
				string giantsummonface = CommonNew.StrBuilder.AppendFormat("giant_summon_effect2_{0}.skel", costumNo).ToString();
				string giantsummon3 = "giant_summon_effect3.skel";
				string giantsummon4 = "giant_summon_effect4.skel";

				SingleInstance<SpineManager>.Instance.SaveSpineData(giantsummoneffect1, "GiantSummon1SkeletonData", "GiantSummon1Atlas", giantsummon1);
				SingleInstance<SpineManager>.Instance.SaveSpineData(giantsummoneffect2, "GiantSummonFaceSkeletonData", "GiantSummonFaceAtlas", giantsummonface);
				SingleInstance<SpineManager>.Instance.SaveSpineData(giantsummoneffect3, "GiantSummon3SkeletonData", "GiantSummon3Atlas", giantsummon3);
				SingleInstance<SpineManager>.Instance.SaveSpineData(giantsummoneffect4, "GiantSummon4SkeletonData", "GiantSummon4Atlas", giantsummon4);

				SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.interfaceGiantSkill.setCharacterInfo( giantCreature );
			break;
		}

		switch( SingleInstance<BattleStageManager>.Instance.stageMode )
		{
			default:
				if (MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo == 0)
				{
					targetGiantID = 902;

					if (SingleInstance< BattleStageManager >.Instance.userPvpPlayer != null)
					{
						targetGiantID = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.SelectedGiant.UserCreature.mInfo.CharNo;
					}

					Creature targetGiantAbility = new Creature();
					targetGiantAbility.setData(targetGiantID, targetGiantID, 100, 1f, 1f, 1f, -1);
					targetGiantAbility.mAbility.nKind = BattleInfos.EnumCharacterKind.kindMonster;

					targetGiantCreature = SingleInstance<CreateCharacterManager>.Instance.CreateCreature(targetGiantAbility, 0);
					battleDataSetting(targetGiantCreature, targetGiantAbility);
					// 이펙트를 위해 좌우 반전
					targetGiantCreature.Flip(false);
				}
				else
				{
					switch (SingleInstance<BattleStageManager>.Instance.stageMode)
					{
						case BattleStageMode.ARENA_BATTLE:
							
								// 몬스터 전투력은 임의로 100 * 캐릭터 최합력 * 모름..
								int sumPower = 0;
								// 1프레임안에 아이디 값 넣어줌..
								if (SingleInstance< BattleStageManager >.Instance.userPvpPlayer != null)
								{
									targetGiantID = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.SelectedGiant.UserCreature.mInfo.CharNo;

									List<Creature> tList = SingleInstance< BattleStageManager >.Instance.userPvpPlayer.Bag.SelectCreatureList( ENUM_TEAM_TYPE.ARENA_BATTLE );
									if (tList != null)
									{
										for (int i = 0; i < tList.Count; i++)
										{
											sumPower += tList[i].Power;
										}
										sumPower = (int)(sumPower * SingleInstance<BattleStageManager>.Instance.userPvpPlayer.SelectedGiant.GiantBattlePointRate);

									}
									else
										sumPower = 500;

									Creature targetGiantAbility = new Creature();
									targetGiantAbility.setData(targetGiantID, targetGiantID, sumPower, 1f, 1f, 1f, -1);
									targetGiantAbility.mAbility.nKind = BattleInfos.EnumCharacterKind.kindMonster;

									targetGiantCreature = SingleInstance<CreateCharacterManager>.Instance.CreateCreature(targetGiantAbility, 0);
									targetGiantAbility.mSkill1.Level = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.SelectedGiant.UserCreature.mSkill1.Level;
									battleDataSetting(targetGiantCreature, targetGiantAbility);
									// 이펙트를 위해 좌우 반전
									targetGiantCreature.Flip(false);
								}
							break;
					}
				}
			break;
		}

		// skillReady
		int creID = 0;
		if( giantID != 0 )
		{
			SingleInstance<PlayGameManager>.Instance.setCommonCreaturePreloadBundle(giantID, null, false);
			creID = giantID - 900;
			if( creID < 0 )
				creID = 0;
		}
		int creIDTarget = 0;
		if( targetGiantID != 0 )
		{
			SingleInstance<PlayGameManager>.Instance.setCommonCreaturePreloadBundle(targetGiantID, null, false);
			creIDTarget = targetGiantID - 900;
			if (creIDTarget < 0)
				creIDTarget = 0;
		}

		SingleInstance< BattleDataManager >.Instance.getSceneControl().readyGiantSkill( creID, creIDTarget );
	}

	public void GiantMinimiReady()
	{
		CreatureBasic tVsOwner = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);
		CreatureBasic tPlayerOwner = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(false);

		if( tVsOwner != null )
		{
			GiantMinimi tGiant = SingleInstance<CreateCharacterManager>.Instance.CreateGiantMinimi(tVsOwner.ability.mInfo.CharNo, true);
			CreatureBasic tFollow = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(1, 0);
			tGiant.SetFollowTargetCreature( tFollow, tVsOwner );
		}

		if( tPlayerOwner != null && MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo != 0 )
		{
			GiantMinimi tGiant = SingleInstance< CreateCharacterManager >.Instance.CreateGiantMinimi(tPlayerOwner.ability.mInfo.CharNo, false);
			CreatureBasic tFollow = SingleInstance< CreateCharacterManager >.Instance.GetMonsterCreature( 1, 0 );
			tGiant.SetFollowTargetCreature( tFollow, tPlayerOwner );
		}
	}

	public void CharacterReady(BattleStageMode mode)
	{
		float tStackSpace = 100f;
		float tStackValue = 0;
		float ccsSize = 100;

		Vector3 tCharacterBasicSpawnPos = SingleInstance< BattleDataManager >.Instance.getBasicSpawnPos( SingleInstance< BattleStageManager >.Instance.BattleWaveNo, true );
		tCharacterBasicSpawnPos.y = SingleInstance< BattleDataManager >.Instance.GroundBasicY + ccsSize;

		float startWalkPointDefault = SingleInstance< BattleDataManager >.Instance.StartCreaturesMoveValue;

		tCharacterBasicSpawnPos.x -= startWalkPointDefault;

		// 캐릭터 데이터 리스트를 획득
		List<Creature> readyAbility = null;

		switch (SingleInstance< BattleStageManager >.Instance.stageMode)
		{
			case BattleStageMode.TEST_MODE:
				readyAbility = new List<Creature>();
				for (int i = 0; i < SingleInstance<PlayGameManager>.Instance.TestNo.Length; i++)
				{
					if (SingleInstance<PlayGameManager>.Instance.TestNo[i] != 0)
					{
						Creature tAbility = new Creature(SingleInstance<PlayGameManager>.Instance.TestNo[i]);
						tAbility.mLevel.NowLevel = SingleInstance<PlayGameManager>.Instance.TestLevel;
						if (SingleInstance<PlayGameManager>.Instance.TestRarity != 0)
						{
							tAbility.CharUserRarity = SingleInstance<PlayGameManager>.Instance.TestRarity;
						}
						
						tAbility.updateStatus();
						readyAbility.Add(tAbility);
					}
				}
			break;

			default:
				readyAbility = SingleInstance< BattleStageManager >.Instance.readyBattleCharacterAbility;
			break;
		}

		for (int i = 0; i < readyAbility.Count; i++)
		{
			Creature tAbility = readyAbility[i];
			if (tAbility != null)
			{
				tAbility.mAbility.nKind = BattleInfos.EnumCharacterKind.kindCharacter;

				int staticWaveNum = 1;
				switch (SingleInstance<BattleStageManager>.Instance.stageMode)
				{
					case BattleStageMode.GIANT_BATTLE:
						if (tAbility.IsParty(ENUM_TEAM_TYPE.PVE_1))
						{
							staticWaveNum = 1;
						}
						else if (tAbility.IsParty(ENUM_TEAM_TYPE.PVE_2))
						{
							staticWaveNum = 2;
						}
						else if (tAbility.IsParty(ENUM_TEAM_TYPE.PVE_3))
						{
							staticWaveNum = 3;
						}
						break;
				}

				if (tAbility.IsCoOperatorCreature == true)
				{
					staticWaveNum = 3;
				}

				CreatureBasic tCreature = SingleInstance<CreateCharacterManager>.Instance.CreateCreature(tAbility, staticWaveNum);
				tCreature.cachedTransform.localPosition = tCharacterBasicSpawnPos;

				// 캐릭터 간격 띄우기
				Vector3 uPos = tCharacterBasicSpawnPos;
				uPos.x += tStackValue;

				tCreature.cachedTransform.localPosition = uPos;
				if(tAbility.IsCoOperatorCreature)
				{
					tCreature.cachedTransform.localPosition = GetLocalPosFrom_IndexNum(3, tStackSpace, tCharacterBasicSpawnPos);
					SingleInstance<GiantBattleData>.Instance.m_CreatureBasic = tCreature;
				}

				tCreature.basicPosition(BasicMovingType.MOVING, tCreature.cachedTransform.localPosition + new Vector3(startWalkPointDefault, 0, 0), false);

				battleDataSetting(tCreature, tAbility, true);

				if (tAbility.IsCoOperatorCreature)
				{
					tCreature.battleOrigin.coolDownSkill *= SingleInstance<GiantBattleData>.Instance.m_GiantBurstData.m_fSkillCool_Rate;
				}

				switch (SingleInstance<BattleStageManager>.Instance.stageMode)
				{
					case BattleStageMode.RUMBLE_BATTLE:
					case BattleStageMode.GUILD_GREAT_BATTLE:

						break;

					default:
						tStackValue -= tStackSpace;
						break;
				}
			}
		}
		readyAbility.Clear();

		switch (SingleInstance<BattleStageManager>.Instance.stageMode)
		{
			case BattleStageMode.RUMBLE_BATTLE:
			case BattleStageMode.GUILD_GREAT_BATTLE:

				break;

			default:
				List<CreatureBasic> tAllies = SingleInstance<CreateCharacterManager>.Instance.getKindCreatures( true );
				SingleInstance< BattleDataManager >.Instance.getSceneControl().InterfacePlayer.setCharacterInfo( tAllies );
				SingleInstance< BattleDataManager >.Instance.getSceneControl().InterfacePlayer.isPreventTouch = true;
			break;
		}
		SetOrderPositioning(true);
	}

	private Vector3 GetLocalPosFrom_IndexNum( int iIndex, float fWidth, Vector3 _vStartPos )
	{
		_vStartPos.x -= iIndex * fWidth;

		return _vStartPos;
	}

	enum EnumOrderPos
	{
		Top = 0,
		Middle,
		Bottom,
	}

	enum EnumOrderSize
	{
		Biggest = 0,
		Smallest,
	}

	// order 배치를 하기위해 가장 큰놈을찾아 그놈을 윗라인에 배치후 제외
	void SearchOrderStatus( List< CreatureBasic > targetList, EnumOrderPos orderPos, EnumOrderSize orderSize )
	{
		CreatureBasic seletedBasic = null;
		Vector2 seletedSize = new Vector3(0, 0, 0);
		Vector2 targetColSize = new Vector3(0, 0, 0);

		// 제일 큰놈 찾기..
		for( int i = 0; i < targetList.Count; i++ )
		{
			targetColSize = targetList[i].actionDector.ChaColSize;
			if( seletedBasic == null )
			{
				seletedBasic = targetList[i];
				seletedSize = targetColSize;
			}
			else switch( orderSize )
			{
				case EnumOrderSize.Biggest:
					if( targetColSize.y > seletedSize.y )
					{
						seletedBasic = targetList[i];
						seletedSize = targetColSize;
					}
					break;
				case EnumOrderSize.Smallest:
					if( targetColSize.y < seletedSize.y )
					{
						seletedBasic = targetList[i];
						seletedSize = targetColSize;
					}
					break;
			}
		}
		targetList.Remove( seletedBasic ); // 찾은놈 제거..

		int tSpace = 0;
		float changeGround = 40;
		// Default 4 line;
		float tStack = 0;
		int lineValue = 0;
		switch( orderPos )
		{
			case EnumOrderPos.Top:
				lineValue = -2;
				break;
			case EnumOrderPos.Middle:
				lineValue = -1;
				break;
			case EnumOrderPos.Bottom:
				lineValue = 0;
				break;
		}
		int tOrder = lineValue * 2;
		tStack = lineValue * changeGround;
		
		// 어차피 3d에서 변한건 order만 영향을준다.
		seletedBasic.CharacterGroundCheck.localPosition = new Vector3( 0, tStack, 0 );
		tSpace = SingleInstance<BattleDataManager>.Instance.OrderPlayerSmall + tOrder;

		seletedBasic.aniSortOrder = tSpace;

		// 변경시킨 order값를 마지막에 한방에 여기 종속되는것들 값을 넣어준다
		if (CreatureBasic.Is3DConverting)
		{
			seletedBasic.CharacterGroundCheck.localPosition = new Vector3(0, 0, 0);
			lineValue += 2;
			lineValue *= -1;			
			seletedBasic.cachedTransform.localPosition += new Vector3(0, 0, -400 + (lineValue * 75));
		}
	}

	/// <summary>
	/// 크리쳐 순서에 따른 간격이동 정렬
	/// </summary>
	void OrderPositioning( List< CreatureBasic > targetList, bool isAliance )
	{
		int tLine = 0;
		int tCount = targetList.Count;
		for( int i = 0; i < tCount; i++ )
		{
			tLine++;
			switch( tLine )
			{
				case 1:
				SearchOrderStatus( targetList, EnumOrderPos.Top, EnumOrderSize.Biggest );
				break;
				case 2:
				SearchOrderStatus( targetList, EnumOrderPos.Bottom, EnumOrderSize.Smallest );
				break;
				case 3:
				SearchOrderStatus( targetList, EnumOrderPos.Middle, EnumOrderSize.Smallest );
				tLine = 0;
				break;
			}
		}
	}

	// 전투 셋팅중 배치(전투시작전 체크)
	public void SetOrderPositioning( bool isAliance )
	{
		if( isAliance == true )
		{
			for( int i = 1; i <= SingleInstance< CreateCharacterManager >.Instance.GetCharacterDic.Count; i++ )
			{
				List< CreatureBasic > targetCharList = new List< CreatureBasic >();
				List< CreatureBasic > tChars = SingleInstance< CreateCharacterManager >.Instance.getListCharacter( i );

				for( int c = 0; c < tChars.Count; c++ )
				{
					CreatureBasic tCha = tChars[c];
					targetCharList.Add( tCha );
				}

				OrderPositioning( targetCharList, isAliance );
			}
		}
		else
		{
			List< CreatureBasic > targetCharList = new List< CreatureBasic >();
			List< CreatureBasic > tMons = SingleInstance< CreateCharacterManager >.Instance.getListMonster( SingleInstance< BattleStageManager >.Instance.BattleWaveNo );
		
			if( tMons != null )
			{
				for( int c = 0; c < tMons.Count; c++ )
				{
					CreatureBasic tMon = tMons[c];
					targetCharList.Add( tMon );
				}

				OrderPositioning( targetCharList, isAliance );
			}
		}
	}

	private void InfoTextReady()
	{
		SingleInstance<PrefabManager>.Instance.clearInfoTextObject();
		SingleInstance<PrefabManager>.Instance.readyInfoTextObject(10);
	}

	private void EffectReady()
	{		
		SingleInstance<PrefabManager>.Instance.clearEffectObject();
		SingleInstance<PrefabManager>.Instance.readyEffectObject(50);

		SingleInstance<PrefabManager>.Instance.clearSmokeEffectObject();
		SingleInstance<PrefabManager>.Instance.readySmokeEffectObject(15);
	}

	private void ThrowReady()
	{
	}

	private void DamageLabelReady()
	{
		SingleInstance<PrefabManager>.Instance.clearDamageLabelObject();
		SingleInstance<PrefabManager>.Instance.readyDamageLabelObject(50);
	}

	public void MonsterReady(int waveCount)
	{
		float time01 = Time.realtimeSinceStartup;
		
		SingleInstance< BattleStageManager >.Instance.ClecrMonsterInfo();

		if( waveCount > 1 )
		{
			// 전웨이브 삭제 해당 몹은 또 들어가기 떄문에 예외처리..
			List<CreatureBasic> tWaves = SingleInstance<CreateCharacterManager>.Instance.getListMonster( waveCount - 1 );
			for( int c = tWaves.Count - 1; c >= 0; c-- )
			{
				if (tWaves[c] != null)			
					SingleInstance< CreateCharacterManager >.Instance.RemoveCreature( tWaves[c], true );
			}
		}

		for (int i = 0; i < SingleInstance< BattleStageManager >.Instance.readyMonsterList.Count; i++)
		{
			MonsterInfo tInfo = SingleInstance< BattleStageManager >.Instance.readyMonsterList[i];
			if (tInfo.monIncomeStage == waveCount)
				SingleInstance< BattleStageManager >.Instance.AddMonsterInfo(tInfo);
		}

		CreateStageMonsters();

		SingleInstance< BattleStageManager >.Instance.setInfoMonsters( waveCount );
		SetOrderPositioning( false );

		for( int i = 0; i < SingleInstance< CreateCharacterManager >.Instance.getListMonster(0).Count; i++ )
		{
			SingleInstance< BattleDataManager >.Instance.getSceneControl().StageCreaturesStartSetting( SingleInstance< CreateCharacterManager >.Instance.getListMonster(0)[i], i );
		}
	}
	
	/// <summary>
	/// 현재 배틀 데이터에 몬스터를 넣어준다.
	/// </summary>
	private void CreateStageMonster( MonsterInfo monInfo )
	{
		// BattleStageManager에 등록
		// 능력치 설정

		Creature tAbility = SingleInstance< BattleDataManager >.Instance.getSceneControl().CreateStageMonsterData( monInfo );
		tAbility.mAbility.nKind = BattleInfos.EnumCharacterKind.kindMonster;

		Vector3 spawnPoint = new Vector3( 0, 0, 0 );

		CreatureBasic tCreature = SingleInstance< CreateCharacterManager >.Instance.CreateCreature( tAbility, monInfo.monIncomeStage );

		if (monInfo.monSpecialType == MonsterInfo.E_MonSpecailType.Boss)
			SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().BattleBoss.mCbBoss = tCreature;

		battleDataSetting( tCreature, tAbility, SingleInstance< PlayGameManager >.Instance.IsPvpMode(SingleInstance< BattleStageManager >.Instance.stageMode) );

		MonsterScript tMon = tCreature.creatureMonsterScript;
		tMon.monType = monInfo.monType;

		// 아이템 할당 아이템바운드, 아이템 밀어넣기
		if (monInfo.monItem != null && monInfo.monItem.Count > 0)
		{
			CommonObj tMonItem = SingleInstance<GameManager>.Instance.MakeObj(monInfo.monItem);
			if (tMonItem != null)
			{
				tCreature.rewardItem.setItem( tMonItem );
			}
		}
		
		tCreature.rewardItem.cachedGameObject.SetActive( false );
		SingleInstance< BattleDataManager >.Instance.getSceneControl().CreateCustomeCreatureBasic( tCreature );
	}

	private void CreateStageMonsters()
	{		
		// 보상 아이템 표시 갯수 늘리기
		rewardItemPanel.sortingOrder = SingleInstance< BattleDataManager >.Instance.OrderRewardItem;

		for( int i = 0; i < SingleInstance< BattleStageManager >.Instance.GetMonsterInfos().Count; i++ )
		{
			// BattleStageManager에 등록
			MonsterInfo tMonInfo = SingleInstance< BattleStageManager >.Instance.GetMonsterInfos()[i];

			// 능력치 설정
			Creature tAbility = SingleInstance< BattleDataManager >.Instance.getSceneControl().CreateStageMonsterData( tMonInfo );
			tAbility.mAbility.nKind = BattleInfos.EnumCharacterKind.kindMonster;
			
			Vector3 spawnPoint = new Vector3(0, 0, 0);
			
			CreatureBasic tCreature = SingleInstance<CreateCharacterManager>.Instance.CreateCreature(tAbility, tMonInfo.monIncomeStage);
			
			if( tMonInfo.monSpecialType == MonsterInfo.E_MonSpecailType.Boss && SingleInstance< BattleStageManager >.Instance.stageMode == BattleStageMode.AdventDungeon )
				SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().BattleBoss.mCbBoss = tCreature;
			
			// 어드벤처 던전몹이면 미니언으로 등록
			if( tMonInfo.monSpecialType == MonsterInfo.E_MonSpecailType.Minion )
				SingleInstance< BattleStageManager >.Instance.getSceneControl().GetSpawnMon.AddCreatureBasic(tCreature);
			
			battleDataSetting(tCreature, tAbility, SingleInstance< PlayGameManager >.Instance.IsPvpMode(SingleInstance< BattleStageManager >.Instance.stageMode));
			
			MonsterScript tMon = tCreature.creatureMonsterScript;
			tMon.monType = tMonInfo.monType;

			// 아이템 할당 아이템바운드, 아이템 밀어넣기
			if (tMonInfo.monItem != null && tMonInfo.monItem.Count > 0)
			{
				CommonObj tMonItem = SingleInstance<GameManager>.Instance.MakeObj(tMonInfo.monItem);
				if (tMonItem != null)
				{
					tCreature.rewardItem.setItem( tMonItem );
				}
			}
			
			tCreature.rewardItem.cachedGameObject.SetActive(false);
			SingleInstance< BattleDataManager >.Instance.getSceneControl().CreateCustomeCreatureBasic( tCreature );
		}

		SingleInstance< BattleDataManager >.Instance.CreateEtcEffectOption();

		switch (SingleInstance<BattleStageManager>.Instance.stageMode)
		{
			case BattleStageMode.GATE_DEFENSE:
				List<CreatureBasic> gateDefenseCreatureList = SingleInstance<BattleDataManager>.Instance.getSceneControl().GateDefenseInterfaceInfo.gateDefenseCreatureList;
				List<CreatureBasic> gateDefenseMinimiList = SingleInstance<BattleDataManager>.Instance.getSceneControl().GateDefenseInterfaceInfo.gateDefenseMinimiList;
				if (gateDefenseMinimiList.Count > 0) gateDefenseMinimiList.Clear();
				if (gateDefenseCreatureList.Count > 0) gateDefenseCreatureList.Clear();

				List<CreatureBasic> allies = SingleInstance<CreateCharacterManager>.Instance.getListMonster( 0 );

				for (int i = 0; i < allies.Count; i++)
				{
					CreatureBasic cha = allies[i];
					if (cha.ability.mInfo.CharType == ENUM_CREATURE_TYPE.MINION)
					{
						gateDefenseMinimiList.Add(cha);
					}
					else
					{
						gateDefenseCreatureList.Add(cha);
					}
				}
				break;
		}
	}
}
