/*
 * Countdown label that follows a building under construction and removes itself once the build
 * time is over.
 */
using UnityEngine.UI;
using UnityEngine;

public class ShowBuildingProcess : MonoBehaviour {

    CellParams cellInst;

    float startTime = 0;

    Text txt;

	// Use this for initialization
	void Start () {
        txt = GetComponent<Text>();

        transform.SetParent(ShowIconsManager.inst.transform);
	}

    public void Init(CellParams cell)
    {
        cellInst = cell;

        startTime = cellInst.timeForBuilding;
    }
    
	// Update is called once per frame
	void Update () {
	    // The label also destroys itself if Init has not run by the first Update. It shows whole
	    // seconds, so 4.7 seconds left shows "4".
	    if (cellInst&&cellInst.timeForBuilding>0)
        {
            txt.text = string.Empty+(int)cellInst.timeForBuilding+ string.Empty;
            transform.position = cellInst.transform.position + (Camera.main.transform.position - transform.position).normalized * 5;
        }
        else
        {
            Destroy(this.gameObject);
        }

	}
}
