/*
 * Builds an index of every equip item from client data once, in Awake, and serves lists from it.
 * The index is grouped by equip type and then by simple creature type. InitDictionary creates an
 * Equip for each item number and files it through MakeEquipItem, which creates missing inner
 * dictionaries and lists on demand; the lists are then sorted by rarity. FindEquipItems reads the
 * index. The list under the NONE creature key is built on first request from keys 0 to 2 and then
 * cached in the index.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClopeidaTap : MonoBehaviour
{
	private Dictionary<Equip.ENUM_EQUIP_TYPE, Dictionary<ENUM_CREATURE_SIMPLE_TYPE, List<Equip>>> dicEquipClopedia = new Dictionary<Equip.ENUM_EQUIP_TYPE, Dictionary<ENUM_CREATURE_SIMPLE_TYPE, List<Equip>>>();

	public Dictionary<ENUM_CREATURE_SIMPLE_TYPE, List<Equip>> FindEquipItems(Equip.ENUM_EQUIP_TYPE key)
	{
		// The Dictionary indexer throws KeyNotFoundException if no equip of that type was loaded.
		return dicEquipClopedia[key];
	}

	public List<Equip> FindEquipItems(Equip.ENUM_EQUIP_TYPE kType, ENUM_CREATURE_SIMPLE_TYPE keyJobable)
	{
		// The merge runs once. For example, 2 items under key 0, 3 under key 1 and 1 under key 2
		// give a cached NONE list of 6, sorted RARITY_LOW. Each of the keys 0 to 2 must exist, or
		// the indexer throws.
		if (keyJobable == ENUM_CREATURE_SIMPLE_TYPE.NONE && !dicEquipClopedia[kType].ContainsKey(ENUM_CREATURE_SIMPLE_TYPE.NONE))
		{
			List<Equip> list = new List<Equip>();
			for (int i = 0; i < 3; i++)
			{
				list.AddRange(dicEquipClopedia[kType][(ENUM_CREATURE_SIMPLE_TYPE)i]);
			}
			UserBag.EquipSort(UserBag.ENUM_EQUIP_SORT_TYPE.RARITY_LOW, list);
			dicEquipClopedia[kType][ENUM_CREATURE_SIMPLE_TYPE.NONE] = list;
		}
		// For ACC the job key is replaced by NONE whatever was passed, so every accessory query
		// reads the same list.
		if (kType == Equip.ENUM_EQUIP_TYPE.ACC)
		{
			keyJobable = ENUM_CREATURE_SIMPLE_TYPE.NONE;
		}
		return dicEquipClopedia[kType][keyJobable];
	}

	private void Awake()
	{
		InitDictionary();
	}

	private void InitDictionary()
	{
		List<Item.ItemInfoData> itemListWithType = SingleInstance<ClientDataManager>.Instance.getItemListWithType(Item.ENUM_ITEM_TYPE.EQUIP);
		for (int i = 0; i < itemListWithType.Count; i++)
		{
			Equip equip = SingleInstance<GameManager>.Instance.makeItem(itemListWithType[i].ItemNo) as Equip;
			MakeEquipItem(equip.EquipType, equip.EquipEnableCreatureSimpleType, equip);
		}
		for (int j = 0; j < 3; j++)
		{
			for (int k = 0; k < 3; k++)
			{
				Equip.ENUM_EQUIP_TYPE eNUM_EQUIP_TYPE = (Equip.ENUM_EQUIP_TYPE)j;
				// For ACC the inner loop sorts one list, stored under the key cast from -1, and
				// then stops. The other equip types sort their lists under keys 0 to 2.
				if (eNUM_EQUIP_TYPE == Equip.ENUM_EQUIP_TYPE.ACC)
				{
					k = -1;
					UserBag.EquipSort(UserBag.ENUM_EQUIP_SORT_TYPE.RARITY_LOW, dicEquipClopedia[(Equip.ENUM_EQUIP_TYPE)j][(ENUM_CREATURE_SIMPLE_TYPE)k]);
				}
				if (k == -1)
				{
					break;
				}
				UserBag.EquipSort(UserBag.ENUM_EQUIP_SORT_TYPE.RARITY_LOW, dicEquipClopedia[(Equip.ENUM_EQUIP_TYPE)j][(ENUM_CREATURE_SIMPLE_TYPE)k]);
			}
		}
	}

	private void MakeEquipItem(Equip.ENUM_EQUIP_TYPE equipType, ENUM_CREATURE_SIMPLE_TYPE creatureType, Equip item)
	{
		Dictionary<ENUM_CREATURE_SIMPLE_TYPE, List<Equip>> dictionary;
		if (dicEquipClopedia.ContainsKey(equipType))
		{
			dictionary = dicEquipClopedia[equipType];
		}
		else
		{
			dictionary = new Dictionary<ENUM_CREATURE_SIMPLE_TYPE, List<Equip>>();
			dicEquipClopedia.Add(equipType, dictionary);
		}
		List<Equip> list;
		if (dictionary.ContainsKey(creatureType))
		{
			list = dictionary[creatureType];
		}
		else
		{
			list = new List<Equip>();
			dictionary.Add(creatureType, list);
		}
		list.Add(item);
	}
}
