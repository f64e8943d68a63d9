/*
 * Shows a localized countdown to a DateTime in a TextMeshProUGUI and hides the label once the time
 * has passed. Init stores the label and timing, then starts AdvancedLoop as a coroutine on this
 * MonoBehaviour. That coroutine ends if the object is destroyed or its GameObject is deactivated.
 * The loop updates slowly while the hour component of the remaining time is above one, then at a
 * fixed tick rate until the end time passes.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace BasicUI
{

    public class UpdatingTimerText : MonoBehaviour
    {
        [SerializeField] protected TextMeshProUGUI mesh;
        [SerializeField] protected DateTime end;
        [SerializeField] protected string locKey;
        [SerializeField] protected float ticksPerSecond;

        /// <summary>
        /// ticksPerSecond defaults to 2, which gives a refresh every half second in the final
        /// phase.
        /// </summary>
        public void Init(TextMeshProUGUI mesh_, DateTime end_, string locKey_, float ticksPerSecond_ = 2f)
        {
            mesh = mesh_;
            end = end_;
            locKey = locKey_;
            ticksPerSecond = ticksPerSecond_;
            StartCoroutine(AdvancedLoop());
        }

        private IEnumerator Loop()
        {
            // Clamping to 0.1 caps the delay at 10 s and keeps the divisor positive.
            ticksPerSecond = Mathf.Max(0.1f, ticksPerSecond);
            var delay = new WaitForSeconds(1 / ticksPerSecond);
            while (true)
            {
                if (mesh.NonNull())
                {
                    mesh.text = GameDataManager.getLocalizedString("worldmap_temple_open_for",TimeTools.GetPrettyStringForSeconds((float) (end - ClientTime.CurrentTime()).TotalSeconds));
                }

                yield return delay;
            }
        }
        private IEnumerator AdvancedLoop()
        {
            var ts = end - ClientTime.CurrentTime();
            float totalSecondsLeft = (float)ts.TotalSeconds;
            // This tests the hours component (0–23) of the remaining span, not its total hours.
            while (ts.Hours > 1)
            {
                if (mesh.NonNull())
                {
                    mesh.text = GameDataManager.getLocalizedString("worldmap_temple_open_for", TimeTools.GetPrettyStringForSeconds(totalSecondsLeft));
                }

                WaitForSeconds delay;
                // Example: with 5 h 12 min 30 s left, Days is 0, so the wait is 30 s, the seconds
                // component; with more than one day left, the wait is 60 times the minutes
                // component.
                if (ts.Days > 1)
                {
                    delay = new WaitForSeconds(60*ts.Minutes);
                }
                else
                {
                    delay = new WaitForSeconds(ts.Seconds);
                }
                yield return delay;

                // After each wait the remaining span is recomputed from the client clock, so the
                // next label and delay use fresh values.
                ts = (end - ClientTime.CurrentTime());
                totalSecondsLeft = (float)ts.TotalSeconds;
            }


            ticksPerSecond = Mathf.Max(0.1f, ticksPerSecond);
            var tickDelay = new WaitForSeconds(1 / ticksPerSecond);
            while (true)
            {
                ts = end - ClientTime.CurrentTime();
                totalSecondsLeft = (float)ts.TotalSeconds;
                // Example: with the end 3.4 s away at 2 ticks per second, the label is redrawn
                // about every 0.5 s; once the remaining time is zero or negative, the label is
                // deactivated and the coroutine ends.
                if (totalSecondsLeft > 0)
                {
                    if (mesh.NonNull())
                    {
                        mesh.text = GameDataManager.getLocalizedString("worldmap_temple_open_for", TimeTools.GetPrettyStringForSeconds(totalSecondsLeft));
                    }

                    yield return tickDelay;
                }
                else
                {
                    mesh.NullSafeSetActive(false);
                    yield break;
                }
            }
        }
    }
}
