// Stand-in for Unity UI: the graphics (Graphic, Text, Image, RawImage) and the Outline effect, kept as state, never drawn.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;

		// Placeholder sprites have no pixel size, so the rect keeps its size.
		public void SetNativeSize() { }
	}

	public class RawImage : Graphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	}

	public class Outline : MonoBehaviour
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
	}
}
