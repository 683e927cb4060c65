/*
 * Drives the battle clock label in one of two modes picked by stage mode: a count-up in
 * timerRutine or a one-second countdown in discountTimerRutine that can end the battle. setTime
 * must run first, because it seeds the current values and the iMaxTime pair that GetClearTime
 * subtracts from. startTimer then launches the matching coroutine, and setStop halts both the
 * coroutine and the label. Every clock change goes through setTimer, and the countdown also writes
 * shared flags on BattleDataManager on each tick.
 */
using System.Collections;
using System.Text;
using UnityEngine;

public class BattleTimer : Common_Cached
{
	/// <summary>
	/// Result of GetClearTime: left and right split the elapsed total as total / 60 and total % 60,
	/// and sec holds the whole total.
	/// </summary>
	public struct TimeLeftRight
	{
		public int left;

		public int right;

		public int sec;
	}

	public UISprite m_SpTimerBg;

	public UISprite m_SpStar;

	public UILabel timeLabel;

	private EncData _nowTimeLeft;

	private EncData _nowTimeRight;

	/// <summary>
	/// Set only by FinishTimer and never cleared here, so the time-out actions run at most once per
	/// instance.
	/// </summary>
	private bool timeOver;

	private bool isStop;

	public int iMaxTimeLeft;

	public int iMaxTimeRight;

	public int iTimeLimitStar = 60;

	private readonly string strValue1 = "0{0}";

	private readonly string strValue2 = "{0}";

	private readonly string strValue3 = "{0}:{1}";

	private CommonStruct.TimeChecker AdventureStarCheck = new CommonStruct.TimeChecker(60f);

	private int iCountStar = 60;

	private int nowTimeLeft
	{
		get
		{
			return EncryptManager.RevertEncInt(ref _nowTimeLeft);
		}
		set
		{
			_nowTimeLeft = EncryptManager.ConvertEncInt(value);
		}
	}

	private int nowTimeRight
	{
		get
		{
			return EncryptManager.RevertEncInt(ref _nowTimeRight);
		}
		set
		{
			_nowTimeRight = EncryptManager.ConvertEncInt(value);
		}
	}

	public bool IsTimeOver
	{
		get
		{
			return timeOver;
		}
	}

	public int NowTimeLeft
	{
		get
		{
			return nowTimeLeft;
		}
	}

	public int NowTimeRight
	{
		get
		{
			return nowTimeRight;
		}
	}

	public BattleTimer()
	{
		nowTimeLeft = 0;
		nowTimeRight = 0;
	}

	/// <summary>
	/// The background widens from 170 to 230 to make room for the star, and every call resets the
	/// star to its lit sprite.
	/// </summary>
	private void UseStar(bool bIs)
	{
		if (!bIs)
		{
			m_SpTimerBg.width = 170;
		}
		else
		{
			m_SpTimerBg.width = 230;
		}
		m_SpStar.spriteName = "star_on";
		m_SpStar.cachedGameObject.SetActive(bIs);
	}

	/// <summary>
	/// Besides stopping the coroutines, the flag makes later setTimer calls do nothing until
	/// startTimer clears it.
	/// </summary>
	public void setStop()
	{
		isStop = true;
		StopAllCoroutines();
	}

	/// <summary>
	/// Elapsed time is the max total minus the current total, each taken as left*60+right. Example:
	/// max 3:00 (180) and now 1:15 (75) give 105, so left 1, right 45, sec 105.
	/// </summary>
	public TimeLeftRight GetClearTime()
	{
		int num = nowTimeLeft * 60 + NowTimeRight;
		int num2 = iMaxTimeLeft * 60 + iMaxTimeRight;
		int num3 = num2 - num;
		TimeLeftRight result;
		result.left = num3 / 60;
		result.right = num3 % 60;
		result.sec = num3;
		return result;
	}

	public void setTime(int leftValue, int rightValue)
	{
		nowTimeLeft = leftValue;
		nowTimeRight = rightValue;
		iMaxTimeLeft = leftValue;
		iMaxTimeRight = rightValue;
		setTimer();
		UseStar(SingleInstance<BattleStageManager>.Instance.stageMode == BattleStageMode.ADVENTURE);
	}

	public void startTimer()
	{
		// Unity cannot start a coroutine on an inactive GameObject, so this does nothing until the
		// object is active.
		if (cachedGameObject.activeSelf)
		{
			isStop = false;
			switch (SingleInstance<BattleStageManager>.Instance.stageMode)
			{
			case BattleStageMode.ADVENTURE:
			case BattleStageMode.AdventDungeon:
			case BattleStageMode.ARENA_BATTLE:
			case BattleStageMode.RUMBLE_BATTLE:
			case BattleStageMode.GIANT_BATTLE:
			case BattleStageMode.GUILD_GREAT_BATTLE:
			case BattleStageMode.DAY_DUNGEON_BATTLE:
				// Starting by name lets the paired StopCoroutine end a previous run first, so only
				// one clock runs.
				StopCoroutine("discountTimerRutine");
				StartCoroutine("discountTimerRutine");
				break;
			default:
				StopCoroutine("timerRutine");
				StartCoroutine("timerRutine");
				break;
			}
		}
	}

	/// <summary>
	/// Gives each part a leading zero below 10 (5 becomes "05") and joins the parts as
	/// "left:right".
	/// </summary>
	private void setTimer()
	{
		if (!isStop)
		{
			StringBuilder strBuilder = CommonNew.StrBuilder;
			StringBuilder strBuilder2 = CommonNew.StrBuilder1;
			string text = string.Empty;
			string text2 = string.Empty;
			if (nowTimeLeft < 10)
			{
				strBuilder.AppendFormat(strValue1, nowTimeLeft);
			}
			else
			{
				strBuilder.AppendFormat(strValue2, nowTimeLeft);
			}
			text = strBuilder.ToString();
			if (nowTimeRight < 10)
			{
				strBuilder2.AppendFormat(strValue1, nowTimeRight);
			}
			else
			{
				strBuilder2.AppendFormat(strValue2, nowTimeRight);
			}
			text2 = strBuilder2.ToString();
			StringBuilder strBuilder3 = CommonNew.StrBuilder;
			strBuilder3.AppendFormat(strValue3, text, text2);
			timeLabel.text = strBuilder3.ToString();
		}
	}

	/// <summary>
	/// Count-up mode: each outer pass spends about one second of frame time sweeping right from 0
	/// to 99, then resets right and adds one to left, so left counts whole seconds.
	/// </summary>
	private IEnumerator timerRutine()
	{
		while (SingleInstance<PlayGameManager>.Instance.isPlayGameOn)
		{
			float timerCheck = 0f;
			while (true)
			{
				timerCheck += Time.deltaTime;
				if (timerCheck > 1f)
				{
					timerCheck = 1f;
				}
				float perc = timerCheck / 1f;
				nowTimeRight = (int)Mathf.Lerp(0f, 99f, perc);
				setTimer();
				if (timerCheck >= 1f)
				{
					break;
				}
				yield return null;
			}
			nowTimeRight = 0;
			nowTimeLeft++;
			setTimer();
			// Once left reaches 60, the shared dead-timer flag is set, and only if it was not
			// already set.
			if (!SingleInstance<BattleDataManager>.Instance.isDeadTimerCount && nowTimeLeft >= 60 && nowTimeRight >= 0)
			{
				SingleInstance<BattleDataManager>.Instance.isDeadTimerCount = true;
			}
		}
	}

	private void FinishTimer()
	{
		if (!timeOver)
		{
			timeOver = true;
			SingleInstance<BattleStageManager>.Instance.TimeOverBattleStatus();
			SingleInstance<BattleDataManager>.Instance.getSceneControl().requestAlianceAllDead();
		}
	}

	/// <summary>
	/// Countdown mode: on each tick, WaitForSeconds (scaled time) waits one second, then right
	/// drops by one and the label refreshes.
	/// </summary>
	private IEnumerator discountTimerRutine()
	{
		iTimeLimitStar = 0;
		while (SingleInstance<PlayGameManager>.Instance.isPlayGameOn)
		{
			// Borrow a minute before the wait: left 2 and right 0 become 1 and 60, which the
			// decrement below shows as 1:59.
			if (nowTimeLeft > 0 && nowTimeRight == 0)
			{
				nowTimeLeft--;
				nowTimeRight = 60;
			}
			yield return new WaitForSeconds(1f);
			nowTimeRight--;
			// iCountStar drops by one on each tick. Once it reaches zero, the star turns off and
			// the dead-timer flag stays true; before that, the flag is forced false on every tick.
			iCountStar--;
			setTimer();
			if (iCountStar <= 0)
			{
				m_SpStar.spriteName = "star_off";
				SingleInstance<BattleDataManager>.Instance.isDeadTimerCount = true;
			}
			else
			{
				SingleInstance<BattleDataManager>.Instance.isDeadTimerCount = false;
			}
			int battleModePreventDrawTimeLeft = SingleInstance<BattleDataManager>.Instance.BattleModePreventDrawTimeLeft;
			int battleModePreventDrawTimeRight = SingleInstance<BattleDataManager>.Instance.BattleModePreventDrawTimeRight;
			// At the configured draw-prevention time, three modes raise a flag and alert with that
			// time in seconds and the value times 100, e.g. 0.25 shows 25.
			if (nowTimeLeft == battleModePreventDrawTimeLeft && nowTimeRight == battleModePreventDrawTimeRight)
			{
				switch (SingleInstance<BattleStageManager>.Instance.stageMode)
				{
				case BattleStageMode.RUMBLE_BATTLE:
				case BattleStageMode.ARENA_BATTLE:
				case BattleStageMode.GUILD_GREAT_BATTLE:
				{
					SingleInstance<BattleDataManager>.Instance.IsBattleModeTimerDrawOn = true;
					int obj = (int)(SingleInstance<BattleDataManager>.Instance.BattleModePreventDrawValue * 100f);
					SingleInstance<BattleDataManager>.Instance.getSceneControl().ShowAlertLabel(CommonNew.StrBuilder1.AppendFormat(SingleInstance<StringManager>.Instance.getString("BattleModePreventDrawMent"), battleModePreventDrawTimeLeft * 60 + battleModePreventDrawTimeRight, obj).ToString(), Color.white, 50);
					break;
				}
				default:
					break;
				}
			}
			if (nowTimeLeft > 0)
			{
				continue;
			}
			if (nowTimeRight <= 30)
			{
				// Only in the last minute: at exactly 30 seconds, four modes get an alert, and
				// from there on the label stays red.
				if (nowTimeRight == 30)
				{
					switch (SingleInstance<BattleStageManager>.Instance.stageMode)
					{
					case BattleStageMode.ARENA_BATTLE:
					case BattleStageMode.RUMBLE_BATTLE:
					case BattleStageMode.GIANT_BATTLE:
					case BattleStageMode.GUILD_GREAT_BATTLE:
						SingleInstance<BattleDataManager>.Instance.getSceneControl().ShowAlertLabel(CommonNew.StrBuilder1.AppendFormat(SingleInstance<StringManager>.Instance.getString("BattleTimeOver"), nowTimeRight).ToString(), Color.white, 50);
						break;
					}
				}
				timeLabel.color = Color.red;
			}
			// At zero or below, FinishTimer ends the battle and the coroutine exits.
			if (nowTimeRight <= 0)
			{
				FinishTimer();
				break;
			}
		}
	}
}
