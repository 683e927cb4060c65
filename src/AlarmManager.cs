/*
 * Shows queued messages one at a time in a banner that slides down, stays for three seconds, then
 * slides back. PushAlarm only queues a message. A polling coroutine takes the oldest one when no
 * scenario tutorial is on, and IsEnableAlarm blocks a new banner until the current slide-out ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlarmManager : MonoSingleInstance<AlarmManager>
{
	private UILabel AlramLabel;
	private UISprite BgSprite;

	private GameObject ParentObj;
	private Transform ParentTrans;

	private List<string> WaitingAlarmMessageList = new List<string>();


	bool IsEnableAlarm = true;

	private float DefaultBgAlpha = 0.8f;

	protected override void Awake()
	{
		base.Awake();
		gameObject.layer = 31;
		UIPanel Panel = gameObject.AddComponent<UIPanel>();
		// The 4000 offset above the popup default depth makes the banner draw over popups.
		Panel.sortingOrder = SingleInstance<PopupManager>.Instance.DefaultDepth + 4000;

		ParentObj = NGUITools.AddChild(gameObject);
		ParentTrans = ParentObj.transform;

		AlramLabel = NGUITools.AddChild<UILabel>(ParentObj);
		AlramLabel.trueTypeFont = Resources.Load("Font/NotoSans-Bold", typeof(Font)) as Font;
		AlramLabel.fontSize = 26;
		AlramLabel.fontStyle = FontStyle.Italic;
		AlramLabel.depth = 14;
		AlramLabel.pivot = UIWidget.Pivot.Center;
		AlramLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
		AlramLabel.effectStyle = UILabel.Effect.Outline;
		AlramLabel.effectDistance = Vector2.one;
		AlramLabel.effectColor = new Color(0, 0, 0, 170f / 255f);
		AlramLabel.cachedTransform.localPosition = new Vector3(0f, -2f, 0f);

		BgSprite = NGUITools.AddChild<UISprite>(ParentObj);

		BgSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>("UI_Alarm_Atlas", "UI_Alarm_Atlas");

		BgSprite.width = SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth;
		BgSprite.height = BgSprite.atlas.GetSprite(BgSprite.spriteName).height;

		// Kept hidden until a message is shown; LabelEffectRoutine shows it and hides it again.
		ParentObj.SetActive(false);
	}

	void Start()
	{
		StartCoroutine(SearchAlarmRoutine());
	}

	public void PushAlarm(string Message)
	{
		WaitingAlarmMessageList.Add(Message);
	}

	IEnumerator SearchAlarmRoutine()
	{
		while (true)
		{
			if (SingleInstance<GameManager>.Instance.IsScenarioTutorialOn == false && IsEnableAlarm)
			{
				if (WaitingAlarmMessageList.Count > 0)
				{
					IsEnableAlarm = false;
					AlramLabel.text = WaitingAlarmMessageList[0];
					WaitingAlarmMessageList.RemoveAt(0);
					StartCoroutine(LabelEffectRoutine());
				}
			}

			// The poll runs every 15 seconds in PlayGameScene and every second elsewhere, so a
			// queued message there can wait up to 15 seconds.
			if (Scene.FocusSceneName.CompareTo("PlayGameScene") == 0)
				yield return new WaitForSeconds(15f);
			else
				yield return new WaitForSeconds(1f);
		}
	}


	IEnumerator LabelEffectRoutine()
	{
		float StartTime = Time.realtimeSinceStartup;
		ParentObj.SetActive(true);
		// With a defined screen height of 720 and a sprite height of 60, the start is 390 and the
		// end is 330, so the banner moves down by its own height.
		Vector3 StartPos = new Vector3(0f, SingleInstance<PopupManager>.Instance.DefineScreenHeight / 2 + BgSprite.height / 2);
		Vector3 EndPos = new Vector3(0f, SingleInstance<PopupManager>.Instance.DefineScreenHeight / 2 - BgSprite.height / 2);
		Vector3 GapPos = StartPos - EndPos;

		ParentTrans.localPosition = StartPos;
		while (true)
		{
			// Real time doubled reaches 1 after 0.5 s, so each slide takes half a second whatever
			// Time.timeScale is. In the 720/60 case, at 0.25 s the banner sits at 360.
			float Gap = Mathf.Min(1f, (Time.realtimeSinceStartup - StartTime) * 2f);
			ParentTrans.localPosition = StartPos - (GapPos * Gap);
			if (Gap >= 1)
				break;
			else
				yield return null;
		}
		yield return new WaitForSeconds(3f);
		StartTime = Time.realtimeSinceStartup;
		while (true)
		{
			float Gap = Mathf.Min(1f, (Time.realtimeSinceStartup - StartTime) * 2f);
			ParentTrans.localPosition = EndPos + (GapPos * Gap);
			if (Gap >= 1)
				break;
			else
				yield return null;
		}

		ParentObj.SetActive(false);
		IsEnableAlarm = true;
	}
}
