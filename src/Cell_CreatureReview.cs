/*
 * Renders one review comment in a list cell and lets the player vote it up or down. CommentData
 * holds each comment's fields parsed from JSON, and CommentMgr keeps the loaded comments for each
 * sort order. CommentDic_Character picks one CommentMgr per character number of whichever creature
 * its IUseCreature currently returns, creating it on first access. ClientInfo_CreatureReview
 * parses a client config blob once and supplies the intervals that CommentMgr's time checkers are
 * built with. A vote goes to the server, and on reply the cell adjusts its own counts and redraws
 * through SetCell.
 */
using SimpleJSON;

public class Cell_CreatureReview : Cell_Base {
	/// <summary>
	/// Set in SetCell for cells whose list index is below 3, so the first three entries show the
	/// best marker.
	/// </summary>
	private bool bIsBest;
	private CommentData commentData;
	public UnityEngine.GameObject goLike;
	public UnityEngine.GameObject goDislike;
	public UnityEngine.GameObject goBgUpDown;
	public UnityEngine.GameObject go_Best;
	public UILabel Lb_up;
	public UILabel Lb_down;
	public UILabel Lb_comment;
	public UILabel Lb_regData;
	public UILabel Lb_nick;
	/// <summary>
	/// Vote direction of the pending request, 1 for up and -1 for down; ResoponJson reads it back
	/// when the reply arrives.
	/// </summary>
	private int bUpDonw;
	public override void SetCell(object data) {
		this.commentData = (CommentData)data;
		int indexInList = this.GetIndexInList(data);
		this.bIsBest = (indexInList < 3);
		this.Lb_comment.text = this.commentData.comment;
		this.Lb_up.text = this.commentData.up;
		this.Lb_down.text = this.commentData.down;
		this.Lb_nick.text = this.commentData.user_nick;
		this.Lb_regData.text = this.commentData.reg_date;
		this.go_Best.SetActive(this.bIsBest);
		// Each vote button is hidden once the player has voted that way, and the shared background
		// is hidden after any vote; DidIReviewPoint tints the matching count label.
		this.goLike.SetActive(!this.commentData.bReviewedUp);
		this.goDislike.SetActive(!this.commentData.bReviewedDown);
		this.goBgUpDown.SetActive(!this.commentData.bDidUpDown);
		this.DidIReviewPoint(this.commentData.bReviewedUp, this.Lb_up, new UnityEngine.Color(0.51f, 0.65f, 0.99f));
		this.DidIReviewPoint(this.commentData.bReviewedDown, this.Lb_down, new UnityEngine.Color(1f, 0.68f, 0.11f));
	}
	private void DidIReviewPoint(bool bDid, UILabel lb, UnityEngine.Color _color) {
		lb.color = (bDid ? _color : UnityEngine.Color.white);
	}
	public void OnClickLikeOrDislike(UnityEngine.GameObject go) {
		// A comment can be voted on once: any nonzero userup stops here with a message and no
		// request.
		if (this.commentData.userup != 0) {
			PopupInstance<Popup_Message>.Show().setMessage("Aleady_Input", null);
			return;
		}
		string name = go.name;
		// A button named anything other than "Like" or "Dislike" leaves bUpDonw at its previous
		// value, which starts at 0.
		if (name != null) {
			if (!(name == "Like")) {
				if (name == "Dislike") {
					this.bUpDonw = -1;
				}
			}
			else {
				this.bUpDonw = 1;
			}
		}
		System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>();
		dictionary.Add("comment_no", this.commentData.comment_no);
		dictionary.Add("up", this.bUpDonw.ToString());
		// The reply goes to ResoponJson, which ignores its content and updates the counts locally.
		SingleInstance<NetworkManager>.Instance.requestApi("game_creature_grade/creature_grade_update.php", dictionary, new System.Action<JSONNode>(this.ResoponJson), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}
	private void ResoponJson(JSONNode obj) {
		// The stored vote becomes the sent direction and the matching count string rises by one;
		// for a dislike, down "4" minus -1 gives "5". The counts must hold integer text, since
		// int.Parse throws a FormatException otherwise.
		this.commentData.userup = this.bUpDonw;
		int num = this.bUpDonw;
		if (num != 1) {
			if (num == -1) {
				this.commentData.down = (int.Parse(this.commentData.down) - this.bUpDonw).ToString();
			}
		}
		else {
			this.commentData.up = (int.Parse(this.commentData.up) + this.bUpDonw).ToString();
		}
		// Redrawing through SetCell hides the vote buttons and tints the label from the new
		// userup.
		this.SetCell(this.commentData);
	}
}
public class CommentData {
	public string comment_no;
	public string creature_no;
	public string up;
	public string down;
	public string user_nick;
	public string comment;
	public string reg_date;
	/// <summary>
	/// Player's own vote on this comment, read from "user_up": 1 for up, -1 for down, 0 for none;
	/// the three properties below derive from it.
	/// </summary>
	public int userup;
	private JSONNode jSONNode;
	public bool bReviewedUp {
		get {
			return this.userup == 1;
		}
	}
	public bool bReviewedDown {
		get {
			return this.userup == -1;
		}
	}
	public bool bDidUpDown {
		get {
			return this.userup != 0;
		}
	}
	public CommentData(JSONNode _jSONNode) {
		this.jSONNode = _jSONNode;
		this.comment_no = (string)this.jSONNode["comment_no"];
		this.creature_no = (string)this.jSONNode["creature_no"];
		this.up = (string)this.jSONNode["up"];
		this.down = (string)this.jSONNode["down"];
		this.user_nick = (string)this.jSONNode["user_nick"];
		this.comment = (string)this.jSONNode["comment"];
		this.reg_date = (string)this.jSONNode["reg_date"];
		this.userup = this.jSONNode["user_up"].AsInt;
	}
}
internal class ClientInfo_CreatureReview {
	/// <summary>
	/// Parsed on the first read of Data and then kept in this static field, so later changes to the
	/// client data string are not read again.
	/// </summary>
	private static JSONNode data;
	public static JSONNode Data {
		get {
			if (ClientInfo_CreatureReview.data == null) {
				ClientInfo_CreatureReview.data = JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("ClientInfo_CreatureReview"));
			}
			return ClientInfo_CreatureReview.data;
		}
	}
	public static int GetInputCoolTime() {
		return ClientInfo_CreatureReview.Data["CommentCoolTime"].AsInt;
	}
	public static int GetOnEnableCoolTime() {
		return ClientInfo_CreatureReview.Data["OnEnableUpdateCoolTime"].AsInt;
	}
	public static int GetInputRatingCoolTime() {
		return ClientInfo_CreatureReview.Data["RatingInputCoolTime"].AsInt;
	}
}
public class CommentDic_Character {
	private IUseCreature UsedCreature;
	/// <summary>
	/// One manager per character number, so each creature keeps its own comment lists, flags and
	/// time checkers.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, CommentMgr> dicComment = new System.Collections.Generic.Dictionary<int, CommentMgr>();
	public JSONNode AverageCreaturereview {
		get {
			return this.commentMgr.averageCreature;
		}
		set {
			this.commentMgr.averageCreature = value;
		}
	}
	public CommentMgr commentMgr {
		get {
			// The creature is looked up on every access, so switching the used creature switches
			// to that creature's manager.
			int charNo = this.UsedCreature.GetUsingCreature().mInfo.CharNo;
			if (this.dicComment.ContainsKey(charNo)) {
				return this.dicComment[charNo];
			}
			this.dicComment.Add(charNo, new CommentMgr());
			return this.dicComment[this.UsedCreature.GetUsingCreature().mInfo.CharNo];
		}
	}
	public CommentDic_Character(IUseCreature _UsedCreature) {
		this.UsedCreature = _UsedCreature;
	}
}
public class CommentMgr {
	/// <summary>
	/// Values are sums of BtnType flags, one from each tab row: UP 4 + TOTAL 1 = 5, UP 4 + ONE 2 =
	/// 6, LATE 8 + TOTAL 1 = 9, LATE 8 + ONE 2 = 10, with LATEST_ONE_MONTH following LATEST
	/// implicitly.
	/// </summary>
	public enum ORDER_TYPE {
		LATEST = 9,
		LATEST_ONE_MONTH,
		UP = 5,
		UP_ONE_MONTH = 6
	}
	public enum BtnType {
		BTN_TOTAL = 1,
		BTN_ONE = 2,
		BTN_UP = 4,
		BTN_LATE = 8
	}
	private CommentMgr.ORDER_TYPE _NowOrderType = CommentMgr.ORDER_TYPE.UP;
	/// <summary>
	/// Per-order flag marking that no further pages are fetched; the constructor seeds all four
	/// order types, so the NoMoreComment indexer finds a key for any of them.
	/// </summary>
	private System.Collections.Generic.Dictionary<CommentMgr.ORDER_TYPE, bool> bNomoreDic = new System.Collections.Generic.Dictionary<CommentMgr.ORDER_TYPE, bool>();
	/// <summary>
	/// Loaded comments per order type; an order has no entry until a non-empty JSON array is added
	/// for it.
	/// </summary>
	private System.Collections.Generic.Dictionary<CommentMgr.ORDER_TYPE, System.Collections.Generic.List<CommentData>> Dic_CommentData = new System.Collections.Generic.Dictionary<CommentMgr.ORDER_TYPE, System.Collections.Generic.List<CommentData>>();
	private CommonStruct.TimeChecker_ByCurrent timeChecker;
	public JSONNode averageCreature;
	public CommonStruct.TimeChecker_ByCurrent CoolTimeInputReview;
	public CommonStruct.TimeChecker_ByCurrent CoolTimeInputReviewPoint;
	public CommentMgr.ORDER_TYPE NowOrderType {
		get {
			return this._NowOrderType;
		}
		set {
			this._NowOrderType = value;
		}
	}
	public CommentData LastComment {
		get {
			// Requires a non-empty list for the current order: a missing list raises a
			// NullReferenceException and an empty one an ArgumentOutOfRangeException.
			return this.GetCommentDataList()[this.GetCommentDataList().Count - 1];
		}
	}
	public bool NoMoreComment {
		get {
			return this.bNomoreDic[this.NowOrderType];
		}
		set {
			this.bNomoreDic[this.NowOrderType] = value;
		}
	}
	public CommentMgr() {
		this.timeChecker = new CommonStruct.TimeChecker_ByCurrent(ClientInfo_CreatureReview.GetOnEnableCoolTime(), true);
		this.bNomoreDic.Add(CommentMgr.ORDER_TYPE.LATEST, false);
		this.bNomoreDic.Add(CommentMgr.ORDER_TYPE.LATEST_ONE_MONTH, false);
		this.bNomoreDic.Add(CommentMgr.ORDER_TYPE.UP, false);
		this.bNomoreDic.Add(CommentMgr.ORDER_TYPE.UP_ONE_MONTH, false);
		this.CoolTimeInputReview = new CommonStruct.TimeChecker_ByCurrent(ClientInfo_CreatureReview.GetInputCoolTime(), true);
		this.CoolTimeInputReviewPoint = new CommonStruct.TimeChecker_ByCurrent(ClientInfo_CreatureReview.GetInputRatingCoolTime(), true);
	}
	public void CommentReset() {
		// Keys are copied first so the loop writes through the indexer without enumerating the
		// live key collection.
		System.Collections.Generic.List<CommentMgr.ORDER_TYPE> list = new System.Collections.Generic.List<CommentMgr.ORDER_TYPE>(this.bNomoreDic.Keys);
		for (int i = 0; i < list.Count; i++) {
			this.bNomoreDic[list[i]] = false;
		}
	}
	public bool bDidILoad() {
		// Counts as loaded when the time checker's Check returns false, when the current order
		// already has comments, or when that order is flagged as exhausted;
		// ReciveCommentFromServer sends the enter request only when all three fail.
		return !this.timeChecker.Check() || (this.GetCommentDataList() != null && this.GetCommentDataList().Count > 0) || this.bNomoreDic[this.NowOrderType];
	}
	public System.Collections.Generic.List<CommentData> GetCommentDataList() {
		if (this.Dic_CommentData.ContainsKey(this._NowOrderType)) {
			return this.Dic_CommentData[this._NowOrderType];
		}
		return null;
	}
	internal void AddToListFromJSon(CommentMgr.ORDER_TYPE _lATEST, JSONNode jSONNode) {
		// Null or empty input creates no list, so GetCommentDataList keeps returning null for an
		// order that never received comments.
		if (jSONNode == null || jSONNode.Count == 0) {
			return;
		}
		System.Collections.Generic.List<CommentData> list;
		if (this.Dic_CommentData.ContainsKey(_lATEST)) {
			list = this.Dic_CommentData[_lATEST];
		}
		else {
			list = new System.Collections.Generic.List<CommentData>();
			this.Dic_CommentData.Add(_lATEST, list);
		}
		// New comments are appended after those already held, which is how paged loads extend the
		// list.
		for (int i = 0; i < jSONNode.Count; i++) {
			CommentData item = new CommentData(jSONNode[i]);
			list.Add(item);
		}
	}
	public void CommentClear() {
		this.Dic_CommentData.Clear();
		this.CommentReset();
	}
	public void AddToListFromJSon_WithClear(CommentMgr.ORDER_TYPE _lATEST, JSONNode jSONNode) {
		// Replaces the order's list rather than appending, and the flags of every order are reset,
		// not only this one.
		if (this.Dic_CommentData.ContainsKey(_lATEST)) {
			this.Dic_CommentData.Remove(_lATEST);
		}
		this.CommentReset();
		this.AddToListFromJSon(_lATEST, jSONNode);
	}
}
