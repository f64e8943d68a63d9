/*
 * Keeps a rolling log on a TextMeshPro label. Each message is colored and optionally prefixed with
 * the seconds since the first message or Init. It is then appended to the history in previously
 * and drawn in monospace above a separate last-line text. Init must run first to add the label;
 * until then AddText and SetLastText return without drawing. Each add restarts a fade coroutine
 * that keeps the label solid for about 29 seconds and then fades it to clear over the last second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Assets.Scripts.Core_Library;
using UnityEngine.UI;

namespace DebugOverlayX
{ 
    public class DOXText : DOXBase
    {
        private DateTime _start;

        TextMeshProUGUI _text;
        Coroutine _fader;
        readonly Color _color = Color.white;
        string lastText = string.Empty;
        
        string previously = string.Empty;

        public override void Init()
        {
            Init(10);
        }

        public void Init(int textSize = 10)
        {
            base.Init();
            _text = gameObject.AddMissingComponent<TextMeshProUGUI>();
            _text.raycastTarget = false;
            // UTC, so the elapsed times are not shifted by local time zone or daylight saving
            // changes.
            _start = CurrentTime();

            _text.text = string.Empty;
            _text.fontSize = textSize;
        }

        public void SetLastText(string t, bool timestamp)
        {
            // Sets the start time on first use when Init has not set it.
            if (_start.Equals( default(DateTime) ))
            {
                _start = CurrentTime();
            }
            if (_text.IsNull())
            {
                return;
            }
            lastText = t;
            // Empty text skips the redraw inside AddTextIE, so the new last line is drawn on the
            // next AddText; only the fade restarts now.
            StartCoroutine(AddTextIE(string.Empty, timestamp, "white"));
        }

        //-------------------------------------------------------------------------------------
        // PUBLIC METHODS

        public void AddText(string t, bool timestamp)
        {
            AddText(t, timestamp, "white");
        }

        public void AddText(string t, bool timestamp, string color)
        {
            if (_start.Equals(default(DateTime)))
            {
                _start = CurrentTime();
            }
            if (_text.IsNull())
            {
                return;
            }

            StartCoroutine(AddTextIE(t,timestamp,color));
        }
        
        IEnumerator AddTextIE(string t, bool timestamp, string color)
        {
            DateTime now = CurrentTime();
            // Elapsed seconds as a float; the format right-aligns it in 10 characters with three
            // decimals, e.g. 2.5 becomes "     2.500".
            float dt = (float)((now - _start).TotalMilliseconds / 1000.0f);
            string strDT = string.Format("{0,10:#0.000}", dt); // this formats it right for our part
            string add;
            
            if( !t.IsNullOrEmpty() )
            {
                previously = previously.Trim();
                // Drops one line per call once the history passes 20 lines, so it stays near 20.
                // The Substring keeps the leading newline, which the next Trim removes.
                if (previously.Split('\n').GetCount() > 20)
                {
                    previously = previously.Substring(previously.IndexOf('\n'));
                }

                t = string.Format(@"<color=""{1}"">{0}</color>", t, color);
                add = timestamp? strDT : string.Empty;
                previously = string.Format("{0}\n{1}\t{2}", previously, add, t);
				_text.NullSafeSetText(string.Format("<mspace=2em>{0}\n{1}</mspace>", previously, lastText));
            }

            // Stops the previous fade so only one runs and the label returns to full color.
            if (_fader.NonNull()) StopCoroutine(_fader);
            _fader = StartCoroutine(FadeOutIE());
            yield return null; // wait for end of frame so we can stack messages if so desired
        }

        IEnumerator FadeOutIE()
        {
            float timeLeft = 30f;
            while(timeLeft > 0f)
            {
                // Lerp clamps timeLeft to 1, so the color stays solid until under one second
                // remains; at 0.5 seconds left it is halfway to clear.
                _text.color = Color.Lerp(Color.clear, _color, timeLeft);
                timeLeft -= Time.deltaTime;
                yield return null;
            }
            _text.color = Color.clear;
        }

        DateTime CurrentTime()
        {
            return DateTime.UtcNow;
        }
    }
}
