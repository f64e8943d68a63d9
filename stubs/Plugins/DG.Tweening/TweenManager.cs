// Stand-in of DOTween (DG.Tweening): the list of live tweens and the hidden component that updates them on the engine's frame loop.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>Keeps the live tweens and advances them once a frame, from the Update of a hidden "[DOTween]" object.</summary>
	internal static class TweenManager
	{
		static readonly List<Tween> s_tweens = new List<Tween>();
		static TweenDriver s_driver;

		internal static void Add(Tween t)
		{
			if (!s_tweens.Contains(t)) s_tweens.Add(t);
			EnsureDriver();
		}

		internal static void Remove(Tween t)
		{
			s_tweens.Remove(t);
		}

		/// <summary>The live tweens whose id is <paramref name="id"/>.</summary>
		internal static List<Tween> WithId(string id)
		{
			return s_tweens.FindAll(t => t.active && t.stringId == id);
		}

		static void EnsureDriver()
		{
			if (s_driver != null) return;
			GameObject go = new GameObject("[DOTween]");
			go.hideFlags = HideFlags.HideAndDontSave;
			Object.DontDestroyOnLoad(go);
			s_driver = go.AddComponent<TweenDriver>();
		}

		internal static void Update(float dt)
		{
			foreach (Tween t in s_tweens.ToArray())
			{
				if (!t.active) continue;
				if (t.onFirstUpdate != null)
				{
					System.Action<Tween> first = t.onFirstUpdate;
					t.onFirstUpdate = null;
					first(t);
				}
				if (t.TargetDestroyed)
				{
					t.Kill();
					continue;
				}
				t.Update(dt);
			}
		}
	}

	/// <summary>The hidden component whose Update runs the tweens.</summary>
	internal sealed class TweenDriver : MonoBehaviour
	{
		void Update()
		{
			TweenManager.Update(Time.deltaTime);
		}
	}
}
