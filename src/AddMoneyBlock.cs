/*
 * Every ten seconds, once construction has finished, pays moneyPer10Sec for each character near
 * the block's footprint and spawns a floating marker at that character.
 */
using UnityEngine;

public class AddMoneyBlock : MonoBehaviour {
    public int moneyPer10Sec = 10;

    void Start() {
        InvokeRepeating("DoIt", 10, 10);
    }

    void DoIt() {
        if (!GetComponent<CellParams>().IsBuildingCompleted())
            return;

        CharController[] chArrs = FindObjectsOfType<CharController>();
        foreach (CharController ch in chArrs) {
            if (IsNearChar(ch.transform)) {
                // Payment is per character, so three nearby characters add three times the amount
                // in one tick.
                GameResources.inst.Money += moneyPer10Sec;

                Transform trText = Instantiate(ShowIconsManager.inst.addResText, ch.transform.position, new Quaternion());
                trText.GetComponent<ShowAddResources>().Init(ShowAddResources.ResType.money, moneyPer10Sec, ch.transform.position);
            }
        }


    }

    bool IsNearChar(Transform character) {
        Vector3 pos = character.position;
        // The accepted area is the footprint, size times cell size from the transform position,
        // padded by 10 units on every side.
        if (pos.x > transform.position.x - 10f)
            if (pos.x < transform.position.x + 10f + GetComponent<CellParams>().sizeX * GameField.sizeCell)
                if (pos.z > transform.position.z - 10f)
                    if (pos.z < transform.position.z + 10f + GetComponent<CellParams>().sizeY * GameField.sizeCell)
                        return true;
        return false;
    }
}
