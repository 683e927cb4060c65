/*
 * Draws one battle mode's entry in a mode list: a title sprite, a Spine animation, a status line,
 * a "new" marker and a lock overlay. Setting UserBattleMode does all the drawing. The countdown
 * coroutine, the server response and UpdateBattleMode redraw the cell by assigning that property
 * to itself. When the giant battle cannot be entered, TimeRoutine writes the remaining time into
 * the title every half second, asks for fresh giant data once the time runs out, and uses
 * IsPlayRoutine to keep a second countdown from starting. A locked mode replaces its status line
 * with the stage that unlocks it.
 */
using System;
using UnityEngine;
using Spine.Unity;
using System.Collections;

public class Cell_BattleMode : Common_Init
{
	private BattleMode _UserBattleMode;

	public UISprite NewIcon;

	public SkeletonAnimation Spine;
	public UISprite TitleSprite;

	private UIButton _Button;
	public UIButton Button
	{
		get { return _Button; }
	}

	public UILabel ModeTitle;
	public UISprite ModeBg;
	public UISprite LockSprite;

	private CommonMode _Mode;

	/// <summary>
	/// True from TimeRoutine's first step until it ends; onEnter reads it to resume the countdown,
	/// and the setter reads it to avoid starting a second one.
	/// </summary>
	private bool IsPlayRoutine = false;

	[SerializeField]
	private UISprite DimSprite;

	protected override void onInit()
	{
		base.onInit();
		this._Button = this.GetComponent<UIButton>();
		// The iterator is resumed by onEnter; the giant branch creates a new one when none runs.
		this.Routine = this.TimeRoutine();
	}

	/// <summary>
	/// Unity halts coroutines when the object is disabled, so on enter the same countdown iterator
	/// is resumed if it had not finished.
	/// </summary>
	protected override void onEnter()
	{
		base.onEnter();
		this.UpdateNewIcon();
		if (IsPlayRoutine)
		{
			StartCoroutine(Routine);
		}
	}

	/// <summary>
	/// The marker shows when the mode's daily use counter is zero; arena also needs
	/// IsAbleContentDay. A locked mode never shows it, and with no mode set it stays hidden.
	/// </summary>
	private void UpdateNewIcon()
	{
		bool isNewIcon = false;
		if (UserBattleMode != null)
		{
			switch (UserBattleMode.ModeType)
			{
				case BattleMode.ENUM_BATTLE_MODE_TYPE.GIANT_BATTLE:
					{ isNewIcon = MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData.GiantDailyTryCount == 0; }
					break;
				case BattleMode.ENUM_BATTLE_MODE_TYPE.GATE_DEFENCE:
					{ isNewIcon = MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.UserArenaCount == 0; }
					break;
				case BattleMode.ENUM_BATTLE_MODE_TYPE.ARENA_BATTLE:
					{
						isNewIcon = UserBattleMode.IsAbleContentDay;
						if (isNewIcon)
						{
							isNewIcon = MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.UserArenaCount == 0;
						}
					}
					break;
				case BattleMode.ENUM_BATTLE_MODE_TYPE.RUMBLE_BATTLE:
					{ isNewIcon = MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.DailyCount == 0; }
					break;
			}
		}
		if (!IsEnableContent)
		{
			isNewIcon = false;
		}

		NewIcon.cachedGameObject.SetActive(isNewIcon);
	}

	/// <summary>
	/// The lock icon and the dim cover both follow IsEnableContent, so a cell with no mode is drawn
	/// locked.
	/// </summary>
	protected void UpdateContentEnable()
	{
		LockSprite.cachedGameObject.SetActive(!IsEnableContent);
		DimSprite.cachedGameObject.SetActive(!IsEnableContent);
	}

	public BattleMode UserBattleMode
	{
		get
		{
			return this._UserBattleMode;
		}

		set
		{
			this._UserBattleMode = value;

			if (this.UserBattleMode != null)
			{
				// Sprite and Spine numbers are rumble 1, arena 2, giant 3 and gate defence 4; any
				// other type uses its enum value plus one. The giant battle therefore gets
				// "battle_title_03" and the Spine key "BattleMode_3".
				var _TempType = (int)UserBattleMode.ModeType + 1;
				var btnType = UserBattleMode.ModeType;
				switch (btnType)
				{
					case BattleMode.ENUM_BATTLE_MODE_TYPE.RUMBLE_BATTLE: _TempType = 1; break;
					case BattleMode.ENUM_BATTLE_MODE_TYPE.GATE_DEFENCE: _TempType = 4; break;
					case BattleMode.ENUM_BATTLE_MODE_TYPE.ARENA_BATTLE: _TempType = 2; break;
					case BattleMode.ENUM_BATTLE_MODE_TYPE.GIANT_BATTLE: _TempType = 3; break;
				}
				this.TitleSprite.spriteName = CommonNew.StrBuilder.AppendFormat("battle_title_0{0}", _TempType).ToString();
				var modeType = CommonNew.StrBuilder.AppendFormat("BattleMode_{0}", _TempType).ToString();
				SingleInstance<SpineManager>.Instance.ChangeSpine(this.Spine, modeType);
				this.Spine.state.SetAnimation(0, "play", true);


				btnType = this.UserBattleMode.ModeType;
				switch (btnType)
				{
					case BattleMode.ENUM_BATTLE_MODE_TYPE.RUMBLE_BATTLE:
						{
							int remainCount = MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.RemainCount;
							// While free tries remain, the title shows the remaining and maximum
							// counts, for example 2 and 5; at zero it shows the paid-entry text.
							if (remainCount > 0)
							{
								int maxCount = MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.MaxCount;
								this.ModeTitle.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("BattleModeUserBattleFreeCount"), remainCount, maxCount).ToString();
							}
							else
							{
								this.ModeTitle.text = SingleInstance<StringManager>.Instance.getString("BattleModeUserBattleCashCount");
							}
						}
						break;
						
					case BattleMode.ENUM_BATTLE_MODE_TYPE.ARENA_BATTLE:
						{
							if (this.UserBattleMode.IsAbleContentDay == true)
							{
								int remainCount = MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.RemainCount;
								if (remainCount > 0)
								{
									int maxCount = MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.MaxInCount;
									this.ModeTitle.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("BattleModeUserBattleFreeCount"), remainCount, maxCount).ToString();
								}
								else
								{
									this.ModeTitle.text = SingleInstance<StringManager>.Instance.getString("BattleModeUserBattleCashCount");
								}
							}
							else
							{
								this.ModeTitle.text = SingleInstance<StringManager>.Instance.getString("BattleModeDisalbeArena");
							}
						}
						break;
						
					case BattleMode.ENUM_BATTLE_MODE_TYPE.GIANT_BATTLE:
						{
							var GiantRemainTime = MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData.GiantRemainTime;
							// The giant battle can be entered only while the remaining time is not
							// negative and the giant still has HP. Otherwise the countdown shows
							// the wait, unless one is already running.
							if (GiantRemainTime >= 0 && MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData.GiantNowHp > 0)
							{
								this.ModeTitle.text = SingleInstance<StringManager>.Instance.getString("BattleModeEnableGiantBattle");
							}
							else
							{
								if (!IsPlayRoutine)
								{
									Routine = TimeRoutine();
									StartCoroutine(Routine);
								}
							}
						}
						break;
						
					case BattleMode.ENUM_BATTLE_MODE_TYPE.GATE_DEFENCE:
						{
							var GateNo = MonoSingleInstance<AccountManager>.Instance.Player.GateNo;
							// Gate 1 has its own text; other gates show the number before it, so
							// GateNo 5 shows 4. Decrementing the local copy leaves the player data
							// unchanged.
							if (GateNo == 1)
							{
								this.ModeTitle.text = SingleInstance<StringManager>.Instance.getString("BattleModeFirstGateDefence");
							}
							else
							{
								var Str = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("BattleModeGateDefence"), --GateNo);
								this.ModeTitle.text = Str.ToString();
							}
						}
						break;
				}

				// This runs after the per-mode text, so the lock message with the unlocking
				// stage's main and sub numbers replaces it. Without a matching open-content entry,
				// the per-mode text stays but the locked animation still plays.
				if (IsEnableContent == false)
				{
					this.Spine.state.SetAnimation(0, "play2", true);

					var openContent = SingleInstance<ClientDataManager>.Instance.getOpenContent(this.UserBattleMode.ModeType.ToString());
					if (openContent != null)
					{
						var Str = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("BattleModeContentLock"), openContent.StageMainNo, openContent.StageSubNo);
						this.ModeTitle.text = Str.ToString();
					}
				}
			}
			this.UpdateNewIcon();
			this.UpdateContentEnable();
		}
	}

	private IEnumerator TimeRoutine()
	{
		IsPlayRoutine = true;
		while (true)
		{
			var IsBreak = false;
			// Only the giant battle has a countdown; for every other type the loop just waits
			// again.
			switch (this.UserBattleMode.ModeType)
			{
				case BattleMode.ENUM_BATTLE_MODE_TYPE.GIANT_BATTLE:
					var GiantRemainTime = MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData.GiantRemainTime;
					if (GiantRemainTime < 0)
					{
						IsBreak = true;
						// The loop ends after asking for fresh giant data; either of the two
						// callbacks redraws the cell when the data arrives.
						Popup_GiantBattle.UpdateGiantBattleData(ResponseGiantBattle, UpdateBattleMode);
					}
					else
					{
						// TimeSpan splits the seconds, so 3725 becomes 1 h 2 min 5 s; whole days
						// are not included in the shown hours.
						var DeltaTime = TimeSpan.FromSeconds(GiantRemainTime);
						this.ModeTitle.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("BattleModeWaitGiantBattle"), DeltaTime.Hours, DeltaTime.Minutes, DeltaTime.Seconds).ToString();
					}
					break;
			}

			if (IsBreak)
			{
				break;
			}
			yield return new WaitForSeconds(0.5f);
		}
		// Assigning the property to itself is intended: the setter redraws everything. IsPlayRoutine
		// is still set, so the redraw starts no new countdown before the fresh giant data arrives.
		this.UserBattleMode = this.UserBattleMode;
		IsPlayRoutine = false;
	}

	private void ResponseGiantBattle(SimpleJSON.JSONNode data)
	{
		UpdateBattleMode();
	}

	private void UpdateBattleMode()
	{
		this.UserBattleMode = this.UserBattleMode;
	}

	private IEnumerator Routine;

	/// <summary>
	/// Returns a fixed number for each of the four mode types and -1 for any other type.
	/// IsEnableContentNo reads it for the current mode and needs UserBattleMode set.
	/// </summary>
	public static int IsEnableBattleContentNo(BattleMode.ENUM_BATTLE_MODE_TYPE Type)
	{
		switch (Type)
		{
			case BattleMode.ENUM_BATTLE_MODE_TYPE.ARENA_BATTLE:
				return 12;
			case BattleMode.ENUM_BATTLE_MODE_TYPE.RUMBLE_BATTLE:
				return 9;
			case BattleMode.ENUM_BATTLE_MODE_TYPE.GIANT_BATTLE:
				return 11;
			case BattleMode.ENUM_BATTLE_MODE_TYPE.GATE_DEFENCE:
				return 6;
		}
		return -1;
	}

	public int IsEnableContentNo
	{
		get
		{
			return IsEnableBattleContentNo(UserBattleMode.ModeType);
		}
	}

	/// <summary>
	/// The unlock state comes from the player's open-content check, keyed by the mode type's name;
	/// it is false when no mode is set.
	/// </summary>
	protected bool IsEnableContent
	{
		get
		{
			if (UserBattleMode != null)
			{
				return MonoSingleInstance<AccountManager>.Instance.Player.IsOpenContent(UserBattleMode.ModeType.ToString());
			}
			return false;
		}
	}
}
