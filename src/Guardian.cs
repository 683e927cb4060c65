/*
 * Drives a Spine-animated guardian through a small state machine. It idles and polls once a second
 * for a boss among the monsters from getListMonster(0). It then switches to a battle idle that
 * moves the camera up and zooms it out. While the battle runs it counts the skill cooldown, then
 * plays skill_ready and skill before returning to battle idle. StatusCheck is the only place the
 * status changes: it plays the animation named after the status and swaps the running coroutine,
 * while animation-complete events subscribed in Start advance the skill steps.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class Guardian : MonoBehaviour
{
	/// <summary>
	/// Member names are passed through ToString as Spine animation names in StatusCheck, so
	/// renaming a member changes which animation plays.
	/// </summary>
	private enum Status
	{
		idle,
		idle_battle,
		skill,
		skill_ready,
		none
	}

	/// <summary>
	/// Starts as none so the first StatusCheck(idle) from Start is never skipped as a repeat.
	/// </summary>
	private Status currentStatus = Status.none;

	public SkeletonAnimation skAnim;

	private CreatureSkill mSkill;
	private AdventTower.E_Tower_Atribute atribute;
	private CommonStruct.TimeChecker timeChecker;
	private Status nextStatus;
	private IEnumerator currentCoroutine;

	public int Power { get; set; }

	private void Start()
	{
		skAnim.state.Complete += CompleteAni;
		StatusCheck(Status.idle, true, Idle());
	}

	public void Init( JSONNode _node )
	{
		mSkill = new CreatureSkill();
		mSkill.Init( _node["status"] );
		atribute = (AdventTower.E_Tower_Atribute)_node["att"].AsInt;
		// IdleBattle calls timeChecker.Update every frame, so Init must run before battle idle
		// begins.
		timeChecker = new CommonStruct.TimeChecker(mSkill.fCoolDown);
		mSkill.InitInBattle( gameObject, null);
		Power = _node["power"].AsInt;
	}

	private void CompleteAni( Spine.AnimationState state, int trackIndex, int loopCount )
	{
		// Only the completions of skill_ready and skill are handled; the looping idle animations
		// fall through.
		switch( state.GetAniName( trackIndex ) )
		{
		case "skill_ready":
			// skill plays once and passes no coroutine, so the SkillReady coroutine stays the
			// current one until battle idle replaces it.
			StatusCheck(Status.skill, false);
			break;

		case "skill":
			mSkill.ExcuteEtc();
			// After the skill effect, a fresh IdleBattle restarts the camera move and the cooldown
			// wait.
			StatusCheck(Status.idle_battle, true, IdleBattle());
			break;
		}
	}

	private void StatusCheck( Status _nextStatus, bool bLoofAnim, IEnumerator _coroutine = null )
	{
		nextStatus = _nextStatus;
		// A request for the current status is ignored, coroutine included, though nextStatus is
		// still overwritten.
		if( nextStatus == currentStatus ) return;

		skAnim.state.SetAnimation( 0, _nextStatus.ToString(), bLoofAnim );

		// With no coroutine given, whatever coroutine is running keeps running.
		if( _coroutine != null )
		{
			if( currentCoroutine != null )
				StopCoroutine( currentCoroutine );
			
			StartCoroutine( _coroutine );
			currentCoroutine = _coroutine;
		}

		currentStatus = nextStatus;
	}
	
	private IEnumerator Idle()
	{
		while( true )
		{
			yield return new WaitForSeconds( 1f );

			List<CreatureBasic> monList = CreateCharacterManager.Instance.getListMonster(0);
			if( monList == null ) continue;
			for( int i = 0; i < monList.Count; i ++ )
			{
				if( monList[i].creatureMonsterScript.monType == ENUM_MONSTER_TYPE.BOSS )
				{
					StatusCheck(Status.idle_battle, true, IdleBattle());
					// Pushing i past any list size ends the loop at the first boss, so one switch
					// is requested per poll.
					i = 999;
				}
			}
		}
	}
	
	private IEnumerator IdleBattle()
	{
		if( BattleDataManager.Instance.getSceneControl() != null )
		{
			StartCoroutine( moveToCamUp() );
		}

		while( true )
		{
			// Because && short-circuits, the cooldown only accumulates while isBattleStatus is
			// true.
			if( BattleDataManager.Instance.isBattleStatus && timeChecker.Update( Time.deltaTime ) )
			{
				if( mSkill != null )
				{
					StatusCheck(Status.skill_ready, false,  SkillReady());
					break; 
				}
			}

			yield return null;
		}
	}

	private IEnumerator moveToCamUp()
	{
		while( true )
		{
			int trueCnt = 0;
			// The camera rises 100 units per second and the orthographic size grows 1 per second.
			// They clamp at y 100 and size 2.3, and the loop ends once both clamps hit in the same
			// frame. For example, from y 0 and size 1.3 both limits land after about one second.
			BattleDataManager.Instance.getSceneControl().followCamera.camMoverTr.localPosition += new Vector3( 0, Time.deltaTime * 100 );
			BattleDataManager.Instance.getSceneControl().followCamera.thisCamera.orthographicSize += Time.deltaTime * 1;

			if( BattleDataManager.Instance.getSceneControl().followCamera.thisCamera.orthographicSize >= 2.3f )
			{
				BattleDataManager.Instance.getSceneControl().followCamera.thisCamera.orthographicSize = 2.3f;
				trueCnt ++;
			}

			if( BattleDataManager.Instance.getSceneControl().followCamera.camMoverTr.localPosition.y >= 100 )
			{
				BattleDataManager.Instance.getSceneControl().followCamera.camMoverTr.localPosition = new Vector3(0, 100);
				trueCnt ++;
			}

			if( trueCnt >= 2 )
				break;

			yield return null;
		}
	}

	private IEnumerator SkillReady()
	{
		yield return null;
	}
}
