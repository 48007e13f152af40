/*
 * Fills the compare dialog's two rows, one for the upgrade in progress and one for the selected
 * upgrade, and prices its two hard-currency buttons. The public press handlers re-raise the view's
 * events and do nothing when none are subscribed. While enabled, a coroutine refreshes the timer
 * text from the shared upgrades controller once per second.
 */
using ModernWarplanes.Upgrades;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace ModernWarplanes.Upgrades {
    public class UpgradesCompareDialogView : MonoBehaviour {
        [System.Serializable]
        public class ItemDisplayComponents {
            public Image icon;
            public Text status;
            public Text level;
            public Text name;
        }

        public event System.Action onHidePressed;
        public event System.Action onUpgradePressed;
        public event System.Action onForcePressed;

        [SerializeField] private ItemDisplayComponents _upgradingItem;
        [SerializeField] private ItemDisplayComponents _selectedItem;

        [Space]
        [SerializeField] private Text _timer;
        [SerializeField] private ButtonWithCurrency _forceCurrentBtn;
        [SerializeField] private ButtonWithCurrency _buyAndForceNextBtn;

        private Coroutine _upgradingTimerCoroutine;

        public void Initialize(UpgradesController.UpgradeFullData upgradingData, UpgradesController.UpgradeFullData selectedData) {
            InitializeUpgradingItem(upgradingData);
            InitializeSelectedItem(selectedData);

            // The force price comes from the controller, while the buy-and-force price comes from
            // infoNext of the selected upgrade. That button also gets the localized "upgrade"
            // label.
            _forceCurrentBtn.Initialize(CurrencyType.HARD, UpgradesController.instance.forceCost);
            _buyAndForceNextBtn.Initialize(I2.Loc.ScriptLocalization.Get("upgrade"), CurrencyType.HARD, selectedData.infoNext.buyAndForceCost);
        }

        public void OnHidePressed() {
            if (onHidePressed == null) {
                return;
            }

            onHidePressed();
        }

        public void OnUpgradePressed() {
            if (onUpgradePressed == null) {
                return;
            }

            onUpgradePressed();
        }

        public void OnForcePressed() {
            if (onForcePressed == null) {
                return;
            }

            onForcePressed();
        }

        private void OnEnable() {
            // Stopping first keeps a repeated enable from running two timer loops.
            if (_upgradingTimerCoroutine != null) {
                StopCoroutine(_upgradingTimerCoroutine);
            }

            _upgradingTimerCoroutine = StartCoroutine(StartUpgradingTimer());
        }

        private void OnDisable() {
            if (_upgradingTimerCoroutine != null) {
                StopCoroutine(_upgradingTimerCoroutine);
            }

            _upgradingTimerCoroutine = null;
        }

        private void InitializeUpgradingItem(UpgradesController.UpgradeFullData upgradingData) {
            _upgradingItem.icon.sprite = upgradingData.productItem.GetIcon();
            // Only the localized status key differs between the two rows.
            _upgradingItem.status.text = I2.Loc.ScriptLocalization.Get("complete_the_current");
            _upgradingItem.level.text = upgradingData.level.ToString();
            _upgradingItem.name.text = upgradingData.productItem.GetDisplayName();
        }

        private void InitializeSelectedItem(UpgradesController.UpgradeFullData selectedData) {
            _selectedItem.icon.sprite = selectedData.productItem.GetIcon();
            _selectedItem.status.text = I2.Loc.ScriptLocalization.Get("upgrade_now");
            _selectedItem.level.text = selectedData.level.ToString();
            _selectedItem.name.text = selectedData.productItem.GetDisplayName();
        }

        /// <summary>
        /// The loop has no exit condition and ends only when OnDisable stops it. Unlike the menu
        /// button's timer, it passes upgradingTime through without truncating it or checking the
        /// upgrade state.
        /// </summary>
        IEnumerator StartUpgradingTimer() {
            while (true) {
                _timer.text = Utilities.TimeStampToTime(UpgradesController.instance.upgradingTime);

                yield return new WaitForSeconds(1f);
            }
        }
    }
}
