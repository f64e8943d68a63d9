/*
 * Static front for the debug overlay, where callers refer to overlay channels by DOXType.
 * ShowTextToType maps a string command either onto the persisted enable flag or onto a DOXType
 * name, then passes the type to AddTextToType with empty text. The enable flag lives in
 * PlayerPrefs, so it survives restarts. The private instance accessor finds the scene object named
 * DebugOverlay and adds this component when none is registered, relying on Awake to record it in
 * instance_.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using Assets.Scripts.Core_Library;
using Assets.Scripts.Core_Library.Screen_Management;
using TMPro;
using UnityEngine.UI;

namespace DebugOverlayX
{
    /// <summary>
    /// this is attached to the solitary dox canvas per scene and acts as a singleton manager for the DOXText + DOXKCO components.
    /// Please note:  Only a SINGLE dox prefab/canvas should be attached to each instance of a scene/prefab.
    /// </summary>
    public class DOXManager : MonoBehaviour
    {   
        // ------- PUBLIC STATIC INTERFACE ---------

        public struct TextSetup
        {
            public Rect         rect;
            public int          textSize;
            public float        fadeOutTime;
        }

        public static void AddTextToType(DOXType type, string text, bool timestamp = false, TextSetup? setup = null, string color = @"white", bool isRepeating = false)
        {
        }

        public static void ChangeLastTextToType(DOXType type, string text, bool timestamp = false, TextSetup? setup = null)
        {
        }

	    /// <summary>
	    /// Stored as 1 or 0 under a PlayerPrefs key; an unset key reads as 0, so the overlay text
	    /// stays off until enabled.
	    /// </summary>
	    private static bool DOX_TEXT_ENABLED
		{
			get { return PlayerPrefs.GetInt("DEBUG_OVERLAY_X_ENABLED", 0) == 1; }
			set { PlayerPrefs.SetInt("DEBUG_OVERLAY_X_ENABLED", value? 1 : 0); }
	    }

        /// <summary>
        /// Returns true for "on", "off" and any exact DOXType name. Any other string leaves the
        /// flag alone and returns false when Enum.Parse throws. Example: "on" while the stored
        /// value is 0 shows a dialog reading DOX_TEXT_ENABLED: True, stores 1 and returns true.
        /// </summary>
        public static bool ShowTextToType(string stype)
        {
			bool returnBool = true;
	        bool value = DOX_TEXT_ENABLED;
	        switch (stype)
	        {
				case "off": value = false; break;
				case "on": value = true; break;
				default: returnBool = false;  break;
	        }

	        // The dialog and the write happen only on an actual change, so sending "on" while
	        // already enabled does nothing visible.
	        if (value != DOX_TEXT_ENABLED)
	        {
				BasicDialogPresenter.PresentDefaultBasicCloseDialog("DebugOverlayX", "DOX_TEXT_ENABLED: " + value);
				DOX_TEXT_ENABLED = value;
	        }

			if(returnBool)
				return true;
            try
            {
                // A string that is not a DOXType member name makes Enum.Parse throw, which the
                // catch turns into false.
                ShowTextToType((DOXType)System.Enum.Parse(typeof(DOXType), stype));
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static void ShowTextToType(DOXType type)
        {
            AddTextToType(type, string.Empty);
        }

        public static void InitNewPersistentKeyCodeObject(DOXType type, KeyCode key, Action onKeyPress, Action onInitialize = null, Action onDestruct = null)
        {
        }

        // ------- INSTANCE FUNCTIONS ---------
        private static DOXManager instance
        {
            get
            {
                // Adding the component runs its Awake, which sets instance_ before this getter
                // returns it.
                if (instance_.IsNull())
                {
                    GameObject.Find(@"DebugOverlay").AddMissingComponent<DOXManager>();
                }
                return instance_;
            }
        }
        public void Awake()
        {
            instance_ = this;
        }

        #region PRIVATE MEMBER VARS

        private static DOXManager instance_;
        private static Dictionary<DOXType, DOXBase> _textDictionary = new Dictionary<DOXType, DOXBase>();
        private static Dictionary<DOXType, DOXBase> _kcoDictionary = new Dictionary<DOXType, DOXBase>();
        private static RectTransform _rectTransform;

        #endregion
    }
}
