/*
 * Wires its Button's click to open the shop through AchievementsUI.Instance, and does nothing when
 * that instance is absent.
 */
using UnityEngine;

public class PokupkiBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(DoIt);
    }

    void DoIt()
    {
        if (AchievementsUI.Instance)
        {
            AchievementsUI.Instance.ShopButton_OnClick();
        }
    }
}
