/*
 * Decides, for one creature and one check type, whether to light the new marker. The checks cover
 * level-up with tickets, better or any equipment in the bag for each slot, skill points to spend,
 * evolution, limit break, and the same equipment checks for the limit-broken slots. Assigning
 * UserCreature refreshes through the base updatePopup, which applies the shared delay gate before
 * calling UpdateNewIcon. The static IsResult holds all the rules, so other markers such as the
 * squad marker reuse it for each creature in the bag without an instance.
 */
using UnityEngine;
using Strings;

public class CreatureInfoNewIcon : NewIcon
{
    /// <summary>
    /// Backing field; null until a creature is assigned, and the marker then stays off.
    /// </summary>
    private Creature _UserCreature;
    public Creature UserCreature
    {
        get { return _UserCreature; }
        // Setting a non-null creature refreshes at once; setting null stores it without
        // refreshing, so the marker keeps its last state.
        set
        {
            _UserCreature = value;
            if (UserCreature != null)
            {
                updatePopup();
            }
        }
    }
    public enum ENUM_CREATUREINFO_TYPE
    {
        LEVELUP,
        REBIRTH,
        EQUIP_WEAPON,
        EQUIP_ARMOR,
        EQUIP_ACC,
        SKILL_UP,
        EQUIP_WEAPON_HIGHER,
        EQUIP_ARMOR_HIGHER,
        EQUIP_ACC_HIGHER,
        EVOLUTION,
        UNLIMIT_UPGRADE,
        EQUIP_WEAPON2,
        EQUIP_ARMOR2,
        EQUIP_ACC2
    }

    /// <summary>
    /// Chosen per marker instance; picks which IsResult rule this marker shows.
    /// </summary>
    public ENUM_CREATUREINFO_TYPE CheckType;

    protected override void UpdateNewIcon()
    {
        bool bLimitUpgrade = false;
        // A missing creature leaves the marker off rather than calling IsResult.
        if (UserCreature != null)
        {
            bLimitUpgrade = IsResult(UserCreature, CheckType);
        }

        IsNew = bLimitUpgrade;
    }


    /// <summary>
    /// Any type without a case below returns false. Every case reads shared player state through
    /// AccountManager, so the result changes as the bag, tickets or skill points change.
    /// TargetCreature must be non-null.
    /// </summary>
    public static bool IsResult(Creature TargetCreature, ENUM_CREATUREINFO_TYPE Type)
    {
        bool bLimitUpgrade = false;
        switch (Type)
        {
            case ENUM_CREATUREINFO_TYPE.LEVELUP:
                // The level-up rule applies only while level exceed is closed for the content or
                // this creature can't use it; otherwise the result stays false. Example: 5 tickets
                // at level 20 of max 30 gives true, while 0 tickets or level 30 gives false.
                if (SingleInstance<ClientDataManager>.Instance.IsContentOpenLevelExceed() == false || TargetCreature.IsEnableLevelExceed == false)
                    bLimitUpgrade = MonoSingleInstance<AccountManager>.Instance.Player.CreatureExpTicket.Value > 0 && TargetCreature.mLevel.NowLevel < TargetCreature.CharMaxLevel;
                break;
            case ENUM_CREATUREINFO_TYPE.EQUIP_WEAPON:
                EquipStruct checkWeapon = TargetCreature.mEquip;
                // Empty slot: any weapon in the bag usable by this creature's CharType is enough.
                // The right side of || runs only when that list is empty, so Find sees no items
                // and its delegate never reads the empty slot.
                if (checkWeapon.Weapon == null)
                {
                    bLimitUpgrade = MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.WEAPON, TargetCreature.mInfo.CharType, false).Count > 0
                                    || MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.WEAPON, TargetCreature.mInfo.CharType, false).Find(
                                        delegate(Equip target) { return (target.ItemRarity > TargetCreature.mEquip.Weapon.ItemRarity); }) != null;
                }
                else
                {

                    // Filled slot: true only if the bag holds a weapon of strictly higher
                    // ItemRarity. Example: equipped rarity 3 with bag rarities 2, 3, 4 gives true,
                    // while bag rarities 2, 3 give false.
                    bLimitUpgrade = MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.WEAPON, TargetCreature.mInfo.CharType, false).Find(
                                        delegate(Equip target) { return (target.ItemRarity > TargetCreature.mEquip.Weapon.ItemRarity); }) != null;
                }

                break;
            case ENUM_CREATUREINFO_TYPE.EQUIP_ARMOR:
                EquipStruct checkArmor = TargetCreature.mEquip;
                // Same empty and filled slot rules as the weapon, for armor.
                if (checkArmor.Armor == null)
                {

                    bLimitUpgrade = MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.ARMOR, TargetCreature.mInfo.CharType, false).Count > 0
                                    || MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.ARMOR, TargetCreature.mInfo.CharType, false).Find(
                                        delegate(Equip target) { return (target.ItemRarity > TargetCreature.mEquip.Armor.ItemRarity); }) != null;
                }
                else
                {

                    bLimitUpgrade = MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.ARMOR, TargetCreature.mInfo.CharType, false).Find(
                                        delegate(Equip target) { return (target.ItemRarity > TargetCreature.mEquip.Armor.ItemRarity); }) != null;
                }
                break;

            case ENUM_CREATUREINFO_TYPE.EQUIP_ACC:
                EquipStruct checkAcc = TargetCreature.mEquip;
                // Same rules again, for accessories.
                if (checkAcc.Acc == null)
                {
                    bLimitUpgrade = MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.ACC, TargetCreature.mInfo.CharType, false).Count > 0
                                    || MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.ACC, TargetCreature.mInfo.CharType, false).Find(
                                        delegate(Equip target) { return (target.ItemRarity > TargetCreature.mEquip.Acc.ItemRarity); }) != null;
                }
                else
                {

                    bLimitUpgrade = MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.ACC, TargetCreature.mInfo.CharType, false).Find(
                                        delegate(Equip target) { return (target.ItemRarity > TargetCreature.mEquip.Acc.ItemRarity); }) != null;
                }

                break;
            case ENUM_CREATUREINFO_TYPE.SKILL_UP:
                // True when the player has skill points and either the first skill or the first
                // action is below its cap for the creature's rarity; mActionList must hold at
                // least one entry.
                bLimitUpgrade = MonoSingleInstance<AccountManager>.Instance.Player.SkillPoint > 0 && (TargetCreature.mSkill1.Level < TargetCreature.mSkill1.MaxSkillLevel(TargetCreature.CharRarity) || TargetCreature.mActionList[0].Level < TargetCreature.mActionList[0].MaxSkillLevel(TargetCreature.CharRarity));
                break;
            case ENUM_CREATUREINFO_TYPE.EQUIP_WEAPON_HIGHER:
                EquipStruct checkWeapon_High = TargetCreature.mEquip;
                // Unlike EQUIP_WEAPON, an empty slot gives false here. Only a strictly rarer
                // weapon in the bag counts, and the null check comes first so the delegate can
                // read the equipped item.
                bLimitUpgrade = checkWeapon_High.Weapon != null && MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.WEAPON, TargetCreature.mInfo.CharType, false).Find(delegate(Equip target) { return (target.ItemRarity > TargetCreature.mEquip.Weapon.ItemRarity); }) != null; 
                break;
            case ENUM_CREATUREINFO_TYPE.EQUIP_ARMOR_HIGHER:
                EquipStruct checkArmor_High = TargetCreature.mEquip;
                // Armor counterpart of the higher-rarity check.
                bLimitUpgrade = checkArmor_High.Armor != null && MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.ARMOR, TargetCreature.mInfo.CharType, false).Find(delegate(Equip target) { return (target.ItemRarity > TargetCreature.mEquip.Armor.ItemRarity); }) != null;
                break;
            case ENUM_CREATUREINFO_TYPE.EQUIP_ACC_HIGHER:
                EquipStruct checkAcc_High = TargetCreature.mEquip;
                // Accessory counterpart of the higher-rarity check.
                bLimitUpgrade = checkAcc_High.Acc != null && MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.ACC, TargetCreature.mInfo.CharType, false).Find(delegate(Equip target) { return (target.ItemRarity > TargetCreature.mEquip.Acc.ItemRarity); }) != null;
                break;
            case ENUM_CREATUREINFO_TYPE.EVOLUTION:
                // True at max level while rarity is still below Creature.MaxRarity, or whenever
                // tutorial 3 is running, whatever the creature.
                bLimitUpgrade = (TargetCreature.mLevel.NowLevel == TargetCreature.CharMaxLevel && TargetCreature.CharRarity < Creature.MaxRarity) || SingleInstance<TutorialManager>.Instance.IsRunningTutorial(3);
                break;
            case ENUM_CREATUREINFO_TYPE.UNLIMIT_UPGRADE:
                // Leaves the limit-break decision to the creature.
                bLimitUpgrade = TargetCreature.IsAbleToLimitBreak();
                break;
            case ENUM_CREATUREINFO_TYPE.EQUIP_WEAPON2:
                // The extra slot is checked only if the creature has it unlocked for weapons;
                // otherwise the result is false.
                bLimitUpgrade = TargetCreature.IsUnLmitedEquip(Equip.ENUM_EQUIP_TYPE.WEAPON);
                if (bLimitUpgrade)
                {
                    // Equipment in the limit-broken slots comes from BreakLimitEquip, not mEquip.
                    // The empty and filled slot rules then match EQUIP_WEAPON, and the delegate
                    // calls BreakLimitEquip again for each bag item it tests.
                    EquipStruct checkWeapon2 = TargetCreature.BreakLimitEquip(eKeyLimitEquip.eLimited);
                    if (checkWeapon2.Weapon == null)
                    {
                        bLimitUpgrade = MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.WEAPON, TargetCreature.mInfo.CharType, false).Count > 0
                                        || MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.WEAPON, TargetCreature.mInfo.CharType, false).Find(
                                            delegate(Equip target) { return (target.ItemRarity > TargetCreature.BreakLimitEquip(eKeyLimitEquip.eLimited).Weapon.ItemRarity); }) != null;
                    }
                    else
                    {
                        bLimitUpgrade = MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.WEAPON, TargetCreature.mInfo.CharType, false).Find(
                                            delegate(Equip target) { return (target.ItemRarity > TargetCreature.BreakLimitEquip(eKeyLimitEquip.eLimited).Weapon.ItemRarity); }) != null;
                    }
                }
                break;
            case ENUM_CREATUREINFO_TYPE.EQUIP_ARMOR2:
                // Armor counterpart of the limit-broken slot check.
                bLimitUpgrade = TargetCreature.IsUnLmitedEquip(Equip.ENUM_EQUIP_TYPE.ARMOR);
                if (bLimitUpgrade)
                {
                    EquipStruct checkArmor2 = TargetCreature.BreakLimitEquip(eKeyLimitEquip.eLimited);
                    if (checkArmor2.Armor == null)
                    {
                        bLimitUpgrade = MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.ARMOR, TargetCreature.mInfo.CharType, false).Count > 0
                                        || MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.ARMOR, TargetCreature.mInfo.CharType, false).Find(
                                            delegate(Equip target) { return (target.ItemRarity > TargetCreature.BreakLimitEquip(eKeyLimitEquip.eLimited).Armor.ItemRarity); }) != null;
                    }
                    else
                    {
                        bLimitUpgrade = MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.ARMOR, TargetCreature.mInfo.CharType, false).Find(
                                            delegate(Equip target) { return (target.ItemRarity > TargetCreature.BreakLimitEquip(eKeyLimitEquip.eLimited).Armor.ItemRarity); }) != null;
                    }
                }
                break;

            case ENUM_CREATUREINFO_TYPE.EQUIP_ACC2:
                // Accessory counterpart of the limit-broken slot check.
                bLimitUpgrade = TargetCreature.IsUnLmitedEquip(Equip.ENUM_EQUIP_TYPE.ACC);
                if (bLimitUpgrade)
                {
                    EquipStruct checkAcc2 = TargetCreature.BreakLimitEquip(eKeyLimitEquip.eLimited);
                    if (checkAcc2.Acc == null)
                    {
                        bLimitUpgrade = MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.ACC, TargetCreature.mInfo.CharType, false).Count > 0
                                        || MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.ACC, TargetCreature.mInfo.CharType, false).Find(
                                            delegate(Equip target) { return (target.ItemRarity > TargetCreature.BreakLimitEquip(eKeyLimitEquip.eLimited).Acc.ItemRarity); }) != null;
                    }
                    else
                    {
                        bLimitUpgrade = MonoSingleInstance<AccountManager>.Instance.Player.Bag.getEquipTypeList(Equip.ENUM_EQUIP_TYPE.ACC, TargetCreature.mInfo.CharType, false).Find(
                                            delegate(Equip target) { return (target.ItemRarity > TargetCreature.BreakLimitEquip(eKeyLimitEquip.eLimited).Acc.ItemRarity); }) != null;
                    }

                }
                break;

        }

        return bLimitUpgrade;
    }
}
