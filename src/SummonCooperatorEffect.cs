/*
 * Plays a Spine summon effect for the creature held in GiantBattleData. The first PlayAnimation
 * call pauses the battle and places that creature 300 units left of the last team-list entry. It
 * then layers the effect over the creature and starts a cut-in and camera zoom. The cut-in's
 * finish plays the effect's "animation" track, whose "summon" event flashes the creature white and
 * turns it on; the white-effect callback resumes the battle.
 */
using UnityEngine;

public class SummonCooperatorEffect : Common_Cached
{
	public Transform m_trInterface;

	public SkeletonAnimation m_Skel;
	private bool m_bSummoned;
	private int m_iIndexAni;

	// Use this for initialization
	void Start ()
	{
		m_Skel = GetComponent<SkeletonAnimation> ();
		// m_Skel is taken from this GameObject, replacing any inspector value, and the Spine event
		// handler is attached once.
		m_Skel.state.Event += EventDelegate;
	}

	private void EventDelegate (Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		// Events are matched by their ToString text; only "summon" is handled.
		switch (e.ToString ()) 
		{
		case "summon":
			{
				CreatureBasic cb = SingleInstance<GiantBattleData>.Instance.m_CreatureBasic;

				cb.skeletonAnimation.WhiteValue = 1f;
				StartCoroutine (SingleInstance<BattleDataManager>.Instance.getSceneControl ()
				               .CreatureWhileEffectRator (cb, 0f, 1f, TimeScaleToOne));
				
				cb.setCreatureOn (true);
				break;
			}
		}
	}

	void TimeScaleToOne (CreatureBasic targetObj)
	{
		SingleInstance<BattleDataManager>.Instance.SetAllStop (false);
	}

	public void PlayAnimation ()
	{
		// The flag is set before the team check, so a call that finds no team still uses up the
		// summon.
		if (m_bSummoned == true) 
		{
			return;
		}
		m_bSummoned = true;

		OnClickSummonCooperator ();
	}

	public void OnClickSummonCooperator ()
	{
		CreatureBasic _giantchar = SingleInstance<GiantBattleData>.Instance.m_CreatureBasic;
		System.Collections.Generic.List<DistanceCreature> dcList = _giantchar.actionDector.getTeamList (true, 0, true, true);

		if (dcList.Count == 0) 
		{
			return;
		}

		m_iIndexAni = 0;

		InterfaceClickedAnimation ();
				
		SingleInstance<BattleDataManager>.Instance.SetAllStop (true);

		_giantchar.cachedTransform.localPosition = dcList [dcList.Count - 1].targetCreature.cachedTransform.localPosition - new Vector3 (300f, 0f, 0f);
		cachedGameObject.layer = _giantchar.gameObject.layer;
		cachedTransform.parent = _giantchar.cachedTransform.parent;
		cachedTransform.localPosition = _giantchar.cachedTransform.localPosition;
		// Sorting one above the creature draws the effect over it.
		m_Skel.cachedRenderer.sortingOrder = _giantchar.skeletonAnimation.cachedRenderer.sortingOrder + 1;
		m_Skel.isSkeletonForceStop = false;
		// Lets the effect animate independently of the time scale while SetAllStop has stopped
		// everything else.
		m_Skel.IgnoreTimeScale = true;

		SingleInstance<BattleDataManager>.Instance.getSceneControl ().cutinPlay.finCallback = AnimationCallback;
		SingleInstance<BattleDataManager>.Instance.getSceneControl ().cutinPlay.SetCutinEffect (SingleInstance<GiantBattleData>.Instance.m_CreatureBasic);
		
		_giantchar.sceneColtrol.skillCameraAction.ZoomToCreature (SingleInstance<GiantBattleData>.Instance.m_CreatureBasic);
	}

	public void AnimationCallback ()
	{
		m_Skel.state.SetAnimation (0, "animation", false);
	}

	public void InterfaceClickedAnimation ()
	{
		// Plays three chained 0.1s scale tweens on m_trInterface: 1.1x1.2, then 1.2x1.1, then back
		// to 1x1. The first two pass this method as their callback. The counter is reset to 0 in
		// OnClickSummonCooperator.
		switch (m_iIndexAni) {
		case 0:
			MonoSingleInstance<ActionManager>.Instance.ScailTo (new Vector3 (1.1f, 1.2f, 1f), m_trInterface, this, 0.1f, InterfaceClickedAnimation, true);
			break;
		case 1:
			MonoSingleInstance<ActionManager>.Instance.ScailTo (new Vector3 (1.2f, 1.1f, 1f), m_trInterface, this, 0.1f, InterfaceClickedAnimation, true);
			break;
		case 2:
			MonoSingleInstance<ActionManager>.Instance.ScailTo (new Vector3 (1f, 1f, 1f), m_trInterface, this, 0.1f, null, true);
			break;
		default:
			break;
		}
		m_iIndexAni++;
	}
}
