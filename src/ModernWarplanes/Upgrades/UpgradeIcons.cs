/*
 * Maps upgrade types to sprites through a ScriptableObject asset. The asset is loaded from
 * Resources under the name "UpgradeIcons" on first access to instance.
 */
using ModernWarplanes.Upgrades;
using System.Collections.Generic;

using UnityEngine;

namespace ModernWarplanes.Upgrades {
    [CreateAssetMenu(fileName = "UpgradeIcons", menuName = "Settings/UpgradeIcons")]
    public class UpgradeIcons : ScriptableObject {
        public static UpgradeIcons instance {
            get {
                // While loading fails, every access retries the load and logs an error again.
                if (_instance == null) {
                    _instance = Resources.Load<UpgradeIcons>(_path);
                }

                if (_instance == null) {
                    Debug.LogError("Can't load UpgradeIcons resource");
                }

                return _instance;
            }
        }

        private const string _path = "UpgradeIcons";

        private static UpgradeIcons _instance;

        [System.Serializable]
        public class UpgradeIcon {
            public UpgradesController.AllUpgrades upgradeType;
            public Sprite icon;            
        }

        public List<UpgradeIcon> upgradeIcons;

        /// <summary>
        /// Find returns the first entry whose type matches. When no entry matches, the result is
        /// null and so is the returned sprite.
        /// </summary>
        public Sprite GetIconByType(UpgradesController.AllUpgrades upgrade) {
            var upgradeIcon = upgradeIcons.Find((x) => { return x.upgradeType == upgrade; } );

            return upgradeIcon?.icon;
        }
    }
}
