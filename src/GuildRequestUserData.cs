using UnityEngine;

/// <summary>
/// Holds the user behind one guild join request, and each instance takes the next value of a static
/// counter.
/// </summary>
public class GuildRequestUserData
{
	static int DataNoOrder = 0;
	int _DataNo;
	
	User _GuildMember;
	
	protected GuildRequestUserData()
	{
		_DataNo = ++DataNoOrder;
	}
	
	public GuildRequestUserData(User userData):this()
	{
		_GuildMember = userData;
	}

	public User GuildUser
	{
		get { return _GuildMember; }
	}
}
