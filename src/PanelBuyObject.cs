using UnityEngine;

public class PanelBuyObject : MonoBehaviour
{
    public delegate void buyOk();
    public static buyOk eventByOk;

    // Use this for initialization
    void Start()
    {

    }

    public void Buy()
    {
        eventByOk();

        gameObject.SetActive(false);
    }
    public void Cancel()
    {
        gameObject.SetActive(false);
    }
}
