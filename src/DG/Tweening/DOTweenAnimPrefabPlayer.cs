using UnityEngine;
using DG.Tweening;
using System.Linq;
using System.Reflection;

namespace DG.Tweening
{
	public class DOTweenAnimPrefabPlayer : MonoBehaviour 
	{

		[Tooltip("A comma-delimited list of anim IDs to start playing.")]
		public string animsToStart = string.Empty;
		public GameObject animPrefab = null;

		public bool useRandomStartTime = false;

		private GameObject thisTarget;


		// Use this for initialization
		void Awake () 
		{
			thisTarget = this.gameObject;
		}

		private void Start()
		{
			startAnimations();
		}

		private void startAnimations()
		{
			// Spaces are stripped so that "a, b" matches the ids "a" and "b". An empty list yields
			// a single empty id.
			string[] stringArray = animsToStart.Replace (" ", string.Empty).Split (new char[]{','});

			//Check to see if the animations are already on the GameObject
			bool hasDOTweenAnimationComponent = false;
			// If any one listed id is already present, nothing is cloned, even when other listed
			// ids are missing.
			for (int i = 0; i < stringArray.GetCount (); i++) {
				foreach (DOTweenAnimation dotfa in thisTarget.GetComponents<DOTweenAnimation>()) {
					if (dotfa.id == stringArray [i]) {
						hasDOTweenAnimationComponent = true;
						break;
					}
				}
				if (hasDOTweenAnimationComponent) {
					break;
				}
			}

			//If the animations don't exist on the GameObject, clone them from the animPrefab.
			if (!hasDOTweenAnimationComponent) {
				CloneAnimsFromPrefab ();
			}

			for (int i = 0; i < stringArray.GetCount (); i++) {
				DOTweenAnimation anim = null;
				foreach (DOTweenAnimation dotfa in this.gameObject.GetComponents<DOTweenAnimation>()) {
					if (dotfa.id == stringArray [i]) {
						anim = dotfa;
						break;
					}
				}
				// Ids with no matching component are skipped.
				if (anim != null) {
					anim.DORestartById (stringArray [i]);

					if( useRandomStartTime
						&& anim.tween != null )
					{
						bool playing = anim.tween.IsPlaying(); 
						// The offset falls between 0 and the duration; a 2-second tween starts
						// anywhere up to 2s in. Goto keeps the current play state.
						float randomOffset = ( anim.duration * Random.Range(0f,1f) );

						anim.tween.Goto( randomOffset, playing );	
					}
				}
			}
		}



		public void CloneAnimsFromPrefab()
		{
			if( animPrefab == null )
			{
				return;
			}

			// A temporary instance supplies the components to copy. It is destroyed once they have
			// been copied.
			GameObject duplicatePrefab =  Instantiate(animPrefab);

			foreach (DOTweenAnimation anim in duplicatePrefab.GetComponents<DOTweenAnimation>())
			{
				DOTweenAnimation animClone = this.DuplicateComponent(anim, this.gameObject);
				
				// The copy is retargeted so it animates this object rather than the temporary
				// instance.
				animClone.ChangeTarget( this.gameObject );
			}

			Destroy ( duplicatePrefab );
		}

		/**
     * <summary>Returns a duplicated component attached to destination refering to original component.</summary>
     * <param name="original">The original component to be duplicated.</param>
     * <param name="destination">The GameObject that will receive the new component.</param>
     * <returns>Returns a duplicated component attached to destination refering to original component.</returns>
     *
     */
		private T DuplicateComponent<T>(T original, GameObject destination) where T : Component
		{
			// This adds a component of the runtime type and copies every instance field that
			// GetFields returns. Reference-type fields end up shared with the original, not
			// deep-copied.
			System.Type type = original.GetType();
			Component copy = destination.AddComponent(type);
			// Copied fields can be restricted with BindingFlags
			FieldInfo[] fields = type.GetFields ( BindingFlags.Default
				| BindingFlags.Instance
				| BindingFlags.Public
				| BindingFlags.NonPublic
			);
			foreach (FieldInfo field in fields)
			{
				field.SetValue(copy, field.GetValue(original));
			}
			return copy as T;
		}
	}
}
