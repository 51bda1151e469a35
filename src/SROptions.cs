/*
 * Holds debug-panel inputs and actions, reached through the single static Current instance. Each
 * category pairs input properties with parameterless methods that apply them: upgrade and resource
 * actions call PlayerDataManager, next-zone and time-scale actions call GameManager, and health
 * and current-zone values are only broadcast through the static events for other code to handle.
 * The nested attribute classes attach range, step, order and label metadata; PropertyChanged lets
 * code announce a changed value by name.
 */
using System.ComponentModel;
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using System;


public class SROptions {
    // Upgrade category
    private const string UPGRADE_CATEGORY = "BONUS_UPGRADE";

    /// <summary>
    /// Both events start with an empty handler, so raising them never hits null when nobody has
    /// subscribed.
    /// </summary>
    public static event Action<int> OnHealthChange = (int a) => { };
    public static event Action<int> OnCurrentZoneChange = (int a) => { };

    [Category(UPGRADE_CATEGORY)]
    [Sort(1)]
    public SpecialZoneType BonusType { get; set; }

    /// <summary>
    /// The nested NumberRangeAttribute only records 0 to 5; the auto-property setter itself does
    /// not clamp.
    /// </summary>
    [Category(UPGRADE_CATEGORY)]
    [Sort(2)]
    [NumberRange(0, 5)]
    [Increment(1)]
    public int BonusLevel { get; set; }

    [Category(UPGRADE_CATEGORY)]
    [Sort(10)]
    public void SetBonusUpgradeLevel() {
        // Applies whatever BonusType and BonusLevel hold at call time, so set both first.
        PlayerDataManager.Instance.SetBonusUpgradeLevel(BonusType, BonusLevel);
    }

    [Category(UPGRADE_CATEGORY)]
    [Sort(11)]
    public void ResetAllUpgrades() {
        foreach (var item in DB.GameData.BonusData)
        {
            // Only entries flagged IsUpgradable are set back to level 0; the rest are left alone.
            if (DB.GameData.BonusData[item.Key].IsUpgradable)
            {
                PlayerDataManager.Instance.SetBonusUpgradeLevel(item.Key, 0);
            }
        }
    }

    // Cheat category
    private const string CHEAT_CATEGORY = "CHEAT";

    /// <summary>
    /// Starts at 0, below its 1–50 range, until set.
    /// </summary>
    [Category(CHEAT_CATEGORY)]
    [Sort(1)]
    [NumberRange(1, 50)]
    [Increment(1)]
    public int Health { get; set; }

    [Category(CHEAT_CATEGORY)]
    [Sort(2)]
    public void SetHealth() {
        // Only raises the event; health changes only where a listener handles OnHealthChange.
        OnHealthChange(Health);
    }

    [Category(CHEAT_CATEGORY)]
    [Sort(3)]
    [NumberRange(1, 10)]
    [Increment(1)]
    public int ZoneIndex { get; set; }

    [Category(CHEAT_CATEGORY)]
    [Sort(4)]
    public void SetCurrentZoneIndex() {
        OnCurrentZoneChange(ZoneIndex);
    }

    [Category(CHEAT_CATEGORY)]
    [Sort(4)]
    [NumberRange(1, 63)]
    [Increment(1)]
    public int NextZoneIndex { get; set; }

    [Category(CHEAT_CATEGORY)]
    [Sort(4)]
    public void SetNextZoneIndex() {
        GameManager gm = GameManager.Instance;

        // Skips the call when no GameManager instance exists.
        if (gm != null) {
            gm.SetNextZoneIndex(NextZoneIndex);
        }
    }

    private const string RESOURCE_CATEGORY = "RESOURCE";

    [Category(RESOURCE_CATEGORY)]
    [Sort(1)]
    public ResourceType resourceType { get; set; }

    [Category(RESOURCE_CATEGORY)]
    [Sort(2)]
    public int resourceAddValue { get; set; }

    [Category(RESOURCE_CATEGORY)]
    [Sort(10)]
    public void IncreaseResource() {
        PlayerDataManager.Instance.IncreaseResource(resourceType, resourceAddValue);
    }

    [Category(RESOURCE_CATEGORY)]
    [Sort(11)]
    public void ReduceResource() {
        PlayerDataManager.Instance.ReduceResource(resourceType, resourceAddValue);
    }

        [Category(RESOURCE_CATEGORY)]
    [Sort(12)]
    public void ResetResource() {
        // Passes the whole current count as the amount, e.g. 120 held gives ReduceResource(type,
        // 120).
        PlayerDataManager.Instance.ReduceResource(resourceType, PlayerDataManager.Instance.GetResourceCount(resourceType));
    }

    private const string TUNE_CATEGORY = "TUNE";

    [Category(TUNE_CATEGORY)]
    [NumberRange(0,1)]
    [Sort(1)]
    public float TimeScale { get; set; }

    [Category(TUNE_CATEGORY)]
    [Sort(2)]
    public void ChangeTimeScale() {
        GameManager.Instance.SetGameTimeScale(TimeScale);
    }

    private const string _CATEGORY = "CATEGORY_NAME";

    // Singleton below

#region Singleton

    public static SROptions Current { get { return _current; } }

    /// <summary>
    /// Created by the static initializer, so Current is never null.
    /// </summary>
    private static readonly SROptions _current = new SROptions();

#endregion

    public event SROptionsPropertyChanged PropertyChanged;

    public void OnPropertyChanged(string propertyName) {
        // With no subscribers the null check turns this into a no-op.
        if(PropertyChanged != null) {
            PropertyChanged(this, propertyName);
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NumberRangeAttribute : Attribute
    {
        public readonly double Max;
        public readonly double Min;

        /// <summary>
        /// Takes min first, then max, e.g. NumberRange(1, 50) stores Min 1 and Max 50.
        /// </summary>
        public NumberRangeAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IncrementAttribute : Attribute
    {
        public readonly double Increment;

        public IncrementAttribute(double increment)
        {
            Increment = increment;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class SortAttribute : Attribute
    {
        public readonly int SortPriority;

        public SortAttribute(int priority)
        {
            SortPriority = priority;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class DisplayNameAttribute : Attribute
    {
        public readonly string Name;

        public DisplayNameAttribute(string name) {
            Name = name;
        }
    }
}
