using UnityEngine;

// 사각형 클리핑 셰이더의 값을 스프라이트 렌더러의 머티리얼에 넣는다.
// 셰이더 속성: _Alpha (float), _ClipX, _ClipY, _ClipWidth, _ClipHeight (float, 스프라이트 안의 0 .. 1 비율, 왼쪽 아래 기준)
public static class BlShaderClipRectangle
{
	private const string AlphaProperty = "_Alpha";
	private const string ClipXProperty = "_ClipX";
	private const string ClipYProperty = "_ClipY";
	private const string ClipWidthProperty = "_ClipWidth";
	private const string ClipHeightProperty = "_ClipHeight";

	// 렌더러 전용 머티리얼로 바꾸고 전체가 보이게 초기화
	public static void SetMaterial( SpriteRenderer spriteRenderer )
	{
		spriteRenderer.material = new Material( spriteRenderer.material );
		SetAlpha( spriteRenderer, 1 );
		SetClipRectangle( spriteRenderer, 0, 0, 1, 1 );
	}

	public static void SetAlpha( SpriteRenderer spriteRenderer, float alpha )
	{
		spriteRenderer.material.SetFloat( AlphaProperty, alpha );
	}

	public static void SetClipRectangle( SpriteRenderer spriteRenderer, float x, float y, float width, float height )
	{
		Material material = spriteRenderer.material;
		material.SetFloat( ClipXProperty, x );
		material.SetFloat( ClipYProperty, y );
		material.SetFloat( ClipWidthProperty, width );
		material.SetFloat( ClipHeightProperty, height );
	}
}
