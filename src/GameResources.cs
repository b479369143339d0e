/*
 * Holds the player's food and loyalty counts and exposes gold, which is read from
 * AchievementsManager rather than from a field here. The Food and Loyalnost setters write their
 * value into the bound Text at once. The money label is refreshed from Money every frame in
 * Update.
 */
using UnityEngine.UI;
using UnityEngine;

public class GameResources : MonoBehaviour {

    public Text moneyTxt;
    public Text foodTxt;
    public Text loyalnostTxt;

    int food;
    int money;
    int loyalnost;

    public static GameResources inst;

    public int Food {
        get { return food; }
        set {
            food = value;
            foodTxt.text = string.Empty + food;
        }

    }

    public int Money {
        get { return AchievementsManager.CurrentGold; }
        set {
            money = value;
            // The setter turns an absolute value into a delta. With CurrentGold at 500, setting
            // 700 passes 200 to AddGold, and setting 300 passes 200 to RemoveGold.
            if (money > AchievementsManager.CurrentGold)
                AchievementsManager.AddGold(money - AchievementsManager.CurrentGold);

            if (money < AchievementsManager.CurrentGold)
                AchievementsManager.RemoveGold(AchievementsManager.CurrentGold - money);

            if (money >= 1000000)
                AchievementsManager.AddProgress("id1", 1);
        }

    }

    public int Loyalnost {
        get { return loyalnost; }
        set {
            loyalnost = value;
            loyalnostTxt.text = string.Empty + loyalnost;
        }

    }

    public void Init() {
        inst = this;
    }

    // Use this for initialization
    void Start() {
        inst = this;
        Money = AchievementsManager.CurrentGold;
    }

    // Update is called once per frame
    void Update() {
        moneyTxt.text = string.Empty + Money;
    }
}
