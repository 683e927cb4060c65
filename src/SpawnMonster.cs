/*
 * Revives pooled creatures one at a time on a timer during battle. AddCreatureBasic marks each
 * creature dead as it enters the pool, and SetSpawn replaces the interval. SpawnMonster has no
 * base class, so its owner must call Update itself. Update advances the timer only while the
 * battle is running, and each tick tries the next pooled creature 500 units right of the current
 * wave's spawn point.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SpawnMonster

{

	private int iIndex = 0;

	private float fTime = 10f;

	/// <summary>
	/// The interval stays at 10 s until SetSpawn replaces it.
	/// </summary>
	private CommonStruct.TimeChecker mTimeChecker = new CommonStruct.TimeChecker(10f);

	private List<CreatureBasic> mlistCb = new List<CreatureBasic>();

	

	public SpawnMonster(){}

	public void AddCreatureBasic(CreatureBasic _cb)

	{

		_cb.IsDead = true;

		mlistCb.Add(_cb);

	}

	

	public void SetSpawn(float fTime)

	{


		mTimeChecker = new CommonStruct.TimeChecker(fTime);

	}

	

	public void Update()

	{

		if(SingleInstance<BattleDataManager>.Instance.isBattleStatus == false)

		{

		    return;

		}

		if (mTimeChecker.Update(Time.deltaTime))

		{

			SpawnMonstetInBattle();

		}

	}

	

	private void SpawnMonstetInBattle()

	{

		Vector3 vec3SpawnPos = SingleInstance<BattleDataManager>.Instance.getBasicSpawnPos(SingleInstance<BattleStageManager>.Instance.BattleWaveNo, false);

		vec3SpawnPos.x = vec3SpawnPos.x + 500f;

		// A tick past the last entry only resets the index. With three creatures, ticks 1 to 3 try
		// indices 0 to 2, tick 4 spawns nothing, and tick 5 starts again at 0. With an empty list,
		// no tick ever spawns.
		if (iIndex >= mlistCb.Count)

		{

		    iIndex = 0;

        	return;

		}

		// A creature that is active and alive is skipped, but the index still advances, so that
		// tick spawns nothing.
		if(mlistCb[iIndex].cachedGameObject.active == false || mlistCb[iIndex].IsDead == true)

		{

        	mlistCb[iIndex].cachedGameObject.SetActive(true);

        	mlistCb[iIndex].SetCreatureOn_Reset(vec3SpawnPos, true);

        }

        iIndex++;

    }

}
