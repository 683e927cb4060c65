/*
 * Describes how targets are picked from a JSON array: [0] names a FirstOption side, [1] names an
 * Option rule, and [2] holds a parameter for that rule. SetType fills the struct, and the count
 * passed in is a default that [2] replaces for near, far and random. Because this is a struct,
 * copies carry their own fields, but specialCharas is a list reference that copies share.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;


public struct TargetType
{
    public enum FirstOption
    {
        self = 0,
        all = 1,
        enemy = 2,
        allience = 3
    }

    public enum Option
    {
        specialcharacter = 0,
        random = 1,
        near = 2,
        far = 3,
        low_hp = 4,
        high_hp = 5,
        range = 6,
        all = 7
    }

    public List<int> specialCharas;
    FirstOption _firstOption;
    Option targetData;
    int cnt;
    int _range;

    public Option TargetData { get { return targetData; } set { targetData = value; } }
    public int Cnt { get { return cnt; } }
    public FirstOption FirstOptions { get { return _firstOption; } }
    public int Range { get { return _range; } }
    public void SetType( int _cnt, JSONNode _node )
    {
        cnt = _cnt;

        // first
        if( _node[ 0 ] != null ) 
            _firstOption = ( FirstOption )System.Enum.Parse( typeof( FirstOption ), _node[ 0] );

        if (_node[1] != null)
            targetData = (Option)System.Enum.Parse(typeof(Option), _node[1]);

        
        // When [1] is absent, targetData keeps its earlier value, which is specialcharacter on a
        // fresh struct.
        switch (targetData)
        {
            case Option.near:
            case Option.far:
                if (_node[2] != null)
                    cnt = _node[2].AsInt;

                // Near and far reset the range to 0, while range keeps its count.
                _range = 0;
                break;

            case Option.range:
                if (_node[2] != null)
                    _range = _node[2].AsInt;
                break;

            case Option.random:
                if (_node[2] != null)
                    cnt = _node[2].AsInt;
                break;

            case Option.specialcharacter:
                if (_node[2] != null)
                {
                    string s = _node[2].Value;
                    // Comma-separated numbers, e.g. "101,205" yields [101, 205]; an empty piece,
                    // such as one after a trailing comma, makes int.Parse throw.
                    string[] ss = s.Split(',');
                    specialCharas = new List<int>();
                    for (int i = 0; i < ss.Length; ++i)
                    {
                        specialCharas.Add(int.Parse(ss[i]));
                    }
                }
                break;

            case Option.low_hp:
                break;

            case Option.high_hp:
                break;
            case Option.all:
                break;
        }
    }

    public bool CheckSpecialChar(int charNo)
    {
        // Needs specialCharas to have been filled by a specialcharacter SetType call that had
        // element [2].
        for (int i = 0; i < specialCharas.Count; ++i)
        {
            if (specialCharas[i] == charNo)
                return true;
        }

        return false;
    }
}
