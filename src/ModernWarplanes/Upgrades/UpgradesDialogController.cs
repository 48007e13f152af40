/*
 * Connects an UpgradesDialogView to outside listeners. The view is created from its prefab on
 * first use and then reused. ShowDialog fills the view and subscribes to its button events and to
 * UpgradesController's onStateChanged. HideDialog removes exactly those subscriptions. Each button
 * event is passed on to the matching public Action. A separate coroutine waits until the main menu
 * is showing and then shows a reusable "upgrade finished" popup.
 */
using System;
using System.Collections;
using ModernWarplanes.Definitions;
using UnityEngine;

namespace ModernWarplanes.Upgrades
{
    public class UpgradesDialogController : MonoBehaviour
    {
        /// <summary>
        /// These are public fields, not events, so any caller can assign or replace them. The
        /// On...Pressed methods invoke them only when they are set.
        /// </summary>
        public Action onHidePressed;
        public Action onCompletePressed;
        public Action onBuyPressed;
        public Action onSpeedUpPressed;
        public Action onSpeedUpByAdsPressed;

        /// <summary>
        /// ShowDialog returns early while this is true and HideDialog returns early while it is
        /// false. This keeps subscriptions to one set per open and removes them once per close.
        /// </summary>
        public bool isDialogOpen { get; private set; }

        [SerializeField]
        private UpgradesDialogView _dialogPrefab; 

        [SerializeField]
        private UpgradeFinishedDialog _finishedPopupPrefab;

        private UpgradesDialogView _dialog;

        private UpgradeFinishedDialog _finishedPopup;

        /// <summary>
        /// Holds the data from the last ShowDialog or UpdateData call. ReinitializeDialog redraws
        /// the view from it on every state change.
        /// </summary>
        private UpgradesController.UpgradeFullData _upgradeData;

        /// <summary>
        /// Listeners are notified before HideDialog runs, so they still see isDialogOpen as true.
        /// </summary>
        public void OnHidePressed()
        {
            if (onHidePressed != null)
            {
                onHidePressed();
            }
            HideDialog();
        }

        /// <summary>
        /// Unlike hide, the complete, buy and speed-up actions leave the dialog open. It is redrawn
        /// only when the controller raises onStateChanged.
        /// </summary>
        public void OnCompletePressed()
        {
            if (onCompletePressed != null)
            {
                onCompletePressed();
            }
        }

        public void OnBuyPressed()
        {
            if (onBuyPressed != null)
            {
                onBuyPressed();
            }
        }

        public void OnSpeedupPressed()
        {
            if (onSpeedUpPressed != null)
            {
                onSpeedUpPressed();
            }
        }

        public void OnSpeedupByAdsPressed()
        {
            if (onSpeedUpByAdsPressed != null)
            {
                onSpeedUpByAdsPressed();
            }
        }

        /// <summary>
        /// The view is activated before Initialize so that its Awake has run first. Awake caches
        /// the ads button text that Initialize needs in the Upgrading state.
        /// </summary>
        public void ShowDialog(UpgradesController.UpgradeFullData upgradeData)
        {
            if (isDialogOpen)
            {
                return;
            }
            dialog.gameObject.SetActive(true);
            _upgradeData = upgradeData;
            dialog.Initialize(upgradeData);
            dialog.onHidePressed += OnHidePressed;
            dialog.onCompletePressed += OnCompletePressed;
            dialog.onUpgradePressed += OnBuyPressed;
            dialog.onForcePressed += OnSpeedupPressed;
            dialog.onForceByAdsPressed += OnSpeedupByAdsPressed;
            // Only the stored _upgradeData is redrawn here. New item data reaches the view only
            // through UpdateData followed by a state change or a ReinitializeDialog call.
            UpgradesController.instance.onStateChanged += ReinitializeDialog;
            isDialogOpen = true;
        }
        /// <summary>
        /// Stores the data without redrawing; the view changes on the next ReinitializeDialog.
        /// </summary>
        public void UpdateData(UpgradesController.UpgradeFullData data)
        {
            _upgradeData = data;
        }
        public void ReinitializeDialog()
        {
            dialog.Initialize(_upgradeData);
        }
        /// <summary>
        /// This uses _dialog directly because isDialogOpen can only be true after ShowDialog has
        /// created it through the dialog property.
        /// </summary>
        public void HideDialog()
        {
            if (!isDialogOpen)
            {
                return;
            }
            _dialog.gameObject.SetActive(false);
            _dialog.onHidePressed -= OnHidePressed;
            _dialog.onCompletePressed -= OnCompletePressed;
            _dialog.onUpgradePressed -= OnBuyPressed;
            _dialog.onForcePressed -= OnSpeedupPressed;
            _dialog.onForceByAdsPressed -= OnSpeedupByAdsPressed;
            UpgradesController.instance.onStateChanged -= this.ReinitializeDialog;

            isDialogOpen = false;
        }

        /// <summary>
        /// Must be run with StartCoroutine. The main-menu check happens before the first wait, so
        /// there is no delay when already in the main menu; otherwise it checks every 2 seconds.
        /// The popup is instantiated once and kept for later calls.
        /// </summary>
        public IEnumerator PrepareUpgradeFinishPopup(string name, int level)
        {
            while (!Utilities.IsMainMenu())
            {
                yield return new WaitForSeconds(2.0f); //wait popup untill player comes to mainmenu screen;
            }
            if (_finishedPopup == null)
            {
                _finishedPopup = Instantiate(_finishedPopupPrefab);
            }
            _finishedPopup.gameObject.SetActive(true);
            _finishedPopup.Show(name, level);
            _finishedPopup.onHidePressed += this.HideUpgradeFinishPopup;
        }
       
        /// <summary>
        /// Creates the view on first access and leaves it inactive until ShowDialog activates it.
        /// </summary>
        private UpgradesDialogView dialog { 
            get 
            {
                if (_dialog == null)
                {
                    _dialog = Instantiate(_dialogPrefab);
                    _dialog.gameObject.SetActive(false);
                }
                return _dialog;
            } 
        }

        /// <summary>
        /// The popup is only deactivated, not destroyed, so PrepareUpgradeFinishPopup can reuse it.
        /// </summary>
        private void HideUpgradeFinishPopup()
        {
            _finishedPopup.onHidePressed -= this.HideUpgradeFinishPopup;
            _finishedPopup.gameObject.SetActive(false);
        }
    }
        
}
