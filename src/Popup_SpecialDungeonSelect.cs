/*
 * Special dungeon selection popup. On show it posts each keyed dungeon's known event ids to the
 * server and merges the reply into the list owned by SpecialDungeonMgr. It then marks the event
 * and advent selectors open or locked. If SetAutoEnter was called first, it tries to open that
 * dungeon directly instead of showing itself, and removes the lobby advent entry when that attempt
 * fails. Selectors are found lazily among the child components and indexed by their
 * E_SPECIAL_DUNGEON value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_SpecialDungeonSelect : PopupInstance<Popup_SpecialDungeonSelect>
{
	static Popup_SpecialDungeonSelect()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_SpecialDungeon/Popup_SpecialDungeonSelect";
	}

	public GameObject m_prefabDungeon;
	public GameObject m_UpDownObjs;

	private SpecialDungeon_Selector[] _Dungeon_Selectors;
	/// <summary>
	/// Built on first access; child selectors must be ordered so each index equals its enum value
	/// from EVENT_DUNGEON to ADVENT_DUNGEON.
	/// </summary>
	private SpecialDungeon_Selector[] m_Dungeon_Selectors
	{
		get
		{
			if( _Dungeon_Selectors == null )
			{
				_Dungeon_Selectors = GetComponentsInChildren<SpecialDungeon_Selector>(true);
				for (E_SPECIAL_DUNGEON i = E_SPECIAL_DUNGEON.EVENT_DUNGEON; i <= E_SPECIAL_DUNGEON.ADVENT_DUNGEON; i++)
				{
					_Dungeon_Selectors[(int)i].SetDungeon(i);
				}
			}

			return _Dungeon_Selectors;
		}
	}

	/// <summary>
	/// Reads and writes the manager's list directly; the popup keeps no copy of its own.
	/// </summary>
	public List<EventDataManager> ListSpecialDungeons
	{
		get
		{
			return SingleInstance<SpecialDungeonMgr>.Instance.m_SpecialEventsDungeons;
		}
		set
		{
			SingleInstance<SpecialDungeonMgr>.Instance.m_SpecialEventsDungeons = value;
		}
	}

	/// <summary>
	/// CHANGE_TRUE and CHANGE_FALSE open or lock a selector; NORMAL makes DungeonOpenCheck leave
	/// the selector untouched.
	/// </summary>
	public enum E_CACHED
	{
		CHANGE_FALSE,
		CHANGE_TRUE,
		NORMAL
	}


	/// <summary>
	/// The base show is deferred to NetworkFinish, so the popup only appears after the server
	/// reply.
	/// </summary>
	protected override void ShowProcess ()
	{
		RequestNetwork();
	}
	
	protected override void UIUpdate ()
	{
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UpDown", "Open");
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("SPECIAL_DUNGEON"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, new Item.ENUM_ITEM_BUY_TYPE[]{ Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.EVENT_STAMINA});
		base.UIUpdate ();
		HideUI();
	}
	
	
	private void RequestNetwork()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();

		for( int i = 0; i < ListSpecialDungeons.Count; i ++ )
		{
			// Entries with no key are not sent; each keyed entry adds one parameter, named by its
			// key, holding its event list as JSON.
			if( ListSpecialDungeons[i].strKey != null )
			{
				ListSpecialDungeons[i].SendJsonSet( parameters );
			}
		}
		
		SingleInstance<NetworkManager>.Instance.requestApi( "game_special_dungeon/special_dungeon_enter.php" , parameters, NetworkFinish, Popup_Loading.LoadingType.Basic); 
	}
	
	private void NetworkFinish( JSONNode obj )
	{
		// Both dungeons are processed on every reply, the event dungeon first.
		DungeonOpenCheck( (int)E_SPECIAL_DUNGEON.EVENT_DUNGEON, EventDungeonChangeInit( obj, "event_dungeon") );
		DungeonOpenCheck( (int)E_SPECIAL_DUNGEON.ADVENT_DUNGEON, EventDungeonChangeInit( obj, "advent_dungeon") );

		if( autoOpenDungeon != null)
		{
			isEnterOrOutAuto = false;
			// OnClickOpen reports through this ref flag whether the dungeon actually opened.
			bool a = false;
			m_Dungeon_Selectors[(int)autoOpenDungeon.dungeonKey].OnClickOpen( ref a, this );
			// A failed auto-open of the advent dungeon clears its lobby entry and hides its lobby
			// button.
			if( !a && autoOpenDungeon.dungeonKey == E_SPECIAL_DUNGEON.ADVENT_DUNGEON)
			{
				MonoSingleInstance<AccountManager>.Instance.Player.myLobbyContents["advent_dungeon"] = null;
				autoOpenDungeon.cachedGameObject.SetActive( false );
			}
		}
		else
			base.ShowProcess();
	}

	private void DungeonOpenCheck( int event_Dungeon, E_CACHED e_CACHED)
	{
		switch( e_CACHED )
		{
		case E_CACHED.CHANGE_TRUE:
			m_Dungeon_Selectors[ event_Dungeon ].IsOpen = true;
			break;
		case E_CACHED.CHANGE_FALSE:
			m_Dungeon_Selectors[ event_Dungeon ].IsOpen = false;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// A missing key in the reply means no change: the dungeon counts as open only if the event
	/// data cached before still holds that key. The advent key is checked against fullDataAdvent.
	/// </summary>
	private E_CACHED EventDungeonChangeInit( JSONNode obj, string key )
	{
		if( obj[ key ] == null )
		{
			JSONNode cached = key == "advent_dungeon" ? SingleInstance<SpecialDungeonMgr>.Instance.fullDataAdvent : SingleInstance<SpecialDungeonMgr>.Instance.fullDataEvent;
			if( cached != null && cached[ key ] != null )
				return E_CACHED.CHANGE_TRUE;
			else
				return E_CACHED.CHANGE_FALSE;
		}

		// A known dungeon is updated in place, and its list slot is reassigned the same object.
		EventDataManager temp = SingleInstance<SpecialDungeonMgr>.Instance.getDungeon( key );

		if( temp != null )
		{
			int i = ListSpecialDungeons.IndexOf(temp);
			temp.ReciveEvent( obj[key] );
			ListSpecialDungeons[i] = temp;
		}
		else
		{
			// The advent key builds the AdventDungeonData subtype, which GetAdventDungeon's cast
			// depends on.
			if( key == "advent_dungeon" )
				temp = new AdventDungeonData( obj[key] );
			else
				temp = new EventDataManager( obj[key] );

			ListSpecialDungeons.Add(temp);
		}

		// A disabled dungeon reports closed and does not replace the cached reply.
		if( temp.bEnable == false )
		{
			return E_CACHED.CHANGE_FALSE;
		}
		switch( key )
		{
		case "advent_dungeon":
			// The whole reply is cached, not just this key's node; the missing-key branch above
			// reads it back.
			SingleInstance<SpecialDungeonMgr>.Instance.fullDataAdvent = obj;
			break;
		case "event_dungeon":
			SingleInstance<SpecialDungeonMgr>.Instance.fullDataEvent = obj;
			break;
		}

		return E_CACHED.CHANGE_TRUE;
	}

	private AdventLobbyBtn autoOpenDungeon;
	private bool isEnterOrOutAuto;

	/// <summary>
	/// Must be called before the popup shows, because NetworkFinish reads autoOpenDungeon.
	/// </summary>
	public void SetAutoEnter( AdventLobbyBtn _obj )
	{
		autoOpenDungeon = _obj;
		isEnterOrOutAuto = true;
	}

	/// <summary>
	/// Also drops any pending auto-open target.
	/// </summary>
	protected override void onClickExit ()
	{
		base.onClickExit ();
		autoOpenDungeon = null;
	}

	/// <summary>
	/// Closes the popup only if NetworkFinish has already attempted the auto-open, which is when it
	/// clears isEnterOrOutAuto.
	/// </summary>
	public void AniFin()
	{
		if( autoOpenDungeon != null )
		{
			autoOpenDungeon = null;

			if( !isEnterOrOutAuto )
			{
				onClickExit();
			}
		}
	}

	private IEnumerator ExitRoutine()
	{
		yield return null;
		yield return null;

		onClickExit();
	}

}
