/*
 * Describes a crafting recipe item. initDB fetches a CombineInfoData built from a data row whose
 * combine_data JSON lists [item number, amount] pairs. The constructor only records which listed
 * item is a recipe and creates the result Equip; UpdateMaterial later turns the pairs into Item
 * objects with amounts. IsMake compares those materials with the player's bag, and the static
 * CombineList caches one Combine per COMBINE item.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Combine : Item {

	public class CombineInfoData
	{
		public int CombineNo;
		public Equip CombineTarget;
		public List<Item> Materials;
		public Item Recipe;
		public int CombinePrice;
		public List<Stage> DropStageList;

		private JSONNode MaterialJson;
		private int _RecipeNo;

		public CombineInfoData()
		{
			Materials = new List<Item>();
			DropStageList = new List<Stage>();
		}

		public CombineInfoData(DataRow row) : this()
		{
			MaterialJson = JSON.Parse((string)row["combine_data"]);

			// If several entries are recipe items the last one's number is kept; entries whose
			// item info is not found are skipped.
			for(int i=0; i<MaterialJson.Count; ++i)
			{
				Item.ItemInfoData item = SingleInstance<ClientDataManager>.Instance.getItemInfoData( MaterialJson[i][0].AsInt );
				if(item != null && item.ItemType == Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE)
				{
					_RecipeNo = item.ItemNo;
				}
			}

			CombineTarget = SingleInstance<GameManager>.Instance.makeItem((int)row["combine_result"]) as Equip;
			// The result item gets its equip data here so it can be shown before any combine
			// happens.
			CombineTarget.setInfoEquip();

			CombineNo = (int)row["combine_no"];
			CombinePrice = (int)row["combine_price"];
		}

		public int RecipeNo
		{
			get{ return _RecipeNo; }
		}

		/// <summary>
		/// Runs once: the JSON is cleared at the end, so a second call adds nothing and Materials
		/// cannot gain duplicates. Until it runs, Materials is empty and Recipe is null, though
		/// RecipeNo is already set by the constructor.
		/// </summary>
		public void UpdateMaterial()
		{
			if(MaterialJson != null)
			{
				for(int i=0; i<MaterialJson.Count; ++i)
				{
					Item mat = SingleInstance<GameManager>.Instance.makeItem(MaterialJson[i][0].AsInt);

					if(mat != null)
					{
						mat.ItemAmount = MaterialJson[i][1].AsInt;

						if(mat.ItemType == Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE)
						{
							Recipe = mat;
						}

						Materials.Add(mat);
					}
				}
			}

			MaterialJson = null;
		}
	}

	private static List<Combine> _CombineList;
	private CombineInfoData InfoData;
	
	public Combine() { }
	
	//-------------------------------------------------------------
	// Get & Set
	//-------------------------------------------------------------
	public int CombineNo
	{
		get{ return InfoData.CombineNo; }
	}

	public Equip CombineTarget
	{
		get{ return InfoData.CombineTarget; }
	}

	public List<Item> Materials
	{
		get{ return InfoData.Materials; }
	}

	public List<Stage> DropStageList
	{
		get{ return InfoData.DropStageList; }
	}


	public Item Recipe
	{
		get{ return InfoData.Recipe; }
	}

	public int RecipeNo
	{
		get{ return InfoData.RecipeNo; }
	}

	public int CombinePrice
	{
		get{ return InfoData.CombinePrice; }
	}

	/// <summary>
	/// Every non-recipe material must be held in at least its listed amount. The recipe is then
	/// checked only if Recipe is set: with IsRecipe true the player must own enough of it, with
	/// IsRecipe false they must not. A recipe needing 1 with none in the bag gives false and true
	/// respectively, if the other materials suffice. No materials and no recipe gives true.
	/// </summary>
	public bool IsMake(bool IsRecipe = true)
	{
		bool Result = true;

		for(int i=0; i<Materials.Count; ++i)
		{
			// Matched by reference, since UpdateMaterial stores the same object in Recipe and in
			// Materials.
			if(Materials[i] == Recipe)
				continue;

			Item mat = MonoSingleInstance<AccountManager>.Instance.Player.Bag.MaterialList.Find(delegate(Item item){return item.ItemNo == Materials[i].ItemNo;});

			if(mat == null || mat.ItemAmount < Materials[i].ItemAmount)
			{
				Result = false;
				break;
			}
		}

		if(Result == true && Recipe != null)
		{
			Item recipeItem = MonoSingleInstance<AccountManager>.Instance.Player.Bag.MaterialList.Find(delegate(Item item){return item.ItemNo == Recipe.ItemNo;});
			if(IsRecipe == true && (recipeItem == null || recipeItem.ItemAmount < Recipe.ItemAmount) )
				Result = false;
			else if(IsRecipe == false && (recipeItem != null && recipeItem.ItemAmount >= Recipe.ItemAmount))
				Result = false;
		}

		return Result;
	}

	public static List<Combine> CombineList
	{
		get
		{
			// Built on first access and then reused for the rest of the process.
			if(_CombineList == null)
			{
				_CombineList = new List<Combine>();

				List<Item.ItemInfoData> list = SingleInstance<ClientDataManager>.Instance.getItemListWithType (Item.ENUM_ITEM_TYPE.COMBINE);

				for (int i = 0; i < list.Count; i++)
				{
					Combine item = SingleInstance<GameManager>.Instance.makeItem(list[i].ItemNo) as Combine;
					_CombineList.Add(item);
				}
			}

			return _CombineList;
		}
	}
	
	protected override void initDB()
	{
		base.initDB ();
		
		InfoData = SingleInstance<ClientDataManager>.Instance.getCombineData (ItemParam);
	}
}
