/*
 * Runs at most one tutorial at a time and steps it through its focus targets. CheckTutorial can
 * start a tutorial by key, or on lobby start pick the first startable one that has a limit key. It
 * then shows a focus popup over each target once that target is active in the hierarchy. After the
 * last target is shown and its popup closed, the tutorial is marked finished locally. Its number
 * waits to be attached as "tutorial_no" to the next game API form. IsAbleContent treats content as
 * open when it has no tutorial, its tutorial is complete, or (by default) it is running.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using SimpleJSON;
using UnityEngine;

public class TutorialManager : SingleInstance<TutorialManager>
{
	/// <summary>
	/// Doing only advances a running tutorial; the other triggers may also start one.
	/// </summary>
	public enum TutorialStartTrigger
	{
		Doing,
		LobbyStart,
		StageResultStart,
		ScenarioResultStart
	}

	public enum TutorialExecuteBattleResult
	{
		None = 0,
		Win = 1,
		Lose = 2
	}

	public enum TutorialType
	{
		SUMMON_BTN = 1
	}

	public enum TUTORIAL_CONTENTS
	{
		CREATURE_EVOLUTION = 3
	}

	public enum eTutorialID
	{
		EQUIP_UPGRADE = 4
	}

	public enum ENUM_CURRENT_TUTORIAL_TYPE
	{
		TutorialStep10 = 10
	}

	// tutorial_focus_target: a JSON array of [key, index] focus targets.
	public class TutorialInfoData
	{
		public int No;
		public int Order;
		public string Key;
		public string LimitKey;
		public JSONNode TutorialTargetData;
		public List<ScenarioFocusInfo> FocusTarget = new List<ScenarioFocusInfo>();
		public TutorialExecuteBattleResult BattleResultStatus;
		public bool IsExitPopup;

		/// <summary>
		/// Integer columns are unboxed directly, so other column types throw. The focus array
		/// [["A",2],["B"]] gives two targets: "A" at index 2 and "B" at index 0.
		/// </summary>
		public TutorialInfoData(DataRow row)
		{
			No = (int)row["tutorial_no"];
			Order = (int)row["tutorial_order"];
			Key = (string)row["tutorial_key"];
			LimitKey = (string)row["tutorial_limit_key"];
			TutorialTargetData = JSON.Parse((string)row["tutorial_target_data"]);
			JSONNode focus = JSON.Parse((string)row["tutorial_focus_target"]);
			// A focus field that parses to null leaves FocusTarget empty.
			for (int i = 0; focus != null && i < focus.Count; i++)
				FocusTarget.Add(new ScenarioFocusInfo(focus[i][0].Value, focus[i].Count > 1 ? focus[i][1].AsInt : 0, true));
			BattleResultStatus = (TutorialExecuteBattleResult)(int)row["tutorial_execute_battle_result"];
			IsExitPopup = (int)row["tutorial_exit_popup"] == 1;
		}

		/// <summary>
		/// Orders ascending by Order, so Order 1 comes before Order 2.
		/// </summary>
		public class RecerseDisc_Tutorial : IComparer<TutorialInfoData>
		{
			public int Compare(TutorialInfoData x, TutorialInfoData y)
			{
				return x.Order.CompareTo(y.Order);
			}
		}
	}

	public TutorialInfoData ExecuteTutoData { get; private set; }

	// Next focus target of the running tutorial.
	int FocusStep;

	// Finished here but not yet in the player's Tutorial data.
	List<string> FinishList = new List<string>();
	/// <summary>
	/// Holds only one pending number; a later finish replaces one not yet sent.
	/// </summary>
	string SendTutorialNo;

	public bool IsRunningTutorial()
	{
		return ExecuteTutoData != null;
	}

	public bool IsRunningTutorial(int no)
	{
		return ExecuteTutoData != null && ExecuteTutoData.No == no;
	}

	/// <summary>
	/// Each enum overload compares its numeric value with the running tutorial's No.
	/// </summary>
	public bool IsRunningTutorial(TUTORIAL_CONTENTS no) { return IsRunningTutorial((int)no); }
	public bool IsRunningTutorial(eTutorialID no) { return IsRunningTutorial((int)no); }
	public bool IsRunningTutorial(ENUM_CURRENT_TUTORIAL_TYPE no) { return IsRunningTutorial((int)no); }

	/// <summary>
	/// Scans every tutorial for a matching No, and the last match seen wins. A number with no
	/// tutorial counts as open. With IsIncludeRunning false, a running tutorial still counts as
	/// closed.
	/// </summary>
	public bool IsAbleContent(int no, bool IsIncludeRunning = true)
	{
		TutorialInfoData info = null;
		foreach (TutorialInfoData data in SingleInstance<ClientDataManager>.Instance.getTutorialDicData().Values)
		{
			if (data.No == no)
				info = data;
		}
		return info == null || IsCompleteTutorial(info) || (IsIncludeRunning && IsRunningTutorial(no));
	}

	public bool IsAbleContent(TUTORIAL_CONTENTS no) { return IsAbleContent((int)no); }

	/// <summary>
	/// Complete if finished earlier in this session (FinishList) or already in the player's
	/// TutorialData under the number as a string.
	/// </summary>
	bool IsCompleteTutorial(TutorialInfoData info)
	{
		string no = info.No.ToString();
		return FinishList.Contains(no) || MonoSingleInstance<AccountManager>.Instance.Player.TutorialData.ContainsKey(no);
	}

	/// <summary>
	/// A tutorial can start only when nothing else is running and it is not complete. Its limit
	/// tutorial must also be complete, unless LimitKey is empty or names no known tutorial, in
	/// which case it starts freely.
	/// </summary>
	bool IsAbleStart(TutorialInfoData info)
	{
		if (ExecuteTutoData != null || IsCompleteTutorial(info))
			return false;

		TutorialInfoData limitInfo = null;
		if (string.IsNullOrEmpty(info.LimitKey) || !SingleInstance<ClientDataManager>.Instance.getTutorialDicData().TryGetValue(info.LimitKey, out limitInfo))
			return true;
		return IsCompleteTutorial(limitInfo);
	}

	// IsNextFrame waits a frame so the calling screen can set up its targets first.
	public bool CheckTutorial(string key = "", TutorialStartTrigger trigger = TutorialStartTrigger.Doing, bool IsNextFrame = false)
	{
		// A Doing trigger never starts a tutorial. With a key, only that tutorial is tried.
		// LobbyStart without a key takes the first startable entry in dictionary order that has a
		// LimitKey. The result triggers without a key start nothing.
		if (ExecuteTutoData == null && trigger != TutorialStartTrigger.Doing)
		{
			Dictionary<string, TutorialInfoData> tutorialDic = SingleInstance<ClientDataManager>.Instance.getTutorialDicData();
			TutorialInfoData info = null;
			if (!string.IsNullOrEmpty(key))
			{
				if (tutorialDic.TryGetValue(key, out info) && IsAbleStart(info))
					StartTutorial(info);
			}
			else if (trigger == TutorialStartTrigger.LobbyStart)
			{
				foreach (TutorialInfoData data in tutorialDic.Values)
				{
					if (!string.IsNullOrEmpty(data.LimitKey) && IsAbleStart(data))
					{
						StartTutorial(data);
						break;
					}
				}
			}
		}

		// The return value tells the caller whether a tutorial is running after this call.
		if (ExecuteTutoData == null)
			return false;

		if (IsNextFrame)
			StaticCoroutine.Instance.startStaticCoroutine(NextFrameRoutine());
		else
			CheckFocusStep();
		return true;
	}

	void StartTutorial(TutorialInfoData info)
	{
		ExecuteTutoData = info;
		// A newly started tutorial begins from its first focus target.
		FocusStep = 0;
	}

	IEnumerator NextFrameRoutine()
	{
		yield return null;
		CheckFocusStep();
	}

	// The tutorial ends once every target has been shown and the last focus closed.
	void CheckFocusStep()
	{
		// While a focus popup is open nothing advances; a later call moves on once it closes.
		if (ExecuteTutoData == null || PopupInstance<Popup_ScenarioFocus>.IsActive)
			return;

		// With two targets, calls show target 0 (step becomes 1), then target 1 (step becomes 2),
		// and the next call with no popup open finishes. With zero targets, the first check
		// finishes at once.
		if (FocusStep >= ExecuteTutoData.FocusTarget.Count)
		{
			FinishTutorial();
			return;
		}

		ScenarioFocusInfo focusInfo = ExecuteTutoData.FocusTarget[FocusStep];
		ScenarioTargetObj target = ScenarioTargetObj.ScenarioObj(focusInfo.FocusKey, focusInfo.FocusIndex);
		// A target that is missing or inactive leaves FocusStep unchanged, so a later call tries
		// it again.
		if (target != null && target.cachedGameObject.activeInHierarchy)
		{
			FocusStep++;
			PopupInstance<Popup_ScenarioFocus>.Show().AddObjectForScenario(target.cachedGameObject, null, true);
		}
	}

	void FinishTutorial()
	{
		// Recording the number in FinishList makes the tutorial count as complete before the
		// player's tutorial data includes it.
		string no = ExecuteTutoData.No.ToString();
		FinishList.Add(no);
		SendTutorialNo = no;

		// Popups are closed before ExecuteTutoData is cleared, while IsExitPopup can still be
		// read.
		if (ExecuteTutoData.IsExitPopup)
			SingleInstance<PopupManager>.Instance.ExitAllPopup(true);
		ExecuteTutoData = null;
	}

	// A battle scene has none of a tutorial's targets, so a running one is dropped unfinished.
	public void CheckAutoInitTutorial()
	{
		ExecuteTutoData = null;
	}

	// Downloads (full URLs) send no form, so the number waits for a game API request.
	public void CheckNetworkTutorialData(string strApi, ref Dictionary<string, string> datas)
	{
		if (string.IsNullOrEmpty(SendTutorialNo) || strApi.StartsWith("http"))
			return;

		// Remove comes first because Dictionary.Add throws on an existing key, so any caller's
		// value is replaced.
		datas.Remove("tutorial_no");
		datas.Add("tutorial_no", SendTutorialNo);
		// Clearing the number means it is attached to only one request.
		SendTutorialNo = null;
	}
}
