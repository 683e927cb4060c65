/*
 * Holds one fixed rare creature, created from a creature number; it stays null until
 * setRareJsonData is called.
 */
using UnityEngine;

public class StageRareMonster
{
	public StageRareMonster()
	{}
	private Creature _AreaFixedRareCreature;
	public Creature AreaFixedRareCreature
	{
		get
		{
			return _AreaFixedRareCreature;
		}
	}
	
	public void setRareJsonData(int CreatureNo)
	{
		_AreaFixedRareCreature = new Creature(CreatureNo);
	}
}
