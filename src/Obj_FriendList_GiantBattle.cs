/*
 * Loads co-op partner candidates for a giant battle from the server and shows them in an
 * UltimateScrollForPrefab list. InitCooperList calls the battle-ready API. Its response goes to
 * InvalidateCooperList, which rebuilds m_CooperList with friends first and other users after, each
 * wrapped in User_Cooper with its friend flag. It also stores the reward amounts in User_Cooper's
 * static fields. The scroll is found in Start, which must run before a response arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The reward fields are static, so every instance shares them and each server response overwrites
/// them.
/// </summary>
public class User_Cooper
{
	public 	User 	m_user 		= null;
	public	bool	b_IsFriend	= false;
	public	static	int	m_iReward_Friend  = 0;
	public	static	int	m_iReward_Normal  = 0;


	public	User_Cooper(User _user, bool isFriend)
	{
		m_user 		= _user;
		b_IsFriend	= isFriend;
	}
}

public class Obj_FriendList_GiantBattle : MonoBehaviour {

	public Popup_GiantBattle	m_GiantBattleData;
	private	UltimateScrollForPrefab	c_ultiscrol = null;
	private	List<User_Cooper>		m_CooperList	= new List<User_Cooper>();

	// Use this for initialization
	void Start () 
	{
		c_ultiscrol = this.GetComponentInChildren<UltimateScrollForPrefab>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	private void InvalidateCooperList(JSONNode _node)
	{
		// Cleared first so that a repeated request replaces the list instead of appending to it.
		m_CooperList.Clear();

		JSONNode	node = null;

		node = _node["friend_list"];
		for(int i=0; i<node.Count; ++i)
		{
			User _user = new User();
			_user.setJsonData(node[i]);

			User_Cooper _cooper = new User_Cooper(_user, true);
			m_CooperList.Add(_cooper);
		}

		node = _node["normal_list"];
		for(int i=0; i<node.Count; ++i)
		{
			User _user = new User();
			_user.setJsonData(node[i]);
			
			User_Cooper _cooper = new User_Cooper(_user, false);
			m_CooperList.Add(_cooper);
		}

		// Reward amounts for partnering with a friend versus another user, read from reward_info.
		User_Cooper.m_iReward_Friend 	= _node["reward_info"]["friend"].AsInt;
		User_Cooper.m_iReward_Normal 	= _node["reward_info"]["normal"].AsInt;

		c_ultiscrol.InvalidateList(m_CooperList,true);
	}

	public void InitCooperList()
	{
		// The request sends no parameters.
		Dictionary<string, string>	param = new Dictionary<string, string>();

		SingleInstance<NetworkManager>.Instance.requestApi("game_battle_giant/battle_giant_ready.php", param,
		                                                        delegate (JSONNode _node) 
		                                                        {
			                                                        InvalidateCooperList(_node);
		                                                        },
		                                                        Popup_Loading.LoadingType.Basic);
	}
}
