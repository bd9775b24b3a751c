/*
 * Loads item records from a semicolon-separated text file under the application's data folder into
 * a 5000-slot array indexed by item id. It lists those records as instantiated rows filtered by
 * type, and fills an editing panel for one chosen record. Start sets up the per-type caption table
 * and triggers the load, and the load schedules the first list build a frame-length later.
 * openItemDetails stores the slot and the tab-stripped raw line in EDIT_ID and EDIT_RAW; saveBox
 * then delays saveItemData, which finds that line in the file, rewrites it from the input fields,
 * updates the in-memory record and rebuilds the list. dragOffset and dragBox move a panel with the
 * mouse and share DRAGBOX_offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class MOD_item_editor : MonoBehaviour
{
    public GameObject DETAILS_box;
    public GameObject SAVING_box;
    public GameObject ITEMS_list_item;
    public GameObject ITEMS_item_scrollbox;
    /// <summary>
    /// Type name that loadItemsList compares with each record's DBtype; the value "ALL" lists every
    /// record.
    /// </summary>
    public string SORT_TYPE;
    /// <summary>
    /// Each entry holds a type name followed by nine captions for ITEMS_2 to ITEMS_10, separated by
    /// ';', and a caption of "null" hides that field. Start fills indexes 0 to 8, so index 9 stays
    /// null and openItemDetails skips it.
    /// </summary>
    public string[] ITEM_labels = new string[10] ;
    /// <summary>
    /// Slot of the record open in the details panel, -1 until openItemDetails runs.
    /// </summary>
    public int EDIT_ID;
    /// <summary>
    /// Tab-stripped file line of the open record; saveItemData finds the line to replace by
    /// comparing against it, and resets it after each save so the next save still matches.
    /// </summary>
    public string EDIT_RAW;
    public Text SAVE_itemname;
    public RawImage SAVE_image;

    //items
    public Text show_items;
    public RawImage ITEMS_icon_image;
    public InputField ITEMS_category;
    public InputField ITEMS_id;
    public InputField ITEMS_name;
    public InputField ITEMS_type;
    public InputField ITEMS_class;
    public InputField ITEMS_subclass;
    public InputField ITEMS_size;
    public InputField ITEMS_level;
    public InputField ITEMS_baseprice;
    public InputField ITEMS_prefabid;
    public InputField ITEMS_stackable;
    public InputField ITEMS_image_filename;
    public InputField ITEMS_desc;
    public InputField ITEMS_mode;
    public InputField ITEMS_2;
    public InputField ITEMS_3;
    public InputField ITEMS_4;
    public InputField ITEMS_5;
    public InputField ITEMS_6;
    public InputField ITEMS_7;
    public InputField ITEMS_8;
    public InputField ITEMS_9;
    public InputField ITEMS_10;
    public Text ITEMS_label_2;
    public Text ITEMS_label_3;
    public Text ITEMS_label_4;
    public Text ITEMS_label_5;
    public Text ITEMS_label_6;
    public Text ITEMS_label_7;
    public Text ITEMS_label_8;
    public Text ITEMS_label_9;
    public Text ITEMS_label_10;
    
    /// <summary>
    /// Indexed by the id in each line's second field, so ids must lie in 0 to 4999; unused slots
    /// stay null.
    /// </summary>
    public DB_ITEM[] DBITEMS = new DB_ITEM[5000];

    //dragging
    public Vector2 DRAGBOX_offset;
    
    
    // Start is called before the first frame update
    void Start()
    {
        EDIT_ID = -1;
        DETAILS_box.SetActive(false);
        SORT_TYPE = "Resource";
        ITEM_labels[0] = "Active Module;CYCLE RATE;TURN RATE;RANGE;MOBILITY;AMMO SPEED;ENERGY USE;DURABILITY;DAMAGE;SPECIAL";
        ITEM_labels[1] = "Passive Module;BUFF;OP MODE;OP VALUE;null;null;null;null;null;null";
        ITEM_labels[2] = "Resource;REFINE;MAX SIZE;HARVESTABILITY;CAN GROW;GROW RATE;GROW VALUE;YEILD IDs;CATEGORY;null";
        ITEM_labels[3] = "Ammo;IMPACT DAMAGE;ENERGY DAMAGE;EXPLOSIVE DAMAGE;null;null;null;null;null;null";
        ITEM_labels[4] = "Component;null;null;null;null;null;null;null;null;null";
        ITEM_labels[5] = "Material;null;null;null;null;null;null;null;null;null";
        ITEM_labels[6] = "Trade Good;null;null;null;null;null;null;null;null;null";
        ITEM_labels[7] = "Document;RECIPE;TIME TO FAB;null;null;null;null;null;null;null";
        ITEM_labels[8] = "Support;LIFE SUPPORT BONUS;null;null;null;null;null;null;null;null";

        loadDBfile();


    }
    public void loadDBfile()
    {
        //load Database
        string[] ff = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/items/items_database.txt");
        foreach (var line in ff)
        {
            // Tabs are removed before splitting, and this tab-free text is what DB_ITEM keeps as
            // DBrawdata and what saveItemData later matches lines against.
            string useLine = line.Replace("\t", "");
            string[] data = useLine.Split(';');
            // Only lines tagged with one of these three words become records; other lines are
            // skipped here but copied back unchanged by saveItemData.
            if (data[0] == "ITEM" || data[0] == "MODULE" || data[0] == "PMODULE")
            {
                // An id outside 0 to 4999 throws here, and a repeated id overwrites the earlier
                // record in that slot.
                int slot = int.Parse(data[1]);
                DBITEMS[slot] = new DB_ITEM(useLine, 0, 0);
            }
        }

        //after short load delay, load the items for the first time.
        Invoke("loadItemsList",Time.deltaTime);
    }
    /// <summary>
    /// Rebuilds the list from scratch, so the first load, each filter change and each save all go
    /// through here.
    /// </summary>
    public void loadItemsList()
    {
        // Destroy takes effect after the current frame's update, so the old rows are still
        // children while the new ones are added.
        foreach (Transform   child in ITEMS_item_scrollbox.transform) {
            GameObject.Destroy(child.gameObject);
        }
        

        int shown = 0;
        // Walks all 5000 slots in order, so rows appear sorted by id.
        foreach (DB_ITEM dbitem in DBITEMS)
        {
            if (dbitem != null)
            {
                if (SORT_TYPE == dbitem.DBtype || SORT_TYPE == "ALL")
                {
                    GameObject neweditableRow = Instantiate(ITEMS_list_item);
                    neweditableRow.transform.SetParent(ITEMS_item_scrollbox.transform, false);

                    neweditableRow.GetComponent<itemdatabase_list_item>().item_id.text = dbitem.DBid.ToString();
                    neweditableRow.GetComponent<itemdatabase_list_item>().item_name.text = dbitem.DBname;
                    neweditableRow.GetComponent<itemdatabase_list_item>().item_type.text = dbitem.DBtype;
                    neweditableRow.GetComponent<itemdatabase_list_item>().item_image_filename = dbitem.DBimage;
                    shown=shown+1;
                }
            }

        }
        // For example, three matching records with SORT_TYPE "Resource" give "Showing (3) Resource
        // items.".
        show_items.text = "Showing ("+shown.ToString()+") "+SORT_TYPE + " items.";
        

    }
    /// <summary>
    /// Called with a type name, or "ALL", to change the filter and rebuild the list at once.
    /// </summary>
    public void sortTypeButton(string stype)
    {
        SORT_TYPE = stype;
        loadItemsList();
    }
    /// <summary>
    /// item_id must be a filled slot; an empty slot throws when its DBrawdata is read.
    /// </summary>
    public void openItemDetails(int item_id)
    {
        EDIT_ID = item_id;
        EDIT_RAW = DBITEMS[item_id].DBrawdata;
        DETAILS_box.SetActive(true);

        //load icon
        ITEMS_icon_image.texture = loadImage(DBITEMS[item_id].DBimage);

        // assign data to fields
        ITEMS_category.text = DBITEMS[item_id].DBcategory;
        // The id box shows the slot index, which equals DBid because loadDBfile stores each record
        // at the slot named by its id.
        ITEMS_id.text = item_id.ToString();
        ITEMS_name.text = DBITEMS[item_id].DBname;
        ITEMS_type.text = DBITEMS[item_id].DBtype;
        ITEMS_class.text = DBITEMS[item_id].DBclass;
        ITEMS_subclass.text = DBITEMS[item_id].DBsubclass;
        ITEMS_size.text = DBITEMS[item_id].DBsize.ToString();
        ITEMS_level.text = DBITEMS[item_id].DBlevel.ToString();
        ITEMS_baseprice.text = DBITEMS[item_id].DBbaseprice.ToString();
        ITEMS_prefabid.text = DBITEMS[item_id].DBprefab_id.ToString();
        ITEMS_stackable.text = DBITEMS[item_id].DBis_stackable.ToString();
        ITEMS_image_filename.text = DBITEMS[item_id].DBimage;

        ITEMS_desc.text = DBITEMS[item_id].DBdesc;

        //assign labels depending on item type to other fields
        ITEMS_2.gameObject.SetActive(true);
        // Every value field is shown again first because the previous item may have hidden some of
        // them below.
        ITEMS_3.gameObject.SetActive(true);
        ITEMS_4.gameObject.SetActive(true);
        ITEMS_5.gameObject.SetActive(true);
        ITEMS_6.gameObject.SetActive(true);
        ITEMS_7.gameObject.SetActive(true);
        ITEMS_8.gameObject.SetActive(true);
        ITEMS_9.gameObject.SetActive(true);
        ITEMS_10.gameObject.SetActive(true);
        ITEMS_mode.text = DBITEMS[item_id].DBmode;
        ITEMS_2.text = DBITEMS[item_id].DBvalue_2;
        ITEMS_3.text = DBITEMS[item_id].DBvalue_3;
        ITEMS_4.text = DBITEMS[item_id].DBvalue_4;
        ITEMS_5.text = DBITEMS[item_id].DBvalue_5;
        ITEMS_6.text = DBITEMS[item_id].DBvalue_6;
        ITEMS_7.text = DBITEMS[item_id].DBvalue_7;
        ITEMS_8.text = DBITEMS[item_id].DBvalue_8;
        ITEMS_9.text = DBITEMS[item_id].DBvalue_9;
        ITEMS_10.text = DBITEMS[item_id].DBvalue_10;

       
        // Copies the nine captions from the entry whose first part matches the item's type; if no
        // entry matches, the captions keep their current text.
        for (int i=0;i<ITEM_labels.Length;i++)
        {
            if (ITEM_labels[i]!=null)
            {
                string[] ll = ITEM_labels[i].Split(';');
                if (ll[0] ==  ITEMS_type.text) {
                    //fill out item_labels
                    ITEMS_label_2.text = ll[1];
                    ITEMS_label_3.text = ll[2];
                    ITEMS_label_4.text = ll[3];
                    ITEMS_label_5.text = ll[4];
                    ITEMS_label_6.text = ll[5];
                    ITEMS_label_7.text = ll[6];
                    ITEMS_label_8.text = ll[7];
                    ITEMS_label_9.text = ll[8];
                    ITEMS_label_10.text = ll[9];
                    break;
                    }
            }
        }
        //turn off unconf labels
        if (ITEMS_label_2.text=="null") 
            {
                // Each "null" caption is blanked and its field hidden, but the field still holds
                // the record's value and saveItemData still writes it.
                ITEMS_label_2.text = "";
                ITEMS_2.gameObject.SetActive(false);
            }
        if (ITEMS_label_3.text=="null") 
            {
                ITEMS_label_3.text = ""; 
                ITEMS_3.gameObject.SetActive(false);
            }
        if (ITEMS_label_4.text=="null") 
            {
                ITEMS_label_4.text = ""; 
                ITEMS_4.gameObject.SetActive(false);
            }
        if (ITEMS_label_5.text=="null") 
            {
                ITEMS_label_5.text = ""; 
                ITEMS_5.gameObject.SetActive(false);
            }
        if (ITEMS_label_6.text=="null") 
            {
                ITEMS_label_6.text = ""; 
                ITEMS_6.gameObject.SetActive(false);
            }
        if (ITEMS_label_7.text=="null") 
            {
                ITEMS_label_7.text = ""; 
                ITEMS_7.gameObject.SetActive(false);
            }
        if (ITEMS_label_8.text=="null") 
            {
                ITEMS_label_8.text = ""; 
                ITEMS_8.gameObject.SetActive(false);
            }
        if (ITEMS_label_9.text=="null") 
            {
                ITEMS_label_9.text = ""; 
                ITEMS_9.gameObject.SetActive(false);
            }
        if (ITEMS_label_10.text=="null") 
            {
                ITEMS_label_10.text = ""; 
                ITEMS_10.gameObject.SetActive(false);
            }
        
        

    }
    /// <summary>
    /// Shows the saving panel with the item's name and icon, then runs saveItemData after 0.25
    /// seconds, which leaves frames for the panel to be drawn before the file work.
    /// </summary>
    public void saveBox()
    {
        SAVING_box.SetActive(true);
        SAVE_itemname.text = ITEMS_name.text;
        SAVE_image.texture = ITEMS_icon_image.texture;
        Invoke("saveItemData",0.25f);
    }
    /// <summary>
    /// Rebuilds the whole file text line by line, then updates the record in memory, writes the
    /// file and refreshes the list.
    /// </summary>
    public void saveItemData()
    {
        string[] ff = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/items/items_database.txt");
        string rawData = "";
        foreach (var line in ff)
        {
            // Every line whose tab-stripped text equals EDIT_RAW is replaced; other lines keep
            // their tabs. All lines are rejoined with CRLF.
            if (line.Replace("\t", "") == EDIT_RAW)
            {
                // The written category is the record's value from before this save, not the
                // category box, and the field order matches the indexes DB_ITEM reads.
                rawData = rawData+
                        DBITEMS[EDIT_ID].DBcategory + ";"+
                        ITEMS_id.text + ";"+
                        ITEMS_name.text + ";" +
                        ITEMS_type.text + ";" +
                        ITEMS_class.text + ";" +
                        ITEMS_subclass.text + ";" +
                        ITEMS_image_filename.text + ";" + 
                        ITEMS_size.text + ";" +
                        ITEMS_baseprice.text + ";";
                        rawData = rawData+
                        ITEMS_prefabid.text + ";" + 
                        ITEMS_level.text + ";" + 
                        ITEMS_mode.text + ";" + 
                        ITEMS_stackable.text + ";" +
                        ITEMS_2.text + ";" +
                        ITEMS_3.text + ";" +
                        ITEMS_4.text + ";" +
                        ITEMS_5.text + ";" +
                        ITEMS_6.text + ";" +
                        ITEMS_7.text + ";" +
                        ITEMS_8.text + ";" +
                        ITEMS_9.text + ";" +
                        ITEMS_10.text + ";" +
                        ITEMS_desc.text + "\r\n";
                    
            } else {
                rawData = rawData +line +"\r\n";
            }
        }

        //finish save  so include the new edited line
        string difData = DBITEMS[EDIT_ID].DBcategory + ";"+
                        ITEMS_id.text + ";"+
                        ITEMS_name.text + ";" +
                        ITEMS_type.text + ";" +
                        ITEMS_class.text + ";" +
                        ITEMS_subclass.text + ";" +
                        ITEMS_image_filename.text + ";" + 
                        ITEMS_size.text + ";" +
                        ITEMS_baseprice.text + ";";
        // difData is the same replacement line without the line break; it becomes the record's
        // DBrawdata and the new EDIT_RAW, matching what the file will hold.
        difData = difData+
                        ITEMS_prefabid.text + ";" + 
                        ITEMS_level.text + ";" + 
                        ITEMS_mode.text + ";" + 
                        ITEMS_stackable.text + ";" +
                        ITEMS_2.text + ";" +
                        ITEMS_3.text + ";" +
                        ITEMS_4.text + ";" +
                        ITEMS_5.text + ";" +
                        ITEMS_6.text + ";" +
                        ITEMS_7.text + ";" +
                        ITEMS_8.text + ";" +
                        ITEMS_9.text + ";" +
                        ITEMS_10.text + ";" +
                        ITEMS_desc.text;
        


        // A parse failure below throws before WriteAllText, so the file stays unchanged and the
        // saving panel stays visible.
        if (EDIT_ID>-1)
        {
            DBITEMS[EDIT_ID].DBcategory = ITEMS_category.text;
            // DBid can change here while the record stays in slot EDIT_ID; the next loadDBfile
            // places it at the slot of its new id.
            DBITEMS[EDIT_ID].DBid = int.Parse(ITEMS_id.text);
            DBITEMS[EDIT_ID].DBname = ITEMS_name.text;
            DBITEMS[EDIT_ID].DBtype = ITEMS_type.text;
            DBITEMS[EDIT_ID].DBclass = ITEMS_class.text;
            DBITEMS[EDIT_ID].DBsubclass = ITEMS_subclass.text;
            DBITEMS[EDIT_ID].DBimage = ITEMS_image_filename.text;
            DBITEMS[EDIT_ID].DBsize = float.Parse(ITEMS_size.text);
            DBITEMS[EDIT_ID].DBbaseprice= float.Parse(ITEMS_baseprice.text);
            DBITEMS[EDIT_ID].DBprefab_id  = int.Parse(ITEMS_prefabid.text);
            DBITEMS[EDIT_ID].DBlevel  = int.Parse(ITEMS_level.text); 
            DBITEMS[EDIT_ID].DBmode= ITEMS_mode.text;
            // bool.Parse accepts True or False in any letter case, matching the text ToString
            // produced when the panel was filled.
            DBITEMS[EDIT_ID].DBis_stackable= bool.Parse(ITEMS_stackable.text);
            DBITEMS[EDIT_ID].DBvalue_2= ITEMS_2.text;
            DBITEMS[EDIT_ID].DBvalue_3= ITEMS_3.text;
            DBITEMS[EDIT_ID].DBvalue_4= ITEMS_4.text;
            DBITEMS[EDIT_ID].DBvalue_5= ITEMS_5.text;
            DBITEMS[EDIT_ID].DBvalue_6= ITEMS_6.text;
            DBITEMS[EDIT_ID].DBvalue_7= ITEMS_7.text;
            DBITEMS[EDIT_ID].DBvalue_8= ITEMS_8.text;
            DBITEMS[EDIT_ID].DBvalue_9= ITEMS_9.text;
            DBITEMS[EDIT_ID].DBvalue_10= ITEMS_10.text;
            DBITEMS[EDIT_ID].DBdesc= ITEMS_desc.text;
             DBITEMS[EDIT_ID].DBrawdata = difData;
            EDIT_RAW = difData;

            


        }
        // Overwrites the whole file with the rebuilt text; if no line matched EDIT_RAW, only the
        // line endings can differ from before.
        System.IO.File.WriteAllText(Application.dataPath + "/MOD/items/items_database.txt",  rawData);

         SAVING_box.SetActive(false);
        loadItemsList();
                    
        

    }
    /// <summary>
    /// Texture2D.LoadImage resizes the 2x2 texture to the decoded image's size. Returns null when
    /// the file is missing, and openItemDetails assigns that straight to the icon.
    /// </summary>
    public Texture2D loadImage(string image)
    {
        string filex = Application.dataPath + "/MOD/items/"+image ;
        Texture2D tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
        if (System.IO.File.Exists(filex))
        {
            byte[] bytes = System.IO.File.ReadAllBytes(filex);
            tex.LoadImage(bytes);
            return tex;
        }
        else
        {
            return null;
        }
        
    }
    /// <summary>
    /// Call at the start of a drag, then dragBox on each move with the same transform.
    /// SetSiblingIndex(100) moves the box toward the end of its parent's children, and Unity UI
    /// draws later siblings on top.
    /// </summary>
    public void dragOffset(Transform box_transform)
    {
        //move box to front
        box_transform.SetSiblingIndex(100);

        //calculate the offset to center of mouse 
        Vector2 nativeMouse = new Vector2(Input.mousePosition.x-Screen.width/2, Input.mousePosition.y-Screen.height/2);
        // The mouse is taken relative to the screen centre using integer halves. On a 1920x1080
        // screen a mouse at (1160, 640) gives (200, 100); with the box at (150, 80) the offset is
        // (-50, -20).
        DRAGBOX_offset = new Vector2(box_transform.localPosition.x, box_transform.localPosition.y) - nativeMouse;
    }
    /// <summary>
    /// Keeps the grab point under the pointer: continuing the example, a mouse at (1260, 640) gives
    /// (300, 100), so the box moves to (250, 80). This tracks the pointer only when local units
    /// equal screen pixels around the screen centre.
    /// </summary>
    public void dragBox(Transform box_transform)
    {
        Vector2 nativeMouse = new Vector2(Input.mousePosition.x-Screen.width/2, Input.mousePosition.y-Screen.height/2);
        box_transform.localPosition = nativeMouse + DRAGBOX_offset;
    }
    


}
/// <summary>
/// One item record parsed from a line of the items file; DBqty and DBprice_modifier come from the
/// caller, not the line.
/// </summary>
public class DB_ITEM
{
    public string DBrawdata;
    public string DBcategory;
	public int DBid;
	public string DBname ;
	public string DBtype ;
	public string DBclass;
	public string DBsubclass;
	public string DBimage;
	public float DBsize ;
	public float DBbaseprice ;
	public int DBprefab_id;
	public int DBlevel ;
	public string DBmode ;
	public bool DBis_stackable;
    public string DBvalue_2 ;
    public string DBvalue_3 ;
    public string DBvalue_4 ;
    public string DBvalue_5 ;
    public string DBvalue_6 ;
    public string DBvalue_7 ;
    public string DBvalue_8 ;
    public string DBvalue_9 ;
    public string DBvalue_10 ;
    public string DBdesc;
    public int DBqty;
    public float DBprice_modifier;

/// <summary>
/// Needs at least 23 ';'-separated fields: fewer throw IndexOutOfRangeException, extra ones are
/// ignored, so a ';' inside the description cuts it short. int.Parse, float.Parse and bool.Parse
/// throw on malformed text, and float.Parse follows the current culture's decimal separator.
/// </summary>
public DB_ITEM(string raw_item_string,int qty, float price_modifier)
{ 
  
 string[] data = raw_item_string.Split(';');
  DBrawdata = raw_item_string;
  //load column value for each line into our array
  DBcategory = data[0];
  DBid = int.Parse(data[1]);
  DBname = data[2];
  DBtype = data[3];
  DBclass = data[4];
  DBsubclass = data[5];
  DBimage = data[6];
  DBsize = float.Parse(data[7]);
  DBbaseprice = float.Parse(data[8]);
  DBprefab_id  = int.Parse(data[9]);
  DBlevel  = int.Parse(data[10]); 
  DBmode =data[11];
  DBis_stackable= bool.Parse(data[12]);
  // Indexes 13 to 21 fill DBvalue_2 to DBvalue_10, whose captions in the editor depend on the
  // item's type.
  DBvalue_2=data[13];
  DBvalue_3=data[14];
  DBvalue_4=data[15];
  DBvalue_5=data[16];
  DBvalue_6=data[17];
  DBvalue_7=data[18];
  DBvalue_8=data[19];
  DBvalue_9=data[20];
  DBvalue_10=data[21];

  DBdesc=data[22];
  DBqty=qty;
  DBprice_modifier = price_modifier;
}

}
