/*
 * Floating text that shows a food or money change for three seconds, parented under
 * ShowIconsManager's object.
 */
using UnityEngine.UI;
using UnityEngine;

public class ShowAddResources : MonoBehaviour {

    int nominal = 0;
    public enum ResType
    {
        food,
        money
    }

    ResType curResType;

    Vector3 position;

    bool isInitComleted = false; 

    // Use this for initialization
    void Start() {
        transform.SetParent(ShowIconsManager.inst.transform);
        transform.localRotation = new Quaternion();

        Destroy(gameObject, 3);

    }

    public void Init(ResType type, int nominal_, Vector3 pos)
    {
        curResType = type;
        nominal = nominal_;
        position = pos;

        Text thisTxt = GetComponent<Text>();

        // Positive values get a plus and negative ones a minus; zero leaves the text as it was.
        if (nominal>0) thisTxt.text = "+"+nominal;
        if (nominal < 0) thisTxt.text ="-"+ Mathf.Abs(nominal);

        if (curResType == ResType.food) thisTxt.color = Color.green;
        if (curResType == ResType.money) thisTxt.color= Color.yellow;

        isInitComleted = true;
    }

    // Update is called once per frame
    void Update() {

        if (isInitComleted)
        {
            // Holds the text 5 units from the source point toward the camera, so it sits in front
            // of the building.
            transform.position = position + (Camera.main.transform.position - transform.position).normalized * 5;
        }
    }
}
