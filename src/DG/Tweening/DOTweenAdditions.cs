/*
 * Lets a button GameObject play DOTweenAnimation components by ID on pointer down. Awake resolves
 * the press and release animations by ID and, if either is missing, copies every animation from
 * animPrefab onto this object and searches again. Public calls do not act right away: they add
 * DOXTask objects to taskQueue, and Update runs them on the next frame. A go-to-position task
 * seeks an animation to a random point in its duration. A play task clones the prefab animations
 * if the ID is absent and then restarts the animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;
using System.Linq;
using System;
using System.Reflection;

namespace DG.Tweening 
{
		public class DOTweenAdditions : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler 
		{
		[Tooltip( "ID of DOTweenAnimation to play when button is pressed down; only applies to Button game objects; deactivate Button's transitions" )]
		public string buttonDownAnimID;

		[Tooltip( "[DISABLED FOR NOW] ID of DOTweenAnimation to play when button is released; only applies to Button game objects; deactivate Button's transitions" )]
		public string buttonUpAnimID;
		public UnityEvent onGameLoadedEvent;

		public GameObject animPrefab;

		private DOTweenAnimation buttonDownAnim;
		private DOTweenAnimation buttonUpAnim;

		private bool pointerIsDown = false;

		private List<DOXTask> taskQueue = new List<DOXTask> ();



		#region Unity Lifecycle

		void Awake() {

			// Two passes: if the first pass clones animations from the prefab, the second pass
			// finds the new components and assigns them.
			int awakeCount = 2;
			while (awakeCount > 0) {

				awakeCount--;
				foreach (DOTweenAnimation dotfa in this.gameObject.GetComponents<DOTweenAnimation>()) {
					if (dotfa.id == buttonDownAnimID) {
						buttonDownAnim = dotfa;
					}
					if (dotfa.id == buttonUpAnimID) {
						buttonUpAnim = dotfa;
					}
				}

				// && binds tighter than ||, so cloning happens when either ID is set but its
				// animation was not found.
				if (!( buttonDownAnimID.IsNullOrEmpty () ) && buttonDownAnim == null
					|| !( buttonUpAnimID.IsNullOrEmpty () ) && buttonUpAnim == null
				) {
					this.CloneAnimsFromPrefab ();
				}

			}
		}

		//Go to Random Position in Tween - call from OnAwake
		public void DOXGoToRandomPosForAnimID( string animID ) {

			foreach (DOTweenAnimation dotfa in this.gameObject.GetComponents<DOTweenAnimation>()) {
				if (dotfa.id == animID) {
					// The offset is a time within the tween; for example, a duration of 2 and a
					// random value of 0.4 give 0.8 seconds. Only the first animation with a
					// matching ID is queued.
					float randomOffset = ( dotfa.duration * UnityEngine.Random.Range(0f,1f));

					DOXGoToPosTask task = new DOXGoToPosTask ();
					task.offset = randomOffset;
					task.animID = animID;

					// The seek is deferred to Update, so it applies once the tween exists.
					taskQueue.Add (task);

					break;
				}
			}
		}

		public void DOXPlayAnimPrefabByID(string animID ) {
			if (animPrefab != null) {
				DOXPlayAnimPrefabTask task = new DOXPlayAnimPrefabTask ();
				task.animID = animID;

				taskQueue.Add (task);
			}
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
			// The runtime type is used, so a subclass component is copied as that subclass. All
			// instance fields, private ones included, are assigned directly, so a reference-type
			// field ends up shared between the original and the copy.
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

		public void CloneAnimsFromPrefab()
		{

			if (animPrefab != null) {
				// The prefab's components are read from a temporary instance, which is destroyed
				// once its animations are copied.
				GameObject duplicatePrefab = Instantiate (animPrefab);

				foreach (DOTweenAnimation anim in duplicatePrefab.GetComponents<DOTweenAnimation>()) {
					DOTweenAnimation animClone = this.DuplicateComponent(anim, this.gameObject);

					animClone.ChangeTarget (this.gameObject);
				}

				Destroy (duplicatePrefab);
			}
		}

			#endregion Unity Lifecycle

			#region Unity Events - Button Down, Button Up



			public void OnPointerDown( PointerEventData eventData)
			{

				// Repeated down events do nothing until OnPointerUp clears the flag.
				if (!pointerIsDown) {

					// A release animation that is still running is completed first, so its end
					// state is set before the press animation starts.
					if (buttonUpAnim != null && buttonUpAnim.tween != null && buttonUpAnim.tween.IsPlaying ()) {
						buttonUpAnim.tween.Complete ();
					}

					if (buttonDownAnim != null && buttonDownAnim.tween != null) {
						// Rewind then Play restarts the press animation from its start on every
						// press.
						buttonDownAnim.tween.Rewind (true);
						buttonDownAnim.tween.Play ();
					}
			
					pointerIsDown = true;
				}
			}

			public void OnPointerUp( PointerEventData eventData)
			{
				if( pointerIsDown )
				{

					pointerIsDown = false;
				}
			}

			public void OnPointerExit(PointerEventData eventData)
			{
				// Leaving the button counts as a release, which clears the pressed flag.
				this.OnPointerUp (eventData);
			}


			#endregion Unity Events - Button Down, Button Up

			void Update()
			{
				// The index only advances for tasks left unfinished. Since taskFinished is always
				// true, each task runs once, is removed at index 0, and the whole queue is drained
				// in one frame.
				bool taskQueueCheckDone = false;
				int taskQueueIndex = 0;

				while (!taskQueueCheckDone) {
					if (taskQueue.Count > 0 && taskQueueIndex < taskQueue.Count) {

						bool taskFinished = true;

						DOXTask task = taskQueue [taskQueueIndex];

						//Find the animation of the given ID in the task.
						DOTweenAnimation currentAnim = null;
						foreach (DOTweenAnimation dotfa in this.gameObject.GetComponents<DOTweenAnimation>()) {
							if (dotfa.id == task.animID) {
								currentAnim = dotfa;
								break;
							}
						}

						//Check the Task Type and execute the appropriate operation.
						switch (task.type) {

						case DOXTaskType.GoToPos:

							DOXGoToPosTask goToPosTask = task as DOXGoToPosTask;

							if (currentAnim.tween != null) {
								bool currentlyPlaying = currentAnim.tween.IsPlaying (); 
								// Passing the current playing state keeps a running tween running
								// after the seek and a paused one paused.
								currentAnim.tween.Goto (goToPosTask.offset, currentlyPlaying);	
							}

							break;
						case DOXTaskType.PlayAnimPrefab:

							if (animPrefab != null) {
								//Convert to PlayAnimPrefab
								DOXPlayAnimPrefabTask playAnimTask = task as DOXPlayAnimPrefabTask;

								DOTweenAnimation localAnim = null;

								bool idExistsOnLocal = false;
								foreach (DOTweenAnimation dotfa in this.gameObject.GetComponents<DOTweenAnimation>()) {
									if (dotfa.id == playAnimTask.animID) {
										idExistsOnLocal = true;
										break;
									}
								}

								// Cloning happens only when no local animation has the ID, which
								// avoids adding duplicate components on every request.
								if (!idExistsOnLocal) {
									this.CloneAnimsFromPrefab ();
								}

								//Reallign to the new cloned animation`
								foreach (DOTweenAnimation dotfa in this.gameObject.GetComponents<DOTweenAnimation>()) {
									if (dotfa.id == playAnimTask.animID) {
										localAnim = dotfa;
									}
								}

								if (localAnim != null) {
									localAnim.DORestartById (playAnimTask.animID);
								}
							}

							break;

						default:

							break;
						}

						//At the end, check to see if the task is finished, and clear it out from the queue.
						if (taskFinished) {
							taskQueue.RemoveAt (taskQueueIndex);
						} else {
							taskQueueIndex++;
						}

					} else {
						taskQueueCheckDone = true;
					}
				}
			}
		}
}
