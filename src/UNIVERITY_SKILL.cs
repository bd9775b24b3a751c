/// <summary>
/// Parses one semicolon-separated skill record into typed public fields, keeping the raw string and
/// a caller-supplied price modifier. Field 0 is never stored; fields 1 to 22 map in order, with id,
/// points and level parsed as ints and base price, value and train time as floats.
/// </summary>
public class UNIVERITY_SKILL
{
    public string SKILLrawdata;
    public int SKILLid = 0;
    public string SKILLname;
    public string SKILLtype;
    public string SKILLclass;
    public string SKILLsubclass;
    public string SKILLfaction;
    public string SKILLimage;
    public float SKILLbaseprice = 0f;
    public int SKILLpoints = 0;
    public int SKILLlevel = 0;
    public string SKILLeffect;
    public float SKILLvalue = 0f;
    public float SKILLtraintime = 0f;
    public string SKILLrequirments;
    public string SKILL_15;
    public string SKILL_16;
    public string SKILL_17;
    public string SKILL_18;
    public string SKILL_19;
    public string SKILL_20;
    public string SKILL_21;
    public string SKILLdesc;
    public float SKILLpricemod = 0f;

    /// <summary>
    /// The record needs at least 23 fields or an index lookup throws IndexOutOfRangeException; a
    /// malformed number throws FormatException, and extra trailing fields are ignored.
    /// </summary>
    public UNIVERITY_SKILL(string raw_item_string, float pricemod)
    {   
        // Split keeps empty entries, so an empty field still takes its slot and later fields do
        // not shift.
        string[] split =raw_item_string.Split(';');

        SKILLrawdata = raw_item_string;
        SKILLid = int.Parse(split[1]);
        SKILLname = split[2];
        SKILLtype = split[3];
        SKILLclass = split[4];
        SKILLsubclass = split[5];
        SKILLfaction = split[6];
        SKILLimage = split[7];
        SKILLbaseprice = float.Parse(split[8]);
        SKILLpoints = int.Parse(split[9]);
        SKILLlevel = int.Parse(split[10]);
        SKILLeffect = split[11];
        SKILLvalue = float.Parse(split[12]);
        SKILLtraintime = float.Parse(split[13]);
        SKILLrequirments = split[14];
        SKILL_15 = split[15];
        SKILL_16 = split[16];
        SKILL_17 = split[17];
        SKILL_18 = split[18];
        SKILL_19 = split[19];
        SKILL_20 = split[20];
        SKILL_21 = split[21];
        SKILLdesc = split[22];
        SKILLpricemod = pricemod;
    }
}
