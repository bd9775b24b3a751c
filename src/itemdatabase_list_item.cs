/*
 * Shows one row of an item list: at start it loads the row's picture from the MOD/items folder
 * under the game data path, and a click parses the id text and asks the ITEM_EDITOR object to open
 * that item.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class itemdatabase_list_item : MonoBehaviour
{
    public Text item_id;
    public Text item_name;
    public Text item_type;
    public RawImage item_image;
    public string item_image_filename;
    
    // Start is called before the first frame update
    void Start()
    {
        this.item_image.texture = loadImage(this.item_image_filename);
    }

    public void clickItemDatabaseButton()
    {
        // Int32.Parse throws if item_id holds no integer, and the editor object is looked up by
        // name on every click.
        GameObject.Find("ITEM_EDITOR").GetComponent<MOD_item_editor>().openItemDetails(Int32.Parse(this.item_id.text));
    }

    public Texture2D loadImage(string image)
    {
        string img_loc = Application.dataPath + "/MOD/items/" + image;

        // The 2x2 size is a placeholder; LoadImage resizes the texture to the file's dimensions.
        Texture2D tex = new Texture2D(2, 2, TextureFormat.RGB24, false);
        if (File.Exists(img_loc))
        {
            byte[] bytes = File.ReadAllBytes(img_loc);
            tex.LoadImage(bytes);
            return tex;
        }
        else
        {
            // A missing file leaves the RawImage with no texture.
            return null;
        }
    }
}
