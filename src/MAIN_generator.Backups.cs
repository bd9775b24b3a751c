/*
 * Creates and restores zip backups of the current save folder, and rebuilds that save's
 * special-item database file. makeSaveBackup zips the folder under MOD/saves; loadSaveBackup
 * starts a coroutine that extracts the newest matching zip to a temporary folder, swaps it in for
 * the live save folder, deletes the temporary folder and then calls loadSavedGame.
 * pruneSpecialsDatabase scans sector crates, station items and ship or merc files for item IDs of
 * 4000 or more that have a GlobalDatabase.DBITEMS entry, collects each ID once, and writes their
 * raw data to player_database.txt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public partial class MAIN_generator : MonoBehaviour
{
    //LevelData
    public string[] JUMP_index = new string[10];

    //STATION
    public List<DATABASE_ITEM> STATION_market_inventory = new List<DATABASE_ITEM>();
    public void makeSaveBackup()
    {   
        string sourcedir = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder;
        // F0 rounds playtime to a whole number, so 1234.6 becomes "backup_1235_" plus the folder
        // name; if a zip with that name already exists, CreateFromDirectory throws instead of
        // overwriting.
        string savepath = Application.dataPath + "/MOD/saves/" + "backup_" + GlobalVars.PLAYER_playtime.ToString("F0") + "_" + GlobalVars.GAME_savegame_folder + ".zip";

        // Passing true stores entries under a top-level folder named after the save folder, which
        // is the path loadSaveBackupDO moves out of the extracted copy.
        System.IO.Compression.ZipFile.CreateFromDirectory(sourcedir, savepath, System.IO.Compression.CompressionLevel.Fastest, true);
    }

    public void loadSaveBackup()
    {
        StartCoroutine(loadSaveBackupDO());
    }

    IEnumerator loadSaveBackupDO()
    {


        //read the save: the newest backup makeSaveBackup wrote for this pilot.
        string extractPath = Application.dataPath + "/MOD/saves/" + "backup_temp";
        // The pattern matches only this save's backups; with none found the array is empty and the
        // index below throws.
        string[] backups = Directory.GetFiles(Application.dataPath + "/MOD/saves/", "backup_*_" + GlobalVars.GAME_savegame_folder + ".zip");
        // Sorts oldest to newest by write time, so the last element is the newest; sorting by name
        // would put backup_900 after backup_1000.
        Array.Sort(backups, (a, b) => File.GetLastWriteTime(a).CompareTo(File.GetLastWriteTime(b)));
        // ExtractToDirectory throws if a file it would write already exists in backup_temp.
        System.IO.Compression.ZipFile.ExtractToDirectory(backups[backups.Length - 1], extractPath);
        // WaitForSeconds uses scaled time, so each step waits a quarter second of game time and
        // never resumes while timeScale is zero.
        yield return new WaitForSeconds(0.25f);


        // The live folder is removed first because Directory.Move fails when the destination
        // exists.
        System.IO.Directory.Delete(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder, true);
        yield return new WaitForSeconds(0.25f);
        System.IO.Directory.Move(extractPath + "/" + GlobalVars.GAME_savegame_folder, Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder);
        yield return new WaitForSeconds(0.25f);
        //cleanup

        System.IO.Directory.Delete(extractPath, true);
        yield return new WaitForSeconds(0.25f);
        // Reloads only after the restored folder is in place and the temporary copy is gone.
        loadSavedGame();

    }

    //SH SPECIALS
    // scans the game save for the save's inventoried speciality items and writes their database entries to the speciality database savefile (player_database.txt).
    public void pruneSpecialsDatabase()
    {
        //obtains the IDs of (unique) speciality items inventoried in the game save : 
        List<int> specialInventoried = new List<int>();
        /// SECTORS
        DirectoryInfo dir0 = new DirectoryInfo(Application.dataPath + "/MOD/saves/" + @GlobalVars.GAME_savegame_folder + "/sectors/");
        FileInfo[] info0 = dir0.GetFiles("*.txt");
        foreach (FileInfo f in info0)
        {
            string pl = Path.GetFileName(f.Name);
            {
                foreach (string line in File.ReadAllLines(Application.dataPath + "/MOD/saves/" + @GlobalVars.GAME_savegame_folder + "/sectors/" + pl))
                {
                    string[] sep = line.Split(new char[] { ';' });
                    // In CRATE lines field 15 holds comma-separated entries whose text before the
                    // first # is an item ID; a line with fewer than 16 fields throws here.
                    if (sep[0] == "CRATE")
                    {
                        if (sep[15] != null && sep[15] != "")
                        {
                            foreach (string points in sep[15].Split(new char[] { ',' }))
                            {
                                if (points != null && points != "")
                                {
                                    string[] sep2 = points.Split(new char[] { '#' });
                                    // IDs of 4000 and above count as special items; int.Parse
                                    // throws on a non-numeric ID.
                                    if (int.Parse(sep2[0]) >= 4000)
                                    {
                                        int id = int.Parse(sep2[0]);
                                        if (GlobalDatabase.DBITEMS[id] != null)
                                        {
                                            bool exists = false;
                                            // The linear check keeps the list free of duplicates
                                            // and in first-seen order, which is the order written
                                            // out.
                                            foreach (int n in specialInventoried) { if (n == id) { exists = true; break; } }
                                            if (!exists) { specialInventoried.Add(id); }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }            
        }

        /// STATIONS
        DirectoryInfo dir1 = new DirectoryInfo(Application.dataPath + "/MOD/saves/" + @GlobalVars.GAME_savegame_folder + "/stations/");
        FileInfo[] info1 = dir1.GetFiles("*.txt");
        foreach (FileInfo fileInfo in info1)
        {
            string file = Path.GetFileName(fileInfo.Name);
            if (File.Exists(Application.dataPath + "/MOD/saves/" + @GlobalVars.GAME_savegame_folder + "/stations/" + file))
                {
                foreach (string line in File.ReadAllLines(Application.dataPath + "/MOD/saves/" + @GlobalVars.GAME_savegame_folder + "/stations/" + file))
                {
                    if (line != null && line != "")
                    {
                        string[] usedata = line.Split(new char[] { ';' });
                        // ITEM and STORAGE lines carry the item ID in field 1.
                        if (usedata[0] == "ITEM" || usedata[0] == "STORAGE")
                        {
                            if (int.Parse(usedata[1]) >= 4000)
                            {
                                int id = int.Parse(usedata[1]);
                                if (GlobalDatabase.DBITEMS[id] != null)
                                {
                                    bool exists = false;
                                    foreach (int n in specialInventoried) { if (n == id) { exists = true; break; } }
                                    if (!exists) { specialInventoried.Add(int.Parse(usedata[1])); }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// SHIP
        foreach (string line in File.ReadAllLines(Application.dataPath + "/MOD/saves/" + @GlobalVars.GAME_savegame_folder + "/player_data.txt"))
        {
            string[] usedata = line.Split(new char[] { ';' });
            // SHIP and MERC lines carry, in field 1, a file path appended to Application.dataPath;
            // missing files are skipped.
            if (usedata[0] == "SHIP" || usedata[0] == "MERC")
            {
                if (File.Exists(Application.dataPath + @usedata[1]))
                {
                    foreach (string line2 in File.ReadAllLines(Application.dataPath + @usedata[1]))
                    {
                        if (line2 != null && line2 != "")
                        {
                            string[] usedata2 = line2.Split(new char[] { ';' });
                            // MODULE, PMODULE and CARGO lines carry the item ID in field 2.
                            if (usedata2[0] == "MODULE" || usedata2[0] == "PMODULE" || usedata2[0] == "CARGO")
                            {
                                if (int.Parse(usedata2[2]) >= 4000)
                                {
                                    int id = int.Parse(usedata2[2]);
                                    if (GlobalDatabase.DBITEMS[id] != null)
                                    {
                                        bool exists = false;
                                        foreach (int n in specialInventoried) { if (n == id) { exists = true; break; } }
                                        if (!exists) { specialInventoried.Add(int.Parse(usedata2[2])); }
                                    }
                                }
                            }
                        }
                    }                        
                }
            }
        }            
        //writes the new player_database.txt
        string newplayerdb = "// SPECIAL ITEMS DATABASE " + "\r\n";
        // Entries come out in scan order: sectors, then stations, then ships.
        foreach (int i in specialInventoried)
        {
            newplayerdb += GlobalDatabase.DBITEMS[i].DBrawdata + "\r\n";
        }

        // Overwrites the previous file; if no special items were found it holds only the header
        // line.
        File.WriteAllText(Application.dataPath + "/MOD/saves/" + @GlobalVars.GAME_savegame_folder + "/player_database.txt", newplayerdb);

    }

}
