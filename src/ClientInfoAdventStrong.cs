using UnityEngine;
using static BattleInfos;
using SimpleJSON;
/// <summary>
/// Client info advent strong.
/// </summary>
public class ClientInfoAdventStrong
{
	/// <summary>
	/// Parsed once on first access and then cached for the life of the process, so later changes to
	/// the client data are not picked up.
	/// </summary>
	static SimpleJSON.JSONNode data;

	static public SimpleJSON.JSONNode Data
	{
		get
		{
			if (data == null)
				data = SimpleJSON.JSON.Parse (SingleInstance<ClientDataManager>.Instance.getClientData ("AdventDungeonStrongAtkWeight"));
			return data;
		}
	}

	/// <summary>
	/// Boss the strong power.
	/// </summary>
	/// <returns>The strong power.</returns>
	public static int BossStrongPower(){
		// Missing keys read through SimpleJSON's AsInt and come back as 0 instead of throwing.
		return Data ["boss"].AsInt;
	}

	/// <summary>
	/// Creature the strong power.
	/// </summary>
	/// <returns>The strong power.</returns>
	public static int CreatureStrongPower(){
		return Data ["creature"].AsInt;
	}
}
