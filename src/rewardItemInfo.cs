/*
 * Animates one dropped reward chest. setItem attaches it to the battle scene's reward area, and
 * setStartShow pops it up while it grows. iTween completion callbacks then chain to toSmall, which
 * reports the drop and shrinks the chest, and on to toFinish, which hides it.
 */
using UnityEngine;
using System.Collections;

public class rewardItemInfo : Common_Cached
{
	public CommonObj.ENUM_BOX_TYPE kind;
	public int count;
	public UISprite itemSprite;
	public ParticleControl lightParticleControl;
	public ParticleControl smokeParticleControl;

	CommonObj rewardObject;

	public CommonObj RewardObject { get { return rewardObject; } }

	public void setItem(CommonObj targetItem)
	{
		rewardObject = targetItem;
		// Reparents before setting the scale, so scale 1 is relative to the reward area.
		cachedTransform.parent = SingleInstance<BattleDataManager>.Instance.getSceneControl().RewardItemsArea;
		cachedTransform.localScale = new Vector3(1f, 1f, 1f);
		kind = targetItem.BoxType;
	}

	public void setStartShow()
	{
		SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic", "itemDrop", false, 1f);

		// Only NORMAL and GOOD pick a chest sprite; other box types keep the sprite's current
		// name.
		switch (kind)
		{
			case CommonObj.ENUM_BOX_TYPE.NORMAL:
				itemSprite.spriteName = "chest1";
				break;

			case CommonObj.ENUM_BOX_TYPE.GOOD:
				itemSprite.spriteName = "chest2";
				break;
		}

		// Starts at zero scale; the rise and the growth run together for 0.5 s and ignore the time
		// scale, so they play even at time scale 0.
		transform.localScale = new Vector3(0, 0, 0);

		Vector3 targetPos = cachedTransform.localPosition;
		targetPos.y += 200f;

		// 위로 튀어 오르기
		Hashtable moveHash = new Hashtable();
		moveHash.Add("looptype", iTween.LoopType.none);
		moveHash.Add("islocal", true);
		moveHash.Add("easetype", iTween.EaseType.easeInOutQuart);
		moveHash.Add("time", 0.5f);
		moveHash.Add("delay", 0);
		moveHash.Add("ignoretimescale", true);
		moveHash.Add("position", targetPos);
		iTween.MoveTo(gameObject, moveHash);

		// 커지기
		Hashtable scaleHash = new Hashtable();
		scaleHash.Add("looptype", iTween.LoopType.none);
		scaleHash.Add("islocal", true);
		scaleHash.Add("easetype", iTween.EaseType.easeOutBack);
		scaleHash.Add("delay", 0);
		scaleHash.Add("time", 0.5f);
		scaleHash.Add("scale", new Vector3(1f, 1f, 1f));
		scaleHash.Add("ignoretimescale", true);
		scaleHash.Add("oncompletetarget", gameObject);
		// iTween calls toSmall on this object by name when the growth ends; renaming the method
		// breaks the chain.
		scaleHash.Add("oncomplete", "toSmall");
		iTween.ScaleTo(gameObject, scaleHash);

		smokeParticleControl.cachedGameObject.SetActive(false);
		// Turning the object off and on runs its enable-time behaviour again, even if it was
		// already active.
		smokeParticleControl.cachedGameObject.SetActive(true);
		smokeParticleControl.SetSortingOrder(10, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
	}

	void toSmall()
	{
		// The drop is reported when the growth ends, before the chest shrinks.
		SingleInstance<BattleDataManager>.Instance.getSceneControl().setAddDropBox(kind);

		lightParticleControl.cachedGameObject.SetActive(false);
		lightParticleControl.cachedGameObject.SetActive(true);
		lightParticleControl.SetSortingOrder(10, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

		// 작아지며 사라지기
		Hashtable scaleHash = new Hashtable();
		scaleHash.Add("looptype", iTween.LoopType.none);
		scaleHash.Add("islocal", true);
		scaleHash.Add("easetype", iTween.EaseType.easeInBack);
		// The shrink waits 0.2 s and takes 0.3 s, so the chest is gone about 1 s after
		// setStartShow.
		scaleHash.Add("delay", 0.2f);
		scaleHash.Add("time", 0.3f);
		scaleHash.Add("scale", new Vector3(0, 0, 0));
		scaleHash.Add("ignoretimescale", true);
		scaleHash.Add("oncompletetarget", gameObject);
		scaleHash.Add("oncomplete", "toFinish");
		iTween.ScaleTo(gameObject, scaleHash);
	}

	void toFinish()
	{
		// Deactivated, not destroyed.
		cachedGameObject.SetActive(false);
	}
}
