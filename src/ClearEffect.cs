/*
 * Plays the battle result animation. PlayEffect creates two particle children on first use, hides
 * the result sprite at zero scale and alpha, empties the deco fills and starts WaitForEffect,
 * which waits five frames. On a win, CircleParticle orbits a circle while the two deco sprites
 * fill; on both paths the result sprite then scales and fades in. When that scale ends,
 * ResultParticle plays, the sprite settles to scale 1, and a clear-count tween and the title
 * coroutine start. callBackFin is invoked as soon as the result tweens are queued, not when they
 * finish.
 */
using UnityEngine;
using System.Collections;

public class ClearEffect : Common_Cached {

	public UISprite	 ArenaResultSprite;
	public Common_Action ArenaResultAction;
	public Common_Cached ArenaResultCached;
	
	public UIPanel ParticlePanel;
	public UISprite[] DecoSprite;
	public Common_Action[] DecoAction;
	public ActionLine ActionLineEffect;
	/// <summary>
	/// Created by Init from Resources prefabs under ParticlePanel; PlayEffect uses both, so Init
	/// must run first.
	/// </summary>
	ParticleControl CircleParticle, ResultParticle;

	public System.Action callBackFin;
	
	bool isInit = false;
	bool bWin;
	/// <summary>
	/// Reading this property runs Init once; PlayEffect reads it only for that effect.
	/// </summary>
	public bool IsInit
	{
		get { 
			if(isInit == false)
			{
				Init();
				isInit = true;
			}

			return isInit; 
		}
	}

	void Init()
	{
		// Both particle prefabs are loaded by Resources path, so they must be found there under
		// these names.
		GameObject PC = Resources.Load("Prefabs/Particle/BattleResultParticle") as GameObject;
		this.CircleParticle = NGUITools.AddChild(ParticlePanel.cachedGameObject, PC).GetComponent<ParticleControl>();
		// CircleParticle is placed at (0,144), the centre of the orbit that StartEffect and
		// onUpdateEffect trace.
		this.CircleParticle.cachedTransform.localPosition = new Vector3(0,144,0 );

		PC = Resources.Load("Prefabs/Particle/BattleFinishTextParticle") as GameObject;
		this.ResultParticle = NGUITools.AddChild(ParticlePanel.cachedGameObject, PC).GetComponent<ParticleControl>();

		this.ResultParticle.cachedTransform.localPosition = new Vector3(0,110,0 );
	}

	public void PlayEffect( bool bWin = false)
	{
		bool isInit = IsInit;

		// A true argument forces a win. false falls back to the battle manager's result, so a
		// caller cannot force a loss.
		if( bWin == false )
			bWin = SingleInstance<BattleDataManager>.Instance.IsBattleWin;

		if(bWin == false)
		{
			// Only a loss sets a sprite name; on a win the sprite keeps whatever name it already
			// had.
			this.ArenaResultSprite.spriteName = "failed";
			
		}
		this.bWin = bWin;

		// Sized to the atlas sprite's native size, then hidden at zero scale and alpha so
		// arenaResultEffect can grow and fade it in.
		if(ArenaResultSprite.GetAtlasSprite() != null)
		{
			ArenaResultSprite.width = ArenaResultSprite.GetAtlasSprite().width;
			ArenaResultSprite.height = ArenaResultSprite.GetAtlasSprite().height;
			ArenaResultSprite.alpha = 0.0f;
			ArenaResultSprite.cachedTransform.localScale = new Vector3( 0 ,0 ,0 );
		}

		// Both particles are stopped and placed in front of ParticlePanel's sorting order before
		// they are played again.
		this.CircleParticle.Stop();
		this.CircleParticle.SetSortingOrder( this.ParticlePanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT );

		this.ResultParticle.Stop();
		this.ResultParticle.SetSortingOrder( this.ParticlePanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT );

		// Deco fills start empty; onUpdateEffect fills them during the win orbit.
		for( int i=0; i < DecoSprite.Length; ++i)
		{
			this.DecoSprite[i].fillAmount = 0.0f;
		}
		StartCoroutine(WaitForEffect());
	}

	System.Collections.IEnumerator WaitForEffect()
	{
		for( int i=0; i < 5; ++i)
		{
			yield return null;
		}

		if (bWin) 
		{	
			// StarAndTimeEvent yields a single frame, so on a win the orbit starts one frame after
			// the five-frame wait.
			yield return StarAndTimeEvent();
			StartEffect();
			arenaResultEffect();
		}
		else
		{
			arenaResultEffect();
		}

	}

	void arenaResultEffect()
	{
		float animTime = 0.5f;
		float delay = 0.3f;
		ActionFinishDelegate afd;

		afd = onFinishResultEffect;
			
		// Both tweens run for 0.5 s after a 0.3 s delay. The scale overshoots to 1.2, and only the
		// scale tween carries the finish delegate that continues in onFinishResultEffect.
		ArenaResultAction.ActionScale(ActionKind.scale,ActionType.actionTo,ActionEaseType.easeInOut, ArenaResultCached, new Vector3(1.2f, 1.2f ,1), animTime, delay, afd);
		ArenaResultAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, ArenaResultSprite,1,animTime,delay);

		if(callBackFin != null)
			callBackFin();
	}

	void onFinishResultEffect( GameObject tagetObj )
	{
		this.ResultParticle.Play();

		if( ArenaResultCached!= null)
			ArenaResultAction.ActionScale(ActionKind.scale,ActionType.actionTo,ActionEaseType.easeIn, ArenaResultCached, new Vector3(1f, 1f ,1), 0, 0.2f);
		
		this.setStartEvent();
	}
	void setStartEvent()
	{
		StartClearCountEvent();
		// Started by method name, with 1.0 passed as its delay argument.
		StartCoroutine("TitleEffectStartIE",1.0f);
	}

	void StartClearCountEvent()
	{
		// Tweens from 0 to 1 over 0.2 s, ignoring time scale. Each value is sent to a method named
		// onUpdateClearCount on this object.
		System.Collections.Hashtable hash = new System.Collections.Hashtable();
		hash.Add("time",0.2f);
		hash.Add("ignoretimescale",true);
		hash.Add("onupdatetarget",this.cachedGameObject);
		hash.Add("onupdate","onUpdateClearCount");
		hash.Add("from",0.0f);
		hash.Add("to",1.0f);
		iTween.ValueTo(this.cachedGameObject,hash);
	}
	void StartEffect()
	{
        SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic", "151108_battlemode_light", true);

		// Sin(0)=0 and Cos(0)=1, so the particle starts at (0, 220+144) = (0, 364), the top of a
		// radius-220 circle around (0,144).
		float x = Mathf.Sin( 0 );
		float y = Mathf.Cos( 0 );
		float z = 0;
		this.CircleParticle.cachedTransform.localPosition = new Vector3( x * (140+ 80) , y * (140+ 80) + 144,z);
		CircleParticle.Play();

		// Drives a value from 0 to 360 over 1 s with a bounce ease into onUpdateEffect, which
		// moves the particle clockwise around that circle.
		System.Collections.Hashtable hash = new System.Collections.Hashtable();
		hash.Add("looptype",iTween.LoopType.none);
		hash.Add("easetype",iTween.EaseType.easeOutBounce);
		hash.Add("time",(float)1.0f);
		hash.Add("delay",(float)0);
		hash.Add("onupdatetarget",this.cachedGameObject);
		hash.Add("onupdate","onUpdateEffect");
		hash.Add("oncompletetarget", this.cachedGameObject);
		hash.Add("from",0f);
		hash.Add("to",360f);
		iTween.ValueTo(this.cachedGameObject, hash);

		// The action line follows the orbiting particle's transform.
		this.ActionLineEffect.SetLineDrawTarget(CircleParticle.cachedTransform);
	}

	System.Collections.IEnumerator StarAndTimeEvent()
	{
		yield return null;
	}

	void onUpdateEffect(float value)
	{
			// Converts the angle from degrees to radians. At 90 the particle is at (220, 144); at
			// 180 it is at (0, -76).
			float x = Mathf.Sin( value * Mathf.Deg2Rad);
			float y = Mathf.Cos( value * Mathf.Deg2Rad);
			float z = 0;
		this.CircleParticle.cachedTransform.localPosition = new Vector3( x * (140+ 80) , y * (140+ 80) + 144,z);
		// Only indices 0 and 1 are written, so DecoSprite needs at least two entries, and any
		// further entries are left untouched.
		for( int i=0; i < 2; ++i)
		{
			switch(i)
			{
			case 0:
				// The first sprite fills across 30 to 150 degrees; at 90 its fill is 0.5. Angles
				// outside that range give amounts below 0 or above 1.
				this.DecoSprite[i].fillAmount = (float)((float)(value - 30)/ (float)120.0f);
				break;
			
			case 1:
				// The second sprite fills across 210 to 330 degrees; at 270 it is 0.5 while the
				// first is already full.
				this.DecoSprite[i].fillAmount = (float)((float)(value - 210)/ (float)120.0f);
				break;
			}
		}
	}

	System.Collections.IEnumerator TitleEffectStartIE(float delay)
	{
		float itemTime = 0.4f;
		float delayTime =0.0f;
		
		System.Collections.Hashtable scaleLabelHash = new System.Collections.Hashtable();
        scaleLabelHash.Add("looptype",iTween.LoopType.none);
        scaleLabelHash.Add("islocal", true);
        scaleLabelHash.Add("easetype", iTween.EaseType.easeOutExpo);
		scaleLabelHash.Add("delay",0);
		scaleLabelHash.Add("time",itemTime);
		scaleLabelHash.Add("ignoretimescale",true);
        scaleLabelHash.Add("scale", new Vector3(1, 1, 1));

		System.Collections.Hashtable scaleItemHash = new System.Collections.Hashtable();
        scaleItemHash.Add("looptype", iTween.LoopType.none);
        scaleItemHash.Add("islocal", true);
        scaleItemHash.Add("easetype", iTween.EaseType.easeOutExpo);
		scaleItemHash.Add("delay",0);
		scaleItemHash.Add("time",itemTime);
		scaleItemHash.Add("ignoretimescale",true);
        scaleItemHash.Add("scale", new Vector3(0.9f, 0.9f, 0.9f));
		
		System.Collections.Hashtable moveItemHash = new System.Collections.Hashtable();
        moveItemHash.Add("looptype", iTween.LoopType.none);
        moveItemHash.Add("islocal", true);
        moveItemHash.Add("easetype", iTween.EaseType.easeOutExpo);
		moveItemHash.Add("time",itemTime);
		moveItemHash.Add("delay",0);
		moveItemHash.Add("ignoretimescale",true);

        System.Collections.Hashtable scaleHash1 = new System.Collections.Hashtable();
        scaleHash1.Add("looptype", iTween.LoopType.none);
        scaleHash1.Add("islocal", true);
        scaleHash1.Add("easetype", iTween.EaseType.easeOutCirc);
        scaleHash1.Add("delay", 0);
        scaleHash1.Add("time", 0.2f);

        scaleHash1.Add("scale", new Vector3(0.9f, 0.9f, 0.9f));

        yield return null;
    }

}
