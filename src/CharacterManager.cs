/*
 * Applies equipment to characters and turns equipment options into stat bonuses. EquipData reads
 * JSON pairs and sends each to EquipItem or EquipClearItem. Each of those changes a character's
 * equip set, then has that character recompute its abilities. setOption, reached through
 * setEquipOption, adds one option to an additive AbilityStruct. It uses the origin struct only as
 * the base for percentage values.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
public class CharacterManager : SingleInstance< CharacterManager >
{
	public void EquipData( JSONNode data, List<Creature> CharacterList, List<Item> EquipList )
	{
		if( CharacterList == null || EquipList == null )	return;
		// Each entry is [equipment tag, character tag]. A character tag of 0 unequips, and entries
		// whose item or character is missing are skipped.
		for( int i =0; i < data.Count; i ++ )
		{
			JSONNode equip_data = data[i];

			Item target_item = EquipList.Find(item => (item as Equip).EquipTag == equip_data[0].AsInt );

			if( target_item == null )		continue;

			if( equip_data[ 1 ].AsInt == 0 )		EquipClearItem( target_item );
			else
			{
				Creature character = CharacterList.Find(creature => creature.CharTag == equip_data[1].AsInt );
				if( character == null )		continue;
				EquipItem( character, target_item );
			}
		}
	}

	public void EquipItem( Creature character, Item item, int iKey = 0 )
	{
		Item.ENUM_ITEM_TYPE item_type = item.ItemType;
		switch( item_type )
		{
		case Item.ENUM_ITEM_TYPE.EQUIP:
		{
			Equip equip_item = (item as Equip );
			equip_item.Equipped = character;
			// Limited equipment goes to mEquips[1] and normal to mEquips[0]; any other WhereEuquip
			// value marks the item Equipped but puts it in no set.
			switch( equip_item.WhereEuquip )
			{
			case (int)eKeyLimitEquip.eLimited:
				character.mEquips[ 1 ].SetEquip( equip_item.EquipType, equip_item );
				break;
			case (int)eKeyLimitEquip.eNormal:
				character.mEquips[ 0 ].SetEquip( equip_item.EquipType, equip_item );
				break;
			}
		}
			break;
		}
		character.updateAbility();
	}

	public void EquipClearItem( Item item )
	{
		Item.ENUM_ITEM_TYPE item_type = item.ItemType;
		switch( item_type )
		{
		case Item.ENUM_ITEM_TYPE.EQUIP:
		{
			Equip equip_item = (item as Equip );
			// Unequipped items have no character to update.
			if( equip_item.Equipped != null )
			{
				Creature my_char = equip_item.Equipped;
				my_char.mEquips[ equip_item.WhereEquipToIndex() ].ClearEquip( equip_item.EquipType, equip_item );
				my_char.updateAbility();
			}
		}
			break;
		}
	}


	
	public void setEquipOption( Equip.Option option, ref AbilityStruct origin, ref AbilityStruct add )
	{
		setOption( option.OptionType, option.Value, option.IsPercent, ref origin, ref add );
	}

	
	public void setOption( ENUM_EQUIP_OPTION Type, int Value, bool IsAddPercent, ref AbilityStruct origin, ref AbilityStruct add )
	{
		// Percent ATT, DEF and HP options scale the origin: origin.nAtt 250 with Value 10 adds 25,
		// while a flat 10 adds 10. CRI and BLOCK always add flat.
		switch( Type )
		{
		case ENUM_EQUIP_OPTION.ATT:
			add.nAtt		+= getOptionValue( origin.nAtt, Value, IsAddPercent ); break;

		case ENUM_EQUIP_OPTION.DEF:
			add.nDef		+= getOptionValue( origin.nDef, Value, IsAddPercent ); break;

		case ENUM_EQUIP_OPTION.HP:
			add.nHp			+= getOptionValue( origin.nHp, Value, IsAddPercent ); break;

		case ENUM_EQUIP_OPTION.CRI:
			add.fCriRate	+= getOptionValue( origin.fCriRate, Value, false ); break;

		case ENUM_EQUIP_OPTION.BLOCK:
			add.fBlockRate	+= getOptionValue( origin.fBlockRate, Value, false ); break;
			
		case ENUM_EQUIP_OPTION.COOLDOWN: 
			add.nCoolDown += Value;
			
			// Cooldowns are always a percentage of the origin, subtracted: origin 8.0 with Value
			// 15 lowers the add value by 1.2.
			add.coolDownToSkill1	-= getOptionValueForFloat( origin.coolDownToSkill1, Value, true ); 
			add.coolDownToAction1	-= getOptionValueForFloat( origin.coolDownToAction1, Value, true ); 
			break;
		}
	}
	
	static int getOptionValue( float OriginValue, int Value, bool IsAddPercent )
	{
		if( IsAddPercent == false )
		{
			return Value;
		}
		else
		{
			return NGUIManager.RoundToInt((OriginValue * Value) / 100.0f );
		}
	}
	
	static float getOptionValueForFloat( float OriginValue, int Value, bool IsAddPercent )
	{
		if( IsAddPercent == false )
		{
			return Value;
		}
		else
		{
			return ( OriginValue * Value ) / 100.0f;
		}
	}
}
