/*
 * Displays one special quest as a scroll-list row. Assigning specialQuest fills the labels,
 * progress gauge, repeat tip, reward icons and new badge from the quest and from the player's
 * progress and repeat counts. onInit must run before any assignment, because it builds the reward
 * icon cells that the setter fills and it hooks up the button. Pressing the button only forwards
 * this cell to buttonCallback, so the owner decides what a claim does.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;
using static CommonNew;

public class Cell_SpecialQuest : Common_Init
{
	#region [Inspector]
	[SerializeField] UILabel		titleLabel			= null;
	[SerializeField] UILabel		commentLabel		= null;
	[SerializeField] UILabel		timeLabel			= null;
	[SerializeField] UILabel		processLabel		= null;
	[SerializeField] UISprite		processGauge		= null;
	[SerializeField] UILabel		repeatTipLabel		= null;
	[SerializeField] UIButton		button				= null;
	[SerializeField] UISprite		processTitle		= null;
	[SerializeField] UILabel		processTitleLabel	= null;
	[SerializeField] UIGrid			rewardGrid			= null;
	[SerializeField] UISprite		newIconSprite		= null;
	#endregion [/Inspector]
	
	/// <summary>
	/// Assigning null stores it but leaves every widget showing the previous quest.
	/// </summary>
	public SpecialQuest specialQuest {
		get { return _specialQuest; }
		set {
			_specialQuest = value;
			if (_specialQuest != null) {
				titleLabel.text		= _specialQuest.title;
				commentLabel.text	= _specialQuest.comment;
				
				// A quest whose start date is before this cutoff shows no time label; otherwise
				// the label shows the end date through a localized format.
				var limitStartDate = DateTime.Parse("1970-01-02");
				if (_specialQuest.startDate < limitStartDate) {
					if (timeLabel.cachedGameObject.activeSelf) {
						timeLabel.cachedGameObject.SetActive(false);
					}
				} else {
					if (timeLabel.cachedGameObject.activeSelf == false) {
						timeLabel.cachedGameObject.SetActive(true);
					}
					timeLabel.text = StrBuilder.AppendFormat(
						SingleInstance<StringManager>.Instance.getString("SpecialQuestTimeDateRangeEndDate"),
						_specialQuest.endDateStr).ToString();
				}
				
				var player = MonoSingleInstance<AccountManager>.Instance.Player;
				var proCount = player.getSpecialQuestProcessCount(_specialQuest.no, _specialQuest.completeCount);
				// All repeats count as used when the player's repeat count reaches repeatCount; a
				// repeatCount of -1 never counts as used up.
				if (player.getSpecialQuestRepeatCount(_specialQuest.no) >= _specialQuest.repeatCount
					&& _specialQuest.repeatCount != -1) {
					button.cachedGameObject.SetActive(false);
					processTitle.cachedGameObject.SetActive(true);
					processTitleLabel.text = SingleInstance<StringManager>.Instance.getString("Complete");
					
					// A fully done quest shows completeCount out of completeCount and a full
					// gauge, whatever its stored progress is.
					processLabel.text = StrBuilder.AppendFormat(
						SingleInstance<StringManager>.Instance.getString("SpecialQuestCompleteProcess"),
						_specialQuest.completeCount, _specialQuest.completeCount).ToString();
					processGauge.fillAmount = 1.0f;
				} else {
					// The claim button and the in-progress title exclude each other. With
					// completeCount 5, a progress of 3 shows the title and fills the gauge to 0.6,
					// while a progress of 5 shows the button instead.
					button.cachedGameObject.SetActive(proCount >= _specialQuest.completeCount);
					processTitle.cachedGameObject.SetActive(proCount < _specialQuest.completeCount);
					processTitleLabel.text = SingleInstance<StringManager>.Instance.getString("QuestIng");
					
					processLabel.text = StrBuilder.AppendFormat(
						SingleInstance<StringManager>.Instance.getString("SpecialQuestCompleteProcess"),
						proCount, _specialQuest.completeCount).ToString();
					processGauge.fillAmount = (float)proCount / (float)_specialQuest.completeCount;
				}

				// Re-enabled first because a previous quest with repeatCount 1 may have hidden it
				// on this reused cell.
				repeatTipLabel.cachedGameObject.SetActive(true);
				if (_specialQuest.repeatCount == -1) {
					repeatTipLabel.text = SingleInstance<StringManager>.Instance.getString("SpecialQuestRepeatTip1");
				} else if (_specialQuest.repeatCount == 1) {
					repeatTipLabel.cachedGameObject.SetActive(false);
				} else {
					repeatTipLabel.text = StrBuilder.AppendFormat(
						SingleInstance<StringManager>.Instance.getString("SpecialQuestRepeatTip2"),
						_specialQuest.repeatCount).ToString();
				}

				// Only the first cellRewardList.Count rewards, five after onInit, are shown;
				// leftover icon cells are hidden, so rewards past the fifth are not displayed.
				for (var i = 0; i < cellRewardList.Count; i++) {
					if (i < _specialQuest.rewardList.Count) {
						cellRewardList[i].UserObj = _specialQuest.rewardList[i];
						cellRewardList[i].cachedGameObject.SetActive(true);
					} else {
						cellRewardList[i].cachedGameObject.SetActive(false);
					}
				}

				newIconSprite.cachedGameObject.SetActive(specialQuest.CachedIsNew);
			}
		}
	}

	private SpecialQuest		_specialQuest;
	/// <summary>
	/// Invoked with this cell when the button is pressed; Popup_SpecialQuest sets it to its reward
	/// request.
	/// </summary>
	public Action<Cell_SpecialQuest>	buttonCallback;
	List<Cell_ItemDefaultInfo>	cellRewardList;

	/// <summary>
	/// 초기화.
	/// </summary>
	protected override void onInit()
	{
		base.onInit();

		// add event
		var eventDlg = new EventDelegate(this, "onClickButton");
		button.onClick.Add(eventDlg);

		// Builds a fixed pool of five reward icons under rewardGrid at 80% scale, which the setter
		// reuses for every quest.
		cellRewardList = new List<Cell_ItemDefaultInfo>();
		for (var i = 0; i < 5; i++) {
			var cell_ItemDefault = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
			var defaultInfo = NGUITools.AddChild(rewardGrid.cachedGameObject, cell_ItemDefault).GetComponent<Cell_ItemDefaultInfo>();
			defaultInfo.cachedTransform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
			cellRewardList.Add(defaultInfo);

			defaultInfo.setItemInfo(true);
		}
		rewardGrid.Reposition();
	}

	#region [사용자 이벤트 함수]
	/// <summary>
	/// 버튼 클릭.
	/// </summary>
	private void onClickButton()
	{
		if (buttonCallback != null) {
			buttonCallback (this);
		}
	}
	#endregion [/사용자 이벤트 함수]
}
