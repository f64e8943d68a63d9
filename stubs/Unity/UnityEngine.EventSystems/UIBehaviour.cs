// Stand-in of the Unity engine: UIBehaviour, the base of the UI components and of the event system.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnDisable()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		/// <summary>True while the component is enabled on an object that is active in the hierarchy.</summary>
		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}
}
