/*
 * Keeps one shared navigation bar that several UI owners take turns hosting. Owners register
 * through AddParent, which stores their layout settings in a static stack and moves the single bar
 * under the owner's panel; SetParent then rebuilds the layout through setViewList. RemoveParent
 * takes an owner off the stack and hands the bar back to the newest owner that is still alive. All
 * bar buttons go through one click handler that looks up an action per button, and updatePopup
 * refreshes the mascot, profile and resource displays from account data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GlobalNavigation : UpdatePopup
{

	/// <summary>
	/// Lazily created singleton behind NaviObj; it stays null until the first access.
	/// </summary>
	private static GlobalNavigation _NaviObj;
	public static GlobalNavigation NaviObj
	{
		get
		{
			// On first access the prefab is loaded and attached under the first UIRoot, so a
			// UIRoot must exist before anything touches NaviObj.
			if ( _NaviObj == null ) {
				var go = Resources.Load<GameObject>("Prefabs/UI/Common/GlobalNavigation");
				_NaviObj = NGUITools.AddChild(UIRoot.list[0].cachedGameObject , go).GetComponent<GlobalNavigation>();
				_NaviObj.cachedGameObject.layer = 11;
				_NaviObj.UpdateUserResource();
				// The bar is created hidden and is shown only once SetParent places it under an
				// owner.
				_NaviObj.cachedGameObject.SetActive(false);
			}
			return _NaviObj;
		}
	}
	
	public enum ENUM_NAVI_ANCHOR
	{
		CENTER,
		RIGHT,
		LEFT,
	}

	public enum ENUM_NAVI_TYPE
	{
		TEXT,
		PROFILE,
		FRIENDPROFILE,
		GUILD,
		CHAT,
		NONE
	}
	
	/// <summary>
	/// Settings remembered per owner, so the bar can be rebuilt for that owner when it regains the
	/// bar after a later owner is removed.
	/// </summary>
	private class ParentData
	{
		public GlobalNaviUI parent;
		public Item.ENUM_ITEM_BUY_TYPE[] ResourceTypes;
		public ENUM_NAVI_TYPE Type;
		public string TitleName;
		public bool IsEnableBtn;
		public Action ShopCallback;
		public string ShopTitle;
		public bool ShowHomeBtn;
		public bool ShowMenuBtn;
	}

	/// <summary>
	/// Stack of owners with the newest last. The last entry decides the type read by
	/// UpdateUserStatus, updateMascot and onClickMascotButton, and the list is static, so it
	/// outlives any single bar instance.
	/// </summary>
	private static List<ParentData> ParentList = new List<ParentData>();

	/// <summary>
	/// The owner whose settings the bar shows now; the exit and shop actions read it, so SetParent
	/// must have run before they are clicked.
	/// </summary>
	private ParentData NowParentData;

	private Dictionary<UIButton, Action> ButtonActionDic;

	private List<UserResource> UserResourceList;	

	public UILabel TitleLabel;

	public UISprite BgSprite;
	public UISprite RightBgSprite;
	
	public UISprite TitleBg;
	public UISprite ProfileBg;

	public UISprite UserExpSprite;
	
	public UILabel UserNickLabel;
	public UILabel UserLevelLabel;

	public UIButton FriendBtn;
	public UIButton MailBtn;
	public UIButton SettingBtn;

	public UIButton ExitBtn;
	public UIButton ShopBtn;
	public UIButton ChatBtn;

	public UILabel ShopNameLabel;

	public GameObject BattlePointObj;
	public UILabel  BattlePointLabel;
	public UILabel  PveTeamLabel;

	public UIWidget PowerUIContainer;

	public UILabel TeamTitleLabel;
	public UISprite TeamTitleWingSprite;

	public UIButton UserLevelRewardBtn;

	protected override void onInit() {

		base.onInit ();
		
		ButtonActionDic = new Dictionary<UIButton, Action>();
		UserResourceList = new List<UserResource>();
		// Inactive children are included, so counters that setViewList has hidden are still
		// collected.
		UserResource[] urs = GetComponentsInChildren<UserResource>(true);
		for (int i = 0; i < urs.Length; i++) {
			UserResourceList.Add(urs[i]);
		}
		
		// The background spans the full screen width, and setViewList starts its layout from the
		// left edge of this width.
		BgSprite.width = Mathf.CeilToInt(SingleInstance<PopupManager>.Instance.ScreenSize.x);

		ButtonActionDic.Add(FriendBtn, ()=>{PopupInstance<Popup_Friend>.Show();});
		ButtonActionDic.Add(MailBtn, ()=> { PopupInstance<Popup_Mail>.Show(); });
		ButtonActionDic.Add(SettingBtn, ()=> { PopupInstance<Popup_Setting>.Show(); });
		ButtonActionDic.Add(ExitBtn, ()=> 
		{
			// Exit closes the current owner through that owner's own Remove.
			NowParentData.parent.Remove();
		});
		ButtonActionDic.Add(ShopBtn, ()=> { 
			if(NowParentData.ShopCallback != null) { 
				NowParentData.ShopCallback(); 
			} 
		});

		ButtonActionDic.Add(ChatBtn, ()=>{
			Popup_Chat popup = PopupInstance<Popup_Chat>.ActivePopup();
			// In the guild lobby the chat popup opens on its guild tab.
			if ( Scene.FocusSceneName == "GuildLobbyScene" ) {
				popup.FirstSelectTab = popup.GuildTab;
			}
			SocketIO.ChatManager.Show();
		});
		
		// 홈버튼
		ButtonActionDic.Add(HomeBtn, ()=> { 
			// Already in the lobby, so only the popups are closed and the scene is not reloaded.
			if(Scene.FocusSceneName.CompareTo("LobbyScene")==0){
				// scene은 그대로이고 popup만 비운다
				SingleInstance<PopupManager>.Instance.ExitAllPopup(true);
				return;
			}

			// Battle managers are torn down before leaving the battle scene; then all scenes are
			// cleared and the lobby is loaded.
			if (Scene.FocusSceneName == Scene.BattleSceneName) {
				SingleInstance<PlayGameManager>.Instance.DestroyBattleManagers();
			}

			Scene.ClearAllScene();
			Scene.ShowScene("LobbyScene" , false , false , -1);
			
		});
		
		// 메뉴버튼
		ButtonActionDic.Add(MenuBtn, ()=> { 
			// The type of the topmost popup is read before the menu is shown and is passed to the
			// menu only when there was one.
			Type topPopup = null;
			if ( SingleInstance<PopupManager>.Instance.TopPopup != null ) {
				topPopup = SingleInstance<PopupManager>.Instance.TopPopup.Popup.GetType();
			}

			Popup_MainMenus popup = PopupInstance<Popup_MainMenus>.Show();
			if ( topPopup != null ) {
				popup.setTopPopupType(topPopup);
			}
		});
		
		// Each button gets a delegate to onClickBtn that carries the button itself as its
		// parameter, so one method serves every button through ButtonActionDic. This loop has to
		// run after all the Adds above, or later buttons would get no click handler.
		foreach(var ba in ButtonActionDic)
		{
			EventDelegate del = new EventDelegate();
			del.Set(this, "onClickBtn");
			del.parameters[0].value = ba.Key;
			ba.Key.onClick.Add(del);
		}
		
		// A creature cell inside the profile block shows the mascot; it is shifted 60 units right
		// and scaled to 75%.
		GameObject go = Resources.Load<GameObject>("Prefabs/UI/Popup/Popup_CreatureUpgrade/Cell_CreatureUpgradeMaterial");
		mascotCell = NGUITools.AddChild(ProfileBg.cachedGameObject, go).GetComponent<Cell_CreatureUpgradeMaterial>();
		mascotCell.cachedTransform.localPosition = new Vector3(60, 0, 0);
		mascotCell.cachedTransform.localScale = new Vector3(0.75f, 0.75f, 1);
	

		// 마스코트 버튼
		EventDelegate.Add(mascotCell.button.onClick, new EventDelegate(this, "onClickMascotButton"));

		EventDelegate.Add(UserLevelRewardBtn.onClick, new EventDelegate(this, "onClickLevelReward"));

		// The right-side background is pinned to the right screen edge, half the screen width from
		// the centre.
		RightBgSprite.cachedTransform.localPosition = new Vector3(SingleInstance<PopupManager>.Instance.ScreenSize.x / 2, RightBgSprite.cachedTransform.localPosition.y, RightBgSprite.cachedTransform.localPosition.z);
	}

	protected override void onStart()
	{
		base.onStart();

		// This runs after onInit has created mascotCell.
		updateMascot();
	}
	
	/// <summary>
	/// The shop action and title are stored on the current owner, so they come back when this owner
	/// regains the bar. The right area is widened to 330 to fit the shop button.
	/// </summary>
	public void setShopCallback(Action callback, string ShopNameTitle)
	{
		NowParentData.ShopCallback = callback;
		NowParentData.ShopTitle = ShopNameTitle;
		RightBgSprite.width = 330;
		ShopBtn.cachedGameObject.SetActive(true);
		ShopNameLabel.text = ShopNameTitle;

	}

	/// <summary>
	/// The title is also stored on the owner, because RemoveParent restores it for TEXT owners when
	/// it hands the bar back.
	/// </summary>
	public void setTitleText(string Text)
	{
		TitleLabel.text = Text;
		NowParentData.TitleName = Text;
	}

	/// <summary>
	/// Called by name from the NGUI delegates set up in onInit; buttons that have no entry are
	/// ignored.
	/// </summary>
	private void onClickBtn(UIButton button)
	{
		if(ButtonActionDic.ContainsKey(button))
		{
			ButtonActionDic[button]();
		}
	}

	private Cell_CreatureUpgradeMaterial mascotCell;

	[SerializeField]
	private UIButton HomeBtn;
	[SerializeField]
	private UIButton MenuBtn;
	[SerializeField]
	private UIGrid RightBgGrid;

	/// <summary>
	/// Lays the bar out for one owner. TotalWidth is a running x position that starts at the left
	/// edge of the background: each visible element is placed at it, and it then moves on by that
	/// element's width plus a gap. For example, with a 1280-wide background it starts at -640; a
	/// home button adds a 14 gap plus the button's width, a TEXT title adds another 14 plus the
	/// title width, and resource counters follow with 10-unit gaps.
	/// </summary>
	private void setViewList(ParentData data)
	{
		// The shop button starts hidden, and only a TEXT owner with a shop callback shows it
		// again.
		ShopBtn.cachedGameObject.SetActive(false);
		
		float TotalWidth = - BgSprite.width / 2;
		// Default chat button position; the CHAT type moves it to -121.
		var ChatBtnTrans = new Vector3(-285, 2, 0);
		
		HomeBtn.cachedGameObject.SetActive(data.ShowHomeBtn);
		MenuBtn.cachedGameObject.SetActive(data.ShowMenuBtn);

		if(data.ShowHomeBtn)
		{
			TotalWidth += 14;
			HomeBtn.cachedTransform.localPosition = new Vector3(TotalWidth, 0f, 0f);
			TotalWidth += HomeBtn.BtnSprite.width;
		}
		
		switch(data.Type)
		{
		case ENUM_NAVI_TYPE.TEXT :
			TotalWidth += 14;
			TitleBg.cachedGameObject.SetActive(true);
			ProfileBg.cachedGameObject.SetActive(false);
			TitleBg.cachedTransform.localPosition = new Vector3(TotalWidth, TitleBg.cachedTransform.localPosition.y, TitleBg.cachedTransform.localPosition.z);
			// Right area widths are 84 for exit-only layouts and 251 for profile layouts with
			// friend, mail and setting buttons; 83 more is added later when the menu button shows.
			RightBgSprite.width = 84;
			TotalWidth += TitleBg.width;
			FriendBtn.cachedGameObject.SetActive(false);
			MailBtn.cachedGameObject.SetActive(false);
			SettingBtn.cachedGameObject.SetActive(false);
			ExitBtn.cachedGameObject.SetActive(true);
			ChatBtn.cachedGameObject.SetActive(false);
			if(data.ShopCallback!=null){
				setShopCallback(data.ShopCallback, data.ShopTitle);
			}
			
			break;
			
		// The profile block is placed at the current offset with no leading gap, and 14 is added
		// afterwards. The block's own width is never added, so counters start 14 past the block's
		// position.
		case ENUM_NAVI_TYPE.FRIENDPROFILE :
			TitleBg.cachedGameObject.SetActive(false);
			ProfileBg.cachedGameObject.SetActive(true);
			ProfileBg.cachedTransform.localPosition = new Vector3(TotalWidth, ProfileBg.cachedTransform.localPosition.y, ProfileBg.cachedTransform.localPosition.z);
			RightBgSprite.width = 84;
			TotalWidth += 14;
			FriendBtn.cachedGameObject.SetActive(false);
			MailBtn.cachedGameObject.SetActive(false);
			SettingBtn.cachedGameObject.SetActive(false);
			ChatBtn.cachedGameObject.SetActive(false);
			UserLevelRewardBtn.cachedGameObject.SetActive(false);
			ExitBtn.cachedGameObject.SetActive(true);
			// The friend profile shows the visited player's data and hides the level reward
			// button.
			UpdateUserStatus();
			break;
			
		case ENUM_NAVI_TYPE.PROFILE :
			TitleBg.cachedGameObject.SetActive(false);
			ProfileBg.cachedGameObject.SetActive(true);
			ProfileBg.cachedTransform.localPosition = new Vector3(TotalWidth, ProfileBg.cachedTransform.localPosition.y, ProfileBg.cachedTransform.localPosition.z);
			RightBgSprite.width = 251;
			TotalWidth += 14;
			FriendBtn.cachedGameObject.SetActive(true);
			MailBtn.cachedGameObject.SetActive(true);
			SettingBtn.cachedGameObject.SetActive(true);
			ExitBtn.cachedGameObject.SetActive(false);
			UserLevelRewardBtn.cachedGameObject.SetActive(true);
			ChatBtn.cachedGameObject.SetActive(true);
			UpdateUserStatus();
			break;

		case ENUM_NAVI_TYPE.GUILD :
			TitleBg.cachedGameObject.SetActive(false);
			ProfileBg.cachedGameObject.SetActive(true);
			ProfileBg.cachedTransform.localPosition = new Vector3(TotalWidth, ProfileBg.cachedTransform.localPosition.y, ProfileBg.cachedTransform.localPosition.z);
			RightBgSprite.width = 251;
			TotalWidth += 14;
			FriendBtn.cachedGameObject.SetActive(true);
			MailBtn.cachedGameObject.SetActive(true);
			SettingBtn.cachedGameObject.SetActive(true);
			ExitBtn.cachedGameObject.SetActive(false);
			ChatBtn.cachedGameObject.SetActive(true);
			UserLevelRewardBtn.cachedGameObject.SetActive(true);
			UpdateUserStatus();
			break;

		case ENUM_NAVI_TYPE.CHAT :
			TotalWidth += 14;
			TitleBg.cachedGameObject.SetActive(true);
			ProfileBg.cachedGameObject.SetActive(false);
			TitleBg.cachedTransform.localPosition = new Vector3(TotalWidth, TitleBg.cachedTransform.localPosition.y, TitleBg.cachedTransform.localPosition.z);
			RightBgSprite.width = 84;
			TotalWidth += TitleBg.width;
			FriendBtn.cachedGameObject.SetActive(false);
			MailBtn.cachedGameObject.SetActive(false);
			SettingBtn.cachedGameObject.SetActive(false);
			ExitBtn.cachedGameObject.SetActive(true);
			ChatBtn.cachedGameObject.SetActive(true);
			ChatBtnTrans = new Vector3(-121, 2, 0);
			break;

		case ENUM_NAVI_TYPE.NONE :
			TotalWidth += 14;
			TitleBg.cachedGameObject.SetActive(true);
			ProfileBg.cachedGameObject.SetActive(false);
			TitleBg.cachedTransform.localPosition = new Vector3(TotalWidth, TitleBg.cachedTransform.localPosition.y, TitleBg.cachedTransform.localPosition.z);
			RightBgSprite.width = 84;
			TotalWidth += TitleBg.width;
			FriendBtn.cachedGameObject.SetActive(false);
			MailBtn.cachedGameObject.SetActive(false);
			SettingBtn.cachedGameObject.SetActive(false);
			ExitBtn.cachedGameObject.SetActive(true);
			ChatBtn.cachedGameObject.SetActive(false);
			break;

		}

		ChatBtn.cachedGameObject.SetActive(false);
		ChatBtn.cachedTransform.localPosition = ChatBtnTrans;
		// The NONE type hides the right area entirely.
		RightBgSprite.cachedGameObject.SetActive(!(data.Type == ENUM_NAVI_TYPE.NONE));
		if(data.ShowMenuBtn)
		{
			RightBgSprite.width += 83;
		}

		// The grid is repositioned after its buttons are toggled and its width is set.
		RightBgGrid.Reposition();

		// All counters are hidden first; then only the requested ones are shown, in the order
		// given, each placed after the previous one's width plus 10. A requested type with no
		// matching counter is skipped, and a repeated type finds the same counter and moves it
		// again.
		for (int i = 0; i < UserResourceList.Count; i++) {
			UserResourceList[i].cachedGameObject.SetActive(false);
		}
		
		for (int i = 0; i < data.ResourceTypes.Length; i++) 
		{
			UserResource ur = UserResourceList.Find(target => target.ResourceType == data.ResourceTypes[i]);
			
			if (ur != null) 
			{
				ur.cachedGameObject.SetActive(true);
				ur.cachedTransform.localPosition = new Vector3(TotalWidth, 0.0f, 0.0f);
				TotalWidth += ur.ResourceSize.x + 10f;
				// IsEnableBtn decides whether the counters take clicks.
				ur.EnableCollider(data.IsEnableBtn);
			}
		}	
	}
	
	/// <summary>
	/// True when the given owner is the newest entry in the stack.
	/// </summary>
	public bool IsCompareParent(GlobalNaviUI parent)
	{
		return ParentList[ParentList.Count-1].parent == parent;
	}

	/// <summary>
	/// Replaces a registered owner's resource list and reapplies the layout, which makes that owner
	/// current; an unknown owner is ignored.
	/// </summary>
	public static void UpdateParent(GlobalNaviUI parent, params Item.ENUM_ITEM_BUY_TYPE[] ResourceTypes)
	{
		ParentData data = ParentList.Find(target => target.parent == parent);
		if (data != null) {
			data.ResourceTypes = ResourceTypes;
			NaviObj.SetParent(data);
			// Places the bar against the top of the design screen. For example, a height of 720
			// with a 100-high background gives y = 310; the position is written only when it has
			// changed.
			float posY = (SingleInstance<PopupManager>.Instance.DefineScreenHeight - NaviObj.BgSprite.height) / 2;
			
			if (NaviObj.cachedTransform.localPosition.y != posY) {
				NaviObj.cachedTransform.localPosition = new Vector3 (0, posY, 0);
			}	
		}
	}
	
	/// <summary>
	/// Registers a new owner, or reuses the stored settings of one already registered and ignores
	/// the passed values, then makes it current. While the scenario tutorial is on, the menu button
	/// is forced off.
	/// </summary>
	public static GlobalNavigation AddParent(GlobalNaviUI parent, ENUM_NAVI_TYPE Type, bool IsEnableBtn, bool ShowHomeBtn, bool ShowMenuBtn, params Item.ENUM_ITEM_BUY_TYPE[] ResourceTypes)
	{
		ParentData data = ParentList.Find(target => target.parent == parent);
		if(data == null)
		{
			bool isTutorialOn = SingleInstance<GameManager>.Instance.IsScenarioTutorialOn;
			data = new ParentData();
			data.parent = parent;
			data.Type = Type;
			data.ResourceTypes = ResourceTypes;
			data.IsEnableBtn = IsEnableBtn;
			data.ShowHomeBtn = ShowHomeBtn;
			data.ShowMenuBtn = !isTutorialOn ? ShowMenuBtn : false;     
		}

		NaviObj.SetParent(data);
		float posY = (SingleInstance<PopupManager>.Instance.DefineScreenHeight - NaviObj.BgSprite.height) / 2;
		
		if(NaviObj.cachedTransform.localPosition.y != posY)
		{
			NaviObj.cachedTransform.localPosition = new Vector3(0, posY, 0);
		}		

		return NaviObj;
	}

	/// <summary>
	/// The bar is hidden while it is re-parented and laid out, then shown again, and
	/// MarkParentAsChanged lets NGUI widgets pick up the new panel. An owner is added to the stack
	/// only once, so an owner reused by AddParent keeps its original position in the stack.
	/// </summary>
	private GlobalNavigation SetParent(ParentData data)
	{
		cachedGameObject.SetActive(false);
		
		cachedTransform.parent = data.parent.NaviPanel.cachedTransform;
		NowParentData = data;
		if(!ParentList.Contains(data))
		{
			ParentList.Add(data);
		}
		setViewList(data);
		cachedGameObject.SetActive(true);

		NGUITools.MarkParentAsChanged(cachedGameObject);

		return this;
	}
	
	/// <summary>
	/// Same as RemoveParent.
	/// </summary>
	public static bool Remove(GlobalNaviUI parent)
	{
		return RemoveParent(parent);
	}

	public static bool RemoveParent(GlobalNaviUI parent)
	{
		// When the player is not logged in, nothing is removed and false is returned.
		if(Scene.IsLogin == false)
		{
			return false;
		}

		// An unknown owner makes Find return null, Remove(null) then fails, and false is returned.
		ParentData data = ParentList.Find(target => target.parent == parent);
		bool removed = ParentList.Remove(data);
		if(removed)
		{
			if(ParentList.Count > 0)
			{
				GlobalNavigation naviObj = GlobalNavigation.NaviObj;
				if (naviObj != null)
				{
					// Walks from the newest remaining owner downward, dropping destroyed owners,
					// until a live owner takes the bar; if no owner is alive, the list ends up
					// empty.
					for (int i = ParentList.Count - 1; i >= 0; i--)
					{
						ParentData d = ParentList[i];
						if(!d.parent.IsDestroyed)
						{
							naviObj.SetParent(d);
							if(d.Type == ENUM_NAVI_TYPE.TEXT)
							{
								// TEXT owners get their saved title back, because setViewList does
								// not write the title label.
								naviObj.TitleLabel.text = d.TitleName;
							}
							break ;
						}
						ParentList.Remove(d);
					}
				}
			}
			return true; 
		}
		return false;
	}

	/// <summary>
	/// Periodic refresh of the mascot, the profile status and every resource counter.
	/// </summary>
	protected override void updatePopup()
	{
		base.updatePopup();
		updateMascot();
		UpdateUserStatus();
		UpdateUserResource();
	}

	/// <summary>
	/// Returns null when no counter matches the type.
	/// </summary>
	public UserResource getResourceUI(Item.ENUM_ITEM_BUY_TYPE Type)
	{
		return UserResourceList.Find(target => target.ResourceType == Type);
	}
	
	/// <summary>
	/// Fills the profile block for the newest owner's type; any other type, or an empty stack,
	/// changes nothing. Battle points are the sum of Power over the selected PVE team. The team
	/// number shown is the enum index plus one, so index 0 shows 1, and the "#,#" format prints an
	/// empty string for 0.
	/// </summary>
	public void UpdateUserStatus()
	{
		if(ParentList.Count > 0)
		{
			TeamTitleLabel.alpha = 1;
			TeamTitleWingSprite.alpha = 1;

			int BattlePoint = 0;
			
			switch(ParentList[ParentList.Count-1].Type)
			{
			case ENUM_NAVI_TYPE.PROFILE:
				setUserLevel(AccountManager.Instance.Player.Level.Value, (float)AccountManager.Instance.Player.Exp.Value / AccountManager.Instance.Player.NeedExp);
				UserNickLabel.text = AccountManager.Instance.Player.NickName;
				PveTeamLabel.text = ( ( (int)AccountManager.Instance.Player.SelectPveTeamType ) + 1 ).ToString();

				{
					List<Creature> mercenaryList = AccountManager.Instance.Player.Bag.SelectCreatureList(AccountManager.Instance.Player.SelectPveTeamType );
					for(int i = 0; i < mercenaryList.Count; i++  )
					{
						BattlePoint += mercenaryList[i].Power;
					}
					BattlePointLabel.text = BattlePoint.ToString("#,#");

					updateMascot();
				}
				break;
				
			// The visited player's experience is not known here, so the bar fill is set to 0.
			case ENUM_NAVI_TYPE.FRIENDPROFILE:
				setUserLevel(AccountManager.Instance.VisitPlayer.Level.Value, 0);
				UserNickLabel.text = AccountManager.Instance.VisitPlayer.NickName;
				PveTeamLabel.text = ( ( (int)AccountManager.Instance.VisitPlayer.SelectPveTeamType ) + 1 ).ToString();
				
				{
					List<Creature> mercenaryList = AccountManager.Instance.VisitPlayer.Bag.SelectCreatureList(AccountManager.Instance.VisitPlayer.SelectPveTeamType );
					for(int i = 0; i < mercenaryList.Count; i++  )
					{
						BattlePoint += mercenaryList[i].Power;
					}
					BattlePointLabel.text = BattlePoint.ToString("#,#");
					
					updateMascot();
				}
				break;
			// The guild layout hides the team and battle point data.
			case ENUM_NAVI_TYPE.GUILD:
				setUserLevel(AccountManager.Instance.Player.Level.Value, (float)AccountManager.Instance.Player.Exp.Value / AccountManager.Instance.Player.NeedExp);
				UserNickLabel.text = AccountManager.Instance.Player.NickName;
				PveTeamLabel.text = string.Empty;
				BattlePointLabel.text = string.Empty;
				TeamTitleLabel.alpha = 0;
				TeamTitleWingSprite.alpha = 0;
				break;
			}
		}
	}
	
	private void UpdateUserResource()
	{
		for(int i = 0; i < UserResourceList.Count; i++)
		{
			UserResourceList[i].UpdateResource();
		}
	}
	
	private void setUserLevel(int Level, float ExpRate)
	{
		UserLevelLabel.text = CommonNew.StrBuilder.AppendFormat("Lv {0}", Level).ToString();
		UserLevelLabel.gradientBottom = new Color(0.9019608f, 0.9019608f, 0.9019608f);
		// The reward button is placed 10 units right of the end of the level label, so it follows
		// the text width.
		UserLevelRewardBtn.cachedTransform.localPosition = new Vector3(UserLevelLabel.cachedTransform.localPosition.x + UserLevelLabel.width + 10 , UserLevelRewardBtn.cachedTransform.localPosition.y , UserLevelRewardBtn.cachedTransform.localPosition.z);

		// ExpRate is Exp divided by NeedExp; for example, 30 of 120 gives a fill of 0.25.
		UserExpSprite.fillAmount = ExpRate;
	}

	private void onClickMascotButton()
	{
		// Only the player's own profile opens the mascot editor, and only when the editor is not
		// already open.
		if ( ParentList[ParentList.Count - 1].Type != ENUM_NAVI_TYPE.PROFILE ) {
			return ;
		}
		// 마스코트 변신 팝업 띄워준다
		if(!PopupInstance<Popup_EditMascot>.IsActive)
		{
			PopupInstance<Popup_EditMascot>.Show();
		}
	}

	/// <summary>
	/// Tweens the power UI alpha over the given time after the delay, from 1 to 0 when fading out
	/// and from 0 to 1 otherwise, passing each value to onUpdatePowerUI.
	/// </summary>
	public void fadePowerUI(float time, float delay = 0, bool isFadeOut = true) 
	{
		Hashtable args = new Hashtable ();
		args.Add ("time", time);
		args.Add ("delay", delay);
		args.Add ("onupdatetarget", cachedGameObject);
		args.Add ("onupdate", "onUpdatePowerUI");
		args.Add ("from", isFadeOut ? 1 : 0);
		args.Add ("to", isFadeOut ? 0 : 1);
		iTween.ValueTo (cachedGameObject, args);
	}

	void onUpdatePowerUI(float value) 
	{
		PowerUIContainer.alpha = value;
	}


	/// <summary>
	/// Shows the player's mascot for PROFILE, or for FRIENDPROFILE the first creature in the
	/// visited player's mascot team, or no creature if that team is empty. Other types leave the
	/// cell as it was.
	/// </summary>
	private void updateMascot()
	{
		if ( ParentList.Count == 0 ) {
			return ;
		}

		switch(ParentList[ParentList.Count-1].Type)
		{
		case ENUM_NAVI_TYPE.PROFILE:
			mascotCell.UserCreature = AccountManager.Instance.Player.Bag.MascotCreature;
			break;
			
		case ENUM_NAVI_TYPE.FRIENDPROFILE:
			List<Creature> crList = AccountManager.Instance.VisitPlayer.Bag.SelectCreatureList(ENUM_TEAM_TYPE.MASCOT);
			if(crList.Count > 0) {
				mascotCell.UserCreature = crList[0];
			}
			else {
				mascotCell.UserCreature = null;
			}
			break;
		}

	}

	private void onClickLevelReward ()
	{
		PopupInstance<Popup_UserLevelUpReward>.Show();
	}
}
