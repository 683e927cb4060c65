/*
 * Shows one friend's advent boss in a list. While enabled, it polls the boss state every half
 * second. Each poll grays the widget and switches the shader when the state is NONE, and shows the
 * button that matches the state. Reward and remove both call the complete API; on success the cell
 * slides 900 units right while a touch-blocking popup is shown. When the slide finishes, the boss
 * is removed from the owner list, the list is refreshed, and the friend boss count is written to
 * the dungeon data and the lobby contents. Ready-battle opens the entry popup or shows a message
 * for a server error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Cell_FriendsAdvent : Cell_Base,IUseShaderChanger,IUseAdventBossInfo,IUseCreature {
	private CommonClass.ShaderChanger _shaderchanger;
	private int miIndexShader;
	private AdventBossData BossData;
	public AdventBossData BossInfo {
		get {
			return BossData;
		}
	}
	public Ctrl_Widget ctrlWidget;
	public Cell_ItemDefaultInfo cellItemInfo;

	private CommonClass.DicObjects<UILabel> dicLabel;
	private CommonClass.DicObjects<UISprite> dicSprite;

	CommonClass.StateControlGameObject stateCtrl;

	void Awake()
	{
		// The state controller must exist before StateUpdate runs, which is why it is created in
		// Awake.
		stateCtrl = new CommonClass.StateControlGameObject (this.gameObject);
	}
	private CommonClass.DicObjects<UILabel> DicLabel{
		get{
			if (dicLabel == null) {
				dicLabel = new CommonClass.DicObjects<UILabel> (this);
			}
			return dicLabel;
		}
	}
	private CommonClass.DicObjects<UISprite> DicSprite{
		get{
			if (dicSprite == null) {
				dicSprite = new CommonClass.DicObjects<UISprite> (this);
			}
			return dicSprite;
		}
	}
	AdventDungeonBossInfo adventBossInfo;
	public AdventDungeonBossInfo AdventBossInfo{
		get{
			if (adventBossInfo == null) {
				adventBossInfo = GetComponentInChildren<AdventDungeonBossInfo>();
			}
			return adventBossInfo;
		}
	}

	TweenPosition tweenPlay;
	protected override void onStart ()
	{
		base.onStart ();
		tweenPlay = GetComponent<TweenPosition> ();
		// The finish handler is bound by its method name, so renaming onTweenScaleFinish silently
		// breaks the removal step.
		tweenPlay.AddOnFinished (new EventDelegate (this, "onTweenScaleFinish"));
	}
	AdventBossData.BossState originState = AdventBossData.BossState.NONE;
	void OnEnable()
	{
		originState = AdventBossData.BossState.NONE;
		StartCoroutine (CheckStateUpdate ());
	}
	/// <summary>
	/// Polls only after SetCell has supplied data, so the buttons follow state changes made
	/// elsewhere without a new SetCell call.
	/// </summary>
	IEnumerator CheckStateUpdate()
	{
		while (true) {
			if (BossData != null) {
				StateUpdate ();
				originState = BossData.State;
			}
			yield return new WaitForSeconds (0.5f);
		}
	}
	public override void SetCell (object data)
	{
		BossData = data as AdventBossData;
		originState = AdventBossData.BossState.NONE;
		cellItemInfo.UserObj = BossData.MascotCreature;
		StateUpdate ();
	}
	public void StateUpdate()
	{
		// NONE gives gray colour and shader index 1, read back through iIndexShader; every other
		// state gives white and index 0.
		ctrlWidget.color = BossData.State != AdventBossData.BossState.NONE ? Color.white : Color.gray;
		ctrlWidget.Execute ();
		if (BossData.State == AdventBossData.BossState.NONE) {
			miIndexShader = 1;
		} else {
			miIndexShader = 0;
		}
		// Record is always on. Each of the other four buttons is on only for its own state, and
		// since the states are distinct, at most one of them shows at a time.
		stateCtrl.EnableThisKeyOnly ("btn_Record");
		stateCtrl.EnDisableThisKey ("btn_ReadyBattleGray",BossData.State == AdventBossData.BossState.CAL_TOTAL);
		stateCtrl.EnDisableThisKey ("btn_ReadyBattle",BossData.State == AdventBossData.BossState.BATTLE);
		stateCtrl.EnDisableThisKey ("btn_GetReward",BossData.State == AdventBossData.BossState.SUC);
		stateCtrl.EnDisableThisKey ("btn_RemoveIndex",BossData.State == AdventBossData.BossState.FAIL);

		AdventBossInfo.Do ();
	}

	public void OnClickBattleWhenCalck()
	{
		PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("Msg_AdventBoss_Calcing"));
	}

	public void OnClickRecord()
	{
		PopupInstance<Popup_AdventDamageRank>.Show ().SetPopup(BossInfo);
	}

	public void OnClickReward()
	{
		var dicParam = new Dictionary<string,string> ();
		dicParam.Add ("boss_id",BossInfo.BossID.ToString());
		SingleInstance<NetworkManager>.Instance.requestApi ("game_special_dungeon/advent_dungeon_boss_complete.php", dicParam, ResponeBossReward, Popup_Loading.LoadingType.Basic);
	}

	/// <summary>
	/// A reply without advent_dungeon does nothing. Otherwise the slide-out is started through
	/// ResponeRemoveIndex with a null argument, and the result popup is shown.
	/// </summary>
	void ResponeBossReward(SimpleJSON.JSONNode obj){
		SimpleJSON.JSONNode node = obj ["advent_dungeon"];
		if (node == null) {
			return;
		}
		ResponeRemoveIndex (null);
		PopupInstance<Popup_AdventBossResult>.Show ().SetPopup (node, true,true);
	}

	public void OnClickRemoveIndex()
	{
		var dicParam = new Dictionary<string,string> ();
		dicParam.Add ("boss_id",BossInfo.BossID.ToString());
		SingleInstance<NetworkManager>.Instance.requestApi ("game_special_dungeon/advent_dungeon_boss_complete.php", dicParam, ResponeRemoveIndex, Popup_Loading.LoadingType.Basic);

	}

	/// <summary>
	/// The reply is not read. Popup_Prevent blocks input until onTweenScaleFinish hides it, and the
	/// slide starts from wherever the cell currently is.
	/// </summary>
	void ResponeRemoveIndex(SimpleJSON.JSONNode obj){
		PopupInstance<Popup_Prevent>.Show ();
		tweenPlay.from = cachedTransform.localPosition;
		tweenPlay.to = cachedTransform.localPosition + new Vector3 (900, 0);
		tweenPlay.PlayForward ();
	}

	/// <summary>
	/// Resets the tween for the cell's next use, then drops this boss from the owner list and
	/// refreshes it. For example, three bosses become two, and 2 is stored as the count in both
	/// places.
	/// </summary>
	void onTweenScaleFinish(){
		PopupInstance<Popup_Prevent>.Hide ();
		tweenPlay.ResetToBeginning ();
		if (Owner.IHaveListObj != null) {
			Owner.IHaveListObj.List.Remove (BossData);
		}
		Owner.InvalidateObj (Owner.IHaveListObj);
		if (Owner.IHaveListObj != null) {
			SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon ().FriendBossCount = Owner.IHaveListObj.List.Count;
			if (MonoSingleInstance<AccountManager>.Instance.Player.myLobbyContents ["advent_dungeon"] != null) {
				MonoSingleInstance<AccountManager>.Instance.Player.myLobbyContents ["advent_dungeon"] ["friend_boss_count"].AsInt = SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon ().FriendBossCount;
			}
		}
	}

	public void OnClickReadyBattle()
	{
		var dicParam = new Dictionary<string,string> ();
		dicParam.Add ("boss_id",BossInfo.BossID.ToString());
		SingleInstance<NetworkManager>.Instance.requestApi ("game_special_dungeon/advent_dungeon_boss_battle_ready.php", dicParam, ResponeEnterBossReady, Popup_Loading.LoadingType.Basic);
	}
	void ResponeEnterBossReady(SimpleJSON.JSONNode obj){

		// NOT_FRIEND_BOSS closes the friend list and stops. Every other error code, known or not,
		// falls through to refresh this boss from the user_boss_info in the reply.
		if (obj ["error"] != null) {
			switch (obj ["error"].Value) {
			
			case "INVALID_DUNGEON":
				PopupInstance<Popup_Message>.Show ().setMessage (SingleInstance<StringManager>.Instance.getString ("MSG_ERROR_DAYDUNGEONOUT"));
				break;
			case "BOSS_END":
				PopupInstance<Popup_Message>.Show ().setMessage (SingleInstance<StringManager>.Instance.getString ("MSG_ERROR_BOSS_END"));
				break;
			case "NO_REST_JOIN_BOSS":
				PopupInstance<Popup_Message>.Show ().setMessage (SingleInstance<StringManager>.Instance.getString ("MSG_ERROR_NO_REST_JOIN_BOSS"));
				break;
			case "NO_REMAIN_HP":
				PopupInstance<Popup_Message>.Show ().setMessage (SingleInstance<StringManager>.Instance.getString ("MSG_ERROR_NO_REMAIN_HP"));
				break;
			case "NOT_FRIEND_BOSS":
				PopupInstance<Popup_Message>.Show ().setMessage (SingleInstance<StringManager>.Instance.getString ("MSG_ERROR_FRIEND_DELETE"));
				PopupInstance<Popup_FriendAdventList>.ActivePopup ().ClickExit (true);
				return;
			}
			BossInfo.UpdateJson (obj ["advent_dungeon"] ["user_boss_info"]);
			return;
		}
		PopupInstance<Popup_AdventDungeonEnter>.Show ().SetPopup(BossInfo.BossID,BossInfo);
	}

	#region IUseShaderChanger implementation

	public int iIndexShader ()
	{
		return miIndexShader;
	}

	#endregion

	#region IUseCreature implementation
	/// <summary>
	/// Children looking for IUseCreature get the dungeon-wide boss creature, not this row's mascot.
	/// </summary>
	public Creature GetUsingCreature ()
	{
		return SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().BossCreature;
	}
	#endregion
}
