/*
 * CommonMode is the base for mode menu entries and holds the title, detail, comment, atlas and
 * background name that subclasses fill in. ShopMode creates one instance per ENUM_SHOP_MODE_TYPE
 * the first time ShopModeList is read. Each instance gets text keys built from its enum value and
 * its own atlas name. Every shop mode shares the "box" background image.
 */
using System;
using System.Collections.Generic;

public abstract class CommonMode {
    protected CommonMode() {}

    protected string _ModeTitle;
    public string ModeTitle { get { return _ModeTitle; } }

    protected string _ModeDetail;
    public string ModeDetail { get { return _ModeDetail; } }

    protected string _ModeComment;
    public string ModeComment { get { return _ModeComment; } }

    /// <summary>
    /// Static and shared by all subclasses; the subclasses shown here each declare their own
    /// _ModeAtlas, which hides this one.
    /// </summary>
    protected static string _ModeAtlas;
    public abstract string ModeAtlas { get; }

    protected string _ModeBgImageName;
    public virtual string ModeBgImageName { get { return _ModeBgImageName; } }
}

public class ShopMode : CommonMode {

    /// <summary>
    /// An instance field hiding the base static one, so each shop mode keeps its own atlas name.
    /// </summary>
    private string _ModeAtlas;

    public enum ENUM_SHOP_MODE_TYPE {SHOP, RECYCLE_SHOP, COSTUME_SHOP}
    private ENUM_SHOP_MODE_TYPE _ModeType;
    public ENUM_SHOP_MODE_TYPE ModeType { get { return _ModeType; } }
    public override string ModeAtlas
    {
        get
        {
            return _ModeAtlas;
        }
    }

    private static string _ModeImageName = "box";
    /// <summary>
    /// Every shop mode returns the same "box" image regardless of its type.
    /// </summary>
    public override string ModeBgImageName { get { return _ModeImageName; } }

    static List<ShopMode> _ShopModeList;
    public static List<ShopMode> ShopModeList {get {
        if (_ShopModeList == null) {
            _ShopModeList = new List<ShopMode>();
            Array tempArray = Enum.GetValues(typeof(ENUM_SHOP_MODE_TYPE));
            for (int i = 0; i < tempArray.Length; ++i) {
                ShopMode tempMode = new ShopMode((ENUM_SHOP_MODE_TYPE)tempArray.GetValue(i));
                _ShopModeList.Add(tempMode);
            }
        }
        return _ShopModeList;
    }
    }

    protected ShopMode() {}
    protected ShopMode(ENUM_SHOP_MODE_TYPE Type) : this() {
        _ModeType = Type;
        _ModeTitle = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("ShopModeTitle{0}", (int)ModeType).ToString());
        _ModeDetail = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("ShopModeDetail{0}", (int)ModeType).ToString());
        // The number is one-based: SHOP (0) gives "UI_ShopModePopup1_Atlas" and COSTUME_SHOP (2)
        // gives "UI_ShopModePopup3_Atlas".
        _ModeAtlas = CommonNew.StrBuilder.AppendFormat("UI_ShopModePopup{0}_Atlas", (int)ModeType + 1).ToString();
    }
}
