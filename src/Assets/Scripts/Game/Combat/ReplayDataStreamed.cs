/*
 * Loads a saved replay and parses its groups one per frame into queue through a coroutine started
 * in the constructor. The base constructor gets groupsStreamed, which controls whether it also
 * parses groups into allGroups. The coroutine queues every group either way. Consumers poll
 * QueueNonEmpty and QueueStillEnqueing to tell waiting from finished.
 */
using Engine.Network;
using System.Collections;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Combat
{
	public class ReplayDataStreamed : ReplayData
	{
		public Queue<AnimationSequenceGroup> queue = new Queue<AnimationSequenceGroup>();

		/// <summary>
		/// Stays true until the coroutine has queued the last group; a replay with zero groups
		/// clears it on the first coroutine step.
		/// </summary>
		protected bool _enqueing = true;

		public ReplayDataStreamed(JsonObject obj, bool groupsStreamed = false) : base(obj, groupsStreamed)
		{
			CoroutineExecutor.StartCoroutine(QueueStream(obj));
		}

		public static ReplayDataStreamed FactoryFromJsonStreamed(JsonObject obj)
		{
			return new ReplayDataStreamed(obj);
		}

		public IEnumerator QueueStream(JsonObject obj)
        {
			for (int i = 0; i < groupObjects.Count; i++)
			{
				DebugOverlayX.DOXManager.AddTextToType(DebugOverlayX.DOXType.coop, "queuing anim group #" + (i + 1) + "", false);

				queue.Enqueue(AnimationSequenceGroup.FactoryFromJson(groupObjects.GetJsonObject(i)));
				// Yielding after each group spreads the parsing across frames, so large replays do
				// not stall a single frame.
				yield return null;
			}

			DebugOverlayX.DOXManager.ChangeLastTextToType(DebugOverlayX.DOXType.coop, "", false);
			_enqueing = false;
		}

		public bool QueueStillEnqueing()
        {
			return _enqueing;
        }

		public bool QueueNonEmpty()
        {
			return queue.Count > 0;
        }
	}
}
