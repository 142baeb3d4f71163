using UnityEngine;

public class TutorialExtensionGuideFingerController : MonoBehaviour
{
	// Constant Variables
	public static Vector2 SpriteSize()
	{
		float spritePixelConstant = 640.0f; // NOTE: 사실은 캔버스 레퍼런스 Width.
		return BlSingleton<TutorialManager>.Instance.resources.spriteFinger.SizePixel()*
			0.6f*/*perspective 상의 작업 후 작은 사이즈도 잘 보이게 보정하기 위해 일단 강제로 곱함*/
				Screen.width/spritePixelConstant; // NOTE: 이것은 스프라이트 픽셀 사이즈를 스크린의 실제 픽셀로 바꿔주는 작업이다.
	}
	
	// Image Controller
	BlCanvasImageController imageController;
	
	// Local Variables
	Vector2 originalPosition;
	float rotationAngle;
	float playTime;
	bool released;
	
	// Factory Method
	public static TutorialExtensionGuideFingerController Create(Vector2 center, float rotationAngle, int siblingOrderInCanvas)
	{
		TutorialExtensionGuideFingerController instance = new GameObject().AddComponent<TutorialExtensionGuideFingerController>();
		instance.imageController = BlCanvasImageController.Create();
		instance.imageController.image.sprite = BlSingleton<TutorialManager>.Instance.resources.spriteFinger;
		instance.imageController.SetRect(center, TutorialExtensionGuideFingerController.SpriteSize());
		instance.imageController.image.transform.Rotate(BlVector3Helper.Create(0.0f, 0.0f, rotationAngle));
		instance.imageController.image.transform.SetSiblingIndex(siblingOrderInCanvas);
		instance.originalPosition = center;
		instance.rotationAngle = rotationAngle;
		instance.playTime = 0.0f;
		// BlockUserInput
		instance.imageController.BlockUserInput(false);
		
		// InteractUserInput
		instance.imageController.InteractUserInput(false);
		
		return instance;
	}
	
	// Called right before the first frame
	void Start()
	{
	}
	
	// Called every frame
	void Update()
	{
		if (released == true)
		{
			return;
		}
		
		Vector2 offsetLITERAL = BlMath.DirectionVector(rotationAngle-90.0f/* NOTE: 유니티 Direction은 기본적으로 90도를 바라 봄 */);
		imageController.image.transform.position = originalPosition + offsetLITERAL*30.0f * playTime;
		imageController.SetOpacity(0.5f + playTime);

		playTime += Time.deltaTime;
		
		if (playTime > 1.0f)
		{
			playTime = 0.0f;
		}
	}
	
	// Release
	public void Release() // NOTE: OnDestroy 위치에서 해제하니까 안되더라.
	{
		// imageController
		imageController.Release();
		imageController = null;
		
		// GameObject
		Destroy(this.gameObject);
		
		// Local Variables
		released = true;
	}
	
	// UpdatePosition
	public void UpdatePosition(Vector2 center)
	{
		originalPosition = center;
	}
}
