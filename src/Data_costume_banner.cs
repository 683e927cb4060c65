/*
 * Fetches the costume shop banners from the server and builds a CostumeBanner for each entry. It
 * then has GameManager download their images and finally hands the raw response to the caller's
 * callback. RequestSummonBanner stores the callback, ResponseSummonBanner fills the list and
 * starts the image download, and ResponseEndBannerImage invokes the callback and then clears the
 * stored state.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CostumeBannerData
{
    public List<CostumeBanner> m_listCostume = new List<CostumeBanner>();
    private JSONNode ResponseData;

    public Action<JSONNode> m_callbackFinDownload;

    public CostumeBannerData()
    {

    }

    public void RequestSummonBanner(Action<JSONNode> _callback = null)
    {
        m_callbackFinDownload = _callback;

        SingleInstance<NetworkManager>.Instance.requestApi("game_shop/shop_costume_enter.php", null,
            ResponseSummonBanner, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
    }

    public void ResponseSummonBanner(JSONNode data)
    {
        ResponseData = data;
        // If the response lacks info_banner_costume, the list keeps its old entries and the stored
        // callback is never invoked.
        if (data["info_banner_costume"] != null)
        {
            // Clearing first makes each valid response replace the banner list rather than append
            // to it.
            m_listCostume.Clear();

            data = data["info_banner_costume"];

            for (int i = 0; i < data.Count; i++)
            {
                CostumeBanner dataCostume = new CostumeBanner(data[i]);

                m_listCostume.Add(dataCostume);
            }

             SingleInstance<GameManager>.Instance.DownloadBannerImage(m_listCostume, "CostumeBanner", ResponseEndBannerImage);
         }
    }


    private void ResponseEndBannerImage()
    {
        if (m_callbackFinDownload != null)
        {
            m_callbackFinDownload(ResponseData);
        }
        // Both fields are reset after the call, so the next request starts with no leftover
        // callback or response.
        m_callbackFinDownload = null;
        ResponseData = null;
    }
}


public class CostumeBanner : BannerParent
{
    JSONNode jSONNode;

    /// <summary>
    /// The banner URL, the link URL and l_type (cast to ClickedUrl.ViewOnline) go to BannerParent.
    /// FolderName matches the folder string that ResponseSummonBanner passes to
    /// DownloadBannerImage.
    /// </summary>
    public CostumeBanner(JSONNode jSONNode) : base(jSONNode["b_url"].Value, jSONNode["l_url"], (ClickedUrl.ViewOnline)jSONNode["l_type"].AsInt)
    {
        this.jSONNode = jSONNode;
        FolderName = "CostumeBanner";

    }
}
