// Stand-in for the Unity engine: RectTransform, the UI placement kept as state (anchoredPosition is localPosition x/y).
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		Vector2 sizeDeltaField = new Vector2(100f, 100f);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition
		{
			// Here anchoredPosition is simply localPosition; in Unity the two differ when the
			// anchors are not at the parent's pivot.
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
		public Vector2 sizeDelta { get { return sizeDeltaField; } set { sizeDeltaField = value; } }

		public Rect rect
		{
			get
			{
				var size = sizeDeltaField;
				var p = parent as RectTransform;
				if (p != null)
				{
					var ps = p.rect;
					size += new Vector2((anchorMax.x - anchorMin.x) * ps.width, (anchorMax.y - anchorMin.y) * ps.height);
				}
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}

		public Vector2 offsetMin
		{
			get { return anchoredPosition - new Vector2(sizeDeltaField.x * pivot.x, sizeDeltaField.y * pivot.y); }
			set
			{
				var d = value - offsetMin;
				sizeDeltaField -= d;
				anchoredPosition += new Vector2(d.x * (1f - pivot.x), d.y * (1f - pivot.y));
			}
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + new Vector2(sizeDeltaField.x * (1f - pivot.x), sizeDeltaField.y * (1f - pivot.y)); }
			set
			{
				var d = value - offsetMax;
				sizeDeltaField += d;
				anchoredPosition += new Vector2(d.x * pivot.x, d.y * pivot.y);
			}
		}
	}
}
