/*
 * Fills the UILabel on the same object with a localized string from StringManager in Awake, either
 * a build string or a table string; LoadString can be called again to refresh it.
 */
using UnityEngine;

/// <summary>
/// 레이블에 붙일 컴포넌트
/// 자동으로 외국어 적용시킨다. 
/// </summary>
public class LabelString : MonoBehaviour
{
    public string StringColumn;
    public bool IsBuildString;

    private UILabel _Label;

    void Awake()
    {
        _Label = GetComponent<UILabel>();
        LoadString();
    }

    public void LoadString()
    {
        if (_Label != null)
        {
            // Build strings are read whether or not bundles are loaded; table strings wait until
            // AssetBundleManager is initialized, and until then the label text is left untouched.
            if (IsBuildString)
            {
                _Label.text = SingleInstance<StringManager>.Instance.getBuildString(StringColumn);
            }
            else if (MonoSingleInstance<AssetBundleManager>.Instance.IsInit)
            {
                _Label.text = SingleInstance<StringManager>.Instance.getString(StringColumn);
            }


        }
    }
}
