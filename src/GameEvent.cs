/*
 * Parses one game event from server JSON: its number, type, rate, and start and end dates
 * converted through GameManager. IsEnableEvent checks GameManager's current time against that
 * window.
 */
using System;
using SimpleJSON;

// Rate is a percent.
public class GameEvent
{
	public enum ENUM_EVENT_TYPE
	{
		/// <summary>
		/// As the first member, none is the default value 0.
		/// </summary>
		none,
		CREATURE_EXP_UP,
		EQUIP_EXP_UP,
		BATTLE_MODE_REWARD_UP,
		CREATURE_SKILL_UP_DISCOUNT_PRICE,
		DAYDUNGEON_DISCOUNT_STAMINA,
		EVOLUTION_ALL_DISCOUNT,
		EVOLUTION_GOLD_DISCOUNT,
		EVOLUTION_EVOSTONE_DISCOUNT,
		TRANSMISSION_ALL_DISCOUNT,
		TRANSMISSION_GOLD_DISCOUNT,
		TRANSMISSION_GARNET_DISCOUNT,
		LIMITBREAK_ALL_DISCOUNT,
		LIMITBREAK_GOLD_DISCOUNT,
		LIMITBREAK_GARNET_DISCOUNT,
	}

	public GameEvent(JSONNode data)
	{
		EventNo = data["event_no"].AsInt;
		// Throws if event_type names no ENUM_EVENT_TYPE member.
		EventType = (ENUM_EVENT_TYPE)Enum.Parse(typeof(ENUM_EVENT_TYPE), data["event_type"].Value);
		Rate = data["rate"].AsInt;
		StartDate = SingleInstance<GameManager>.Instance.ConvertToDateTime(data["start_date"].Value);
		EndDate = SingleInstance<GameManager>.Instance.ConvertToDateTime(data["end_date"].Value);
	}

	public int EventNo { get; private set; }
	public ENUM_EVENT_TYPE EventType { get; private set; }
	public int Rate { get; private set; }
	public DateTime StartDate { get; private set; }
	public DateTime EndDate { get; private set; }

	public bool IsEnableEvent
	{
		get
		{
			DateTime NowDate = SingleInstance<GameManager>.Instance.NowDate;
			// Both ends are inclusive, so the event counts as enabled at exactly StartDate and at
			// exactly EndDate.
			return StartDate <= NowDate && NowDate <= EndDate;
		}
	}
}
