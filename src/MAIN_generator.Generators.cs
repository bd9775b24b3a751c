/*
 * Generates random content from fixed word lists and the game's global item, sector and station
 * data, and makes small game-control calls such as screenshots and quitting. Most methods work on
 * semicolon-separated text files under Application.dataPath + "/MOD". Each such file is read
 * whole, rebuilt as a string and written back over itself. Mission creation is handed to the
 * MAIN_missions component, and NPC and resource objects are created from GlobalPrefabs. Shared
 * values come from GlobalVars, for example the save folder, the player's station and sector, and
 * the mission rate. The methods do not call one another, except that the two public starters run
 * their coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.IO.Compression;
using System;

public partial class MAIN_generator : MonoBehaviour {

	/// <summary>
	/// Returns a random name for the given nametype by joining syllables from the comma-separated
	/// word list. Unity's integer Random.Range excludes its upper bound. Any nametype that no
	/// branch matches returns the empty string.
	/// </summary>
	public string nameGenerator(string nametype){

		string base_words = "an,ah,aj,as,ast,ate,ar,ars,ak,al,am,ao,ba,be,bo,bun,bue,bac,bar,beck,bira,bid,bru,bel,bem,bin,bor,baz,cor,ca,cee,co,cou,coo,cae,cie,dee,do,da,dae,doe,des,die,due,ea,ei,ero,eno,emi,fa,fo,fu,fe,fi,foe,fae,fon,fei,fie,fou,go,ga,gen,got,gore,gale,gee,hom,hin,has,hore,hea,ino,ile,ils,imes,jo,jan,jag,joh,jid,jel,kol,kin,kom,kee,kile,kadd,lom,la,low,lel,las,les,lei,lea,mo,ma,me,mi,mel,mad,mos,mes,no,na,ne,ni,nuh,op,oa,oi,ou,pi,pa,poe,pad,pea,pae,pei,qo,qa,qe,qu,qi,ro,ra,res,ri,rib,ron,ris,se,sa,so,si,sed,sad,sih,sip,ser,sev,siv,saw,sed,to,ta,ti,tu,tel,tim,tad,taf,taj,uo,ue,ve,vo,vi,vel,vak,ves,vis,ved,vaj,we,wo,wa,wen,whe,wha,whi,whea,who,xo,xi,xa,xe,xen,xad,xon,xul,yo,yi,ya,yan,yel,yer,yit,you,zo,za,ze,zae,zeta,zan,zeno,zils,ada,fer,far,dale,dorn,mole,mast,bast,fast,past,rast,rest,wit,gilla,demi,nostra,nortis,nalia,nine,jalis,janco,locki,lindo,bino,reno,weli,port,fall,vila";

		string base_names = "Organization,Enterprise,Factory,Warehouse,Station,Post,Sentry,Jobsite,Plant,League,Base,Project,Center,Hub,Headquaters";

		string base_titles = "Privateer,Rookie,Leader,Sir,Mr.,Enforcer,Father,Bishop,Ensign,Private,Captain,Lieutenant,Major,Colonel,General,Officer,Commander,Foreman,Liaison,Senator,Overseer,Czar,Scribe,Accountant,Watchman,Professor,Doctor,Govenor,Major,Chairman,Laborer,Miner,Engineer,Fabricator,Entertainer";

		string[] words = base_words.Split(new string[]{","},System.StringSplitOptions.None);
		string[] names = base_names.Split(new string[]{","},System.StringSplitOptions.None);
		string[] titles = base_titles.Split(new string[]{","},System.StringSplitOptions.None);

		string n = "";

		// Joins 1 to 3 syllables, each picked by an index from 0 to words.Length-2. For example,
		// "co" + "ran" gives "coran", which is then capitalized to "Coran".
		if(nametype == "station_name"){
			int rnd = UnityEngine.Random.Range(1,4);
			for (int i = 0; i < rnd; i++) { 
				int rnd2 = UnityEngine.Random.Range(0,words.Length-1);
				n = n + words[rnd2]; 
			}
			// The string always has at least one syllable here, so a[0] exists.
			char[] a = n.ToCharArray();
        	a[0] = char.ToUpper(a[0]);
			n = new string(a);
		}

		// Picks a single facility noun such as "Station", using an index from 0 to names.Length-2.
		if(nametype == "station_type"){
			int rnd2 = UnityEngine.Random.Range(0,names.Length-1);
			n = n + names[rnd2];
		}
		
		if(nametype == "npc_name"){
			// Random.Range(2,3) always returns 2, so the first part always has two syllables. The
			// second part gets 2 or 3.
			int rnd1 = UnityEngine.Random.Range(2,3);
			int rnd2 = UnityEngine.Random.Range(2,4);
			string na = "";

			for (int i = 0; i < rnd1; i++) { 
				int rnd3 = UnityEngine.Random.Range(0,words.Length-1);
				n = n + words[rnd3]; 
			}
			char[] a = n.ToCharArray();
        	a[0] = char.ToUpper(a[0]);
			n = new string(a);

			for (int i2 = 0; i2 < rnd2; i2++) { 
				int rnd32 = UnityEngine.Random.Range(0,words.Length-1);
				na = na + words[rnd32]; 
			}
			char[] b = na.ToCharArray();
        	b[0] = char.ToUpper(b[0]);
			na = new string(b);
			n = n + " " + na;

			// Unlike the syllable picks, this index covers the whole titles array. "Major" appears
			// twice in the list, so it is drawn about twice as often as other titles.
			int rnd2t = UnityEngine.Random.Range(0,titles.Length);
			n = titles[rnd2t] + " " + n;
		}
		// Builds the same two capitalized parts as "npc_name" but puts no title in front.
		if(nametype == "npc_name_nt"){
			int rnd1 = UnityEngine.Random.Range(2,3);
			int rnd2 = UnityEngine.Random.Range(2,4);
			string na = "";

			for (int i = 0; i < rnd1; i++) { 
				int rnd3 = UnityEngine.Random.Range(0,words.Length-1);
				n = n + words[rnd3]; 
			}
			char[] a = n.ToCharArray();
        	a[0] = char.ToUpper(a[0]);
			n = new string(a);

			for (int i2 = 0; i2 < rnd2; i2++) { 
				int rnd32 = UnityEngine.Random.Range(0,words.Length-1);
				na = na + words[rnd32]; 
			}
			char[] b = na.ToCharArray();
        	b[0] = char.ToUpper(b[0]);
			na = new string(b);
			n = n + " " + na;
		}

		return n;

	}
	/// <summary>
	/// Builds a dash-separated seed. It starts with a piece count of 2 to 4, then five numbers per
	/// piece, then an arc size and an arc value of 0 or 90. For example, count 2 with pieces
	/// (3,1,5,7,2) and (0,0,4,1,3) and an arc of (8,90) gives "2-3-1-5-7-2-0-0-4-1-3-8-90".
	/// </summary>
	public string exteriorStationSeedGenerator(){
		string output = "";
		int dung_amount = UnityEngine.Random.Range(2, 5);
		output = output + dung_amount.ToString();
		for (int i = 0; i < dung_amount; i++) {
			int dung_size = UnityEngine.Random.Range(0, 10);
			int dung_mesh_id = UnityEngine.Random.Range(0, 2);
			output = output + "-" + dung_size.ToString() + "-" + dung_mesh_id.ToString();
			int mod_1_size = UnityEngine.Random.Range(1, 8);
			int mod_1_dist = UnityEngine.Random.Range(0, 10);
			// The variable is reused, now drawn from 0 to 3 for the attached module instead of 0
			// to 1 for the piece.
			dung_mesh_id = UnityEngine.Random.Range(0, 4);
			output = output + "-" + mod_1_size.ToString() + "-" + mod_1_dist.ToString() + "-" + dung_mesh_id.ToString();
		}
		int arc_size = UnityEngine.Random.Range(0, 10);
		int arc_mesh_id = UnityEngine.Random.Range(0, 2) * 90;
		output = output + "-" + arc_size.ToString() + "-" + arc_mesh_id.ToString();
		return output;
	}
	/// <summary>
	/// Returns four dash-separated numbers: 3 to 5, 0 to 9, an angle of 0, 15, 30 or 45, and 0 to
	/// 9. For example, "4-7-30-2".
	/// </summary>
	public string interiorStationSeedGenerator(){
		int adj_amount = UnityEngine.Random.Range(3, 6);
		int int_size = UnityEngine.Random.Range(0, 10);
		int arc_angle = UnityEngine.Random.Range(0, 4) * 15;
		int arc_mesh_id = UnityEngine.Random.Range(0, 10);
		return adj_amount.ToString() + "-" + int_size.ToString() + "-" + arc_angle.ToString() + "-" + arc_mesh_id.ToString();
	}
	public void quitAstroxToDesktop(){
		Application.Quit();
	}
	/// <summary>
	/// Runs the capture as a coroutine because it has to wait across frames.
	/// </summary>
	public void takeScreenShot(bool uimode){
		StartCoroutine(CaptureScreen(uimode));
	}
	public IEnumerator CaptureScreen(bool uimode)
	{
		// Waits one frame before the canvas is hidden.
		yield return null;
		if(!uimode){
			UI_CANVAS.SetActive(false);
		}
		// Waits until the frame is fully rendered, so that the capture can show the scene without
		// the hidden UI.
		yield return new WaitForEndOfFrame();
		string timeStamp = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");
		// A supersize value of 1 means native resolution. The timestamp keeps file names unique
		// down to the second.
		ScreenCapture.CaptureScreenshot(Application.dataPath + "/MOD/screenshots/Astrox_Imperium_" + timeStamp + ".png", 1);
		// The canvas is turned back on in both modes, and the logo is always left hidden.
		UI_CANVAS.SetActive(true);
		UI_logo.SetActive(false);
	}

	public void generateMissionsInStations(){
		StartCoroutine(populateMissions());
	}
	/// <summary>
	/// Goes through every station file in the current save and rebuilds its missions block. It
	/// waits 0.1 seconds after each file, which spreads the disk work across frames.
	/// </summary>
	IEnumerator populateMissions(){
		string folder_path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/";
        DirectoryInfo dii = new DirectoryInfo(folder_path);
        FileInfo[] Files = dii.GetFiles("*.txt");
        int missions_generated = 0;
        foreach (FileInfo FInfo in Files) {
            string new_file = "";
            string file_name = Path.GetFileName(FInfo.Name);
            string[] lines = File.ReadAllLines(folder_path + file_name);
            bool mission_gen = false;
            foreach (string line in lines) {
                string[] line_val = line.Split(new[] { ";" }, StringSplitOptions.None);
                // Only the first "<MISSIONS>" line is replaced, by a new block with freshly
                // generated missions and a closing tag. Lines before it are copied unchanged.
                if(line_val[0] == "<MISSIONS>" && !mission_gen){
                    new_file = new_file + "<MISSIONS>" + "\r\n";
                    // Random.Range(1,2) always returns 1, so each station gets exactly one new
                    // mission attempt.
                    int rnd = UnityEngine.Random.Range(1,2);
                    for (int i = 0; i < rnd; i++) { 
                        string new_mission = this.MAIN_missions.GetComponent<MAIN_missions>().generateNewMission("random",0,0,(-1));
                        if(new_mission != "error"){
                            new_file = new_file + new_mission + "\r\n";
                        }

                        // This count goes up even when the generator returns "error" and nothing
                        // is written.
                        missions_generated++;
                    }
                    new_file = new_file + "</MISSIONS>" + "\r\n";
                    mission_gen = true;
                }else if(mission_gen){
                    if(line_val[0] != "<MISSIONS>" && line_val[0] != "</MISSIONS>" && line_val[0] != "MISSION"){
                        new_file = new_file + line + "\r\n";
                    }
                }else{
                    new_file = new_file + line + "\r\n";
                }
            }
            File.WriteAllText(folder_path + file_name, new_file);
            yield return new WaitForSeconds(0.1f);
        }
	}

	/// <summary>
	/// Refreshes missions in the station file the player is docked at. A mission_count of 0 asks
	/// for a random count.
	/// </summary>
	public void generateDockedStationMission(int mission_count){
		int max_station_missions = 20;
		List<string> MISSIONLINES = new List<string>();
		string folder_path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/";
		string file_name = GlobalVars.PLAYER_station;
		// Example: sector production 50 and rate 1 give round(5 + 5) = 10. A random count is then
		// drawn from 1 to 9.
		int max_missions_per_system = Mathf.RoundToInt((GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECproduction*0.1f) + 5 * GlobalVars.SANDBOX_missions_generation_rate);
		if(mission_count == 0){
			mission_count = UnityEngine.Random.Range(1,max_missions_per_system);
		}
		string[] lines = File.ReadAllLines(folder_path + file_name);
		int missions_present_in_station = 0;
		string new_file = "";
		foreach (string line in lines) {
			string[] line_val = line.Split(new[] { ";" }, StringSplitOptions.None);
			// The "<MISSIONS>" line is added without a line break. The Replace at the end puts the
			// break and the mission lines after it, and the next line follows them.
			if(line_val[0] == "<MISSIONS>"){
				new_file = new_file + line;
			}else if(line_val[0] == "MISSION"){
				missions_present_in_station = missions_present_in_station + 1;
				MISSIONLINES.Add(line + "\r\n");
			}else{
				new_file = new_file + line + "\r\n";
			}
		}
		// Example: sector population 40 gives 4, so between 0 and 3 of the oldest missions may be
		// cleared.
		int max_station_missions_per_security = Mathf.RoundToInt((GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECpopulation*0.1f));
		int mission_reduction = UnityEngine.Random.Range(0,max_station_missions_per_security);
		// Clearing happens only when there are at least mission_reduction + 2 missions. Cleared
		// entries become empty strings and are skipped when the block is joined.
		if(MISSIONLINES.Count-1 > mission_reduction){
			for(int i = 0; i < mission_reduction; i++){
				MISSIONLINES[i] = "";
			}
		}
		for (int i = 0; i < mission_count; i++) {
			// The station's faction id minus one is passed to the mission generator.
			string new_mission = this.MAIN_missions.GetComponent<MAIN_missions>().generateNewMission("random", 0, 0, GlobalVars.PLAYER_station_faction_id-1);
			if(new_mission != "error"){
				// The limit uses the count from before clearing plus the loop index. With 18
				// missions already present, i = 0, 1 and 2 are accepted, because 18, 19 and 20 are
				// all at most 20.
				if(missions_present_in_station + i <= max_station_missions){
                    MISSIONLINES.Add(new_mission + "\r\n");
				}
			}
		}
		string missions_block = "";
		foreach(string mission in MISSIONLINES){
			if(mission != ""){
				missions_block = missions_block + mission;
			}
		}
		// Replace changes every "<MISSIONS>" it finds, putting the joined mission lines right
		// after the tag.
		new_file = new_file.Replace("<MISSIONS>", "<MISSIONS>" + "\r\n" + missions_block);
		File.WriteAllText(folder_path + file_name, new_file);
	}

	/// <summary>
	/// Makes an NPC copy of each ship template in MOD/ships. It copies the .txt and .png files with
	/// an "npc_" prefix, then fills the copy's module and cargo placeholders with random items
	/// suited to the ship's class, talent and level.
	/// </summary>
	public void generateNPCships(){
		string path_source = Application.dataPath + "/MOD/ships/";
		string path_dest = Application.dataPath + "/MOD/ships_npc/";
		int ship_level = 1;
		string active_items_1 = "";
		string active_items_2 = "";
		string active_items_3 = "";
		string ammo_items_ship = "";
		string mining_items = "";
		string active_items_30 = "";
		string active_items_31 = "";
		string active_items_32 = "";
		string active_items_40 = "";
		string active_items_41 = "";
		string active_items_7 = "";
		string active_items_8 = "";
		string active_items_9 = "";

		string intact_loot = "";
		string ammo_items_1 = "";
		string ammo_items_2 = "";
		string ammo_items_3 = "";
		string ammo_items_4 = "";

		// Sorts every database item id into comma-terminated lists by type, subclass and class.
		// Because each list ends with a comma, the lists can be joined directly, and splitting the
		// result leaves one empty last entry.
		foreach(DATABASE_ITEM item in GlobalDatabase.DBITEMS){
			if(item != null){
				if(item.DBtype == "Active Module"){
					if(item.DBsubclass == "GUN"){
						if(item.DBclass == "20mm Turret" || item.DBclass == "20mm Dual Turret"){
							active_items_30 = active_items_30 + item.DBid.ToString()  + ",";
						}
					}
					if(item.DBsubclass == "GUN"){
						if(item.DBclass == "60mm Turret" || item.DBclass == "60mm Dual Turret"){
							active_items_31 = active_items_31 + item.DBid.ToString()  + ",";
						}
					}
					if(item.DBsubclass == "LASER"){
						active_items_32 = active_items_32 + item.DBid.ToString()  + ",";
					}
					if(item.DBsubclass == "LAUNCHER"){
						active_items_40 = active_items_40 + item.DBid.ToString()  + ",";
					}
					if(item.DBsubclass == "BEAM"){
						active_items_41 = active_items_41 + item.DBid.ToString()  + ",";
					}
					if(item.DBsubclass == "MINER" || item.DBsubclass == "SALVAGER"){
						mining_items = mining_items + item.DBid.ToString()  + ",";
					}
					if(item.DBsubclass == "TORPEDO"){
						active_items_7 = active_items_7 + item.DBid.ToString()  + ",";
					}
					if(item.DBsubclass == "SHIELD"){
						active_items_8 = active_items_8 + item.DBid.ToString()  + ",";
					}
					if(item.DBsubclass == "ECM" || item.DBsubclass == "CLOAK"){
						active_items_9 = active_items_9 + item.DBid.ToString()  + ",";
					}
				}else if(item.DBtype == "Ammo"){
					if(item.DBclass == "20mm"){
						ammo_items_1 = ammo_items_1 + item.DBid.ToString()  + ",";
					}
					if(item.DBclass == "60mm"){
						ammo_items_2 = ammo_items_2 + item.DBid.ToString()  + ",";
					}
					if(item.DBclass == "Missile"){
						ammo_items_3 = ammo_items_3 + item.DBid.ToString()  + ",";
					}
					if(item.DBclass == "Torpedo"){
						ammo_items_4 = ammo_items_4 + item.DBid.ToString()  + ",";
					}
				}else if(item.DBtype == "Trade Good" || item.DBtype == "Support"){
					intact_loot = intact_loot + item.DBid.ToString()  + ",";
				}
			}
		}
		// Collects the base names of all template .txt files. Only the part before the first dot
		// is kept.
		DirectoryInfo dir = new DirectoryInfo(path_source);
        string npc_file_name = "";
        FileInfo[] info = dir.GetFiles("*.txt");
   	    List<string> ship_file_names = new List<string>();
        foreach (FileInfo f in info) {
			
            string[] file_nameext = Path.GetFileName(f.Name).Split(new[] { "." }, StringSplitOptions.None);

            ship_file_names.Add(file_nameext[0]);            
        }
        foreach (string shipfilename in ship_file_names) {

            npc_file_name = "npc_" + shipfilename;

			string shipfile_src = path_source + shipfilename + ".txt";
			string shipfile_npc = path_dest + npc_file_name + ".txt";
			FileInfo shipfile_data_src = new FileInfo(shipfile_src);
			// Both copies overwrite any earlier NPC files. A template with no matching .png makes
			// CopyTo throw.
			shipfile_data_src.CopyTo(shipfile_npc, true);

			string photofile_src = path_source + shipfilename + ".png";
			string photofile_npc = path_dest + npc_file_name + ".png";
			FileInfo photofile_data_src = new FileInfo(photofile_src);
			photofile_data_src.CopyTo(photofile_npc, true);

			int ship_modules = 0;
			float ship_cargo_value = 0f;
			string ship_class = "";
			string ship_talent = "";


			// Reads the class, the number of slots and the talent from the copied file. The loop
			// stops at the SHIP_talent line, so later lines are not read.
			string[] temp_ship_lines = File.ReadAllLines(path_dest + npc_file_name + ".txt");
			foreach (string line_ship in temp_ship_lines) {
				string[] line_val = line_ship.Split(new[] { ";" }, StringSplitOptions.None);
				if(line_val[0] == "SHIP_class"){
					ship_class = line_val[1];
				}
				if(line_val[0] == "SHIP_base_cargo"){
					ship_cargo_value = float.Parse(line_val[1]);
				}
				if(line_val[0] == "SHIP_active_slots"){
					ship_modules = int.Parse(line_val[1]);
				}

				if(line_val[0] == "SHIP_talent"){
					ship_talent = line_val[1];
					break;
				}
			}

			// The per-ship pools are reset here, because the lists built above are shared by all
			// ships. Slot 2 holds mining and salvage items, and slot 3 holds ECM and cloak items.
			ammo_items_ship = "";
			active_items_1 = "";
			active_items_2 = mining_items;
			active_items_3 = active_items_9;
			// The class sets the combat pool and an item level cap from 1 to 9. An unknown class
			// keeps level 1 and an empty combat pool.
			ship_level = 1;

			//ship class module gen

			if(ship_class == "Shuttle"){
				active_items_1 = active_items_1 + active_items_32;
				ship_level = 1;
			}else if(ship_class == "Escort"){
				active_items_1 = active_items_1 + active_items_32 + active_items_30;
				ammo_items_ship = ammo_items_1;
				ship_level = 2;
			}else if(ship_class == "Utility"){
				active_items_1 = active_items_1 + active_items_32 + active_items_30;
				ammo_items_ship = ammo_items_1;
				ship_level = 3;
			}else if(ship_class == "Frigate"){
				active_items_1 = active_items_1 + active_items_30 + active_items_32 + active_items_40;
				ammo_items_ship = ammo_items_1 + ammo_items_3;
				ship_level = 4;
			}else if(ship_class == "Cruiser"){
				active_items_1 = active_items_1 + active_items_3 + active_items_30 + active_items_32 + active_items_40;
				ammo_items_ship = ammo_items_1 + ammo_items_3;
				ship_level = 5;
			}else if(ship_class == "Carrier"){
				active_items_1 = active_items_1 + active_items_3 + active_items_31 + active_items_32 + active_items_40;
				ammo_items_ship = ammo_items_2 + ammo_items_3;
				ship_level = 6;
			}else if(ship_class == "Destroyer"){
				active_items_1 = active_items_1 + active_items_3 + active_items_31 + active_items_32 + active_items_40 + active_items_41;
				ammo_items_ship = ammo_items_2 + ammo_items_3;
				ship_level = 7;
			}else if(ship_class == "Battlecruiser"){
				active_items_1 = active_items_1 + active_items_3 + active_items_31 + active_items_32 + active_items_40 + active_items_41 + active_items_7 + active_items_8;
				ammo_items_ship = ammo_items_2 + ammo_items_3;
				ship_level = 8;
			}else if(ship_class == "Dreadnought"){
				active_items_1 = active_items_1 + active_items_3 + active_items_31 + active_items_40 + active_items_41 + active_items_7 + active_items_8;
				ammo_items_ship = ammo_items_2 + ammo_items_3 + ammo_items_4;
				ship_level = 9;
			}

			//ship talent module gen

			string ship_items = active_items_1;
			// The talent chooses which joined pools to draw modules from. An unknown talent keeps
			// the class combat pool.
			if(ship_talent == "Mining"){
				ship_items = active_items_2;
			}else if(ship_talent == "Combat"){
				ship_items = active_items_1;
			}else if(ship_talent == "Recon"){
				ship_items = active_items_1 + active_items_3;
			}else if(ship_talent == "Transport"){
				ship_items = active_items_8 + active_items_2;
			}else if(ship_talent == "Support"){
				ship_items = active_items_1 + active_items_8;
			}else if(ship_talent == "Pirate"){
				ship_items = active_items_1 + active_items_8 + active_items_3;
			}

			// ship weapon specific

			bool ship_has_20mm_t = false;
			// These flags record which weapon types were fitted, so that matching ammo can be
			// added to the cargo.
			bool ship_has_60mm_t = false;
			bool ship_has_missile_t = false;
			bool ship_has_torpedo_t = false;

			// Random indices stop at Length-2, which keeps them off the empty entry left by the
			// trailing comma.
			string[] split_active_items_1 = ship_items.Split(new[] { "," }, StringSplitOptions.None);
			string ships_active_item_place = "<MODULES>" + "\r\n";
			for (int i = 1; i <= ship_modules; i++) {
				int rand_item = UnityEngine.Random.Range(0, split_active_items_1.Length -1);
				// Drawing index 0 leaves that slot with no MODULE line. Slot numbers still run
				// from 1 to ship_modules.
				if(rand_item > 0){
					int loop_safe_1 = 0;
					bool loop_safe_2 = false;
					// A new item is drawn after each failed level check. Once the counter passes
					// 100, the last checked item is placed whatever its level, which ends the loop.
					while(!loop_safe_2){
						int item_id = int.Parse(split_active_items_1[rand_item]);
						loop_safe_1 = loop_safe_1 + 1;;
						if(GlobalDatabase.DBITEMS[item_id].DBlevel <= ship_level){
							ships_active_item_place = ships_active_item_place + "MODULE;"+i.ToString()+";"+item_id.ToString()+"\r\n";
							if(GlobalDatabase.DBITEMS[item_id].DBclass == "20mm Turret"){
								ship_has_20mm_t = true;
							}
							if(GlobalDatabase.DBITEMS[item_id].DBclass == "60mm Turret"){
								ship_has_60mm_t = true;
							}
							if(GlobalDatabase.DBITEMS[item_id].DBclass == "Missile Launcher"){
								ship_has_missile_t = true;
							}
							if(GlobalDatabase.DBITEMS[item_id].DBclass == "Torpedo Launcher"){
								ship_has_torpedo_t = true;

							}
							loop_safe_2 = true;
						}else{
							rand_item = UnityEngine.Random.Range(0, split_active_items_1.Length -1);
							if(loop_safe_1 > 100){
								ships_active_item_place = ships_active_item_place + "MODULE;"+i.ToString()+";"+item_id.ToString()+"\r\n";
								if(GlobalDatabase.DBITEMS[item_id].DBclass == "20mm Turret"){
									ship_has_20mm_t = true;
								}
								if(GlobalDatabase.DBITEMS[item_id].DBclass == "60mm Turret"){
									ship_has_60mm_t = true;
								}
								if(GlobalDatabase.DBITEMS[item_id].DBclass == "Missile Launcher"){
									ship_has_missile_t = true;
								}
								if(GlobalDatabase.DBITEMS[item_id].DBclass == "Torpedo Launcher"){
									ship_has_torpedo_t = true;

								}
								loop_safe_2 = true;
							}
						}
					}

				}
			}
			// Ammo pools come from the ship class. For example, a Frigate gets the 20mm ammo and
			// missile ids.
			string[] split_ammo_items_1 = ammo_items_ship.Split(new[] { "," }, StringSplitOptions.None);
			string ships_cargo_item_place = "<CARGO>" + "\r\n";
			// Ammo is added only when a 20mm Turret, 60mm Turret, Missile Launcher or Torpedo
			// Launcher was placed. Dual turrets do not set a flag.
			if(ship_has_20mm_t || ship_has_60mm_t || ship_has_missile_t || ship_has_torpedo_t){
				for (int i = 1; i <= ship_modules; i++) {
					int value = 0;
					int null_safe = 0;
					int null_safe_2 = 0;
					// Up to 100 draws are made to find ammo that matches a fitted weapon. If none
					// matches, a "CARGO;0;0" line is written.
					while(null_safe <= 0 && null_safe_2 < 100){
						null_safe_2 = null_safe_2 + 1;
						int rand_item = UnityEngine.Random.Range(0, split_ammo_items_1.Length -1);
						int item_id = int.Parse(split_ammo_items_1[rand_item]);
						if(ship_has_20mm_t && GlobalDatabase.DBITEMS[item_id].DBclass == "20mm") {
							null_safe = item_id;
							value = UnityEngine.Random.Range(25,50)*ship_level;
						}
						if(ship_has_60mm_t && GlobalDatabase.DBITEMS[item_id].DBclass == "60mm"){
							null_safe = item_id;
							value = UnityEngine.Random.Range(25,50)*ship_level;
						}
						if(ship_has_missile_t && GlobalDatabase.DBITEMS[item_id].DBclass == "Missile"){
							null_safe = item_id;
							value = UnityEngine.Random.Range(10,20)*ship_level;
						}
						if(ship_has_torpedo_t && GlobalDatabase.DBITEMS[item_id].DBclass == "Torpedo"){
							null_safe = item_id;
							value = UnityEngine.Random.Range(5,10)*ship_level;
						}
					}
					// One ammo stack is added per module slot. Its quantity scales with level; for
					// example, 20mm ammo on a level 4 ship gets 100 to 196.
					ships_cargo_item_place = ships_cargo_item_place + "CARGO;"+value.ToString()+";"+null_safe.ToString()+"\r\n";
				}
			}

			//gen cargo not used by ship
			string[] split_intact_loot = intact_loot.Split(new[] { "," }, StringSplitOptions.None);
			// Adds ship_level minus 1 trade or support items, each with a quantity from 1 to
			// ship_level. For example, a Frigate at level 4 gets 3 items, each with 1 to 4.
			for (int i = 1; i < ship_level; i++) {
				int rand_item = UnityEngine.Random.Range(0, split_intact_loot.Length -1);
				int item_id = int.Parse(split_intact_loot[rand_item]);
				int value = UnityEngine.Random.Range(1,ship_level+1);
				ships_cargo_item_place = ships_cargo_item_place + "CARGO;"+value.ToString()+";"+item_id.ToString()+"\r\n";
			}
			//change out file from global generic

			string temp_file = File.ReadAllText(path_dest + npc_file_name + ".txt");
			temp_file = temp_file.Replace(shipfilename, npc_file_name);
			// The file's "<MODULE>" placeholder is swapped for the block, which starts with
			// "<MODULES>".
			temp_file = temp_file.Replace("<MODULE>", ships_active_item_place);
			// The cargo block starts with "<CARGO>" itself, so the section tag stays in place.
			temp_file = temp_file.Replace("<CARGO>", ships_cargo_item_place);
			File.WriteAllText(path_dest + npc_file_name + ".txt", temp_file);
        }
	}

	/// <summary>
	/// Puts a random set of entertainment entries into every station file, in either the base
	/// stations folder ("main") or the current save ("save").
	/// </summary>
	public void generateStationEntertainment(string mode){
		List<string> indv_entertainment = new List<string>();
		indv_entertainment.Clear();
		string[] lines = File.ReadAllLines(Application.dataPath + "/MOD/objects/station_entertainment.txt");
		foreach (string line in lines) {
			string[] line_before = line.Replace("\t", "").Split(new[] { ";" }, StringSplitOptions.None);
			// Tabs are removed first. Field 1 is then dropped, and fields 0 and 2 to 7 are kept. A
			// line with fewer than eight fields throws here.
			if(line_before[0] == "ENTERTAINMENT"){
				indv_entertainment.Add(line_before[0] + ";" + line_before[2] + ";" + line_before[3] + ";" + line_before[4] + ";" + line_before[5] + ";" + line_before[6] + ";" + line_before[7]);
			}
		}

		string target = "";

		foreach(STATION_ITEM station in GlobalDatabase.STAITEMS){
			string output = "";
			if(station != null && station.STATIONfilename != ""){
				if(mode == "main"){
					target = Application.dataPath + "/MOD/stations/" + station.STATIONfilename;
				}else if(mode == "save"){
					target = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/" + station.STATIONfilename;
				}
				string[] lines_in_file = File.ReadAllLines(target);
				foreach (string line in lines_in_file) {
					string[] line_val = line.Split(new[] { ";" }, StringSplitOptions.None);
					// Old entertainment lines, their comment header and blank lines are dropped,
					// so running this again replaces the set instead of adding to it.
					if(line_val[0] != "// ENTERTAINMENT" && line_val[0] != "ENTERTAINMENT" && line_val[0] != ""){
						output = output + line + "\r\n";
					}
					// The new entries go right after the "SERVICES;admin" line.
					if(line_val[0] == "SERVICES" && line_val[1] == "admin"){
						output = output + "\r\n" + "// ENTERTAINMENT;title;bonus morale, bonus loyalty;price;type;image;description" + "\r\n"; 
						int rnd = UnityEngine.Random.Range(1,6);
						int number_gen = 0;

						// Each pick is removed from a copy of the list, so 1 to 5 distinct entries
						// are drawn. The master list stays the same for the next station.
						List<string> usedvalues = new List<string>(indv_entertainment);
						while(number_gen < rnd){
							number_gen++;
							int randind = UnityEngine.Random.Range(0, usedvalues.Count);
							output = output + usedvalues[randind] + "\r\n";
							usedvalues.Remove(usedvalues[randind]);
						}
					}
				}

				File.WriteAllText(target, output);
			}
		}
	}

/// <summary>
/// Rewrites a data file so its semicolon fields line up in columns. The filename is added to
/// Application.dataPath, so it needs a leading slash.
/// </summary>
public void tabFormat(string filename){

	string[] lines_in_file = File.ReadAllLines(Application.dataPath + filename);
	string output = "";

	foreach (string line in lines_in_file) {
		// Existing tabs are removed first, so formatting an already formatted file gives the same
		// result.
		string[] line_r = line.Replace("\t", "").Split(new[] { ";" }, StringSplitOptions.None);
		foreach (string word in line_r) {
			output = output + word;
			// Each field, the last one included, gets ";" and fewer tabs the longer it is. For
			// example, "MODULE" (6 + 1 = 7 < 8) gets 8 tabs. Fields of 35 or more characters get
			// no tab.
			if(word.Length + 1 < 4){
				output = output + ";\t\t\t\t\t\t\t\t\t";
			}else if(word.Length + 1 < 8){
				output = output + ";\t\t\t\t\t\t\t\t";
			}else if(word.Length + 1 < 12){
				output = output + ";\t\t\t\t\t\t\t";
			}else if(word.Length + 1 < 16){
				output = output + ";\t\t\t\t\t\t";
			}else if(word.Length + 1 < 20){
				output = output + ";\t\t\t\t\t";
			}else if(word.Length + 1 < 24){
				output = output + ";\t\t\t\t";
			}else if(word.Length + 1 < 28){
				output = output + ";\t\t\t";
			}else if(word.Length + 1 < 32){
				output = output + ";\t\t";
			}else if(word.Length + 1 < 36){
				output = output + ";\t";
			}else{
				output = output + ";";
			}
		}
		output = output + "\r\n";
	}
	File.WriteAllText(Application.dataPath + filename, output);
}

/// <summary>
/// Spawns an event around a random point near the origin. In "war" mode two faction groups fight;
/// "mining" mode spawns miners and ore; "resources" mode spawns ore alone. value_1 and value_2 are
/// parsed as integers by each mode.
/// </summary>
public void spawnEvent(string mode, string value_1, string value_2){
	string shipfile = "";

	string[] lines = File.ReadAllLines(Application.dataPath + "/MOD/objects/ships_npc_database.txt");

	List<string> u_ships = new List<string>();
	List<string> w_ships = new List<string>();
	List<GameObject> war_team_a = new List<GameObject>();
	List<GameObject> war_team_b = new List<GameObject>();
	List<GameObject> events_targets = new List<GameObject>();

	// In each NPCSHIP row, field 2 is the ship file name. Field 3 marks the ship for war events,
	// and field 4 marks it for mining events.
	foreach (string line in lines) {
		string[] line_val = line.Replace("\t", "").Split(new[] { ";" }, StringSplitOptions.None);
		if(line_val[0] == "NPCSHIP"){
			if(bool.Parse(line_val[3]) == true){
				w_ships.Add(line_val[2]);
			}
			if(bool.Parse(line_val[4]) == true){
				u_ships.Add(line_val[2]);
			}
		}
	}
	// Example: value_1 "3" and value_2 "7" make faction 3 and faction 7 fight. Each side gets its
	// own spawn center within 3000 units.
	if(mode == "war"){
		Vector3 random_pos_1 = UnityEngine.Random.insideUnitSphere * 3000;
		Vector3 random_pos_2 = UnityEngine.Random.insideUnitSphere * 3000;
		int ships_to_spawn_a = UnityEngine.Random.Range(5, 10);
		int ships_to_spawn_b = UnityEngine.Random.Range(5, 10);
		int fact_a = int.Parse(value_1);
		int fact_b = int.Parse(value_2);
		// Equal factions get a new value for b, drawn from 1 to 17.
		if(fact_a == fact_b){
			fact_b = UnityEngine.Random.Range(1, 18);
		}
		// Random.Range(5,10) gives 5 to 9, and the loop uses <=, so each side spawns 6 to 10
		// ships.
		for (int i = 0; i <= ships_to_spawn_a; i++) {
			shipfile = w_ships[UnityEngine.Random.Range(0, w_ships.Count-1)];
			// Ships are created at the origin. Their spawn point is set through
			// SHIP_start_position, spread within 100 units of the group's center.
			GameObject newship = Instantiate(GlobalPrefabs.ITEMPF[6], Vector3.zero, Quaternion.identity);
			newship.GetComponent<NPC_SHIP>().SHIP_filename = shipfile;
			newship.GetComponent<NPC_SHIP>().SHIP_start_position = random_pos_1 + UnityEngine.Random.insideUnitSphere * 100;
			newship.GetComponent<NPC_SHIP>().SHIP_faction_id = fact_a;
			newship.GetComponent<NPC_SHIP>().SHIP_level = UnityEngine.Random.Range(1,20);
			newship.GetComponent<NPC_SHIP>().SHIP_war_faction_id = fact_b;
			newship.GetComponent<NPC_SHIP>().SHIP_task_at_hand = "ATTACK_WAR_NPC";
			newship.GetComponent<NPC_SHIP>().SHIP_is_warteam_a = true;
			war_team_a.Add(newship);
		}
		for (int i = 0; i <= ships_to_spawn_b; i++) {
			shipfile = w_ships[UnityEngine.Random.Range(0, w_ships.Count-1)];
			GameObject newship = Instantiate(GlobalPrefabs.ITEMPF[6], Vector3.zero, Quaternion.identity);
			newship.GetComponent<NPC_SHIP>().SHIP_filename = shipfile;
			newship.GetComponent<NPC_SHIP>().SHIP_start_position = random_pos_2 + UnityEngine.Random.insideUnitSphere * 100;
			newship.GetComponent<NPC_SHIP>().SHIP_faction_id = fact_b;
			newship.GetComponent<NPC_SHIP>().SHIP_level = UnityEngine.Random.Range(1,20);
			newship.GetComponent<NPC_SHIP>().SHIP_war_faction_id = fact_a;
			newship.GetComponent<NPC_SHIP>().SHIP_task_at_hand = "ATTACK_WAR_NPC";
			newship.GetComponent<NPC_SHIP>().SHIP_is_warteam_b = true;
			war_team_b.Add(newship);
		}
	}
	// value_2 is the database id of the resource item. In "mining" mode value_1 is the miners'
	// faction. In "resources" mode value_1 is the resource count, and it is also parsed as a
	// faction id.
	if(mode == "mining" || mode == "resources"){
		Vector3 random_pos_1 = Vector3.zero + UnityEngine.Random.insideUnitSphere * 3000;
		int ships_to_spawn_a = UnityEngine.Random.Range(5, 10);
		int fact_a = int.Parse(value_1);
		int ir_id = int.Parse(value_2);
		int resource_to_spawn = UnityEngine.Random.Range(5, 10);
		float orbit_speed = UnityEngine.Random.Range(0.1f, 0.5f);
		if(mode == "mining"){
			for (int i = 0; i <= ships_to_spawn_a; i++) {
				shipfile = u_ships[UnityEngine.Random.Range(0, u_ships.Count-1)];
				GameObject newship = Instantiate(GlobalPrefabs.ITEMPF[6], Vector3.zero, Quaternion.identity);
				newship.GetComponent<NPC_SHIP>().SHIP_filename = shipfile;
				newship.GetComponent<NPC_SHIP>().SHIP_start_position = random_pos_1 + UnityEngine.Random.insideUnitSphere * 100;
				newship.GetComponent<NPC_SHIP>().SHIP_faction_id = fact_a;
				newship.GetComponent<NPC_SHIP>().SHIP_level = UnityEngine.Random.Range(1,20);
				war_team_a.Add(newship);
			}
		}
		if(mode == "resources"){
			resource_to_spawn = int.Parse(value_1);
		}
		for (int i = 0; i < resource_to_spawn; i++) {
			float r_value = UnityEngine.Random.Range(100, 400);
			// Reads the resource's settings by position from its raw semicolon record. Field 9
			// selects the resource prefab.
			string[] lines_db = GlobalDatabase.DBITEMS[ir_id].DBrawdata.Split(new[] { ";" }, StringSplitOptions.None);
			int r_type = int.Parse(lines_db[9]);
			// Each resource is placed within 500 units of the event center, under MAP_objects.
			GameObject new_res = Instantiate(GlobalPrefabs.ITEM_resources[r_type], random_pos_1 + UnityEngine.Random.insideUnitSphere * 500, Quaternion.identity);
			new_res.transform.SetParent(MAP_objects, false);
			new_res.name = "CLUSTER_event_0";
			new_res.GetComponent<RESOURCE>().RESOURCE_line_rawdata = "";
			new_res.GetComponent<RESOURCE>().RESOURCE_line_id = 0; 
			new_res.GetComponent<RESOURCE>().RESOURCE_max_value = r_value;
			new_res.GetComponent<RESOURCE>().RESOURCE_value = r_value;
			new_res.GetComponent<RESOURCE>().RESOURCE_id = int.Parse(lines_db[1]);
			new_res.GetComponent<RESOURCE>().RESOURCE_name = lines_db[2];
			new_res.GetComponent<RESOURCE>().RESOURCE_icon = lines_db[6];
			new_res.GetComponent<RESOURCE>().RESOURCE_type = lines_db[11];
			new_res.GetComponent<RESOURCE>().RESOURCE_class = lines_db[3];
			new_res.GetComponent<RESOURCE>().RESOURCE_subclass = lines_db[20];
			new_res.GetComponent<RESOURCE>().RESOURCE_level = int.Parse(lines_db[10]);
			new_res.GetComponent<RESOURCE>().RESOURCE_base_harvestability = float.Parse(lines_db[15]);
			new_res.GetComponent<RESOURCE>().RESOURCE_can_grow = bool.Parse(lines_db[16]);
			new_res.GetComponent<RESOURCE>().RESOURCE_grow_rate = float.Parse(lines_db[17]);
			new_res.GetComponent<RESOURCE>().RESOURCE_grow_value = float.Parse(lines_db[18]);
			new_res.GetComponent<RESOURCE>().RESOURCE_items = lines_db[19];
			// All resources in one event share a single orbit speed around the origin.
			new_res.GetComponent<RESOURCE>().RESOURCE_orbit = true;
			new_res.GetComponent<RESOURCE>().RESOURCE_orbit_speed = orbit_speed;
			new_res.GetComponent<RESOURCE>().RESOURCE_orbit_center = Vector3.zero;
			events_targets.Add(new_res);
		}
		// Every miner gets the same targets list object, not its own copy.
		if(mode == "mining"){
			foreach(GameObject ship in war_team_a){
			ship.GetComponent<NPC_SHIP>().SHIP_task_at_hand = "MINE";
			ship.GetComponent<NPC_SHIP>().SHIP_event_targets = events_targets;
			}
		}
	}
}
}
