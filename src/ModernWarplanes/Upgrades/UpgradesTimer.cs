/*
 * Shows the upgrade-time label while enabled and redraws it on every onStateChanged. Waiting shows
 * the fixed selectedUpgradingTime. Upgrading starts a loop that redraws the remaining
 * upgradingTime every second. Completed hides the label. Subscribing in OnEnable and unsubscribing
 * in OnDisable means the handler only runs for an enabled timer.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using I2.Loc;

namespace ModernWarplanes.Upgrades
{
    public class UpgradesTimer : MonoBehaviour
    {
        [SerializeField]
        private Text _upgradeTime;

        private Coroutine _upgradingTimerCoroutine;

        /// <summary>
        /// Any running countdown is stopped first, so repeated state changes never leave two loops
        /// writing the label.
        /// </summary>
        public void InitializeTimer()
        {
            if(_upgradingTimerCoroutine != null)
            {
                StopCoroutine(_upgradingTimerCoroutine);
            }
            _upgradingTimerCoroutine = null;

            if (UpgradesController.instance.state == UpgradesController.State.Waiting)
            {
                // The label is hidden when the selected time is zero, but its text is still set.
                _upgradeTime.gameObject.SetActive(UpgradesController.instance.selectedUpgradingTime.TotalSeconds > 0);
                _upgradeTime.text = string.Format(ScriptLocalization.Get("upgrade_time"), "<color=\"#FF8E00FF\">" + Utilities.TimeStampToTime(UpgradesController.instance.selectedUpgradingTime) + "</color>");
            }
            else if (UpgradesController.instance.state == UpgradesController.State.Upgrading)
            {
                _upgradeTime.gameObject.SetActive(true);
                _upgradingTimerCoroutine = StartCoroutine(StartUpgradingTimer());
            }
            else if (UpgradesController.instance.state == UpgradesController.State.Completed)
            {
                _upgradeTime.gameObject.SetActive(false);
            }
        }

        private void OnEnable()
        {
            InitializeTimer();
            UpgradesController.instance.onStateChanged += InitializeTimer;
        }
        private void OnDisable()
        {
            if (_upgradingTimerCoroutine != null)
            {
                StopCoroutine(_upgradingTimerCoroutine);
            }
            _upgradingTimerCoroutine = null;
            UpgradesController.instance.onStateChanged -= InitializeTimer;
        }

        /// <summary>
        /// Runs until StopCoroutine or until the object is disabled. WaitForSeconds uses scaled
        /// time, so the countdown follows Time.timeScale.
        /// </summary>
        private IEnumerator StartUpgradingTimer()
        {
            while (true)
            {
                _upgradeTime.text = string.Format(ScriptLocalization.Get("upgrade_time"), "<color=\"#FF8E00FF\">" + Utilities.TimeStampToTime(UpgradesController.instance.upgradingTime) + "</color>");
                yield return new WaitForSeconds(1);
            }
        }
    }
}
