/*
 * Abstract base for creature skills, built from a JSON node and later prepared for battle. Init
 * reads cooldown, down power and target settings, and turns each etc entry into an EEtcInfo.
 * InitInBattle turns those into ExcuteEtc objects, which ExcuteEtc then runs in order, so
 * InitInBattle must come before ExcuteEtc. Level is kept as EncData, and changing it or
 * FixedMaxLevel rebuilds Comment by filling OriginComment's placeholders from StatusJson[JsonKey],
 * scaled by level. SkillPrice and MaxSkillLevel derive cost and level cap from client data values.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SimpleJSON;

public abstract class Skill : System.ICloneable
{
    /// <summary>
    /// NONE is -1 and the rest count up from 0, so SKILL is 0 and PASSIVE_GIANT_MINIMI is 5.
    /// </summary>
    public enum ENUM_SKILL_TYPE
    {
        NONE = -1,
        SKILL,
        ACTION,
        PASSIVE,
        PASSIVE_COMBI1,
        PASSIVE_COMBI2,
        PASSIVE_GIANT_MINIMI,
    }

    /// <summary>
    /// Price constants shared by all skills; the MinValue sentinels mean not yet loaded, and
    /// SkillPrice tests only _PriceA.
    /// </summary>
    private static int _PriceX = int.MinValue;
    private static float _PriceA = float.MinValue;
    private static int _PriceB = int.MinValue;


    private string _SkillAtlas;
    private string _Image;

    protected ENUM_SKILL_TYPE _SkillType;

    protected int _EnableRarity = 0;

    public BattleInfos.EnumAction actType;
    public int DownPower;
    /// <summary>재발동 가능 시간.</summary>
    public float fCoolDown;
    private EncData _Level;

    private const int MaxCntEtcOnAction = 10;
    /// <summary>
    /// Static, so one map is shared by every Skill and cleared at the start of each Init; it holds
    /// the etc keys given targets in Init's first pass.
    /// </summary>
    private static Dictionary<string, TargetType> dicTarget = new Dictionary<string, TargetType>();
    /// <summary>
    /// Created only by InitInBattle and null before that.
    /// </summary>
    private ListWithIndex<ExcuteEtc> excuteEtcList;
    /// <summary>
    /// EEtcInfo entries in the order Init finds them; each Init call appends without clearing.
    /// </summary>
    private List<EEtcInfo> etcs = new List<EEtcInfo>();

    public TargetType targetType;

    /// <summary>
    /// When above zero, overrides the rarity-based cap in MaxSkillLevel.
    /// </summary>
    private int _FixedMaxLevel;

    /// <summary>
    /// StatusJson[JsonKey] supplies the numbers that UpdateSkill puts into the comment.
    /// </summary>
    public JSONNode StatusJson;
    public string JsonKey;


    private string _Comment;
    private string _Name;

    /// <summary>
    /// Format string whose placeholders UpdateSkill fills to produce Comment.
    /// </summary>
    public string OriginComment;

    /// <summary>
    /// Placeholder keys parsed once from OriginComment on the first UpdateSkill.
    /// </summary>
    protected List<StringManager.CommentParse> KeyList;

    protected Skill()
    {
        // Starting at -1 means the Level setter skips UpdateSkill until a level of zero or more is
        // set.
        Level = -1;
    }

    /// <summary>
    /// On a null node only DownPower is reset. The first pass handles keys containing target. A
    /// skill or action prefix sets this skill's targetType using multi_att_count, or 0 if that is
    /// missing. An etc prefix builds a separate TargetType from etc{cnt}_count and adds an EEtcInfo
    /// for etc{cnt}. cnt counts etc target keys in node order from 1, so the second one maps to
    /// etc2 whatever digits its own name has.
    /// </summary>
    public void Init(JSONNode _active)
    {
        DownPower = 0;
        if (_active == null) return;

        dicTarget.Clear();
         int cnt = 1;

        string strEtcCntKey = "etc{0}_count";
        string key = "etc{0}_info";
        string currentKey = "etc{0}";
        for (int i = 0; i < _active.Count; i++)
        {
            // Read from the cooldown key on every pass of the loop; the value is the same each
            // time.
            fCoolDown = _active["cooldown"].AsInt;
            if (_active[i].Key.Contains("down_power"))
            {
                DownPower = _active[i].AsInt;
            }
            if (_active[i].Key.Contains("target"))
            {
                var btargetinfo = _active[i];
                var keys = _active[i].Key.Split('_');
                if (keys == null)
                {
                    continue;
                }

                string etcinfokey = CommonNew.StrBuilder.AppendFormat(key, cnt).ToString();
                string etc = CommonNew.StrBuilder.AppendFormat(currentKey, cnt).ToString();
                if (keys[0].Contains("skill") || keys[0].Contains("action"))
                {
                    var mulcnt = 0;
                    if (_active["multi_att_count"] != null)
                    {
                        mulcnt = _active["multi_att_count"].AsInt;
                    }
                    targetType.SetType(mulcnt, btargetinfo);
                }
                else if (keys[0].Contains("etc"))
                {
                    string etcCntKey = CommonNew.StrBuilder.AppendFormat(strEtcCntKey, cnt).ToString();
                    var mulcnt = 0;
                    JSONNode n = _active[etcCntKey];
                    if (n != null)
                    {
                        mulcnt = n.AsInt;
                    }


                    TargetType etctargetType = new TargetType();
                    etctargetType.SetType(mulcnt, btargetinfo);

                    etcs.Add(CreateEtcInfo(etctargetType, _active[etc], _active[etcinfokey], cnt, this));


                    cnt++;
                    // Recording etc{cnt} keeps the second pass from adding that etc again;
                    // Dictionary.Add throws if the key is already present.
                    dicTarget.Add(etc, etctargetType);
                }
            }
        }

        // Second pass: short keys such as etc3, five characters at most, that got no target in the
        // first pass also get an EEtcInfo, indexed by the digits in the key.
        for (int i = 0; i < _active.Count; i++)
        {
            if (_active[i].Key.Contains("etc") && _active[i].Key.Length <= 5 && (!dicTarget.ContainsKey(_active[i].Key)))
            {
                // Strips non-digits, so etc3 gives 3; a key with no digits makes int.Parse throw.
                var indexstring = Regex.Replace(_active[i].Key, @"\D", string.Empty);

                int index = int.Parse(indexstring);

                var btargetinfo = _active[i].Key + "_info";
                var etc = _active[i].Key;
                string etcCntKey = CommonNew.StrBuilder.AppendFormat(strEtcCntKey, index).ToString();
                var mulcnt = 0;
                JSONNode n = _active[etcCntKey];
                if (n != null)
                {
                    mulcnt = n.AsInt;
                }

                TargetType etctargetType = new TargetType();
                // The skill's own targetType replaces the fresh instance, so these etcs use the
                // skill-level target.
                etctargetType = targetType;

                etcs.Add(CreateEtcInfo(etctargetType, _active[etc], _active[btargetinfo], index, this));

            }
        }
    }

    /// <summary>
    /// Runs each prepared etc in list order; it needs InitInBattle first, since excuteEtcList is
    /// null until then.
    /// </summary>
    public void ExcuteEtc()
    {
        for (int i = 0; i < excuteEtcList.Count; ++i)
        {
            excuteEtcList[i].Excute();
        }
    }

    // battle start 후 들어가는 함수
    public void InitInBattle(AutoActionDetecter _cd)
    {
        // Rebuilt on each call, dropping etcs prepared for an earlier battle; etcs that yield null
        // are left out.
        excuteEtcList = new ListWithIndex<ExcuteEtc>();
        for (int i = 0; i < etcs.Count; ++i)
        {
            var etcexcute = etcs[i].CreateExcuteEtc(_cd.gameObject, _cd);
            if (etcexcute != null)
            {
                excuteEtcList.Add(etcexcute);
            }
        }

    }

    /// <summary>
    /// Same as the other overload, but binds the etcs to the given GameObject instead of the
    /// detector's own.
    /// </summary>
    public void InitInBattle(GameObject _go, AutoActionDetecter _cd)
    {
        excuteEtcList = new ListWithIndex<ExcuteEtc>();
        for (int i = 0; i < etcs.Count; ++i)
        {
            var etcexcute = etcs[i].CreateExcuteEtc(_go, _cd);
            if (etcexcute != null)
            {
                excuteEtcList.Add(etcexcute);
            }
        }

    }


    /// <summary>
    /// Passes the target, the etc node, its index and the owning skill to EEtcInfo.Init.
    /// </summary>
    private EEtcInfo CreateEtcInfo(TargetType _type, JSONNode _etcinfo, JSONNode _etclevelinfo, int iEtcIndex, Skill _OwnerSkill)
    {
        EEtcInfo info = new EEtcInfo();
        info.Init(_type, _etcinfo, iEtcIndex, _OwnerSkill);
        return info;
    }

    public virtual string SkillAtlas
    {
        get
        {
            return _SkillAtlas;
        }
        set
        {
            _SkillAtlas = value;
        }
    }

    public virtual string Image
    {
        get
        {
            return _Image;
        }
        set
        {
            _Image = value;
        }
    }

    public ENUM_SKILL_TYPE SkillType
    {
        get
        {
            return _SkillType;
        }
    }

    public int Level
    {
        get
        {
            // Converted back from EncData on every read.
            return EncryptManager.RevertEncInt(ref _Level);
        }
        set
        {
            // With no stored level (Data 0) the old value counts as 0; the comment is rebuilt only
            // when the level really changes to a non-negative value.
            int before = _Level.Data != 0 ? Level : 0;
            _Level = EncryptManager.ConvertEncInt(value);
            int after = Level;
            if (before == after) return;
            if (Level >= 0)
                UpdateSkill();
        }
    }

    public int FixedMaxLevel
    {
        get
        {
            return _FixedMaxLevel;
        }
        set
        {
            _FixedMaxLevel = value;
            // Rebuilds the comment on every set, even if unchanged, since the cap feeds @max@
            // values.
            UpdateSkill();
        }
    }

    public int SkillPrice
    {
        get
        {
            // Loads all three constants from client data on first use only.
            if (_PriceA == float.MinValue)
            {
                _PriceX = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureSkillPriceX"));
                _PriceA = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureSkillPricePerLevelA"));
                _PriceB = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureSkillPricePerLevelB"));
            }
            int Price = _PriceX;
            // Compounds once per level: with X 100, A 1.5, B 10 and Level 2, 100 becomes 160 and
            // then 250; a Level of 0 or below returns X.
            for (int i = 0; i < Level; ++i)
                Price = Mathf.FloorToInt((Price * _PriceA) + _PriceB);

            return Price;
        }
    }

    public virtual int EnableRarity
    {
        get
        {
            return _EnableRarity;
        }
    }

    public virtual string Name
    {
        get
        {                        
            return _Name;
        }
        set
        {
            _Name = value;
        }
    }

    public virtual string Comment
    {
        // Filled only by UpdateSkill, so it stays null until a non-negative Level or a
        // FixedMaxLevel is set.
        get
        {           
            return _Comment;
        }
    }


    /// <summary>
    /// Each placeholder key is a name with optional :index parts. Its value is the base number at
    /// name, walked through the indices, plus the per-level number at name_info times the level.
    /// Both terms are multiplied by 100 for percent keys. For example, at Level 3 a percent key atk
    /// with atk 0.2 and atk_info 0.05 gives 20 + 15 = 35.
    /// </summary>
    void UpdateSkill()
    {
        if (KeyList == null)
        {
            KeyList = SingleInstance<StringManager>.Instance.getParseString(ref OriginComment);            
        }

        System.Object[] ParseMsg = new System.Object[KeyList.Count];
               
        if (StatusJson != null && StatusJson[JsonKey] != null)
        {
            var inner_json = StatusJson[JsonKey];
            for (int i = 0; i < KeyList.Count; ++i)
            {
                var keys = KeyList[i].Key.Split(':');

                float value = 0f;
                int scale = KeyList[i].IsPercent == true ? 100 : 1;

           
                // The five-character @max@ marker is cut from the name and makes the level term
                // use MaxSkillLevel at Creature.MaxRarity instead of Level.
                bool bMax = keys[0].Contains("@max@");
                if (bMax)
                    keys[0] = keys[0].Remove(keys[0].IndexOf("@max@"), 5);

                var currentkey = CommonNew.StrBuilder.AppendFormat("{0}_info", keys[0]).ToString();

                if (inner_json[keys[0]] != null)
                {
                    if (keys.Length > 1)
                    {
                        var jsonarraycollect = inner_json[keys[0]];
                        for (int j = 1; j < keys.Length; ++j)
                        {
                            int index = int.Parse(keys[j]);
                            jsonarraycollect = jsonarraycollect[index];
                        }
                        value = jsonarraycollect.AsFloat * scale;
                        if (inner_json[currentkey] != null)
                        {
                            var additionalArray = inner_json[currentkey];
                            bool isEtc = keys[0].Contains("etc");
                            for (int j = 1; j < keys.Length; ++j)
                            {
                                // For etc names the _info array is indexed one lower, so etc1:2
                                // reads index 2 in the base array but index 1 in _info.
                                int index = int.Parse(keys[j]) - (isEtc ? 1 : 0);
                                additionalArray = additionalArray[index];
                            }
                            value = value + (additionalArray.AsFloat * scale * (bMax ? MaxSkillLevel(Creature.MaxRarity) : Level));

                        }
                    }
                    else
                    {
                        value = inner_json[keys[0]].AsFloat * scale;
                        if (inner_json[currentkey] != null)
                        {
                            value = value + (inner_json[currentkey].AsFloat * scale * (bMax ? MaxSkillLevel(Creature.MaxRarity) : Level));
                        }
                    }
                }
                // A key missing from the JSON yields 0.
                ParseMsg[i] = value;
            }
        }
        else
        {
            // Without status data every placeholder shows 0.
            for (int i = 0; i < KeyList.Count; ++i)
            {
                ParseMsg[i] = 0f;
            }

        }
        _Comment = CommonNew.StrBuilder.AppendFormat(OriginComment, ParseMsg).ToString();
           
    }

    public System.Object Clone()
    {
        // Shallow copy, so lists, JSON nodes and parsed keys are shared with the original.
        return MemberwiseClone();
    }

    public bool IsSkillUpgrade(int Rarity)
    {
        return MaxSkillLevel(Rarity) > Level;
    }
    /// <summary>
    /// A positive FixedMaxLevel wins; otherwise the cap is CreatureSkillLevelPerRarity times
    /// rarity, e.g. 5 per rarity at rarity 3 gives 15. The client value is parsed on every call.
    /// </summary>
    public int MaxSkillLevel(int Rarity)
    {
        if (FixedMaxLevel > 0)
            return FixedMaxLevel;
        int Max = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureSkillLevelPerRarity"));
        int maxlevel = Max * (Rarity);

        return maxlevel;
    }

}
