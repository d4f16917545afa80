/// <summary>
/// Lists banner positions for ads; CENTER is the only one defined.
/// </summary>
public enum AdMobBannerPosKind
{
    CENTER
}
