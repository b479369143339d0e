/*
 * Keeps a build-info panel in step with the block type currently selected on the game field.
 * Update polls GameField.inst.CurBlockType every frame and calls SetBlckType only when it differs
 * from the last type seen, so the panel is rebuilt once per change rather than every frame.
 * SetBlckType takes the price, size and food or money yield from the components on
 * GameField.inst.curActiveBlock, then picks an icon and a localized name by type.
 */
using UnityEngine.UI;
using UnityEngine;

public class DescriptionActiveAction : MonoBehaviour {

    /// <summary>
    /// Indexed by the switch in SetBlckType, from 0 for bear to 13 for wolf, so it needs at least
    /// 14 entries in that order.
    /// </summary>
    public Sprite[] sprites;

    Image icon;

    public Text description;

    public Text price;
    public Text size;
    public Text money;
    public Text food;

    /// <summary>
    /// Set by SetBlckType; Update compares it with the field's current type to detect a change.
    /// </summary>
    GameField.blockTypes lastBlType = GameField.blockTypes.none;

    // Use this for initialization
    void Start() {
        icon = GetComponent<Image>();
        SetBlckType(GameField.inst.CurBlockType);

    }

    // Update is called once per frame
    void Update() {
        if (lastBlType != GameField.inst.CurBlockType) {
            SetBlckType(GameField.inst.CurBlockType);
        }
    }

    void SetBlckType(GameField.blockTypes blTp) {
        lastBlType = blTp;

        // Both yield labels are hidden first and shown again only by a matching component below,
        // so a block without one shows neither.
        food.gameObject.SetActive(false);
        money.gameObject.SetActive(false);

        if (GameField.inst.curActiveBlock) {
            price.text = string.Empty+GameField.inst.curActiveBlock.GetComponent<CellParams>().price;
            // Size reads as width X height: sizeX 2 and sizeY 3 give "2X3".
            size.text = string.Empty+GameField.inst.curActiveBlock.GetComponent<CellParams>().sizeX+"X"+ GameField.inst.curActiveBlock.GetComponent<CellParams>().sizeY;

            if(GameField.inst.curActiveBlock.GetComponent<AddFoodBlock>()!= null){
                food.gameObject.SetActive(true);
                food.text = "+" + GameField.inst.curActiveBlock.GetComponent<AddFoodBlock>().vol;
            }

            // Checked after AddFoodBlock, so a block with both components ends up showing the
            // negative consumption text.
            if (GameField.inst.curActiveBlock.GetComponent<RemoveFoodBlock>() != null) {
                food.gameObject.SetActive(true);
                food.text = "-" + GameField.inst.curActiveBlock.GetComponent<RemoveFoodBlock>().foodPer10Sec;
            }

            if (GameField.inst.curActiveBlock.GetComponent<AddMoneyBlock>() != null) {
                money.gameObject.SetActive(true);
                money.text = "+" + GameField.inst.curActiveBlock.GetComponent<AddMoneyBlock>().moneyPer10Sec;
            }
        } else
        {
            price.text = string.Empty;
            size.text = string.Empty;

            food.gameObject.SetActive(false);
            money.gameObject.SetActive(false);
        }


        switch (lastBlType) {
            case GameField.blockTypes.bear: icon.sprite = sprites[0]; description.text = "bear"; break;
            case GameField.blockTypes.cash: icon.sprite = sprites[1]; description.text = "cash"; break;
            case GameField.blockTypes.destroyMode: icon.sprite = sprites[2]; description.text = "destroyMode"; break;
            case GameField.blockTypes.elk: icon.sprite = sprites[3]; description.text = "elk"; break;
            case GameField.blockTypes.food: icon.sprite = sprites[4]; description.text = "food"; break;
            case GameField.blockTypes.fox: icon.sprite = sprites[5]; description.text = "fox"; break;
            case GameField.blockTypes.hyens: icon.sprite = sprites[6]; description.text = "hyens"; break;
            case GameField.blockTypes.none: icon.sprite = sprites[7]; description.text = "none"; break;
            case GameField.blockTypes.rabbit: icon.sprite = sprites[8]; description.text = "rabbit"; break;
            case GameField.blockTypes.rhino: icon.sprite = sprites[9]; description.text = "rhino"; break;
            case GameField.blockTypes.road: icon.sprite = sprites[10]; description.text = "road"; break;
            case GameField.blockTypes.tiger: icon.sprite = sprites[11]; description.text = "tiger"; break;
            case GameField.blockTypes.wildHog: icon.sprite = sprites[12]; description.text = "wildHog"; break;
            case GameField.blockTypes.wolf: icon.sprite = sprites[13]; description.text = "wolf"; break;
        }

        // The switch leaves an English key in description.text, which is replaced here by its
        // XLocalization entry.
        description.text = XLocalization.Get(description.text);
    }
}
