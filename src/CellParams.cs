/*
 * Holds a placed block's size, price, type and build timer; the timer counts down each frame and
 * marks construction complete for components that poll IsBuildingCompleted.
 */
using UnityEngine;

public class CellParams : MonoBehaviour
{
    public int sizeX = 1;
    public int sizeY = 1;
    public int price = 100;
    public GameField.blockTypes type;
    public bool includeRoad;

    public float timeForBuilding = 10;
    bool buildingCompleted = false;

    void Start()
    {
        // A zero or negative build time completes the block at once, with no timer display.
        if (timeForBuilding > 0) {
            Transform trTimer = Instantiate(ShowIconsManager.inst.buildingText.transform, transform.position + Vector3.up * 5, Quaternion.Euler(90,0,0));
            trTimer.GetComponent<ShowBuildingProcess>().Init(this);
        } else {
            buildingCompleted = true;
        }
    }

    public void BuildingSetComplete() {
        // Zeroing the timer keeps it consistent with the flag when completion is forced.
        timeForBuilding = 0;
        buildingCompleted = true;
    }


    public bool IsBuildingCompleted() {
        return buildingCompleted;
    }

    // Update is called once per frame
    void Update()
    {
        if (buildingCompleted)
            return;
        timeForBuilding -= Time.deltaTime;
        if (timeForBuilding <= 0)
            buildingCompleted = true;
    }
}
