/*
 * Shows the name and level of a finished upgrade and reports dismissal through onHidePressed.
 * Dismissal comes either from the complete button or automatically _hideDelay seconds after the
 * object becomes active. Each enable restarts the delay, and disabling stops it.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace ModernWarplanes.Upgrades {
    public class UpgradeFinishedDialog : MonoBehaviour {
        [SerializeField] private UpgradesStateHeader _header;
        /// <summary>
        /// Seconds until automatic dismissal, ten unless set in the inspector.
        /// </summary>
        [SerializeField] private float _hideDelay = 10f;

        public System.Action onHidePressed;

        private Coroutine _hideCoroutine;

        public void Show(string name, int level) {
            _header.Initialize(name, level);
        }

        public void OnCompletePressed() {
            if (onHidePressed == null) {
                return;
            }

            onHidePressed();
        }

        /// <summary>
        /// This raises the same callback as the button, so a subscriber sees no difference between
        /// a timeout and a press.
        /// </summary>
        IEnumerator Hide() {
            yield return new WaitForSeconds(_hideDelay);

            if (onHidePressed == null) {
                yield break;
            }

            onHidePressed();
        }

        private void OnEnable() {
            if (_hideCoroutine != null) {
                StopCoroutine(_hideCoroutine);
            }

            _hideCoroutine = StartCoroutine(Hide());
        }

        private void OnDisable() {
            if (_hideCoroutine != null) {
                StopCoroutine(_hideCoroutine);
            }
        }
    }
}
