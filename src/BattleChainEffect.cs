/*
 * Plays a battle chain cut-in sequence. ReadyChainInfo must run first: it queues the spine effects
 * and builds one hidden cut-in sprite per target. StartChainInfo then plays the queued effects one
 * at a time and reschedules itself until the queue is empty. The first effect of a sequence also
 * runs OutEffectDelay, which slides the cut-ins in, holds them, fades them out and starts
 * BlackPanelOutRator. That coroutine lifts the scene's dimming panel and then deactivates this
 * object. The dictionary, the sprite list and the start flag are state shared by these calls, and
 * ReadyChainInfo resets all three.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleChainEffect : Common_Cached
{
	public UIGrid cutinGrid = null;
	public Common_Action cutinGridAction = null;
	public SkeletonAnimation battleChainSkeleton = null;
	public UIPanel cutinPanel = null;
	public ParticleControl chainParticle = null;
	
	/// <summary>
	/// Maps an effect key to its spine asset name; StartChainInfo removes each entry as it plays,
	/// so an empty dictionary ends the chain. It stays null until ReadyChainInfo runs, which
	/// StartChainInfo relies on.
	/// </summary>
	private Dictionary<string, string> chainEffectDic = null;
	/// <summary>
	/// Holds the number of effects queued at ready time; it stays fixed while the dictionary
	/// drains, and it sets both the spacing between effects and the length of the hold in
	/// OutEffectDelay.
	/// </summary>
	private int totalChainCount = 0;
	/// <summary>
	/// Holds the cut-in sprites created by ReadyChainInfo; each is destroyed at the start of the
	/// next ReadyChainInfo call.
	/// </summary>
	private List<UISprite> chainSpriteList = new List<UISprite>();
	private bool isStartEffect = true;
	
	public void ReadyChainInfo(List<Creature> targetList, bool areaChain)
	{
		chainEffectDic = new Dictionary<string, string>();
		
		if(areaChain)
		{
			chainEffectDic.Add("area", "AreaChainEffect");
		}
		
		totalChainCount = chainEffectDic.Count;
		// Destroying the previous sequence's sprites first keeps cut-ins from piling up in the
		// grid across calls.
		for(int i = 0; i < chainSpriteList.Count; i++)
		{
			if(chainSpriteList[i] != null)
			{
				NGUITools.Destroy(chainSpriteList[i].cachedGameObject);
			}
		}
		chainSpriteList.Clear();
		isStartEffect = true;
		
		// With no targets no sprites are built, but a queued area effect can still be played by
		// StartChainInfo; OutEffectDelay then skips its sprite loops.
		if(targetList.Count > 0 && chainEffectDic.Count > 0)
		{
			cutinGrid.cachedTransform.localPosition = new Vector3(0f, 100f, 0f);
			cutinGrid.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			
			Vector3 skeletonPos = new Vector3(0f, -150f, 0f);
			battleChainSkeleton.cachedTransform.localPosition = skeletonPos;
			
			for(int i = 0; i < targetList.Count; i++)
			{
				Creature targetCreature = targetList[i];
				string atlasName = targetCreature.Costume.CutInAtlas;
				UIAtlas cutinAtlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(atlasName, atlasName, true, false);
				// Adds one sprite per target from the atlas named by its costume; alpha 0 keeps it
				// hidden until OutEffectDelay shows it.
				UISprite cutinSprite = NGUITools.AddSprite(cutinGrid.cachedGameObject, cutinAtlas, "cutinSprite", int.MaxValue);
				cutinSprite.width = 196;
				cutinSprite.height = 480;
				cutinSprite.spriteName = "cutin";
				cutinSprite.alpha = 0f;
				chainSpriteList.Add(cutinSprite);
			}
			
			cutinGrid.Reposition();
			
			string spineName = string.Empty;
			if(chainEffectDic.ContainsKey("area"))
			{
				spineName = chainEffectDic["area"];
				SingleInstance<SpineManager>.Instance.ChangeSpine(battleChainSkeleton, spineName, spineName, null);
			}
			
			// The skeleton starts fully transparent; StartChainInfo turns it white when the
			// animation plays.
			battleChainSkeleton.SpineColor = new Color(0f, 0f, 0f, 0f);
			battleChainSkeleton.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
			battleChainSkeleton.state.events.Clear(true);
			battleChainSkeleton.state.Event += AniEvent;
			battleChainSkeleton.state.End += AniEnd;
			
			// The 700 offset is applied after Reposition, which would otherwise lay the sprites
			// back onto the grid; OutEffectDelay later moves each sprite to local y 0, so it
			// slides down into place.
			for(int i = 0; i < chainSpriteList.Count; i++)
			{
				Vector3 spritePos = chainSpriteList[i].cachedTransform.localPosition;
				spritePos.y = spritePos.y + 700f;
				chainSpriteList[i].cachedTransform.localPosition = spritePos;
			}
		}
	}
	
	public bool StartChainInfo()
	{
		bool isStarted = false;
		
		if(chainEffectDic.Count > 0)
		{
			// Taking one key and removing it makes each queued effect play once; ReadyChainInfo
			// only ever queues the area key.
			List<string> keyList = new List<string>(chainEffectDic.Keys);
			string chainKey = keyList[0];
			string spineName = chainEffectDic[chainKey];
			chainEffectDic.Remove(chainKey);
			
			SingleInstance<SpineManager>.Instance.ChangeSpine(battleChainSkeleton, spineName, spineName, null);
			SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic", "chain_effect", false, 1f);
			// Dims the scene through the shared color panel; BlackPanelOutRator later fades it
			// from this 0.65 back to 0.
			SingleInstance<BattleDataManager>.Instance.getSceneControl().colorSpritePanel.sortingOrder = 1;
			SingleInstance<BattleDataManager>.Instance.getSceneControl().colorSpritePanel.alpha = 0.65f;
			
			isStarted = true;
			
			battleChainSkeleton.state.SetAnimation(0, "play", false);
			battleChainSkeleton.SpineColor = Color.white;
			
			// Switching the particle object off and on again restarts its effect from the
			// beginning.
			chainParticle.cachedGameObject.SetActive(false);
			chainParticle.cachedGameObject.SetActive(true);
			chainParticle.SetSortingOrder(1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			
			cutinGridAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeOut, cutinGrid, new Vector3(1f, 1f, 1f), 0f, 0.2f, null, false, 1f);
			// These sorting orders stack the layers: dim panel and particles at 1, cut-ins at 2
			// and the skeleton on top at 3.
			cutinPanel.sortingOrder = 2;
			battleChainSkeleton.cachedRenderer.sortingOrder = 3;
			
			// Only the first effect of a sequence starts the cut-in slide and the fade-out;
			// ReadyChainInfo sets isStartEffect back to true for the next sequence.
			if(isStartEffect)
			{
				StartCoroutine("OutEffectDelay");
			}
			
			// totalChainCount is at least 1 here because the dictionary was non-empty at ready
			// time, so with one effect the call comes back after 2 s. That call finds the
			// dictionary empty, returns false and stops rescheduling.
			StartCoroutine(ChainEffectCheckRator(2f / totalChainCount));
		}
		
		isStartEffect = false;
		return isStarted;
	}
	
	private IEnumerator ChainEffectCheckRator(float delay)
	{
		yield return new WaitForSeconds(delay);
		StartChainInfo();
	}
	
	private IEnumerator OutSpriteEffect(Common_Action targetAction, UISprite targetSprite, float delay)
	{
		yield return new WaitForSeconds(delay);
		targetAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeIn, targetSprite, new Vector3(targetSprite.cachedTransform.localPosition.x, 1000f, 0f), 0f, 0.3f, null, false, true, 1f);
	}
	
	private IEnumerator OutEffectDelay()
	{
		float delayOut = 1.5f;
		// Spreads the slide-ins over 0.5 s, for example 0.25 s apart for two sprites; with no
		// sprites the loop is skipped and this value goes unused.
		float perDelay = 0.5f / chainSpriteList.Count;
		
		for(int i = 0; i < chainSpriteList.Count; i++)
		{
			UISprite targetSprite = chainSpriteList[i];
			targetSprite.alpha = 1f;
			Common_Action targetAction = NGUITools.AddMissingComponent<Common_Action>(targetSprite.cachedGameObject);
			targetAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeOut, targetSprite, new Vector3(targetSprite.cachedTransform.localPosition.x, 0f, 0f), 0f, 0.2f, null, false, true, 1f);
			yield return new WaitForSeconds(perDelay);
		}
		
		float addDelay = 0f;
		// The hold is 1.5 s plus 0.3 s per effect when more than one is queued; with a single
		// effect it stays at 1.5 s.
		if(totalChainCount > 1)
		{
			addDelay = totalChainCount * 0.3f;
		}
		yield return new WaitForSeconds(delayOut + addDelay);
		
		// The dim panel starts lifting while the cut-ins fade to alpha 0 over 0.3 s.
		StartCoroutine("BlackPanelOutRator");
		
		for(int i = 0; i < chainSpriteList.Count; i++)
		{
			Common_Action fadeAction = NGUITools.AddMissingComponent<Common_Action>(chainSpriteList[i].cachedGameObject);
			fadeAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeIn, chainSpriteList[i], 0f, 0f, 0.3f, null, false);
		}
	}
	
	private IEnumerator BlackPanelOutRator()
	{
		float startValue = SingleInstance<BattleDataManager>.Instance.getSceneControl().colorSpritePanel.alpha;
		float endValue = 0f;
		float timer = 0f;
		float lerpTime = 0.5f;
		
		while(true)
		{
			bool isFinish = false;
			// Clamping the timer on the final frame makes the last lerp land exactly on endValue;
			// for example, starting from 0.65, at 0.25 s t is 0.5 and alpha is 0.325.
			timer += Time.deltaTime;
			if(timer > lerpTime)
			{
				timer = lerpTime;
				isFinish = true;
			}
			
			float t = timer / lerpTime;
			float toValue = Mathf.Lerp(startValue, endValue, t);
			SingleInstance<BattleDataManager>.Instance.getSceneControl().colorSpritePanel.alpha = toValue;
			
			if(isFinish)
			{
				SingleInstance<BattleDataManager>.Instance.getSceneControl().colorSpritePanel.sortingOrder = 0;
				SingleInstance<BattleDataManager>.Instance.getSceneControl().colorSpritePanel.alpha = 0f;
				// Deactivating this object hides the effect and stops its running coroutines, and
				// no new coroutine can start on it until it is active again.
				cachedGameObject.SetActive(false);
				break;
			}
			
			yield return null;
		}
	}
	
	private void AniEnd(Spine.AnimationState state, int trackIndex)
	{
	}
	
	private void AniEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
	}
}
