using UnityEngine;
using UnityEngine.UI;

public class list_locker_item : MonoBehaviour
{
    public GameObject PANEL_storage;

    public string LOCKER_id; // storageZ id variable from storage list
    public string LOCKER_name; // name variable from storage list
    public int LOCKER_sort_id; // storageX sort id variable from storage list
    public string LOCKER_parent; // storageY id variable from storage list
    public Text LOCKER_txtname;

    public void openLocker() {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
        // Setting show_locker and then re-sorting is what opens the locker. The storage panel
        // redraws using its current sort order.
        PANEL_storage.GetComponent<PANEL_storage>().show_locker = LOCKER_id.ToString();
        PANEL_storage.GetComponent<PANEL_storage>().sortStorage(PANEL_storage.GetComponent<PANEL_storage>().SORT_by);

    }

}
