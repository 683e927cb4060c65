/*
 * Builds a scrolling strip of banners and pushes it along on a timer. MakeBanner destroys any
 * existing banners and their textures, then InitBanner creates one prefab per entry. Each banner
 * image is loaded from external storage into a masked material sized to the panel, and the first
 * banner's texture is handed to the optional alpha controller. On each Update, when the
 * TimeChecker built with 7 seconds reports true, the momentum's sign is flipped if the last banner
 * is centered and reset if the first one is. That momentum is then applied to the scroll view, so
 * the strip travels back and forth between the two ends.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
public class CtrlBanner : Common_Init
{
    /// <summary>
    /// Backing field for Grid, which fetches it lazily from this object's required UIGrid.
    /// </summary>
    private UIGrid grid1;
    private UIGrid grid;
    private UICenterOnChild centerOn;

    public List<BannerScript> listBanner = new List<BannerScript>();
    /// <summary>
    /// Base momentum. The current momentum is this value, or this value negated after the last
    /// banner has been centered.
    /// </summary>
    public Vector2 m_vMomentom = new Vector2();

	#region Panel
    //  Panel
    public Ctrl_PopupAlpha alphaCtrl;
    UIScrollView mScrollView;
    public UIScrollView MScrollView
    {
        get
        {
            if (mScrollView == null)
            {
                mScrollView = GetComponent<UIScrollView>();
            }
            return mScrollView;
        }
    }
    UIPanel m_Panel;
    public UIPanel Panel
    {
        get
        {
            if (m_Panel == null)
            {
                m_Panel = GetComponent<UIPanel>(); 
            }
            return m_Panel;
        }
        set
        {
            m_Panel = value;
        }
    }
    #endregion

    #region Panel
    public UIGrid Grid
    {
        get
        {
            if (grid1 == null)
            {
                grid1 = GetComponent<UIGrid>();
            }
            return grid1;
        }
        set
        {
            grid1 = value;
        }
    }
    #endregion

    /// <summary>
    /// Each entry is cast with "as", so an entry that is not a BannerParent becomes null.
    /// </summary>
    public void InitBanner(System.Collections.IList bannerlist)
    {
        List<BannerParent> bannerlist2 = new List<BannerParent>();
        for (int j = 0; j < bannerlist.Count; ++j)
        {
            bannerlist2.Add(bannerlist[j] as BannerParent);
        }

        for (int i = 0; i < bannerlist2.Count; i++)
        {
            // The image path is ExternalAssetPath/FolderName/ImageName.
            string _exPath = CommonNew.StrBuilder.AppendFormat("{0}/{1}/{2}", GameManager.ExternalAssetPath, bannerlist2[i].FolderName, bannerlist2[i].ImageName).ToString();

            GameObject bannerPrefab = null;

            string path = "Prefabs/UI/Popup/Popup_Summon/BannerPrefab";

            bannerPrefab = Resources.Load(path) as GameObject;

            // Each banner becomes a child of this object, so the grid and the center-on-child
            // component arrange it.
            GameObject banner = NGUITools.AddChild(cachedGameObject, bannerPrefab);

            BannerScript bannerScript = banner.GetComponent<BannerScript>();

            bannerScript.banner = bannerlist2[i];

            listBanner.Add(banner.GetComponent<BannerScript>());
            
            UITexture texture = banner.GetComponent<UITexture>();

            // listBanner[i] is this loop's banner only when the list starts empty, and MakeBanner
            // clears the list first to keep that true.
            listBanner[i].Texture = texture;

            // Each banner gets its own copy of the mask material. When no image file exists, the
            // material has no main texture and the widget keeps the prefab's size.
            Material _mat = new Material(Resources.Load<Material>("Texture/BannerMask"));

            if(File.Exists(_exPath))
            {
                // A 2x2 placeholder that LoadImage resizes to the decoded image.
                Texture2D bannerTexture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
                FileStream fs = new FileStream(_exPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                long fileLength = fs.Length;
                byte[] fileByte = new byte[fileLength];
                fs.Read(fileByte, 0, fileByte.Length);
                bannerTexture.LoadImage(fileByte);
                fs.Close();
                fs.Dispose();
                fs = null;
                fileByte = null;

                _mat.mainTexture = bannerTexture;

                //UITexture 사이즈 조절
                texture.width = (int)Panel.width;
                // The widget is made to fill the whole panel.
                texture.height = (int)Panel.height;
            }
            texture.material = _mat;
        }
        // The first banner starts fully transparent and becomes the alpha controller's background.
        if(listBanner.Count != 0 && null != alphaCtrl)
        {
            listBanner[0].Texture.alpha = 0f;
            alphaCtrl.Bg = listBanner[0].Texture;
        }
        centerOn = cachedGameObject.GetComponent<UICenterOnChild>();

        if (grid)
        {
            grid.repositionNow = true;
            centerOn.Recenter();
        }
    }

    public void MakeBanner(System.Collections.IList bannerlist)
    {
        List<BannerParent> bannerlist2 = new List<BannerParent>();
        for (int j = 0; j < bannerlist.Count; ++j)
        {
            bannerlist2.Add(bannerlist[j] as BannerParent);
        }

        if (listBanner.Count == 0)
        {
            InitBanner(bannerlist2);
        }
        else
        {
            for (int i = 0; i < listBanner.Count; i++)
            {
                // The loaded textures are destroyed before their objects so each Texture2D is
                // freed. The list is then cleared so InitBanner's index pairing starts again at 0.
                if (listBanner[i].Texture.mainTexture != null)
                {
                    DestroyImmediate(listBanner[i].Texture.mainTexture);
                }
                DestroyImmediate(listBanner[i].cachedGameObject, true);
            }

            listBanner.Clear();

            InitBanner(bannerlist2);
        }

        // Asks the grid to lay out the new children on its next update.
        Grid.repositionNow = true;
    }

    public Banner GetFirstBanner()
    {
        return null;
    }

#region Banner Method
    /// <summary>
    /// Sets both the base and the current momentum, so the next push already uses the new value.
    /// </summary>
    public void SetInitMomentom(Vector2 _momentom)
    {
        m_vMomentom = _momentom;
		m_vCurrentMomentom = _momentom;
    }
#endregion
	
	#region Banner Move Check
    Vector2 m_vCurrentMomentom = new Vector2();
    CommonStruct.TimeChecker mTimeChecker = new CommonStruct.TimeChecker( 7.0f );
    void MoveBanner()
    {
        if( mTimeChecker.Update( Time.deltaTime ) )
        {
            CheckMomentomDir();
            MScrollView.currentMomentum = new Vector3(m_vCurrentMomentom.x, m_vCurrentMomentom.y, 0);
        }
    }
    
    public void CheckMomentomDir()
    {
        // Banners exist only after InitBanner has run, and that is what assigns centerOn. In
        // between the first and last banner the previous direction is kept. For example, a base of
        // (-300, 0) becomes (300, 0) while the last banner is centered.
        if(listBanner.Count != 0)
        {
            if (centerOn.centeredObject == listBanner[0].gameObject)
            {
                m_vCurrentMomentom = m_vMomentom;
            }
            else if (centerOn.centeredObject == listBanner[listBanner.Count - 1].gameObject)
            {
                m_vCurrentMomentom = m_vMomentom * (-1);
            }
        }
    }
	#endregion
	
	#region Component
    void Update()
    {
        MoveBanner();
    }

    void Start()
    {
        m_vCurrentMomentom = m_vMomentom;
    }
	#endregion

    /// <summary>
    /// Resets the scroll view to its start position, fetching it through the lazy getter first.
    /// </summary>
    internal void Reposition()
    {
        if(null != MScrollView)
        {
            mScrollView.ResetPosition();
        }
    }
}
