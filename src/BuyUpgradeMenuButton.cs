/*
 * Shows an upgrade caption and, while the shared upgrades controller reports an upgrade in
 * progress with time left, a countdown refreshed once per second. Initialize and OnEnable both
 * start the timer coroutine, and OnDisable stops it. _timerCoroutine holds the one running
 * instance so that restarts never stack.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using ModernWarplanes.Upgrades;


public class BuyUpgradeMenuButton : MonoBehaviour {

    [SerializeField] private Text _upgradeTime;
    [SerializeField] private Text _upgradeCaption;

    private Coroutine _timerCoroutine;

    public void Initialize(string caption, bool showTimer = true) {
        _upgradeTime.gameObject.SetActive(showTimer);

        if (showTimer) {
            InitializeTimer();
        }

        _upgradeCaption.text = caption;
    }

    private void OnEnable() {
        InitializeTimer();
    }

    private void OnDisable() {
        if (_timerCoroutine != null) {
            StopCoroutine(_timerCoroutine);
        }

        _timerCoroutine = null;
    }

    /// <summary>
    /// Stopping any earlier coroutine first keeps two loops from writing the same label.
    /// </summary>
    private void InitializeTimer() {
        if (_timerCoroutine != null) {
            StopCoroutine(_timerCoroutine);
        }

        _timerCoroutine = null;

        if (UpgradesController.instance.state == UpgradesController.State.Upgrading &&
            UpgradesController.instance.upgradingTime.TotalSeconds > 0) {

            _upgradeTime.gameObject.SetActive(true);

            _timerCoroutine = StartCoroutine(UpdateTimer());
        }
        else {
            _upgradeTime.gameObject.SetActive(false);
        }
    }

    private IEnumerator UpdateTimer() {
        while (UpgradesController.instance.state == UpgradesController.State.Upgrading &&
            UpgradesController.instance.upgradingTime.TotalSeconds > 0) {

            // The cast drops fractional seconds, so 90.7 seconds becomes a span of 90 seconds,
            // which is formatted as one minute thirty.
            System.TimeSpan timeStamp = new System.TimeSpan(0, 0, 0, (int) UpgradesController.instance.upgradingTime.TotalSeconds);
            _upgradeTime.text =  Utilities.TimeStampToTime(timeStamp);

            yield return new WaitForSeconds(1f);
        }

        // The label hides itself once the upgrade leaves the upgrading state or its time reaches
        // zero.
        _upgradeTime.gameObject.SetActive(false);
    }
}
