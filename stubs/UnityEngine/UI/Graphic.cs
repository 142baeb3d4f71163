// Stand-in for UnityEngine.UI's graphics (Graphic, Text, Image, Mask, Outline): values are kept, nothing is drawn.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public virtual void SetNativeSize() { }
		// Like Unity's RequireComponent: a graphic lives on a RectTransform with a CanvasRenderer.
		internal override void EngineOnAdded()
		{
			gameObject.AddComponent<RectTransform>();
			if (GetComponent<CanvasRenderer>() == null) gameObject.AddComponent<CanvasRenderer>();
		}
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		string m_Text = "";
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; } = FontStyle.Normal;
		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
		// No font is rasterised: a character is reckoned half the font size wide and a line one font size high.
		public virtual float preferredWidth { get { float w = 0f; foreach (string line in m_Text.Split('\n')) w = Math.Max(w, line.Length * fontSize * 0.5f); return w; } }
		public virtual float preferredHeight { get { return m_Text.Split('\n').Length * fontSize; } }
	}

	public class Image : MaskableGraphic
	{
		public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }

		float m_FillAmount = 1f;
		public Sprite sprite { get; set; }
		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class Mask : UIBehaviour
	{
		public bool showMaskGraphic { get; set; } = true;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		internal override void EngineOnAdded() { gameObject.AddComponent<RectTransform>(); }
	}

	public class Outline : UIBehaviour
	{
		public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
	}
}
