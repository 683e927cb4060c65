/// <summary>
/// Adds nothing; its implicit constructor calls BannerParent's parameterless one.
/// </summary>
public class BannerSummon : BannerParent
{
}
