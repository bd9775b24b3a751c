/*
 * Builds an item record from a semicolon-separated row of at least 23 fields, plus the caller's
 * quantity, price modifier and locker. Fixed fields are parsed by position, then two values are
 * derived: DBspecial comes from the fifth comma-separated part of DBvalue_10, and DBvalue_4 is
 * rounded for some modules. DBprice_current starts at the base price, and the two game-object
 * slots start null for other code to fill.
 */
using UnityEngine;

public class DATABASE_ITEM
{
    public string DBrawdata;
    public string DBcategory;
    public int DBid;
    public string DBname;
    public string DBtype;
    public string DBclass;
    public string DBsubclass;
    public string DBspecial;
    public string DBimage;
    public Texture2D DBimage_texture;
    public float DBsize;
    public float DBbaseprice;
    public int DBprefab_id;
    public int DBlevel;
    public string DBmode;
    public bool DBis_stackable;
    public bool DBis_locked;
    public string DBvalue_2;
    public string DBvalue_3;
    public string DBvalue_4;
    public string DBvalue_5;
    public string DBvalue_6;
    public string DBvalue_7;
    public string DBvalue_8;
    public string DBvalue_9;
    public string DBvalue_10;
    public string DBdesc;
    public int DBqty;
    public float DBprice_modifier;
    public float DBprice_current;
    public GameObject DBgameobject;
    public GameObject DBgameobject_btn;
    public string DBlocker;

    public DATABASE_ITEM(string raw_item_string, int qty, float price_modifier, string locker)
    {
        string[] t_item_array = raw_item_string.Split(';');
        DBrawdata = raw_item_string;
        // Unlike most other row types here, index 0 is kept, as the category. bool.Parse on field
        // 12 accepts only true or false in any letter case, and throws on anything else.
        DBcategory = t_item_array[0];
        DBid = int.Parse(t_item_array[1]);
        DBname = t_item_array[2];
        DBtype = t_item_array[3];
        DBclass = t_item_array[4];
        DBsubclass = t_item_array[5];
        DBimage = t_item_array[6];
        DBsize = float.Parse(t_item_array[7]);
        DBbaseprice = float.Parse(t_item_array[8]);
        DBprefab_id = int.Parse(t_item_array[9]);
        DBlevel = int.Parse(t_item_array[10]);
        DBmode = t_item_array[11];
        DBis_stackable = bool.Parse(t_item_array[12]);
        DBvalue_2 = t_item_array[13];
        DBvalue_3 = t_item_array[14];
        DBvalue_4 = t_item_array[15];
        DBvalue_5 = t_item_array[16];
        DBvalue_6 = t_item_array[17];
        DBvalue_7 = t_item_array[18];
        DBvalue_8 = t_item_array[19];
        DBvalue_9 = t_item_array[20];
        DBvalue_10 = t_item_array[21];
        DBdesc = t_item_array[22];
        DBgameobject = null;  // container for when item is equipped
        DBgameobject_btn = null;  // container for item button
        DBis_locked = false;
        DBqty = qty;
        DBprice_modifier = price_modifier;
        DBprice_current = DBbaseprice;
        DBlocker = "";

        // DBspecial is set only when DBvalue_10 has exactly five comma parts and the fifth is
        // longer than one character. For example, "a,b,c,d,fire" gives "fire", while "a,b,c,d,x"
        // or a four-part value gives "default".
        string[] t_special_array = DBvalue_10.Split(',');

        if (t_special_array.Length == 5 )
        {
            if (t_special_array[4].Length > 1)
            {
                DBspecial = t_special_array[4];
            }
            else
            {
                DBspecial = "default";
            }
        }
        else
        {
            DBspecial = "default";
        }

        // Crew modules (ID >= 4000) round their target and command bonuses up to a whole number.
        if (DBid >= 4000 && DBcategory == "PMODULE")
        {
            if (DBvalue_3 == "Max Targets" || DBvalue_3 == "Max Command")
            {
                // For example, "2.3" is rounded up to 3 and written back as "3.0". float.Parse
                // throws if DBvalue_4 is not numeric.
                DBvalue_4 = Mathf.CeilToInt(float.Parse(DBvalue_4)).ToString("F1");
            }
        }

        // An empty locker leaves DBlocker at the empty string set above.
        if (locker != "")
        {
            DBlocker = locker;
        }

    }

}
