/*
 * Resolves localized display text, mostly by asking the locale manager for a key in a named table
 * and falling back to the key itself or an empty string when nothing is found. Two dictionaries
 * are held locally. One is read at construction from a language-specific text resource and used by
 * getBuildString. The other holds guild regions, is filled from an asset bundle by
 * InitResourceBundle, and must be loaded before the guild-region lookups. The class also maps a
 * fixed set of text color names to RGB colors, and rewrites {#key} placeholders in text into
 * numbered {n} slots, returning the keys in slot order.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System;

public class StringManager : SingleInstance<StringManager>
{
    /// <summary>
    /// Keys and values read from the String/&lt;language&gt;/string resource in the constructor;
    /// only getBuildString reads it.
    /// </summary>
    Dictionary<string, string> _dictionary;

    private Dictionary<string, string> _PrologueDictionary;
    /// <summary>
    /// Stays null until InitResourceBundle runs; getGuildRegionString and IsExistKeyRegion use it
    /// without a null check, so they need that call first.
    /// </summary>
    private Dictionary<string, string> _GuildRegionDictionary;
    /// <summary>
    /// Guards InitResourceBundle so the guild-region bundle is read at most once.
    /// </summary>
    bool IsBundleInit;

    public StringManager()
    {
        IsBundleInit = false;
        // The resource path is built from the game language at the moment this constructor runs,
        // so this table stays in that language. If no such text resource exists, the as-cast
        // yields null.
        TextAsset textAsset = Resources.Load(CommonNew.StrBuilder.AppendFormat("String/{0}/string", SingleInstance<GameManager>.Instance.GameLanguage).ToString()) as TextAsset;
        ByteReader reader = new ByteReader(textAsset);
        _dictionary = reader.ReadDictionary();
    }

    /// <summary>
    /// Reads one text asset from an asset bundle into Dic; the ref parameter lets the caller's
    /// field itself be replaced. After a successful read the bundle is unloaded, since the data now
    /// lives in the dictionary. If the asset is not found, Dic keeps whatever it held and is set to
    /// an empty dictionary only when it was null, so later lookups on it do not meet null.
    /// </summary>
    private void LoadBundleDic(string FileName, string AssetName, ref Dictionary<string,string> Dic)
    {
        TextAsset textAsset = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<TextAsset>(FileName, AssetName, true, false);

        if (textAsset != null)
        {
            ByteReader reader = new ByteReader(textAsset);
            Dic = reader.ReadDictionary();
            MonoSingleInstance<AssetBundleManager>.Instance.AssetUnload(FileName);
        }

        if(null == Dic)
        {
            Dic = new Dictionary<string, string>();
        }
    }

    public void InitResourceBundle()
    {
        if (!IsBundleInit)
        {
            // Bundle name is GuildRegion_ followed by the game language; the asset inside it is
            // named GuildRegion.
            string GuildRegionFileName = CommonNew.StrBuilder.AppendFormat("GuildRegion_{0}", SingleInstance<GameManager>.Instance.GameLanguage).ToString();
            LoadBundleDic(GuildRegionFileName , "GuildRegion", ref _GuildRegionDictionary);

        }

        // Set even when the bundle was missing, so a failed load is not retried; the dictionary is
        // then empty rather than null.
        IsBundleInit = true;
    }

    /// <summary>
    /// Looks the key up in the locale manager's "string" table. A null or empty result returns the
    /// key unchanged, so a missing entry shows the raw key rather than blank text. Most getters
    /// below follow this pattern with a different table name.
    /// </summary>
    public string getString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("string", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;
    }

    public string getQuestString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("Quest", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;

    }

    public string getItemString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("Item", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;

    }

    public string getItemShortString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("Item_Short", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;

    }

    public string getCreatureStoryString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("Creature_Story", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;

    }

    public string getCreatureCommentString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("Creature_Comment", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;

    }

    public string getCreatureNameString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("Creature_Name", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;

    }

    /// <summary>
    /// Unlike most getters, a missing voice actor gives an empty string instead of the key, so
    /// callers can test for absence with string.IsNullOrEmpty.
    /// </summary>
    public string getCreatureVoiceActorString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("Creature_Voice_Actor", key);

        if (!string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return string.Empty;

    }

    public string getCreatureTitleString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("Creature_Title", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;

    }

    public string getCreatureActionNameString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("Creature_Action_Name", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;

    }

    public string getCreatureActionCommentString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("Creature_Action_Comment", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;

    }

    /// <summary>
    /// Falls back to an empty string on a miss, like the voice-actor and skill-headline getters.
    /// </summary>
    public string getCreatureActionHeadLineString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("Creature__Action_HeadLine", key);

        if (!string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return string.Empty;

    }

    public string getCreatureCombiNameString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("Creature_Combi_Name", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;

    }

    public string getCreatureCombiCommentString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("Creature_Combi_Comment", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;

    }

    public string getCreaturePassiveNameString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("Creature_Passive_Name", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;

    }

    public string getCreaturePassiveCommentString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("Creature_Passive_Comment", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;

    }

    public string getCreatureSkillNameString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("Creature_Skill_Name", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;

    }

    public string getCreatureSkillCommentString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("Creature_Skill_Comment", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;
    }

    /// <summary>
    /// A missing headline gives an empty string, not the key.
    /// </summary>
    public string getCreatureSkillHeadLineString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("Creature_Skill_HeadLine", key);

        if (!string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return string.Empty;
    }

    public string getGiantTitleString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("Giant_Title", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;

    }

    public string getStageNameString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("Stage_Name", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;

    }

    /// <summary>
    /// Prologue lines also fall back to an empty string, not the key.
    /// </summary>
    public string getPrologueString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("Prologue", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return string.Empty;

    }

    public string getEtcOptionString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("EtcOption", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;

    }

    public string getLoadingTipString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("LoadingTip", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;

    }

    /// <summary>
    /// Reads the bundle-loaded dictionary instead of the locale manager; an unknown key gives an
    /// empty string, and a null key makes TryGetValue throw ArgumentNullException.
    /// </summary>
    public string getGuildRegionString(string key)
    {
        string strResult;
        if (_GuildRegionDictionary.TryGetValue(key, out strResult))
            return strResult;

        return string.Empty;
    }


    public string getDayDungeonNameString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("DayDungeon", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;

    }

    /// <summary>
    /// The only lookup against the resource table loaded in the constructor; a miss returns the
    /// key.
    /// </summary>
    public string getBuildString(string key)
    {
        string strResult;

        if (_dictionary.TryGetValue(key, out strResult))
            return strResult;
        else
            return key;
    }

    public string getSpecialQuestString(string key)
    {
        string strResult = MonoSingleInstance<LocaleManager>.Instance.getText("SpecialQuest", key);

        if (false == string.IsNullOrEmpty(strResult))
            return strResult;
        else
            return key;
    }

    /// <summary>
    /// True only when the key is in the bundle-loaded region dictionary; like getGuildRegionString
    /// it needs InitResourceBundle to have run.
    /// </summary>
    public bool IsExistKeyRegion(string key)
    {
        if (_GuildRegionDictionary.ContainsKey(key))
            return true;

        return false;
    }


    public enum ENUM_TEXT_COLOR : int
    {
        IVORY,
        DARKGRAY,
        GREEN,
        GRAY,
        RED,
        DARKBROWN,
        BLUE,
        YELLOW,
        WHITE
    }

    /// <summary>
    /// Maps a color name to a fixed RGB triple written as 0–255 values divided by 255, with alpha
    /// forced to 1. For example IVORY gives 223/255 ≈ 0.875, 204/255 ≈ 0.8 and 148/255 ≈ 0.58. A
    /// value outside the listed cases leaves r, g and b at the zero of new Color(), giving opaque
    /// black.
    /// </summary>
    public Color getStringColor(ENUM_TEXT_COLOR type)
    {
        Color refColor =new Color();
        refColor.a = 1.0f;
        switch (type)
        {
            case ENUM_TEXT_COLOR.IVORY:
                refColor.r = 223 / 255.0f;
                refColor.g = 204 / 255.0f;
                refColor.b = 148 / 255.0f;
                break;
            case ENUM_TEXT_COLOR.DARKGRAY:
                refColor.r = 33 / 255.0f;
                refColor.g = 33 / 255.0f;
                refColor.b = 33 / 255.0f;
                break;
            case ENUM_TEXT_COLOR.GREEN:
                refColor.r = 121 / 255.0f;
                refColor.g = 172 / 255.0f;
                refColor.b = 6 / 255.0f;
                break;
            case ENUM_TEXT_COLOR.GRAY:
                refColor.r = 132 / 255.0f;
                refColor.g = 114 / 255.0f;
                refColor.b = 83 / 255.0f;
                break;
            case ENUM_TEXT_COLOR.RED:
                refColor.r = 207 / 255.0f;
                refColor.g = 58 / 255.0f;
                refColor.b = 54 / 255.0f;
                break;
            case ENUM_TEXT_COLOR.DARKBROWN:
                refColor.r = 56 / 255.0f;
                refColor.g = 34 / 255.0f;
                refColor.b = 12 / 255.0f;
                break;
            case ENUM_TEXT_COLOR.BLUE:
                refColor.r = 14 / 255.0f;
                refColor.g = 91 / 255.0f;
                refColor.b = 216 / 255.0f;
                break;
            case ENUM_TEXT_COLOR.YELLOW:
                refColor.r = 238 / 255.0f;
                refColor.g = 196 / 255.0f;
                refColor.b = 0 / 255.0f;
                break;
            case ENUM_TEXT_COLOR.WHITE:
                refColor.r = 240 / 255.0f;
                refColor.g = 240 / 255.0f;
                refColor.b = 240 / 255.0f;
                break;
        }
        return refColor;
    }

    /// <summary>
    /// Pairs a placeholder key taken out of text by getParseString with whether a '%' directly
    /// followed its closing brace.
    /// </summary>
    public class CommentParse
    {
        private string _Key;
        private bool _IsPercent;

        /// <summary>
        /// The protected parameterless constructor means code outside derived types can only build
        /// an instance with a key and a flag.
        /// </summary>
        protected CommentParse() { }

        public CommentParse(string Key, bool IsPercent)
        {
            _Key = Key;
            _IsPercent = IsPercent;
        }

        public bool IsPercent
        {
            get
            {
                return _IsPercent;       
            }
        }

        public string Key
        {
            get
            {
                return _Key;
            }
        }
    }

    /// <summary>
    /// Rewrites each {#key} in text into {n}, where n is the zero-based position of that key in the
    /// returned list, and hands the new text back through the ref parameter. On "Deal {#atk}% dmg
    /// {#hp}" the first match yields atk with IsPercent true and the text "Deal {0}% dmg {#hp}".
    /// The second yields hp, the final text is "Deal {0}% dmg {1}", and the keys come back as [atk,
    /// hp].
    /// </summary>
    public List<CommentParse> getParseString(ref string text)
    {
        int Index = 0;
        // Editing happens in the builder so Remove and Insert can change the text in place; the
        // result is read back from it at the end.
        StringBuilder strBuild = CommonNew.StrBuilder;
        List<CommentParse> Keys = new List<CommentParse>();
        strBuild.Append(text);

        while(Index < strBuild.Length)
        {
            //여는 {
            int StartIndex = CharFindIndex(strBuild, '{', Index);
            if (StartIndex < 0)
                break;

            // Searches for the first '#' anywhere after the '{'; if none remains, no later {#
            // placeholder can exist, so scanning stops.
            int KeyStartIndex = CharFindIndex(strBuild, '#', StartIndex);
            if (KeyStartIndex < 0)
                break;

            //바로 옆에 #이 있음 {#* 
            if(KeyStartIndex == StartIndex +1)
            {
                // The key ends at the next '}'; an unclosed placeholder stops the scan and leaves
                // the rest of the text unchanged.
                int KeyEndIndex = CharFindIndex(strBuild, '}', KeyStartIndex);
                if (KeyEndIndex < 0)
                    break;
                bool IsPercent = false;

                // The length check keeps the index in range when '}' is the last character.
                if (strBuild.Length > KeyEndIndex + 1 && '%' == strBuild[KeyEndIndex + 1])
                {
                    IsPercent = true;
                }
                //#~}안에 있는 키값을 가지고 온다.
                string key = strBuild.ToString().Substring(StartIndex + 2, KeyEndIndex - StartIndex - 2);

                //'#'이 있는 곳에서부터 '}' 앞까지 지운다.
                strBuild.Remove(KeyStartIndex, KeyEndIndex - KeyStartIndex);
                //'{' 뒤에 키 순번을 넣어 {n} 형태로 만든다.
                strBuild.Insert(StartIndex + 1, Keys.Count);
                //문자열 처리가 끝났으니 마지막으로 처리한 위치로 이동한다.
                Index = StartIndex + 1;
                // Added after the Insert, so the number written into the text is the count before
                // this key, which equals its index in the list.
                Keys.Add(new CommentParse(key, IsPercent));
            }
            else
            {
                // The '{' is not followed directly by '#', so it is left as is and the scan
                // resumes just after that '{'.
                Index = StartIndex + 1;
            }
        }

        text = strBuild.ToString();
        return Keys;
    }

    /// <summary>
    /// Linear search for FindChar from StartIndex onward; returns its index, or -1 when absent,
    /// including when StartIndex is already at or past the end.
    /// </summary>
    int CharFindIndex(StringBuilder builder, char FindChar, int StartIndex)
    {
        for(int i = StartIndex; i < builder.Length; i ++)
        {
            if (builder[i] == FindChar)
                return i;
        }

        return -1;
    }

    /// <summary>
    /// Looks up StringColumn as a format string through the string table, which falls back to the
    /// key itself, then fills its {n} slots from strings. A format naming a slot beyond the
    /// supplied arguments makes AppendFormat throw FormatException.
    /// </summary>
    public string getString(string StringColumn, params string[] strings)
    {
        string format = SingleInstance<StringManager>.Instance.getString(StringColumn);
        return CommonNew.StrBuilder.AppendFormat(format, strings).ToString();
    }
}
