/*
 * Plays the rebirth cutscene: the old creature, a flash, then the reborn creature with particle
 * bursts and a confirm button. onInit builds the creature viewer, the rebirth Spine effect and
 * three particle effects under their panels. StartEvent shows the old creature and starts the
 * first clip. A "fadein" event in that clip opens a ShineEffect, whose callbacks swap in the new
 * creature, start the particles and finally show the confirm button.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class Popup_RebirthEffect : PopupInstance<Popup_RebirthEffect>
{
	private SkeletonAnimation RebirthSpine;
	public UIPanel BackEffectPanel;
	public UIPanel FrontEffectPanel;
	public UIPanel RebirthSpinePanel;
	public UIButton ConfirmBtn;
	public UISprite RebirthTitleSprite;
	private CreatureSpineInfo CreatureSpine;

	private ParticleControl BackParticle1;
	private ParticleControl CircleParticle;
	private ParticleControl BoomParticle;

	private Creature _UserCreature;

	private Creature _BeforeCreature;
	private Creature _RebirthCreature;

	static Popup_RebirthEffect()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;

		_PopupName = "Prefabs/UI/Popup/Popup_CreatureUpgrade/Popup_RebirthEffect";
	}

	/// <summary>
	/// The setter passes the creature to the viewer, so it only works after onInit has created
	/// CreatureSpine.
	/// </summary>
	public Creature UserCreature { get { return _UserCreature; } set { _UserCreature = value;CreatureSpine.UserCreature = UserCreature; } }

	protected override void onInit()
	{
		base.onInit();
		
		GameObject spine = Resources.Load("Prefabs/UI/Common/CreatureSpineInfo") as GameObject;
		CreatureSpine = NGUITools.AddChild(RebirthSpinePanel.cachedGameObject, spine).GetComponent<CreatureSpineInfo>();

		GameObject RebirthSpin = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>("UI_CreatureRebirth_Effect", "UI_CreatureRebirth_Effect");
		RebirthSpine = NGUITools.AddChild(cachedGameObject, RebirthSpin).GetComponent<SkeletonAnimation>();
		RebirthSpine.transform.localPosition = new Vector3(0f, -170f, 0f);
		RebirthSpine.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

		// CreatureSpine is fetched again from the panel and then placed at the same offset as the
		// rebirth effect.
		CreatureSpine = RebirthSpinePanel.GetComponentInChildren<CreatureSpineInfo>();
		CreatureSpine.transform.localPosition = new Vector3(0f, -170f, 0f);
		// Scales the creature by 352/288, about 1.22.
		float value = 352f / 288f;
		CreatureSpine.transform.localScale = new Vector3(value, value, value);

		GameObject BackEft = Resources.Load("Prefabs/Particle/SummonEffect") as GameObject;
		BackParticle1 = NGUITools.AddChild(BackEffectPanel.cachedGameObject, BackEft).GetComponent<ParticleControl>();

		GameObject CircleEft = Resources.Load("Prefabs/Particle/CreatureUpgradeParticle") as GameObject;
		CircleParticle = NGUITools.AddChild(FrontEffectPanel.cachedGameObject, CircleEft).GetComponent<ParticleControl>();
		// Sets the circle particle's start position; onUpdateEffect later moves it along a circle
		// of radius 200.
		CircleParticle.cachedTransform.localPosition = new Vector3(-200f, -200f, 0);

		GameObject BoomEft = Resources.Load("Prefabs/Particle/UpgradeBoomEffect") as GameObject;
		BoomParticle = NGUITools.AddChild(FrontEffectPanel.cachedGameObject, BoomEft).GetComponent<ParticleControl>();
	}

	protected override void onStart()
	{
		base.onStart();

		// The event handler is attached in onStart, after onInit has created RebirthSpine.
		RebirthSpine.state.Event += new Spine.AnimationState.EventDelegate(SpineEvent);
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();

		// Each refresh hides the UI and stops all particles, and places them in their panels'
		// sorting order so they draw with those panels.
		HideUI();

		BackParticle1.Stop();
		CircleParticle.Stop();
		BoomParticle.Stop();

		BackParticle1.SetSortingOrder(BackEffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		CircleParticle.SetSortingOrder(FrontEffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		BoomParticle.SetSortingOrder(FrontEffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
	}

	public void StartEvent(Creature BeforeCreature, Creature RebirthCreature)
	{
		RebirthTitleSprite.cachedGameObject.SetActive(false);

		_BeforeCreature = BeforeCreature;
		_RebirthCreature = RebirthCreature;

		// The circle particle takes the color of the reborn creature's rarity, even though the old
		// creature is shown first.
		CircleParticle.GetComponent<ParticleSystem>().startColor = SingleInstance<GameManager>.Instance.getRarityLabelColor(RebirthCreature.CharRarity);
		UserCreature = _BeforeCreature;
		RebirthSpine.state.SetAnimation(0, "animation", false);

		ConfirmBtn.cachedGameObject.SetActive(false);
	}


	private void SpineEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		// Event text is split on '/': "sound/x" plays clip x, and "fadein" starts the shine that
		// drives the creature swap.
		string[] array = e.ToString().Split('/');
		switch (array[0])
		{
			case "sound":
				{
					SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_CreatureRebirth", array[1]);
				}
				break;

			case "fadein":
				{
					PopupInstance<ShineEffect>.Show().SetShineEffect(0f, 2f, FadeInSuccessCallback, EventFinish, 0.7f);
				}
				break;
		}
	}

	private IEnumerator StartFadeOutEffect()
	{
		// A 0.3 s wait after the swap, then a vibration, the boom, and the circle sweep.
		yield return new WaitForSeconds(0.3f);

		SingleInstance<SoundManager>.Instance.Vibrate();

		BoomParticle.Play();
		CircleParticle.Play();
		{
			iTween.EaseType easeType = iTween.EaseType.linear;
			float Time = 1.0f;

			Hashtable normalEffectHash = new Hashtable();

			normalEffectHash.Add("looptype", iTween.LoopType.none);
			normalEffectHash.Add("easetype", easeType);
			normalEffectHash.Add("time", Time);
			normalEffectHash.Add("onupdatetarget", cachedGameObject);
			normalEffectHash.Add("onupdate", "onUpdateEffect");
			normalEffectHash.Add("from", 225f);
			// The angle runs from 225 to 495 degrees in 1 s, a 270-degree sweep.
			normalEffectHash.Add("to", 225+270);

			iTween.ValueTo(cachedGameObject, normalEffectHash);
		}
	}

	void onUpdateEffect(float value)
	{
		// Sine gives x and cosine gives y, so 225° is (-141, -141), 270° is (-200, 0), 360° is (0,
		// 200) and 495° ends at (141, -141): the path goes clockwise over the top.
		float sin = Mathf.Sin(value * Mathf.Deg2Rad);
		float cos = Mathf.Cos(value * Mathf.Deg2Rad);
		float w = 0;

		CircleParticle.cachedTransform.localPosition = new Vector3(sin * 200, cos * 200, w);
	}

	private void FadeInSuccessCallback()
	{
		StartCoroutine(StartFadeOutEffect());

		BackParticle1.Play();
		// The second clip loops, so the effect keeps playing until the popup closes.
		RebirthSpine.state.SetAnimation(0, "animation2", true);
		UserCreature = _RebirthCreature;
		RebirthTitleSprite.cachedGameObject.SetActive(true);
	}
	
	void EventFinish()
	{
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_SuccessFail", "success");
		ConfirmBtn.cachedGameObject.SetActive(true);
		
		// The confirm button is shown first, then the tutorial check runs, so a tutorial step can
		// point at it.
		SingleInstance<TutorialManager>.Instance.CheckTutorial("", TutorialManager.TutorialStartTrigger.Doing, true);
	}
}
