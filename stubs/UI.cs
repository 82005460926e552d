// A plain stand-in of UnityEngine.UI (Graphic, Text, Image, Button, CanvasScaler) and UnityEngine.Events for running the scripts without Unity.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	/// <summary>
	/// CrossFadeAlpha sets the alpha at once and ignores duration and ignoreTimeScale, unlike
	/// Unity, which fades the alpha over the given time.
	/// </summary>
	public class CanvasRenderer : Component
	{
		[SerializeField] float m_Alpha = 1;
		public float GetAlpha() => m_Alpha;
		public void SetAlpha(float a) => m_Alpha = a;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public static Material defaultGraphicMaterial { get; } = new Material("Default UI Material");
		[SerializeField] Material m_Material;
		[field: SerializeField] public Color color { get; set; } = Color.white;
		public Material material { get => m_Material ? m_Material : defaultGraphicMaterial; set => m_Material = value; }
		public RectTransform rectTransform => (RectTransform)transform;
		public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		[field: SerializeField] public string text { get; set; } = "";
		[field: SerializeField] public int fontSize { get; set; } = 14;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		[field: SerializeField] public Sprite sprite { get; set; }
		[field: SerializeField] public Type type { get; set; }
		[SerializeField] float m_Fill = 1;
		public float fillAmount { get => m_Fill; set => m_Fill = Mathf.Clamp01(value); }
	}

	public class Selectable : MonoBehaviour
	{
		[field: SerializeField] public bool interactable { get; set; } = true;
		public Image image => GetComponent<Image>();
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		[field: SerializeField] public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class CanvasScaler : MonoBehaviour
	{
		[field: SerializeField] public float matchWidthOrHeight { get; set; }
		[field: SerializeField] public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal List<Delegate> calls = new List<Delegate>();
		public void RemoveAllListeners() => calls.Clear();
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction a) => calls.Add(a);
		public void RemoveListener(UnityAction a) => calls.Remove(a);
		public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> a) => calls.Add(a);
		public void RemoveListener(UnityAction<T0> a) => calls.Remove(a);
		public void Invoke(T0 arg) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg); }
	}
}
