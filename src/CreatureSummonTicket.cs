/*
 * A summon item shown as a ticket: its name is the SummonItemName built in initDB, and its atlas
 * and image come from the target creature.
 */
using UnityEngine;
using SimpleJSON;

public class CreatureSummonTicket : CreatureSummon
{
	public CreatureSummonTicket() { }
	
	public override string ItemName
	{
		get{ return InfoData.SummonItemName; }
	}
	
	public override string ItemAtlas
	{
		get { return InfoData.TargetCreature.ObjectAtlas; }
	}

	public override string ItemImage
	{
		get { return InfoData.TargetCreature.ObjectImage; }
	}
}
