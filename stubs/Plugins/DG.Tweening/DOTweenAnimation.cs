// Stand-in of DOTween Pro (DG.Tweening): the DOTweenAnimation component, a tween set up in its fields and run on its GameObject.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>
	/// A tween described by its fields: what it animates (<see cref="animationType"/>), to which end value, for how long, with
	/// which delay, ease and loops. The tween is made in Start, or earlier when <see cref="tween"/> is read or a DO call needs it;
	/// <see cref="autoPlay"/> and <see cref="autoKill"/> as they stand at the tween's first update decide whether it plays by
	/// itself and whether it is killed once complete. It animates its target on this GameObject (or the one given to
	/// <see cref="ChangeTarget"/>): the Transform for moves, rotations and scale, and for Color and Fade the first component
	/// with a settable color (or, for Fade, alpha).
	/// </summary>
	public class DOTweenAnimation : MonoBehaviour
	{
		public enum AnimationType
		{
			None,
			Move,
			LocalMove,
			Rotate,
			LocalRotate,
			Scale,
			Color,
			Fade
		}

		public string id = "";
		public AnimationType animationType = AnimationType.None;
		public float duration = 1f;
		public float delay;
		public Ease easeType = Ease.OutQuad;
		/// <summary>How many times it runs; -1 for ever.</summary>
		public int loops = 1;
		public LoopType loopType = LoopType.Restart;
		/// <summary>When set, the end value is added to the value the target has when the tween starts.</summary>
		public bool isRelative;
		public bool autoPlay = true;
		public bool autoKill = true;
		public Vector3 endValueV3;
		public float endValueFloat;
		public Color endValueColor = Color.white;

		/// <summary>The component animated; when empty it is found on this GameObject (or the one given to ChangeTarget).</summary>
		[NonSerialized]
		public Component target;

		[NonSerialized]
		GameObject m_targetGO;
		[NonSerialized]
		Tween m_tween;
		[NonSerialized]
		bool m_tweenCreated;

		/// <summary>The tween, made on first need; null once killed, or when the fields describe nothing to animate.</summary>
		public Tween tween
		{
			get
			{
				EnsureTween();
				return m_tween;
			}
		}

		void Start()
		{
			EnsureTween();
		}

		void EnsureTween()
		{
			if (!m_tweenCreated && this != null) CreateTween();
		}

		void OnDestroy()
		{
			KillOwnTween();
		}

		// ---------------------------------------------------------------------------------------
		// Control
		// ---------------------------------------------------------------------------------------

		public void DOPlay()
		{
			Tween t = tween;
			if (t != null) t.Play();
		}

		/// <summary>Rewinds and plays the tween; with <paramref name="fromHere"/> the tween is made again from the target's present values first.</summary>
		public void DORestart(bool fromHere = false)
		{
			if (fromHere) CreateTween();
			Tween t = tween;
			if (t == null) return;
			t.Rewind(true);
			t.Play();
		}

		public void DOComplete()
		{
			Tween t = tween;
			if (t != null) t.Complete();
		}

		public void DORewind()
		{
			Tween t = tween;
			if (t != null) t.Rewind(true);
		}

		/// <summary>Plays the animations on this GameObject whose id is <paramref name="id"/>.</summary>
		public void DOPlayById(string id)
		{
			foreach (DOTweenAnimation a in WithIdOnThisObject(id)) a.DOPlay();
		}

		/// <summary>Restarts the animations on this GameObject whose id is <paramref name="id"/>.</summary>
		public void DORestartById(string id)
		{
			foreach (DOTweenAnimation a in WithIdOnThisObject(id)) a.DORestart();
		}

		/// <summary>Plays every live tween whose id is <paramref name="id"/>, wherever it is.</summary>
		public void DOPlayAllById(string id)
		{
			// Those here are made first, in case their Start has not run yet.
			foreach (DOTweenAnimation a in WithIdOnThisObject(id)) a.EnsureTween();
			foreach (Tween t in TweenManager.WithId(id)) t.Play();
		}

		/// <summary>Kills the tween and makes it again from the fields and the target's present values, without playing it.</summary>
		public void ReInitialize()
		{
			CreateTween();
			if (m_tween != null)
			{
				m_tween.isPlaying = false;
				m_tween.playStateSet = true;
			}
		}

		/// <summary>Animates <paramref name="newTarget"/> instead (the same kind of component on it), and makes the tween again.</summary>
		public void ChangeTarget(GameObject newTarget)
		{
			if (newTarget == null) return;
			Type wanted = target != null && !(target is Transform) ? target.GetType() : null;
			m_targetGO = newTarget;
			target = wanted != null ? newTarget.GetComponent(wanted) : null;
			CreateTween();
		}

		/// <summary>Makes the tween from the fields (killing the one this component made before).</summary>
		public void CreateTween()
		{
			KillOwnTween();
			m_tweenCreated = true;
			m_tween = null;
			Tween t = BuildTween();
			if (t == null) return;
			t.owner = this;
			t.stringId = id;
			t.delay = delay > 0f ? delay : 0f;
			t.delayComplete = t.delay <= 0f;
			t.loops = loops == 0 ? 1 : (loops < 0 ? -1 : loops);
			t.loopType = loopType;
			t.easeType = easeType;
			t.autoKill = autoKill;
			t.isPlaying = autoPlay;
			t.onFirstUpdate = ApplyFlags;
			t.onKill = () =>
			{
				if (m_tween == t) m_tween = null;
			};
			m_tween = t;
			TweenManager.Add(t);
		}

		void ApplyFlags(Tween t)
		{
			if (!t.playStateSet) t.isPlaying = autoPlay;
			if (!t.autoKillSet) t.autoKill = autoKill;
		}

		void KillOwnTween()
		{
			Tween t = m_tween;
			if (t != null && t.owner == (object)this) t.Kill();
		}

		List<DOTweenAnimation> WithIdOnThisObject(string id)
		{
			List<DOTweenAnimation> list = new List<DOTweenAnimation>();
			foreach (DOTweenAnimation a in gameObject.GetComponents<DOTweenAnimation>())
			{
				if (a.id == id) list.Add(a);
			}
			return list;
		}

		// ---------------------------------------------------------------------------------------
		// Building the tween
		// ---------------------------------------------------------------------------------------

		GameObject TargetObject { get { return m_targetGO != null ? m_targetGO : gameObject; } }

		Tween BuildTween()
		{
			switch (animationType)
			{
				case AnimationType.Move:
				{
					Transform tr = TargetTransform();
					RectTransform rt = tr as RectTransform;
					if (rt != null) return V3(rt, () => rt.anchoredPosition3D, v => rt.anchoredPosition3D = v);
					return V3(tr, () => tr.position, v => tr.position = v);
				}
				case AnimationType.LocalMove:
				{
					Transform tr = TargetTransform();
					return V3(tr, () => tr.localPosition, v => tr.localPosition = v);
				}
				case AnimationType.Rotate:
				{
					Transform tr = TargetTransform();
					return V3(tr, () => tr.eulerAngles, v => tr.eulerAngles = v);
				}
				case AnimationType.LocalRotate:
				{
					Transform tr = TargetTransform();
					return V3(tr, () => tr.localEulerAngles, v => tr.localEulerAngles = v);
				}
				case AnimationType.Scale:
				{
					Transform tr = TargetTransform();
					return V3(tr, () => tr.localScale, v => tr.localScale = v);
				}
				case AnimationType.Color:
				{
					Component c = target != null ? target : FindComponentWith("color", typeof(Color));
					Member p = c != null ? Member.Find(c, "color", typeof(Color)) : null;
					if (p == null) return Unanimatable();
					TweenerCore<Color> t = new TweenerCore<Color>(() => (Color)p.Get(c), v => p.Set(c, v), endValueColor, duration, isRelative,
						(a, b, f) => a + (b - a) * f, (a, b) => a + b, (a, b) => a - b);
					t.target = c;
					return t;
				}
				case AnimationType.Fade:
				{
					Component c = target != null ? target : (FindComponentWith("alpha", typeof(float)) ?? FindComponentWith("color", typeof(Color)));
					if (c == null) return Unanimatable();
					Member alpha = Member.Find(c, "alpha", typeof(float));
					Member color = alpha == null ? Member.Find(c, "color", typeof(Color)) : null;
					if (alpha == null && color == null) return Unanimatable();
					Func<float> get;
					Action<float> set;
					if (alpha != null)
					{
						get = () => (float)alpha.Get(c);
						set = v => alpha.Set(c, v);
					}
					else
					{
						get = () => ((Color)color.Get(c)).a;
						set = v =>
						{
							Color col = (Color)color.Get(c);
							col.a = v;
							color.Set(c, col);
						};
					}
					TweenerCore<float> t = new TweenerCore<float>(get, set, endValueFloat, duration, isRelative,
						(a, b, f) => a + (b - a) * f, (a, b) => a + b, (a, b) => a - b);
					t.target = c;
					return t;
				}
				default:
					return null;
			}
		}

		Tween V3(Transform tr, Func<Vector3> get, Action<Vector3> set)
		{
			TweenerCore<Vector3> t = new TweenerCore<Vector3>(get, set, endValueV3, duration, isRelative,
				Vector3.LerpUnclamped, (a, b) => a + b, (a, b) => a - b);
			t.target = tr;
			return t;
		}

		Tween Unanimatable()
		{
			Debug.LogWarning("DOTweenAnimation '" + id + "' on " + name + ": no component to " + animationType + " here, so no tween is made");
			return null;
		}

		Transform TargetTransform()
		{
			Component c = target;
			if (c is Transform) return (Transform)c;
			return c != null ? c.transform : TargetObject.transform;
		}

		Component FindComponentWith(string property, Type type)
		{
			foreach (Component c in TargetObject.GetComponents<Component>())
			{
				if (c is DOTweenAnimation || c is Transform) continue;
				if (Member.Find(c, property, type) != null) return c;
			}
			return null;
		}

		/// <summary>A public settable property or field of a component (a colour or an alpha), found by name and type.</summary>
		sealed class Member
		{
			PropertyInfo m_property;
			FieldInfo m_field;

			internal static Member Find(Component c, string name, Type type)
			{
				PropertyInfo p = c.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public, null, type, Type.EmptyTypes, null);
				if (p != null && p.CanRead && p.CanWrite) return new Member { m_property = p };
				FieldInfo f = c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public);
				if (f != null && f.FieldType == type && !f.IsInitOnly) return new Member { m_field = f };
				return null;
			}

			internal object Get(Component c) { return m_property != null ? m_property.GetValue(c) : m_field.GetValue(c); }

			internal void Set(Component c, object value)
			{
				if (m_property != null) m_property.SetValue(c, value);
				else m_field.SetValue(c, value);
			}
		}
	}
}
