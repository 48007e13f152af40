/*
 * Draws one upgradeable item: icon, a header, one bonus slider per stat and the action buttons
 * that fit the current UpgradesController state. Initialize can be called again on the same view.
 * Sliders are returned to a pool and all buttons are reset on each call, so nothing builds up.
 * Button presses reach the public On...Pressed methods, which raise the view's events.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using I2.Loc;

using ModernWarplanes.Definitions;

namespace ModernWarplanes.Upgrades
{
    public class UpgradesDialogView : MonoBehaviour
    {
        /// <summary>
        /// Each event is raised by the public method with the matching name, and only when it has
        /// subscribers.
        /// </summary>
        public event Action onHidePressed;
        public event Action onCompletePressed;
        public event Action onUpgradePressed;
        public event Action onForcePressed;
        public event Action onForceByAdsPressed;

        [SerializeField]
        private UpgradesStateHeader _header;

        [SerializeField]
        private Image _itemImg;

        [Space]

        [SerializeField]
        private Transform _parameteresContainer;

        [SerializeField]
        private BonusSlider _parameterSliderPrefab;

        [Header("Buttons")]

        [SerializeField]
        private ButtonWithCurrency _upgradeBtn;

        [SerializeField]
        private ButtonWithCurrency _forceBtn;

        [SerializeField]
        private Button _forceByAdsBtn;

        [SerializeField]
        private Button _completeBtn;
        [SerializeField]
        private Button _closeBtn;

        /// <summary>
        /// Cached in Awake rather than serialized; InitializeButtons writes the ads speed-up label
        /// into it.
        /// </summary>
        private Text _forceByAdsBtnText;

        /// <summary>
        /// Sliders now on screen; _parameterSlidersPool holds hidden sliders that are ready for
        /// reuse.
        /// </summary>
        [SerializeField]
        private List<BonusSlider> _parameterSliders = new List<BonusSlider>();

        private List<BonusSlider> _parameterSlidersPool = new List<BonusSlider>();
        
        /// <summary>
        /// Order of steps: icon, header, stat sliders, buttons. The level is cast to int for the
        /// header.
        /// </summary>
        public void Initialize(UpgradesController.UpgradeFullData data)
        {
            _itemImg.sprite = data.productItem.GetIcon();
            InitializeHeader(data.productItem.GetDisplayName(), (int)data.playerItem.level);
            InitializeParameteres(data);
            InitializeButtons(data);
        }

        public void OnHidePressed()
        {
            if (onHidePressed != null)
            {
                onHidePressed();
            }
        }

        public void OnCompletePressed()
        {
            if (onCompletePressed != null)
            {
                onCompletePressed();
            }
        }

        public void OnUpgradePressed()
        {
            if (onUpgradePressed != null)
            {
                onUpgradePressed();
            }
        }

        public void OnForcePressed()
        {
            if (onForcePressed != null)
            {
                onForcePressed();
            }
        }

        public void OnForceByAdsPressed()
        {
            if(onForceByAdsPressed != null)
            {
                onForceByAdsPressed();
            }
        }

        void Awake()
        {
            // Expects a Text component on the ads button's second child (index 1).
            _forceByAdsBtnText = _forceByAdsBtn.transform.GetChild(1)?.GetComponent<Text>();
        }

        private void InitializeHeader(string name, int level)
        {
            _header.Initialize(name, level);
        }
        /// <summary>
        /// Slider ranges come from limits[0] (lower bounds) and limits[1] (upper bounds). When
        /// there is no next level, infoNext casts to null and every next value passes as null
        /// through ?.. Item classes other than the three handled here get no sliders.
        /// </summary>
        private void InitializeParameteres(UpgradesController.UpgradeFullData data)
        {
            
            ResetSliders();
            Limits min = DefinitionsContainer.instance.data.limits[0];
            Limits max = DefinitionsContainer.instance.data.limits[1];

            if (data.productItem._itemClass == ItemClass.PLANE)
            {
                PlaneInfo curInfo = data.info as PlaneInfo;
                PlaneInfo nextInfo = data.infoNext as PlaneInfo;
                AddParameter(UpgradesController.AllUpgrades.hp, curInfo.hp, nextInfo?.hp, min.hp, max.hp, 0);
                AddParameter(UpgradesController.AllUpgrades.speed, curInfo.metricsSpeedMax, nextInfo?.metricsSpeedMax, min.speed, max.speed, 0);
            }
            else if (data.productItem._itemClass == ItemClass.PRIMARYWEAPON)
            {
                CannonInfo curInfo = data.info as CannonInfo;
                CannonInfo nextInfo = data.infoNext as CannonInfo;
                AddParameter(UpgradesController.AllUpgrades.damage, curInfo.showingDmg, nextInfo?.showingDmg, min.cannonDmg, max.cannonDmg, 2);

                // Overheat and its limits are all multiplied by the same factor, so value and
                // range stay matched; 0.35 shows as 35 before rounding. A null next value stays
                // null because the lifted multiply keeps it null.
                int mul = 100;
                AddParameter(UpgradesController.AllUpgrades.overheat, curInfo.overheat * mul, nextInfo?.overheat * mul, min.cannonOverheat * mul, max.cannonOverheat * mul, 2, true);
            }
            else if (data.productItem._itemClass == ItemClass.SECONDARYWEAPON)
            {
                MissleInfo curInfo = data.info as MissleInfo;
                MissleInfo nextInfo = data.infoNext as MissleInfo;
                AddParameter(UpgradesController.AllUpgrades.damage, curInfo.showingDmg, nextInfo?.showingDmg, min.missileDmg, max.missileDmg, 2);
                AddParameter(UpgradesController.AllUpgrades.reloadTime, curInfo.reloadTime, nextInfo?.reloadTime, min.missileReloadTime, max.missileReloadTime, 2, true);
                AddParameter(UpgradesController.AllUpgrades.ammo, curInfo.ammo, nextInfo?.ammo, min.missileAmmo, max.missileAmmo, 0);
            }
        }
        /// <summary>
        /// In the Completed state the slider shows the next value as reached, with no bonus. In
        /// other states it shows the current value plus the gain as bonus. A next value that is
        /// null or 0 counts as no next level. Example with round 0: current 120, next 150, Waiting
        /// gives Value 120 and bonus 30; Completed gives Value 150 and bonus 0; next null gives
        /// Value 120 and bonus 0 in either case.
        /// </summary>
        private void AddParameter(UpgradesController.AllUpgrades upgrade, float current, float? next, float min, float max, int round, bool isInverse = false)
        {
            BonusSlider slider = GetSlider();
            slider.isInverse = isInverse;
            // The enum's name is appended to the key, so AllUpgrades.hp looks up "upgrade_hp".
            slider.name.text = ScriptLocalization.Get("upgrade_" + upgrade);
            slider._slider.minValue = min;
            slider._slider.maxValue = max;
            if (UpgradesController.instance.state == UpgradesController.State.Completed)
            {
                if (next.HasValue && next.Value != 0)
                {
                    slider.Value = (float)Math.Round(next.Value, round);
                }
                else {
                    slider.Value = (float)Math.Round(current, round);
                }              
                slider.bonusValue = 0;
            }
            else
            {
                slider.Value = (float)Math.Round(current, round);
                if (next.HasValue && next.Value != 0)
                {
                    slider.bonusValue = (float)Math.Round(next.Value - current, round);
                }
                else {
                    slider.bonusValue = 0;
                }
              
            }
            slider.SetIcon(UpgradeIcons.instance.GetIconByType(upgrade));
        }
        /// <summary>
        /// Takes the last pooled slider (last in, first out) or instantiates a new one under the
        /// container. Either way it becomes active and is tracked as shown.
        /// </summary>
        private BonusSlider GetSlider()
        {
            BonusSlider slider = null;
            if (_parameterSlidersPool.Count == 0)
            {
                slider = Instantiate(_parameterSliderPrefab, _parameteresContainer);
            }
            else
            {
                slider = _parameterSlidersPool[_parameterSlidersPool.Count - 1];
                _parameterSlidersPool.RemoveAt(_parameterSlidersPool.Count - 1);
            }
            slider.gameObject.SetActive(true);
            _parameterSliders.Add(slider);

            return slider;
        }
        /// <summary>
        /// Moves every shown slider into the pool and hides it. Removing from the end avoids
        /// shifting list elements.
        /// </summary>
        private void ResetSliders()
        {
            while (_parameterSliders.Count > 0)
            {
                _parameterSlidersPool.Add(_parameterSliders[_parameterSliders.Count - 1]);
                _parameterSliders[_parameterSliders.Count - 1].gameObject.SetActive(false);
                _parameterSliders.RemoveAt(_parameterSliders.Count - 1);
            }
        }

        /// <summary>
        /// All four action buttons start hidden. At max level only the close button is shown and no
        /// state button appears. Otherwise the close button stays hidden and one branch per state
        /// enables its own buttons.
        /// </summary>
        private void InitializeButtons(UpgradesController.UpgradeFullData data)
        {
            _upgradeBtn.gameObject.SetActive(false);
            _forceBtn.gameObject.SetActive(false);
            _forceByAdsBtn.gameObject.SetActive(false);
            _completeBtn.gameObject.SetActive(false);            
            bool isMaxLevel = UpgradesController.instance.IsMaxLevel(data.playerItem);
            _closeBtn.gameObject.SetActive(isMaxLevel);
            if (isMaxLevel)
            {
                return;
            }            
            switch (UpgradesController.instance.state)
            {
                case UpgradesController.State.Waiting:
                    _upgradeBtn.gameObject.SetActive(true);
                    // Hard currency is used whenever hardCost is positive. Example: hardCost 20
                    // and softCost 500 gives HARD 20; hardCost 0 gives SOFT 500.
                    CurrencyType currency = data.infoNext.hardCost > 0 ? CurrencyType.HARD : CurrencyType.SOFT;

                    int cost = currency == CurrencyType.HARD ? data.infoNext.hardCost : data.infoNext.softCost;
                    _upgradeBtn.Initialize(ScriptLocalization.Get("upgrade"), currency, cost);
                    break;
                case UpgradesController.State.Upgrading:
                    _forceBtn.gameObject.SetActive(true);
                    _forceByAdsBtn.gameObject.SetActive(true);
                    _forceBtn.Initialize(ScriptLocalization.Get("upgrade_speedup"), CurrencyType.HARD, UpgradesController.instance.forceCost);
                    // The seconds are converted to minutes as a float, so 300 prints "5" and 90
                    // prints "1.5" inside the rich-text size tag.
                    var minutesForceByAds = UpgradesController.instance.adsForceSeconds / 60.0f;
                    _forceByAdsBtnText.text = ScriptLocalization.Get("upgrade_speedup") + " <size=\"20\">(" + minutesForceByAds + "m</size>)";
                    break;
                case UpgradesController.State.Completed:
                    _completeBtn.gameObject.SetActive(true);
                    break;
            }
        }
    }
}
