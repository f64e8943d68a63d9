/*
 * Fills a UI Text or TextMeshProUGUI on the same object with the localized string for textId and
 * keeps it current. When the screen prefab is exported, it throws unless exactly one of the two
 * components is present. At runtime the same bad setup is only logged, both locally and remotely.
 * The text is refreshed on Start, on each enable and on every LocaleChanged event, and the
 * listener is removed on destroy.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Core_Library.UI_Elements
{
    public class TextLocalizationController : MonoBehaviour, IScreenControllerExportItem
    {
        public string textId;

        /// <summary>
        /// Runs during export, so a component setup that cannot be localized stops the export
        /// instead of only being logged later at runtime.
        /// </summary>
        public void ItemWillBeExportedToScreenPrefab(IScreenControllerExportData exportData)
        {
            Text textComponent = (Text)gameObject.GetComponent(typeof(Text));
            TextMeshProUGUI textMeshProComponent = (TextMeshProUGUI)gameObject.GetComponent(typeof(TextMeshProUGUI));
            if (textComponent.NonNull() && textMeshProComponent.NonNull())
            {
                throw new Exception("can not localize object that has both Text and TextMeshProUGUI components: " + gameObject.name);
            }

            if (textComponent.IsNull() && textMeshProComponent.IsNull())
            {
                throw new Exception("can not localize object that has neither Text nor TextMeshProUGUI components: " + gameObject.name);
            }
        }

        public void Start()
        {
            Localize();
            // The listener is added only in Start and removed in OnDestroy, so there is one
            // listener for the component's whole lifetime, however often it is enabled or
            // disabled.
            EventManager.addListener<LocaleChanged>(Localize);
        }

        public void OnDestroy()
        {
            EventManager.removeListener<LocaleChanged>(Localize);
        }

        public void OnEnable()
        {
            // On the first activation OnEnable runs before Start, so the text is set twice then;
            // each later re-enable refreshes it again.
            Localize();
        }

        /// <summary>
        /// The defaulted event parameter lets this one method serve both as the LocaleChanged
        /// listener and as a direct call.
        /// </summary>
        private void Localize(LocaleChanged evt = null)
        {
            var textComponent = (Text)gameObject.GetComponent(typeof(Text));
            var textMeshComponent = (TextMeshProUGUI)gameObject.GetComponent(typeof(TextMeshProUGUI));


            // Until game data is loaded nothing is written or logged, and the text keeps its
            // current value until a later enable or locale change.
            if (GameDataManager.Instance.IsDataLoaded)
            {
                if(textComponent.NonNull() && textMeshComponent.NonNull())
                {
                    var tags = new Dictionary<string, string>();
                    tags["textId"] = textId;
                    tags["gameObjectName"] = gameObject.name;
                    RxLog.Error("can not localize object that has both Text and TextMeshProUGUI components", RxLog.ReportingMethod.LocalAndRemote, tags);
                } else if (textComponent.NonNull())
                {
                    textComponent.text = GameDataManager.getLocalizedString(textId);
                } else if (textMeshComponent.NonNull())
                {
                    textMeshComponent.text = GameDataManager.getLocalizedString(textId);
                } else
                {
                    var tags = new Dictionary<string, string>();
                    tags["textId"] = textId;
                    tags["gameObjectName"] = gameObject.name;
                    RxLog.Error("can not localize object that has neither Text nor TextMeshProUGUI components", RxLog.ReportingMethod.LocalAndRemote, tags);
                }
            }
        }
    }
}
