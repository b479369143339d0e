using UnityEngine;

/// <summary>
/// Holds the label prefabs and the parent that resource and build labels attach to.
/// </summary>
public class ShowIconsManager : MonoBehaviour {

    public Transform buildingText;
    public Transform addResText;

    public static ShowIconsManager inst; 

    // Use this for initialization
    void Start() {
        inst = this;
    }

    // Update is called once per frame
    void Update() {

    }
}
