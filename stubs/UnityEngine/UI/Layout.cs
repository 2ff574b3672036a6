// Stand-in for Unity UI: the canvas scaler and layout groups, their settings kept as state (no layout pass).
namespace UnityEngine.UI
{
	public class CanvasScaler : MonoBehaviour
	{
		public Vector2 referenceResolution = new Vector2(800f, 600f);
	}

	public class HorizontalLayoutGroup : MonoBehaviour
	{
		public float spacing;
	}
}
