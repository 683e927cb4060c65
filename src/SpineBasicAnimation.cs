/*
 * On Awake, takes the SkeletonAnimation on this GameObject and, when localized, replaces "{lang}"
 * in the bundle and file names with the game language. It then loads the bundle through
 * SpineManager and starts the named animation on track 0.
 */
using UnityEngine;

public class SpineBasicAnimation : MonoBehaviour
{
    static string IgnoreAtlasLanguage = "ph";
    static string IgnoreAtlasReplaceLanguage = "en";

    public string BundleName;
    public string FileName;
    public string AnimationName;
    public bool Loop;
    public bool IsLocalization;

    SkeletonAnimation Spine;

    void Awake()
    {
        Spine = GetComponent<SkeletonAnimation>();
        if (IsLocalization)
        {
            var language = SingleInstance<GameManager>.Instance.GameLanguage;
            // The "ph" language uses the "en" assets, e.g. "ui_{lang}" becomes "ui_en".
            if (language.CompareTo(IgnoreAtlasLanguage) == 0) { language = IgnoreAtlasReplaceLanguage; }
            BundleName = BundleName.Replace("{lang}", language);
            FileName = FileName.Replace("{lang}", language);
        }
        SingleInstance<SpineManager>.Instance.ChangeSpine(Spine, FileName, BundleName, FileName);
        if (Spine != null && string.IsNullOrEmpty(AnimationName) == false)
        {
            Spine.state.SetAnimation(0, AnimationName, Loop);
        }
    }
}
