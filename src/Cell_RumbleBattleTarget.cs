/*
 * Shows one opponent the player can battle: nickname, points, battle power summed from the
 * opponent's creatures, and the victory reward. The reward label adds the bonus rate that
 * Cell_GameEvent reports through GameEventRate. That method re-applies RewardCount so the label
 * follows the current rate.
 */
using UnityEngine;

public class Cell_RumbleBattleTarget : Common_Init
{
	public UILabel NickLabel;
	public UILabel RankLabel;
	public UILabel BattlePointLabel;
	public UILabel VictoryRewardLabel;
	/// <summary>
	/// Set in onInit to the reward label's parent, so onInit must run before RewardCount is first
	/// assigned.
	/// </summary>
	private GameObject RewardObj;
	public UIButton BattleBtn;
	public Cell_GameEvent GameEventCell;

	private CommonPrice BattleStaminaPrice;

	private User _TargetUser;
	public User TargetUser { get { return _TargetUser; } set {
			_TargetUser = value;

			// A null user is stored but the labels keep their old text.
			if(_TargetUser != null)
			{
				NickLabel.text = TargetUser.NickName;
				RankLabel.text = CommonNew.StrBuilder.AppendFormat("{0}pt", TargetUser.RoyalRumbleData.Point).ToString();
				BattlePointLabel.text = UserBag.getBattlePointCreatureList(TargetUser.Bag.CreatureList).ToString();
			}

		} }
	private int _RewardCount = 0;
	public int RewardCount { get { return _RewardCount; } set {
			_RewardCount = value;

			// The bonus is rounded down: 100 at rate 0.5 shows 150, and 10 at rate 0.15 shows 11,
			// because 1.5 floors to 1.
			int targetReward = _RewardCount + Mathf.FloorToInt(_RewardCount * EventRate);
			VictoryRewardLabel.text = (targetReward).ToString();
			NGUIManager.WidgetsSort(RewardObj, 3, UIWidget.Pivot.Center);
		} }
	public CommonPrice Stamina { get { return BattleStaminaPrice; } }

	bool IsHotEvent = false;
	float EventRate = 0.0f;

	protected override void onInit()
	{
		base.onInit();

		BattleStaminaPrice = GetComponentInChildren<CommonPrice>();
		RewardObj = VictoryRewardLabel.cachedTransform.parent.gameObject;

		GameEventCell.EventType = GameEvent.ENUM_EVENT_TYPE.BATTLE_MODE_REWARD_UP;
		GameEventCell.EventCallback = GameEventRate;
	}

	private void GameEventRate(float rate)
	{
		EventRate = rate;
		// Self-assignment re-runs the setter so the label picks up the new rate.
		RewardCount = RewardCount;
	}
}
