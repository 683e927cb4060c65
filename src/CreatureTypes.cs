// creature_type in INFO_CREATURE: the five battle classes are 0 to 4 (the book counts types below 5, the battle line puts type 0 first).
public enum ENUM_CREATURE_TYPE
{
	NONE = -1, TANKER, MILLE_DEALER, RANGE_DEALER, SUPPORTER_BUFFER, SUPPORTER_DEBUFFER, GIANT, MINION, LIMIT_BREAK, EXP_BONUS,
}

// The three classes index lists from 0; NONE (-1) stands for all of them.
public enum ENUM_CREATURE_SIMPLE_TYPE { NONE = -1, TANKER, DEALER, SUPPORTER }

// The number names the display string EquipOption<n>.
public enum ENUM_EQUIP_OPTION { ATT = 1, COOLDOWN = 2, CRI = 3, DEF = 4, HP = 5, BLOCK = 6 }

// Which row of Creature.mEquips an item sits in, counted from 1.
public enum eKeyLimitEquip { eNormal = 1, eLimited = 2 }

// One row of equipped items: a weapon, an armor and an accessory.
public struct EquipStruct
{
	public Equip Weapon, Armor, Acc;

	public void SetEquip(Equip.ENUM_EQUIP_TYPE type, Equip equip)
	{
		switch (type)
		{
			case Equip.ENUM_EQUIP_TYPE.WEAPON: Weapon = equip; break;
			case Equip.ENUM_EQUIP_TYPE.ARMOR: Armor = equip; break;
			case Equip.ENUM_EQUIP_TYPE.ACC: Acc = equip; break;
		}
	}

	// Empties the slot only while it still holds this item.
	public void ClearEquip(Equip.ENUM_EQUIP_TYPE type, Equip equip)
	{
		switch (type)
		{
			case Equip.ENUM_EQUIP_TYPE.WEAPON: if (Weapon == equip) Weapon = null; break;
			case Equip.ENUM_EQUIP_TYPE.ARMOR: if (Armor == equip) Armor = null; break;
			case Equip.ENUM_EQUIP_TYPE.ACC: if (Acc == equip) Acc = null; break;
		}
	}

	public void Clear()
	{
		Weapon = Armor = Acc = null;
	}
}

// A creature's level and experience before and after a battle.
public struct ExpStruct
{
	public int charNo, CharRarity;
	public int before_Level, before_Exp, before_MaxExp;
	public int after_Level, after_Exp, after_MaxExp;
	public int gainExp;
}
