/*
 * Parses one semicolon-separated script line into typed fields, keeping the raw text and the
 * caller's line number. Fields 1 and 4 are integers and fields 2 and 3 are text. Fields 5 to 12
 * are up to eight optional values, fields 13 and 14 are optional float positions, and field 0 is
 * not read.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = System.Random;

public class SCRIPTING_LINE
{
    public string SLrawdata;
    public int SLline;
    public int SLid;
    public string SLlabel;
    public string SLcommand;
    public int SLchain;
    public string SLvalue_1;
    public string SLvalue_2;
    public string SLvalue_3;
    public string SLvalue_4;
    public string SLvalue_5;
    public string SLvalue_6;
    public string SLvalue_7;
    public string SLvalue_8;
    public float SLxpos;
    public float SLypos;

    /// <summary>
    /// Fewer than five fields throws IndexOutOfRangeException, and non-numeric fields 1 or 4 make
    /// int.Parse throw.
    /// </summary>
    public SCRIPTING_LINE(int line_id, string raw_item_string)
    {
        string[] parse = raw_item_string.Split(';');

        SLrawdata = raw_item_string;
        SLline = line_id;
        SLid = int.Parse(parse[1]);
        SLlabel = parse[2];
        SLcommand = parse[3];
        SLchain = int.Parse(parse[4]);

        if (parse.Length > 5)
        {
            SLvalue_1 = parse[5];
        }
        else
        {
            // Absent values become the literal string "null", so these fields never hold a null
            // reference.
            SLvalue_1 = "null";
        }

        if (parse.Length > 6)
        {
            SLvalue_2 = parse[6];
        }
        else
        {
            SLvalue_2 = "null";
        }
        
        if (parse.Length > 7)
        {
            SLvalue_3 = parse[7];
        }
        else
        {
            SLvalue_3 = "null";
        }
        
        if (parse.Length > 8)
        {
            SLvalue_4 = parse[8];
        }
        else
        {
            SLvalue_4 = "null";
        }
        
        if (parse.Length > 9)
        {
            SLvalue_5 = parse[9];
        }
        else
        {
            SLvalue_5 = "null";
        }
        
        if (parse.Length > 10)
        {
            SLvalue_6 = parse[10];
        }
        else
        {
            SLvalue_6 = "null";
        }
        
        if (parse.Length > 11)
        {
            SLvalue_7 = parse[11];
        }
        else
        {
            SLvalue_7 = "null";
        }
        
        if (parse.Length > 12)
        {
            SLvalue_8 = parse[12];
        }
        else
        {
            SLvalue_8 = "null";
        }

        if (parse.Length > 13)
        {
            // float.Parse uses the current culture's decimal separator; absent positions default
            // to 0.
            SLxpos = float.Parse(parse[13]);
        }
        else
        {
            SLxpos = 0.0f;
        }
        
        if (parse.Length > 14)
        {
            SLypos = float.Parse(parse[14]);
        }
        else
        {
            SLypos = 0.0f;
        }
    }
}
