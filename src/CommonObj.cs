/*
 * Base for game objects that are either items or creatures. Subclasses must supply name, short
 * name, amount, atlas and image, while box type, lock, rarity and slot check default to normal,
 * unlocked, zero and allowed.
 */
using UnityEngine;
using System;

public abstract class CommonObj : ICloneable {
    public enum ENUM_COMMON_TYPE
    {
        ITEM,               /**< 잡화. */
        CREATURE            /**< 크리쳐. */
    }

    public enum ENUM_BOX_TYPE
    {
        NORMAL,
        GOOD,
    }

    /// <summary>
    /// Only subclasses can set this; outside code reads it through Type.
    /// </summary>
    protected ENUM_COMMON_TYPE _Type;

    public ENUM_COMMON_TYPE Type
    {
        get { return _Type; }
    }

    /// <summary>
    /// 상자 타입
    /// </summary>
    public virtual ENUM_BOX_TYPE BoxType
    {
        get { return ENUM_BOX_TYPE.NORMAL; }
    }

    public abstract string ObjectName
    {
        get;
    }

    public abstract string ObjectShortName
    {
        get;
    }

    /// <summary>
    /// 수량.
    /// </summary>
    public abstract int ObjectAmount
    {
        get;
    }

    public abstract string ObjectAtlas
    {
        get;
    }

    public abstract string ObjectImage
    {
        get;
    }

    /// <summary>
    /// 사용 가능한가.
    /// </summary>
    public virtual bool IsLock
    {
        get { return false; }
    }

    public virtual int ObjectRarity
    {
        get{
            return 0;
        }
    }

    /// <summary>
    /// 이 오브젝트가 슬롯에 추가 가능한가.
    /// </summary>
    public virtual bool IsProductLock(bool IsMessage = true)
    {
        return false;
    }

    protected CommonObj() {
    }

    public virtual object Clone() {
        // Shallow copy: reference-type fields stay shared between the copy and the original.
        return MemberwiseClone();
    }

    public Item AsItem
    {
        // Yields null when this object is not an Item, so callers must check before use.
        get { return this as Item; }
    }

    public Creature AsCreature
    {
        get { return this as Creature; }
    }
}
