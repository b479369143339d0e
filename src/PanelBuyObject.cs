/*
 * Confirmation panel: Buy runs the static eventBuyOk callback, which must be set beforehand, and
 * then hides the panel; Cancel only hides it.
 */
using UnityEngine;

public class PanelBuyObject : MonoBehaviour
{
    public delegate void buyOk();
    public static buyOk eventBuyOk;

    // Use this for initialization
    void Start()
    {

    }

    public void Buy()
    {
        eventBuyOk();

        gameObject.SetActive(false);
    }
    public void Cancel()
    {
        gameObject.SetActive(false);
    }
}
