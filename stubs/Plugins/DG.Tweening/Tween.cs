// Stand-in of DOTween (DG.Tweening): Tween and Tweener, the timing of a tween (delay, loops, ease, play state) run on the engine's frame loop.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public enum LoopType
	{
		Restart,
		Yoyo,
		Incremental
	}

	/// <summary>
	/// A tween: after its delay it moves its position from 0 to its duration once per loop, and each step sets the animated value
	/// through the eased time. It is updated by <see cref="TweenManager"/> on the engine's Update.
	/// </summary>
	public abstract class Tween
	{
		internal string stringId;
		/// <summary>The DOTweenAnimation that made the tween, if any.</summary>
		internal object owner;
		internal object target;
		internal float duration;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease easeType = Ease.OutQuad;
		internal bool autoKill = true;

		internal bool active = true;
		internal bool isPlaying;
		internal bool isComplete;
		internal bool startedUp;
		internal bool delayComplete;
		internal float elapsedDelay;
		internal float position;
		internal int completedLoops;

		/// <summary>Called once, just before the first update that follows the tween's creation (a DOTweenAnimation applies its flags there).</summary>
		internal Action<Tween> onFirstUpdate;
		/// <summary>Set once the play state or the auto-kill was set by a call, which the flags applied on the first update then leave alone.</summary>
		internal bool playStateSet;
		internal bool autoKillSet;
		internal Action onStart;
		internal Action onUpdate;
		internal Action onStepComplete;
		internal Action onComplete;
		internal Action onKill;

		/// <summary>Reads the start value from the target (the first time the tween runs).</summary>
		internal abstract void Startup();

		/// <summary>Sets the target's value for an eased time within the given loop.</summary>
		internal abstract void Apply(float easedTime, int loopIndex);

		internal bool HasInfiniteLoops { get { return loops < 0; } }

		internal float FullDuration { get { return HasInfiniteLoops ? float.PositiveInfinity : duration * loops; } }

		internal bool TargetDestroyed
		{
			get
			{
				UnityEngine.Object o = target as UnityEngine.Object;
				return !ReferenceEquals(o, null) && o == null;
			}
		}

		internal void ApplyPosition()
		{
			float t = duration > 0f ? Mathf.Clamp01(position / duration) : 1f;
			int loopIndex = completedLoops;
			// Having run all its loops, the value stays at the last loop's end.
			if (!HasInfiniteLoops && loopIndex >= loops) loopIndex = loops - 1;
			if (loopType == LoopType.Yoyo && (loopIndex % 2) == 1) t = 1f - t;
			Apply(EaseCurve.Evaluate(easeType, t), loopIndex);
		}

		internal void EnsureStartup()
		{
			if (startedUp) return;
			startedUp = true;
			Startup();
			if (onStart != null) onStart();
		}

		/// <summary>Advances the tween by <paramref name="dt"/> seconds of its own time.</summary>
		internal void Update(float dt)
		{
			if (!active || !isPlaying || isComplete) return;
			if (!delayComplete)
			{
				elapsedDelay += dt;
				if (elapsedDelay < delay) return;
				dt = elapsedDelay - delay;
				elapsedDelay = delay;
				delayComplete = true;
			}
			EnsureStartup();
			if (!active) return;
			position += dt;
			bool finished = false;
			while (!finished && position >= duration)
			{
				if (duration <= 0f && HasInfiniteLoops)
				{
					// An endless tween of no length stays at its start.
					position = 0f;
					break;
				}
				if (duration > 0f && (HasInfiniteLoops || completedLoops + 1 < loops))
				{
					completedLoops++;
					position -= duration;
					if (onStepComplete != null) onStepComplete();
					if (!active) return;
				}
				else
				{
					position = duration;
					completedLoops = loops;
					finished = true;
				}
			}
			ApplyPosition();
			if (onUpdate != null) onUpdate();
			if (finished) Finish(true);
		}

		/// <summary>Moves to <paramref name="to"/> seconds (loops included, delay excluded).</summary>
		internal void GotoTime(float to, bool andPlay)
		{
			if (!active) return;
			playStateSet = true;
			delayComplete = true;
			elapsedDelay = delay;
			EnsureStartup();
			if (!active) return;
			if (to < 0f) to = 0f;
			bool finished = false;
			if (!HasInfiniteLoops && to >= FullDuration)
			{
				completedLoops = loops;
				position = duration;
				finished = true;
			}
			else if (duration > 0f)
			{
				completedLoops = (int)(to / duration);
				position = to - completedLoops * duration;
			}
			else
			{
				completedLoops = 0;
				position = 0f;
			}
			isComplete = false;
			ApplyPosition();
			if (onUpdate != null) onUpdate();
			if (finished)
			{
				Finish(false);
			}
			else
			{
				isPlaying = andPlay;
			}
		}

		void Finish(bool stepCallback)
		{
			isComplete = true;
			isPlaying = false;
			if (stepCallback && onStepComplete != null) onStepComplete();
			if (onComplete != null) onComplete();
			if (autoKill) Kill();
		}

		internal void RewindTo(bool includeDelay)
		{
			if (!active) return;
			isPlaying = false;
			isComplete = false;
			if (startedUp)
			{
				position = 0f;
				completedLoops = 0;
				ApplyPosition();
			}
			if (includeDelay)
			{
				elapsedDelay = 0f;
				delayComplete = delay <= 0f;
			}
		}

		internal void Kill()
		{
			if (!active) return;
			active = false;
			isPlaying = false;
			TweenManager.Remove(this);
			if (onKill != null) onKill();
		}
	}

	/// <summary>A tween that animates one value of its target.</summary>
	public abstract class Tweener : Tween
	{
	}

	/// <summary>A tweener of a value of type <typeparamref name="T"/>, read and written through delegates.</summary>
	internal sealed class TweenerCore<T> : Tweener
	{
		readonly Func<T> m_getter;
		readonly Action<T> m_setter;
		readonly Func<T, T, float, T> m_lerp;
		readonly Func<T, T, T> m_add;
		readonly Func<T, T, T> m_subtract;
		readonly T m_endValue;
		readonly bool m_relative;
		T m_start;
		T m_end;

		internal TweenerCore(Func<T> getter, Action<T> setter, T endValue, float duration, bool relative,
			Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T, T> subtract)
		{
			m_getter = getter;
			m_setter = setter;
			m_endValue = endValue;
			m_relative = relative;
			m_lerp = lerp;
			m_add = add;
			m_subtract = subtract;
			this.duration = duration < 0f ? 0f : duration;
		}

		internal override void Startup()
		{
			try
			{
				m_start = m_getter();
			}
			catch (Exception e)
			{
				Debug.LogWarning("DOTween: the target of a tween could not be read, the tween is killed: " + e.Message);
				Kill();
				return;
			}
			m_end = m_relative ? m_add(m_start, m_endValue) : m_endValue;
		}

		internal override void Apply(float easedTime, int loopIndex)
		{
			if (TargetDestroyed)
			{
				Kill();
				return;
			}
			T from = m_start;
			T to = m_end;
			if (loopType == LoopType.Incremental && loopIndex > 0)
			{
				T change = m_subtract(m_end, m_start);
				for (int i = 0; i < loopIndex; i++)
				{
					from = m_add(from, change);
					to = m_add(to, change);
				}
			}
			try
			{
				m_setter(m_lerp(from, to, easedTime));
			}
			catch (Exception e)
			{
				Debug.LogWarning("DOTween: the target of a tween could not be set, the tween is killed: " + e.Message);
				Kill();
			}
		}
	}
}
