/*
 * Shows one creature's costumes with a Spine model, an illustration, a rarity background, name
 * labels and a scrollable list of costume cards, and lets the player preview, buy or equip a
 * costume. setPopup stores the creature, its current costume as the origin, the page list and the
 * mode. ShowProcess sends a server request, and its response shows the popup and assigns UserChar,
 * whose setter rebuilds every visual and the card list. Selecting a card through
 * Set_SelectedCellCostume decides which of the buy, equip and can't-equip buttons appear, and
 * OnClickBtn dispatches every child button by its GameObject name. Exit and paging put the origin
 * costume back through MakeOriginSetting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SimpleJSON;
using Spine;

public class Popup_CreatureCostumeInfo : PopupInstance<Popup_CreatureCostumeInfo>
{
	public enum ENUM_CREATUREINFO_TYPE
	{
		INFO, 
		ACTION
	}

	/// <summary>
	/// Fills the shared popup settings before any instance exists: no background, no exit by
	/// background, touches blocked, and the prefab path used to load the popup.
	/// </summary>
	static Popup_CreatureCostumeInfo()
	{
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_CreatureCostumeInfo/Popup_CreatureCostumeInfo";
	}

	public CreatureCostume m_CostumeFromShop = null;
	public enum Mode
	{
		E_CALL_FROM_SHOP,
		E_CALL_FROM_CREATUREINFO
	}
	/// <summary>
	/// Set by setPopup: shop mode whenever a shop costume was passed. In shop mode cells are
	/// initialised for the shop and the equip buttons stay hidden.
	/// </summary>
	public Mode m_eMode = Mode.E_CALL_FROM_CREATUREINFO;

	public static eKeyLimitEquip eNowLimitKey;
	public UILabel m_cLabelAbility;

	public GameObject c_goCostume_Buff;

	public GameObject HideObj;
	public Cell_CreatureType TypeCell;
	public UISprite TypeSprite;
	public UILabel NameLabel;
	public UILabel VoiceActorLabel;
	public UISprite SpineShadow;
	public UISprite CreatureAttributeSprite;
	public UISprite_UsingShader BgSprite;
	private TweenAlpha IllustTween;
	private CreatureInfoNewIcon[] NewIcons;
	public UIButton LeftPageBtn;
	public UIButton RightPageBtn;
	public UISprite_UsingShader m_spBg;
	private SkeletonAnimation Spine;
	private GameObject SpineObj;

	/// <summary>
	/// Costume seen at the last rebuild, so assigning the same creature again after its costume
	/// changed still reloads the Spine model and atlases.
	/// </summary>
	private CreatureCostume BeforeCostume;
	private bool m_bIddleOn;

	/// <summary>
	/// Turns the static key into a zero-based index and clamps it at zero; for example a key value
	/// of 3 gives 2, and a key value of 0 gives 0 rather than -1.
	/// </summary>
	public static int GetEkeyConvertIndex()
	{
		int index = (int)eNowLimitKey - 1;
		if (index < 0)
			return 0;
		return index;
	}

	private Creature _UserCreature;
	private Creature _UserChar;
	public Creature UserChar {
		get {
			return _UserChar;
		}
		// Releases the lock on the previous creature and adds one on the new one, so each creature
		// stays locked only while this popup shows it.
		set {
			bool bChangeCreature = false;
			if (UserChar != null) {
				UserChar.ReleaseLock(this);
			}

			// && binds tighter than ||: a rebuild happens for a different non-null creature, or
			// for the same creature whose costume differs from BeforeCostume. Assigning null never
			// sets the flag.
			if (UserChar != value && value != null || (UserChar == value && value != null && BeforeCostume != value.Costume)) {
				bChangeCreature = true;
				BeforeCostume = value.Costume;
			}
			
			_UserChar = value;
			// Runs before the null check, so clearing UserChar also clears the type cell.
			TypeCell.UserCreature = UserChar;
			
			if (UserChar != null) {
				// Keeps the page index pointing at the shown creature so the page buttons step
				// from the right place.
				if(PageCreatureList != null)
					PageCreatureList.IIndex = PageCreatureList.IndexOf(UserChar);
				
				for(int i = 0; i < NewIcons.Length; i++) {
					NewIcons[i].UserCreature = UserChar;
				}
				
				UserChar.AddLock(this);
				
				// Background atlas follows rarity, for example rarity 3 loads
				// "UI_CreatureInfoPopup_Bg3_Atlas" and its sprite of the same name.
				string BgSpriteName = CommonNew.StrBuilder.AppendFormat("UI_CreatureInfoPopup_Bg{0}_Atlas", UserChar.CharRarity).ToString();
				BgSprite.atlas = AssetBundleManager.Instance.getBundleObjectForGameObject<UIAtlas>(BgSpriteName, BgSpriteName, true);

				// 크리쳐가 바뀌었을때만 업뎃시킨다.
				if (bChangeCreature) {
					string BgSpriteName2 = CommonNew.StrBuilder.AppendFormat("Creature_Illust_{0}_Bg_Atlas", UserChar.mInfo.CharBookNo).ToString();
					// The first rebuild creates the touchable Spine object, mirrored by the
					// negative x scale, drawn behind, and caches its animation and sound
					// components. Later rebuilds only swap the character on the existing skeleton.
					if (SpineObj == null) {
						SpineObj = SingleInstance<PopupManager>.Instance.addSpineWithTouchFuntion(UserChar, SpineShadow.cachedGameObject);
						SpineObj.transform.localScale = new Vector3(-0.9f, 0.9f, 1.0f);
						SpineObj.GetComponent<NGUIDepth>().type = NGUIDepth.ENUM_NGUI_DEPTH_TYPE.BACK;
						Spine = SpineObj.GetComponent<SkeletonAnimation>();
						f_SpineCreatureSound = SpineObj.GetComponent<SpineCreatureSound>();
					}
					else {
						SingleInstance<SpineManager>.Instance.ChangeCharacterSpine(Spine, UserChar);
					}
					
					// The sound component is cached only when the Spine object is created, so this
					// line relies on that first branch having run once.
					f_SpineCreatureSound.iCreatureNo = UserChar.mInfo.CharNo;

					m_spBg.atlas = AssetBundleManager.Instance.getBundleObjectForGameObject<UIAtlas>(BgSpriteName2, BgSpriteName2, true);
					string IllustSpriteName = UserChar.IllustBattleAtlas;
					IllustSprite.atlas = AssetBundleManager.Instance.getBundleObjectForGameObject<UIAtlas>(IllustSpriteName, IllustSpriteName, true);

					if (SpineObj == null) {
						SpineObj = SingleInstance<PopupManager>.Instance.addSpine(UserChar, SpineShadow.cachedGameObject);
						SpineObj.transform.localScale = new Vector3(-0.9f, 0.9f, 1.0f);
						SpineObj.GetComponent<NGUIDepth>().type = NGUIDepth.ENUM_NGUI_DEPTH_TYPE.BACK;
						Spine = SpineObj.GetComponent<SkeletonAnimation>();
					}
					else {
						SingleInstance<SpineManager>.Instance.ChangeCharacterSpine(Spine, UserChar);
					}
				}

				
				NameLabel.text = UserChar.CharFullName;
				VoiceActorLabel.text = UserChar.mInfo.CharVoiceActor;
				TypeSprite.spriteName = Creature.getTypeSpriteName(UserChar);
				SingleInstance<GameManager>.Instance.setSpriteOriginSize(TypeSprite);
				CreatureAttributeSprite.spriteName = Creature.getAttributeSpriteName(UserChar);

				// Loads the costumes available to this creature number and refills the scroll
				// list, then calls SetUserChar on every generated cell. The delegate is bound by
				// method name, so renaming SetUserChar breaks it silently.
				m_listCreatureCostume = SingleInstance<ClientDataManager>.Instance.getCreatureTargetCostumeList(UserChar.mInfo.CharNo);

				m_UScrlCostumeCard.InvalidateList(m_listCreatureCostume, true);
				EventDelegate eventDelegate = new EventDelegate();
				eventDelegate.Set(this, "SetUserChar");
				m_UScrlCostumeCard.Excute_In_CellList(eventDelegate);

				// The grey colour also serves as a flag: the BtnBuy handler checks it to refuse a
				// purchase for a creature the player doesn't own.
				if (!MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureNoDic.ContainsKey(UserChar.mInfo.CharNo)) {
					c_btnBuy.defaultColor = Color.gray;
				}
				else {
					c_btnBuy.defaultColor = Color.white;
				}

				// Reselects the previous card after the list is rebuilt so the buttons match the
				// new creature's status.
				if (from_CellCostume != null) {
					Set_SelectedCellCostume(from_CellCostume);
				}

				// With no costume the ability label keeps its previous text.
				if (UserChar.Costume != null) {
					SetAbilityToLabel(UserChar.Costume);
				}
			}
		}
	}

	/// <summary>
	/// Called once per costume card after the list is rebuilt.
	/// </summary>
	void SetUserChar(Cell_CostumeCard cellCostume)
	{
		cellCostume.UserChar = UserChar;
		if(m_eMode == Mode.E_CALL_FROM_SHOP)
		{
			cellCostume.InitForShop();
		}
	}

	public UltimateScrollForPrefab m_UScrlCostumeCard;
	public UISprite_UsingShader IllustSprite;
	
	private Cell_CostumeCard from_CellCostume = null;

	private ENUM_CREATUREINFO_TYPE _PopupType;
	private ENUM_CREATUREINFO_TYPE PopupType {
		get {
			return _PopupType;
		}
		set {
			if (_PopupType == value)
				return;
			_PopupType = value;
		}
	}

	private ListIndex<Creature> _PageCreatureList;
	private List<CreatureCostume> m_listCreatureCostume;
	private ListIndex<Creature> PageCreatureList {
		get {
			return _PageCreatureList;
		}
		set {
			_PageCreatureList = value;
		}
	}

	public CreatureCostume m_CostumeTempOrigin = null;
	public UIButton c_btnEquip;
	public UIButton c_btnCantEquip;
	public UIButton c_btnBuy;
	public UILabel c_SelectedCostumeName;
	private bool IsDiscountBuy = false;
	private SpineCreatureSound f_SpineCreatureSound;

	/// <summary>
	/// Sends no parameters, and the popup only appears once ResponseInCostume runs.
	/// </summary>
	protected override void ShowProcess()
	{
		SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_in_costume.php", null, ResponseInCostume, Popup_Loading.LoadingType.Basic);
	}

	void ResponseInCostume(JSONNode data)
	{
		ShowPopup();
		UpdateCreatureInfo();
		UpdateInfo();
	}

	/// <summary>
	/// Resets the previous card to normal scale and enlarges the new one. Passing null clears the
	/// name and hides all three buttons.
	/// </summary>
	public void Set_SelectedCellCostume(Cell_CostumeCard _costumeCard)
	{
		if(from_CellCostume != null)
		{
			from_CellCostume.cachedTransform.localScale = Vector3.one;
		}

		from_CellCostume = _costumeCard;

		if (_costumeCard == null)
		{
			c_SelectedCostumeName.text = string.Empty;

			c_btnBuy.cachedGameObject.SetActive(false);
			c_btnEquip.cachedGameObject.SetActive(false);
			c_btnCantEquip.cachedGameObject.SetActive(false);
			return;
		}

		// for scale to big
		from_CellCostume.cachedTransform.localScale = from_CellCostume.m_vSizeOnSelected;

		if (_costumeCard.GetCostume().getCostumeStatus(UserChar) == CreatureCostume.ENUM_COSTUME_STATUS.BUY)
		{
			c_btnBuy.cachedGameObject.SetActive(true);
			c_btnEquip.cachedGameObject.SetActive(false);
			c_btnCantEquip.cachedGameObject.SetActive(false);
		}
		else if (_costumeCard.GetCostume().getCostumeStatus(UserChar) == CreatureCostume.ENUM_COSTUME_STATUS.ENABLE)
		{
			c_btnBuy.cachedGameObject.SetActive(false);
			// Equip shows only when the costume differs from the origin; for example, with origin
			// costume 5, selecting costume 5 hides equip.
			c_btnEquip.cachedGameObject.SetActive(m_CostumeTempOrigin == null || _costumeCard.GetCostume().CostumeNo != m_CostumeTempOrigin.CostumeNo);
			c_btnCantEquip.cachedGameObject.SetActive(false);
		}
		else if (_costumeCard.GetCostume().getCostumeStatus(UserChar) == CreatureCostume.ENUM_COSTUME_STATUS.DENY)
		{
			c_btnBuy.cachedGameObject.SetActive(false);
			c_btnEquip.cachedGameObject.SetActive(false);
			c_btnCantEquip.cachedGameObject.SetActive(true);
		}

		c_SelectedCostumeName.text = _costumeCard.GetCostume().Name;

		// Shop mode overrides the status branches: only the buy button can remain visible.
		if(m_eMode == Mode.E_CALL_FROM_SHOP)
		{
			c_btnEquip.cachedGameObject.SetActive(false);
			c_btnCantEquip.cachedGameObject.SetActive(false);
		}
	}

	protected override void onInit()
	{
		base.onInit();

		// Collects the new icons here because the UserChar setter loops over them.
		NewIcons = this.GetComponentsInChildren<CreatureInfoNewIcon>();

		PopupType = ENUM_CREATUREINFO_TYPE.ACTION;

		// The page buttons pass themselves as the parameter so onClickPage can tell left from
		// right.
		EventDelegate cEDel_LeftBtn = new EventDelegate();
		cEDel_LeftBtn.Set(this, "onClickPage");
		cEDel_LeftBtn.parameters[0].obj = LeftPageBtn;
		LeftPageBtn.onClick.Add(cEDel_LeftBtn);

		EventDelegate cEDel_RightBtn = new EventDelegate();
		cEDel_RightBtn.Set(this, "onClickPage");
		cEDel_RightBtn.parameters[0].obj = RightPageBtn;
		RightPageBtn.onClick.Add(cEDel_RightBtn);
	}
	
	protected override void onStart()
	{
		base.onStart();
		// Includes inactive buttons, and each one sends its own GameObject name to OnClickBtn, so
		// the switch cases depend on the prefab's button names.
		UIButton[] buttons = cachedGameObject.GetComponentsInChildren<UIButton>(true);
		if(buttons != null)
		{
			for(int i = 0; i < buttons.Length; i++)
			{
				EventDelegate del = new EventDelegate();
				del.Set(this, "OnClickBtn");
				del.parameters[0].value = buttons[i].name;
				buttons[i].onClick.Add(del);
			}
		}
		LeftPageBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_UpDown", "Open"));
		RightPageBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_UpDown", "Open"));
	}

	/// <summary>
	/// Restarts track 0 with the looping idle animation.
	/// </summary>
	private void CompleteDelegate(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		Spine.state.SetAnimation(0, "idle", true);
	}
	
	protected override void UIUpdate()
	{
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Open", false);
		base.UIUpdate();
		HideUI();
		setBackGround();
		// Clears the selection only when no card is selected, so a card chosen before the refresh
		// stays selected.
		if (from_CellCostume == null)
			InitCreatureCostumeInfo();

		// The tutorial check runs only while no scenario is running.
		if (!MonoSingleInstance<ScenarioManager>.Instance.CheckScenario()) {
			SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing);
		}

		MonoSingleInstance<QuestBeginerManager>.Instance.CheckForQuestBeginer();
	}
	
	protected override void onClickExit()
	{
		MakeOriginSetting();

		base.onClickExit();
	}

	/// <summary>
	/// Restores the costume the creature had when opened, because previewing a card can change it.
	/// setCostume must run before UserChar is cleared, and the null assignment goes through the
	/// setter, releasing the lock. BeforeCostume and the selection are cleared so the next
	/// assignment rebuilds fully.
	/// </summary>
	public void MakeOriginSetting()
	{
		UserChar.setCostume(m_CostumeTempOrigin);
		UserChar = null;
		BeforeCostume = null;
		from_CellCostume = null;
	}
	
	/// <summary>
	/// Must be called before showing, since the response path reads the stored creature. A creature
	/// belonging to another user forces the INFO type.
	/// </summary>
	public void setPopup(Creature Creature, ENUM_CREATUREINFO_TYPE PopupType, ListIndex<Creature> _pagelist = null, CreatureCostume _costumefrom_Shop = null)
	{
		if (Creature.TargetUser != MonoSingleInstance<AccountManager>.Instance.Player)
		{
			PopupType = ENUM_CREATUREINFO_TYPE.INFO;
		}

		m_CostumeFromShop = _costumefrom_Shop;

		m_CostumeTempOrigin = Creature.Costume;
		_UserCreature = Creature;
		this.PopupType = PopupType;
		PageCreatureList = _pagelist;
		if(_costumefrom_Shop != null)
		{
			m_eMode = Mode.E_CALL_FROM_SHOP;
		}
		else
		{
			m_eMode = Mode.E_CALL_FROM_CREATUREINFO;
		}
	}

	protected override void updatePopup()
	{
		UpdateCreatureInfo();
	}
	
	private void UpdateCreatureInfo()
	{
		UserChar = _UserCreature;
	}
	
	/// <summary>
	/// Replays the illustration fade from transparent to opaque from its start.
	/// </summary>
	void onClickIllust()
	{
		IllustTween.from = 0;
		IllustTween.to = 1;
		IllustTween.ResetToBeginning();
		IllustTween.Play();
	}

	void onClickCreatureLock()
	{
		if(UserChar.IsLock)
		{
			PopupInstance<Popup_Confirm>.Show().setPopupConfirm(UserChar.mInfo.CharName, Color.white, SingleInstance<StringManager>.Instance.getString("CreatureInfoUnLock"), SingleInstance<StringManager>.Instance.getString("Confirm"), CallbackCreatureLock);
		}
		else
		{
			PopupInstance<Popup_Confirm>.Show().setPopupConfirm(UserChar.mInfo.CharName, Color.white, SingleInstance<StringManager>.Instance.getString("CreatureInfoLock"), SingleInstance<StringManager>.Instance.getString("Confirm"), CallbackCreatureLock);
		}
	}
	
	void CallbackCreatureLock()
	{
		// Sends the inverted state: a locked creature sends "0". No callback is given, so the
		// local IsLock isn't changed here.
		string isLock = !UserChar.IsLock ? "1" : "0";

		Dictionary<string, string> dic = new Dictionary<string, string>();

		dic.Add("creature_no", UserChar.CharTag.ToString());
		dic.Add("is_lock", isLock);
		SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_lock.php", dic, null, Popup_Loading.LoadingType.Basic);
	}
	
	void responseTeamExclude(JSONNode data)
	{
		onClickExit();
	}
	
	
	void onClickPage(UIButton button)
	{
		if(PageCreatureList == null || PageCreatureList.Count <= 0)
		{
			return;
		}

		ClearChildPopup();
		
		// Paging wraps around; for example, with 4 creatures, left from index 0 goes to 3 and
		// right from 3 goes to 0.
		if(button == LeftPageBtn)
		{
			if(PageCreatureList.IIndex > 0)
			{
				PageCreatureList.IIndex--;
			}
			else
			{
				PageCreatureList.IIndex = PageCreatureList.Count - 1;
			}
		}
		else if(button == RightPageBtn)
		{
			if(PageCreatureList.IIndex < PageCreatureList.Count - 1)
			{
				PageCreatureList.IIndex++;
			}
			else
			{
				PageCreatureList.IIndex = 0;
			}
		}

		// Clears the selection and restores the old creature's origin costume before moving on,
		// since MakeOriginSetting acts on the current UserChar. The new creature's costume then
		// becomes the origin.
		Set_SelectedCellCostume(null);
		MakeOriginSetting();

		m_CostumeTempOrigin = PageCreatureList.Current().Costume;
		_UserCreature = PageCreatureList.Current();
		UpdateCreatureInfo();
		UpdateInfo();
	}
	
	public void ActivePageButton(bool data)
	{
		LeftPageBtn.cachedGameObject.SetActive(data);
		RightPageBtn.cachedGameObject.SetActive(data);
	}

	void onClickChildClear()
	{
		ClearChildPopup();
	}
	
	/// <summary>
	/// Shows the page buttons only when a page list with a backing array was given.
	/// </summary>
	private void UpdateInfo()
	{
		if (UserChar == null)
			return;

		if (PageCreatureList != null)
		{
			ActivePageButton(PageCreatureList.arrays != null);
		}
		else
		{
			ActivePageButton(false);
		}
	}

	private void InitCreatureCostumeInfo()
	{
		Set_SelectedCellCostume(null);
	}

	private void OnClickBtn(string _Name)
	{
		switch (_Name)
		{
		case "BtnBaseForm":
			Spine.state.SetAnimation(0, "idle_battle", true);
			break;
		case "BtnAttack":
			// The int overload of Random.Range excludes the upper bound, so this yields 1 or 2 and
			// picks one of the two attack animations.
			int attackIndex = UnityEngine.Random.Range(1, 3);
			if (attackIndex == 1)
				Spine.state.SetAnimation(0, "attack1", true);
			else
				Spine.state.SetAnimation(0, "attack2", true);
			break;
		case "BtnRun":
			Spine.state.SetAnimation(0, "run", true);
			break;
		case "BtnAction":
			Spine.state.SetAnimation(0, "action1", true);
			break;
		case "BtnWin":
			Spine.state.SetAnimation(0, "win", true);
			break;
		case "BtnBuy":
			{
				// Grey means the player doesn't own this creature (set in the UserChar setter), so
				// a message is shown instead of buying.
				if(c_btnBuy.defaultColor == Color.gray)
				{
					PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MSG_NO_CREATURE_FOR_COSTUME"));
					return;
				}

				if (from_CellCostume.GetCostume() == null)
				{
					// 가져 올 의상 정보가 없습니다.
					// 잘못된 요청이라서 리턴한것임.
					break;
				}

				// 구매 가능한 상태인지 확인 IsEnableBuy
				if (from_CellCostume.GetCostume().IsEnableBuy == false)
				{
					// 현재 이 코스튬을 구매할 수 없는 상태입니다
					break;
				}

				// Checks the player's resources for the price type and amount before asking for
				// confirmation. The discount flag is captured here and sent later by
				// RequestBuyCostume.
				if(MonoSingleInstance<AccountManager>.Instance.checkForResource(
					from_CellCostume.GetCostume().BuyPriceType, 
					from_CellCostume.GetCostume().BuyPrice, true) == true)
				{
					// 정말 구매 하시겠습니까?

					Debug.LogError("cliced sell btn");
					IsDiscountBuy = from_CellCostume.m_Data.IsDiscount;
					PopupInstance<Popup_Confirm>.Show().setPopupConfirmPrice(null, Color.white, CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("MSG_CONFIRM_BUY_COSTUME"), 
						from_CellCostume.m_Data.Name).ToString(), SingleInstance<StringManager>.Instance.getString("Buy"), RequestBuyCostume,
						from_CellCostume.GetCostume().BuyPriceType, from_CellCostume.GetCostume().BuyPrice);
				}
			}
			break;
		case "BtnEquip":
			{
				// 현재 장착할 수 있는 의상이 아님.
				if (from_CellCostume.GetCostume() == null || from_CellCostume.GetCostume().getCostumeStatus(UserChar) != CreatureCostume.ENUM_COSTUME_STATUS.ENABLE)
					break;

				// The success message is shown right after the request is sent, without waiting
				// for CallbackAfterEquip.
				RequestChangeCostume();

				string MSG_CONFIRM_COSTUME_EQUIP = SingleInstance<StringManager>.Instance.getString("MSG_CONFIRM_COSTUME_EQUIP");
				// 정상적으로 의상이 장착되었습니다.
				PopupInstance<Popup_Message>.Show().setMessage(CommonNew.StrBuilder.AppendFormat(MSG_CONFIRM_COSTUME_EQUIP, from_CellCostume.m_Data.Name).ToString());

				break;
			}
		case "Btn_Right":
			break;
		case "Btn_Left":
			break;
		case "Cell_CostumeCard":
			{
				OnClickedCellCostume();
			}
			break;
		case "Btn_Experience":
			{
				// Hands this creature to the game manager and starts a demo battle with it.
				SingleInstance<PlayGameManager>.Instance.demoAbility = UserChar;
				SingleInstance<PlayGameManager>.Instance.ReadyPlayGame(BattleStageMode.DEMO_CREATURE);
			}

			break;
		}
	}

	void OnClickedCellCostume()
	{
	}

	void RequestBuyCostume()
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("costume_no", from_CellCostume.GetCostume().CostumeNo.ToString());

		// 할인된 가격인 경우!
		if(IsDiscountBuy == true)
		{
			param.Add("is_discount", "1");
		}
		else
		{
			param.Add("is_discount", "0");
		}
		SingleInstance<NetworkManager>.Instance.requestApi("game_shop/shop_buy_costume.php", param, CallbackAfterBuy, Popup_Loading.LoadingType.Basic);
	}

	void RequestChangeCostume()
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("target_tag", UserChar.CharTag.ToString());
		param.Add("costume_no", from_CellCostume.GetCostume().CostumeNo.ToString());
		SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_costume_change.php", param, CallbackAfterEquip, Popup_Loading.LoadingType.Basic);
	}

	void CallbackAfterBuy(JSONNode data)
	{
		// An error node shows the discount-limit message. Otherwise the success message names the
		// creature's current costume.
		JSONNode cErrornode = data["error"];
		if (cErrornode != null)
		{
			// 의상 할인 횟수 다담.
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MSG_COSTUME_NOT_DISCOUNT"));
		}
		else
		{
			// 정상적으로 구매되었습니다.
			string MSG_BUY_CALLBACK = SingleInstance<StringManager>.Instance.getString("MSG_BUY_CALLBACK");
			PopupInstance<Popup_Message>.Show().setMessage(CommonNew.StrBuilder.AppendFormat(MSG_BUY_CALLBACK, UserChar.Costume.Name).ToString());
		}
	}

	void CallbackAfterEquip(JSONNode data)
	{
		// Makes the equipped costume the new origin, so exit or paging keeps it instead of
		// reverting.
		m_CostumeTempOrigin = UserChar.Costume;
		
	}

	void SetAbilityToLabel(CreatureCostume _costume)
	{
		m_cLabelAbility.text = _costume.GetStringAbility();
		// The buff panel appears only when the costume has ability text.
		c_goCostume_Buff.SetActive(m_cLabelAbility.text.Length != 0);
	}

	/// <summary>
	/// Finds the generated card whose costume number matches and clicks it, then nulls the caller's
	/// reference so the same costume isn't applied again. If nothing matches, the reference is left
	/// as is.
	/// </summary>
	public void ClickCellFromShopCostumeNumber(ref CreatureCostume _costume)
	{
		for(int i = 0; i < m_UScrlCostumeCard.m_GenericList.Count; i++)
		{
			Cell_CostumeCard Card = m_UScrlCostumeCard.m_GenericList[i] as Cell_CostumeCard;
			
			if(Card.m_Data.CostumeNo == _costume.CostumeNo)
			{
				Card.ClickCostume();
				// 찾았으니 데이터는 비워주자.
				_costume = null;
				break;
			}
		}
	}
}
