/// <summary>
/// Extension and static helpers that measure a Sprite from its bounds in world units, convert to
/// pixels through pixelsPerUnit, scale by a Transform, and build a GameObject showing a sprite.
/// </summary>
public static class BlSpriteExtension
{
				public static UnityEngine.Vector2 SizePixel(this UnityEngine.Sprite thisSprite)
				{
								return BlVector2Helper.Create(thisSprite.SizeWidthPixel(), thisSprite.SizeHeightPixel());
				}
				
				public static float SizeWidthPixel(this UnityEngine.Sprite thisSprite)
				{
								float width = thisSprite.bounds.size.x;
								// Example: a bounds width of 1.28 at 100 pixels per unit gives
								// 128.
								width *= thisSprite.pixelsPerUnit;
								return width;
				}
				
				public static float SizeHeightPixel(this UnityEngine.Sprite thisSprite)
				{
								float height = thisSprite.bounds.size.y;
								height *= thisSprite.pixelsPerUnit;
								return height;
				}
				
				public static UnityEngine.Vector2 Size(this UnityEngine.Sprite thisSprite)
				{
								return BlVector2Helper.Create(thisSprite.SizeWidth(), thisSprite.SizeHeight());
				}
				
				public static float SizeWidth(this UnityEngine.Sprite thisSprite)
				{
								float width = thisSprite.bounds.size.x;
								return width;
				}
				
				public static float SizeHeight(this UnityEngine.Sprite thisSprite)
				{
								float height = thisSprite.bounds.size.y;
								return height;
				}
				
				public static UnityEngine.Vector2 Size(this UnityEngine.Sprite thisSprite, UnityEngine.Transform transform)
				{
								UnityEngine.Vector2 spriteToTransformSize = thisSprite.Size();
								// lossyScale includes parent scales; a 1.28-unit sprite under a
								// total x scale of 2 gives 2.56.
								return BlVector2Helper.Create(
												spriteToTransformSize.x * transform.lossyScale.x,
												spriteToTransformSize.y * transform.lossyScale.y);
				}
}

public class BlSpriteHelper
{
				public static UnityEngine.Vector2 SpriteSizePixel(UnityEngine.Sprite sprite)
				{
								// Same arithmetic as SizePixel, done on the whole Vector2; the
								// conversion from bounds drops z.
								UnityEngine.Vector2 spriteSize = sprite.bounds.size;
								spriteSize *= sprite.pixelsPerUnit;
								return spriteSize;
				}

				public static BlRect2D SpriteBounds(UnityEngine.Sprite sprite)
				{
								return BlRect2D.Create(sprite.bounds);
				}
				
				public static UnityEngine.GameObject GenerateGameObjectWithSpriteRenderer(UnityEngine.Sprite sprite)
				{
								// The new object is created with no parent, so it sits at the
								// scene root.
								UnityEngine.GameObject imageObject = new UnityEngine.GameObject();
								
								UnityEngine.SpriteRenderer spriteRenderer = imageObject.AddComponent<UnityEngine.SpriteRenderer>();
								spriteRenderer.sprite = sprite;
								
								return imageObject;
				}
}
