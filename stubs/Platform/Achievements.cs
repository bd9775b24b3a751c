// Stands in for the store SDK objects the pilot panel asks for achievements (STEAM_cmd for Steam,
// GogGalaxyManager for GOG). A plain stand-in written from the game's calls: each one only
// records the achievement names asked.
using System.Collections.Generic;
using UnityEngine;

public class STEAM_cmd : MonoBehaviour
{
    public static List<string> asked = new List<string>();

    public void getAchievement(string name) { asked.Add(name); }
}

public class GogGalaxyManager : MonoBehaviour
{
    public static List<string> asked = new List<string>();

    public void getAchievement(string name) { asked.Add(name); }
}
