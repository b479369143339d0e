/*
 * Every ten seconds, after a ten-second delay, adds vol food to the shared resources and spawns a
 * floating marker, once construction has finished.
 */
using UnityEngine;

public class AddFoodBlock : MonoBehaviour {
    public int vol = 100;

    void Start() {
        InvokeRepeating("DoIt", 10, 10);
    }

    void DoIt() {
        if (!GetComponent<CellParams>().IsBuildingCompleted())
            return;
        
        Transform trText = Instantiate(ShowIconsManager.inst.addResText, transform.position, new Quaternion());
        trText.GetComponent<ShowAddResources>().Init(ShowAddResources.ResType.food, vol, transform.position);

        GameResources.inst.Food += vol;

    }
}
