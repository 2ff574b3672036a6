// Stand-in for Unity UI: the controls (Selectable, Button, Toggle, ToggleGroup, Slider, ScrollRect), their values as state,
// their change events, and the host's side of a user's press or drag (a slider's drag presses and releases it).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();

		/// <summary>The host's side: a user's press.</summary>
		public void Click() { if (interactable) onClick.Invoke(); }
	}

	public class Toggle : Selectable
	{
		bool m_IsOn = true;
		ToggleGroup m_Group;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

		// In a group that may not be left with none on, the last toggle on stays on.
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (m_Group != null && isActiveAndEnabled && (m_IsOn || (!m_Group.allowSwitchOff && !m_Group.ActiveToggles().Any())))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(m_IsOn);
			}
		}

		/// <summary>The host's side: a user's press.</summary>
		public void Click() { if (interactable) isOn = !isOn; }

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group != null) m_Group.toggles.Remove(this);
				m_Group = value;
				if (value == null || !isActiveAndEnabled) return;
				value.toggles.Add(this);
				if (m_IsOn) value.NotifyToggleOn(this);
			}
		}

		// The group knows only its enabled toggles, as in the engine.
		void OnEnable() { if (m_Group != null && !m_Group.toggles.Contains(this)) m_Group.toggles.Add(this); }
		void OnDisable() { if (m_Group != null) m_Group.toggles.Remove(this); }
	}

	public class ToggleGroup : MonoBehaviour
	{
		[Host.NotCopied] internal readonly List<Toggle> toggles = new List<Toggle>();
		public bool allowSwitchOff;

		internal void NotifyToggleOn(Toggle toggle)
		{
			foreach (var t in toggles.ToArray())
				if (t != toggle) t.isOn = false;
		}

		public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t.isOn); }
	}

	public class Slider : Selectable
	{
		float m_MinValue;
		float m_MaxValue = 1f;
		float m_Value;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();

		public float minValue { get { return m_MinValue; } set { m_MinValue = value; this.value = m_Value; } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }
		public float value
		{
			get { return m_Value; }
			set
			{
				value = Mathf.Clamp(value, m_MinValue, m_MaxValue);
				if (m_Value == value) return;
				m_Value = value;
				onValueChanged.Invoke(value);
			}
		}

		/// <summary>The host's side: a user's drag to that value, its press and release included.</summary>
		public void Slide(float value)
		{
			if (!interactable) return;
			EventSystems.EventTrigger.Send(gameObject, EventSystems.EventTriggerType.PointerDown);
			this.value = value;
			EventSystems.EventTrigger.Send(gameObject, EventSystems.EventTriggerType.PointerUp);
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;

		// As the engine does: 0 puts the content's left edge on the view's left edge, 1 scrolls its hidden width.
		public float horizontalNormalizedPosition
		{
			set
			{
				var view = ((RectTransform)transform).rect.width;
				float left = content.offsetMin.x + content.anchorMin.x * view;
				var p = content.anchoredPosition;
				content.anchoredPosition = new Vector2(p.x - value * (content.rect.width - view) - left, p.y);
			}
		}
	}
}
