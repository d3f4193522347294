/*
 * Tracks stat points the player has spent, keyed by stat name, and shows them in UI rows. Each
 * row's first child button adds a point and its second removes one. Every change refreshes the UI
 * and raises OnStatsChanged. Available points come from the player's level minus the points
 * already spent.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StatManager : MonoBehaviour
{
    public UnityAction OnStatsChanged;
    public List<StatInfo> stats;
    private Dictionary<string, int> m_PlayerStats;
    private playerNetwork playerNet;
    public TMP_Text availablepointsTXT;
    public Dictionary<string, int> PlayerStats
    {
        get
        {
            return m_PlayerStats;
        }
        // Replacing the whole dictionary refreshes the UI right away.
        private set
        {
            m_PlayerStats = value;
            RefreshUI();
        }
    }

    void Start()
    {
        RefreshUI();
    }
    void Awake()
    {
        // The owning playerNetwork must sit on the root object, or Awake fails here.
        playerNet = transform.root.GetComponent<playerNetwork>();
        playerNet.statManager = this;
        // Reset invokes OnStatsChanged only if a listener is there; playerNetwork.Start and
        // PlayerAttack.Start add theirs later.
        Reset();
    }
    public void loadFromCloudSave(Dictionary<string, int> statData)
    {
        // The loaded dictionary needs a key for every stat name, because RefreshUI and
        // GetEffectiveValue look stats up by name.
        PlayerStats = statData;
        RefreshUI();
        OnStatsChanged?.Invoke();
    }
    public int availablePoints
    {
        get
        {
            // Each level grants three points. For example, at level 4 with 5 and 2 points spent,
            // 12 − 7 leaves 5.
            int points = playerNet.lvl * 3;
            foreach (KeyValuePair<string, int> kvp in PlayerStats)
            {
                points -= kvp.Value;
            }
            return points;
        }
    }
    public void RefreshUI()
    {
        foreach (StatInfo stat in stats)
        {
            // The shown value is base plus increment per point, so base 10, increment 2 and 3
            // points display 16.
            int incrementalTotalValue = stat.incrementalValue * PlayerStats[stat.name];
            stat.statText.text = (stat.baseValue + incrementalTotalValue).ToString();
            // Plus is enabled only while points remain, and minus only when this stat has a point
            // to return.
            stat.statText.transform.GetChild(0).GetComponent<Button>().interactable = availablePoints > 0;
            stat.statText.transform.GetChild(1).GetComponent<Button>().interactable = PlayerStats[stat.name] > 0;
        }
        availablepointsTXT.text = availablePoints.ToString();
    }
    public int GetEffectiveValue(string statName)
    {
        foreach (StatInfo stat in stats)
        {
            if (stat.name == statName)
            {
                int incrementalTotalValue = stat.incrementalValue * PlayerStats[stat.name];
                return stat.baseValue + incrementalTotalValue;
            }
        }
        // An unknown name gives 0, and the first matching entry wins.
        return 0;
    }
    public void Reset()
    {
        Dictionary<string, int> stats_ = new Dictionary<string, int>();
        foreach (StatInfo stat in stats)
        {
            // Each stat name must be unique, because Add throws on a duplicate key.
            stats_.Add(stat.name, 0);
            // Clearing listeners first keeps repeated Reset calls from stacking extra click
            // handlers.
            stat.statText.transform.GetChild(0).GetComponent<Button>().onClick.RemoveAllListeners();
            stat.statText.transform.GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();

            stat.statText.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() =>
            {
                PlayerStats[stat.name]++;
                OnStatsChanged.Invoke();
                RefreshUI();
            });
            stat.statText.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
            {
                PlayerStats[stat.name]--;
                OnStatsChanged.Invoke();
                RefreshUI();
            });
        }
        PlayerStats = stats_;
        RefreshUI();
        OnStatsChanged?.Invoke();
    }
}
[System.Serializable]
public class StatInfo
{
    public string name;
    public int baseValue;
    public int incrementalValue;
    public TMP_Text statText;
}
