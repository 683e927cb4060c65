/*
 * Exchanges a player's evolution stones of one attribute at a configured rate, for gold.
 * setGlobalNavigation must be called first: it sets the attribute, which chooses the stone icons,
 * the owned counts and the request key. Two count widgets feed the selected amounts through
 * callbacks into setters. The setters update the result labels and the gold price. The exchange
 * button checks gold, then sends both counts to the server. The response rereads the stock and
 * plays one Spine effect per row that was exchanged, blocking input meanwhile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class Popup_EvolutionStoneMake : Popup_UpDownAnimation<Popup_EvolutionStoneMake>
{
	static Popup_EvolutionStoneMake()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_CreatureUpgrade/Popup_EvolutionStoneMake";
	}

	[SerializeField] private CountWidget countWidget1;
	[SerializeField] private CountWidget countWidget2;
	[SerializeField] private UISprite stone1;
	[SerializeField] private UISprite stone2;
	[SerializeField] private UISprite stone3;
	[SerializeField] private UISprite stone4;
	[SerializeField] private UILabel resultLabel1;
	[SerializeField] private UILabel resultLabel2;
	[SerializeField] private CommonPrice price;
	[SerializeField] private UIButton exchangeButton;

	[SerializeField] private UIPanel frontPanel;

	/// <summary>
	/// Input stones per output stone; replaced in onInit by the client data value.
	/// </summary>
	private int _exchangeRate = 5;

	private int _selectCount1;
	private int _selectCount2;

	/// <summary>
	/// Gold per produced stone for each row; setPrice multiplies them by the output counts.
	/// </summary>
	private float _goldCostWeight1;
	private float _goldCostWeight2;

	private int selectCount1
	{
		set
		{
			_selectCount1 = value;
			// Integer division drops the remainder: with a rate of 5, selecting 23 stones gives 4.
			int count = _selectCount1 / _exchangeRate;

			// "#,#" formats 0 as an empty string, so 0 is printed with the plain format.
			resultLabel1.text = count != 0 ? count.ToString("#,#") : count.ToString();
			setPrice();
		}
	}

	private int selectCount2
	{
		set
		{
			_selectCount2 = value;
			int count = _selectCount2 / _exchangeRate;

			resultLabel2.text = count != 0 ? count.ToString("#,#") : count.ToString();
			setPrice();
		}
	}

	private float _totalCost;

	protected override void onInit()
	{
		base.onInit();

		// Rate and weights must be read before the widgets are set up and before the setters run,
		// since both divide by _exchangeRate.
		_exchangeRate = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EvolutionStoneExchangeRate"));

		_goldCostWeight1 = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EvoStoneExchangeCostWeight1"));
		_goldCostWeight2 = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EvoStoneExchangeCostWeight2"));

		// One tap moves the count by one exchange, and the multi step by ten exchanges; at rate 5
		// that is 5 and 50 stones.
		countWidget1.SingleCount = _exchangeRate;
		countWidget2.SingleCount = _exchangeRate;

		countWidget1.MultiCount = _exchangeRate * 10;
		countWidget2.MultiCount = _exchangeRate * 10;

		countWidget1.allowTight = true;
		countWidget2.allowTight = true;

		countWidget1.loop = true;
		countWidget2.loop = true;

		countWidget1.CountCallback = countCallback1;
		countWidget2.CountCallback = countCallback2;

		// Assigning the fields to themselves runs the setters once, so both labels and the price
		// start from the current values.
		selectCount1 = _selectCount1;
		selectCount2 = _selectCount2;

		var evtDgt = new EventDelegate(this, "onClickExchange");
		exchangeButton.onClick.Add(evtDgt);

		// The same bundle asset is instantiated twice, one effect per row, and both start hidden;
		// each is shown only when its row was exchanged.
		GameObject dirCallEftObj = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>("UI_EvoStone_Exchange_Effect_Obj", "UI_EvoStone_Exchange_Effect_Obj");
		exchangeSpineAnim1 = NGUITools.AddChild(frontPanel.cachedGameObject, dirCallEftObj).GetComponent<SkeletonAnimation>();
		exchangeSpineAnim1.Reset();
		exchangeSpineAnim1.cachedTransform.localPosition = Vector3.zero;
		exchangeSpineAnim1.cachedGameObject.SetActive(false);
		exchangeSpineAnim1.state.Event += new Spine.AnimationState.EventDelegate(SpineEvent);

		GameObject eft2CallEftObj = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>("UI_EvoStone_Exchange_Effect_Obj", "UI_EvoStone_Exchange_Effect_Obj");
		exchangeSpineAnim2 = NGUITools.AddChild(frontPanel.cachedGameObject, eft2CallEftObj).GetComponent<SkeletonAnimation>();
		exchangeSpineAnim2.Reset();
		exchangeSpineAnim2.cachedTransform.localPosition = Vector3.zero;
		exchangeSpineAnim2.cachedGameObject.SetActive(false);
		exchangeSpineAnim2.state.Event += new Spine.AnimationState.EventDelegate(SpineEvent);
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();

		// Hides both effects each time the popup is refreshed, so a reopened popup does not show
		// the last exchange's effect.
		exchangeSpineAnim1.cachedGameObject.SetActive(false);
		exchangeSpineAnim2.cachedGameObject.SetActive(false);
	}

	private void SpineEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		// Spine event text is split on '/', so "sound/x" plays clip x from the exchange sound
		// group; other events are ignored.
		string[] array = e.ToString().Split('/');
		switch (array[0])
		{
			case "sound":
				{
					SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_EvolutionStoneExchange", array[1]);
					break;
				}
		}
	}

	private void countCallback1(int count)
	{
		selectCount1 = count;
	}

	private void countCallback2(int count)
	{
		selectCount2 = count;
	}

	private void checkButtonStatus()
	{

	}

	public void setGlobalNavigation(Item.ENUM_ITEM_BUY_TYPE[] ResourceTypes, Creature.ENUM_CREATURE_ATTRIBUTE attribute)
	{
		// Stores the attribute before resetUI, which reads it to pick the icons and counts.
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Beyond"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, ResourceTypes);
		_attribute = attribute;
		resetUI(_attribute);
	}

	private void resetUI(Creature.ENUM_CREATURE_ATTRIBUTE attribute)
	{
		int count1 = 0;
		int count2 = 0;

		// For an attribute other than fire, earth or water, both counts stay 0 and the icons keep
		// their previous sprites.
		switch (attribute)
		{
			case Creature.ENUM_CREATURE_ATTRIBUTE.FIRE:
				{
					stone1.spriteName = "beyoundstone_icon_fire_01";
					stone2.spriteName = "beyoundstone_icon_fire_02";
					// The second and third icons use the same tier-2 sprite.
					stone3.spriteName = "beyoundstone_icon_fire_02";
					stone4.spriteName = "beyoundstone_icon_fire_03";

					count1 = MonoSingleInstance<AccountManager>.Instance.Player.getEvolutionStone(Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE1).Value;
					count2 = MonoSingleInstance<AccountManager>.Instance.Player.getEvolutionStone(Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FIRE2).Value;
				}
				break;

			case Creature.ENUM_CREATURE_ATTRIBUTE.EARTH:
				{
					stone1.spriteName = "beyoundstone_icon_forest_01";
					stone2.spriteName = "beyoundstone_icon_forest_02";
					stone3.spriteName = "beyoundstone_icon_forest_02";
					stone4.spriteName = "beyoundstone_icon_forest_03";

					count1 = MonoSingleInstance<AccountManager>.Instance.Player.getEvolutionStone(Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST1).Value;
					count2 = MonoSingleInstance<AccountManager>.Instance.Player.getEvolutionStone(Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_FOREST2).Value;
				}
				break;

			case Creature.ENUM_CREATURE_ATTRIBUTE.WATER:
				{
					stone1.spriteName = "beyoundstone_icon_water_01";
					stone2.spriteName = "beyoundstone_icon_water_02";
					stone3.spriteName = "beyoundstone_icon_water_02";
					stone4.spriteName = "beyoundstone_icon_water_03";

					count1 = MonoSingleInstance<AccountManager>.Instance.Player.getEvolutionStone(Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER1).Value;
					count2 = MonoSingleInstance<AccountManager>.Instance.Player.getEvolutionStone(Item.ENUM_ITEM_BUY_TYPE.EVOLUTION_WATER2).Value;
				}
				break;
		}

		stone1.MakePixelPerfect();
		stone2.MakePixelPerfect();
		stone3.MakePixelPerfect();
		stone4.MakePixelPerfect();

		stone1.cachedTransform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
		stone2.cachedTransform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
		stone3.cachedTransform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
		stone4.cachedTransform.localScale = new Vector3(1.5f, 1.5f, 1.0f);

		// The widgets' limits are the stones owned, so the selection can never exceed the player's
		// stock.
		countWidget1.MaxCount = count1;
		countWidget2.MaxCount = count2;

		countWidget1.resetUI();
		countWidget2.resetUI();
	}

	private void setPrice()
	{
		int count1 = _selectCount1 / _exchangeRate;
		int count2 = _selectCount2 / _exchangeRate;

		// For example, 4 outputs in row 1 with weight 100 and 2 in row 2 with weight 300 cost
		// 4*100 + 2*300 = 1000 gold.
		_totalCost = count1 * _goldCostWeight1 + count2 * _goldCostWeight2;

		price.setPrice(_totalCost, Item.ENUM_ITEM_BUY_TYPE.GOLD);
	}

	private void onClickExchange()
	{
		// With nothing selected the click is ignored and no request is sent.
		if (_selectCount1 + _selectCount2 == 0)
			return;

		// Compares against the price last computed by setPrice; when short, the gold shortage
		// guide is shown and nothing is sent.
		if (MonoSingleInstance<AccountManager>.Instance.Player.Gold.Value < _totalCost)
		{
			PopupInstance<Popup_Guide>.Show().setMessage(MonoSingleInstance<AccountManager>.Instance.ResourceLeakCallback[Item.ENUM_ITEM_BUY_TYPE.GOLD].Message,
					MonoSingleInstance<AccountManager>.Instance.ResourceLeakCallback[Item.ENUM_ITEM_BUY_TYPE.GOLD].BtnData);

			return;
		}

		// For an attribute other than fire, earth or water, the key stays an empty string.
		string attributeKey = string.Empty;

		switch (_attribute)
		{
			case Creature.ENUM_CREATURE_ATTRIBUTE.FIRE:
				{
					attributeKey = "FIRE";
				}
				break;

			case Creature.ENUM_CREATURE_ATTRIBUTE.EARTH:
				{
					attributeKey = "EARTH";
				}
				break;

			case Creature.ENUM_CREATURE_ATTRIBUTE.WATER:
				{
					attributeKey = "WATER";
				}
				break;
		}

		var param = new Dictionary<string, string>();
		param.Add("resource_type", attributeKey);
		// Raw input counts are sent, not the divided output counts.
		param.Add("resource_count1", _selectCount1.ToString());
		param.Add("resource_count2", _selectCount2.ToString());

		SingleInstance<NetworkManager>.Instance
			.requestApi("game_shop/evolution_stone_exchange.php", param, response);
	}

	private void response(SimpleJSON.JSONNode json)
	{
		int[] flags = new int[2];

		// The flags are taken before the widgets are reset, so the effects follow the counts that
		// were sent.
		flags[0] = _selectCount1 > 0 ? 1 : 0;
		flags[1] = _selectCount2 > 0 ? 1 : 0;

		// Rereads the owned counts and resets the widgets after the exchange.
		resetUI(_attribute);

		StartCoroutine(effectProcess(flags));
	}

	private Creature.ENUM_CREATURE_ATTRIBUTE _attribute;
	private SkeletonAnimation exchangeSpineAnim1;
	private SkeletonAnimation exchangeSpineAnim2;

	private IEnumerator effectProcess(int[] flags)
	{
		string anim1 = string.Empty;
		string anim2 = string.Empty;

		// Each attribute has its own pair of clips: water uses play1_x, earth play2_x and fire
		// play3_x.
		switch (_attribute)
		{
			case Creature.ENUM_CREATURE_ATTRIBUTE.WATER:
				anim1 = "play1_1";
				anim2 = "play1_2";
				break;

			case Creature.ENUM_CREATURE_ATTRIBUTE.EARTH:
				anim1 = "play2_1";
				anim2 = "play2_2";
				break;

			case Creature.ENUM_CREATURE_ATTRIBUTE.FIRE:
				anim1 = "play3_1";
				anim2 = "play3_2";
				break;
		}

		// Touch is blocked for the whole sequence; it is released after the waits, not when the
		// clips end.
		PopupInstance<Popup_Prevent>.Show();

		if (flags[0] != 0)
		{
			exchangeSpineAnim1.cachedGameObject.SetActive(true);
			exchangeSpineAnim1.state.SetAnimation(0, anim1, false);

			yield return new WaitForSeconds(0.1f);
		}

		if (flags[1] != 0)
		{
			exchangeSpineAnim2.cachedGameObject.SetActive(true);
			exchangeSpineAnim2.state.SetAnimation(0, anim2, false);

			yield return new WaitForSeconds(0.2f);
		}

		PopupInstance<Popup_Prevent>.Hide();
	}
}
