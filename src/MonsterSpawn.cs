/*
 * Places every non-null monster from the battle stage manager's selected list at a computed spawn
 * point. Height comes from the ground level or a fixed flying value. The x coordinate starts at
 * the side's basic spawn position and is shifted by stage mode and spawn order.
 * CheckMonsterSpawnPos then applies the point, either as an absolute position or as an offset. The
 * boss-battle variant activates each creature, while Spawn can switch creatures on and start their
 * AI.
 */
using System;
using UnityEngine;

public class MonsterSpawn : MonoBehaviour
{
	private float initForceTum;

	public float spawnTime = 5f;

	public float spawnDelay = 3f;

	private int randSide = 1;

	public void AdventDungeonBossBattle_Spawn(int order, CreatureBasic _cb, bool isAiStart, bool isCameraFollow = false, bool isSmokeOn = false)
	{
		CreatureBasic[] selectedMonster = SingleInstance<BattleStageManager>.Instance.GetSelectedMonster();
		if (selectedMonster != null)
		{
			int i = 0;
			// Null slots are skipped rather than ending the loop.
			while (i < selectedMonster.Length)
			{
				if (!(selectedMonster[i] == null))
				{
					CreatureBasic creatureBasic = selectedMonster[i];
					float num = SingleInstance<BattleDataManager>.Instance.GroundBasicY;
					num += 100f;
					// Ground creatures spawn 100 above GroundBasicY, while any non-zero fly height
					// uses a fixed -100 instead.
					if (creatureBasic.ability.mAbility.fFlyHeight != 0f)
					{
						num = -100f;
					}
					int incomeStageInfo = creatureBasic.IncomeStageInfo;
					Vector3 basicSpawnPos = SingleInstance<BattleDataManager>.Instance.getBasicSpawnPos(incomeStageInfo, false);
					// AdventDungeon always adds StartCreaturesMoveValue, the arena-style modes add
					// it only for side 1, GATE_DEFENSE adds a flat 1000, and other modes add
					// nothing.
					switch (SingleInstance<BattleStageManager>.Instance.stageMode)
					{
					case BattleStageMode.AdventDungeon:
						basicSpawnPos.x += SingleInstance<BattleDataManager>.Instance.StartCreaturesMoveValue;
						break;
					case BattleStageMode.ARENA_BATTLE:
					case BattleStageMode.RUMBLE_BATTLE:
					case BattleStageMode.GIANT_BATTLE:
					case BattleStageMode.GUILD_GREAT_BATTLE:
						if (incomeStageInfo == 1)
						{
							basicSpawnPos.x += SingleInstance<BattleDataManager>.Instance.StartCreaturesMoveValue;
						}
						break;
					case BattleStageMode.GATE_DEFENSE:
						basicSpawnPos.x += 1000f;
						break;
					}
					creatureBasic.Flip(false);
					float num2 = 100f;
					float num3 = basicSpawnPos.x;
					BattleStageMode stageMode = SingleInstance<BattleStageManager>.Instance.stageMode;
					// Rumble and guild great battles put every monster at the same x. Other modes
					// add 0, 100 or 200 for orders 0 to 2, and a random integer from 0 to 199 for
					// any other order; for example, base x 500 with order 2 gives 700.
					if (stageMode != BattleStageMode.RUMBLE_BATTLE && stageMode != BattleStageMode.GUILD_GREAT_BATTLE)
					{
						switch (order)
						{
						case 0:
						case 1:
						case 2:
							num3 += num2 * (float)order;
							break;
						default:
							num3 += (float)UnityEngine.Random.Range(0, 200);
							break;
						}
					}
					basicSpawnPos.x = num3;
					this.CheckMonsterSpawnPos(creatureBasic, new Vector3(basicSpawnPos.x, num, 0f));
					if (isCameraFollow)
					{
						SingleInstance<BattleDataManager>.Instance.getSceneControl().followCamera.setFollowTarget(creatureBasic, true);
					}
					// The creature is activated only after its position has been set.
					creatureBasic.cachedGameObject.SetActive(true);
				}
				i++;
			}
		}
	}

	public void Spawn(int order, bool isCreatureOn = true, bool isAiStart = true, bool isCameraFollow = false, bool isSmokeOn = false)
	{
		CreatureBasic[] selectedMonster = SingleInstance<BattleStageManager>.Instance.GetSelectedMonster();
		if (selectedMonster != null)
		{
			for (int i = 0; i < selectedMonster.Length; i++)
			{
				if (!(selectedMonster[i] == null))
				{
					CreatureBasic creatureBasic = selectedMonster[i];
					if (isCreatureOn)
					{
						// This passes isAiStart through and is skipped when isCreatureOn is false.
						creatureBasic.setCreatureOn(isAiStart);
					}
					float num = SingleInstance<BattleDataManager>.Instance.GroundBasicY;
					num += 100f;
					if (creatureBasic.ability.mAbility.fFlyHeight != 0f)
					{
						num = -100f;
					}
					int incomeStageInfo = creatureBasic.IncomeStageInfo;
					Vector3 basicSpawnPos = SingleInstance<BattleDataManager>.Instance.getBasicSpawnPos(incomeStageInfo, false);
					switch (SingleInstance<BattleStageManager>.Instance.stageMode)
					{
					case BattleStageMode.AdventDungeon:
						basicSpawnPos.x += SingleInstance<BattleDataManager>.Instance.StartCreaturesMoveValue;
						break;
					case BattleStageMode.ARENA_BATTLE:
					case BattleStageMode.RUMBLE_BATTLE:
					case BattleStageMode.GIANT_BATTLE:
					case BattleStageMode.GUILD_GREAT_BATTLE:
						if (incomeStageInfo == 1)
						{
							basicSpawnPos.x += SingleInstance<BattleDataManager>.Instance.StartCreaturesMoveValue;
						}
						break;
					case BattleStageMode.GATE_DEFENSE:
						basicSpawnPos.x += 1000f;
						break;
					}
					creatureBasic.Flip(false);
					float num2 = 100f;
					float num3 = basicSpawnPos.x;
					BattleStageMode stageMode = SingleInstance<BattleStageManager>.Instance.stageMode;
					if (stageMode != BattleStageMode.RUMBLE_BATTLE && stageMode != BattleStageMode.GUILD_GREAT_BATTLE)
					{
						switch (order)
						{
						case 0:
						case 1:
						case 2:
							num3 += num2 * (float)order;
							break;
						default:
							num3 += (float)UnityEngine.Random.Range(0, 200);
							break;
						}
					}
					basicSpawnPos.x = num3;
					this.CheckMonsterSpawnPos(creatureBasic, new Vector3(basicSpawnPos.x, num, 0f));
					if (isCameraFollow)
					{
						SingleInstance<BattleDataManager>.Instance.getSceneControl().followCamera.setFollowTarget(creatureBasic, true);
					}
				}
			}
		}
	}

	private void CheckMonsterSpawnPos(CreatureBasic targetCreature, Vector3 toPos)
	{
		Vector3 vector = toPos;
		int charNo = targetCreature.ability.mInfo.CharNo;
		// Character number 2000 discards the computed point and uses the raw basic spawn position,
		// which drops the height and every offset.
		if (charNo == 2000)
		{
			vector = SingleInstance<BattleDataManager>.Instance.getBasicSpawnPos(targetCreature.IncomeStageInfo, false);
		}
		// In 3D-converted mode y is zeroed and the point is added to the current local position,
		// so repeated calls accumulate; otherwise the point replaces the position.
		if (CreatureBasic.Is3DConverting)
		{
			vector.y = 0f;
			Transform cachedTransform;
			(cachedTransform = targetCreature.cachedTransform).localPosition = cachedTransform.localPosition + vector;
		}
		else
		{
			targetCreature.cachedTransform.localPosition = vector;
		}
	}
}
