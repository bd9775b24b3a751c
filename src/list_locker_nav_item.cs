using UnityEngine;
using UnityEngine.UI;

public class list_locker_nav_item : MonoBehaviour
{
    public GameObject PANEL_storage;

    public string LOCKER_id; // storageZ id variable from storage list
    public string LOCKER_name; // name variable from storage list
    public int LOCKER_sort_id; // storageX sort id variable from storage list
    public string LOCKER_parent_id; // storageY id variable from storage list
    public Text LOCKER_txtname;

    public void clickBtn () {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);

        // Clicking the locker that is already shown opens it for renaming instead of navigating.
        // Lockers with an id of "0" or an empty id are excluded, so the root cannot be renamed.
        if (PANEL_storage.GetComponent<PANEL_storage>().show_locker == LOCKER_id) {
            // this is the same locker clicked as the current locker
            // dont navigate anywhere, instead display the add/edit locker window
            if (PANEL_storage.GetComponent<PANEL_storage>().show_locker != "0" && PANEL_storage.GetComponent<PANEL_storage>().show_locker != "") {
                PANEL_storage.GetComponent<PANEL_storage>().box_add_edit_locker.SetActive(true);
                PANEL_storage.GetComponent<PANEL_storage>().box_add_edit_locker.GetComponent<box_add_edit_locker>().mode = "edit";
                PANEL_storage.GetComponent<PANEL_storage>().box_add_edit_locker.GetComponent<box_add_edit_locker>().locker_title.text = LOCKER_txtname.text;
                PANEL_storage.GetComponent<PANEL_storage>().box_add_edit_locker.GetComponent<box_add_edit_locker>().locker_id = LOCKER_id;
                PANEL_storage.GetComponent<PANEL_storage>().box_add_edit_locker.GetComponent<box_add_edit_locker>().locker_parent_id = LOCKER_parent_id;
                // Focus goes to the title field last, after the mode, id and parent id have been
                // set, so typing starts on a fully configured edit box.
                PANEL_storage.GetComponent<PANEL_storage>().box_add_edit_locker.GetComponent<box_add_edit_locker>().locker_title.ActivateInputField();
            }

        } else {
            // this was a different locker clicked from the current locker
            // so navigate that parent tree to the new locker
            PANEL_storage.GetComponent<PANEL_storage>().navClick(LOCKER_id);
        }

    }

}
