// Stand-in of DOTween (DG.Tweening): the control and settings methods the game calls on a tween.
namespace DG.Tweening
{
	public static class TweenExtensions
	{
		/// <summary>Sends the tween to its end (not for endless loops), fires its completion and kills it if it auto-kills.</summary>
		public static void Complete(this Tween t)
		{
			if (t == null || !t.active || t.HasInfiniteLoops) return;
			t.GotoTime(t.FullDuration, false);
		}

		/// <summary>Moves the tween to <paramref name="to"/> seconds (delay excluded), then plays or pauses it.</summary>
		public static void Goto(this Tween t, float to, bool andPlay = false)
		{
			if (t == null) return;
			t.GotoTime(to, andPlay);
		}

		public static bool IsPlaying(this Tween t)
		{
			return t != null && t.active && t.isPlaying;
		}

		/// <summary>Plays the tween from where it is; a completed tween stays complete.</summary>
		public static T Play<T>(this T t) where T : Tween
		{
			if (t != null && t.active && !t.isComplete)
			{
				t.playStateSet = true;
				t.isPlaying = true;
			}
			return t;
		}

		/// <summary>Sets the target back to the start value and pauses the tween.</summary>
		public static void Rewind(this Tween t, bool includeDelay = true)
		{
			if (t == null) return;
			t.playStateSet = true;
			t.RewindTo(includeDelay);
		}
	}

	public static class TweenSettingsExtensions
	{
		/// <summary>Whether the tween is killed once it completes.</summary>
		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
		{
			if (t != null && t.active)
			{
				t.autoKill = autoKillOnCompletion;
				t.autoKillSet = true;
			}
			return t;
		}
	}
}
