/*
 * Drives replay playback from a queue of visual-script groups that may still be filling while the
 * replay plays. One endless coroutine, started in Awake, does the per-frame work that Update would
 * otherwise do. Each frame it ticks the ability HUD and every visible billboard, then advances the
 * visual script controller. Whenever that controller is idle under active autoplay, it dequeues
 * the next group and fires it as a PlayVisualScriptMessage. When the queue is empty and no more
 * data is coming, the replay completes and the coroutine ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using UnityEngine.Events;

namespace Assets.Scripts.Game.Combat
{
    public class ReplayVisualizerStreamed : ReplayVisualizer
    {
        /// <summary>
        /// Null when the assigned replay data is not a ReplayDataStreamed, because the cast uses
        /// as.
        /// </summary>
        protected ReplayDataStreamed _replayDataStreamed { get { return _replayData as ReplayDataStreamed; } }

        /// <summary>
        /// Left empty so the base per-frame logic does not run here; TickIE does that work instead.
        /// </summary>
        public override void Update()
        {
        }

        public void Awake()
        {
            CoroutineExecutor.StartCoroutine(TickIE());
        }


        public IEnumerator TickIE()
        {
            while(true)
            {
                yield return null;

                missionAbilityHUD.tick();

                for (int i = 0; i < BaseMissionVisualizer._billboards.Count; i++)
                {
                    CharacterBillboard cb = BaseMissionVisualizer._billboards[i];
                    if (cb.gameObject.activeSelf)
                    {
                        cb.tick();
                    }
                }

                if (bossHUD != null)
                {
                    for (int i = 0; i < this.bossHUD.bossBillboards.Count; i++)
                    {
                        CharacterBillboard cb = this.bossHUD.bossBillboards[i];
                        if (cb.gameObject.activeSelf)
                        {
                            cb.tick();
                        }
                    }
                }

                // Billboards and HUD keep ticking before the stage loads and after completion;
                // only script playback is skipped.
                if (!stageLoaded || replayComplete)
                {
                    continue;
                }

                visualScriptController.tick(Time.deltaTime);
                if(visualScriptController.DoingNothing() && _replayData.autoPlayState == BaseMissionData.AutoplayState.Active)
                {
                    if(!_replayDataStreamed.QueueNonEmpty())
                    {
                        if(_replayDataStreamed.QueueStillEnqueing())
                        {
                            // No HUD or billboard ticks run while this loop waits. If enqueuing
                            // ends with nothing queued, the continue below restarts the outer
                            // loop, and the next idle pass takes the completion branch.
                            while(!_replayDataStreamed.QueueNonEmpty() && _replayDataStreamed.QueueStillEnqueing())
                            {
                                yield return null;
                            }
                            if(!_replayDataStreamed.QueueNonEmpty())
                            {
                                continue;
                            }
                        }
                        else
                        {
                            // After the queue drains for good, there is a two-second pause before
                            // CompleteReplay, and then the coroutine stops.
                            yield return new WaitForSeconds(2.0f);
                            CompleteReplay();
                            yield break;
                        }
                    }

                    var group = _replayDataStreamed.queue.Dequeue();
                    EventManager.fire(new PlayVisualScriptMessage(group));
                }

                if (this.chatHud != null)
                {
                    // The chat HUD is hidden while the boss HUD shows any active billboard, and
                    // shown again otherwise.
                    this.chatHud.gameObject.SetActive(!(bossHUD != null && bossHUD.HasActiveBillboards));
                }
            }
        }

    }
}
