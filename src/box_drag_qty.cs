/*
 * Lets the player pick how many units of a dragged cargo stack to move. setSlider loads the stack
 * size from the linked list_cargo_script. The slider and the plus/minus buttons change the amount.
 * dragOkay hands the rounded amount back and releases the item, while cancelTransfer cancels the
 * drag. Its images are repainted to the theme colors every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class box_drag_qty : MonoBehaviour {

    public GameObject list_cargo_item;
    public Slider drag_qty_amount;
    public Text item_name;
    public Text drag_qty;
    public float qty_amount;
    public RawImage img_icon;

    public Image MAIN_image_background;
    public Image MAIN_image_btn;
    public Image MAIN_image_btn2;

    void Update()
    {
        #region UI
        if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }
        if (MAIN_image_btn.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (MAIN_image_btn2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        #endregion
    }

    public void setSlider()
    {
        // The slider starts at the full stack, so the default is to move everything.
        drag_qty_amount.maxValue = list_cargo_item.GetComponent<list_cargo_script>().CARGO_qty;
        drag_qty_amount.value = list_cargo_item.GetComponent<list_cargo_script>().CARGO_qty;

        // "n0" adds digit grouping with no decimals. Example: 1234 shows as "1,234" in a
        // US-English culture.
        drag_qty.text = "Qty: " + drag_qty_amount.value.ToString("n0");
        qty_amount = list_cargo_item.GetComponent<list_cargo_script>().CARGO_qty;

        // A high sibling index moves the box toward the end of its parent's children, so it draws
        // over its siblings.
        transform.SetSiblingIndex(100);
    }

    public void cancelTransfer()
    {
        qty_amount = 0f;
        drag_qty_amount.value = 0f;

        list_cargo_item.GetComponent<list_cargo_script>().cancelDragItem();

        gameObject.SetActive(false);
    }

    public void dragOkay()
    {
        // The slider value is a float, so it is rounded before being handed over as a whole
        // quantity.
        list_cargo_item.GetComponent<list_cargo_script>().drag_qty = Mathf.RoundToInt(qty_amount);
        list_cargo_item.GetComponent<list_cargo_script>().doReleaseCargoItem("");
        gameObject.SetActive(false);
    }

    public void updateSlider()
    {
        drag_qty.text = "Qty: " + drag_qty_amount.value.ToString("n0");
        // Keeps the label and qty_amount in step with the slider whenever this runs.
        qty_amount = drag_qty_amount.value;
    }

    public void plusQty()
    {
        // plusQty and minusQty only move the slider; their limits check qty_amount, which changes
        // only when updateSlider runs. Minus stops at 1.
        if (qty_amount < drag_qty_amount.maxValue)
        {
            drag_qty_amount.value = drag_qty_amount.value + 1;
        }
    }

    public void minusQty()
    {
        if (qty_amount > 1)
        {
            drag_qty_amount.value = drag_qty_amount.value - 1;
        }
    }

}
