/*
 * Opens and closes a single reusable compare dialog, which is created from the prefab on first use
 * and afterwards only toggled active. While the dialog is open, the controller subscribes to the
 * view's hide, upgrade and force events and relays the last two to its own callbacks. HideDialog
 * removes exactly those subscriptions. isDialogOpen makes show and hide alternate.
 */
using ModernWarplanes.Upgrades;



using UnityEngine;
using UnityEngine.UI;

namespace ModernWarplanes.Upgrades {
    public class UpgradesCompareDialogController : MonoBehaviour {

        public System.Action onBuyNewPressed;
        public System.Action OnForceCurrentPressed;

        [SerializeField] private UpgradesCompareDialogView _dialogPrefab;

        private UpgradesCompareDialogView _dialog;

        public bool isDialogOpen { get; private set; }

        public void OnBuyPressed() {
            if (onBuyNewPressed == null) {
                return;
            }

            onBuyNewPressed();
        }

        public void OnSpeedupPressed() {
            if (OnForceCurrentPressed == null) {
                return;
            }

            OnForceCurrentPressed();
        }

        public void ShowDialog(UpgradesController.UpgradeFullData upgradingData, UpgradesController.UpgradeFullData selectedData) {
            // Without this guard, a second show while open would add each handler again and fire
            // every callback twice per press.
            if (isDialogOpen) {
                return;
            }

            if (_dialog == null) {
                // The instance is kept after hiding, so later shows reuse it instead of
                // instantiating again.
                _dialog = Instantiate(_dialogPrefab);
            }

            // Activation runs the view's OnEnable, which starts its timer before the rows are
            // filled.
            _dialog.gameObject.SetActive(true);

            _dialog.Initialize(upgradingData, selectedData);
            _dialog.onHidePressed += HideDialog;
            _dialog.onUpgradePressed += OnBuyPressed;
            _dialog.onForcePressed += OnSpeedupPressed;

            isDialogOpen = true;
        }

        public void HideDialog() {
            if (!isDialogOpen) {
                return;
            }

            _dialog.gameObject.SetActive(false);

            _dialog.onHidePressed -= HideDialog;
            _dialog.onUpgradePressed -= OnBuyPressed;
            _dialog.onForcePressed -= OnSpeedupPressed;

            isDialogOpen = false;
        }
    }
}
