/*
 * Shows a simpler module tooltip that sticks to the cursor, filled from GlobalDatabase.DBITEMS for
 * the item at ITEM_id. UpdateValues writes either active-module stats or a passive-module summary
 * and then activates the panel. Update keeps the background colour in step with the UI option and
 * moves the panel to the mouse each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class mouse_over_details_module : MonoBehaviour
{
    public Text var_item_name;
    public Text var_item_class;
    public Text var_item_level;
    public Text var_item_energy_use;
    public Text var_item_cycle_rate;
    public Text var_item_durability;
    public Text var_item_range;
    public Text var_item_damage;
    public Text var_item_description;
    public RawImage img_icon;

    public int ITEM_id;
    public float ITEM_life;
    public RawImage ITEM_icon;
    public Vector3 mouse;

    public GameObject icons;

    public Image MAIN_image_background;

    // Update is called once per frame
    void Update()
    {
        if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }

        // The Vector2 converts to the Vector3 field with a z of 0.
        mouse = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        transform.position = new Vector3(mouse.x, mouse.y, 0f);
    }

    /// <summary>
    /// Active modules print database strings as stored, plus ITEM_life rounded to whole cycles;
    /// life 37.6 against "50" reads "Durability Cycles (38 of 50)". Items in neither category keep
    /// the previous text.
    /// </summary>
    public void UpdateValues()
    {
        if (GlobalDatabase.DBITEMS[ITEM_id].DBcategory == "MODULE")
        {
            icons.SetActive(true);

            var_item_name.text = GlobalDatabase.DBITEMS[ITEM_id].DBname;
            var_item_class.text = "Class: " + GlobalDatabase.DBITEMS[ITEM_id].DBclass;
            var_item_level.text = "Level: " + GlobalDatabase.DBITEMS[ITEM_id].DBlevel.ToString();
            var_item_energy_use.text = "Energy Use: " + GlobalDatabase.DBITEMS[ITEM_id].DBvalue_7;
            var_item_cycle_rate.text = "Cycle Rate: " + GlobalDatabase.DBITEMS[ITEM_id].DBvalue_2;
            var_item_durability.text = "Durability Cycles (" + ITEM_life.ToString("F0") + " of " + GlobalDatabase.DBITEMS[ITEM_id].DBvalue_8 + ")";
            var_item_range.text = "Range: " + GlobalDatabase.DBITEMS[ITEM_id].DBvalue_4;
            var_item_damage.text = "Damage " + GlobalDatabase.DBITEMS[ITEM_id].DBvalue_9;
            var_item_description.text = GlobalDatabase.DBITEMS[ITEM_id].DBdesc;

            img_icon.texture = ITEM_icon.texture;
        }

        // Passive modules reuse the durability text for a three-line summary and blank the other
        // stat fields. DBvalue_4 is a fraction, so "0.25" shows "25%".
        if (GlobalDatabase.DBITEMS[ITEM_id].DBcategory == "PMODULE")
        {
            icons.SetActive(false);

            var_item_name.text = GlobalDatabase.DBITEMS[ITEM_id].DBname;
            var_item_class.text = "Class: " + GlobalDatabase.DBITEMS[ITEM_id].DBclass;
            var_item_level.text = "Level: " + GlobalDatabase.DBITEMS[ITEM_id].DBlevel.ToString();

            var_item_durability.text = "Passive Module\n";
            var_item_durability.text += "Type: " + GlobalDatabase.DBITEMS[ITEM_id].DBvalue_2 + "\n";
            var_item_durability.text += "Effect: " + GlobalDatabase.DBITEMS[ITEM_id].DBvalue_3 + "\n";
            var_item_durability.text += "Bonus: " + (float.Parse(GlobalDatabase.DBITEMS[ITEM_id].DBvalue_4) * 100).ToString("F0") + "% \n";

            var_item_energy_use.text = "";
            var_item_cycle_rate.text = "";
            var_item_damage.text = "";
            var_item_range.text = "";

            var_item_description.text = GlobalDatabase.DBITEMS[ITEM_id].DBdesc;

            img_icon.texture = ITEM_icon.texture;
        }

        // Update does not run while the object is inactive, so the panel is moved to the cursor
        // before it is shown; otherwise it could appear at its previous position.
        if (gameObject.activeSelf == false)
        {
            mouse = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            transform.position = new Vector3(mouse.x, mouse.y, 0f);

            gameObject.SetActive(true);
        }
    }

}
