/*
 * Every 10 seconds a finished building takes foodPer10Sec from the shared food stock and shows the
 * loss as a floating negative number.
 */
using UnityEngine;

public class RemoveFoodBlock : MonoBehaviour {

    public int foodPer10Sec = 10;

    // Use this for initialization
    void Start() {
        InvokeRepeating("DoIt", 10, 10);
    }

    void DoIt() {
        if (GetComponent<CellParams>().IsBuildingCompleted() == false) return;

        GameResources.inst.Food -= foodPer10Sec;

        Transform t = Instantiate(ShowIconsManager.inst.addResText, transform.position, new Quaternion());
        t.GetComponent<ShowAddResources>().Init(ShowAddResources.ResType.food, -foodPer10Sec, transform.position);

        // When food goes negative, twice the cost is credited back first. The block is then
        // demolished by briefly switching the field to destroyMode and clicking its own cell. Food
        // 5 with a cost of 10 drops to -5 and then rises to 15.
        if (GameResources.inst.Food < 0)
        {
            GameField.inst.Hungred();

            int x = (int)(transform.position.x / GameField.sizeCell);
            int y = (int)(transform.position.z / GameField.sizeCell);

            GameResources.inst.Food += foodPer10Sec * 2;

            GameField.blockTypes oldTp = GameField.inst.CurBlockType;
            GameField.inst.CurBlockType = GameField.blockTypes.destroyMode;
            GameField.inst.ClickOnCell(x, y, false);
            GameField.inst.CurBlockType = oldTp;

        }
    }

}
