// GNB 태그 애니메이션 종류
public enum GNBTagAnimationType
{
    /// <summary>
    /// None stops any running tag animation and starts no new one.
    /// </summary>
    None = 0,
    Scale,
    AlphaColor,
}
