/*
 * Shows a popup for evolving a creature to its next rarity. It previews the current and next
 * maximum level and the skills that open up, prices the step in gold and in evolution stones, and
 * sends the evolution request. Setting UserCreature fills every widget and works out the prices
 * into gold and beyondPiece, so it must run after onInit has built the cells and before the button
 * is pressed. A server response plays a flash and Spine effect, reapplies UserCreature part way
 * through, and blocks touches until the white fade ends.
 */
using UnityEngine;
using System.Collections;
using Spine;
using System.Collections.Generic;

public class Popup_CreatureEvolution : PopupInstance<Popup_CreatureEvolution> {
	/// <summary>
	/// The popup can only open when the tutorial manager reports the creature evolution content as
	/// available.
	/// </summary>
	public override bool IsEnablePopup { get { return SingleInstance<TutorialManager>.Instance.IsAbleContent(TutorialManager.TUTORIAL_CONTENTS.CREATURE_EVOLUTION); } }

	/// <summary>
	/// Sets the shared popup options once for this type: touches are blocked, there is no
	/// background, and tapping the background does not close it. It also sets the prefab path the
	/// base class loads.
	/// </summary>
	static Popup_CreatureEvolution() {
		_IsPreventTouch = true;
		_IsBg = false;
		_IsBgExit = false;
		
		_PopupName = "Prefabs/UI/Popup/Popup_CreatureUpgrade/Popup_CreatureEvolution";
	}

	[SerializeField]
	UIWidget refCellObj1 = null;

	[SerializeField]
	UIWidget refCellObj2 = null;

	[SerializeField]
	UILabel nowLevelLabel = null;

	[SerializeField]
	UILabel maxLevelLabel = null;

	[SerializeField]
	CommonPrice evolutionStonePrice = null;

	[SerializeField]
	CommonPrice goldPrice = null;

	[SerializeField]
	UILabel nameLabel = null;

	[SerializeField]
	UISprite classSprite = null;

	[SerializeField]
	UIPanel uiPanel = null;

	[SerializeField]
	UIPanel backPanel = null;

	[SerializeField]
	UIPanel frontPanel = null;

	[SerializeField]
	UISprite skillsBg = null;

	[SerializeField]
	UIButton evolutionButton = null;

	[SerializeField]
	UIButton stoneMakeButton;

	[SerializeField]
	UIButton evoStoneShopButton;

	[SerializeField]
	UILabel evolutionButtonLabel = null;
	

	[SerializeField]
	UILabel unlockSlotTipLabel = null;

	Cell_CreatureUpgradeMaterial nowCell;
	Cell_CreatureUpgradeMaterial nextCell;

	CreatureSpineInfo Info;

	ParticleControl BackParticle;

	Creature _UserCreature;

	List<Cell_SkillIcon> skillIconList;
	List<UILabel> skillLabelList;
	Cell_CreatureUpgradeMaterial skillCell;

	SkeletonAnimation resultSpineAnimation;

	/// <summary>
	/// The three price constants are read from client data on first access and then cached in
	/// static fields. float.MinValue marks a value not yet read, so the parse runs once per
	/// process, and a non-numeric value makes float.Parse throw.
	/// </summary>
	static float priceWeight1 { get {
			if (_priceWeight1 == float.MinValue ) {
				_priceWeight1 = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureEvolutionWeight1"));
			}
			return _priceWeight1;
		} }
	static float priceWeight2 { get {
			if (_priceWeight2 == float.MinValue ) {
				_priceWeight2 = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureEvolutionWeight2"));
			}
			return _priceWeight2;
		} }
	static float pricePower { get {
			if (_pricePower == float.MinValue ) {
				_pricePower = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureEvolutionWeightA"));
			}
			return _pricePower;
		} }
	static float _priceWeight1 = float.MinValue;
	static float _priceWeight2 = float.MinValue;
	static float _pricePower = float.MinValue;

	/// <summary>
	/// These hold the prices after discount. The UserCreature setter writes them, and onClickButton
	/// compares them against the player's gold and stone counts.
	/// </summary>
	float gold = 0f;
	float beyondPiece = 0f;

	/// <summary>
	/// Builds the child widgets once: the spine info view, the background particle, the two
	/// comparison cells placed at the reference widgets, and the hidden result animation.
	/// </summary>
	protected override void onInit() {
		base.onInit();

		GameObject obj = (GameObject)Resources.Load("Prefabs/UI/Common/CreatureSpineInfo");
		this.Info = NGUITools.AddChild(this.uiPanel.cachedGameObject, obj).GetComponent<CreatureSpineInfo>();
		this.Info.cachedTransform.localPosition = new Vector3(-300f, -190f, 0f);
		this.Info.cachedTransform.localScale = new Vector3(1.3f, 1.3f, 1f);
		this.Info.CreatureNameLabel.cachedGameObject.SetActive(false);

		obj = (GameObject)Resources.Load("Prefabs/Particle/SummonEffect");
		this.BackParticle = NGUITools.AddChild(this.backPanel.cachedGameObject, obj).GetComponent<ParticleControl>();

		obj = (GameObject)Resources.Load("Prefabs/UI/Popup/Popup_CreatureUpgrade/Cell_CreatureUpgradeMaterial");
		this.nowCell = NGUITools.AddChild(this.uiPanel.cachedGameObject, obj).GetComponent<Cell_CreatureUpgradeMaterial>();
		this.nowCell.cachedTransform.localPosition = this.refCellObj1.cachedTransform.localPosition;

		obj = (GameObject)Resources.Load("Prefabs/UI/Popup/Popup_CreatureUpgrade/Cell_CreatureUpgradeMaterial");
		this.nextCell = NGUITools.AddChild(this.uiPanel.cachedGameObject, obj).GetComponent<Cell_CreatureUpgradeMaterial>();
		this.nextCell.cachedTransform.localPosition = this.refCellObj2.cachedTransform.localPosition;

		this.skillIconList = new List<Cell_SkillIcon>();
		this.skillLabelList = new List<UILabel>();
		// Later code reads skill icons by index, with index 3 used here and indices 0 to 4 used in
		// the setter. The order and count of Cell_SkillIcon children under skillsBg therefore
		// decide which skill each slot shows.
		Cell_SkillIcon[] skillList = this.skillsBg.GetComponentsInChildren<Cell_SkillIcon>();
		for(int i=0; i<skillList.Length; i++) {
			this.skillIconList.Add(skillList[i]);
			this.skillLabelList.Add(skillList[i].GetComponentInChildren<UILabel>());
		}

		obj = (GameObject)Resources.Load("Prefabs/UI/Popup/Popup_CreatureUpgrade/Cell_CreatureUpgradeMaterial");
		this.skillCell = NGUITools.AddChild(this.skillsBg.cachedGameObject, obj).GetComponent<Cell_CreatureUpgradeMaterial>();
		// Scales the extra cell so its sprite is 70 units wide; a sprite 140 wide gives a ratio of
		// 0.5. It is placed in the column of icon 3 and the row of icon 0.
		float ratio = 70f/this.skillCell.cachedGameObject.GetComponent<UISprite>().width;
		this.skillCell.cachedTransform.localScale = new Vector3(ratio, ratio, 1f);
		this.skillCell.cachedTransform.localPosition = new Vector3(this.skillIconList[3].cachedTransform.localPosition.x, this.skillIconList[0].cachedTransform.localPosition.y, 0f);
		this.skillCell.UserCreature = null;

		GameObject spineObj = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>("Creature_Evolution_Effect", "Creature_Evolution_Effect", true);
		this.resultSpineAnimation = NGUITools.AddChild(frontPanel.cachedGameObject, spineObj).GetComponent<SkeletonAnimation>();
		this.resultSpineAnimation.Reset();
		this.resultSpineAnimation.cachedTransform.localPosition = Vector3.zero;
		this.resultSpineAnimation.cachedGameObject.SetActive(false);

		EventDelegate.Add(this.evolutionButton.onClick, onClickButton);
		EventDelegate.Add(this.stoneMakeButton.onClick, onClickStoneMakeButton);
		EventDelegate.Add(this.evoStoneShopButton.onClick, onClickEvoStoneShop);
	}

	protected override void onClickExit() {
		base.onClickExit();
	}

	/// <summary>
	/// Called when the popup refreshes. It resets the result animation, hooks its Spine events to
	/// SpineEvent, and restarts the background particle at the back panel's sorting order.
	/// </summary>
	protected override void UIUpdate() {
		base.UIUpdate();

		resultSpineAnimation.Reset();
		resultSpineAnimation.state.Event += SpineEvent;

		this.BackParticle.Stop();
		this.BackParticle.SetSortingOrder(backPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		this.BackParticle.Play();

		// 튜토리얼
		SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
	}

	/// <summary>
	/// Write-only property that drives the whole display; a null value leaves every widget
	/// unchanged. The resultEffectProcess coroutine assigns it again to redraw after the evolution.
	/// </summary>
	public Creature UserCreature { set {
			this._UserCreature = value;

			if(this._UserCreature != null) {
				this.classSprite.spriteName = Creature.getTypeSpriteName(this._UserCreature);
				this.nameLabel.text = this._UserCreature.CharFullName;
				this.Info.UserCreature = this._UserCreature;

				// The clone previews the next step: its rarity is the current rarity plus one,
				// capped at Creature.MaxRarity. The right-hand cell and the max-level label then
				// show the evolved values without changing the real creature.
				Creature clone = this._UserCreature.Clone() as Creature;
				clone.CharUserRarity = Mathf.Min(this._UserCreature.CharRarity + 1, Creature.MaxRarity);

				this.nowCell.UserCreature = this._UserCreature;
				this.nextCell.UserCreature = clone;

				this.nowLevelLabel.text = CommonNew.StrBuilder.AppendFormat("Lv {0}", this._UserCreature.CharMaxLevel).ToString();
				this.maxLevelLabel.text = CommonNew.StrBuilder.AppendFormat("Lv {0}", clone.CharMaxLevel).ToString();

				this.skillIconList[0].setUserCreatureSkill(this._UserCreature, Skill.ENUM_SKILL_TYPE.SKILL);
				this.skillIconList[1].setUserCreatureSkill(this._UserCreature, Skill.ENUM_SKILL_TYPE.ACTION);
				this.skillIconList[2].setUserCreatureSkill(this._UserCreature, Skill.ENUM_SKILL_TYPE.PASSIVE);
				this.skillIconList[3].setUserCreatureSkill(this._UserCreature, Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1);
				this.skillIconList[4].setUserCreatureSkill(this._UserCreature, Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2);

				this.skillLabelList[0].text = SingleInstance<StringManager>.Instance.getString("CreatureEvolutionSkillMaxUp");
				this.skillLabelList[1].text = SingleInstance<StringManager>.Instance.getString("CreatureEvolutionSkillMaxUp");
				this.skillLabelList[2].text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureEvolutionSkillUnlockRarityPassive"), clone.CharRarity).ToString();
				this.skillLabelList[3].text = SingleInstance<StringManager>.Instance.getString("CreatureEvolutionSkillUnlockChainPassive");
				this.skillLabelList[4].text = SingleInstance<StringManager>.Instance.getString("CreatureEvolutionSkillUnlockChainPassive");

				this.unlockSlotTipLabel.text = SingleInstance<StringManager>.Instance.getString("CreatureEvolutionUnlockRebirthSlot");

				// The extra cell and its tip label only show while the creature can still evolve.
				this.skillCell.cachedGameObject.SetActive(this._UserCreature.CharRarity < Creature.MaxRarity);
				this.unlockSlotTipLabel.cachedGameObject.SetActive(this.skillCell.cachedGameObject.activeSelf);

				// Icons 0 and 1 show whenever the creature is below maximum rarity. Icon 2 shows
				// only if the next rarity equals the unlock rarity of either of the first two
				// passives, and icons 3 and 4 only if it equals the unlock rarity of combi 0 or
				// combi 1. This reads mPassiveList[0..1] and mCombiList[0..1], so each list needs
				// at least two entries.
				this.skillIconList[0].cachedGameObject.SetActive(this._UserCreature.CharRarity < Creature.MaxRarity);
				this.skillIconList[1].cachedGameObject.SetActive(this._UserCreature.CharRarity < Creature.MaxRarity);
				this.skillIconList[2].cachedGameObject.SetActive(this._UserCreature.CharRarity < Creature.MaxRarity && (clone.CharRarity == this._UserCreature.mPassiveList[0].EnableRarity || clone.CharRarity == this._UserCreature.mPassiveList[1].EnableRarity));
				this.skillIconList[3].cachedGameObject.SetActive(this._UserCreature.CharRarity < Creature.MaxRarity && clone.CharRarity == this._UserCreature.mCombiList[0].EnableRarity);
				this.skillIconList[4].cachedGameObject.SetActive(this._UserCreature.CharRarity < Creature.MaxRarity && clone.CharRarity == this._UserCreature.mCombiList[1].EnableRarity);

				// 초진화 프라이스
				this.gold = getEvolutionGoldPrice(this._UserCreature.CharRarity);

				this.beyondPiece = getEvolutionBeyondPrice(this._UserCreature.CharRarity);

				// 할인 이벤트 체크
				GameEvent discountEvent = null;
				GameEvent goldDiscountEvent = MonoSingleInstance<AccountManager>.Instance.GameEventData.getEvent(GameEvent.ENUM_EVENT_TYPE.EVOLUTION_GOLD_DISCOUNT);
				GameEvent beyondDiscountEvent = MonoSingleInstance<AccountManager>.Instance.GameEventData.getEvent(GameEvent.ENUM_EVENT_TYPE.EVOLUTION_EVOSTONE_DISCOUNT);
				GameEvent allDiscountEvent = MonoSingleInstance<AccountManager>.Instance.GameEventData.getEvent(GameEvent.ENUM_EVENT_TYPE.EVOLUTION_ALL_DISCOUNT);

				// Up to three active events are gathered in the order all, gold, stone. The loop
				// keeps the one with the lowest EventNo, and because the comparison is strict, the
				// earlier entry wins a tie. Only that one event is applied, so discounts never
				// stack.
				List<GameEvent> list = new List<GameEvent>();
				if(allDiscountEvent != null) list.Add(allDiscountEvent);
				if(goldDiscountEvent != null) list.Add(goldDiscountEvent);
				if(beyondDiscountEvent != null) list.Add(beyondDiscountEvent);

				for(int i=0; i<list.Count; i++) {
					if(discountEvent == null) {
						discountEvent = list[i];
					}
					else if(list[i].EventNo < discountEvent.EventNo){
						discountEvent = list[i];
					}
				}

				if(discountEvent != null) {
					switch (discountEvent.EventType) {
						case GameEvent.ENUM_EVENT_TYPE.EVOLUTION_ALL_DISCOUNT:
							// A rate is a percentage taken off and rounded. With a rate of 20, a
							// price of 9000 becomes 9000 × 0.8 = 7200.
							this.gold = Mathf.RoundToInt(this.gold * (1f - allDiscountEvent.Rate/100f));
							this.beyondPiece = Mathf.RoundToInt(this.beyondPiece * (1f - discountEvent.Rate/100f));
						break;

						case GameEvent.ENUM_EVENT_TYPE.EVOLUTION_GOLD_DISCOUNT:
							this.gold = Mathf.RoundToInt(this.gold * (1f - discountEvent.Rate/100f));
						break;

						case GameEvent.ENUM_EVENT_TYPE.EVOLUTION_EVOSTONE_DISCOUNT:
							this.beyondPiece = Mathf.RoundToInt(this.beyondPiece * (1f - discountEvent.Rate/100f));
						break;
					}
				}

				// The stone price is shown in the stone tier that getStoneType picks for this
				// creature's attribute and rarity.
				this.evolutionStonePrice.setPrice(this.beyondPiece, this.getStoneType(), false);
				this.goldPrice.setPrice(this.gold, Item.ENUM_ITEM_BUY_TYPE.GOLD, false);

				// Operator precedence groups this as (level at max and rarity below max) or
				// tutorial running. While the tutorial runs, the button is enabled even when the
				// level or rarity rules would disable it.
				setButtonEnable(_UserCreature.mLevel.NowLevel == this._UserCreature.CharMaxLevel && this._UserCreature.CharRarity < Creature.MaxRarity || SingleInstance<TutorialManager>.Instance.IsRunningTutorial(TutorialManager.TUTORIAL_CONTENTS.CREATURE_EVOLUTION));

				// The navigation bar shows gold in slot 0 and the three stone tiers of the
				// creature's attribute in slots 1 to 3. Any attribute other than fire, earth or
				// water leaves slots 1 to 3 at the enum's default value.
				Item.ENUM_ITEM_BUY_TYPE[] globalData = new Item.ENUM_ITEM_BUY_TYPE[4];
				globalData[0] = Item.ENUM_ITEM_BUY_TYPE.GOLD;
				switch (this._UserCreature.Attribute) {
					case Creature.ENUM_CREATURE_ATTRIBUTE.FIRE:
					globalData[1] = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE1;
					globalData[2] = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE2;
					globalData[3] = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE3;
					break;
					case Creature.ENUM_CREATURE_ATTRIBUTE.EARTH:
					globalData[1] = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST1;
					globalData[2] = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST2;
					globalData[3] = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST3;
					break;
					case Creature.ENUM_CREATURE_ATTRIBUTE.WATER:
					globalData[1] = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER1;
					globalData[2] = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER2;
					globalData[3] = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER3;
					break;
				}

				popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Beyond"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, globalData);
			}
	} }

	/// <summary>
	/// Builds the same navigation currency list as the setter and opens the stone-making popup for
	/// the creature's attribute.
	/// </summary>
	void onClickStoneMakeButton() {
		Item.ENUM_ITEM_BUY_TYPE[] globalData = new Item.ENUM_ITEM_BUY_TYPE[4];
		globalData[0] = Item.ENUM_ITEM_BUY_TYPE.GOLD;
		switch (this._UserCreature.Attribute) {
			case Creature.ENUM_CREATURE_ATTRIBUTE.FIRE:
			globalData[1] = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE1;
			globalData[2] = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE2;
			globalData[3] = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE3;
			break;
			case Creature.ENUM_CREATURE_ATTRIBUTE.EARTH:
			globalData[1] = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST1;
			globalData[2] = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST2;
			globalData[3] = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST3;
			break;
			case Creature.ENUM_CREATURE_ATTRIBUTE.WATER:
			globalData[1] = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER1;
			globalData[2] = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER2;
			globalData[3] = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER3;
			break;
		}

		PopupInstance<Popup_EvolutionStoneMake>.Show().setGlobalNavigation(globalData, _UserCreature.Attribute);
	}

	/// <summary>
	/// Outside the tutorial, it checks the player's gold first and then the stones of the required
	/// tier. It shows a guide popup and stops at the first shortfall, so the request is sent only
	/// when both checks pass. During the tutorial both checks are skipped.
	/// </summary>
	void onClickButton() {
		if(!SingleInstance<TutorialManager>.Instance.IsRunningTutorial(TutorialManager.TUTORIAL_CONTENTS.CREATURE_EVOLUTION)){
			if(MonoSingleInstance<AccountManager>.Instance.Player.Gold.Value < gold) {
				PopupInstance<Popup_Guide>.Show()
					.setMessage(MonoSingleInstance<AccountManager>.Instance.ResourceLeakCallback[Item.ENUM_ITEM_BUY_TYPE.GOLD].Message, MonoSingleInstance<AccountManager>.Instance.ResourceLeakCallback[Item.ENUM_ITEM_BUY_TYPE.GOLD].BtnData);
				return;
			}
			if(MonoSingleInstance<AccountManager>.Instance.Player.getEvolutionStone(getStoneType()).Value < beyondPiece) {
				PopupInstance<Popup_Guide>.Show()
					.setMessage(MonoSingleInstance<AccountManager>.Instance.ResourceLeakCallback[Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE1].Message, MonoSingleInstance<AccountManager>.Instance.ResourceLeakCallback[Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE1].BtnData);
				return;
			}
		}

		// The server identifies the creature by its tag. The reply is handled by response.
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("creature_tag", this._UserCreature.CharTag.ToString());
		
		SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_evolution.php", param, response, 
		                                                   Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
	}

	void onClickEvoStoneShop() {
		Popup_Shop popup = PopupInstance<Popup_Shop>.Show();
		popup.FirstSelectTab = popup.EvoStoneTab;
	}

	/// <summary>
	/// Ignores the JSON content and starts the result presentation.
	/// </summary>
	void response(SimpleJSON.JSONNode json) {
		playResultEffect();
	}

	/// <summary>
	/// Popup_Prevent blocks input until resultEffectProcess hides it at the end. The creature view
	/// starts fully white. A current rarity below 5 plays "play1" and any higher rarity plays
	/// "play2".
	/// </summary>
	void playResultEffect() {
		PopupInstance<Popup_Prevent>.Show();

		Info.CreatureSpine.WhiteValue = 1f;
		this.resultSpineAnimation.cachedGameObject.SetActive(true);

		if(this._UserCreature.CharRarity < 5) {
			this.resultSpineAnimation.state.SetAnimation(0, "play1", false);
		}
		else {
			this.resultSpineAnimation.state.SetAnimation(0, "play2", false);
		}

		StartCoroutine(resultEffectProcess());
	}

	/// <summary>
	/// The timings are longer when the creature's rarity has reached Creature.MaxRarity. The UI is
	/// redrawn after delay1, with 0.4 s at max rarity and 0.1 s otherwise. The fade starts at
	/// delay, 1.3 s or 0.5 s in total.
	/// </summary>
	IEnumerator resultEffectProcess() {
		float delay = _UserCreature.CharRarity >= Creature.MaxRarity ? 1.3f : 0.5f;
		float delay1 = _UserCreature.CharRarity >= Creature.MaxRarity ? 0.4f : 0.1f;
		float time = 1f;

		yield return new WaitForSeconds(delay1);
		// Reassigning the same creature reruns the setter, which refreshes labels, cells, prices
		// and button state from the creature's current values.
		this.UserCreature = this._UserCreature;

		yield return new WaitForSeconds(delay-delay1);

		// Lowers WhiteValue by deltaTime / time each frame, so with time = 1 the fade from 1 to 0
		// takes about one second. The loop exits once the value reaches zero or below.
		while (true) {
			Info.CreatureSpine.WhiteValue -= 1f/time * Time.deltaTime;
			yield return new WaitForEndOfFrame();

			if(Info.CreatureSpine.WhiteValue <= 0f) break;
		}

		SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
		// If the tutorial is still running after the check, the button is disabled again, because
		// the setter enables it during the tutorial.
		if(SingleInstance<TutorialManager>.Instance.IsRunningTutorial(TutorialManager.TUTORIAL_CONTENTS.CREATURE_EVOLUTION)) {
			setButtonEnable(false);
		}

		PopupInstance<Popup_Prevent>.Hide();
	}

	/// <summary>
	/// Disabling the button also turns its sprite black and its label white. Enabling it sets the
	/// sprite to white and the label to a light cream colour.
	/// </summary>
	void setButtonEnable(bool enable) {
		this.evolutionButton.enabled = enable;
		this.evolutionButton.BtnSprite.color = enable ? Color.white : Color.black;
		this.evolutionButtonLabel.color = enable ? new Color(252f/255f, 244f/255f, 202f/255f) : Color.white;
	}

	/// <summary>
	/// Expects event strings shaped as name/argument. For a "sound" event, the argument is passed
	/// as the effect name inside the creature evolution sound group. Other event names are ignored.
	/// </summary>
	void SpineEvent (Spine.AnimationState state, int trackIndex, Spine.Event e) {
		string[] eventInfo = e.ToString().Split('/');
		string eventName = eventInfo[0];

		switch(eventName) {
			case "sound" : 
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_CreatureEvolution", eventInfo[1]);
			break;
		}
	}

	/// <summary>
	/// Works out round(Rarity ^ pricePower × priceWeight1), or 0 once Rarity reaches
	/// Creature.MaxRarity. With a power of 2 and weight1 of 1000, rarity 3 costs 3² × 1000 = 9000.
	/// </summary>
	public static int getEvolutionGoldPrice(int Rarity) {
		int p = 0;
		if(Rarity < Creature.MaxRarity) {
			p = Mathf.RoundToInt(Mathf.Pow(Rarity, Popup_CreatureEvolution.pricePower)*Popup_CreatureEvolution.priceWeight1);
		}
		return p;
	}
	
	/// <summary>
	/// Works out the stone price as the gold price times priceWeight2, rounded, and then divides it
	/// with integer division by 5 at rarity 4 and by 25 at rarity 5 to match the higher stone
	/// tiers. With weight2 of 0.5 and the example above, rarity 4 gives 16000 × 0.5 = 8000, then
	/// 8000 / 5 = 1600. At max rarity the gold price is 0, so this is 0 too.
	/// </summary>
	public static int getEvolutionBeyondPrice(int Rarity) {
		int p = Mathf.RoundToInt(getEvolutionGoldPrice(Rarity)*Popup_CreatureEvolution.priceWeight2);
		if(Rarity == 4) p /= 5;
		else if(Rarity == 5) p /= 25;
		return p;
	}

	/// <summary>
	/// Picks the stone tier for the creature's attribute: tier 1 by default, tier 2 at rarity 4 and
	/// tier 3 at rarity 5. Any other attribute falls back to EVOLUTION_FIRE1.
	/// </summary>
	Item.ENUM_ITEM_BUY_TYPE getStoneType() {
		Item.ENUM_ITEM_BUY_TYPE stoneRarity = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE1;
		switch (_UserCreature.Attribute) {
		case Creature.ENUM_CREATURE_ATTRIBUTE.FIRE:
			stoneRarity = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE1;
			if(this._UserCreature.CharRarity == 4) stoneRarity = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE2;
			else if(this._UserCreature.CharRarity == 5) stoneRarity = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE3;
			break;
		case Creature.ENUM_CREATURE_ATTRIBUTE.EARTH:
			stoneRarity = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST1;
			if(this._UserCreature.CharRarity == 4) stoneRarity = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST2;
			else if(this._UserCreature.CharRarity == 5) stoneRarity = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST3;
			break;
		case Creature.ENUM_CREATURE_ATTRIBUTE.WATER:
			stoneRarity = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER1;
			if(this._UserCreature.CharRarity == 4) stoneRarity = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER2;
			else if(this._UserCreature.CharRarity == 5) stoneRarity = Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER3;
			break;
		}
		return stoneRarity;
	}
}
