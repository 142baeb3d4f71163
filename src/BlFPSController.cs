using UnityEngine;

public class BlFPSController : MonoBehaviour
{
	public BlCanvasTextController textController;
	private int frameCount = 0;
	private float dt = 0;
	private float updateRate = 1;

	public float fps { get; private set; }
	static public Font sharedFont = null;
	

	static public BlFPSController Generate (Vector2 positionLeftTop)
	{
		// Game object reference를 사용하지 않도록 합니다. 이는 관련 오브젝트의 현재 위치 변경에 따른 위치 보정을 수행하지 않아도 되도록 만들어주기 때문입니다.
		var go = new GameObject ();

		// 해당 게임 오브젝트에 컴포넌트를 붙이면서 그 컴포넌트의 초기화를 수행합니다. 새로운 컴포넌트 클래스가 추가될 때마다 이렇게 AddComponent<XXX>가 있는데, 그 AddComponent... 부분을 수정해주세요.
		return go.AddComponent<BlFPSController> ().Initialize (positionLeftTop);
	}

	private BlFPSController Initialize (Vector2 positionLeftTop)
	{
		const float widthRatio = 0.2f;
		const float borderRatio = 1f;
		const float textFontSizeDivisor = 27f;

		int fontSize = (int)(Screen.width / textFontSizeDivisor);
		Vector2 size = BlVector2Helper.Create (Screen.width * widthRatio, fontSize * 1.2f);

		textController = BlCanvasTextController.Create ();
		textController.SetFont (sharedFont);
		textController.text.alignment = TextAnchor.UpperLeft;
		textController.SetFontSize(fontSize);
		textController.SetColor (0f, 220f / 255f, 1f, 1f);
		textController.SetRect 
		(
			BlVector2Helper.Create(positionLeftTop.x + size.x * 0.5f, positionLeftTop.y - size.y * 0.5f),
			size
		);
		UpdateFpsText ();
		textController.AddOutline (BlColorHelper.Create (7f / 255f, 30f / 255f, 30f / 255f, borderRatio));

		return this;
	}

	#region MonoBehaviour

	void Awake ()
	{
		fps = 0;
	}

	void Update()
	{
		//Measure average frames per second
		frameCount++;
		dt += Time.deltaTime;
		if (dt > 1.0f/updateRate)
		{
			fps = frameCount / dt ;
			frameCount = 0;
			dt -= 1.0f/updateRate;
			UpdateFpsText();
		}
	}
	#endregion


	private void UpdateFpsText()
	{
		const string fpsStr = "Fps : ";
		textController.SetText (fpsStr.Append (fps.ToString()));
	}
}
