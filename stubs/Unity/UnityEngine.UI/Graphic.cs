// Stand-in of the Unity engine: Graphic and MaskableGraphic, the base of the UI's images and texts.
// Nothing is drawn: a graphic keeps its color and hands its alpha to its CanvasRenderer.
using System;
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;
		[NonSerialized] CanvasRenderer m_CanvasRenderer;
		[NonSerialized] Coroutine m_AlphaFade;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }

		/// <summary>The CanvasRenderer beside the graphic (added if the graphic was put on its object without one).</summary>
		public CanvasRenderer canvasRenderer
		{
			get
			{
				if (m_CanvasRenderer == null)
				{
					m_CanvasRenderer = GetComponent<CanvasRenderer>();
					if (m_CanvasRenderer == null) m_CanvasRenderer = gameObject.AddComponent<CanvasRenderer>();
				}
				return m_CanvasRenderer;
			}
		}

		/// <summary>
		/// Fades the CanvasRenderer's alpha (not the color) to <paramref name="alpha"/> over the duration, a step a
		/// frame; at once when the duration is not positive or the object is inactive.
		/// </summary>
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			if (m_AlphaFade != null)
			{
				StopCoroutine(m_AlphaFade);
				m_AlphaFade = null;
			}
			CanvasRenderer r = canvasRenderer;
			float from = r.GetAlpha();
			if (duration <= 0f || !gameObject.activeInHierarchy || Mathf.Approximately(from, alpha))
			{
				r.SetAlpha(alpha);
				return;
			}
			m_AlphaFade = StartCoroutine(FadeAlpha(r, from, alpha, duration, ignoreTimeScale));
		}

		IEnumerator FadeAlpha(CanvasRenderer r, float from, float to, float duration, bool ignoreTimeScale)
		{
			float elapsed = 0f;
			while (elapsed < duration)
			{
				elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
				r.SetAlpha(Mathf.Lerp(from, to, elapsed / duration));
				yield return null;
			}
			r.SetAlpha(to);
			m_AlphaFade = null;
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}
