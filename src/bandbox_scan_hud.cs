/*
 * Animates two fill images while the ship scan runs. One eases toward the share of targets found,
 * and the other fills up and resets whenever the target count changes. When scanning stops or the
 * galaxy map is open, the object resets both values and turns itself off.
 */
using UnityEngine;
using UnityEngine.UI;

public class bandbox_scan_hud : MonoBehaviour
{
    public Image img_total;
    public Image img_scan;

    public int last_scan_count;
    
	void Update ()
    {

        #region SCAN

        if (MAIN_gui.GO.GetComponent<MAIN_gui>().MAIN_is_bandbox_scanning && !GlobalVars.GAME_galaxy_map_on)
        {
            
            // Higher pulse speed lowers this value. Example: 50 → 1 - 0.5 = 0.5; the clamp keeps
            // it within 0.05–1.
            float scan_speed = 1 - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_scan_pulsespeed * 0.01f;
            scan_speed = Mathf.Clamp(scan_speed, 0.05f, 1f);

            // The float cast avoids integer division. Example: 3 of 12 targets gives 0.25.
            float _target = (float)last_scan_count / GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_target_count;

            // Lerp by deltaTime moves a fraction of the gap each frame, so the bar eases in
            // instead of jumping.
            img_total.fillAmount = Mathf.Lerp(img_total.fillAmount, _target, Time.deltaTime);
            img_scan.fillAmount += scan_speed * Time.deltaTime + (1-scan_speed) * Time.deltaTime;

            // True whenever the counts differ in either direction.
            if (last_scan_count < GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target_count 
                || last_scan_count > GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target_count)
            {
                last_scan_count = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target_count;
                img_scan.fillAmount = 0f;
            }


        }
        else // deactivate if not scanning
        {
            last_scan_count = 0;
            img_scan.fillAmount = 0f;
            // Once inactive, Update stops running until this object is activated again.
            gameObject.SetActive(false);
        }

        #endregion
    }
}
