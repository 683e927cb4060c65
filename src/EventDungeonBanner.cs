/*
 * Banner entry for an event dungeon. It keeps the event's JSON and loads its texture from the
 * BannerEvent folder by ImageName only when first needed.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

public class EventDungeonBanner : BannerParent
{

    public JSONNode m_EventJsonData;
    public EventData m_EventData;

    public EventDungeonBanner(JSONNode bannerJson, JSONNode edata) : base(bannerJson)
    {
        m_EventJsonData = edata;

    }

    Texture tex;

    /// <summary>
    /// Cached after the first successful GetTexture; a null result is retried on the next read.
    /// </summary>
    public Texture Texture
    {
        get {
            if (tex == null)
            {
                string sPath = CommonNew.StrBuilder.AppendFormat("BannerEvent/{0}", ImageName).ToString();
                tex = GetTexture(sPath);
            }
            return tex;
        }
    }

    static List<string> _RequestImageUrl = new List<string>();

    static List<string> RequestImageUrl
    {

        get
        {
            return _RequestImageUrl;
        }
    }

}
