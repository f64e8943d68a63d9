/*
 * Panel that reveals summoned items one at a time, one second apart, using the artifact, equipment
 * or jewel view that matches each item's type. It records the item on display for convert-to-dust
 * to read and calls a confirm callback when the OK button is pressed.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Game.EquipmentManagement;

namespace Assets.Scripts.Game.Summon
{
    public class ArtifactSummonScreen_ResultsPanel : MonoBehaviour
    {
        public Button okButton;
        public ArtifactVis artifactVis;
        public EquipmentVis equipmentVis;
        public JewelVis jewelVis;

        public delegate void OnConfirm();
        private OnConfirm _confirmCallback;

        private InventoryItem _currentItem;

        /// <summary>
        /// The OK click only forwards to the callback when one has been set.
        /// </summary>
        private void Awake()
        {
            okButton.onClick.AddListener(() =>
            {
                if (_confirmCallback.NonNull())
                {
                    _confirmCallback();
                }
            });
        }

        /// <summary>
        /// Enabling or disabling the panel shows or hides all three views together; ShowItem then
        /// narrows the display to one.
        /// </summary>
        public void OnEnable()
        {
            artifactVis.NullSafeSetActive(true);
            equipmentVis.NullSafeSetActive(true);
            jewelVis.NullSafeSetActive(true);
        }

        public void OnDisable()
        {
            artifactVis.NullSafeSetActive(false);
            equipmentVis.NullSafeSetActive(false);
            jewelVis.NullSafeSetActive(false);
        }

        public void SetConfirmCallback(OnConfirm callback)
        {
            _confirmCallback = callback;
        }

        /// <summary>
        /// Activates the panel, hides the OK button and starts the timed reveal. The list passed in
        /// is emptied as items are shown.
        /// </summary>
        public void Show(List<InventoryItem> items)
        {
            this.gameObject.SetActive(true);
            okButton.NullSafeSetActive(false);

            InventoryItem item = items[0];
            if (items.Count > 0)
            {
                StartCoroutine(showArtifactsInSequence(items));
            }
            else
            {
                ShowItem(item);
                items.RemoveAt(0);
            }


        }

        /// <summary>
        /// Stops any reveal still running, since that coroutine is the only one this panel starts.
        /// </summary>
        public void StopShowingArtifactsInSequence()
        {
            StopAllCoroutines();
        }

        /// <summary>
        /// Shows the head of the list, removes it, waits a second, and repeats until the list is
        /// empty.
        /// </summary>
        IEnumerator showArtifactsInSequence(List<InventoryItem> items)
        {
            while(items.Count > 0)
            {
                ShowItem(items[0]);
                items.RemoveAt(0);
                yield return new WaitForSeconds(1.0f);
            }
        }

        /// <summary>
        /// Hides every view, then shows one: artifactVis for equipment with an artifact key,
        /// equipmentVis for other equipment, and jewelVis for jewels.
        /// </summary>
        private void ShowItem(InventoryItem item)
        {
            _currentItem = item;

            artifactVis.NullSafeSetActive(false);
            equipmentVis.NullSafeSetActive(false);
            jewelVis.NullSafeSetActive(false);
            
            if (item is Equipment)
            {
                Equipment e = item as Equipment;
                if (!e.artifactKey.IsNullOrEmpty())
                {
                    if (artifactVis != null)
                    {
                        artifactVis.NullSafeSetActive(true);
                        artifactVis.setEquipment(e);
                    }
                }
                else
                {
                    if (equipmentVis != null)
                    {
                        equipmentVis.NullSafeSetActive(true);
                        equipmentVis.setEquipment(e);
                    }
                }
            }
            else if (item is Jewel)
            {
                Jewel j = item as Jewel;
                if (jewelVis != null)
                {
                    jewelVis.NullSafeSetActive(true);
                    jewelVis.setJewel(j, j.jewelType);
                }
            }
        }

        public InventoryItem GetCurrentItem()
        {
            return _currentItem;
        }
    }
}
