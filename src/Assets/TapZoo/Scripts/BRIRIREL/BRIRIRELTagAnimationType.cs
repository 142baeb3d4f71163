// BRIRIREL 태그 애니메이션 종류
public enum BRIRIRELTagAnimationType
{
    None = 0,
    Scale,
    AlphaColor,
}
