using System.IO;
using System;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

// This list item shows up in the "Cargo Hold", and also when browsing "Ships" in the button on the right side of the gui screen. 

public class list_asset_script : MonoBehaviour
{
    public GameObject PANEL_pilot; // pilot panel
    public GameObject list_asset_content_box; // content box this item is in

    public string ASSET_ship_filename; // filename of ship in the list
    public bool ASSET_is_ship; // if it's a fixed ship, etc.
    public int ASSET_id; // asset id to look up
    public int ASSET_qty; // quantity of assets

    public string ASSET_name; // name to display
    public string ASSET_icon_filename; // icon to display

    public Text var_name; // displays name/label
    public Text var_qty; // disaplys quantity -- which in the case of ships, shows ship class.  
    public RawImage ASSET_img_icon;  // Asset icon

    private Texture2D imgtex; // texture

    void Start() // Use this for initialization
    {
        if (ASSET_is_ship) // if a ship
        {
            // ASSET_ship_filename is appended straight to dataPath, so it needs a leading path
            // separator.
            if (File.Exists(Application.dataPath + ASSET_ship_filename)) // make sure the file exists
            {
                string[] c = File.ReadAllLines(Application.dataPath + ASSET_ship_filename); // read in the ship file -- we need it's name
                foreach (string line in c)
                {
                    // Lines without a ';' have only one field. A "SHIP_name" or "SHIP_class" tag
                    // with no ';' would throw on whole[1].
                    var whole = line.Split(new[] { (';') }); // chop it up
                    if (whole[0] == "SHIP_name") // find the tag for the name
                    {
                        var_name.text = whole[1]; // set the displayed equal to that in the file
                    }
                    if (whole[0] == "SHIP_class") // find the ship class tag
                    {
                        var_qty.text = whole[1]; // set the variable to display the ship class
                        // Reading stops at SHIP_class, so SHIP_name has to come before it in the
                        // file, or the name is never shown.
                        break;
                    }
                }
                // Only the text before the first '.' is kept, so a dot anywhere else in the path
                // cuts the icon name short.
                string[] fullfile = ASSET_ship_filename.Split(new[] { ('.') }); // the icon should be exactly the same name as it's associated ship file except .png
                loadIcon(Application.dataPath + fullfile[0] + ".png"); // load the icon from the file
            } else
            {
                // The entry is removed when the ship file is missing, so the list only shows ships
                // that still exist on disk.
                Destroy(gameObject); // if this file doesn't really exist... destroy this.
            }
        } else // otherwise if this asset is an actual module or mineral -- etc -- database function lookup to get description variables
        {
            // ASSET_id has to be a valid index into DBITEMS.
            ASSET_name = GlobalDatabase.DBITEMS[ASSET_id].DBname; // look up name
            ASSET_icon_filename = GlobalDatabase.DBITEMS[ASSET_id].DBimage; // look up image
            var_name.text = ASSET_name; // set item name to display variable
            var_qty.text = ASSET_qty.ToString(); // convert the quantity to string -- and use it for display purposes -- eg x3
            loadIcon(Application.dataPath + "/MOD/items/" + ASSET_icon_filename); // load the image the item points to
        }
    }

    /// <summary>
    /// LoadImage resizes the texture to the image's real size, so 512x512 is just the starting
    /// size. A missing file leaves the current icon unchanged.
    /// </summary>
    public void loadIcon(string filepath)
    {
        imgtex = new Texture2D(512, 512, TextureFormat.RGBA32, false); // granted all icons are supposed to be 512px .. but let's just make sure we don't crash the game if they are not.  
        if (File.Exists(filepath))  // if the file check works
        {
            byte[] file1 = File.ReadAllBytes(filepath); // quick byte load
            imgtex.LoadImage(file1); // assign it to image texture
            ASSET_img_icon.texture = imgtex; // assign it to the UI img_icon
        }
    }

    public void mouseScroll()
    {
        // scrolling with MSWheel
        Vector2 scrollBoxPosition = list_asset_content_box.transform.GetComponent<RectTransform>().transform.position; // get scrollbox that content is anchored to
        // The scroll axis is negated and scaled by 100 and the sensitivity: at sensitivity 1, one
        // wheel step of 0.1 moves the content down 10 units.
        float wheel = GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity * (Input.GetAxis("Mouse ScrollWheel") * (-100)); // amount it was scrolled
        // Z is forced to 1 whatever it was before.
        list_asset_content_box.transform.position = new Vector3(scrollBoxPosition.x, scrollBoxPosition.y + wheel, 1.0F); // scroll
    }
}
