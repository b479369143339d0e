// Small working replacement for the achievements asset (AchievementsManager, AchievementsUI), which is not here:
// the gold, each achievement's progress, and a shop panel that lists them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class AchievementsManager {
    internal static readonly Dictionary<string, int> progress = new Dictionary<string, int>();

    public static int CurrentGold { get; private set; }

    public static void AddGold(int value) { CurrentGold += value; }
    public static void RemoveGold(int value) { CurrentGold -= value; }
    public static void AddProgress(string id, int value) { progress[id] = (progress.TryGetValue(id, out int p) ? p : 0) + value; }
}

public class AchievementsUI : MonoBehaviour {
    public static AchievementsUI Instance;
    public Text shopPanel;

    void Awake() {
        Instance = this;
    }

    // Shows the shop panel with the gold and the achievements' progress; pressed again, hides it.
    public void ShopButton_OnClick() {
        bool show = !shopPanel.gameObject.activeSelf;
        shopPanel.text = "gold " + AchievementsManager.CurrentGold + string.Concat(AchievementsManager.progress.Select(p => ", " + p.Key + " " + p.Value));
        shopPanel.gameObject.SetActive(show);
    }
}
