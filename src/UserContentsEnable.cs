/*
 * Lobby panel that shows each configured object only when the player's myLobbyContents has a node
 * for its key, then passes that node to the object in an InvalidateObj message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class UserContentsEnable : UpdatePopup
{
	private UIGrid grid;
	public List<KeyValueContents> contents = new List<KeyValueContents>();
	protected override void onInit()
	{
		base.onInit();
		setStatusUpdate();
	}
	
	protected override void onEnter()
	{
		base.onEnter();
		updatePopup();
	}
	
	protected override void updatePopup()
	{
		base.updatePopup();
		for( int i = 0; i < contents.Count; i ++ )
		{
			SimpleJSON.JSONNode temp = MonoSingleInstance<AccountManager>.Instance.Player.myLobbyContents[contents[i].key];
			contents[i].contens.SetActive( temp != null );
			if (temp != null)
			{
				// DontRequireReceiver means objects with no InvalidateObj handler raise no error.
				contents[i].contens.SendMessage("InvalidateObj", temp, SendMessageOptions.DontRequireReceiver);
			}
			
		}
	}
	
	
	[Serializable]public class KeyValueContents
	{
		public string key;
		public GameObject contens;
	}
}
