/*
 * When the component wakes, it loads a Spine asset bundle onto the SkeletonAnimation and starts an
 * animation on track 0. Awake runs in the editor as well as in play mode, but the bundle load runs
 * only while playing. With IsLocalization set, "{lang}" in the bundle and file names becomes the
 * game language, and "ph" is mapped to "en".
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpineBasicAnimAutoBundle : MonoBehaviour
{
    static string IgnoreAtlasLanguage = "ph";
    static string IgnoreAtlasReplaceLanguage = "en";

    public string BundleName;
    public string FileName;
    public string AnimationName;
    public bool Loop;
    public bool IsLocalization;

    public SkeletonAnimation Spine;

    void Awake()
    {
        UpdateBunddlePath();
        if (IsLocalization)
        {
            var language = SingleInstance<GameManager>.Instance.GameLanguage;
            if (language.CompareTo(IgnoreAtlasLanguage) == 0) { language = IgnoreAtlasReplaceLanguage; }
            BundleName = BundleName.Replace("{lang}", language);
            FileName = FileName.Replace("{lang}", language);
        }

        if (Application.isPlaying)
        {
            SingleInstance<SpineManager>.Instance.ChangeSpine(Spine, FileName, BundleName, FileName);
        }

        if (Spine != null && string.IsNullOrEmpty(AnimationName) == false)
        {
            Spine.state.SetAnimation(0, AnimationName, Loop);
        }
    }

    /// <summary>
    /// Falls back to the SkeletonAnimation on this GameObject only when none is assigned in the
    /// inspector.
    /// </summary>
    public void UpdateBunddlePath()
    {
        // Spine 에셋 가져오기.
        if (Spine == null)
        {
            Spine = GetComponent<SkeletonAnimation>();
        }

    }
}
