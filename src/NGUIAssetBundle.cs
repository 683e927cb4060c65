/*
 * Assigns an atlas or a font from an asset bundle to the NGUI widgets on this object in Awake.
 * Names can contain a "{lang}" placeholder that is replaced with the game language when
 * Localization is set.
 */
using UnityEngine;

/// <summary>
/// UIFONT, UIATLAS 구성.
/// </summary>
public class NGUIAssetBundle : MonoBehaviour
{
    UILabel label;
    UISprite[] sprites;
    public enum ENUM_NGUI_BUNDLE_TYPE
    {
        UIATLAS,
        UIFONT
    }

    public ENUM_NGUI_BUNDLE_TYPE BundleType;
    public string AssetName;
    public string BundleName;
    public bool Localization;

    /// <summary>
    /// The font bundle with this name is loaded as a TrueType font from Resources instead of from a
    /// bundle.
    /// </summary>
    static string IgnoreBundleName = "NotoSans-Bold";
    static string NotoSansFont = "Font/NotoSans-Bold";

    /// <summary>
    /// For atlases only, this language code is replaced with IgnoreAtlasReplaceLanguage before
    /// names are built.
    /// </summary>
    static string IgnoreAtlasLanguage = "ph";
    static string IgnoreAtlasReplaceLanguage = "en";

    void Awake()
    {
        // An empty AssetName takes the BundleName, and the flag is kept so the localized name can
        // be copied back.
        var isNameEmpty = string.IsNullOrEmpty(AssetName);
        if (isNameEmpty)
        {
            AssetName = BundleName;
        }

        if (Localization == true)
        {
            string GameLanguage = SingleInstance<GameManager>.Instance.GameLanguage;
            if (BundleType == ENUM_NGUI_BUNDLE_TYPE.UIATLAS &&
                GameLanguage.CompareTo(IgnoreAtlasLanguage) == 0)
            {
                GameLanguage = IgnoreAtlasReplaceLanguage;
            }

            // For example, with AssetName empty, BundleName "Menu_{lang}" and language "de", both
            // names become "Menu_de".
            AssetName = AssetName.Replace("{lang}", GameLanguage);
            if (isNameEmpty)
            {
                BundleName = AssetName;
            }
            else
            {
                BundleName = BundleName.Replace("{lang}", GameLanguage);
            }
        }

        switch (BundleType)
        {
            case ENUM_NGUI_BUNDLE_TYPE.UIATLAS:
                // Every UISprite on this object receives the same atlas.
                sprites = GetComponents<UISprite>();
                break;
            case ENUM_NGUI_BUNDLE_TYPE.UIFONT:
                label = GetComponent<UILabel>();
                break;
        }

        loadAssetBundle();
    }

    public void loadAssetBundle()
    {
        // With an empty BundleName nothing is loaded and the widgets keep their current atlas or
        // font.
        if (!string.IsNullOrEmpty(BundleName))
        {
            switch (BundleType)
            {
                case ENUM_NGUI_BUNDLE_TYPE.UIATLAS:
                    if (sprites != null)
                    {
                        int i;
                        for (i = 0; i < sprites.Length; i++)
                        {
                            sprites[i].atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(AssetName, BundleName, true, false);
                        }
                    }
                    break;
                case ENUM_NGUI_BUNDLE_TYPE.UIFONT:
                    if (label != null)
                    {
                        if (BundleName.CompareTo(IgnoreBundleName) == 0)
                        {
                            label.trueTypeFont = Resources.Load<Font>(NotoSansFont);
                        }
                        else
                        {
                            label.bitmapFont = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIFont>(AssetName, BundleName, true, false);
                        }
                    }
                    break;
            }
        }
    }
}
