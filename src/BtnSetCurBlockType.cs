using UnityEngine;
using UnityEngine.UI;

public class BtnSetCurBlockType : MonoBehaviour
{
    public GameField.blockTypes blT;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(DoIt);
    }

    /// <summary>
    /// Only selects the block type; the button itself places nothing.
    /// </summary>
    void DoIt() {
        GameField.inst.CurBlockType = blT;
    }
}
