using UnityEngine;

// 텍스쳐 색 블렌딩 셰이더의 값을 렌더러의 머티리얼에 넣는다.
// 셰이더 속성: _BlendColor (Color, a = 블렌딩 비율), _Opacity (float, 0 = 투명 .. 1 = 불투명)
public static class BlShaderTextureColorBlender
{
	private const string BlendColorProperty = "_BlendColor";
	private const string OpacityProperty = "_Opacity";

	// 지금 값 그대로의 머티리얼 사본 (나중에 되돌리기 위해 보관)
	public static Material GetMaterial( SpriteRenderer spriteRenderer )
	{
		return new Material( spriteRenderer.material );
	}

	// 렌더러 전용 머티리얼로 바꾸고 블렌딩 없음, 불투명으로 초기화
	public static void SetMaterial( Renderer renderer )
	{
		renderer.material = new Material( renderer.material );
		SetBlendingColor( renderer, 0, 0, 0, 0 );
		SetOpacity( renderer.material, 1 );
	}

	public static void SetBlendingColor( this Renderer renderer, Color color )
	{
		renderer.material.SetColor( BlendColorProperty, color );
	}

	public static void SetBlendingColor( Renderer renderer, float r, float g, float b, float a )
	{
		SetBlendingColor( renderer, new Color( r, g, b, a ) );
	}

	public static void SetOpacity( Material material, float opacity )
	{
		material.SetFloat( OpacityProperty, opacity );
	}
}
