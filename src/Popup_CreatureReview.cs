/*
 * Shows the review popup for one creature: its average grade and last-month grade, a paged list of
 * comments sorted by up-votes or by date over all time or one month, and inputs to post a comment
 * or grade. Comment state lives in the CommentMgr that CommentDic_Character picks for the creature
 * of the IUseCreature passed to SetPopup, so SetPopup must run before any comment access. Entering
 * requests comments only when bDidILoad reports nothing loaded, and reaching the list's last index
 * fetches the next page. Comments, grades and cell votes all post to the same update endpoint with
 * different parameters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using SimpleJSON;
public class Popup_CreatureReview : PopupInstance<Popup_CreatureReview>, IUseUltimateList, IUseSort, IUseCreature, IUsePageList, IUsePointGrade {
	public delegate void Clicked(UIButton _btn);
	private bool bUsePageList;
	private IUseCreature myCreature;
	public ReviewPoint reviewPoint;
	public ReviewPoint lastReviewPoint;
	public UILabel averagePointLabel;
	public UILabel lastAveragePointLabel;
	public CommentDic_Character CommentFromDic_CharacterNoKey;
	public GameObject goNoComment;
	/// <summary>
	/// Together these select the order type in OnClickTap; the defaults BTN_TOTAL 1 and BTN_UP 4
	/// sum to 5, UP, matching CommentMgr's starting order.
	/// </summary>
	private CommentMgr.BtnType btnMonthOrAll = CommentMgr.BtnType.BTN_TOTAL;
	private CommentMgr.BtnType btnLastOrUp = CommentMgr.BtnType.BTN_UP;
	private Popup_CreatureReview.Clicked ClickedFromListPopup;
	/// <summary>
	/// Average grade from the last server reply, exposed as PointGrade for star displays under this
	/// popup.
	/// </summary>
	private float userPoint;
	public GameObject usersReviewPoint;
	public override bool IsEnablePopup {
		get {
			bool isOpen = SingleInstance<ClientDataManager>.Instance.IsContentOpen("CREATURE_GRADE");
			if (!isOpen) {
				// When the content flag is closed, a message is shown and the property returns
				// false.
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("Notice_ComingSoon"), null);
			}
			return isOpen;
		}
	}
	public UltimateScrollForPrefab.LastIndexCallback LastIndexCallback {
		get {
			return new UltimateScrollForPrefab.LastIndexCallback(this.LastIndexCallbackFunc);
		}
	}
	public IList List {
		get {
			IList commentDataList = this.CommentFromDic_CharacterNoKey.commentMgr.GetCommentDataList();
			// Reading the list also toggles the empty-state object, and the result is null when
			// the current order has no list.
			this.goNoComment.SetActive(commentDataList == null || commentDataList.Count == 0);
			return commentDataList;
		}
	}
	public float PointGrade {
		get {
			return this.userPoint;
		}
	}
	static Popup_CreatureReview() {
		PopupInstance<Popup_CreatureReview>._IsBg = false;
		PopupInstance<Popup_CreatureReview>._IsBgExit = false;
		PopupInstance<Popup_CreatureReview>._IsPreventTouch = true;
		PopupInstance<Popup_CreatureReview>._PopupName = "Prefabs/UI/Popup/Popup_CreatureReview/Popup_CreatureReview";
	}
	public SortTab.SortData[] GetSortTaps() {
		SortTab.SortData[] array = new SortTab.SortData[2];
		// Each call adds two new Btn_CreatureReview components to the popup's GameObject, one per
		// tab.
		Btn_CreatureReview btn_CreatureReview = this.cachedGameObject.AddComponent<Btn_CreatureReview>();
		btn_CreatureReview._btnType = CommentMgr.BtnType.BTN_TOTAL;
		array[0] = new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("ALL_SORT"), new Action<object>(this.SortTapCallback), btn_CreatureReview);
		btn_CreatureReview = this.cachedGameObject.AddComponent<Btn_CreatureReview>();
		btn_CreatureReview._btnType = CommentMgr.BtnType.BTN_ONE;
		array[1] = new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("ONE_MONTH"), new Action<object>(this.SortTapCallback), btn_CreatureReview);
		return array;
	}
	private void SortTapCallback(object _obj) {
		this.OnClickTap((Btn_CreatureReview)_obj);
	}
	public Creature GetUsingCreature() {
		return this.myCreature.GetUsingCreature();
	}
	public void InvalidateCall() {
		base.BroadcastMessage("InvalidateObj", this, SendMessageOptions.DontRequireReceiver);
	}
	public void OnClickTap(Btn_CreatureReview btn_CreatureReview) {
		// The left tab row sets the up/latest half and the other row sets the all/one-month half;
		// LATE 8 with ONE 2 gives order 10, LATEST_ONE_MONTH.
		if (btn_CreatureReview.bIsLeftTap) {
			this.btnLastOrUp = btn_CreatureReview._btnType;
		}
		else {
			this.btnMonthOrAll = btn_CreatureReview._btnType;
		}
		this.CommentFromDic_CharacterNoKey.commentMgr.NowOrderType = (CommentMgr.ORDER_TYPE)((int)this.btnLastOrUp + (int)this.btnMonthOrAll);
		this.InvalidateCall();
	}
	public void LastIndexCallbackFunc(int _index) {
		// Reaching the last index requests the next page.
		this.LoadComment();
	}
	public void Click(UIButton _btn) {
		// Runs before the reload, so the reload uses whatever creature state the callback leaves.
		if (this.ClickedFromListPopup != null) {
			this.ClickedFromListPopup(_btn);
		}
		this.ReciveCommentFromServer();
	}
	public bool IsOn() {
		return this.bUsePageList;
	}
	protected override void UIUpdate() {
		base.UIUpdate();
		this.ReciveCommentFromServer();
	}
	protected override void onStart() {
		base.onStart();
		// Passing this makes the manager key follow GetUsingCreature, which delegates to
		// myCreature.
		this.CommentFromDic_CharacterNoKey = new CommentDic_Character(this);
	}
	public void SetPopup(IUseCreature useCreature, Popup_CreatureReview.Clicked _clicked = null) {
		this.bUsePageList = (_clicked != null);
		this.myCreature = useCreature;
		this.ClickedFromListPopup = _clicked;
		// The first broadcast is deferred to a late update rather than run immediately.
		MonoSingleInstance<FunctionReserver>.Instance.AddLateUpdateFunc(this, "InvalidateCall", new object[0]);
	}
	private void InvalidateLateCommentMgr(JSONNode obj) {
		// Reply to a comment post: when it holds comments, the up-sorted lists for both periods
		// are replaced rather than appended, and every order's no-more flag is reset.
		JSONNode jSONNode = obj["user_creature_grade_comment"];
		// Assigned even when the key is missing from the reply, unlike in InvalidateView.
		this.CommentFromDic_CharacterNoKey.AverageCreaturereview = obj["user_creature_grade"];
		if (jSONNode == null) {
			this.CommentFromDic_CharacterNoKey.commentMgr.NoMoreComment = true;
			return;
		}
		JSONNode jSONNode2 = jSONNode["total_month"];
		JSONNode jSONNode3 = jSONNode["one_month"];
		this.CommentFromDic_CharacterNoKey.commentMgr.AddToListFromJSon_WithClear(CommentMgr.ORDER_TYPE.UP, jSONNode2["up"]);
		this.CommentFromDic_CharacterNoKey.commentMgr.AddToListFromJSon_WithClear(CommentMgr.ORDER_TYPE.UP_ONE_MONTH, jSONNode3["up"]);
		this.InvalidateCall();
	}
	public void LoadComment() {
		// Once an order is flagged as exhausted, no further page is requested for it.
		if (this.CommentFromDic_CharacterNoKey.commentMgr.NoMoreComment) {
			return;
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("creature_no", this.GetUsingCreature().mInfo.CharNo.ToString());
		// The cursor is the last loaded comment, so the current list must be non-empty; order_type
		// sends the enum name, such as "UP", not its number.
		dictionary.Add("comment_no", this.CommentFromDic_CharacterNoKey.commentMgr.LastComment.comment_no.ToString());
		dictionary.Add("up_count", this.CommentFromDic_CharacterNoKey.commentMgr.LastComment.up.ToString());
		dictionary.Add("last_count", this.CommentFromDic_CharacterNoKey.commentMgr.GetCommentDataList().Count.ToString());
		dictionary.Add("order_type", this.CommentFromDic_CharacterNoKey.commentMgr.NowOrderType.ToString());
		// The page reply goes to InvalidateView, which appends.
		SingleInstance<NetworkManager>.Instance.requestApi("game_creature_grade/creature_grade_comment_load.php", dictionary, new Action<JSONNode>(this.InvalidateView), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}
	public void ReciveCommentFromServer() {
		// When nothing is loaded, the enter request fetches the first page and the averages;
		// otherwise the cached data is redrawn without a request.
		if (!this.CommentFromDic_CharacterNoKey.commentMgr.bDidILoad()) {
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("creature_no", this.GetUsingCreature().mInfo.CharNo.ToString());
			SingleInstance<NetworkManager>.Instance.requestApi("game_creature_grade/creature_grade_enter.php", dictionary, new Action<JSONNode>(this.EnterInvalidate), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
		}
		else {
			this.SetAverage();
			this.InvalidateCall();
		}
	}
	private void EnterInvalidate(JSONNode obj) {
		this.InvalidateView(obj);
		this.InvalidateCall();
	}
	private void InvalidateView(JSONNode obj) {
		JSONNode jSONNode = obj["user_creature_grade_comment"];
		// The average is replaced only when present, so a reply without it keeps the previous one.
		if (obj["user_creature_grade"] != null) {
			this.CommentFromDic_CharacterNoKey.AverageCreaturereview = obj["user_creature_grade"];
		}
		this.SetAverage();
		// Only a reply with no comment node marks the current order as exhausted; empty arrays
		// simply add nothing.
		if (jSONNode == null) {
			this.CommentFromDic_CharacterNoKey.commentMgr.NoMoreComment = true;
			return;
		}
		JSONNode jSONNode2 = jSONNode["total_month"];
		JSONNode jSONNode3 = jSONNode["one_month"];
		// Only the UP and UP_ONE_MONTH lists are filled from replies, appended to what is already
		// loaded.
		this.CommentFromDic_CharacterNoKey.commentMgr.AddToListFromJSon(CommentMgr.ORDER_TYPE.UP, jSONNode2["up"]);
		this.CommentFromDic_CharacterNoKey.commentMgr.AddToListFromJSon(CommentMgr.ORDER_TYPE.UP_ONE_MONTH, jSONNode3["up"]);
	}
	private void SetAverage() {
		JSONNode averageCreaturereview = this.CommentFromDic_CharacterNoKey.AverageCreaturereview;
		// With no grade yet, the labels and stars stay unchanged.
		if (averageCreaturereview["creature_grade"] == null) {
			return;
		}
		float asFloat = averageCreaturereview["creature_grade_last_month"].AsFloat;
		this.averagePointLabel.text = (string)averageCreaturereview["creature_grade"];
		this.lastAveragePointLabel.text = asFloat.ToString();
		// A grade of "3.7" sets userPoint to 3.7, so ReviewPoint fills three stars and the fourth
		// to 0.7.
		this.userPoint = averageCreaturereview["creature_grade"].AsFloat;
		this.reviewPoint.point = this.userPoint;
		this.lastReviewPoint.point = asFloat;
		CommonFunc.InvalidateCall(this, "ReviewPoint");
	}
	public void OnClickSubmitOpinion(string sendmsg) {
		// Comments shorter than 10 characters, or containing a run of ten spaces, are rejected;
		// "good game", at 9 characters, fails.
		if (sendmsg.Length < 10 || (sendmsg.Contains("          ") && sendmsg.Length >= 10)) {
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("NeedMoreMsg"), null);
			return;
		}
		// Checked after the length rule, so a short message is rejected without consulting the
		// cooldown checker.
		if (!this.CommentFromDic_CharacterNoKey.commentMgr.CoolTimeInputReview.Check()) {
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("YouCantInputOnCooltime"), null);
			return;
		}
		if (sendmsg == null || sendmsg.Length == 0) {
			return;
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("creature_no", this.myCreature.GetUsingCreature().mInfo.CharNo.ToString());
		dictionary.Add("comment", sendmsg);
		// The reply replaces the up-sorted lists through InvalidateLateCommentMgr.
		SingleInstance<NetworkManager>.Instance.requestApi("game_creature_grade/creature_grade_update.php", dictionary, new Action<JSONNode>(this.InvalidateLateCommentMgr), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}
	public void OnClickSubmitReviewPoint(GameObject _go) {
		// The grading panel opens only when a GameObject is passed; null closes it.
		this.usersReviewPoint.SetActive(_go != null);
	}
	public void OnClickOffPointReview() {
		this.usersReviewPoint.SetActive(false);
	}
	public void SendReviewPoint(int _cp) {
		int _cp2 = _cp;
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("creature_no", this.myCreature.GetUsingCreature().mInfo.CharNo.ToString());
		dictionary.Add("grade", _cp2.ToString());
		// The reply updates the average through InvalidateView and appends any returned comments.
		SingleInstance<NetworkManager>.Instance.requestApi("game_creature_grade/creature_grade_update.php", dictionary, new Action<JSONNode>(this.InvalidateView), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}
	public void ToggleChanged(UIToggle _toggle, UILabel _lb) {
		// The label is tinted only while this toggle is the active one of its group.
		if (UIToggle.GetActiveToggle(_toggle.group) == _toggle) {
			_lb.color = new Color(0.8f, 0.8f, 0.4f);
		}
		else {
			_lb.color = Color.white;
		}
	}
}
