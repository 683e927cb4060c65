/*
 * Runs one creature's thumbnail card in a battle interface: portrait, rarity frame and stars,
 * level, HP gauge, spawn order badge and a countdown cover. SetBattleThumbAbility binds the
 * creature, the card number and a click callback. SetTimerOn then runs a seven-second countdown
 * that ends by enabling the button for an ally or, for an enemy, spawning the next card
 * automatically. Clicking an unspawned card reports its number and creature to the callback.
 * SetCreaturePlayOn marks the card spawned, takes the next spawn order, freezes the card through
 * StopEvents and watches HP until death, when a dead cover is shown.
 */
using UnityEngine;
using System.Collections;

public class BattleThumb : Common_Init
{
	/// <summary>
	/// Countdown length in seconds, also the first number the cover shows.
	/// </summary>
	const int _TimerDuration = 7;

	[SerializeField]
	private UIButton _ThumbButton = null;


	// creatureData
	[SerializeField]
	private	UISprite _ThumbSprite = null;

	[SerializeField]
	private	UISprite _ThumbBoxSprite = null;


	[SerializeField]
	private	UIGrid _StarGrid = null;
	
	[SerializeField]
	private	UISprite _HpBgSprite = null;
	
	[SerializeField]
	private	UISprite _HpSprite = null;
	
	[SerializeField]
	private	UISprite _HpEffectSprite = null;
	
	[SerializeField]
	private	UILabel _LevelLabel = null;
	
	
	// creatureLayer
	[SerializeField]
	private	UISprite _ThumbCoverSprite = null;

	[SerializeField]
	private	UISprite _ThumbCoverCircleSprite = null;

	[SerializeField]
	private	UILabel _ThumbCoverLabel = null;

	[SerializeField]
	private UISprite _ThumbCombiSprite = null;

	[SerializeField]
	private UISprite _ThumbChainSprite = null;

	[SerializeField]
	private	UISprite _ArrowSprite = null;


	[SerializeField]
	private	UISprite _OrderSprite = null;
	
	[SerializeField]
	private	UILabel _OrderLabel = null;

	/// <summary>
	/// Heal particle created under the portrait by SetBattleThumbAbility and kept inactive until
	/// SetHealEffect.
	/// </summary>
	private ParticleControl _HealEffectParticle = null;
	
	public int SpawnOrder;
	
	/// <summary>
	/// Card number from SetBattleThumbAbility; passed to the callback and compared with the enemy
	/// spawn order.
	/// </summary>
	private int _InterfaceNo;

	private bool _IsSpawed;

	private CreatureBasic _TargetCreature;

	System.Action<int, CreatureBasic> _Callback = null;

	/// <summary>
	/// Last HP fraction animated to; InterfaceUIInit sets it to 1 so the first change animates from
	/// a full bar.
	/// </summary>
	float prevHpAmount = 0.0f;

	/// <summary>
	/// Set by StopEvents; after that SetSpawnOrderNo, SetTimerOn and SetCreaturePlayOn do nothing.
	/// </summary>
	private bool _StopEvents;

	public bool IsSpawed
	{
		get
		{
			return _IsSpawed;
		}
	}

	public CreatureBasic TargetCreature
	{
		get
		{
			return _TargetCreature;
		}
	}
	
	public UISprite ThumbSprite
	{
		get
		{
			return _ThumbSprite;
		}
	}
	
	public UIButton ThumbButton
	{
		get
		{
			return _ThumbButton;
		}
	}

	/// <summary>
	/// Freezes the card: hides the arrow, disables the button and stops every coroutine on it,
	/// including a countdown or arrow loop.
	/// </summary>
	public void StopEvents()
	{
		_StopEvents = true;

		_ArrowSprite.cachedGameObject.SetActive(false);
		_ThumbButton.isEnabled = false;
		StopAllCoroutines();
	}

	
	protected override void onInit ()
	{
		base.onInit();
		
		_ThumbCombiSprite.alpha = 0;
		_ThumbChainSprite.alpha = 0;
		
		
		var clickEvent = new EventDelegate();
		clickEvent.Set(this, "OnClickButton");
		_ThumbButton.onClick.Add(clickEvent);
	}
	
	protected override void onStart ()
	{
		base.onStart();
	}
	
	protected override void onEnter ()
	{
		base.onEnter();
	}
	
	
	/// <summary>
	/// Resets the card for a new binding. Enemy cards hide the order badge and have its x position
	/// mirrored, and the order label starts as the card number.
	/// </summary>
	private void InterfaceUIInit()
	{
		_IsSpawed = false;

		prevHpAmount = 1;

		if(TargetCreature.isOriginAliance() == false)
		{
			_OrderSprite.cachedGameObject.SetActive(false);
		}

		_OrderSprite.spriteName = "order_bg_gray";
		_LevelLabel.cachedGameObject.SetActive(false);
		
		_ArrowSprite.cachedGameObject.SetActive(false);

		_ThumbCoverCircleSprite.cachedGameObject.SetActive(false);
		_ThumbCoverLabel.cachedGameObject.SetActive(false);

		
		_OrderLabel.text = _InterfaceNo.ToString();

		if(TargetCreature.isOriginAliance() == false)
		{

			_OrderSprite.cachedTransform.localPosition = new Vector3(-_OrderSprite.cachedTransform.localPosition.x, _OrderSprite.cachedTransform.localPosition.y, 0);
		}

		this._ThumbCoverSprite.color = Color.black;
	}
	
	
	public void SetBattleThumbAbility(CreatureBasic creature, int interfaceNo, System.Action<int, CreatureBasic> callback)
	{
		_Callback = callback;
		
		_InterfaceNo = interfaceNo;
		
		this._TargetCreature = creature;
		
		InterfaceUIInit();

		// The chain sprite is hidden for ally card 1 and enemy card 5.
		if((_TargetCreature.isOriginAliance() == true && _InterfaceNo == 1)
			|| _TargetCreature.isOriginAliance() == false && _InterfaceNo == 5)
		{
			_ThumbChainSprite.cachedGameObject.SetActive(false);
		}

		if(_TargetCreature.IsAreaChainStatus)
		{
			_ThumbChainSprite.alpha = 1;
		}

		if(_TargetCreature.combiCreatureList.Count > 0)
		{
			_ThumbCombiSprite.alpha = 1;
		}
		
		GameObject Effect_HpPop = null;
		
		string fileName = "Prefabs/Particle/Heal_2";
		
		// Loads the heal prefab from Resources and instantiates it under the portrait;
		// GetComponent needs ParticleControl on the instance's root.
		Effect_HpPop = (GameObject)Resources.Load (fileName);
		Effect_HpPop = NGUITools.AddChild(_ThumbSprite.cachedGameObject, Effect_HpPop);
		
		_HealEffectParticle = Effect_HpPop.GetComponent<ParticleControl>();
		_HealEffectParticle.SetSortingOrder(1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		_HealEffectParticle.ignoreTimeScale = true;
		_HealEffectParticle.cachedGameObject.SetActive(false);
	
		
		//썸네일 캐릭터이미지 설정
		SingleInstance<GameManager>.Instance.setThumImage(_ThumbSprite, creature.ability, false);
		
		//캐릭터레벨 설정
		SingleInstance<GameManager>.Instance.setCreatureLevelLabel(_LevelLabel, creature.ability);
		
		
		//캐릭터테두리 설정
		SingleInstance<GameManager>.Instance.setRarityBox(_ThumbBoxSprite, creature.ability);
		
		
		//캐릭터성급이펙트 설정		
		int grade = creature.ability.CharRarity;
		
		var spriteList = SingleInstance<GameManager>.Instance.InitRarityGrid(_StarGrid);
		
		// Stars whose index is below the rarity are shown, so rarity 3 shows the first three.
		for(int ii=0; ii<spriteList.Count; ii++)
		{
			spriteList[ii].cachedGameObject.SetActive(grade > ii);
			spriteList[ii].depth = 1;
			SingleInstance<GameManager>.Instance.ChangeStar(spriteList[ii], grade);
		}
		
		_StarGrid.Reposition();
		
		//캐릭터넘버 설정
		_ThumbCoverLabel.text = interfaceNo.ToString();
	}
	
	
	private void OnClickButton()
	{
		// A click after spawning still pulses the card but doesn't reach the callback.
		StaticCoroutine.Instance.PingPong(this.cachedGameObject);

		if(IsSpawed == false && _Callback != null)
		{
			_Callback(_InterfaceNo, _TargetCreature);
		}
	}
	
	
	private void OnCreatureStatus(bool isButtonStatus = false)
	{		
		_ThumbCoverSprite.cachedGameObject.SetActive(false);
		_ThumbCoverCircleSprite.cachedGameObject.SetActive(false);
		_ThumbCoverLabel.cachedGameObject.SetActive(false);
		
		_ArrowSprite.cachedGameObject.SetActive(isButtonStatus);
		_ThumbButton.isEnabled = isButtonStatus;

		if(isButtonStatus == true)
		{
			StopCoroutine("ArrowPingPongPerRator");
			StartCoroutine("ArrowPingPongPerRator");
		}
	}
	
	
	/// <summary>
	/// Pulses the arrow, waits 1 s and starts a fresh copy of itself, so it repeats until stopped
	/// by name or by StopAllCoroutines.
	/// </summary>
	IEnumerator ArrowPingPongPerRator()
	{
		StaticCoroutine.Instance.PingPong(_ArrowSprite.cachedGameObject);

		yield return new WaitForSeconds(1.0f);

		StartCoroutine("ArrowPingPongPerRator");
	}
	
	
	public void SetSpawnOrderNo(int orderNo)
	{
		if(_StopEvents == true)
		{
			return;
		}

		this.SpawnOrder = orderNo;
		this._OrderLabel.text = SpawnOrder.ToString();
	}

	public void SetTimerOn()
	{
		if(_StopEvents == true)
		{
			return;
		}

		// Only an unspawned, living card starts the countdown; the button and arrow stay off until
		// it ends.
		if(IsSpawed == false && TargetCreature.IsDead == false)
		{			
			_ArrowSprite.cachedGameObject.SetActive(false);
			_ThumbButton.isEnabled = false;
			StopCoroutine("CountTimerRator");
			StartCoroutine("CountTimerRator");
		}
	}
	
	/// <summary>
	/// Marks the card as spawned and moves the shared counter on by one, then shows that value on
	/// the badge before StopEvents freezes the card.
	/// </summary>
	public void SetCreaturePlayOn(ref int orderNo)
	{
		if(_StopEvents == true)
		{
			return;
		}

		_IsSpawed = true;
		
		orderNo += 1;
		
		SetSpawnOrderNo(orderNo);
		
		StopEvents();
		
		_OrderSprite.cachedGameObject.SetActive(true);

		_OrderSprite.spriteName = "order_bg";

		OnCreatureStatus();

		// Started after StopEvents, whose StopAllCoroutines would otherwise cancel it.
		StopCoroutine("UpdateHpStatue");
		StartCoroutine("UpdateHpStatue");
		
	}
	
	
	/// <summary>
	/// Shows the cover and counts down _TimerDuration seconds of scaled time. During the first
	/// second the label holds 7; after that it shows (int)(7 - timer + 1), so at 2.3 s it reads 5.
	/// The ring fill falls linearly from 1 to 0.
	/// </summary>
	IEnumerator CountTimerRator()
	{
		_ThumbCoverSprite.cachedGameObject.SetActive(true);
		_ThumbCoverCircleSprite.cachedGameObject.SetActive(true);
		_ThumbCoverLabel.cachedGameObject.SetActive(true);

		var timer = 0.0f;
		const float duration = _TimerDuration;

		var timeCount = _TimerDuration;

		while(true)
		{
			bool isFinish = false;
			timer += Time.deltaTime;
			
			if(timer >= duration)
			{
				timer = duration;
				isFinish = true;
			}
			
			float t = timer / duration;
			
			if(timer > 1.0f)
			{
				int findCount = (int)(_TimerDuration - timer + 1);

				if(timeCount != findCount)
				{
					timeCount = findCount;
					_ThumbCoverLabel.text = timeCount.ToString();
				}
			}
			else
			{
				_ThumbCoverLabel.text = timeCount.ToString();
			}

			_ThumbCoverCircleSprite.fillAmount = Mathf.Lerp(1.0f, 0, t);
			
			if(isFinish)
			{
				// An ally gets an enabled button and a pulsing arrow. The enemy branch needs the
				// scene control to be a SceneControlGuildGreatBattle.
				if(TargetCreature.isOriginAliance() == true)
				{
					OnCreatureStatus(true);
				}
				else
				{
					var script = (SingleInstance<BattleDataManager>.Instance.getSceneControl()) as SceneControlGuildGreatBattle;

					var gameUI = script.GuildGreatBattleInterface;

					// Only the card whose number follows the enemy spawn count spawns itself; then
					// every unspawned enemy card restarts its countdown and shows the next order
					// number. The loop reads keys 1 to Count, so EnemyBattleDic must hold cards
					// under consecutive keys from 1.
					if(gameUI.SpawnOrderEnemy + 1 == _InterfaceNo)
					{
						gameUI.ThumbButtonClick(_InterfaceNo, TargetCreature, true);

						var dicList = gameUI.EnemyBattleDic;

						for(int ii=1; ii<=dicList.Count; ii++)
						{
							if(dicList[ii].IsSpawed == false)
							{
								dicList[ii].SetTimerOn();
								dicList[ii].SetSpawnOrderNo(gameUI.SpawnOrderEnemy + 1);
							}
						}
					}
				}
				break;
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Animates the gauge from prevHpAmount to hpAmount over 0.5 s of unscaled time; a drop sets
	/// the effect sprite to the target at once, while a rise moves both sprites together. Once
	/// done, a dead creature gets the dead cover with the localized RumbleBattle_Dead text.
	/// </summary>
	IEnumerator AmountHpAction()
	{
		var timer = 0.0f;
		
		var StartVal = 0.0f;
		var EndVal = TargetCreature.battleOrigin.hpAmount;

		UISprite hpSprite = null;
		UISprite effectSprite = null;
		
		StartVal = prevHpAmount;
		prevHpAmount = EndVal;

		hpSprite = this._HpSprite;
		effectSprite = this._HpEffectSprite;
		
		var isPlusHp = false;
		if(StartVal < EndVal)
		{
			isPlusHp = true;

			effectSprite.fillAmount = StartVal;
		}
		else
		{
			effectSprite.fillAmount = EndVal;
		}
		
		while(true)
		{
			timer += Time.unscaledDeltaTime * 2.0f;
			var toAmount = Mathf.Lerp(StartVal, EndVal, timer);
			
			hpSprite.fillAmount = toAmount;
			
			if(isPlusHp == true)
			{
				effectSprite.fillAmount = toAmount;
			}

			
			if(timer >= 1)
			{
				break;
			}
			yield return null;
		}

		if(TargetCreature.IsDead == true)
		{
			_ThumbCoverSprite.cachedGameObject.SetActive(true);
			_ThumbCoverLabel.cachedGameObject.SetActive(true);

			_ThumbCoverLabel.cachedTransform.localPosition = new Vector3(-5f, 0, 0);
			_ThumbCoverSprite.spriteName = "v1_thum_dead_cover";
			_ThumbCoverSprite.alpha = 1.0f;
			_ThumbCoverLabel.text = SingleInstance<StringManager>.Instance.getString("RumbleBattle_Dead");
			_ThumbCoverLabel.alpha = 1.0f;
			_ThumbCoverLabel.fontSize = 30;
		}
	}
	
	/// <summary>
	/// Restarts AmountHpAction whenever hpAmount differs from the last target, and stops after the
	/// frame the creature is found dead, so the final animation still runs and shows the dead
	/// cover.
	/// </summary>
	IEnumerator UpdateHpStatue()
	{
		while(true)
		{
			yield return null;

			if(prevHpAmount != TargetCreature.battleOrigin.hpAmount)
			{
				StopCoroutine("AmountHpAction");
				StartCoroutine("AmountHpAction");
			}

			if(TargetCreature.IsDead == true)
			{
				break;
			}
		}
	}
	
	/// <summary>
	/// Deactivating first means an already active effect is switched off and on again rather than
	/// left as it is.
	/// </summary>
	public void SetHealEffect()
	{
		if(_HealEffectParticle != null)
		{
			_HealEffectParticle.cachedGameObject.SetActive(false);
			_HealEffectParticle.cachedGameObject.SetActive(true);
		}
	}
}
