/*
 * Builds the rich-text tooltip for one item, chosen by ITEM_id, by reading its static record from
 * GlobalDatabase.DBITEMS and setting it beside the per-instance stats held in the ITEM_ fields.
 * UpdateValues branches on the record's category: "MODULE" records get a computed DPS line and a
 * lime delta for each stat against its database base value, and "PMODULE" records get type, effect
 * and bonus lines. Both branches write the two Text fields and copy the two icon textures. Nothing
 * here fills the ITEM_ fields, so callers must set them before calling UpdateValues. Separately,
 * Update hides garage_details_box on every frame.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class garage_mouse_over_item : MonoBehaviour
{

    public Text var_details_1;
    public Text var_details_2;
    public RawImage img_icon;
    public RawImage img_icon_special;
    public GameObject target;
    public GameObject garage_manage_box;
    public GameObject garage_archor;
    public GameObject garage_details_box;
    public int ITEM_id;
    public float ITEM_life;
    public float ITEM_maxlife;
    public float ITEM_maxenergy;
    public float ITEM_maxcycle;
    public float ITEM_maxrange;
    public float ITEM_maxstrength;

    public RawImage ITEM_icon;
    public RawImage ITEM_icon_special;

    public RectTransform box_rect;

    /// <summary>
    /// Runs every frame, so garage_details_box is visible only in frames where other code
    /// re-enables it after this call.
    /// </summary>
    void Update()
    {
        garage_details_box.SetActive(false);
    }

    public void UpdateValues()
    {
        string details_1 = "";
        string details_2 = "";
        // Scratch value reused for each bracketed delta in the MODULE branch and for the
        // percentage in the PMODULE branch.
        float value_1 = 0f;
        // A category matching neither "MODULE" nor "PMODULE" leaves both texts and both icons
        // exactly as they were.
        if (GlobalDatabase.DBITEMS[ITEM_id].DBcategory == "MODULE")
        {
            details_1 = details_1 + "<size='22'><color='white'>" + GlobalDatabase.DBITEMS[ITEM_id].DBname + "</color></size>" + "\n\n";
            // Base DPS is DBvalue_9 (the base later compared with DAMAGE) divided by DBvalue_2
            // (the base compared with CYCLE RATE), e.g. 120 / 4 = 30. float.Parse throws on
            // non-numeric text. A divisor of zero gives Infinity or NaN instead of throwing.
            float dps = float.Parse(GlobalDatabase.DBITEMS[ITEM_id].DBvalue_9) / float.Parse(GlobalDatabase.DBITEMS[ITEM_id].DBvalue_2);
            
            // DBvalue_10 is split on commas, but only element 0 is read, and only for the two
            // launcher classes. int.Parse throws there if that element is not an integer.
            string[] charges = GlobalDatabase.DBITEMS[ITEM_id].DBvalue_10.Split(new char[] { ',' });
            if (GlobalDatabase.DBITEMS[ITEM_id].DBclass == "Missile Launcher" || GlobalDatabase.DBITEMS[ITEM_id].DBclass == "Torpedo Launcher")
            {
                // Launchers scale by the first charges value, e.g. 30 DPS with "4,..." gives 120.
                dps = dps * int.Parse(charges[0]);
            }

            if (GlobalDatabase.DBITEMS[ITEM_id].DBclass == "20mm Auto Turret" || GlobalDatabase.DBITEMS[ITEM_id].DBclass == "60mm Auto Turret")
            {
                // Both auto-turret classes use a fixed factor of 6, e.g. 30 DPS becomes 180.
                dps = dps * 6;
            }

            details_1 = details_1 + "<size='18'><color='yellow'>" + "DPS: " + dps.ToString("F2") + "</color></size>" + "\n";

            details_1 = details_1 + "<size='16'><color='grey'>" + "CLASS: " + "</color>" + GlobalDatabase.DBITEMS[ITEM_id].DBlevel.ToString() + "</size>" + "\n";
            details_1 = details_1 + "<size='16'><color='grey'>" + "MODULE LEVEL: " + "</color>" + GlobalDatabase.DBITEMS[ITEM_id].DBlevel.ToString() + "</size>" + "\n";
            // Ends with a space rather than a newline, so the bracketed delta appended next shares
            // the same line.
            details_1 = details_1 + "<size='16'><color='grey'>" + "ENERGY REQ: " + "</color>" + ITEM_maxenergy.ToString("F1") + "</size> ";
            // Delta is the instance value minus the database base, e.g. ITEM_maxenergy 12.5
            // against base "10" shows "(2.5)". A lower instance value prints a negative number,
            // still in lime.
            value_1 = ITEM_maxenergy - float.Parse(GlobalDatabase.DBITEMS[ITEM_id].DBvalue_7);
            details_1 = details_1 + "<size='16'><color='lime'>" + "(" + value_1.ToString("F1") + ")</color></size>\n";

            details_1 = details_1 + "<size='16'><color='grey'>" + "CYCLE RATE: " + "</color>" + ITEM_maxcycle.ToString("F1") + "</size> ";
            value_1 = ITEM_maxcycle - float.Parse(GlobalDatabase.DBITEMS[ITEM_id].DBvalue_2);
            details_1 = details_1 + "<size='16'><color='lime'>" + "(" + value_1.ToString("F1") + ")</color></size>\n";
            
            // Current and maximum durability print as whole numbers (F0), while the delta after
            // them uses one decimal.
            details_1 = details_1 + "<size='16'><color='grey'>" + "DURABILITY: " + "</color>" + "(" + ITEM_life.ToString("F0") + " of " + ITEM_maxlife.ToString("F0") + ")" + "</size> ";
            value_1 = ITEM_maxlife - float.Parse(GlobalDatabase.DBITEMS[ITEM_id].DBvalue_8);
            details_1 = details_1 + "<size='16'><color='lime'>" + "(" + value_1.ToString("F1") + ")</color></size>\n";

            details_1 = details_1 + "<size='16'><color='grey'>" + "RANGE: " + "</color>" + ITEM_maxrange.ToString("F1") + "</size> ";
            value_1 = ITEM_maxrange - float.Parse(GlobalDatabase.DBITEMS[ITEM_id].DBvalue_4);
            details_1 = details_1 + "<size='16'><color='lime'>" + "(" + value_1.ToString("F1") + ")</color></size>\n";
            
            details_1 = details_1 + "<size='16'><color='grey'>" + "DAMAGE: " + "</color>" + ITEM_maxstrength.ToString("F1") + "</size> ";
            value_1 = ITEM_maxstrength - float.Parse(GlobalDatabase.DBITEMS[ITEM_id].DBvalue_9);
            details_1 = details_1 + "<size='16'><color='lime'>" + "(" + value_1.ToString("F1") + ")</color></size>\n";

            // The description is added only while the manage box is hidden. Otherwise details_2
            // stays empty, which clears the second text.
            if (!garage_manage_box.activeSelf)
            {
                details_2 = "<size='16'><color='grey'>" + "\n" + "DESCRIPTION:" + "</color>" + "\n" + GlobalDatabase.DBITEMS[ITEM_id].DBdesc + "</size>" + "\n\n";
            }

            var_details_1.text = details_1;
            var_details_2.text = details_2;

            img_icon.texture = ITEM_icon.texture;
            img_icon_special.texture = ITEM_icon_special.texture;
        }
        if (GlobalDatabase.DBITEMS[ITEM_id].DBcategory == "PMODULE")
        {
            details_1 = details_1 + "<size='22'><color='white'>" + GlobalDatabase.DBITEMS[ITEM_id].DBname + "</color></size>" + "\n\n";
            details_1 = details_1 + "<size='16'><color='grey'>" + "CLASS: " + "</color>" + GlobalDatabase.DBITEMS[ITEM_id].DBlevel.ToString() + "</size>" + "\n";
            details_1 = details_1 + "<size='16'><color='grey'>" + "MODULE LEVEL: " + "</color>" + GlobalDatabase.DBITEMS[ITEM_id].DBlevel.ToString() + "</size>" + "\n";
            details_1 = details_1 + "<size='16'><color='grey'>" + "TYPE: " + "</color>" + GlobalDatabase.DBITEMS[ITEM_id].DBvalue_2 + "</size>" + "\n";
            details_1 = details_1 + "<size='16'><color='grey'>" + "EFFECT LEVEL: " + "</color>" + GlobalDatabase.DBITEMS[ITEM_id].DBvalue_3 + "</size>" + "\n";
            // DBvalue_4 is read as a fraction and shown as a percentage, e.g. "0.15" becomes 15
            // and prints as "15%".
            value_1 = float.Parse(GlobalDatabase.DBITEMS[ITEM_id].DBvalue_4) * 100;
            details_1 = details_1 + "<size='16'><color='grey'>" + "BONUS LEVEL: " + "</color>" + value_1.ToString("F0") + "%" + "</size>" + "\n";
            
            // Unlike the MODULE branch, the description is always shown here, whatever the manage
            // box's state.
            details_2 = "<size='16'><color='grey'>" + "\n" + "DESCRIPTION:" + "</color>" + "\n" + GlobalDatabase.DBITEMS[ITEM_id].DBdesc + "</size>";
            

            var_details_1.text = details_1;
            var_details_2.text = details_2;

            img_icon.texture = ITEM_icon.texture;
            img_icon_special.texture = ITEM_icon_special.texture;
        }
    }
}
