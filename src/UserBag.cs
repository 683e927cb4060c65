/*
 * Keeps the client-side copy of one user's creatures, equipment, materials and buffs, and patches
 * it from incremental server JSON. setJsonData is the entry point. It clears the per-response drop
 * lists, reads the capacity limits, then applies creature, equipment, material, buff and drop
 * sections in that order, because the equipment and drop steps look up creatures the creature step
 * has already stored. Creatures are indexed by tag, counted per character number, and linked into
 * transmission parent/child pairs; a child is taken out of the visible creature list while it has
 * a parent. Static helpers sort creature and equipment lists in place with layered tie-breakers,
 * and sum power.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class UserBag : LoginProcessInterface
{
	/// <summary>
	/// Held weakly so the bag does not keep its User alive. The same WeakReference object is handed
	/// to every creature this bag creates, and it is cleared from a creature when that creature is
	/// deleted.
	/// </summary>
	private WeakReference TargetUser;
	/// <summary>
	/// Every equipment piece the bag knows, equipped or not. IsEquipSpace counts this list against
	/// EquipMax.
	/// </summary>
	List<Equip> _EquipAllList;
	/// <summary>
	/// Pieces offered for selection. A piece is removed from this list when it is put on a creature
	/// and added back when it is taken off, so drop and equip-type lookups see only pieces that are
	/// here.
	/// </summary>
	List<Equip> _EquipList;
	List<Item> _MaterialList;
	List<Item> _PotionList;
	List<Item> _BuffList;
	/// <summary>
	/// Character number (mInfo.CharNo) mapped to how many creatures of that number sit in the
	/// visible creature list. An entry is removed when it reaches zero, so a missing key means a
	/// count of zero.
	/// </summary>
	Dictionary< int, int > _CreatureNoDic;
	/// <summary>
	/// Every creature keyed by CharTag, including transmission children that have been taken out of
	/// _CreatureList. Equipment patches resolve their wearer through this dictionary.
	/// </summary>
	Dictionary< int, Creature > _AllCreatureDic;
	List<Creature> _CreatureList;
	/// <summary>
	/// Creatures added or updated by the current Creatures section. It is cleared at the start of
	/// each section and walked afterwards to settle transmission links.
	/// </summary>
	List<Creature> _UpdateCreatureList;
	/// <summary>
	/// Parents whose transmission children changed in the current section. Each parent appears once
	/// here so it gets a single updateStatus call at the end.
	/// </summary>
	List<Creature> _UpdateTransmissionCreatureList;
    List<Creature> _TransmissionCreatureList;

	/// <summary>
	/// Objects obtained in the latest Drop section. Material items are merged per item number, and
	/// their amounts are summed into that one item.
	/// </summary>
	List<CommonObj> _GetObjs;
	/// <summary>
	/// Same drops as _GetObjs, but each material entry gets its own item instance carrying only
	/// that entry's amount.
	/// </summary>
	List<CommonObj> _GetEachObjs;
	/// <summary>
	/// Non-material items from drop sections, merged per item number.
	/// </summary>
	List<CommonObj> _EtcObjs;
	/// <summary>
	/// Existing creatures and every equipment piece touched by an add entry in the latest response.
	/// It is cleared at the start of each setJsonData.
	/// </summary>
	List<CommonObj> _UpdateObjs;

	/// <summary>
	/// Mail-drop counterpart of _GetObjs. Mail creatures here are new Creature instances built from
	/// a master number and are not part of CreatureList.
	/// </summary>
	List<CommonObj> _MailGetObjs;
	List<CommonObj> _MailEtcObjs;

	/// <summary>
	/// Set to the last creature in a Creatures section whose IsParty(MASCOT) is true.
	/// </summary>
	Creature _MascotCreature;

	/// <summary>
	/// Sort keys for CreatureSort. In every LOW variant only the primary key runs ascending; the
	/// tie-breakers below it keep the same descending order as the HIGH variant.
	/// </summary>
	public enum ENUM_CREATURE_SORT_TYPE
	{
		BATTLE_POINT_HIGH,
		BATTLE_POINT_LOW,
		RARITY_HIGH,
		RARITY_LOW,
		LEVEL_HIGH,
		LEVEL_LOW,
		GAIN_HIGH,
		GAIN_LOW,
		ATK_HIGH,
		ATK_LOW,
		DEF_HIGH,
		DEF_LOW,
		HP_HIGH,
		HP_LOW,
		BOOK_HIGH,
		BOOK_LOW,
		LOCK_HIGH,
		LOCK_LOW,
		PREVENT_HIGH,
		PREVENT_LOW
	}

	/// <summary>
	/// Sort keys for EquipSort. RARITY_LOW reverses only the rarity comparison.
	/// </summary>
	public enum ENUM_EQUIP_SORT_TYPE
	{
		RARITY_HIGH,
		RARITY_LOW
	}

	/// <summary>
	/// Builds empty collections only. TargetUser stays null on this path unless the public
	/// constructor chains through it.
	/// </summary>
	protected UserBag()
	{
		_EquipAllList = new List<Equip>();
		_EquipList = new List<Equip>();
		_MaterialList = new List<Item>();
		_PotionList = new List<Item>();
		_BuffList = new List<Item>();
		_CreatureList = new List<Creature>();
		_GetObjs = new List<CommonObj>();
		_GetEachObjs = new List<CommonObj>();
		_UpdateObjs = new List<CommonObj>();
		_EtcObjs = new List<CommonObj>();
		_MailGetObjs = new List<CommonObj>();
		_MailEtcObjs = new List<CommonObj>();

		_AllCreatureDic = new Dictionary<int, Creature>();
		_UpdateTransmissionCreatureList = new List<Creature>();
		_UpdateCreatureList = new List<Creature> ();
        _TransmissionCreatureList = new List<Creature>();
		_CreatureNoDic = new Dictionary<int, int>();
		IsLoginProcess = false;
	}

	/// <summary>
	/// Wraps the owner in the WeakReference that every creature created by setCreatureList will
	/// share.
	/// </summary>
	public UserBag( User target )
		: this()
	{
		TargetUser = new WeakReference( target );
	}
	
	public int EquipMax
	{
		get; set;
	}
	
	public int MaterialMax
	{
		get; set;
	}
	
	public int CreatureMax
	{
		get; set;
	}


	/// <summary>
	/// Running counter stamped on each newly created creature as GainNo, so GAIN sorting follows
	/// creation order within this bag. It starts at 0 and is post-incremented: the first creature
	/// gets 0, the second gets 1.
	/// </summary>
	private int CreatureGainNo
	{
		get; set;
	}

	/// <summary>
	/// Counts equipped pieces as well. For example, with EquipMax 100 and 100 pieces in
	/// EquipAllList, this is false even when some of those pieces are worn.
	/// </summary>
	public bool IsEquipSpace
	{
		get
		{
			return EquipMax > EquipAllList.Count;
		}
	}
	
	/// <summary>
	/// Applies one server response. The order of the section calls matters: equipment resolves its
	/// wearer in _AllCreatureDic, and creature drops are found in CreatureList, so creatures must
	/// be patched first.
	/// </summary>
	public void setJsonData( SimpleJSON.JSONNode data )
	{
		// Cleared before the Bag check, so these lists describe only this response, and are empty
		// when it has no Bag node.
		_GetObjs.Clear();
		_UpdateObjs.Clear();
		_EtcObjs.Clear();
		_GetEachObjs.Clear();

		MailGetObjs.Clear();
		MailEtcObjs.Clear();
		if( data[ "Bag" ] != null )
		{
			SimpleJSON.JSONNode bagData = data[ "Bag" ];

			// Each limit is overwritten only when present; otherwise the previous value stays.
			if( bagData[ "CreatureMax" ] != null )
			{
				CreatureMax = bagData[ "CreatureMax" ].AsInt;
			}
			
			if( bagData[ "EquipMax" ] != null )
			{
				EquipMax = bagData[ "EquipMax" ].AsInt;
			}
			
			if( bagData[ "MaterialMax" ] != null )
			{
				MaterialMax = bagData[ "MaterialMax" ].AsInt;
			}

			// 캐릭터 정보 패치
			setCreatureList( bagData );
			
			// 장비 정보 패치
			setEquipsList( bagData );
			
			// 재료 리스트 패치
			setMaterialList( bagData );
			
			// 버프족 정보 패치
			setBuffList( bagData );
			
			// 얻은 아이템 정보 패치
			setDropList( bagData );

			// setCreatureList copies IsLoginProcess into each creature before that creature parses
			// its JSON. Resetting the flag here limits the login state to this one parse.
			if (IsLoginProcess)
			{
				foreach (KeyValuePair<int, Creature> pair in _AllCreatureDic)
				{
					pair.Value.IsLoginProcess = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Drop feeds the main lists plus the per-entry list, while MailDrop feeds only the two mail
	/// lists.
	/// </summary>
	private void setDropList( SimpleJSON.JSONNode data )
	{
		if( data[ "Drop" ] != null )
		{
			SimpleJSON.JSONNode dropData = data[ "Drop" ];
			
			this.setDropList( dropData, GetObjs, EtcObjs, _GetEachObjs );
		}
		
		if( data[ "MailDrop" ] != null )
		{
			SimpleJSON.JSONNode dropData = data[ "MailDrop" ];
			
			this.setDropList( dropData, MailGetObjs, MailEtcObjs );
		}
	}
	
	/// <summary>
	/// Each entry is an array of type, number and count. Whether the entry counts as mail data is
	/// decided by reference identity with MailGetObjs, so any other list passed as GetList takes
	/// the non-mail branches.
	/// </summary>
	private void setDropList( SimpleJSON.JSONNode DropData, List<CommonObj> GetList, List<CommonObj> EtcList, List<CommonObj> GetEachList = null )
	{
		bool IsMailData = MailGetObjs == GetList;
		for( int i = 0; i < DropData.Count; ++i )
		{
			switch( DropData[ i ][ 0 ] )
			{
			case "CREATURE": // [ "CREATURE", 캐릭터 번호, 갯수 ]
				// 캐릭터 테그는 갯수 만큼 생성된다.
				
				// idx,캐릭터 에서 idx는 마스터 번호이다.
				// 유저에 있는 캐릭터 테그번호로 찾아야 된다.
				if ( IsMailData == true )
				{
					// Mail creatures are built fresh from the master number at index 1, one per
					// count. For example, a count of 3 adds three separate Creature objects.
					for( int j = 0; j < DropData[ i ][ 2 ].AsInt; ++j )
					{
						Creature newCreature = new Creature( DropData[ i ][ 1 ].AsInt );
						if( newCreature != null )
						{
							GetList.Add( newCreature );
							if( GetEachList != null ) GetEachList.Add( newCreature );
						}
						newCreature = null;
					}
				}
				else
				{
					// Outside mail, index 1 is a creature tag, and the count at index 2 is not
					// read. The creature must already be in CreatureList after this response's
					// Creatures section. A creature that was attached as a transmission child has
					// been removed from that list and is not found.
					Creature getCreature = CreatureList.Find(
											( Creature target ) => {
												return target.CharTag == DropData[ i ][ 1 ].AsInt;
											} );
					if( getCreature != null )
					{
						GetList.Add( getCreature );
						if( GetEachList != null ) GetEachList.Add( getCreature );
					}
				}
				break;
				
			case "ITEM": // [ "ITEM", 아이템 번호, 갯수 ]
				{
					// 이미 획득한 아이템이라면, 갯수만 갱신한다.
					int ItemNo = DropData[ i ][ 1 ].AsInt;
					int ItemAmount = DropData[ i ][ 2 ].AsInt;
					// The item type comes from client data by item number and decides which list
					// the item is merged into.
					Item.ENUM_ITEM_TYPE type = SingleInstance<ClientDataManager>.Instance.getItemInfoData( ItemNo ).ItemType;
					Item getItem = null;
					// Materials are merged in GetList by item number. For example, entries for
					// item 501 with counts 3 and 2 yield one item; the second entry adds 2 on top
					// of the 3 added for the first.
					if( type == Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE || type == Item.ENUM_ITEM_TYPE.MATERIAL )
					{
						getItem = GetList.Find( target=>{ return target.Type == CommonObj.ENUM_COMMON_TYPE.ITEM && ( target as Item ).ItemNo == ItemNo; } ) as Item;
						if( getItem == null )
						{
							getItem = SingleInstance<GameManager>.Instance.makeItem( ItemNo );
							if( getItem != null ) GetList.Add( getItem );
						}
						if( GetEachList != null )
						{
							// The per-entry list gets a fresh item for every entry, with its
							// amount assigned rather than added. Using the example above, it shows
							// item 501 twice, once with 3 and once with 2.
							Item getEachItem = SingleInstance<GameManager>.Instance.makeItem( ItemNo );
							if( getItem != null ) GetEachList.Add( getEachItem );
							getEachItem.ItemAmount = ItemAmount;
						}
					}
					else
					{
						// Non-material items are looked up by item number in EtcList and merged
						// there the same way.
						getItem = EtcList.Find( target=>{ return ( target as Item ).ItemNo == ItemNo; } ) as Item;
						if( getItem == null )
						{
							getItem = SingleInstance<GameManager>.Instance.makeItem( ItemNo );
							if( getItem != null ) EtcList.Add( getItem );
						}
					}
					// The amount is added for both branches, once the target item is either found
					// or made.
					if( getItem != null ) getItem.ItemAmount += ItemAmount;
				}
				break;
				
			case "EQUIP": // [ "EQUIP", 장비 테그, 장비 갯수 ]
				// Mail entries match a piece in EquipList by item number, and the first match
				// wins. Other entries match by EquipTag. Only EquipList is searched, so a piece
				// currently on a creature is not found.
				if( IsMailData == true )
				{
					Equip newEquip = EquipList.Find(
				                                    ( Equip target ) => {
				        return target.ItemNo == DropData[ i ][ 1 ].AsInt;
				    } );
				    
				    if( newEquip != null )
				    {
				    	GetList.Add( newEquip );
						if( GetEachList != null ) GetEachList.Add( newEquip );
				    }
				}
				else
				{
					Equip getEquip = EquipList.Find(
				                                    ( Equip target ) => {
				        return target.EquipTag == DropData[ i ][ 1 ].AsInt;
				    } );
				    
				    if( getEquip != null )
				    {
				    	GetList.Add( getEquip );
						if( GetEachList != null ) GetEachList.Add( getEquip );
				    }
				}

				break;
				
			default:
				break;
			}
		}
	}
	
	/// <summary>
	/// Each entry carries an add flag, the equipment tag and the item number; index 7 holds the tag
	/// of the creature wearing the piece. A tag the bag has not seen creates an Equip in both lists
	/// before the flag is checked. With a false flag, that new piece is then cleared and removed
	/// again, so the net effect is none.
	/// </summary>
	protected void setEquipsList( SimpleJSON.JSONNode data )
	{
		if( data[ "Equips" ] != null )
		{
			SimpleJSON.JSONNode EquipsData = data[ "Equips" ];
			
			for( int i = 0; i < EquipsData.Count; ++i )
			{
				bool IsAdd = EquipsData[ i ][ 0 ].AsBool;
				int EquipTag = EquipsData[ i ][ 1 ].AsInt;
				int ItemNo = EquipsData[ i ][ 2 ].AsInt;
				int EquipCharTag = EquipsData[ i ][ 7 ].AsInt;
				
				Equip targetEquip = _EquipAllList.Find( 
				                                       ( Equip item ) => {
					return item.EquipTag == EquipTag;
				} );
				
				if( targetEquip == null )
				{
					targetEquip = new Equip( ItemNo );
					targetEquip.EquipTag = EquipTag;
					
					_EquipAllList.Add( targetEquip );
					_EquipList.Add( targetEquip );
				}
				
				if( IsAdd == true )
				{
					// The piece parses its own entry before the branches below read its Equipped
					// state.
					targetEquip.setJsonData( EquipsData[ i ] );
					
					// The piece is on a creature locally, but the server says it is on none, so it
					// is taken off and returned to EquipList.
					if( targetEquip.Equipped != null && EquipCharTag == 0 )
					{
						SingleInstance<CharacterManager>.Instance.EquipClearItem( targetEquip );
						_EquipList.Add( targetEquip );
					}
					else if( targetEquip.Equipped != null )
					{
						targetEquip.UpdateEquipped();
					}
					else if( targetEquip.Equipped == null && EquipCharTag > 0 )
					{
						Creature targetCreature = null;
						if( _AllCreatureDic.ContainsKey( EquipCharTag ) == true ) targetCreature = _AllCreatureDic[ EquipCharTag ];
						if( targetCreature != null ) SingleInstance<CharacterManager>.Instance.EquipItem( targetCreature, targetEquip, 0 );
						_EquipList.Remove( targetEquip );
					}

					// Every add entry lands in _UpdateObjs, newly created pieces included.
					if( targetEquip != null ) _UpdateObjs.Add( targetEquip );
				}
				else if( targetEquip != null )
				{
					// Removal takes the piece off its creature first, then drops it from both
					// lists.
					SingleInstance<CharacterManager>.Instance.EquipClearItem( targetEquip );
					_EquipAllList.Remove( targetEquip );
					_EquipList.Remove( targetEquip );
				}
			}
		}
	}
	
	/// <summary>
	/// Each entry holds an add flag, an item number and an amount. The amount replaces the stored
	/// value instead of adding to it. A false flag removes the matching item, and List.Remove
	/// simply returns false when nothing matched.
	/// </summary>
	protected void setMaterialList (SimpleJSON.JSONNode data)
	{
		if ( data["Materials"] != null )
		{
			SimpleJSON.JSONNode MaterialsData = data["Materials"];
			
			for( int i = 0; i < MaterialsData.Count; ++i )
			{
				
				bool IsAdd = MaterialsData[i][0].AsBool;
				int ItemNo = MaterialsData[i][1].AsInt;
				int ItemAmount = MaterialsData[i][2].AsInt;
				
				Item targetMaterial = MaterialList.Find (
															(Item target) => { 
																return target.ItemNo == ItemNo;
															});
				if (IsAdd == true)
				{
					// 갱신!!
					if (targetMaterial != null)
					{
						targetMaterial.ItemAmount = ItemAmount;
					}
					// 신규 획득!!
					else
					{
						targetMaterial = new Item();
						targetMaterial.ItemNo = ItemNo;
						targetMaterial.ItemAmount = ItemAmount;
						MaterialList.Add(targetMaterial);
					}
				}
				else
				{
					MaterialList.Remove(targetMaterial);
				}
			}
		}
	}
	
	/// <summary>
	/// Runs in two passes. The first pass adds, updates or deletes creatures by tag. The second
	/// pass settles transmission parents for every touched creature, so a child may appear before
	/// its parent in the same section.
	/// </summary>
	protected void setCreatureList( SimpleJSON.JSONNode data )
	{
		if( data[ "Creatures" ] != null )
		{
			// Cleared only when a Creatures section is present, so a response without one leaves
			// the previous update list in place.
			_UpdateCreatureList.Clear();
			_UpdateTransmissionCreatureList.Clear();

			SimpleJSON.JSONNode CreaturesData = data[ "Creatures" ];
			
			for( int i = 0; i < CreaturesData.Count; ++i )
			{
				bool IsAdd = CreaturesData[ i ][ 0 ].AsBool;
				int CharTag = CreaturesData[ i ][ 1 ].AsInt;

				Creature targetCreature = null;
				if( _AllCreatureDic.ContainsKey( CharTag ) == true ) targetCreature = _AllCreatureDic[ CharTag ];

				if( IsAdd == true )
				{
					bool IsContinue = false;
					// A new creature gets a GainNo and the shared owner reference, and enters the
					// visible list before parsing. An existing one is recorded in _UpdateObjs
					// instead.
					bool IsNew = ( targetCreature == null );
					if( IsNew == true )
					{
						targetCreature = new Creature();
						targetCreature.GainNo = CreatureGainNo++;
						targetCreature.TargetWeak = TargetUser;

						_CreatureList.Add( targetCreature );
					}
					else
					{
						IsContinue = true;
						_UpdateObjs.Add( targetCreature );
					}

					_UpdateCreatureList.Add( targetCreature );

					targetCreature.IsLoginProcess = IsLoginProcess;

					// Parsing fills CharTag and mInfo, which is why the dictionary and count
					// updates below come after this call.
					targetCreature.setJsonData( CreaturesData[ i ] );
					
					if( IsNew == true )
					{
						_AllCreatureDic.Add( targetCreature.CharTag, targetCreature );
						// The character-number count starts at 0 if missing, then goes up by one.
						// For example, a first creature of a number leaves its count at 1.
						if( _CreatureNoDic.ContainsKey( targetCreature.mInfo.CharNo ) == false ) _CreatureNoDic.Add( targetCreature.mInfo.CharNo, 0 );

						Dictionary< int, int > TempCreatureNoDic = _CreatureNoDic;
						TempCreatureNoDic[ targetCreature.mInfo.CharNo ] = TempCreatureNoDic[ targetCreature.mInfo.CharNo ] + 1;
					}
					// If several creatures in one section report the mascot party, the last one
					// processed is kept.
					if (targetCreature.IsParty(ENUM_TEAM_TYPE.MASCOT) == true)
					{
						_MascotCreature = targetCreature;
					}
				}
				else if( targetCreature != null )
				{
					// 삭제시 새 캐릭터 아이콘 정보도 지워준다
					targetCreature.RemoveCreatureNewIcon();
					// Deletion unlinks the owner, removes the creature from the list and the
					// dictionary, and lowers its character-number count. The count is floored at
					// 0, and the key is removed when it hits 0.
					targetCreature.TargetWeak = null;
					_CreatureList.Remove( targetCreature );
					_AllCreatureDic.Remove( targetCreature.CharTag );
					if( _CreatureNoDic.ContainsKey( targetCreature.mInfo.CharNo ) == true )
					{
						_CreatureNoDic[ targetCreature.mInfo.CharNo ] = Mathf.Max( 0, _CreatureNoDic[ targetCreature.mInfo.CharNo ] - 1 );
						if( _CreatureNoDic[ targetCreature.mInfo.CharNo ] == 0 )_CreatureNoDic.Remove( targetCreature.mInfo.CharNo );
					}
				}
			}

			// Only creatures whose stored parent disagrees with their data are touched here. A
			// positive parent tag attaches the creature to that parent; any other tag detaches it.
			for( int i = 0; i < _UpdateCreatureList.Count; ++i )
			{
				if( _UpdateCreatureList[ i ].IsEqualTransmissionParent() == false )
				{
					if( _UpdateCreatureList[ i ].TransmissionParentTag > 0 )
					{
						// The parent is searched in _CreatureList after the whole first pass, so a
						// parent patched later in the same section is still found. The child is
						// hidden and uncounted even if no parent is found.
						Creature parent = _CreatureList.Find( target=>{ return target.CharTag == _UpdateCreatureList[ i ].TransmissionParentTag; } );
						_UpdateCreatureList[ i ].setTransmissionParentCreature( parent );
						if( parent != null )
						{
							// The child is placed in the parent at its reported position, and the
							// parent is queued once for a status refresh.
							parent.setTransmissionCreature( _UpdateCreatureList[ i ].TransmissionParentPos, _UpdateCreatureList[ i ] );
							if( _UpdateTransmissionCreatureList.Contains( parent ) == false ) _UpdateTransmissionCreatureList.Add( parent );
						}

						// A new child with a parent tag was counted in the first pass and is
						// uncounted here. For example, its count goes 0, then 1, then back to 0,
						// and the key disappears.
						if( _CreatureNoDic.ContainsKey( _UpdateCreatureList[ i ].mInfo.CharNo ) == true )
						{
							_CreatureNoDic[ _UpdateCreatureList[ i ].mInfo.CharNo ] = Mathf.Max( 0, _CreatureNoDic[ _UpdateCreatureList[ i ].mInfo.CharNo ] - 1 );
							if( _CreatureNoDic[ _UpdateCreatureList[ i ].mInfo.CharNo ] == 0 )_CreatureNoDic.Remove( _UpdateCreatureList[ i ].mInfo.CharNo );
						}

						_CreatureList.Remove( _UpdateCreatureList[ i ] );
					}
					else
					{
						// Detaching removes the child from its old parent and restores its count
						// and its place in the visible list.
						Creature parent = _UpdateCreatureList[ i ].TransmissionParent;
						if( parent != null )
						{
							parent.RemoveTransmissionCreature( _UpdateCreatureList[ i ] );
							if( _UpdateTransmissionCreatureList.Contains( parent ) == false ) _UpdateTransmissionCreatureList.Add( parent );
						}

						if( _CreatureNoDic.ContainsKey( _UpdateCreatureList[ i ].mInfo.CharNo ) == false ) _CreatureNoDic.Add( _UpdateCreatureList[ i ].mInfo.CharNo, 0 );

						Dictionary< int, int > TempCreatureNoDic = _CreatureNoDic;
						TempCreatureNoDic[ _UpdateCreatureList[ i ].mInfo.CharNo ] = TempCreatureNoDic[ _UpdateCreatureList[ i ].mInfo.CharNo ] + 1;

						_UpdateCreatureList[ i ].setTransmissionParentCreature( null );
						_CreatureList.Add( _UpdateCreatureList[ i ] );
					}
				}
			}

			// Parent status is refreshed only after every link in the section has settled.
			for( int i = 0; i < _UpdateTransmissionCreatureList.Count; ++i )
			{
				_UpdateTransmissionCreatureList[ i ].updateStatus();
			}
		}
	}
	
	/// <summary>
	/// Each entry holds a buff number and an amount. The amount replaces the stored value. Buffs
	/// are never removed here, so an amount of 0 keeps the entry.
	/// </summary>
	protected void setBuffList( SimpleJSON.JSONNode data )
	{
		if( data[ "Buff" ] != null )
		{
			SimpleJSON.JSONNode BuffData = data[ "Buff" ];
			
			for( int i = 0; i < BuffData.Count; ++i )
			{
				int BuffNo = BuffData[ i ][ 0 ].AsInt;
				int BuffAmount = BuffData[ i ][ 1 ].AsInt;
				
				Buff targetBuff = null;
				targetBuff =  BuffList.Find (
				                             ( Item target ) => { 
					return target.ItemNo == BuffNo;
				} ) as Buff;
				
				if (targetBuff == null)
				{
					targetBuff = new Buff();
					targetBuff.ItemNo = BuffNo;
					
					BuffList.Add( targetBuff );
				}
				
				targetBuff.ItemAmount = BuffAmount;
			}
		}
	}
	
	/// <summary>
	/// Returns the live list, so changes made by callers change the bag.
	/// </summary>
	public List<Equip> EquipList
	{
		get
		{
			return _EquipList;
		}
	}


	/// <summary>
	/// Shallow copy: the list is new but the Equip objects are shared. Sorting or filtering the
	/// copy leaves the bag's order untouched.
	/// </summary>
	public List<Equip> EquipListClone
	{
		get
		{
			List<Equip> Temp = new List<Equip>();
			for (int i = 0; i < EquipList.Count; ++i)
			{
				Temp.Add(EquipList[i]);
			}
			return Temp;
		}
	}
	
	public List<Equip> EquipAllList
	{
		get
		{
			return _EquipAllList;
		}
	}
	
	public List<Item> MaterialList
	{
		get
		{
			return _MaterialList;
		}
	}
	
	/// <summary>
	/// Live list of visible creatures. Transmission children are excluded, although they remain in
	/// the tag dictionary.
	/// </summary>
	public List<Creature> CreatureList
	{
		get
		{
			return _CreatureList;
		}
	}
	
	public List<Item> BuffList
	{
		get
		{
			return _BuffList;
		}
	}

	/// <summary>
	/// Live dictionary; a missing key means zero creatures of that number.
	/// </summary>
	public Dictionary< int, int > CreatureNoDic
	{
		get
		{
			return _CreatureNoDic;
		}
	}

	public Creature MascotCreature
	{
		get
		{
			return _MascotCreature;
		}
	}

	/// <summary>
	/// Filters EquipList by equipment type. With IsAll false, worn pieces are skipped. A creature
	/// type of NONE disables the creature-type check. Because only EquipList is searched, pieces
	/// that were removed from it on equipping are excluded even with IsAll true.
	/// </summary>
	public List<Equip> getEquipTypeList( Equip.ENUM_EQUIP_TYPE Type, ENUM_CREATURE_TYPE CreatureType = ENUM_CREATURE_TYPE.NONE, bool IsAll = false )
	{
		if (IsAll == false)
		{
			return EquipList.FindAll( target=>{ return 
							  target.EquipType == Type && 
							  target.Equipped == null && 
							  ( CreatureType == ENUM_CREATURE_TYPE.NONE || target.EquipEnableCreatureType.Contains( CreatureType ) ); } );
		}
	return EquipList.FindAll( target=>{ return 
		target.EquipType == Type && 
		( CreatureType == ENUM_CREATURE_TYPE.NONE || target.EquipEnableCreatureType.Contains( CreatureType ) ); } );

	}
	
	/// <summary>
	/// Returns the creatures that hold a positive slot in the given team, ordered by slot. For
	/// example, slots 3, 1 and 2 come back as 1, 2, 3. A team type not listed here returns null.
	/// </summary>
	public List<Creature> SelectCreatureList( ENUM_TEAM_TYPE TeamType )
	{
		List<Creature> UserCreatureList = null;
		switch( TeamType )
		{
		case ENUM_TEAM_TYPE.PVE_1:
			UserCreatureList = _CreatureList.FindAll( ( Creature character ) => {
				return character.CharPos.PVE_1_Pos > 0;
			} );
			break;
			
		case ENUM_TEAM_TYPE.PVE_2:
			UserCreatureList  = _CreatureList.FindAll( ( Creature character ) => {
				return character.CharPos.PVE_2_Pos > 0;
			} );
			break;
			
		case ENUM_TEAM_TYPE.PVE_3:
			UserCreatureList  = _CreatureList.FindAll( ( Creature character ) => {
				return character.CharPos.PVE_3_Pos > 0;
			} );
			break;
			
		case ENUM_TEAM_TYPE.ARENA_BATTLE:
			UserCreatureList  = _CreatureList.FindAll( ( Creature character ) => {
				return character.CharPos.ARENA_BATTLE_Pos > 0;
			} );
			break;
			
		case ENUM_TEAM_TYPE.RUMBLE_BATTLE:
			UserCreatureList  = _CreatureList.FindAll( ( Creature character ) => {
				return character.CharPos.RUMBLE_BATTLE_Pos > 0;
			} );
			break;

		case ENUM_TEAM_TYPE.ARENA_DRAFT:
			UserCreatureList  = _CreatureList.FindAll( ( Creature character ) => {
				return character.CharPos.ARENA_DRAFT_Pos > 0;
			} );
			break;

		case ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT:
			UserCreatureList  = _CreatureList.FindAll( ( Creature character ) => {
				return character.CharPos.ARENA_KNIGHT_Pos > 0;
			} );
			break;

		case ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER:
			UserCreatureList  = _CreatureList.FindAll( ( Creature character ) => {
				return character.CharPos.RUMBLE_BATTLE_DEFENDER_Pos > 0;
			} );
			break;

		case ENUM_TEAM_TYPE.MASCOT:
			UserCreatureList  = _CreatureList.FindAll( ( Creature character ) => {
				return character.CharPos.MASCOT_Pos > 0;
			} );
			break;

		case ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER:
			UserCreatureList  = _CreatureList.FindAll( ( Creature character ) => {
				return character.CharPos.GUILD_NANTOO_DEFENDER_Pos > 0;
			} );
			break;

		case ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE:
			UserCreatureList  = _CreatureList.FindAll( ( Creature character ) => {
				return character.CharPos.GUILD_NANTOO_BATTLE_Pos > 0;
			} );
			break;
		}

		if (UserCreatureList != null)
		{
			UserCreatureList.Sort( ( Creature x, Creature y ) => {
				return x.getCreatureTeamPos( TeamType ).CompareTo( y.getCreatureTeamPos( TeamType ) );
			} );
		}
		return UserCreatureList;
	}
	
	/// <summary>
	/// These drop lists stay valid only until the next setJsonData, which clears them first.
	/// </summary>
	public List<CommonObj> GetObjs
	{
		get
		{
			return _GetObjs;
		}
	}
	
	public List<CommonObj> EtcObjs
	{
		get
		{
			return _EtcObjs;
		}
	}
	
	public List<CommonObj> GetEachObjs
	{
		get
		{
			return _GetEachObjs;
		}
	}
	
	public List<CommonObj> MailGetObjs
	{
		get
		{
			return _MailGetObjs;
		}
	}
	
	public List<CommonObj> MailEtcObjs
	{
		get
		{
			return _MailEtcObjs;
		}
	}
	
	/// <summary>
	/// Sorts the given list in place. Every comparer first applies DefaultCreatureSort and then its
	/// primary key. Ties fall to Power, rarity, character number and tag, all descending, so the
	/// final tag comparison gives a fixed order even though List.Sort is not stable. A null list is
	/// ignored.
	/// </summary>
	public static void CreatureSort( ENUM_TEAM_TYPE TeamType, ENUM_CREATURE_SORT_TYPE Type, List<Creature> CreatureList, bool IsPreventDown = false )
	{
		if( CreatureList == null ) return;

		switch( Type )
		{
		case ENUM_CREATURE_SORT_TYPE.RARITY_HIGH:
			CreatureList.Sort( ( Creature x, Creature y ) => {
				int DefaultSortValue = DefaultCreatureSort( x, y, TeamType, IsPreventDown );
				if( DefaultSortValue != 0 ) return DefaultSortValue;

				// RARITY_HIGH orders by rarity, then Power, then character number, then tag, each
				// descending.
				if( y.CharRarity == x.CharRarity )
				{
					if( x.Power == y.Power )
					{
						if( x.mInfo.CharNo == y.mInfo.CharNo ) return y.CharTag.CompareTo( x.CharTag );
						else return y.mInfo.CharNo.CompareTo( x.mInfo.CharNo );
					}
					else
					{
						return y.Power.CompareTo( x.Power );
					}
				}
				else
				{
					return y.CharRarity.CompareTo( x.CharRarity );
				}
				} );
			break;
			
		// RARITY_LOW flips only rarity. For example, rarity 3 with power 1200, rarity 3 with power
		// 900, and rarity 5 sort in that order.
		case ENUM_CREATURE_SORT_TYPE.RARITY_LOW:
			CreatureList.Sort( ( Creature x, Creature y ) => {
				int DefaultSortValue = DefaultCreatureSort( x, y, TeamType, IsPreventDown );
				if( DefaultSortValue != 0 ) return DefaultSortValue;

				if( y.CharRarity == x.CharRarity )
				{
					if( x.Power == y.Power )
					{
						if( x.mInfo.CharNo == y.mInfo.CharNo ) return y.CharTag.CompareTo( x.CharTag );
						else return y.mInfo.CharNo.CompareTo( x.mInfo.CharNo );
					}
					else
					{
						return y.Power.CompareTo( x.Power );
					}
				}
				else
				{
					return x.CharRarity.CompareTo( y.CharRarity );
				}
				} );
			break;
			
		// Level is the primary key, and rarity joins the tie chain after Power.
		case ENUM_CREATURE_SORT_TYPE.LEVEL_HIGH:
			CreatureList.Sort( ( Creature x, Creature y ) => {
				int DefaultSortValue = DefaultCreatureSort( x, y, TeamType, IsPreventDown );
				if( DefaultSortValue != 0 ) return DefaultSortValue;

				if( y.mLevel.NowLevel == x.mLevel.NowLevel )
				{
					if( x.Power == y.Power )
					{
						if( x.CharRarity == y.CharRarity )
						{
							if( x.mInfo.CharNo == y.mInfo.CharNo ) return y.CharTag.CompareTo( x.CharTag );
							else return y.mInfo.CharNo.CompareTo( x.mInfo.CharNo );
						}
						else
						{
							return y.CharRarity.CompareTo( x.CharRarity );
						}
					}
					else
					{
						return y.Power.CompareTo( x.Power );
					}
				}
				else
				{
					return y.mLevel.NowLevel.CompareTo( x.mLevel.NowLevel );
				}
				} );
			break;
			
		case ENUM_CREATURE_SORT_TYPE.LEVEL_LOW:
			CreatureList.Sort( ( Creature x, Creature y ) => {
				int DefaultSortValue = DefaultCreatureSort( x, y, TeamType, IsPreventDown );
				if( DefaultSortValue != 0 ) return DefaultSortValue;

				if( y.mLevel.NowLevel == x.mLevel.NowLevel )
				{
					if( x.Power == y.Power )
					{
						if( x.CharRarity == y.CharRarity )
						{
							if( x.mInfo.CharNo == y.mInfo.CharNo ) return y.CharTag.CompareTo( x.CharTag );
							else return y.mInfo.CharNo.CompareTo( x.mInfo.CharNo );
						}
						else
						{
							return y.CharRarity.CompareTo( x.CharRarity );
						}
					}
					else
					{
						return y.Power.CompareTo( x.Power );
					}
				}
				else
				{
					return x.mLevel.NowLevel.CompareTo( y.mLevel.NowLevel );
				}
				} );
			break;
			
		// Power is the primary key, followed by rarity, character number and tag.
		case ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_HIGH:
			CreatureList.Sort( ( Creature x, Creature y ) => {
				int DefaultSortValue = DefaultCreatureSort( x, y, TeamType, IsPreventDown );
				if( DefaultSortValue != 0 ) return DefaultSortValue;

				if( x.Power == y.Power )
				{
					if( x.CharRarity == y.CharRarity )
					{
						if( x.mInfo.CharNo == y.mInfo.CharNo ) return y.CharTag.CompareTo( x.CharTag );
						else return y.mInfo.CharNo.CompareTo( x.mInfo.CharNo );
					}
					else
					{
						return y.CharRarity.CompareTo( x.CharRarity );
					}
				}
				else
				{
					return y.Power.CompareTo( x.Power );
				}
				} );
			break;
			
		case ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_LOW:
			CreatureList.Sort( ( Creature x, Creature y ) => {
				int DefaultSortValue = DefaultCreatureSort( x, y, TeamType, IsPreventDown );
				if( DefaultSortValue != 0 ) return DefaultSortValue;

				if( x.Power == y.Power )
				{
					if( x.CharRarity == y.CharRarity )
					{
						if( x.mInfo.CharNo == y.mInfo.CharNo ) return y.CharTag.CompareTo( x.CharTag );
						else return y.mInfo.CharNo.CompareTo( x.mInfo.CharNo );
					}
					else
					{
						return y.CharRarity.CompareTo( x.CharRarity );
					}
				}
				else
				{
					return x.Power.CompareTo( y.Power );
				}
				} );
			break;
			
		// GainNo alone decides after the default ordering, so the HIGH variant puts the newest
		// creature this bag created first.
		case ENUM_CREATURE_SORT_TYPE.GAIN_HIGH:
			CreatureList.Sort( ( Creature x, Creature y ) => {
				int DefaultSortValue = DefaultCreatureSort( x, y, TeamType, IsPreventDown );
				if( DefaultSortValue != 0 ) return DefaultSortValue;

				return y.GainNo.CompareTo( x.GainNo );
			});
			break;
			
		case ENUM_CREATURE_SORT_TYPE.GAIN_LOW:
			CreatureList.Sort( ( Creature x, Creature y ) => {
				int DefaultSortValue = DefaultCreatureSort( x, y, TeamType, IsPreventDown );
				if( DefaultSortValue != 0 ) return DefaultSortValue;

				return x.GainNo.CompareTo( y.GainNo );
			});
			break;
			
		// Orders by the book number in mInfo, then the usual Power, rarity, number and tag chain.
		case ENUM_CREATURE_SORT_TYPE.BOOK_HIGH:
			CreatureList.Sort( ( Creature x, Creature y ) => {
				int DefaultSortValue = DefaultCreatureSort( x, y, TeamType, IsPreventDown );
				if( DefaultSortValue != 0 ) return DefaultSortValue;

				if( x.mInfo.CharBookNo == y.mInfo.CharBookNo )
				{
					if( x.Power == y.Power )
					{
						if( x.CharRarity == y.CharRarity )
						{
							if( x.mInfo.CharNo == y.mInfo.CharNo ) return y.CharTag.CompareTo( x.CharTag );
							else return y.mInfo.CharNo.CompareTo( x.mInfo.CharNo );
						}
						else
						{
							return y.CharRarity.CompareTo( x.CharRarity );
						}
					}
					else
					{
						return y.Power.CompareTo( x.Power );
					}
				}
				else
				{
					return y.mInfo.CharBookNo.CompareTo( x.mInfo.CharBookNo );
				}
				});
			break;
			
		case ENUM_CREATURE_SORT_TYPE.BOOK_LOW:
			CreatureList.Sort( ( Creature x, Creature y ) => {
				int DefaultSortValue = DefaultCreatureSort( x, y, TeamType, IsPreventDown );
				if( DefaultSortValue != 0 ) return DefaultSortValue;

				if( x.mInfo.CharBookNo == y.mInfo.CharBookNo )
				{
					if( x.Power == y.Power )
					{
						if( x.CharRarity == y.CharRarity )
						{
							if( x.mInfo.CharNo == y.mInfo.CharNo ) return y.CharTag.CompareTo( x.CharTag );
							else return y.mInfo.CharNo.CompareTo( x.mInfo.CharNo );
						}
						else
						{
							return y.CharRarity.CompareTo( x.CharRarity );
						}
					}
					else
					{
						return y.Power.CompareTo( x.Power );
					}
				}
				else
				{
					return x.mInfo.CharBookNo.CompareTo( y.mInfo.CharBookNo );
				}
				});
			break;
			
		case ENUM_CREATURE_SORT_TYPE.ATK_HIGH:
			CreatureList.Sort( ( Creature x, Creature y ) => {
				int DefaultSortValue = DefaultCreatureSort( x, y, TeamType, IsPreventDown );
				if( DefaultSortValue != 0 ) return DefaultSortValue;

				// Attack is the sum of base, added and buff parts. For example, 100 + 20 + 5 gives
				// 125 for the comparison.
				int xValue = x.mAbility.nAtt + x.mAddAbility.nAtt + x.mBuffAbility.nAtt;
				int yValue = y.mAbility.nAtt + y.mAddAbility.nAtt + y.mBuffAbility.nAtt;
				if( xValue == yValue )
				{
					if( x.Power == y.Power )
					{
						if( x.CharRarity == y.CharRarity )
						{
							if( x.mInfo.CharNo == y.mInfo.CharNo ) return y.CharTag.CompareTo( x.CharTag );
							else return y.mInfo.CharNo.CompareTo( x.mInfo.CharNo );
						}
						else
						{
							return y.CharRarity.CompareTo( x.CharRarity );
						}
					}
					else
					{
						return y.Power.CompareTo( x.Power );
					}
				}
				else
				{
					return yValue.CompareTo( xValue );
				}
				});
			break;
			
		case ENUM_CREATURE_SORT_TYPE.ATK_LOW:
			CreatureList.Sort( ( Creature x, Creature y ) => {
				int DefaultSortValue = DefaultCreatureSort( x, y, TeamType, IsPreventDown );
				if( DefaultSortValue != 0 ) return DefaultSortValue;

				int xValue = x.mAbility.nAtt + x.mAddAbility.nAtt + x.mBuffAbility.nAtt;
				int yValue = y.mAbility.nAtt + y.mAddAbility.nAtt + y.mBuffAbility.nAtt;
				if( xValue == yValue )
				{
					if( x.Power == y.Power )
					{
						if( x.CharRarity == y.CharRarity )
						{
							if( x.mInfo.CharNo == y.mInfo.CharNo ) return y.CharTag.CompareTo( x.CharTag );
							else return y.mInfo.CharNo.CompareTo( x.mInfo.CharNo );
						}
						else
						{
							return y.CharRarity.CompareTo( x.CharRarity );
						}
					}
					else
					{
						return y.Power.CompareTo( x.Power );
					}
				}
				else
				{
					return xValue.CompareTo( yValue );
				}
				});
			break;
			
		case ENUM_CREATURE_SORT_TYPE.DEF_HIGH:
			CreatureList.Sort( ( Creature x, Creature y ) => {

				int DefaultSortValue = DefaultCreatureSort( x, y, TeamType, IsPreventDown );
				if( DefaultSortValue != 0 ) return DefaultSortValue;

				// Defense is summed from the same three parts as attack.
				int xValue = x.mAbility.nDef + x.mAddAbility.nDef + x.mBuffAbility.nDef;
				int yValue = y.mAbility.nDef + y.mAddAbility.nDef + y.mBuffAbility.nDef;
				if( xValue == yValue )
				{
					if( x.Power == y.Power )
					{
						if( x.CharRarity == y.CharRarity )
						{
							if( x.mInfo.CharNo == y.mInfo.CharNo ) return y.CharTag.CompareTo( x.CharTag );
							else return y.mInfo.CharNo.CompareTo( x.mInfo.CharNo );
						}
						else
						{
							return y.CharRarity.CompareTo( x.CharRarity );
						}
					}
					else
					{
						return y.Power.CompareTo( x.Power );
					}
				}
				else
				{
					return yValue.CompareTo( xValue );
				}
				});
			break;
			
		case ENUM_CREATURE_SORT_TYPE.DEF_LOW:
			CreatureList.Sort( ( Creature x, Creature y ) => {

				int DefaultSortValue = DefaultCreatureSort( x, y, TeamType, IsPreventDown );
				if( DefaultSortValue != 0 ) return DefaultSortValue;

				int xValue = x.mAbility.nDef + x.mAddAbility.nDef + x.mBuffAbility.nDef;
				int yValue = y.mAbility.nDef + y.mAddAbility.nDef + y.mBuffAbility.nDef;
				if( xValue == yValue )
				{
					if( x.Power == y.Power )
					{
						if( x.CharRarity == y.CharRarity )
						{
							if( x.mInfo.CharNo == y.mInfo.CharNo ) return y.CharTag.CompareTo( x.CharTag );
							else return y.mInfo.CharNo.CompareTo( x.mInfo.CharNo );
						}
						else
						{
							return y.CharRarity.CompareTo( x.CharRarity );
						}
					}
					else
					{
						return y.Power.CompareTo( x.Power );
					}
				}
				else
				{
					return xValue.CompareTo( yValue );
				}
				});
			break;
			
		case ENUM_CREATURE_SORT_TYPE.HP_HIGH:
			CreatureList.Sort( ( Creature x, Creature y ) => {

				int DefaultSortValue = DefaultCreatureSort( x, y, TeamType, IsPreventDown );
				if( DefaultSortValue != 0 ) return DefaultSortValue;

				// HP is summed from the same three parts.
				int xValue = x.mAbility.nHp + x.mAddAbility.nHp + x.mBuffAbility.nHp;
				int yValue = y.mAbility.nHp + y.mAddAbility.nHp + y.mBuffAbility.nHp;
				if( xValue == yValue )
				{
					if( x.Power == y.Power )
					{
						if( x.CharRarity == y.CharRarity )
						{
							if( x.mInfo.CharNo == y.mInfo.CharNo ) return y.CharTag.CompareTo( x.CharTag );
							else return y.mInfo.CharNo.CompareTo( x.mInfo.CharNo );
						}
						else
						{
							return y.CharRarity.CompareTo( x.CharRarity );
						}
					}
					else
					{
						return y.Power.CompareTo( x.Power );
					}
				}
				else
				{
					return yValue.CompareTo( xValue );
				}
				});
			break;
			
		case ENUM_CREATURE_SORT_TYPE.HP_LOW:
			CreatureList.Sort( ( Creature x, Creature y ) => {

				int DefaultSortValue = DefaultCreatureSort( x, y, TeamType, IsPreventDown );
				if( DefaultSortValue != 0 ) return DefaultSortValue;

				int xValue = x.mAbility.nHp + x.mAddAbility.nHp + x.mBuffAbility.nHp;
				int yValue = y.mAbility.nHp + y.mAddAbility.nHp + y.mBuffAbility.nHp;
				if( xValue == yValue )
				{
					if( x.Power == y.Power )
					{
						if( x.CharRarity == y.CharRarity )
						{
							if( x.mInfo.CharNo == y.mInfo.CharNo ) return y.CharTag.CompareTo( x.CharTag );
							else return y.mInfo.CharNo.CompareTo( x.mInfo.CharNo );
						}
						else
						{
							return y.CharRarity.CompareTo( x.CharRarity );
						}
					}
					else
					{
						return y.Power.CompareTo( x.Power );
					}
				}
				else
				{
					return xValue.CompareTo( yValue );
				}
				});
			break;
			
		case ENUM_CREATURE_SORT_TYPE.LOCK_HIGH:
			CreatureList.Sort( ( Creature x, Creature y ) => {
				int DefaultSortValue = DefaultCreatureSort( x, y, TeamType, IsPreventDown );
				if( DefaultSortValue != 0 ) return DefaultSortValue;

				// Locked creatures come first, and then the Power chain applies.
				if( x.IsLock == true && y.IsLock == false ) return -1;
				else if( x.IsLock == false && y.IsLock == true ) return 1;

				if( x.Power == y.Power )
				{
					if( x.CharRarity == y.CharRarity )
					{
						if( x.mInfo.CharNo == y.mInfo.CharNo ) return y.CharTag.CompareTo( x.CharTag );
						else return y.mInfo.CharNo.CompareTo( x.mInfo.CharNo );
					}
					else
					{
						return y.CharRarity.CompareTo( x.CharRarity );
					}
				}
				else
				{
					return y.Power.CompareTo( x.Power );
				}
			});
			break;

		case ENUM_CREATURE_SORT_TYPE.LOCK_LOW:
			CreatureList.Sort( ( Creature x, Creature y ) => {
				int DefaultSortValue = DefaultCreatureSort( x, y, TeamType, IsPreventDown );
				if( DefaultSortValue != 0 ) return DefaultSortValue;

				// Unlocked creatures come first in the LOW variant.
				if( x.IsLock == true && y.IsLock == false ) return 1;
				else if( x.IsLock == false && y.IsLock == true ) return -1;

				if( x.Power == y.Power )
				{
					if( x.CharRarity == y.CharRarity )
					{
						if( x.mInfo.CharNo == y.mInfo.CharNo ) return y.CharTag.CompareTo( x.CharTag );
						else return y.mInfo.CharNo.CompareTo( x.mInfo.CharNo );
					}
					else
					{
						return y.CharRarity.CompareTo( x.CharRarity );
					}
				}
				else
				{
					return y.Power.CompareTo( x.Power );
				}
			});
			break;

		case ENUM_CREATURE_SORT_TYPE.PREVENT_HIGH:
			CreatureList.Sort( ( Creature x, Creature y ) => {
				// The caller's IsPreventDown is ignored here and false is passed. Prevented
				// creatures are then placed first by the explicit check below.
				int DefaultSortValue = DefaultCreatureSort( x, y, TeamType, false );
				if( DefaultSortValue != 0 ) return DefaultSortValue;

				if( x.IsPrevent == true && y.IsPrevent == false ) return -1;
				else if( x.IsPrevent == false && y.IsPrevent == true ) return 1;

				if( x.Power == y.Power )
				{
					if( x.CharRarity == y.CharRarity )
					{
						if( x.mInfo.CharNo == y.mInfo.CharNo ) return y.CharTag.CompareTo( x.CharTag );
						else return y.mInfo.CharNo.CompareTo( x.mInfo.CharNo );
					}
					else
					{
						return y.CharRarity.CompareTo( x.CharRarity );
					}
				}
				else
				{
					return y.Power.CompareTo( x.Power );
				}
				});
			break;
			
		case ENUM_CREATURE_SORT_TYPE.PREVENT_LOW:
			CreatureList.Sort( ( Creature x, Creature y ) => {
				// True is passed regardless of the caller, so non-prevented creatures come first
				// inside the default ordering; no separate prevent step follows.
				int DefaultSortValue = DefaultCreatureSort( x, y, TeamType, true );
				if( DefaultSortValue != 0 ) return DefaultSortValue;

				if( x.Power == y.Power )
				{
					if( x.CharRarity == y.CharRarity )
					{
						if( x.mInfo.CharNo == y.mInfo.CharNo ) return y.CharTag.CompareTo( x.CharTag );
						else return y.mInfo.CharNo.CompareTo( x.mInfo.CharNo );
					}
					else
					{
						return y.CharRarity.CompareTo( x.CharRarity );
					}
				}
				else
				{
					return y.Power.CompareTo( x.Power );
				}
				});
			break;
		}
	}

	/// <summary>
	/// Shared first-stage comparison. Creatures of the COMMON enable type go first. If requested,
	/// prevented creatures are pushed after non-prevented ones. Members of the given team then go
	/// first, by slot. Returning 0 hands the decision to the caller's key.
	/// </summary>
	private static int DefaultCreatureSort( Creature x, Creature y, ENUM_TEAM_TYPE TeamType, bool IsPreventDown )
	{
		if( x.mInfo.EnableType == CharInfoStruct.ENUM_ENABLE_TYPE.COMMON && y.mInfo.EnableType != CharInfoStruct.ENUM_ENABLE_TYPE.COMMON ) return -1;
		if( x.mInfo.EnableType != CharInfoStruct.ENUM_ENABLE_TYPE.COMMON && y.mInfo.EnableType == CharInfoStruct.ENUM_ENABLE_TYPE.COMMON ) return 1;
		
		if( IsPreventDown == true )
		{
			if( x.IsPrevent == false && y.IsPrevent == true ) return -1;
			else if( x.IsPrevent == true && y.IsPrevent == false ) return 1;
		}
		
		int xTeamPos = x.getCreatureTeamPos( TeamType );
		int yTeamPos = y.getCreatureTeamPos( TeamType );
		// When both are in the team, the lower slot comes first. When only one is, comparing the
		// reversed slots puts it first. For example, slots 2 and 0 give 0.CompareTo(2) = -1, so x
		// leads.
		if( xTeamPos > 0 && yTeamPos > 0 ) return xTeamPos.CompareTo( yTeamPos );
		else if( xTeamPos > 0 || yTeamPos > 0 ) return yTeamPos.CompareTo( xTeamPos );
		else
		{
			// For PVE teams, creatures in neither list are ordered by the other two PVE teams in
			// turn, using the same slot rules. Other team types get no fallback.
			switch( TeamType )
			{
			case ENUM_TEAM_TYPE.PVE_1:
				xTeamPos = x.getCreatureTeamPos( ENUM_TEAM_TYPE.PVE_2 );
				yTeamPos = y.getCreatureTeamPos( ENUM_TEAM_TYPE.PVE_2 );
				if( xTeamPos > 0 && yTeamPos > 0 ) return xTeamPos.CompareTo( yTeamPos );
				else if( xTeamPos > 0 || yTeamPos > 0 ) return yTeamPos.CompareTo( xTeamPos );

				xTeamPos = x.getCreatureTeamPos( ENUM_TEAM_TYPE.PVE_3 );
				yTeamPos = y.getCreatureTeamPos( ENUM_TEAM_TYPE.PVE_3 );
				if( xTeamPos > 0 && yTeamPos > 0 ) return xTeamPos.CompareTo( yTeamPos );
				else if( xTeamPos > 0 || yTeamPos > 0 ) return yTeamPos.CompareTo( xTeamPos );
				break;

			case ENUM_TEAM_TYPE.PVE_2:
				xTeamPos = x.getCreatureTeamPos( ENUM_TEAM_TYPE.PVE_1 );
				yTeamPos = y.getCreatureTeamPos( ENUM_TEAM_TYPE.PVE_1 );
				if( xTeamPos > 0 && yTeamPos > 0 ) return xTeamPos.CompareTo( yTeamPos );
				else if( xTeamPos > 0 || yTeamPos > 0 ) return yTeamPos.CompareTo( xTeamPos );
				
				xTeamPos = x.getCreatureTeamPos( ENUM_TEAM_TYPE.PVE_3 );
				yTeamPos = y.getCreatureTeamPos( ENUM_TEAM_TYPE.PVE_3 );
				if( xTeamPos > 0 && yTeamPos > 0 ) return xTeamPos.CompareTo( yTeamPos );
				else if( xTeamPos > 0 || yTeamPos > 0 ) return yTeamPos.CompareTo( xTeamPos );
				break;

			case ENUM_TEAM_TYPE.PVE_3:
				xTeamPos = x.getCreatureTeamPos( ENUM_TEAM_TYPE.PVE_1 );
				yTeamPos = y.getCreatureTeamPos( ENUM_TEAM_TYPE.PVE_1 );
				if( xTeamPos > 0 && yTeamPos > 0 ) return xTeamPos.CompareTo( yTeamPos );
				else if( xTeamPos > 0 || yTeamPos > 0 ) return yTeamPos.CompareTo( xTeamPos );

				xTeamPos = x.getCreatureTeamPos( ENUM_TEAM_TYPE.PVE_2 );
				yTeamPos = y.getCreatureTeamPos( ENUM_TEAM_TYPE.PVE_2 );
				if( xTeamPos > 0 && yTeamPos > 0 ) return xTeamPos.CompareTo( yTeamPos );
				else if( xTeamPos > 0 || yTeamPos > 0 ) return yTeamPos.CompareTo( xTeamPos );
				break;
			}
		}

		return 0;
	}

	/// <summary>
	/// Orders items by rarity, then item number, then amount, all descending.
	/// </summary>
	private static int ItemSort( Item x, Item y )
	{
		if( x.ItemRarity == y.ItemRarity )
		{
			if( x.ItemNo == y.ItemNo ) return y.ItemAmount.CompareTo( x.ItemAmount );
			else return y.ItemNo.CompareTo( x.ItemNo );
		}
		else
		{
			return y.ItemRarity.CompareTo( x.ItemRarity );
		}
	}

	/// <summary>
	/// Rarity is the primary key. On a tie, if both pieces have options and their first option
	/// types match, the first option's value decides, descending. Otherwise upgrade level decides,
	/// and then item number, both descending. A null list is ignored.
	/// </summary>
	public static void EquipSort( ENUM_EQUIP_SORT_TYPE Type, List<Equip> EquipList )
	{
		if( EquipList == null ) return;

		switch( Type )
		{
		case ENUM_EQUIP_SORT_TYPE.RARITY_HIGH:
			EquipList.Sort( ( Equip ex, Equip ey ) => {
				
				if( ey.ItemRarity == ex.ItemRarity )
				{
					if( ex.OptionList.Count > 0 && ey.OptionList.Count > 0 && ex.OptionList[ 0 ].OptionType == ey.OptionList[ 0 ].OptionType ) return ey.OptionList[ 0 ].Value.CompareTo( ex.OptionList[ 0 ].Value );
					else if( ey.Upgrade == ex.Upgrade ) return ey.ItemNo.CompareTo( ex.ItemNo );
					else return ey.Upgrade.CompareTo( ex.Upgrade );
				}
				else
				{
					return ey.ItemRarity.CompareTo( ex.ItemRarity );
				}
				});
			break;
			
		case ENUM_EQUIP_SORT_TYPE.RARITY_LOW:
			EquipList.Sort( ( Equip ex, Equip ey ) => {
				
				if( ey.ItemRarity == ex.ItemRarity )
				{
					if( ex.OptionList.Count > 0 && ey.OptionList.Count > 0 && ex.OptionList[ 0 ].OptionType == ey.OptionList[ 0 ].OptionType ) return ey.OptionList[ 0 ].Value.CompareTo( ex.OptionList[ 0 ].Value );
					else if( ey.Upgrade == ex.Upgrade ) return ey.ItemNo.CompareTo( ex.ItemNo );
					else return ey.Upgrade.CompareTo( ex.Upgrade );
				}
				else
				{
					return ex.ItemRarity.CompareTo( ey.ItemRarity );
				}
				});
			break;
		}
	}

	/// <summary>
	/// Sums Power over the first MaxCount entries in the list's current order, so sort first to get
	/// a top-N total. A negative MaxCount, the default, means all entries, and a larger one is
	/// clamped. For example, with 5 creatures, MaxCount 3 sums three and MaxCount 10 sums five. An
	/// empty list gives 0.
	/// </summary>
	public static int getBattlePointCreatureList( List<Creature> CreatureList, int MaxCount = -1 )
	{
		int BattlePoint = 0;
		MaxCount = MaxCount < 0 ? CreatureList.Count : Mathf.Min( MaxCount, CreatureList.Count );

		for( int i = 0; i < MaxCount; ++i )
		{
			BattlePoint += CreatureList[ i ].Power;
		}

		return BattlePoint;
	}

	/// <summary>
	/// While true, setCreatureList copies this flag into each creature before parsing, and
	/// setJsonData resets it on every creature afterwards.
	/// </summary>
	public bool IsLoginProcess
	{
		get; set;
	}

	/// <summary>
	/// When the level-exceed content is open and the target allows it, candidates must also be
	/// rarity 5 or above and not EXP_BONUS. In both branches the target itself, LIMIT_BREAK
	/// creatures and creatures that already exceeded are left out.
	/// </summary>
	public List<Creature> getCreatureLevelupMaterials( Creature targetCreature )
	{
		if (SingleInstance<ClientDataManager>.Instance.IsContentOpenLevelExceed() && targetCreature.IsEnableLevelExceed)
		{
			return _CreatureList.FindAll( target=>{ return target != targetCreature && 
			 											   target.mInfo.CharType != ENUM_CREATURE_TYPE.LIMIT_BREAK && 
			 											   target.mInfo.CharType != ENUM_CREATURE_TYPE.EXP_BONUS && 
			 											   target.CharRarity >= 5 && 
			 											   target.IsAlreadyLevelExceed == false; } );
		}
		else
		{
			return _CreatureList.FindAll( target=>{ return target != targetCreature && 
			 											   target.mInfo.CharType != ENUM_CREATURE_TYPE.LIMIT_BREAK && 
			 											   target.IsAlreadyLevelExceed == false; } );
		}

	}

	public List<Creature> getCreatureLimitBreakMaterials( Creature targetCreature )
	{
		// The minimum rarity is read as text from client data; int.Parse throws FormatException if
		// that text is not an integer.
		int minRarity = int.Parse( SingleInstance<ClientDataManager>.Instance.getClientData( "CreatureBreakLimitMinRarity" ) );
		// A candidate is either a creature of the same character number at or above the minimum
		// rarity, or any LIMIT_BREAK creature. The target itself is excluded.
		return _CreatureList.FindAll( target=>{ return target != targetCreature && 
													   ( ( target.CharRarity >= minRarity && target.mInfo.CharNo == targetCreature.mInfo.CharNo ) || 
														  target.mInfo.CharType == ENUM_CREATURE_TYPE.LIMIT_BREAK ); } );
	}

	public List<Creature> getCreatureRecycleMaterials()
	{
		// The rarity range comes from a two-element JSON array and is inclusive at both ends. For
		// example, a range of 3 to 4 admits rarity 3 and 4 only.
		SimpleJSON.JSONNode rangedata = SimpleJSON.JSON.Parse( SingleInstance<ClientDataManager>.Instance.getClientData( "RecycleShopRarityRange" ) );
		int[] rarityRange = new int[ 2 ]{ rangedata[ 0 ].AsInt, rangedata[ 1 ].AsInt };
		// Prevented creatures and the EXP_BONUS and LIMIT_BREAK types are excluded regardless of
		// rarity.
		return _CreatureList.FindAll( target=>{ return target.IsPrevent == false && 
				target.CharRarity >= rarityRange[ 0 ] &&
				target.CharRarity <= rarityRange[ 1 ] &&
				target.mInfo.CharType != ENUM_CREATURE_TYPE.EXP_BONUS &&
				target.mInfo.CharType != ENUM_CREATURE_TYPE.LIMIT_BREAK; });
	}

	public List<Creature> getCreatureSellList()
	{
		// Reads the player bag through AccountManager rather than this instance's list, and
		// returns every creature that is not prevented.
		return MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.FindAll( target=>{ return target.IsPrevent == false; } );
	}
}
