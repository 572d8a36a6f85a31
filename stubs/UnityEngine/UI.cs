// Stand-in for the Unity engine: UnityEngine.UI (graphics, widgets that fire their events as Unity's, layout values, mesh effects).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}

	[Serializable]
	public class RectOffset
	{
		public int top;
	}
}

namespace UnityEngine.UI
{
	public interface IMeshModifier
	{
		void ModifyMesh(VertexHelper verts);
	}

	public abstract class Graphic : UIBehaviour
	{
		bool m_VertsDirty = true;
		readonly VertexHelper m_Mesh = new VertexHelper();

		public Color color { get; set; } = Color.white;

		public void SetVerticesDirty() { m_VertsDirty = true; }

		// Before rendering, a dirty mesh is made again: the quad of its rect, then the mesh modifiers on its object.
		internal void Rebuild()
		{
			if (!m_VertsDirty)
				return;
			m_VertsDirty = false;
			Vector2 h = gameObject.transform is RectTransform rt ? rt.sizeDelta * 0.5f : Vector2.zero;
			Vector2[] corners = { new Vector2(-h.x, -h.y), new Vector2(-h.x, h.y), new Vector2(h.x, h.y), new Vector2(h.x, -h.y) };
			var quad = new List<UIVertex>();
			foreach (int i in new[] { 0, 1, 2, 2, 3, 0 })
				quad.Add(new UIVertex { position = corners[i], color = color });
			m_Mesh.AddUIVertexTriangleStream(quad);
			foreach (IMeshModifier modifier in GetComponents<IMeshModifier>())
				modifier.ModifyMesh(m_Mesh);
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class Text : Graphic
	{
		string m_Text = "";

		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;

		public bool IsInteractable() { return interactable; }
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable())
				onClick.Invoke();
		}
	}

	public class Toggle : Selectable
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged { get; } = new ToggleEvent();

		ToggleGroup m_Group;
		bool m_IsOn;

		// Joining a group while on switches the group's other toggles off.
		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				bool changed = m_Group != value;
				m_Group = value;
				if (changed && value != null && m_IsOn && IsActive())
					value.NotifyToggleOn(this);
			}
		}

		// A change fires onValueChanged; in a group the last toggle on stays on.
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
					return;
				m_IsOn = value;
				if (m_Group != null && IsActive() && (m_IsOn || !m_Group.AnyTogglesOn()))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(m_IsOn);
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable())
				isOn = !isOn;
		}
	}

	// Its toggles are the active ones whose group it is; it keeps one of them on.
	public class ToggleGroup : UIBehaviour
	{
		List<Toggle> Toggles() { return new List<Toggle>(Array.FindAll(FindObjectsOfType<Toggle>(), t => t.group == this && t.IsActive())); }

		public void NotifyToggleOn(Toggle toggle)
		{
			List<Toggle> toggles = Toggles();
			if (toggle == null || !toggles.Contains(toggle))
				throw new ArgumentException("Toggle " + toggle + " is not part of ToggleGroup " + this);
			foreach (Toggle t in toggles)
				if (t != toggle)
					t.isOn = false;
		}

		internal bool AnyTogglesOn() { return Toggles().Exists(t => t.isOn); }
	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		public SliderEvent onValueChanged { get; } = new SliderEvent();

		float m_Value;

		// Clamped to Unity's default range 0..1; a change fires onValueChanged.
		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp01(value);
				if (m_Value == v)
					return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class InputField : Selectable
	{
		string m_Text = "";

		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class Dropdown : Selectable
	{
		public int value { get; }
	}

	public class ScrollRect : UIBehaviour
	{
		float m_VerticalNormalizedPosition = 1;

		// Nothing is laid out, so the position is the one last set (1 is the top).
		public float verticalNormalizedPosition { get { return m_VerticalNormalizedPosition; } set { m_VerticalNormalizedPosition = Mathf.Clamp01(value); } }
	}

	// Layout components keep their settings; nothing is laid out.
	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding { get; } = new RectOffset();
	}

	public class VerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
	}

	public class GridLayoutGroup : LayoutGroup { }

	public class LayoutElement : UIBehaviour
	{
		public float minHeight { get; set; } = -1;
	}

	// The vertices of a graphic's mesh: a list of UIVertex and the triangles over it.
	public class VertexHelper
	{
		readonly List<UIVertex> m_Verts = new List<UIVertex>();
		readonly List<int> m_Indices = new List<int>();

		// Three vertices per triangle; as Unity's, the stream replaces the helper's content.
		public void AddUIVertexTriangleStream(List<UIVertex> verts)
		{
			m_Verts.Clear();
			m_Indices.Clear();
			m_Verts.AddRange(verts);
			for (int i = 0; i < verts.Count; i++)
				m_Indices.Add(i);
		}

		// Three vertices per triangle, in triangle order.
		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			foreach (int i in m_Indices)
				stream.Add(m_Verts[i]);
		}
	}

	public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
	{
		Graphic m_Graphic;

		protected Graphic graphic
		{
			get
			{
				if (m_Graphic == null)
					m_Graphic = GetComponent<Graphic>();
				return m_Graphic;
			}
		}

		public abstract void ModifyMesh(VertexHelper vh);
	}

	public class Shadow : BaseMeshEffect
	{
		Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
		Vector2 m_EffectDistance = new Vector2(1f, -1f);
		bool m_UseGraphicAlpha = true;

		public Color effectColor { get { return m_EffectColor; } }

		public Vector2 effectDistance { get { return m_EffectDistance; } }

		public bool useGraphicAlpha { get { return m_UseGraphicAlpha; } }

		// Unity's adds one shadow copy; the game's shadows override this.
		public override void ModifyMesh(VertexHelper vh) { }
	}
}
