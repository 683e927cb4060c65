/*
 * Holds the game events from the game_event block. When the block is present, it replaces the
 * whole list. getEvent returns the first enabled event of the asked type, or null.
 */
using System.Collections.Generic;
using SimpleJSON;

public class Ctrl_GameEvent
{
	private List<GameEvent> EventList;

	public Ctrl_GameEvent()
	{
		EventList = new List<GameEvent>();
	}

	public void setJsonData(JSONNode data)
	{
		JSONNode EventData = data["game_event"];
		if (EventData != null)
		{
			EventList.Clear();
			for (int i = 0; i < EventData.Count; i++)
			{
				EventList.Add(new GameEvent(EventData[i]));
			}
		}
	}

	public GameEvent getEvent(GameEvent.ENUM_EVENT_TYPE Type)
	{
		return EventList.Find(target => target.EventType == Type && target.IsEnableEvent);
	}
}
