/// <summary>
/// Parses one semicolon-separated item record into typed public fields, keeping the raw string next
/// to them and adding a caller-supplied quantity and price modifier. Fields 0 to 22 map in order;
/// id, prefab id and level go through int.Parse, size and base price through float.Parse, and the
/// stackable flag through bool.Parse.
/// </summary>
public class MARKET_ITEM 
{
    public string DBrawdata;
    public string DBcategory;
    public int DBid = 0;
    public string DBname;
    public string DBtype;
    public string DBclass;
    public string DBsubclass;
    public string DBimage;
    public float DBsize = 0f;
    public float DBbaseprice = 0f;
    public int DBprefab_id = 0;
    public int DBlevel = 0;
    public string DBmode;
    public bool DBis_stackable = false; 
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
    public int DBqty = 0;
    public float DBprice_modifier = 0f;

    /// <summary>
    /// The record needs at least 23 fields; fewer makes an index lookup throw
    /// IndexOutOfRangeException, and extra trailing fields are ignored. A malformed number, or a
    /// flag that is not True or False in any letter case, throws FormatException, so no partly
    /// filled item is returned.
    /// </summary>
    public MARKET_ITEM(string raw_item_string, int qty, float price_modifier)
    {   
        // Split keeps empty entries, so "a;;b" gives an empty string in the middle slot and later
        // fields do not shift.
        string[] split =raw_item_string.Split(';');

        DBrawdata = raw_item_string;
        DBcategory = split[0];
        DBid = int.Parse(split[1]);
        DBname = split[2];
        DBtype = split[3];
        DBclass = split[4];
        DBsubclass = split[5];
        DBimage = split[6];
        DBsize = float.Parse(split[7]);
        DBbaseprice = float.Parse(split[8]);
        DBprefab_id = int.Parse(split[9]);
        DBlevel = int.Parse(split[10]);
        DBmode = split[11];
        DBis_stackable = bool.Parse(split[12]);
        DBvalue_2 = split[13];
        DBvalue_3 = split[14];
        DBvalue_4 = split[15];
        DBvalue_5 = split[16];
        DBvalue_6 = split[17];
        DBvalue_7 = split[18];
        DBvalue_8 = split[19];
        DBvalue_9 = split[20];
        DBvalue_10 = split[21];
        DBdesc = split[22];
        DBqty = qty;
        DBprice_modifier = price_modifier;
    }
}
