using UnityEngine;
using UnityEngine.UI;
public class list_log_item : MonoBehaviour
{

    public GameObject panel_journal;

    public Text logname; // variable for item string data
    public Text logfile; // variable for item string data
    public Image MAIN_image_button;

    // Start is called before the first frame update
    void Start()
    {


        // The button takes the UI colour option once at start, so this entry does not follow later
        // colour changes the way hangar entries do.
        if (MAIN_image_button.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_button.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }

    }

    public void clickLog()
    {
        // The journal receives the log file name from this entry's text field, not its display
        // name.
        panel_journal.GetComponent<PANEL_journal>().displayLog(logfile.text);

    }



}
