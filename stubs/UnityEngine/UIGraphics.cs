// Stand-in for the Unity engine: uGUI canvases, rect transforms and graphics holding their values (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class Canvas : Behaviour
	{
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
	}

	public class CanvasRenderer : Component
	{
		Material m_Material;
		float m_Alpha = 1f, m_From, m_To, m_Start, m_Duration;
		bool m_Fading, m_Unscaled;

		// A cross-fade is evaluated when read, from the time it started.
		public float GetAlpha()
		{
			if (m_Fading)
			{
				float t = ((m_Unscaled ? Time.realtimeSinceStartup : Time.time) - m_Start) / m_Duration;
				m_Fading = t < 1f;
				m_Alpha = m_Fading ? Mathf.Lerp(m_From, m_To, t) : m_To;
			}
			return m_Alpha;
		}

		internal void FadeAlpha(float alpha, float duration, bool unscaled)
		{
			m_From = GetAlpha();
			m_To = alpha;
			m_Fading = duration > 0f && m_From != alpha;
			m_Alpha = m_Fading ? m_From : alpha;
			m_Start = unscaled ? Time.realtimeSinceStartup : Time.time;
			m_Duration = duration;
			m_Unscaled = unscaled;
		}

		public void SetMaterial(Material material, Texture texture)
		{
			m_Material = material;
		}

		public Material GetMaterial()
		{
			return m_Material;
		}
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;

		public CanvasRenderer canvasRenderer
		{
			get { return GetComponent<CanvasRenderer>(); }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		// Like Unity, this fades the CanvasRenderer's alpha over the duration; color is left as it is.
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			canvasRenderer.FadeAlpha(alpha, duration, ignoreTimeScale);
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
	}

	public class GraphicRaycaster : UIBehaviour
	{
	}
}
