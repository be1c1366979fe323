/*
 * Saved player progress, kept as one object stored as JSON in player prefs under a fixed key, with
 * defaults for a new player. Instance returns the stored value and, on first access, hooks the app
 * pause and quit callbacks that write it back. Only fields marked JsonProperty are saved, so the
 * change events are never stored. Mutator methods update fields and raise events for gold, gems,
 * waves, XP and level-ups, and the inventory, turret and purchase dictionaries are read and
 * written by key.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using Assets._3rd_Party.JellyTools.External_Utils.PlayerPrefs;
using Assets.Scripts._1_Merge.Meta;
using JellyTools.Utils;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

[JsonObject(MemberSerialization.OptIn)]
public class MergeProgress
{
    private const string ProgressSaveName = "PlayerProgress3";
    /// <summary>
    /// Static initializer; the default progress is built once when the class is first used.
    /// </summary>
    private static readonly ClassPlayerPrefField<MergeProgress> SaveData = new ClassPlayerPrefField<MergeProgress>(ProgressSaveName, CreateDefaultProgress());

    [JsonProperty] public Dictionary<int, int> PurchaseAmount;
    [JsonProperty] public Dictionary<string, int> TurretData;
    [JsonProperty] public Dictionary<int, InventorySlotData> InventoryData;
    [JsonProperty] public BigInteger Gold;
    [JsonProperty] public int Gems;
    [JsonProperty] public bool DidTutorial;
    [JsonProperty] public int XP;
    [JsonProperty] public DateTime TurboDueTime;
    [JsonProperty] public int Level;
    [JsonProperty] public string StringGold;
    [JsonProperty] public int HighestUpgradeLevel;
    [JsonProperty] public int Wave;
    [JsonProperty] public DateTime LogOutTime;

    public delegate void GoldChangedDelegate(BigInteger previousAmount, BigInteger newAmount);

    public event GoldChangedDelegate GoldChanged;
    public event Action<int> GemsChanged;
    public event Action<int> WaveChanged;
    public event Action<int> XPGained;
    public event Action<int> PlayerLevelUp;


    /// <summary>
    /// Guards against hooking the pause and quit callbacks more than once.
    /// </summary>
    private static bool _isInit;

    public static MergeProgress Instance
    {
        get
        {
            if (_isInit == false)
            {
                JBMonoHelper.HelperGameObject.ApplicationPause += OnApplicationPause;
                JBMonoHelper.HelperGameObject.ApplicationQuit += OnApplicationQuit;
                _isInit = true;
            }
            
            return SaveData.Value;
        }
    }

    private static void OnApplicationQuit()
    {
        SaveData.SaveChanges();
    }

    private static void OnApplicationPause(bool didPause)
    {
        // Saves only when the app goes into the background, not when it resumes.
        if (didPause == false)
            return;

        SaveData.SaveChanges();
    }

    /// <summary>
    /// New players start at level 1 with 500 gold, 5 gems, and slot 0 holding an available level 1
    /// turret marked as in a chest.
    /// </summary>
    private static MergeProgress CreateDefaultProgress()
    {
        var result = new MergeProgress()
        {
            TurretData = new Dictionary<string, int>(), InventoryData = new Dictionary<int, InventorySlotData>(),
            Gold = 500, Level = 1, Gems = 5, StringGold = "500", HighestUpgradeLevel = 1,
            PurchaseAmount = new Dictionary<int, int>(), LogOutTime = DateTime.Now, DidTutorial = false,
        };

        // Runs once, for slot 0 only.
        for (int i = 0; i < 1; i++)
        {
            result.InventoryData.Add(i, new InventorySlotData(1, true, null, true));
        }

        return result;
    }


    public void IncreaseWave()
    {
        Wave++;
        AnimationUtils.SafeInvoke(WaveChanged, Wave);
    }

    public void ChangeGold(BigInteger delta)
    {
        // When Gold reads zero, it is reloaded from the StringGold copy before the change. With
        // Gold 0, StringGold "500" and delta -200, Gold becomes 300 and StringGold "300".
        if (Gold == 0)
        {
            Gold = BigInteger.Parse(StringGold);
        }

        var previousAmount = Gold;
        Gold += delta;

        // Gold never goes below zero: 100 with delta -250 gives 0, and listeners receive 100 and
        // 0.
        if (Gold < 0)
            Gold = 0;

        StringGold = Gold.ToString();

        GoldChanged?.Invoke(previousAmount, Gold);
    }

    public void ChangeTurboDueTime(DateTime newDue)
    {
        TurboDueTime = newDue;
    }

    public void ChangeGems(int delta)
    {
        Gems += delta;
        GemsChanged?.Invoke(Gems);
    }

    /// <summary>
    /// At most one level is gained per call, and the surplus XP carries over. With requirement 10,
    /// XP 8 and 15 added, XP becomes 13 after one level-up, even if 13 also meets the next
    /// requirement. PlayerLevelUp fires before XPGained, which reports the remaining XP.
    /// </summary>
    public void AddXP(int xp)
    {
        XP += xp;

        var levelRequirement = EconomyManager.instance.Metadata.GetLevelStarsRequirement(Level);


        if (XP >= levelRequirement)
        {
            XP -= levelRequirement;
            Level++;
            PlayerLevelUp?.Invoke(Level);
        }

        XPGained?.Invoke(XP);
    }

    public void SetInventorySlot(int slot, InventorySlotData data)
    {
        InventoryData[slot] = data;
    }

    public InventorySlotData GetInventorySlotData(int slot)
    {
        if (InventoryData.TryGetValue(slot, out InventorySlotData data))
            return data;

        // An unsaved slot gives InventorySlotData's default value.
        return default;
    }

    public void SetTurretLevel(MergeTurretBase turret)
    {
        // Keyed by the GameObject's name, so bases with the same name share one saved level.
        TurretData[turret.name] = turret.Level;
    }

    public int GetTurretLevel(MergeTurretBase turret)
    {
        if (TurretData.TryGetValue(turret.name, out int level))
            return level;

        // 0 means no saved turret, which AssignTurret treats as an empty base.
        return 0;
    }

    public int GetPurchaseAmount(int level)
    {
        PurchaseAmount.TryGetValue(level, out int amount);
        return amount;
    }

    /// <summary>
    /// A level never bought before counts from 0, so its first call stores 1.
    /// </summary>
    public void IncreasePurchaseAmount(int level)
    {
        PurchaseAmount.TryGetValue(level, out int amount);
        PurchaseAmount[level] = amount + 1;
    }
}
