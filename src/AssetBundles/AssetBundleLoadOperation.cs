using System.Collections;

namespace AssetBundles
{
	/// <summary>
	/// A load that AssetBundleManager advances once a frame. It can be yielded from a coroutine,
	/// which then waits until IsDone.
	/// </summary>
	public abstract class AssetBundleLoadOperation : IEnumerator
	{
		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return !IsDone();
		}

		public void Reset()
		{
		}

		/// <summary>
		/// Called by AssetBundleManager every frame. False means the operation needs no more
		/// updates and is dropped from the manager's list; it may still be waiting to finish.
		/// </summary>
		abstract public bool Update();

		abstract public bool IsDone();
	}
}
