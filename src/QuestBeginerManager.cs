/*
 * Runs one beginner quest guide at a time, held in TargetBeginer, which also drives IsRunning. A
 * guide with a link error shows a message and is dropped. Otherwise a popup highlights its quick
 * targets. On the last step, the callback can start a coroutine that waits for IsShowExtraBeginer
 * before it shows the extra guide.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class QuestBeginerManager : MonoSingleInstance<QuestBeginerManager>
{
	private QuestBeginer TargetBeginer = null;
	public bool IsRunning
	{
		get
		{
            return !(TargetBeginer == null);
		}
	}

	public bool IsShowExtraBeginer { get; set; }

	private bool _WaitForExtraGuideShow = false;
	public bool WaitForExtraGuideShow { get { return _WaitForExtraGuideShow; } }

	public void StartQuestBeginer(QuestBeginer beginer)
	{
		IsShowExtraBeginer = false;
		TargetBeginer = beginer;
		if (TargetBeginer.IsLinkQuestMessage == true)
		{
			string message = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("QuestBeginerLinkError"), beginer.LinkQuest.QuestTitle).ToString();
			PopupInstance<Popup_Message>.Show().setMessage(message, null);

			// Clearing the guide here makes IsRunning report false after the error message.
			TargetBeginer = null;
		}
		else
			CheckForQuestBeginer();
	}

	public bool CheckForQuestBeginer()
	{
		if (TargetBeginer != null)
		{
			List<QuestBeginer.QuestQuickData> QuestQuicks = TargetBeginer.QuestQuick();
			bool isLast = TargetBeginer.IsLast;
			// A null or empty quick list ends the guide and returns false.
			if (QuestQuicks != null && QuestQuicks.Count > 0)
			{
				Popup_QuestBeginer popup = PopupInstance<Popup_QuestBeginer>.Show();
				for (int i = 0; i < QuestQuicks.Count; i++)
				{
					EventDelegate callback = null;
					// Only the last step's targets get EndCallback, bound by method name, so the
					// extra-guide check runs after the final target.
					if (isLast == true)
						callback = new EventDelegate(this, "EndCallback");

                    ScenarioTargetObj target = ScenarioTargetObj.ScenarioObj(QuestQuicks[i].Key, QuestQuicks[i].Index);
                    if(target != null)
                        popup.AddObject(target.cachedGameObject, callback, true, true);
				}
				
				return true;
			}
			else
				TargetBeginer = null;
		}
		
		return false; 
	}

	public int CheckForLink()
	{
		// Gives 0 when no guide is active or its link quest isn't complete.
		if (TargetBeginer != null && TargetBeginer.IsLinkQuestComplete == true)
			return TargetBeginer.LinkQuestNo;

		return 0;
	}

	private void EndCallback()
	{
		if (TargetBeginer.IsExtraGuide == true)
		{
			StartCoroutine(ExtraRoutine(TargetBeginer));
		}
	}

	private IEnumerator ExtraRoutine(QuestBeginer TargetBeginer)
	{
		_WaitForExtraGuideShow = true;
		// Checks once per frame until outside code sets IsShowExtraBeginer; WaitForExtraGuideShow
		// stays true meanwhile.
		while(IsShowExtraBeginer == false)
			yield return null;

		IsShowExtraBeginer = false;
		_WaitForExtraGuideShow = false;
		PopupInstance<Popup_BeginnerExtraGuide>.Show().ExtraGuideNo = TargetBeginer.ExtraGuide;
		this.TargetBeginer = null;
	}
}
