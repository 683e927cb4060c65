/*
 * Shows a two-column guild-versus-guild battle popup with the player's guild on the left, the
 * opposing guild on the right, a countdown in live mode and an animated result panel in result
 * mode. ShowProcess fetches data before the popup appears. UIUpdate then fills the headers and
 * lists and starts countRemainTime. requestData calls a status endpoint in BASIC mode and an end
 * endpoint in RESULT mode, rebuilds guildData1/2 and the per-user battle lists, and then runs a
 * callback; calls less than three seconds apart are deferred. countRemainTime ticks each second,
 * polls every sixth tick while no request is pending, and when time runs out either refetches or
 * closes with a message. List rows come from GuildManager's cached user lists, index 0 for the
 * player's side and 1 for the opponent, and are matched by user number to the battle records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using SimpleJSON;
using UnityEngine;

public class Popup_GuildGreatBattle : PopupInstance<Popup_GuildGreatBattle> {
	public static int MaxTeamCount = 5;
    /// <summary>
    /// BASIC shows live lists and the countdown, while RESULT asks the end endpoint and plays the
    /// result panel; onNotUse puts the value back to BASIC.
    /// </summary>
    public enum ENUM_GUILDGREATBATTLE_POPUPTYPE {
		BASIC,
        RESULT
    }
    
	/// <summary>
	/// Filled from battle_result, where -1 gives LOSE, 0 gives DRAW and 1 gives WIN.
	/// </summary>
	private enum ENUM_GUILDGREATBATTLE_RESULT {
        WIN,
        LOSE,
        DRAW
	}
    
	/// <summary>
	/// Filled from battle_status, where 0 gives FINISH, 1 gives READY and 2 gives NOTREADY.
	/// </summary>
	private enum ENUM_GUILDGREATBATTLE_STATUS {
		NOTREADY,
		READY,
		FINISH
	}
    
	/// <summary>
	/// Any other server value leaves the previous result in place, because the default case does
	/// nothing.
	/// </summary>
	private ENUM_GUILDGREATBATTLE_RESULT battleResult;

	[SerializeField]
	private GuildEmblem guildEmblem1;
	[SerializeField]
	private GuildEmblem guildEmblem2;
	[SerializeField]
	private UISprite guildGradeSprite1;
	[SerializeField]
	private UISprite guildGradeSprite2;
	[SerializeField]
	private UILabel guildNameLabel1;
	[SerializeField]
	private UILabel guildNameLabel2;
	[SerializeField]
	private GameObject recordsParent1;
	[SerializeField]
	private GameObject recordsParent2;
	[SerializeField]
	private UILabel badgeCountLabel1;
	[SerializeField]
	private UILabel badgeCountLabel2;
	[SerializeField]
	private UIWidget centerContainer;
	[SerializeField]
	private UILabel timeTitleLabel;
	[SerializeField]
	private UILabel hourLabel;
	[SerializeField]
	private UILabel minLabel;
	[SerializeField]
	private UILabel secLabel;
	[SerializeField]
	private UltimateScroll ulScrollView1;
	[SerializeField]
	private UltimateScroll ulScrollView2;
	[SerializeField]
	private UILabel remainAttackCountLabel;
	[SerializeField]
	private UIButton weakButton;
	[SerializeField]
	private UILabel weakTipLabel;

	[SerializeField]
	private UISprite resultTextSprite;
	[SerializeField]
	private UISprite resultGuildGradeSprite;
	[SerializeField]
	private UILabel resultGuildGradeLabel;
	[SerializeField]
	private UILabel resultGuildGradeTitleLabel;
	[SerializeField]
	private UILabel resultPointLabel;
	[SerializeField]
	private UILabel resultRestPointLabel;
	[SerializeField]
	private UISprite resultGauge;
	[SerializeField]
	private UILabel resultMoneyLabel;
	[SerializeField]
	private UISprite resultMyRewardTitleSprite;
	[SerializeField]
	private UIGrid rewardItemGrid;
	[SerializeField]
	private UIButton resultWeakButton;
	[SerializeField]
	private UILabel resultWeakMsgLabel;

	private ENUM_GUILDGREATBATTLE_POPUPTYPE popupType;
	private UIWidget leftContainer;
	private UIWidget rightContainer;
	private UIWidget resultContainer;
	/// <summary>
	/// Filled in GetComponentsInChildren order. updateData reads indexes 0 to 3, so each records
	/// parent needs at least four labels: 0 gets wins, 2 gets losses, and 1 and 3 only have their
	/// positions laid out.
	/// </summary>
	private List<UILabel> recordLabelList1;
	private List<UILabel> recordLabelList2;
	/// <summary>
	/// Pooled cells created once by setUltimateScroll; fill callbacks address them by pool slot,
	/// not by data row.
	/// </summary>
	private List<Cell_GuildGreatBattleBasic> cellsListLeft;
	private List<Cell_GuildGreatBattleBasic> cellsListRight;
	private List<User> guildMemberList1;
	private List<User> guildMemberList2;
	private GuildGreatBattle guildData1;
	private GuildGreatBattle guildData2;
	/// <summary>
	/// Realtime clock value at which the countdown reaches zero; each tick recomputes remainSeconds
	/// from it instead of subtracting one, so waits that run late do not build up error.
	/// </summary>
	private float endCountTime;
	private int remainSeconds;
	private List<UserGreatBattle> userGreatBattleList1;
	private List<UserGreatBattle> userGreatBattleList2;
	private ENUM_GUILDGREATBATTLE_STATUS battleStatus;
	/// <summary>
	/// Holds the amount of the GUILD_COIN reward entry, which is shown as a label rather than as an
	/// item cell.
	/// </summary>
	private int rewardCoinCount;
	private List<CommonObj> rewardItemList;
	private List<Cell_ItemDefaultInfo> rewardCellItemList;
	/// <summary>
	/// Read from the player's guild section of each response; a value above zero shows the matching
	/// button and its count.
	/// </summary>
	private int weakPoint;

	/// <summary>
	/// False from the start of requestData until its response arrives, including the three-second
	/// wait of a deferred call; countRemainTime only polls while it is true.
	/// </summary>
	private bool requestEmpty = true;
	/// <summary>
	/// -1 marks that no request has been made yet, so the first call goes out at once; onNotUse
	/// sets it back.
	/// </summary>
	private float lastRequestTime = -1f;
    
	/// <summary>
	/// Sets the popup configuration once for the type: touches are blocked, a background is shown,
	/// tapping the background does not close the popup, and the prefab is loaded from the given
	/// path.
	/// </summary>
	static Popup_GuildGreatBattle() {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildGreatBattle/Popup_GuildGreatBattle";
    }
    
	/// <summary>
	/// Always true, so setResult places the result panel at x = 335 and onUpdateValueTo slides the
	/// right (opponent) column out of the way.
	/// </summary>
	private bool userSideLeft {
		get {
			return true;
		}
	}
    
	/// <summary>
	/// Creates empty data holders, finds the three containers, collects the record labels and wires
	/// both buttons. It must run before requestData or updateData, which write into these objects.
	/// </summary>
	protected override void onInit () {
        base.onInit();

		guildData1 = new GuildGreatBattle();
		guildData2 = new GuildGreatBattle();
		userGreatBattleList1 = new List<UserGreatBattle>();
		userGreatBattleList2 = new List<UserGreatBattle>();

		guildMemberList1 = new List<User>();
		guildMemberList2 = new List<User>();
        
		// The containers are the parent widgets of the scroll views and of the result sprite;
		// UIUpdate and onUpdateValueTo move these parents.
		leftContainer = ulScrollView1.cachedTransform.parent.GetComponent<UIWidget>();
		rightContainer = ulScrollView2.cachedTransform.parent.GetComponent<UIWidget>();
		resultContainer = resultTextSprite.cachedTransform.parent.GetComponent<UIWidget>();

		recordLabelList1 = new List<UILabel>();
		recordLabelList2 = new List<UILabel>();
		UILabel[] temp = recordsParent1.GetComponentsInChildren<UILabel>();
		for (int i = 0; i < temp.Length; i++) {
			recordLabelList1.Add(temp[i]);
		}
		temp = recordsParent2.GetComponentsInChildren<UILabel>();
		for (int i = 0; i < temp.Length; i++) {
			recordLabelList2.Add(temp[i]);
		}

		// NGUI's EventDelegate finds the handler by method name, so renaming onClickWeakMark would
		// silently unhook both buttons.
		EventDelegate ed = new EventDelegate();
		ed.Set(this, "onClickWeakMark");
		weakButton.onClick.Add(ed);

		ed = new EventDelegate();
		ed.Set(this, "onClickWeakMark");
		resultWeakButton.onClick.Add(ed);
    }

	/// <summary>
	/// Does nothing once the battle is FINISH. In BASIC mode it refetches and redraws the lists
	/// without resetting scroll, then starts the countdown by string name, so
	/// StopCoroutine("countRemainTime") can reach it.
	/// </summary>
	public override void SceneUpdate() {
		base.SceneUpdate();

		if (battleStatus == ENUM_GUILDGREATBATTLE_STATUS.FINISH) {
			return;
		}
				
		if (popupType == ENUM_GUILDGREATBATTLE_POPUPTYPE.BASIC) {
			requestData(delegate {
				updateData();
				setItems_Left(false);
				setItems_Right(false);
				
				StartCoroutine("countRemainTime");
			});
		}
	}
    
	/// <summary>
	/// The navigation bar offers chat in BASIC mode and text in RESULT mode. After that both modes
	/// fill the popup with scroll reset.
	/// </summary>
	protected override void UIUpdate() {
		base.UIUpdate();

		switch (popupType) {
		case ENUM_GUILDGREATBATTLE_POPUPTYPE.BASIC:
			popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Guild"), GlobalNavigation.ENUM_NAVI_TYPE.CHAT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH,
				Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN);
			break;
		case ENUM_GUILDGREATBATTLE_POPUPTYPE.RESULT:
			popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Guild"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH,
				Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN);
			break;
		}

		updateData();
		setItems_Left();
		setItems_Right();

		// The result panel stays hidden until setResult fades it in.
		resultContainer.cachedGameObject.SetActive(false);

		// Both columns go back to y = -95, the resting point that onUpdateValueTo starts from at
		// value 0.
		Vector3 pos = leftContainer.cachedTransform.localPosition;
		pos.y = -95f;
		leftContainer.cachedTransform.localPosition = pos;

		pos = rightContainer.cachedTransform.localPosition;
		pos.y = -95f;
		rightContainer.cachedTransform.localPosition = pos;

		// The countdown only runs for a live battle in BASIC mode.
		if (battleStatus != ENUM_GUILDGREATBATTLE_STATUS.FINISH && popupType == ENUM_GUILDGREATBATTLE_POPUPTYPE.BASIC) {
			StartCoroutine("countRemainTime");
		}

		HideUI();
	}
    
	/// <summary>
	/// Restores defaults so the next opening is BASIC unless setType is called again, and so the
	/// first request is not throttled.
	/// </summary>
	protected override void onNotUse () {
		base.onNotUse();
		
		popupType = ENUM_GUILDGREATBATTLE_POPUPTYPE.BASIC;
		lastRequestTime = -1f;
	}
    
	/// <summary>
	/// The popup appears only after the first response arrives, so UIUpdate already has data to
	/// draw.
	/// </summary>
	protected override void ShowProcess () {
		requestData(delegate {
			ShowPopup();
		});
	}

	/// <summary>
	/// Waits three one-second steps and then calls requestData again, which checks the throttle
	/// again. Example: a request at t = 10 and another at t = 11; the second is retried near t =
	/// 14, and since 4 ≥ 3 it goes out and sets lastRequestTime to 14.
	/// </summary>
	private IEnumerator delayRequest(System.Action responseCallback) {
		int delay = 3;
		while (delay > 0) {
			delay--;
			yield return new WaitForSeconds(1f);
		}

		requestData(responseCallback);
	}

	/// <summary>
	/// Throttles, then sends one of two API requests depending on popupType. On success it parses
	/// both guilds into the shared fields and invokes responseCallback.
	/// </summary>
	private void requestData(System.Action responseCallback = null) {
		requestEmpty = false;

		// Calls less than 3 seconds after the last sent request are pushed to delayRequest and
		// return at once; lastRequestTime is only updated when a request actually goes out.
		if (lastRequestTime < 0f) {
			lastRequestTime = Time.realtimeSinceStartup;
		}
		else {
			if ((Time.realtimeSinceStartup - lastRequestTime) < 3f) {
				StartCoroutine(delayRequest(responseCallback));
				return;	
			}
			lastRequestTime = Time.realtimeSinceStartup;
		}

		if (popupType == ENUM_GUILDGREATBATTLE_POPUPTYPE.BASIC) {
			Dictionary<string, string> param = new Dictionary<string, string>();
			// is_battle_list is "1" only while GuildManager holds no member lists, and the
			// response is stored only in that case, so member lists are loaded once and then
			// reused.
			param.Add("is_battle_list", (SingleInstance<GuildManager>.Instance.GuildGreatBattleTotalUsersList.Count != 0 ? "0" : "1"));
			SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_nantoo_battle_status.php", param, delegate(JSONNode obj) {
				requestEmpty = true;

				if (SingleInstance<GuildManager>.Instance.GuildGreatBattleTotalUsersList.Count == 0) {
					SingleInstance<GuildManager>.Instance.setGuildGreatBattleUsers(obj);
				}
				
				int statusValue = obj["battle_status"].AsInt;
				// Status values other than 0, 1 and 2 leave battleStatus unchanged.
				switch (statusValue) {
				case 0:
					battleStatus = ENUM_GUILDGREATBATTLE_STATUS.FINISH;
					break;
				case 1:
					battleStatus = ENUM_GUILDGREATBATTLE_STATUS.READY;
					break;
				case 2:
					battleStatus = ENUM_GUILDGREATBATTLE_STATUS.NOTREADY;
					break;
				}
				
				if (battleStatus != ENUM_GUILDGREATBATTLE_STATUS.FINISH) {
					// The end time is parsed in invariant culture and compared with GameManager's
					// current date. A negative span becomes 0, and Convert.ToInt32 rounds to the
					// nearest value; for example, 89.6 seconds left gives 90, and endCountTime =
					// now + 90.
					string endTimeString = (string)obj["guild_battle_end_time"];
					DateTime endTime = DateTime.ParseExact(endTimeString, "yyyy-MM-dd HH:mm:ss", 
					                                       CultureInfo.InvariantCulture);
					DateTime now = SingleInstance<GameManager>.Instance.NowDate;
					TimeSpan span = endTime - now;
					remainSeconds = span.TotalSeconds >= 0 ? Convert.ToInt32(span.TotalSeconds) : 0;
					endCountTime = Time.realtimeSinceStartup + remainSeconds;
				}
				
				// user_nantoo fills side 1 (the player's guild) and target_nantoo fills side 2.
				// Each list is cleared first so repeated polls do not pile up duplicates.
				userGreatBattleList1.Clear();
				JSONNode test = obj["user_nantoo"];
				guildData1.setDataWithJson(test["guild_nantoo"]);
				for (int i = 0; i < test["user_guild_nantoo"].Count; i++) {
					UserGreatBattle data = new UserGreatBattle();
					data.setDataWithJson(test["user_guild_nantoo"][i]);
					userGreatBattleList1.Add(data);
				}
				userGreatBattleList2.Clear();
				test = obj["target_nantoo"];
				guildData2.setDataWithJson(test["guild_nantoo"]);
				for (int i = 0; i < test["user_guild_nantoo"].Count; i++) {
					UserGreatBattle data = new UserGreatBattle();
					data.setDataWithJson(test["user_guild_nantoo"][i]);
					userGreatBattleList2.Add(data);
				}
				
				weakPoint = obj["user_nantoo"]["guild_nantoo"]["weak_point"].AsInt;
				
				if (responseCallback != null) {
					responseCallback();
				}
				
			}, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
			return;
		}

		// RESULT mode sends no parameters. An error response returns without calling
		// responseCallback, so ShowPopup never runs; the two known errors show a message whose
		// confirm closes the popup, and other errors show nothing.
		SingleInstance<NetworkManager>.Instance.requestApi ("game_guild/guild_nantoo_battle_end.php", null, delegate (JSONNode json) {
			requestEmpty = true;
			
			if (json["error"] != null) {
				string value = json["error"].Value;
				switch (value) {
				case "already_guild_drop":
					PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleError_GuildDrop"), 
					                                 delegate {
						onClickExit();
					}, null, null);
					break;
				case "no_battle_record":
					PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleError_NoBattleRecord"), 
					                                   delegate {
						onClickExit();
					}, null, null);
					break;
				default:
					break;
				}
				return ;
			}
			
			if (SingleInstance<GuildManager>.Instance.GuildGreatBattleTotalUsersList.Count == 0) {
				SingleInstance<GuildManager>.Instance.setGuildGreatBattleUsers(json);
			}
			
			// Values outside -1..1 keep the earlier battleResult.
			int value2 = json["battle_result"].AsInt;
			switch (value2) {
			case -1:
				battleResult = ENUM_GUILDGREATBATTLE_RESULT.LOSE;
				break;
			case 0:
				battleResult = ENUM_GUILDGREATBATTLE_RESULT.DRAW;
				break;
			case 1:
				battleResult = ENUM_GUILDGREATBATTLE_RESULT.WIN;
				break;
			default:
				break;
			}
			
			// The reward list is reused across requests and emptied before being filled again.
			if (rewardItemList == null) {
				rewardItemList = new List<CommonObj>();
			}
			else {
				rewardItemList.Clear();
			}
			
			// Each reward entry goes through MakeObj; only ITEM objects are kept. A GUILD_COIN
			// entry sets the coin count (the last one wins if several appear), and every other
			// item is added to rewardItemList.
			JSONNode reward = json["nantoo_reward"];
			for (int i = 0; i < reward.Count; i++) {
				CommonObj commonObj = SingleInstance<GameManager>.Instance.MakeObj(reward[i]);
				if (commonObj.Type == CommonObj.ENUM_COMMON_TYPE.ITEM) {
					Item rewardItem = commonObj as Item;
					if (rewardItem.ItemTypeString.CompareTo("GUILD_COIN") == 0) {
						rewardCoinCount = rewardItem.ItemAmount;
					}
					else {
						rewardItemList.Add(rewardItem);
					}
				}
			}
			
			userGreatBattleList1.Clear();
			JSONNode test = json["user_nantoo"];
			guildData1.setDataWithJson(test["guild_nantoo"]);
			for (int i = 0; i < test["user_guild_nantoo"].Count; i++) {
				UserGreatBattle data = new UserGreatBattle();
				data.setDataWithJson(test["user_guild_nantoo"][i]);
				userGreatBattleList1.Add(data);
			}
			userGreatBattleList2.Clear();
			test = json["target_nantoo"];
			guildData2.setDataWithJson(test["guild_nantoo"]);
			for (int i = 0; i < test["user_guild_nantoo"].Count; i++) {
				UserGreatBattle data = new UserGreatBattle();
				data.setDataWithJson(test["user_guild_nantoo"][i]);
				userGreatBattleList2.Add(data);
			}
			
			weakPoint = json["user_nantoo"]["guild_nantoo"]["weak_point"].AsInt;
			
			if (responseCallback != null) {
				responseCallback();
			}
		}, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}

	/// <summary>
	/// Coroutine that lays out the result panel and then animates it. After 0.6 s the opponent
	/// column slides down over 0.2 s. After another 0.5 s the panel appears at alpha 0, the result
	/// text shrinks from 3x to 1x over 0.4 s, and the panel fades in over 0.3 s.
	/// </summary>
	private IEnumerator setResult() {
		Vector3 pos = resultContainer.cachedTransform.localPosition;
		pos.x = userSideLeft ? 335 : -335;
		resultContainer.cachedTransform.localPosition = pos;

		switch (battleResult) {
		case ENUM_GUILDGREATBATTLE_RESULT.DRAW:
			resultTextSprite.spriteName = "tx_draw";
			break;
		case ENUM_GUILDGREATBATTLE_RESULT.WIN:
			resultTextSprite.spriteName = "tx_win";
			break;
		case ENUM_GUILDGREATBATTLE_RESULT.LOSE:
			resultTextSprite.spriteName = "tx_lose";
			break;
		default:
			break;
		}
		resultTextSprite.MakePixelPerfect();
		// The text starts at triple scale so the later ScaleTo can shrink it to natural size.
		resultTextSprite.cachedTransform.localScale = new Vector3(3f, 3f, 1f);

		User player = AccountManager.Instance.Player;
		SingleInstance<GameManager>.Instance.SetGuildGradeMark(resultGuildGradeSprite, player.GuildData.Grade);
		SingleInstance<GameManager>.Instance.SetGuildGradeName(resultGuildGradeLabel, player.GuildData.Grade);

		pos = resultGuildGradeTitleLabel.cachedTransform.localPosition;
		// The title label is placed 5 units past the grade label's x plus its width, so it follows
		// the grade name however long that is.
		pos.x = resultGuildGradeLabel.cachedTransform.localPosition.x + resultGuildGradeLabel.width + 5f;
		resultGuildGradeTitleLabel.cachedTransform.localPosition = pos;

		int nowPoint = player.GuildData.AccruePoint;
		resultPointLabel.text = nowPoint.ToString("N0");
		// The goal is the point requirement for the next grade. Example: 1200 accrued points
		// against a 2000 requirement shows 800 remaining and a gauge filled to 0.6.
		int totalPoint = SingleInstance<ClientDataManager>.Instance.getGuildPointData((int)player.GuildData.Grade + 1);
		int remainPoint = totalPoint - nowPoint;
		resultRestPointLabel.text = string.Format("[C1BDC1]{0}[-] {1}", SingleInstance<StringManager>.Instance.getString("GuildRemainUpdragePoint"), 
		                                          remainPoint.ToString("N0"));
		resultGauge.fillAmount = ((float)nowPoint / (float)totalPoint);
		
		
		int coin = rewardCoinCount;
		resultMoneyLabel.text = string.Format("x {0}", coin.ToString("N0"));

		// Exactly two reward cells are built on the first run and reused afterwards, so at most
		// two reward items can show. A cell wider than 85 is scaled down to fit; a CellWidth of
		// 100 gives a scale of 0.85.
		if (rewardCellItemList == null) {
			rewardCellItemList = new List<Cell_ItemDefaultInfo>();
			for (int i = 0; i < 2; i++) {
				GameObject temp = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
				Cell_ItemDefaultInfo info = NGUITools.AddChild(rewardItemGrid.cachedGameObject, temp).GetComponent<Cell_ItemDefaultInfo>();
				rewardCellItemList.Add(info);
				if (info.CellWidth > 85f) {
					float ratio = 85f / info.CellWidth;
					info.cachedTransform.localScale = new Vector3(ratio, ratio, 1f);
				}
			}
		}

		// With no items, the title and coin label move right (-80 / 134) and the grid is hidden;
		// otherwise they move left (-220 / -20) to make room for the grid.
		if (rewardItemList.Count == 0) {
			pos = resultMyRewardTitleSprite.cachedTransform.localPosition;
			pos.x = -80f;
			resultMyRewardTitleSprite.cachedTransform.localPosition = pos;

			pos = resultMoneyLabel.cachedTransform.localPosition;
			pos.x = 134f;
			resultMoneyLabel.cachedTransform.localPosition = pos;

			rewardItemGrid.cachedGameObject.SetActive(false);
		}
		else {
			pos = resultMyRewardTitleSprite.cachedTransform.localPosition;
			pos.x = -220f;
			resultMyRewardTitleSprite.cachedTransform.localPosition = pos;
			
			pos = resultMoneyLabel.cachedTransform.localPosition;
			pos.x = -20f;
			resultMoneyLabel.cachedTransform.localPosition = pos;
			
			rewardItemGrid.cachedGameObject.SetActive(true);
			
			// Cells past the number of items are hidden rather than destroyed, so the pool keeps
			// its two cells.
			for (int i = 0; i < rewardCellItemList.Count; i++) {
				Cell_ItemDefaultInfo info = rewardCellItemList[i];
				if (i < rewardItemList.Count) {
					info.cachedGameObject.SetActive(true);
					info.UserObj = rewardItemList[i];
				}
				else {
					info.cachedGameObject.SetActive(false);
				}
			}
			rewardItemGrid.repositionNow = true;
		}

		// updateData sets resultWeakButton's visibility before starting this coroutine, so the
		// title's height here matches that state.
		if (resultWeakButton.cachedGameObject.activeSelf) {
			pos = resultMyRewardTitleSprite.cachedTransform.localPosition;
			pos.y = -144f;
			resultMyRewardTitleSprite.cachedTransform.localPosition = pos;
		}
		else {
			pos = resultMyRewardTitleSprite.cachedTransform.localPosition;
			pos.y = -177f;
			resultMyRewardTitleSprite.cachedTransform.localPosition = pos;
		}

		yield return new WaitForSeconds(0.6f);

		// iTween calls onUpdateValueTo by name on this object with values from 0 to 1.
		Hashtable ht = new Hashtable();
		ht.Add("time", 0.2f);
		ht.Add("onupdatetarget", cachedGameObject);
		ht.Add("onupdate", "onUpdateValueTo");
		ht.Add("from", 0f);
		ht.Add("to", 1f);
		iTween.ValueTo(cachedGameObject, ht);

		yield return new WaitForSeconds(0.5f);
		
		resultContainer.alpha = 0f;
		resultContainer.cachedGameObject.SetActive(true);
		
		Hashtable ScaleTo = new Hashtable();
		ScaleTo.Add("time", 0.4f);
		ScaleTo.Add("scale", new Vector3(1f, 1f, 1f));
		ScaleTo.Add("easetype", iTween.EaseType.easeInCubic);
		iTween.ScaleTo(resultTextSprite.cachedGameObject, ScaleTo);
		
		ht = new Hashtable();
		ht.Add("time", 0.3f);
		ht.Add("onupdatetarget", cachedGameObject);
		ht.Add("onupdate", "onUpdateFadeTo");
		ht.Add("from", 0f);
		ht.Add("to", 1f);
		iTween.ValueTo(cachedGameObject, ht);
	}

	/// <summary>
	/// Receives 0..1 from iTween and applies it as the result panel's alpha.
	/// </summary>
	private void onUpdateFadeTo(float value) {
		resultContainer.alpha = value;
	}

	/// <summary>
	/// Slides the opponent column from y = -95 at value 0 to -95 - 605 = -700 at value 1.
	/// </summary>
	private void onUpdateValueTo(float value) {
		Transform activeContainer = userSideLeft ? rightContainer.cachedTransform : leftContainer.cachedTransform;
		Vector3 pos = activeContainer.localPosition;
		pos.y = -95 - (value) * 605f;
		activeContainer.localPosition = pos;
	}

	/// <summary>
	/// Fills both guild headers, lays out the win/loss record labels, and sets up the centre area,
	/// tip button and result flow for the current mode. It finishes by showing the player's
	/// remaining attack count.
	/// </summary>
	private void updateData() {
		Guild guild = AccountManager.Instance.Player.GuildData;
		
		guildEmblem1.SetEmblemMark(guildData1.emblemNo, guildData1.emblemSymbol, guildData1.emblemColor);
		guildEmblem2.SetEmblemMark(guildData2.emblemNo, guildData2.emblemSymbol, guildData2.emblemColor);
		SingleInstance<GameManager>.Instance.SetGuildGradeMark(guildGradeSprite1, (Guild.ENUM_GUILD_GRADE)guildData1.grade);
		SingleInstance<GameManager>.Instance.SetGuildGradeMark(guildGradeSprite2, (Guild.ENUM_GUILD_GRADE)guildData2.grade);
		guildNameLabel1.text = guildData1.name;
		guildNameLabel2.text = guildData2.name;
        
		// The left record runs left to right: each label starts at the previous label's x plus its
		// width, with an extra 6 gap before the loss count. Example: label 0 at x = 0 with width
		// 20 puts label 1 at 20; if label 1 is 10 wide, label 2 sits at 36.
		recordLabelList1[0].text = guildData1.win.ToString();
		recordLabelList1[2].text = guildData1.lose.ToString();
		Vector3 pos = recordLabelList1[1].cachedTransform.localPosition;
		pos.x = recordLabelList1[0].cachedTransform.localPosition.x + recordLabelList1[0].width;
		recordLabelList1[1].cachedTransform.localPosition = pos;
		pos = recordLabelList1[2].cachedTransform.localPosition;
		pos.x = recordLabelList1[1].cachedTransform.localPosition.x + recordLabelList1[1].width + 6f;
		recordLabelList1[2].cachedTransform.localPosition = pos;
		pos = recordLabelList1[3].cachedTransform.localPosition;
		pos.x = recordLabelList1[2].cachedTransform.localPosition.x + recordLabelList1[2].width;
		recordLabelList1[3].cachedTransform.localPosition = pos;
		
		// The right record is anchored at label 3 and runs right to left, subtracting widths, so
		// it stays aligned to the right edge.
		recordLabelList2[0].text = guildData2.win.ToString();
		recordLabelList2[2].text = guildData2.lose.ToString();
		pos = recordLabelList2[2].cachedTransform.localPosition;
		pos.x = recordLabelList2[3].cachedTransform.localPosition.x - recordLabelList2[3].width;
		recordLabelList2[2].cachedTransform.localPosition = pos;
		pos = recordLabelList2[1].cachedTransform.localPosition;
		pos.x = recordLabelList2[2].cachedTransform.localPosition.x - recordLabelList2[2].width - 6f;
		recordLabelList2[1].cachedTransform.localPosition = pos;
		pos = recordLabelList2[0].cachedTransform.localPosition;
		pos.x = recordLabelList2[1].cachedTransform.localPosition.x - recordLabelList2[1].width;
		recordLabelList2[0].cachedTransform.localPosition = pos;
		
		badgeCountLabel1.text = guildData1.point.ToString("N0");
		badgeCountLabel2.text = guildData2.point.ToString("N0");
		
		// In RESULT mode the countdown area and the live button are hidden, and setResult starts
		// again on every call.
		if (popupType == ENUM_GUILDGREATBATTLE_POPUPTYPE.RESULT) {
			centerContainer.cachedGameObject.SetActive(false);
			weakButton.cachedGameObject.SetActive(false);
			
			if (weakPoint > 0) {
				resultWeakButton.cachedGameObject.SetActive(true);
				resultWeakMsgLabel.text = string.Format("[FAF593]{0}[-] {1}", weakPoint, SingleInstance<StringManager>.Instance.getString("GuildGreatBattleWeakResultTip"));
			}
			else {
				resultWeakButton.cachedGameObject.SetActive(false);
			}
			StartCoroutine(setResult());
		}
		else {
			if (weakPoint > 0) {
				weakButton.cachedGameObject.SetActive(true);
				weakTipLabel.text = string.Format("[FAF593]{0}[-] {1}", weakPoint, SingleInstance<StringManager>.Instance.getString("GuildGreatBattleWeakButtonTip"));
				pos = weakButton.cachedTransform.localPosition;
				// Places the button to the left of the badge count: -144, minus the badge width,
				// minus a 30 gap, minus half the button width. Example: badge width 60 and sprite
				// width 80 give -274.
				pos.x = -144f - badgeCountLabel1.width - 30f - weakButton.BtnSprite.width*0.5f;
				weakButton.cachedTransform.localPosition = pos;
			}
			else {
				weakButton.cachedGameObject.SetActive(false);
			}
			
			centerContainer.cachedGameObject.SetActive(true);
			// NOTREADY shows the second title; READY and FINISH show the first.
			if (battleStatus == ENUM_GUILDGREATBATTLE_STATUS.NOTREADY) {
				timeTitleLabel.text = SingleInstance<StringManager>.Instance.getString("GuildGreatBattleTitle2");
			}
			else {
				timeTitleLabel.text = SingleInstance<StringManager>.Instance.getString("GuildGreatBattleTitle1");
			}
		}
		
		// If the player has no entry, the label keeps its previous text.
		for (int i = 0; i < userGreatBattleList1.Count; i++) {
			if (userGreatBattleList1[i].no == AccountManager.Instance.Player.No) {
				remainAttackCountLabel.text = userGreatBattleList1[i].count.ToString();
				break;
			}
		}
	}

	/// <summary>
	/// Splits remainSeconds into two-digit fields. Example: 3725 gives 01, 02 and 05; hours do not
	/// wrap at 24.
	/// </summary>
	private void setTimeLabels() {
		hourLabel.text = string.Format("{0:00}", (remainSeconds/60/60));
		minLabel.text = string.Format("{0:00}", ((remainSeconds/60)%60));
		secLabel.text = string.Format("{0:00}", (remainSeconds%60));
	}

	/// <summary>
	/// Countdown coroutine. It polls the server every sixth second, and when time runs out it
	/// decides between refetching, restarting for a new phase, or closing the popup.
	/// </summary>
	private IEnumerator countRemainTime() {
		setTimeLabels();

		int requestSec = 0;

		// The starting status is compared after the countdown to tell whether the battle changed
		// phase during it.
		ENUM_GUILDGREATBATTLE_STATUS originalStatus = battleStatus;

		// Turns false when a poll starts and back to true only when that poll returns a non-FINISH
		// status; the wait after the loop holds until then.
		bool continueEnable = true;

		while (remainSeconds > 0) {
			yield return new WaitForSeconds(1f);

			remainSeconds = Convert.ToInt32(endCountTime - Time.realtimeSinceStartup);
			// On reaching zero, 00:00:00 stays visible for one more second before the loop ends.
			if (remainSeconds <= 0) {
				remainSeconds = 0;
				setTimeLabels();
				yield return new WaitForSeconds(1f);
				break;
			}
			else {
				setTimeLabels();
			}

			// requestSec counts 0 to 5 and a poll fires on the tick after that, so a poll goes out
			// every sixth second.
			if (requestSec < 5) {
				requestSec++;
			}
			else {
				requestSec = 0;

				// A poll is skipped when another request is still in flight, which avoids
				// overlapping responses writing the same lists.
				if (requestEmpty) {
					continueEnable = false;
					requestData(delegate {
						if (battleStatus != ENUM_GUILDGREATBATTLE_STATUS.FINISH) {
							updateData();
							setItems_Left(false);
							setItems_Right(false);
							requestSec = 0;
							continueEnable = true;
						}
						else {
							PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleFinish"), 
							                                 delegate {
								onClickExit();
							}, null, null);
							StopCoroutine("countRemainTime");
						}
					});
				}
			}
		}

		// Waits until no request is pending and the last poll has completed.
		while (!requestEmpty || continueEnable == false) {
			yield return new WaitForSeconds(1f);
		}

		// If the status did not change during the countdown, NOTREADY refetches and restarts for
		// the next phase, READY means the battle has ended and shows the finish message, and
		// FINISH does nothing here.
		if (originalStatus == battleStatus) {
			switch (battleStatus) {
			case ENUM_GUILDGREATBATTLE_STATUS.NOTREADY:
					requestData(delegate {
						updateData();
						setItems_Left(false);
						setItems_Right(false);

						if (battleStatus != ENUM_GUILDGREATBATTLE_STATUS.FINISH) {
							// Unity cannot start a coroutine on an inactive object, so the restart
							// is skipped if the popup was hidden meanwhile.
							if (cachedGameObject.activeInHierarchy) {
								StartCoroutine("countRemainTime");
							}
						}
						else {
							PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleFinish"), 
							                                 delegate {
								onClickExit();
							}, null, null);
						}
					});
				break;
			case ENUM_GUILDGREATBATTLE_STATUS.READY:
				PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleFinish"), 
				                                 delegate {
					onClickExit();
				}, null, null);
				break;
			}
		}
		else {
			if (battleStatus != ENUM_GUILDGREATBATTLE_STATUS.FINISH) {
				StartCoroutine("countRemainTime");
			}
			else {
				PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleFinish"), 
				                                 delegate {
					onClickExit();
				}, null, null);
			}
		}
	}

	/// <summary>
	/// Shared handler for both tip buttons; shows a fixed help message.
	/// </summary>
	private void onClickWeakMark() {
		PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleWeakTip"));
	}
    
	/// <summary>
	/// Builds the pooled left cells on first use; their buttons stay disabled, so members of the
	/// player's guild cannot be selected. reposition is false when refreshing after a poll, so the
	/// scroll position is kept.
	/// </summary>
	private void setItems_Left(bool reposition = true) {
		if (!ulScrollView1.IsInit) {
			GameObject temp = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildGreatBattle/Cell_GuildGreatBattleBasic") as GameObject;
			cellsListLeft = ulScrollView1.setUltimateScroll<Cell_GuildGreatBattleBasic>(temp, getItemListCount_Left, setItemListCell_Left);
			for (int i = 0; i < cellsListLeft.Count; i++) {
				Cell_GuildGreatBattleBasic cell = cellsListLeft[i];
				cell.ulScrollView = ulScrollView1;
				cell.cellButton.isEnabled = false;
			}
		}
		if (reposition) {
			ulScrollView1.ResetPosition();
		}
		ulScrollView1.CallNotiAllCell();
	}
    
	/// <summary>
	/// Row count comes from index 0 of the cached member lists.
	/// </summary>
	private int getItemListCount_Left() {
		return SingleInstance<GuildManager>.Instance.GuildGreatBattleTotalUsersList[0].Count;
	}
    
	/// <summary>
	/// CellIndex is the pool slot and index is the data row. The badge is life 2 → [1,1], life 1 →
	/// [0,1], and life 0 or less → [0,0].
	/// </summary>
	private void setItemListCell_Left(int CellIndex, int index) {
		User member = SingleInstance<GuildManager>.Instance.GuildGreatBattleTotalUsersList[0][index];
		cellsListLeft[CellIndex].setData(member, Cell_GuildGreatBattleBasic.ENUM_GUILDGREATBATTLE_BASICCELL_SIDE.LEFT);
		
		for (int i = 0; i < userGreatBattleList1.Count; i++) {
			UserGreatBattle data = userGreatBattleList1[i];
			if (member.No == data.no) {
				int[] values = new int[2];
				values[0] = data.life == 2 ? 1 : 0;
				values[1] = data.life <= 0 ? 0 : 1;
				cellsListLeft[CellIndex].setBadge(values);
				break;
			}
		}
	}

	/// <summary>
	/// Builds the pooled right cells on first use and binds each cell as the click parameter once.
	/// Button enabling is applied again on every call, so a change of mode takes effect.
	/// </summary>
	private void setItems_Right(bool reposition = true) {
		if (!ulScrollView2.IsInit) {
			GameObject temp = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildGreatBattle/Cell_GuildGreatBattleBasic") as GameObject;
			cellsListRight = ulScrollView2.setUltimateScroll<Cell_GuildGreatBattleBasic>(temp, getItemListCount_Right, setItemListCell_Right);
			for (int i = 0; i < cellsListRight.Count; i++) {
				Cell_GuildGreatBattleBasic cell = cellsListRight[i];
				cell.ulScrollView = ulScrollView2;
				EventDelegate ed = new EventDelegate();
				ed.Set(this, "onClickRightCell");
				ed.parameters[0].value = cell;
				cell.cellButton.onClick.Add(ed);
			}
		}
		if (reposition) {
			ulScrollView2.ResetPosition();
		}
		ulScrollView2.CallNotiAllCell();
		
		for (int i = 0; i < cellsListRight.Count; i++) {
			cellsListRight[i].cellButton.isEnabled = popupType == ENUM_GUILDGREATBATTLE_POPUPTYPE.RESULT ? false : true;
		}
	}
    
	private int getItemListCount_Right() {
		return SingleInstance<GuildManager>.Instance.GuildGreatBattleTotalUsersList[1].Count;
	}
    
	/// <summary>
	/// Same badge rule as the left side; each opponent cell also gets its battle end time and
	/// status.
	/// </summary>
	private void setItemListCell_Right(int CellIndex, int index) {
		User member = SingleInstance<GuildManager>.Instance.GuildGreatBattleTotalUsersList[1][index];
		
		cellsListRight[CellIndex].setData(member, Cell_GuildGreatBattleBasic.ENUM_GUILDGREATBATTLE_BASICCELL_SIDE.RIGHT);
		for (int i = 0; i < userGreatBattleList2.Count; i++) {
			UserGreatBattle data = userGreatBattleList2[i];
			if (member.No == data.no) {
				int[] values = new int[2];
				values[0] = data.life == 2 ? 1 : 0;
				values[1] = data.life <= 0 ? 0 : 1;
				cellsListRight[CellIndex].setBadge(values);
				cellsListRight[CellIndex].setBattleEndTime(data.battleEndTime, data.status);
				break;
			}
		}
	}
    
	/// <summary>
	/// Checks before opening the ready popup, in this order: the player has attacks left (0 also
	/// when the player has no entry), the battle is not NOTREADY, the cell allows battle, and the
	/// target has life left.
	/// </summary>
	void onClickRightCell(Cell_GuildGreatBattleBasic cell) {
		int count = 0;
		for (int i = 0; i < userGreatBattleList1.Count; i++) {
			if (userGreatBattleList1[i].no == AccountManager.Instance.Player.No) {
				count = userGreatBattleList1[i].count;
				break;
			}
		}
		
		if (count == 0) {
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleNoAttackCount"));
			return;
		}
		
		if (battleStatus == ENUM_GUILDGREATBATTLE_STATUS.NOTREADY) {
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GUildGreatBattleNotReady"));
			return;
		}

		if (!cell.isEnableBattle) {
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleUserNotReady"));
			return;
		}

		// The opponent's emblem is passed as number, symbol and colour, the same order
		// SetEmblemMark takes.
		int[] values = new int[3];
		values[0] = guildData2.emblemNo;
		values[1] = guildData2.emblemSymbol;
		values[2] = guildData2.emblemColor;

		int userLife = 0;
		for (int i = 0; i < userGreatBattleList2.Count; i++) {
			UserGreatBattle data = userGreatBattleList2[i];
			if (cell.getUser.No == data.no) {
				userLife = data.life;
				break;
			}
		}
		if (userLife == 0) {
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleVSUserNoLife"));
			return;
		}
		
		int userWeakPoint = 0;
		for (int i = 0; i < userGreatBattleList1.Count; i++) {
			UserGreatBattle data = userGreatBattleList1[i];
			if (AccountManager.Instance.Player.No == data.no) {
				userWeakPoint = data.life;
				break;
			}
		}

		// setData is called on the active instance before Show, so the ready popup has its data
		// when it appears.
		PopupInstance<Popup_GuildGreatBattleReady>.ActivePopup().setData(cell.getUser, values, userLife, userWeakPoint, guildData2.name);
		PopupInstance<Popup_GuildGreatBattleReady>.Show();
	}

	/// <summary>
	/// Must be called before showing, because requestData chooses its endpoint from popupType.
	/// </summary>
	public void setType(ENUM_GUILDGREATBATTLE_POPUPTYPE type) {
		popupType = type;
	}

	/// <summary>
	/// Header data for one guild, filled from a guild_nantoo node in both response types.
	/// </summary>
	private class GuildGreatBattle {
		public int no;
		public int point;
		public string name;
		public int grade;
		public int win;
		public int lose;
		public int emblemNo;
		public int emblemColor;
		public int emblemSymbol;
		
		public void setDataWithJson(JSONNode json) {
			no = json["g_no"].AsInt;
			point = json["w_point"].AsInt;
			name = (string)json["g_name"];
			grade = json["g_grade"].AsInt;
			win = json["g_a_battle_win"].AsInt;
			lose = json["g_a_battle_lose"].AsInt;
			emblemNo = json["g_emblem_no"].AsInt;
			emblemColor = json["g_emblem_color_no"].AsInt;
			emblemSymbol = json["g_emblem_shape_no"].AsInt;
		}
	}
    
	/// <summary>
	/// Battle state of one member; matched to list rows by user number.
	/// </summary>
	private class UserGreatBattle {
		public int no;
		public int count;
		public int life;
		public DateTime battleEndTime;
		public int status;
		
		public void setDataWithJson(JSONNode json) {
			no = json["user_no"].AsInt;
			count = json["a_count"].AsInt;
			life = json["d_life"].AsInt;
			string value = (string)json["b_time"];
			status = json["b_status"].AsInt;
			// The all-zero date cannot be parsed as a DateTime, so it is replaced with
			// DateTime.MinValue's text before ParseExact.
			if (value.CompareTo("0000-00-00 00:00:00") == 0) {
				value = "0001-01-01 00:00:00";
			}
			battleEndTime = DateTime.ParseExact(value, "yyyy-MM-dd HH:mm:ss", 
			                                    CultureInfo.InvariantCulture);
		}
	}
    
}
