// Stand-in for Unity's UI system (headless engine replacement): UnityEngine.UI graphics and
// controls, UnityEngine.EventSystems and UnityEngine.Events, keeping the state their callers read;
// nothing is laid out or drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { foreach (UnityAction a in calls.ToList()) a(); }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		void OnEnable() { current = this; }
	}

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
		public bool dragging { get; set; }
		public Vector2 delta { get; set; }
	}

	public class EventTrigger : MonoBehaviour
	{
		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public virtual bool raycastTarget { get; set; } = true;
		/// <summary>
		/// The base class, and an Image with no sprite, give null here, unlike Unity, which falls
		/// back to its built-in white texture.
		/// </summary>
		public virtual Texture mainTexture { get { return null; } }
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
		public override Texture mainTexture { get { return sprite == null ? null : sprite.texture; } }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		public override Texture mainTexture { get { return texture; } }
	}

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = string.Empty;
		public int fontSize { get; set; } = 14;

		/// <summary>Estimated: half the font size per Latin character, the full size per wide one.</summary>
		public virtual float preferredWidth
		{
			get { return text.Split('\n').Max(line => line.Sum(ch => ch < 0x1100 ? 0.5f : 1f)) * fontSize; }
		}

		public virtual float preferredHeight { get { return text.Split('\n').Length * fontSize * 1.2f; } }

		/// <summary>
		/// The extents are ignored and empty settings come back, unlike Unity, which fills the
		/// settings from this Text's font, size and alignment.
		/// </summary>
		public TextGenerationSettings GetGenerationSettings(Vector2 extents) { return new TextGenerationSettings(); }
	}

	public class TextGenerator { }
	public struct TextGenerationSettings { }

	public struct ColorBlock
	{
		public Color normalColor { get; set; }
		public static ColorBlock defaultColorBlock { get { return new ColorBlock { normalColor = Color.white }; } }
	}

	public class Selectable : UIBehaviour
	{
		public Image image { get; set; }
		public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }
		public MovementType movementType { get; set; } = MovementType.Elastic;
		public virtual void OnEndDrag(PointerEventData eventData) { }
	}

	public class LayoutGroup : UIBehaviour { }

	public class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public bool childForceExpandHeight { get; set; } = true;
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class CanvasScaler : UIBehaviour
	{
		public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
	}
}
