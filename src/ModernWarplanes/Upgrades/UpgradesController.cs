/*
 * Runs one timed upgrade at a time for a player's plane, primary weapon or secondary weapon, from
 * the upgrade and compare dialogs through payment and countdown to the level change. The singleton
 * created in Awake wires the dialog events and reads cost and ad settings. It then waits for
 * server time before restoring the running upgrade from JSON saved in PlayerPrefsExtended. Buying
 * stores _currentUpgrade and sets state to Upgrading, which starts a once-per-second coroutine
 * that finishes the upgrade when no time is left; hard currency or rewarded ads skip or shorten
 * the wait. Finishing raises the item's level, saves the inventory, deletes the saved upgrade and
 * queues a finish popup, while _selectedUpgrade holds whichever item the dialog shows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using ModernWarplanes.Definitions;
using UnityEngine;

namespace ModernWarplanes.Upgrades
{
    public class UpgradesController : MonoBehaviour
    {
        /// <summary>
        /// Saved part of an upgrade; JsonUtility writes these public fields under the
        /// currentUpgrade key.
        /// </summary>
        public class Upgrade
        {
            /// <summary>
            /// Clears every field back to its empty value so one instance can be reused for another
            /// item.
            /// </summary>
            public virtual void Reset()
            {
                itemId = string.Empty;
                // Level the item had when the upgrade was bought, not the level it is going to.
                level = 0;
                // Server time in whole seconds when the upgrade was paid for.
                upgradeStartTime = 0;
                // Total duration in seconds; OnAdsCompleted lowers it, and the countdown reads it
                // on each tick.
                upgradingTime = 0;
            }

            public string itemId;
            public int level;
            public long upgradeStartTime;
            public long upgradingTime;
        }

        /// <summary>
        /// Adds lookup data that is rebuilt from definitions and inventory rather than saved.
        /// </summary>
        public class UpgradeFullData: Upgrade
        {
            public override void Reset()
            {
                base.Reset();

                info = null;
                infoNext = null;
                productItem = null;
                playerItem = null;
            }
            
            /// <summary>
            /// NonSerialized keeps these fields out of the JSON, so LoadCurrentState refills them
            /// after reading it.
            /// </summary>
            [NonSerialized]
            public Info info;
            [NonSerialized]
            public Info infoNext;
            
            [NonSerialized]
            public BB_Item productItem;
            [NonSerialized]
            public InventoryItem playerItem;
        }

        /// <summary>
        /// Waiting means no upgrade runs, Upgrading means the countdown runs, and Completed means
        /// the level was applied but ResetState has not yet cleared _currentUpgrade.
        /// </summary>
        public enum State
        {
            Waiting,
            Upgrading,
            Completed
        }

        public enum AllUpgrades
        {
            hp,
            speed,
            damage,
            reloadTime,
            ammo,
            overheat
        }
        
        /// <summary>
        /// Raised by TakeUpgradeReward after the new level is set and the inventory is saved.
        /// </summary>
        public Action onUpgradeFinished;
        /// <summary>
        /// Gets the id of the item whose level changed.
        /// </summary>
        public Action<string> onItemParamsChanged;
        /// <summary>
        /// Raised on every assignment to state, even when the value is unchanged.
        /// </summary>
        public Action onStateChanged;
        
        public static UpgradesController instance
        {
            get { return _instance; }
        }
        
        /// <summary>
        /// Time left on the running upgrade, recomputed by CalculateUpgradingTimer once a second.
        /// </summary>
        public TimeSpan upgradingTime { get; private set; }
        /// <summary>
        /// Full duration of the selected item's next level; it keeps its old value when that item
        /// has no next level.
        /// </summary>
        public TimeSpan selectedUpgradingTime { get; private set; }
        public int forceCost
        {
            get
            {
                // Price rounds up per started minute, so it follows the last timer tick. Example:
                // 25 minutes left at 0.1 per minute gives 2.5, which is charged as 3.
                return Mathf.CeilToInt((float) upgradingTime.TotalMinutes * _costOfUpgradeMinute);
            }
        }
        public float adsForceSeconds
        {
            get
            {
                return _adsForceSeconds;
            }
        }
        public string currentUpgradeId
        {
            get
            {
                // Needs a current upgrade; with none, _currentUpgrade is null and this access
                // throws.
                return _currentUpgrade.itemId;
            }
        }
        public State state
        {
            get { return _state; }
            // Every assignment restarts the countdown through ResetTimer, which runs it only for
            // Upgrading, and then notifies listeners.
            set
            {
                _state = value;
                
                ResetTimer();
                if (onStateChanged != null) 
                    onStateChanged();
            }
        }

        /// <summary>
        /// True when the player owns the item, a definition exists for its current level and that
        /// level is not the highest defined one.
        /// </summary>
        public bool HaveUpgrade(string id)
        {
            var item = BB_LodoutData.instance.inventory.GetPlayerItem(id);
            if (item == null)
                return false;
            
            var info = GetInfo(id, (int) item.level);
            if (info == null)
                return false;

            return !IsMaxLevel(item);
        }

        public void OnUpgradePressed(string id)
        {
            ShowUpgrade(id);
        }

        /// <summary>
        /// Finds the highest level among the definitions sharing the item's id in the list for its
        /// class and compares it with the owned level. A null item, an unknown product, a class
        /// other than the three handled ones or missing definitions all give false.
        /// </summary>
        public bool IsMaxLevel(InventoryItem inventoryItem)
        {
            if (inventoryItem == null)
                return false;
            
            var itemInfo = BB_LodoutData.instance?.GetItemById(inventoryItem._id)?.GetComponent<BB_Item>();
            if (itemInfo == null)
                return false;

            Info maxInfo = null;
            if(itemInfo._itemClass == ItemClass.PLANE)
            {
                var allPlanes = DefinitionsContainer.instance.data?.planesData?.FindAll(x => x.id == inventoryItem._id);
                if (allPlanes != null && allPlanes.Count > 0)
                    maxInfo = Utils.FindMax(allPlanes, x => x.level);
            }
            else if (itemInfo._itemClass == ItemClass.PRIMARYWEAPON)
            {
                var allCannons = DefinitionsContainer.instance.data?.cannonsData?.FindAll(x => x.id == inventoryItem._id);
                if (allCannons != null && allCannons.Count > 0)
                    maxInfo = Utils.FindMax(allCannons, x => x.level);
            }
            else if (itemInfo._itemClass == ItemClass.SECONDARYWEAPON) 
            {
                var allMissles = DefinitionsContainer.instance.data?.misslesData?.FindAll(x => x.id == inventoryItem._id);
                if (allMissles != null && allMissles.Count > 0)
                    maxInfo = Utils.FindMax(allMissles, x => x.level);
            }
            
            return maxInfo != null && maxInfo.level == (int) inventoryItem.level;
        }
        
        private void Awake()
        {
            // A second copy destroys itself before it wires any events, so each dialog event
            // reaches one controller.
            if (_instance == null)
            {
                _instance = this;
            }
            else
            {
                Destroy(gameObject);
                return;
            }
               
            DontDestroyOnLoad(gameObject);

            // Both dialog controllers must be on this same GameObject. Hide and Complete both
            // route to ResetState, which clears a finished upgrade.
            _dialogController = GetComponent<UpgradesDialogController>();
            _dialogController.onBuyPressed += BuyUpgrade;
            _dialogController.onSpeedUpPressed += Force;
            _dialogController.onSpeedUpByAdsPressed += ForceByAds;
            _dialogController.onHidePressed += ResetState;
            _dialogController.onCompletePressed += ResetState;
            
            _compareDialogController = GetComponent<UpgradesCompareDialogController>();
            _compareDialogController.OnForceCurrentPressed += Force;
            _compareDialogController.onBuyNewPressed += BuyAndForceUpgrade;
            
            LoadSettings();
            // Runs as a coroutine because restoring the saved upgrade has to wait for server time.
            StartCoroutine(LoadCurrentState());
        }

        private CurrencyBehaviour currencyBehaviour {
            get {
                // Looked up lazily because it may live in a scene loaded after this persistent
                // object. It throws rather than returning null, so Purchase never spends without
                // it.
                if (_currencyBehaviour == null) 
                    _currencyBehaviour = FindObjectOfType<CurrencyBehaviour>();
                
                if(_currencyBehaviour == null)
                    throw new NullReferenceException("[Upgrades] Currency behaviour is null");

                return _currencyBehaviour;
            }
        }

        private MainMenuUiTransfer transfer
        {
            get
            {
                // Can return null when no such object exists; Purchase uses it without a null
                // check.
                if (_transfer == null)
                    _transfer = FindObjectOfType<MainMenuUiTransfer>();

                return _transfer;
            }
        }

        private MainMenuUiMessageBox messageBox
        {
            get
            {
                // Can return null; ShowAdsCooldownMsg calls it with ?. so a missing box only skips
                // the message.
                if (_messageBox == null)
                    _messageBox = FindObjectOfType<MainMenuUiMessageBox>();

                return _messageBox;
            }
        }

        private IEnumerator LoadCurrentState()
        {
            // The saved start time, the completion test and the daily ad window depend on server
            // time, so loading waits until ServerTiming has been set up.
            while (ServerTiming.instance == null || !ServerTiming.instance.isinitilized)
            {
                yield return new WaitForSeconds(0.25f);
            }

            // Runs before the saved upgrade is restored so the daily ad count is current.
            CheckAdsCounter();

            var _currentUpgradeJson = PlayerPrefsExtended.GetString(_currentUpgradeKey);
            if (string.IsNullOrEmpty(_currentUpgradeJson))
            {
                // No saved JSON means nothing is upgrading; setting Waiting also stops any
                // countdown.
                _currentUpgrade = null;
                state = State.Waiting;
            }
            else
            {
                _currentUpgrade = JsonUtility.FromJson<UpgradeFullData>(_currentUpgradeJson);
                // The lookup fields are not in the JSON, so they are rebuilt for the saved level
                // and the next one.
                _currentUpgrade.info = GetInfo(_currentUpgrade.itemId, _currentUpgrade.level);
                _currentUpgrade.infoNext = GetInfo(_currentUpgrade.itemId, _currentUpgrade.level + 1);
                _currentUpgrade.productItem = BB_LodoutData.instance.GetItemById(_currentUpgrade.itemId)?.GetComponent<BB_Item>();
                _currentUpgrade.playerItem = BB_LodoutData.instance.inventory.GetPlayerItem(_currentUpgrade.itemId);
                // Elapsed seconds are compared with the duration. Example: started at 1000 with a
                // duration of 600 and now at 1700, 700 is more than 600, so the upgrade completes
                // while the game was closed.
                var completed = TimeSpan.FromTicks(ServerTiming.instance.currentTime.Ticks).TotalSeconds -
                                _currentUpgrade.upgradeStartTime > _currentUpgrade.upgradingTime;

                if (completed)
                    CompleteCurrentUpgrade();
                else
                    state = State.Upgrading;
            }
        }
        
        /// <summary>
        /// Each missing setting only logs a warning, and the field keeps its default of 6 ads, 0.1
        /// per minute or 1800 seconds.
        /// </summary>
        private void LoadSettings()
        {
            var adsCount = DefinitionsContainer.instance?.data?.settings?.Find(x =>
                x.id == "adsForceUpgrade");
            if (adsCount != null)
                _maxAdsInDay = (int) adsCount.value;
            else
                DevLog.LogWarning("Didn't found force settings");
            
            var upgradeCost = DefinitionsContainer.instance?.data?.settings?.Find(x =>
                x.id == "upgradeMinuteCost");
            if (upgradeCost != null)
                _costOfUpgradeMinute = upgradeCost.value;
            else
                DevLog.LogWarning("Didn't found cost upgrade setting");

            var forceTime = DefinitionsContainer.instance?.data?.settings?.Find(x =>
                x.id == "adsForceTime");
            if (forceTime != null)
                _adsForceSeconds = (long)forceTime.value;
            else
                DevLog.LogWarning("Didn't found ads force time setting");
        }

        /// <summary>
        /// The ad limit counts from the first ad watched, not from midnight. Once more than one day
        /// has passed since that ad, both stored values are deleted and the count starts again at
        /// zero.
        /// </summary>
        private void CheckAdsCounter()
        {
            if (PlayerPrefsExtended.HasKey(_firstAdsShowedTimeKey))
            {
                // The stored first-ad time is in ticks, unlike upgradeStartTime, which is in
                // seconds.
                var timePassed = TimeSpan.FromTicks(ServerTiming.instance.currentTime.Ticks -
                                                    PlayerPrefsExtended.GetLong(_firstAdsShowedTimeKey));
                if (timePassed.TotalDays > 1)
                {
                    PlayerPrefsExtended.DeleteKey(_firstAdsShowedTimeKey);
                    PlayerPrefsExtended.DeleteKey(_todayShowedAdsKey);
                    _seenAdsToday = 0;
                    DevLog.Log("Reset ads timer");
                    return;
                }
            }
            
            _seenAdsToday = PlayerPrefsExtended.GetInt(_todayShowedAdsKey);
            DevLog.Log("Forces by ads today : " + _seenAdsToday);
        }

        private void ShowUpgrade(string id)
        {
            // An item without a product, player item or definitions opens nothing, so the last
            // viewed item's info is never shown or bought in its place.
            if (!UpdateSelectedInfo(id))
                return;
            // Hides the compare dialog and clears an upgrade that finished earlier, so the checks
            // below see the current state.
            ResetState();
            
            // While a different item is already upgrading, the compare dialog is shown instead of
            // a second upgrade dialog, for an item with a next level. Only one upgrade can run at a time.
            if (_currentUpgrade != null && _selectedUpgrade != null && _currentUpgrade.itemId != _selectedUpgrade.itemId)
            {
                if (_selectedUpgrade.infoNext != null)
                    _compareDialogController.ShowDialog(_currentUpgrade, _selectedUpgrade);
                return;
            }

            // Same item as the running upgrade: the dialog shows the running upgrade with its
            // timer.
            if (_currentUpgrade != null)
            {
                _dialogController.ShowDialog(_currentUpgrade);
                return;
            }

            // No next level means a maxed item, so no dialog opens when nothing is upgrading.
            if (_selectedUpgrade.infoNext != null)
            {
                _dialogController.ShowDialog(_selectedUpgrade);
            }
        }

        private void BuyUpgrade()
        {
            if (_selectedUpgrade?.infoNext == null)
            {
                DevLog.LogWarning("Haven't selected next upgrade");
                return;
            }

            // Hard currency is used whenever the next level has a hard price, otherwise soft.
            // Example: hardCost 0 and softCost 500 charge 500 soft.
            var currency = _selectedUpgrade.infoNext.hardCost > 0 ? CurrencyType.HARD : CurrencyType.SOFT;
            var cost = currency == CurrencyType.SOFT ? _selectedUpgrade.infoNext.softCost : _selectedUpgrade.infoNext.hardCost;
            if (Purchase(currency, cost, _selectedUpgrade.infoNext.id, _selectedUpgrade.infoNext.level, "Buy upgrade"))
            {
                // The running upgrade is copied from the selection so that later selections of
                // other items do not change it.
                _currentUpgrade = new UpgradeFullData
                {
                    itemId = _selectedUpgrade.info.id,
                    level = _selectedUpgrade.info.level,
                    upgradeStartTime = (long) TimeSpan.FromTicks(ServerTiming.instance.currentTime.Ticks)
                        .TotalSeconds,
                    upgradingTime = _selectedUpgrade.infoNext.upgradeTime,
                    info = GetInfo(_selectedUpgrade.info.id, _selectedUpgrade.info.level),
                    infoNext = GetInfo(_selectedUpgrade.info.id, _selectedUpgrade.infoNext.level),
                    productItem = BB_LodoutData.instance.GetItemById(_selectedUpgrade.info.id)
                        ?.GetComponent<BB_Item>(),
                    playerItem = BB_LodoutData.instance.inventory.GetPlayerItem(_selectedUpgrade.info.id)
                };
                // Saved before the state changes, so a restart restores the upgrade even if the
                // app closes right after buying.
                PlayerPrefsExtended.SetString(_currentUpgradeKey, JsonUtility.ToJson(_currentUpgrade));
                state = State.Upgrading;
            }
            else
            {
                // Purchase has already sent the player to the bank, so both dialogs close.
                HideAllDialogs();
            }
        }

        /// <summary>
        /// Handler for the compare dialog: pays hard currency to take the selected item's next
        /// level at once while the running upgrade on another item goes on.
        /// </summary>
        private void BuyAndForceUpgrade()
        {
            if (_selectedUpgrade.infoNext == null)
            {
                DevLog.LogWarning("Haven't selected next upgrade");
                return;
            }

            var cost = _selectedUpgrade.infoNext.buyAndForceCost;

            if (Purchase(CurrencyType.HARD, cost, _selectedUpgrade.infoNext.id, _selectedUpgrade.infoNext.level,"Upgrade buy and force"))
            {
                TakeUpgradeReward(_selectedUpgrade);
                // Dialogs close first because PrepareFinishDialog starts the popup only when
                // neither dialog reports being open.
                HideAllDialogs();
                PrepareFinishDialog(_selectedUpgrade.productItem?.GetDisplayName(), _selectedUpgrade.level);
                // Cleared after the popup is prepared because the name and level passed to it are
                // read from the selection.
                _selectedUpgrade.Reset();
            }
            else
            {
                HideAllDialogs();
            }
        }

        private void Force()
        {
            if (_currentUpgrade?.infoNext == null)
            {
                DevLog.LogWarning("Haven't current upgrade next info");
                return;
            }
               
            
            // Price comes from forceCost, the time left at the latest tick.
            if (Purchase(CurrencyType.HARD, forceCost, _currentUpgrade.infoNext.id, _currentUpgrade.infoNext.level,"Upgrade force by hard"))
            {
                CompleteCurrentUpgrade();
            }
            else
            {
                HideAllDialogs();
            }
        }

        /// <summary>
        /// Spends only when the balance covers the cost and logs an analytics event named by
        /// itemType. Otherwise it opens the bank for that currency and returns false, leaving
        /// callers to close their dialogs.
        /// </summary>
        private bool Purchase(CurrencyType currency, int cost, string itemId, int itemLvl, string itemType = "")
        {
            if (currencyBehaviour.HaveMoneyForCost(currency, cost))
            {
                currencyBehaviour.SpendCurrency(currency, cost, itemId, itemType);

                if (AnalyticsBehaviour.Instance != null)
                {
                    var data = new Dictionary<string, object>();
                    data.Add("Item id:", itemId);
                    data.Add("Item level:", itemLvl);
                    AnalyticsBehaviour.Instance.AddEvent(itemType, data);
                }

                return true;
            }
            
            transfer.OnAcceptGoingToBank(currency);
            return false;
        }

        private void ForceByAds()
        {
            // The counter is checked again on each press because a day may have passed since
            // loading.
            CheckAdsCounter();
            
            // UnityAdsController calls OnAdsCompleted, which shortens the upgrade.
            if (_seenAdsToday < _maxAdsInDay)
                UnityAdsController.Instance.ShowAd(UnityAdsController.Placements.RewardedVideo, OnAdsCompleted);
            else
            {
                _dialogController.HideDialog();
                ShowAdsCooldownMsg();
            }
        }

        /// <summary>
        /// Lowers the stored duration and saves it. The countdown reads it on its next tick, so the
        /// remaining time drops and the upgrade may complete. Example: 6 ads of 1800 seconds cut up
        /// to 3 hours in one day window.
        /// </summary>
        private void OnAdsCompleted()
        {
            _currentUpgrade.upgradingTime -= _adsForceSeconds;
            PlayerPrefsExtended.SetString(_currentUpgradeKey, JsonUtility.ToJson(_currentUpgrade));
            
            if (AnalyticsBehaviour.Instance != null)
            {
                var data = new Dictionary<string, object>();
                data.Add("Ads by force upgrade. Item id:", _currentUpgrade.itemId);
                data.Add("Ads by force upgrade. Item level:", _currentUpgrade.level);
                AnalyticsBehaviour.Instance.AddEvent("Show Ads", data);
            }

            // Only the first ad of a window stores its time, so the window runs one day from that
            // ad.
            if (!PlayerPrefsExtended.HasKey(_firstAdsShowedTimeKey))
            {
                PlayerPrefsExtended.SetLong(_firstAdsShowedTimeKey, ServerTiming.instance.currentTime.Ticks);
            }
   
            _seenAdsToday++;
            PlayerPrefsExtended.SetInt(_todayShowedAdsKey, _seenAdsToday);
        }

        /// <summary>
        /// Time to wait is one day minus the time since the first ad. Example: a first ad 20h30m
        /// ago leaves 3h30m, shown with the hours format; under one hour only minutes are shown.
        /// </summary>
        private void ShowAdsCooldownMsg()
        {
            var timeToWait = TimeSpan.FromDays(1) - TimeSpan.FromTicks(ServerTiming.instance.currentTime.Ticks -
                                                                     PlayerPrefsExtended.GetLong(_firstAdsShowedTimeKey));
            var msg = ScriptLocalization.Get("ads_cooldown");
            if (timeToWait.Hours > 0)
            {
                msg += string.Format(ScriptLocalization.Get("hm_short"), timeToWait.Hours, timeToWait.Minutes);
            }
            else
            {
                msg += string.Format(ScriptLocalization.Get("minutes"), timeToWait.Minutes);
            }
            messageBox?.ShowMessageBox(ScriptLocalization.Get("WARNING"),
                msg,
                MainMenuUiMessageBoxType.Message);
        }

        private void ResetState()
        {
            _compareDialogController.HideDialog();
            
            // The upgrade dialog closes only when the running upgrade's item is now at its top
            // level; IsMaxLevel gives false when nothing runs.
            if (IsMaxLevel(_currentUpgrade?.playerItem))
                _dialogController.HideDialog();
            
            // A finished upgrade is forgotten here, and setting Waiting stops the countdown.
            if (state == State.Completed)
            {
                _currentUpgrade = null;
                state = State.Waiting;
            }
        }

        /// <summary>
        /// Fills the shared _selectedUpgrade in place and updates the dialog. It returns false when
        /// the product, the owned item or the definition of the current level is missing.
        /// </summary>
        private bool UpdateSelectedInfo(string id)
        {
            _selectedUpgrade.productItem = BB_LodoutData.instance.GetItemById(id)?.GetComponent<BB_Item>();
            if (_selectedUpgrade.productItem == null)
            {
                DevLog.LogWarning("Can't find relevant product item: " + id);
                return false;
            }

            // Later lookups use the product's own itemId instead of the id argument.
            _selectedUpgrade.playerItem = BB_LodoutData.instance.inventory.GetPlayerItem(_selectedUpgrade.productItem.itemId);
            if (_selectedUpgrade.playerItem == null)
            {
                DevLog.LogWarning("Can't find player item: " + _selectedUpgrade.productItem.itemId);
                return false;
            }

            _selectedUpgrade.info = GetInfo(_selectedUpgrade.productItem.itemId, (int) _selectedUpgrade.playerItem.level);
            // A null next level marks the item as maxed; callers check it before offering a
            // purchase.
            _selectedUpgrade.infoNext = GetInfo(_selectedUpgrade.productItem.itemId, (int) _selectedUpgrade.playerItem.level + 1);
            if (_selectedUpgrade.info == null)
            {
                DevLog.LogWarning("Can't find relevant info about: " + _selectedUpgrade.productItem.itemId + " level: " + _selectedUpgrade.playerItem.level);
                return false;
            }

            _selectedUpgrade.itemId = _selectedUpgrade.info.id;
            _selectedUpgrade.level = _selectedUpgrade.info.level;
            if (_selectedUpgrade.infoNext != null)
            {
                // Duration is in seconds. Example: 5400 gives 1h30m.
                selectedUpgradingTime = new TimeSpan(0, 0, _selectedUpgrade.infoNext.upgradeTime);
            }

            _dialogController.UpdateData(_selectedUpgrade);
            
            return true;
        }

        private Info GetInfo(string id, int level)
        {
            var itemInfo = BB_LodoutData.instance.GetItemById(id)?.GetComponent<BB_Item>();
            if (itemInfo == null)
            {
                DevLog.LogWarning("Can't find relevant product item: " + id);
                return null;
            }

            if (itemInfo._itemClass == ItemClass.PLANE)
            {
                return DefinitionsContainer.instance?.data?.planesData?.Find(x => x.id == id && x.level == level);
            }

            if (itemInfo._itemClass == ItemClass.PRIMARYWEAPON)
            {
                return DefinitionsContainer.instance?.data?.cannonsData?.Find(x => x.id == id && x.level == level);
            }

            if (itemInfo._itemClass == ItemClass.SECONDARYWEAPON)
            {
                return DefinitionsContainer.instance?.data?.misslesData?.Find(x => x.id == id && x.level == level);
            }

            return null;
        }

        private void ResetTimer()
        {
            // Stops the previous countdown so only one coroutine updates upgradingTime.
            if (_upgradeTimerCoroutine != null)
                StopCoroutine(_upgradeTimerCoroutine);

            if (state == State.Upgrading)
                _upgradeTimerCoroutine = StartCoroutine(CalculateUpgradingTimer());
        } 
        
        /// <summary>
        /// Remaining time is the duration minus the seconds since start, cut to whole seconds.
        /// Example: duration 3600, started at 1000, now at 1600 leaves 3000 seconds, or 50 minutes.
        /// </summary>
        private IEnumerator CalculateUpgradingTimer()
        {
            while (_currentUpgrade != null)
            {
                upgradingTime = new TimeSpan(0, 0, (int)(_currentUpgrade.upgradingTime -
                    (TimeSpan.FromTicks(ServerTiming.instance.currentTime.Ticks).TotalSeconds - 
                     _currentUpgrade.upgradeStartTime)));

                // CompleteCurrentUpgrade sets Completed, which stops this coroutine through
                // ResetTimer, and break also ends the loop.
                if (upgradingTime.TotalSeconds <= 0)
                {
                    CompleteCurrentUpgrade();
                    break;
                }

                yield return new WaitForSeconds(1);
            }
        }

        /// <summary>
        /// Order matters: the level is applied first, then the save is deleted so a restart cannot
        /// apply it again, then the Completed state notifies listeners.
        /// </summary>
        private void CompleteCurrentUpgrade()
        {
            TakeUpgradeReward(_currentUpgrade);
            
            PlayerPrefsExtended.DeleteKey(_currentUpgradeKey);
            state = State.Completed;

            if (_compareDialogController.isDialogOpen)
            {
                _compareDialogController.HideDialog();
            }
            else
            {
                // With no compare dialog open, the selection is reloaded for the upgraded item so
                // the dialog shows its new level and next price.
                UpdateSelectedInfo(_currentUpgrade.itemId);    
            }

            // _currentUpgrade.level still holds the level the upgrade started from.
            PrepareFinishDialog(_currentUpgrade.productItem?.GetDisplayName(), _currentUpgrade.level);
        }

        private void TakeUpgradeReward(UpgradeFullData upgradeData)
        {
            if (upgradeData == null)
            {
                DevLog.LogError("Can't complete upgrade because upgrade is null");
                return;
            }
               

            var item = BB_LodoutData.instance.inventory.GetPlayerItem(upgradeData.itemId); 
            if (item == null)
            {
                DevLog.LogError("Can't find player item: " + upgradeData.itemId);
                return;
            }

            // Applies only when the next level is exactly one above the owned level, so the same
            // reward can't raise an item twice. Example: owned level 3 and next 4 sets 4; owned 4
            // gives 0 and only logs an error.
            if (upgradeData.infoNext.level - item.level == 1)
            {
                item.SetLevel(upgradeData.infoNext.level);
                BB_LodoutData.instance.inventory.SaveAllPlayerItems();

                if (onUpgradeFinished != null)
                    onUpgradeFinished();
                
                if (onItemParamsChanged != null)
                    onItemParamsChanged(upgradeData.itemId);
            }
            else
            {
                DevLog.LogError("Can't save upgrade data because item level is: " + item.level + " and next upgrade level is: " + upgradeData.infoNext.level);
            }
        }

        private void PrepareFinishDialog(string name, int level)
        {
            // Only one finish popup coroutine exists; a newer completion replaces a pending one.
            if (_prepareFinishDialogCoroutine != null)
            {
                StopCoroutine(_prepareFinishDialogCoroutine);
                _prepareFinishDialogCoroutine = null;
            }

            if (!_dialogController.isDialogOpen && !_compareDialogController.isDialogOpen)
            {
                _prepareFinishDialogCoroutine = StartCoroutine(_dialogController.PrepareUpgradeFinishPopup(name, level));
            }
        }

        private void HideAllDialogs()
        {
            _dialogController.HideDialog();
            _compareDialogController.HideDialog();
        }

        private static UpgradesController _instance;
        private UpgradesDialogController _dialogController;
        private UpgradesCompareDialogController _compareDialogController;
        private CurrencyBehaviour _currencyBehaviour;
        private MainMenuUiTransfer _transfer;
        private MainMenuUiMessageBox _messageBox;
        private UpgradeFullData _currentUpgrade;
        /// <summary>
        /// Allocated once and reused for every selected item; it is never null.
        /// </summary>
        private UpgradeFullData _selectedUpgrade = new UpgradeFullData();
        /// <summary>
        /// Countdown coroutine started by ResetTimer, kept so it can be stopped before a new one
        /// starts.
        /// </summary>
        private Coroutine _upgradeTimerCoroutine;
        private Coroutine _prepareFinishDialogCoroutine;
        private State _state;
        private int _seenAdsToday;
        /// <summary>
        /// Defaults used when LoadSettings finds no matching setting.
        /// </summary>
        private float _costOfUpgradeMinute = 0.1f;
        private int _maxAdsInDay = 6;
        private long _adsForceSeconds = 1800;

        /// <summary>
        /// PlayerPrefsExtended keys: the running upgrade as JSON, the number of ads watched in the
        /// current window, and the first ad's server time in ticks.
        /// </summary>
        private const string _currentUpgradeKey = "currentUpgrade";
        private const string _todayShowedAdsKey = "todayShowedAds";
        private const string _firstAdsShowedTimeKey = "firstAdsShowedTime";
    }
}
