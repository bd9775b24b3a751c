/*
 * Generates background world events and turns each into lasting changes plus a news entry.
 * generateDockEvents, often reached through the delayed Invoke wrappers, sorts the event table by
 * class and rolls a number of draws per class set by sandbox options. Each drawn id whose
 * frequency roll passes goes to newBackgroundEvent. That method branches on the event's effect
 * string and rewrites station or sector save files, adjusts faction ratings or spawns raider
 * ships, and usually ends by filling title and description placeholders and appending a
 * PLAYER_NEWS entry. Three helper methods build the item strings written into station market buy
 * and sell orders.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Holds the per-class event id lists and a scratch item list as state shared between calls.
/// generateDockEvents must clear and refill its lists before drawing, while newBackgroundEvent
/// rebuilds EVENT_ids itself on every call.
/// </summary>
public class MAIN_event : MonoBehaviour {

	/// <summary>
	/// Set in Start to this component's GameObject so other scripts can reach it through a static
	/// handle; it stays null until Start has run.
	/// </summary>
	public static GameObject GO;
	public GameObject panel_debug;

	void Start () {
		GO = gameObject;
	}

	/// <summary>
	/// Invoke calls generateDockEvents by name after one second, so renaming that method breaks the
	/// call without a compile error.
	/// </summary>
	public void generateDockEventsDelay(){
		Invoke ("generateDockEvents", 1);
	}

	/// <summary>
	/// Same name-based delay for generateRestock, half a second later than the dock events, so when
	/// both are requested in the same frame the restock runs second.
	/// </summary>
	public void generateRestockDelay(){
		Invoke ("generateRestock", 1.5f);
	}

	/// <summary>
	/// Always fires event id 26 directly, without the frequency roll that generateDockEvents
	/// applies.
	/// </summary>
	public void generateRestock(){
		newBackgroundEvent(26);
	}
	
	/// <summary>
	/// Rebuilds the eight class lists, then runs one draw loop per class. Each loop runs its
	/// sandbox setting plus one times, so a setting of 0 still gives one draw and 2 gives three. A
	/// draw picks a random id from the class list and fires it only when a 0..1 roll is at or below
	/// that event's EVENTfrequency, so frequency 0.3 passes about 30% of the time. Several draws
	/// may pick the same id and fire it more than once.
	/// </summary>
	public void generateDockEvents(){

		// Cleared first so ids from an earlier call are not counted twice; the lists are fields
		// and keep their contents between calls.
		events_economic.Clear();
		events_political.Clear();
		events_research.Clear();
		events_raiders.Clear();
		events_environment.Clear();
		events_security.Clear();
		events_social.Clear();
		events_faction.Clear();

		// Null slots in DBEVENTS are skipped, and the class strings must match exactly; an event
		// whose class matches none of the eight names is never drawn here.
		foreach(DATABASE_EVENT item in GlobalDatabase.DBEVENTS){
			if(item != null){
				if(item.EVENTclass == "Economic"){  events_economic.Add(item.EVENTid); }
				if(item.EVENTclass == "Political"){ events_political.Add(item.EVENTid); }
				if(item.EVENTclass == "Research"){  events_research.Add(item.EVENTid); }
				if(item.EVENTclass == "Raiders"){   events_raiders.Add(item.EVENTid); }
				if(item.EVENTclass == "Environment"){ events_environment.Add(item.EVENTid); }
				if(item.EVENTclass == "Security"){  events_security.Add(item.EVENTid); }
				if(item.EVENTclass == "Social"){    events_social.Add(item.EVENTid); }
				if(item.EVENTclass == "Faction"){   events_faction.Add(item.EVENTid); }
			}
		}
		int generated_id = 0;
		//generate random market changes regardless of other SANDBOX settings
		for(int i=0; i<(GlobalVars.SANDBOX_economy_market_frequency + 1); i++){
			//lets keep these within our range for now until we get deeper into development
			generated_id = UnityEngine.Random.Range(95, 109);
			// Unlike the class loops, these draws use ids 95 to 108 straight from DBEVENTS, since
			// the integer Random.Range excludes its upper bound 109, so those table slots must
			// hold events.
			if(UnityEngine.Random.Range(0f, 1f) <= GlobalDatabase.DBEVENTS[generated_id].EVENTfrequency){ 
				//generate background news
				newBackgroundEvent(generated_id);
			}
		}
		//economic events  
		for(int i=0; i<(GlobalVars.SANDBOX_events_economic + 1); i++){
			// Integer Random.Range excludes the top, so this yields 0..Count-1. The list must hold
			// at least one id, because with an empty list Range(0,0) returns 0 and the line below
			// reads element 0.
			generated_id = UnityEngine.Random.Range(0,events_economic.Count);
			// The list stores EVENTid values and the same value is used as the DBEVENTS index, so
			// each event's EVENTid must equal its slot in the table for the frequency read to
			// belong to that event.
			if(UnityEngine.Random.Range(0f, 1f) <= GlobalDatabase.DBEVENTS[events_economic[generated_id]].EVENTfrequency){ 
				//generate background news
				newBackgroundEvent(events_economic[generated_id]); 
			}
		}
		//political events
		for(int i=0; i<(GlobalVars.SANDBOX_events_political + 1); i++){
			// Political draws follow the same pattern; the count comes from
			// SANDBOX_events_political plus one.
			generated_id = UnityEngine.Random.Range(0,events_political.Count);
			if(UnityEngine.Random.Range(0f, 1f) <= GlobalDatabase.DBEVENTS[events_political[generated_id]].EVENTfrequency){ 
				//generate background news
				newBackgroundEvent(events_political[generated_id]); 
			}
		}
		//research events
		for(int i=0; i<(GlobalVars.SANDBOX_events_research + 1); i++){
			generated_id = UnityEngine.Random.Range(0,events_research.Count);
			if(UnityEngine.Random.Range(0f, 1f) <= GlobalDatabase.DBEVENTS[events_research[generated_id]].EVENTfrequency){ 
				//generate background news
				newBackgroundEvent(events_research[generated_id]); 
			}
		}
		//raider events
		for(int i=0; i<(GlobalVars.SANDBOX_events_raider + 1); i++){
			// A raider-class event reaches newBackgroundEvent like any other; whether ships appear
			// depends on its effect string and on the checks in the RAIDERS branch there.
			generated_id = UnityEngine.Random.Range(0,events_raiders.Count);
			if(UnityEngine.Random.Range(0f, 1f) <= GlobalDatabase.DBEVENTS[events_raiders[generated_id]].EVENTfrequency){ 
				//generate background news
				newBackgroundEvent(events_raiders[generated_id]); 
			}
		}
		//environment events
		for(int i=0; i<(GlobalVars.SANDBOX_events_environment + 1); i++){
			generated_id = UnityEngine.Random.Range(0,events_environment.Count);
			if(UnityEngine.Random.Range(0f, 1f) <= GlobalDatabase.DBEVENTS[events_environment[generated_id]].EVENTfrequency){ 
				//generate background news
				newBackgroundEvent(events_environment[generated_id]); 
			}
		}
		//security events
		for(int i=0; i<(GlobalVars.SANDBOX_events_security + 1); i++){
			generated_id = UnityEngine.Random.Range(0,events_security.Count);
			if(UnityEngine.Random.Range(0f, 1f) <= GlobalDatabase.DBEVENTS[events_security[generated_id]].EVENTfrequency){ 
				//generate background news
				newBackgroundEvent(events_security[generated_id]); 
			}
		}
		//social events
		for(int i=0; i<(GlobalVars.SANDBOX_events_social + 1); i++){
			generated_id = UnityEngine.Random.Range(0,events_social.Count);
			if(UnityEngine.Random.Range(0f, 1f) <= GlobalDatabase.DBEVENTS[events_social[generated_id]].EVENTfrequency){ 
				//generate background news
				newBackgroundEvent(events_social[generated_id]); 
			}
		}
		//faction events
		for(int i=0; i<(GlobalVars.SANDBOX_events_faction + 1); i++){
			// The faction loop is the last, so faction events fire after all other classes within
			// one call.
			generated_id = UnityEngine.Random.Range(0,events_faction.Count);
			if(UnityEngine.Random.Range(0f, 1f) <= GlobalDatabase.DBEVENTS[events_faction[generated_id]].EVENTfrequency){ 
				//generate background news
				newBackgroundEvent(events_faction[generated_id]); 
			}
		}
	}															 


	
	/// <summary>
	/// Applies one event by id; an id below 1 makes it pick a random id instead. Each if block
	/// tests the effect string, and since all effect names differ, at most one block runs. Most
	/// blocks choose a target, random when a value field says rnd, rewrite a save file as text
	/// lines split on ';', and replace placeholders such as (PERSON_1) and (FACTION_1) in title and
	/// description. Several blocks return early, and then no news is added.
	/// </summary>
	public void newBackgroundEvent(int event_id){
		//dont generate events while loading game
		if(MAIN_generator.GO.GetComponent<MAIN_generator>().is_LOADSAVE_data){ return; }

		//clear old news
		if(GlobalVars.PLAYER_news.Count > 50){
			// News is wiped entirely on the call that finds more than 50 entries, e.g. 51, and the
			// new entry then starts a fresh list.
			GlobalVars.PLAYER_news.Clear();
		}
		
		// Rebuilt from the non-null DBEVENTS slots on every call; it only serves the random pick
		// below.
		EVENT_ids.Clear();
		foreach(DATABASE_EVENT item in GlobalDatabase.DBEVENTS){
			if(item != null){
				EVENT_ids.Add(item.EVENTid);
			}
		}
		
		if(event_id < 1){
			// Integer Random.Range excludes its upper bound, so the pick covers positions
			// 0..Count-2; the chosen id is then used as the DBEVENTS index.
			int random = UnityEngine.Random.Range(0,EVENT_ids.Count-1);
			event_id = EVENT_ids[random];
		}
		
		// All fields are read through the id as an index, so an id whose slot is null fails here
		// before any effect runs.
		string item_title = GlobalDatabase.DBEVENTS[event_id].EVENTtitle;
		string item_class = GlobalDatabase.DBEVENTS[event_id].EVENTclass;
		string item_subclass = GlobalDatabase.DBEVENTS[event_id].EVENTsubclass;
		string item_image = GlobalDatabase.DBEVENTS[event_id].EVENTimage;
		string item_effect = GlobalDatabase.DBEVENTS[event_id].EVENTeffect;
		
		// The three value fields carry per-effect parameters: the literal rnd (or a variant of it)
		// asks for a random choice, and other text is parsed as a number, file name or keyword
		// depending on the effect.
		string item_value_1 = GlobalDatabase.DBEVENTS[event_id].EVENTvalue_1;
		string item_value_2 = GlobalDatabase.DBEVENTS[event_id].EVENTvalue_2;
		string item_value_3 = GlobalDatabase.DBEVENTS[event_id].EVENTvalue_3;
		
		string item_desc1 = GlobalDatabase.DBEVENTS[event_id].EVENTdesc;
		
		//***** Person Generation - 1 ******//
		if(item_effect == "NULL"){
			//reserved for basic titles and descriptions with no effect
			//a generic background news event 
			//using (PERSON_1)
			
			int faction_id = 0;
			// Here rnd picks faction index 1..Count-2, so index 0 is never chosen by the random
			// path, while a numeric value may name any index.
			if(item_value_1 == "rnd"){ faction_id = UnityEngine.Random.Range(1,GlobalVars.PLAYER_factions.Count-1); }else{ faction_id = int.Parse(item_value_1); }

			string person_name = MAIN_generator.GO.GetComponent<MAIN_generator>().nameGenerator("npc_name_nt");
			string faction_name = GlobalVars.PLAYER_factions[faction_id].FACTIONname;
			string newsdesc1 = item_title.Replace("(PERSON_1)",person_name);
			string newsdesc2 = item_desc1.Replace("(PERSON_1)",person_name);
			
				// (PERSON_2) is filled only in the title, with a second freshly generated name;
				// the description keeps any (PERSON_2) placeholder as written.
				newsdesc1 = newsdesc1.Replace("(PERSON_2)",MAIN_generator.GO.GetComponent<MAIN_generator>().nameGenerator("npc_name_nt"));
				
			newsdesc1 = newsdesc1.Replace("(FACTION_1)",faction_name);
				
			newsdesc2 = newsdesc2.Replace("(FACTION_1)",faction_name);

			string newslocation= "The " + GlobalVars.PLAYER_factions[faction_id].FACTIONname + " Region";
			// PLAYER_NEWS gets a fixed 1 as first argument, class and subclass joined as "Class /
			// Subclass", and the current playtime as timestamp; every news block below uses the
			// same shape.
			GlobalVars.PLAYER_news.Add(new PLAYER_NEWS(1,newsdesc1,newsdesc2,newslocation,item_class + " / " + item_subclass,GlobalVars.PLAYER_playtime,item_image)); 
		}
		//***** Person Generation - 1 ******//
		
		
		
		
		//***** Faction Rating - 1 ******//
		if(item_effect == "ADJUST_FACTION"){
			
			int rand_id_1 = 0;
			int rand_id_2 = 0;
			float rand_rating = 0f;
			
			// Here rnd covers indexes 1..Count-1. The first id uses int.Parse and throws on text
			// that is not a number, while the second uses TryParse, which leaves 0 when parsing
			// fails, so bad second text points at faction 0.
			if(item_value_1 == "rnd"){ rand_id_1 = UnityEngine.Random.Range(1,GlobalVars.PLAYER_factions.Count); }else{ rand_id_1 = int.Parse(item_value_1); }
			if(item_value_2 == "rnd"){ rand_id_2 = UnityEngine.Random.Range(1,GlobalVars.PLAYER_factions.Count); }else{ int.TryParse(item_value_2, out rand_id_2); }
			// A random rating change lies between -0.1 and 0.1; unparsable text leaves the change
			// at 0.
			if(item_value_3 == "rnd"){ rand_rating = UnityEngine.Random.Range(-0.1f,0.1f);
			}else{ float.TryParse(item_value_3, out rand_rating); }
			
			//adjust faction rating
			MAIN_vars.GO.GetComponent<MAIN_vars> ().modifyFactionRating (rand_id_1, rand_id_2, rand_rating);
			MAIN_vars.GO.GetComponent<MAIN_vars> ().saveFactionData();
			//news gen
			
			string person_name = MAIN_generator.GO.GetComponent<MAIN_generator>().nameGenerator("npc_name_nt");
			
			// When both ids are drawn at random they may be equal, and then both faction
			// placeholders show the same name.
			string person_name_2 = MAIN_generator.GO.GetComponent<MAIN_generator>().nameGenerator("npc_name_nt");
			string faction_name_1 = GlobalVars.PLAYER_factions[rand_id_1].FACTIONname;
			string faction_name_2 = GlobalVars.PLAYER_factions[rand_id_2].FACTIONname ;
			
			string newsdesc1 = item_title.Replace("(PERSON_1)",person_name);
			string newsdesc2 = item_desc1.Replace("(PERSON_1)",person_name);
			
			newsdesc1 = newsdesc1.Replace("(PERSON_2)",person_name_2);
			newsdesc1 = newsdesc1.Replace("(FACTION_1)",faction_name_1);
			newsdesc1 = newsdesc1.Replace("(FACTION_2)",faction_name_2);
			
				
			newsdesc2 = newsdesc2.Replace("(PERSON_1)",person_name);
			newsdesc2 = newsdesc2.Replace("(PERSON_2)",person_name_2);
			newsdesc2 = newsdesc2.Replace("(FACTION_1)",faction_name_1);
			newsdesc2 = newsdesc2.Replace("(FACTION_2)",faction_name_2);
			
			string newslocation= "The " + GlobalVars.PLAYER_factions[rand_id_1].FACTIONname + " Region";
			GlobalVars.PLAYER_news.Add(new PLAYER_NEWS(1,newsdesc1,newsdesc2,newslocation,item_class + " / " + item_subclass,GlobalVars.PLAYER_playtime,item_image)); 
		}
		//***** Faction Rating - 1 ******//
		
		
		
		
		
		//***** Market Changes - 1 ******///
		if(item_effect == "ADJUST_MARKET"){
			//reserved to simulate large scale market changes at random stations to compliment economic individual market changes
			
			if(item_value_1 == "rnd" || item_value_1 == "sector" || item_value_1 == "station"){
			
				// Station save files live in the savegame's stations folder; their lines are
				// ';'-separated, with STATION header lines and item lines of the form
				// ITEM;id;stock;price.
				string path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/";
				List<STATION_ITEM> stations_gen = new List<STATION_ITEM>();
				
				if(item_value_1 == "rnd"){
					//generate new list of stattions to effect market
					for (int station_count = UnityEngine.Random.Range(3,10), i=0; i<=station_count; i++){
						// The loop runs station_count+1 times because of <=, so a draw of 3..9
						// yields 4..10 stations, each from index 0..GAME_total_stations-1. Draws
						// are independent, so a station may be listed, read and rewritten more
						// than once.
						stations_gen.Add(GlobalDatabase.STAITEMS[UnityEngine.Random.Range(0, GlobalVars.GAME_total_stations)]);
					}
				}
				if(item_value_1 == "sector"){
					//generate new list of stattions in our current sector to effect market
					foreach(STATION_ITEM item in GlobalDatabase.STAITEMS){
						// The scan stops at the first null slot, so stations listed after a gap in
						// STAITEMS are never considered; the same holds for the station scan
						// below.
						if(item == null){ break; }
						if(item.STATIONsectorid == GlobalVars.PLAYER_sector_id){
							stations_gen.Add(item);
						}
					}
				}
				if(item_value_1 == "station"){
					//generate new list of stattions in our current station to effect market
					foreach(STATION_ITEM item in GlobalDatabase.STAITEMS){
						if(item == null){ break; }
						if(item.STATIONfilename == GlobalVars.PLAYER_station){
							stations_gen.Add(item);
						}
					}
				}
				
				
				
				// Declared outside the station loop, so afterwards they hold the faction and name
				// from the last station file read, and the news describes that station only.
				string faction = "";
				string stationname = "";
				
				foreach(STATION_ITEM i in stations_gen){
				
					string filename = i.STATIONfilename;
					int sectorid = i.STATIONsectorid;
					// The whole file is read first; the new text is built line by line and
					// replaces the file at the end, except when it is the player's current
					// station.
					string[] file = System.IO.File.ReadAllLines(path + filename);
					string savevalue = "";
					float rand_pro = 0f;
					int rand_stock = 0;
					foreach (string value in file){
						string[] data = value.Split(';');
						if(data[0] == "STATION" && data[1] == "faction"){
							faction = data[2];
						}
						if(data[0] == "STATION" && data[1] == "name"){
							stationname = data[2];
						}
						if(data[0] == "ITEM"){
							
							// ITEM lines with fewer than four fields are copied unchanged;
							// otherwise field 2 is the stock and field 3 the price factor.
							if(data.Length > 3){
							
								rand_pro = float.Parse(data[3]);
								rand_stock = int.Parse(data[2]);
								
								// Each item changes only with a chance equal to the sector's
								// SECeconomy in percent: the roll is 0..99, so SECeconomy 40
								// changes about 40 of every 100 items and 0 changes none.
								// Unchanged items are still rewritten below, with the price
								// formatted to two decimals.
								if(UnityEngine.Random.Range(0, 100) < GlobalDatabase.SECITEMS[sectorid].SECeconomy){
									//balance prices and stock
									if(item_value_2 == "bal"){
										// bal pulls the factor toward 1: above 1 it drops by
										// 0.01..0.1, otherwise it rises by 0.01..0.2, and stock
										// moves by -100..99.
										if(rand_pro > 1){ rand_pro -= UnityEngine.Random.Range(0.01f,0.1f); }else{ rand_pro += UnityEngine.Random.Range(0.01f,0.2f); }
										rand_stock += UnityEngine.Random.Range(-100,100);
									}
									//prices go up
									if(item_value_2 == "+price"){
										rand_pro += UnityEngine.Random.Range(0.01f,0.2f);
									}
									//prices go down
									if(item_value_2 == "-price"){
										rand_pro -= UnityEngine.Random.Range(0.01f,0.2f);
									}
									//stock goes up
									if(item_value_2 == "+qty"){
										rand_stock += UnityEngine.Random.Range(1,10);
									}
									//stock goes down
									if(item_value_2 == "-qty"){
										rand_stock -= UnityEngine.Random.Range(1,25);
									}
									// *** Dont let ware go to zero ***
									if(item_value_2 == "+stock" || item_value_2 == "bal"){
										// Only +stock and bal refill here: a stock below 1 gains
										// 2..9. The +stock option has no other effect on the item.
										if(rand_stock < 1){ rand_stock += UnityEngine.Random.Range(2,10); }
									}
									
									// Final bounds keep stock within 0..25000 and the price factor
									// within 0.35..2.25, e.g. 2.3 after a +price step is written
									// as 2.25.
									rand_stock = Mathf.Clamp(rand_stock, 0, 25000);
									rand_pro = Mathf.Clamp(rand_pro, 0.35f, 2.25f);
									
								}
									
								// F2 rounds to two decimals, so a factor of 1.234 is stored as
								// 1.23.
								savevalue = savevalue + "ITEM;" + data[1] + ";" + rand_stock.ToString() + ";" + rand_pro.ToString("F2") + "\r\n";
							}else{
								savevalue = savevalue + value + "\r\n";
							}
						}else{
							savevalue = savevalue + value + "\r\n";
						}
					}
					
					//save changed data
					if(savevalue != "" && GlobalVars.PLAYER_station != filename){ System.IO.File.WriteAllText(path + filename, savevalue); }
					
				}
				
				
				// With an empty station list no file is touched, but the news is still added with
				// empty faction and station text.
				string newsperson_name = MAIN_generator.GO.GetComponent<MAIN_generator>().nameGenerator("npc_name_nt");
				string newsdesc1 = item_title.Replace("(PERSON_1)",newsperson_name);
					   newsdesc1 = newsdesc1.Replace("(FACTION_1)",faction);
					   newsdesc1 = newsdesc1.Replace("(STATION_1)",stationname);
				string newsdesc2 = item_desc1.Replace("(PERSON_1)",newsperson_name);
				   newsdesc2 = newsdesc2.Replace("(FACTION_1)",faction);
				   newsdesc2 = newsdesc2.Replace("(STATION_1)",stationname);
				string newslocation = "The " + faction + " Region";
				GlobalVars.PLAYER_news.Add(new PLAYER_NEWS(1,newsdesc1,newsdesc2,newslocation,item_class + " / " + item_subclass,GlobalVars.PLAYER_playtime,item_image));
				
			}
		}
		//***** Market Changes - 1 ******///
		
		
		
		
		
		//***** Docked Ship Changes - 1 ******///
		if(item_effect == "ADJUST_HANGAR"){
			
			// Lists station save files and ship definition files; both folders must hold at least
			// one .txt file, since the random picks index them directly.
			string path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/";
			System.IO.DirectoryInfo fdir = new System.IO.DirectoryInfo(path);
			System.IO.FileInfo[] fi = fdir.GetFiles("*.txt");
			
			string path_ship = Application.dataPath + "/MOD/ships/";
			System.IO.DirectoryInfo fdir_ship = new System.IO.DirectoryInfo(path_ship);
			System.IO.FileInfo[] fi_ship = fdir_ship.GetFiles("*.txt");
			
			// Random.Range(0, Length-1) gives 0..Length-2; with a single file Range(0,0) still
			// returns 0.
			System.IO.FileInfo fil = fi[UnityEngine.Random.Range(0,fi.Length-1)];
			System.IO.FileInfo fil_ship = fi_ship[UnityEngine.Random.Range(0,fi_ship.Length-1)];
			string faction = "";
			string stationname = "";
			
			string ship_filename_data = Path.GetFileName(fil.Name);
			string ship_filename_ship = Path.GetFileName(fil_ship.Name);
			string ship_name = "";
			// Condition factor between 0.5 and 2, written with default float formatting into the
			// new SHIP line.
			float ship_condition = UnityEngine.Random.Range(0.5f,2f);
			int ship_level = 0;
			int ship_baselevel = 1;
			
			// Text other than rnd is taken as is: value 1 names the station file, value 2 the ship
			// file and value 3 the minimum ship level, for which rnd gives 0..10.
			if(item_value_1 == "rnd"){ ship_filename_data = Path.GetFileName(fil.Name); }else{ ship_filename_data = item_value_1; }
			if(item_value_2 == "rnd"){ ship_filename_ship = Path.GetFileName(fil_ship.Name); }else{ ship_filename_ship = item_value_2; }
			if(item_value_3 == "rnd"){ ship_baselevel = UnityEngine.Random.Range(0,11);
			}else{ ship_baselevel = int.Parse(item_value_3); }
			
			// The scan stops at SHIP_name, so SHIP_base_level is read only if it comes before the
			// name line; otherwise ship_level stays 0.
			foreach (string value_ship in System.IO.File.ReadAllLines(path_ship + ship_filename_ship)){
				string[] data_ship = value_ship.Split(';');
				if(data_ship.Length >= 2 && data_ship[0] == "SHIP_base_level"){ ship_level = int.Parse(data_ship[1]); }
				if(data_ship.Length >= 2 && data_ship[0] == "SHIP_name"){ ship_name = data_ship[1]; break; }
			}
			
			
			string[] file = System.IO.File.ReadAllLines(path + ship_filename_data);
			string save_data = "";
			bool ship_exists = false;
			foreach (string value in file){
				string[] data = value.Split(';');
				// SHIP lines carry the ship file name in field 3, so any line starting with SHIP
				// needs at least four fields.
				if(data[0] == "SHIP" && data[3] == ship_filename_ship){ ship_exists = true; break; }
			}
			
			// No change and no news when the station already holds this ship or the ship's level
			// is below the required base, e.g. level 3 against a base of 5.
			if(ship_exists || ship_level < ship_baselevel){ return; }
			
			
			foreach (string value in file){
				string[] data = value.Split(';');
				if(data[0] == "STATION" && data[1] == "name"){ stationname = data[2]; }
				if(data[0] == "STATION" && data[1] == "faction"){ faction = data[2]; }
				// The new ship line goes directly after the <HANGAR> marker line, and a
				// SERVICES;hangar line is always rewritten as True.
				if(data[0] == "<HANGAR>"){
					save_data = save_data + "<HANGAR>" + "\r\n" + "SHIP;1;" + ship_condition.ToString() + ";" + ship_filename_ship + "\r\n";
				}else if(data[0] == "SERVICES" && data[1] == "hangar"){
					save_data += "SERVICES;hangar;True" + "\r\n";
				}else{
					save_data = save_data + value + "\r\n";
				}
			}
			// The player's current station file is never rewritten, but the news below is still
			// added.
			if(GlobalVars.PLAYER_station != ship_filename_data){ System.IO.File.WriteAllText(path + ship_filename_data, save_data); }
				
			
			string newsperson_name = MAIN_generator.GO.GetComponent<MAIN_generator>().nameGenerator("npc_name_nt");
			string newsdesc1 = item_title.Replace("(PERSON_1)",newsperson_name);
				newsdesc1 = newsdesc1.Replace("(STATION_1)",stationname);
				newsdesc1 = newsdesc1.Replace("(FACTION_1)",faction);
				newsdesc1 = newsdesc1.Replace("(SHIPNAME)",ship_name);
			string newsdesc2 = item_desc1.Replace("(PERSON_1)",newsperson_name);
				newsdesc2 = newsdesc2.Replace("(STATION_1)",stationname);
				newsdesc2 = newsdesc2.Replace("(FACTION_1)",faction);
				newsdesc2 = newsdesc2.Replace("(SHIPNAME)",ship_name);
			string newslocation= "At " + stationname + " Station";
			GlobalVars.PLAYER_news.Add(new PLAYER_NEWS(1,newsdesc1,newsdesc2,newslocation,item_class + " / " + item_subclass,GlobalVars.PLAYER_playtime,item_image));
			
		}
		//***** Docked Ship Changes - 1 ******///
		
		
		
		
		
		
		//***** Market Orders ******///
		if(item_effect == "ADD_BUY_ORDERS" || item_effect == "ADD_DEMAND"){
			//reserved to simulate large scale market changes at random stations to compliment economic individual market changes
			
			string path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/";
			System.IO.DirectoryInfo fdir = new System.IO.DirectoryInfo(path);
			System.IO.FileInfo[] fi = fdir.GetFiles("*.txt");
			// Picks 5..9 station files with repeats allowed, and a file chosen twice gets orders
			// added twice.
			System.IO.FileInfo[] fis = new System.IO.FileInfo[UnityEngine.Random.Range(5,10)];
				for(int i=0; i<fis.Length; i++){ 
					fis[i] = fi[UnityEngine.Random.Range(0,fi.Length-1)];
				}
				
			// Label prefixes for the order line; split on ',' each label keeps its trailing space
			// or colon.
			string rand_position_list = "Purchase Order for: ,Buy Order Request for ,Buying: ,Looking to Buy ,Wanted ,Request Order: ,Purchasing ,Purchase Request ,Need ,Want to acquire ,Requesting ";
			if(item_effect == "ADD_DEMAND"){
				rand_position_list = "Market Shortage: ,Market Low Inventory: ,Market Needs Goods: ,Market Items Req: ,Market Shortage: ,Market Demands: ,Market Out of Stock: ,Market order: ";
			}
			
			string[] rand_position_array = rand_position_list.Split(',');
			
			string savevalue = "";
			string file_value = "";
			string file_name = "";
			int val_count = 0;
			string supply_demand = "";
			int faction_id = 0;
			int sec_id = 0;
			
			// Value 3 gives the faction used for the order value cap and the news: rnd_faction_id
			// draws 1..Count-1, other text must parse as an index.
			if(item_value_3 == "rnd_faction_id"){ faction_id = UnityEngine.Random.Range(1,GlobalVars.PLAYER_factions.Count);
			}else{ faction_id = int.Parse(item_value_3); }
				
			foreach(System.IO.FileInfo fil in fis){
				file_name = Path.GetFileName(fil.Name);
				// The second '_'-separated part of the file name is parsed as the sector id, which
				// the helpers use to index SECITEMS.
				sec_id = int.Parse(file_name.Split('_')[1]);
				bool found_station = false;
				//find valid station
				foreach(STATION_ITEM station in GlobalDatabase.STAITEMS){
					if(station != null && station.STATIONfilename == file_name && station.STATIONmarket == true){
						supply_demand = station.STATIONmarket_demand;
						found_station = true;
						break;
					}
				}
				// A chosen file with no market station in STAITEMS ends the whole effect: later
				// files are skipped and no news is added, while files already written stay
				// changed.
				if(!found_station){ return; }
				
				
					savevalue = "";
					// One or two order lines per file.
					val_count = UnityEngine.Random.Range(1,3);
				
					for(int i=0; i<val_count; i++){
						//generate item request -- random or predefined item buys
						string new_item = "";
						
						if(item_effect == "ADD_DEMAND"){
							//predefined buy orders
							if(supply_demand != ""){
								// ADD_DEMAND draws from the station's own demand list with value 1
								// as the per-item chance, e.g. 0.25, while ADD_BUY_ORDERS builds
								// orders from value 1 as size and value 2 as item type.
								new_item = makeBuyOrderItems(supply_demand, float.Parse(item_value_1), faction_id, sec_id);
							}
						}else{
							//generate buy orders
							new_item = makeGeneratedOrderItems(item_value_1, item_value_2, faction_id, sec_id);
						}
						

						// An empty result means the helper picked no items or the total fell
						// outside its value cap; such a draw adds no line.
						if(new_item != null && new_item != ""){
							
							string[] response_array = new_item.Split(',');
							string[] item_recall = response_array[0].Split(';')[0].Split('x');
							string item_recall_a = GlobalDatabase.DBITEMS[int.Parse(item_recall[0])].DBname;
							
							int rand_id = UnityEngine.Random.Range(0,rand_position_array.Length-1);
							// Orders expire 3600 to 86399 seconds of playtime from now, from one
							// hour up to just under a day.
							float expire_time = GlobalVars.PLAYER_playtime + UnityEngine.Random.Range(60*60,60*60*24);
							// new_item already holds "items;value", so the line reads
							// BUYORDER;label;items;value;expiry, which puts the item list in field
							// 2 where CLEAR_ORDERS reads it. The bracketed count is the number of
							// comma-separated items.
							savevalue = savevalue + "BUYORDER;" + rand_position_array[rand_id] + "(" + response_array.Length + ") Items ;" + new_item + ";" + expire_time.ToString("F2");
							
							if(i < val_count-1){ savevalue += "\r\n"; }
							
						}
						
					}
				
				//save changed data
				if(savevalue != "" && GlobalVars.PLAYER_station != file_name){ 
					// The orders are inserted after every <MARKET> marker in the file; a file
					// without the marker is written back unchanged.
					file_value = System.IO.File.ReadAllText(path + file_name);
					file_value = file_value.Replace("<MARKET>", "<MARKET>" + "\r\n" + savevalue);
					System.IO.File.WriteAllText(path + file_name, file_value); 
				}

			}
			
			//*** create news ***
			if(item_effect == "ADD_BUY_ORDERS"){
				// Only the buy-order form reports news; ADD_DEMAND changes markets silently.
				string newsperson_name = MAIN_generator.GO.GetComponent<MAIN_generator>().nameGenerator("npc_name_nt");
				string item_faction = GlobalVars.PLAYER_factions[faction_id].FACTIONname;
				string newsdesc1 = item_title.Replace("(PERSON_1)",newsperson_name);
					newsdesc1 = newsdesc1.Replace("(FACTION_1)",item_faction);
				string newsdesc2 = item_desc1.Replace("(PERSON_1)",newsperson_name);
					newsdesc2 = newsdesc2.Replace("(FACTION_1)",item_faction);
				string newslocation= "The " + item_faction + " Region";
				GlobalVars.PLAYER_news.Add(new PLAYER_NEWS(1,newsdesc1,newsdesc2,newslocation,item_class + " / " + item_subclass,GlobalVars.PLAYER_playtime,item_image));
			}
			
		}
		//***** Market Changes ******///
		
		
		
		
		//***** Market Orders ******///
		if(item_effect == "ADD_SELL_ORDERS" || item_effect == "ADD_SUPPLY"){
			//reserved to simulate large scale market changes at random stations to compliment economic individual market changes
			
			string path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/";
			System.IO.DirectoryInfo fdir = new System.IO.DirectoryInfo(path);
			System.IO.FileInfo[] fi = fdir.GetFiles("*.txt");
			// Same file selection as the buy branch: 5..9 files, repeats allowed.
			System.IO.FileInfo[] fis = new System.IO.FileInfo[UnityEngine.Random.Range(5,10)];
				for(int i=0; i<fis.Length; i++){ 
					fis[i] = fi[UnityEngine.Random.Range(0,fi.Length-1)];
				}
				
			string rand_position_list = "Sell Order for: ,Sell Order Request for ,Selling: ,Looking to Sell ,For Sale: ,Sale Request Order: ,Selling Items: ,Available Now: ";
			if(item_effect == "ADD_SUPPLY"){
				rand_position_list = "Market Production: ,Market Inventory: ,Market Goods: ,Market Items: ,Market Surplus: ,Market Supply: ,Market Stock: ,Market Storage: ";
			}
			
			string[] rand_position_array = rand_position_list.Split(',');
			
			string savevalue = "";
			string file_value = "";
			string file_name = "";
			int val_count = 0;
			string supply_demand = "";
			int faction_id = 0;
			int sec_id = 0;
			
			if(item_value_3 == "rnd_faction_id"){ faction_id = UnityEngine.Random.Range(1,GlobalVars.PLAYER_factions.Count);
			}else{ faction_id = int.Parse(item_value_3); }
				
			foreach(System.IO.FileInfo fil in fis){
				file_name = Path.GetFileName(fil.Name);
				sec_id = int.Parse(file_name.Split('_')[1]);
				bool found_station = false;
				//find valid station
				foreach(STATION_ITEM station in GlobalDatabase.STAITEMS){
					if(station != null && station.STATIONfilename == file_name && station.STATIONmarket == true){
						// Uses the station's supply list instead of its demand list; as above, the
						// first file without a market station stops the effect.
						supply_demand = station.STATIONmarket_supply;
						found_station = true;
						break;
					}
				}
				if(!found_station){ return; }
				
				
				
				savevalue = "";
				val_count = UnityEngine.Random.Range(1,3);
				
				for(int i=0; i<val_count; i++){
					//generate item offer -- random or predefined item sells
					string new_item = "";
					if(item_effect == "ADD_SUPPLY"){
						//predefined sell orders
						if(supply_demand != ""){
							// makeSellOrderItems values orders lower than the buy helper, with a
							// multiplier of at most 1.25.
							new_item = makeSellOrderItems(supply_demand, float.Parse(item_value_1), faction_id, sec_id);
						}
					}else{
						//generate sell orders
						new_item = makeGeneratedOrderItems(item_value_1, item_value_2, faction_id, sec_id);
					}
						
					if(new_item != null && new_item != ""){
							
						string[] response_array = new_item.Split(',');
						string[] item_recall = response_array[0].Split(';')[0].Split('x');
						string item_recall_a = GlobalDatabase.DBITEMS[int.Parse(item_recall[0])].DBname;
						
						int rand_id = UnityEngine.Random.Range(0,rand_position_array.Length-1);
						float expire_time = GlobalVars.PLAYER_playtime + UnityEngine.Random.Range(60*60,60*60*24);
						// SELLORDER lines share the BUYORDER layout, so CLEAR_ORDERS handles both
						// kinds.
						savevalue = savevalue + "SELLORDER;" + rand_position_array[rand_id] + "(" + response_array.Length + ") Items ;" + new_item + ";" + expire_time.ToString("F2");
						
						if(i < val_count-1){ savevalue += "\r\n"; }
							
					}	
				
				}
				
				//save changed data
				if(savevalue != "" && GlobalVars.PLAYER_station != file_name){ 
					file_value = System.IO.File.ReadAllText(path + file_name);
					file_value = file_value.Replace("<MARKET>", "<MARKET>" + "\r\n" + savevalue);
					System.IO.File.WriteAllText(path + file_name, file_value); 
				}

			}
			
			
			//*** create news ***
			if(item_effect == "ADD_SELL_ORDERS"){
				// Only ADD_SELL_ORDERS reports news; ADD_SUPPLY adds orders silently.
				string newsperson_name = MAIN_generator.GO.GetComponent<MAIN_generator>().nameGenerator("npc_name_nt");
				string item_faction = GlobalVars.PLAYER_factions[faction_id].FACTIONname;
				string newsdesc1 = item_title.Replace("(PERSON_1)",newsperson_name);
					newsdesc1 = newsdesc1.Replace("(FACTION_1)",item_faction);
				string newsdesc2 = item_desc1.Replace("(PERSON_1)",newsperson_name);
					newsdesc2 = newsdesc2.Replace("(FACTION_1)",item_faction);
				string newslocation= "The " + item_faction + " Region";
				GlobalVars.PLAYER_news.Add(new PLAYER_NEWS(1,newsdesc1,newsdesc2,newslocation,item_class + " / " + item_subclass,GlobalVars.PLAYER_playtime,item_image));
			}
			
		}
		//***** Market Changes ******///
		
		
		
		
		//***** Market Orders Clear ******///
		if(item_effect == "CLEAR_ORDERS"){

			string path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/";
			System.IO.DirectoryInfo fdir = new System.IO.DirectoryInfo(path);
			System.IO.FileInfo[] fi = fdir.GetFiles("*.txt");
			// One to four station files, repeats allowed.
			System.IO.FileInfo[] fis = new System.IO.FileInfo[UnityEngine.Random.Range(1,5)];
				for(int i=0; i<fis.Length; i++){ 
					fis[i] = fi[UnityEngine.Random.Range(0,fi.Length-1)];
				}
				
			string savevalue = "";
			string file_name = "";
			
			int clear_num = 1;
			int clear_complete = 0;
			
			
			// rnd gives a target of 2..5 removals; the counter is shared across all chosen files
			// rather than reset per file.
			if(item_value_1 == "rnd"){ clear_num = UnityEngine.Random.Range(2,6);
			}else{ clear_num = int.Parse(item_value_1); }
				
				
			foreach(System.IO.FileInfo fil in fis){
				file_name = Path.GetFileName(fil.Name);
				string[] file = System.IO.File.ReadAllLines(path + file_name);
				savevalue = "";
				foreach (string value in file){
					string[] data = value.Split(';');
					if(data[0] == "BUYORDER" || data[0] == "SELLORDER"){
						
						// Removal goes on while the counter is at most clear_num, so a target of 2
						// can remove up to three orders; once it is passed, later orders are kept.
						if(data.Length > 3 && clear_complete <= clear_num){
						
							string[] get_item_info = data[2].Split('x');
							// This continue skips the append, so an order whose item field has no
							// 'x', or whose item id has a null database slot, leaves the file
							// without counting toward the limit.
							if(get_item_info.Length <= 1 || get_item_info == null){ continue; }
							int rand_stock = int.Parse(get_item_info[0]);
							if(GlobalDatabase.DBITEMS[rand_stock] == null){ continue; }
								
							string item_type_a = GlobalDatabase.DBITEMS[rand_stock].DBtype;
							// Value 2 filters by item type: rnd or 0 removes any order, other text
							// only orders whose first item's DBtype equals it; other orders are
							// kept.
							if(GlobalDatabase.DBITEMS[rand_stock] != null && (item_value_2 == "rnd" || item_value_2 == "0" || item_value_2 == item_type_a)){
								clear_complete += 1;
								continue;
							}
							
						}
						savevalue = savevalue + value + "\r\n";
						
					}else{
						savevalue = savevalue + value + "\r\n";
					}
				}
				
				//save changed data
				if(GlobalVars.PLAYER_station != file_name){ 
					// Every chosen file except the player's station is rewritten, even when
					// nothing was removed.
					System.IO.File.WriteAllText(path + file_name, savevalue); 
				}

			}
			
			// ***** make news generation
			string newsperson_name = MAIN_generator.GO.GetComponent<MAIN_generator>().nameGenerator("npc_name_nt");
			int faction_id = 0;
			// News is added however many orders were removed, including none; rnd picks faction
			// index 1..Count-1.
			if(item_value_3 == "rnd"){ faction_id = UnityEngine.Random.Range(1,GlobalVars.PLAYER_factions.Count);
			}else{ faction_id = int.Parse(item_value_3); }
			string item_faction = GlobalVars.PLAYER_factions[faction_id].FACTIONname;
			string newsdesc1 = item_title.Replace("(PERSON_1)",newsperson_name);
				newsdesc1 = newsdesc1.Replace("(FACTION_1)",item_faction);
			string newsdesc2 = item_desc1.Replace("(PERSON_1)",newsperson_name);
				newsdesc2 = newsdesc2.Replace("(FACTION_1)",item_faction);
			string newslocation= "The " + item_faction + " Region";
			GlobalVars.PLAYER_news.Add(new PLAYER_NEWS(1,newsdesc1,newsdesc2,newslocation,item_class + " / " + item_subclass,GlobalVars.PLAYER_playtime,item_image));
		}
		//***** Market Orders Clear ******///
		
		
		
		//***** Spawn Raiders ******///
		if(item_effect == "RAIDERS" ){
			
			// Raiders spawn only in pilot game mode 0 and outside sector id 0.
			if(GlobalVars.SANDBOX_pilot_gamemode == 0){
				// Higher sector levels lower the chance: at level 5 the roll 0..99 minus 50 is
				// positive only for 51..99, about half the time, and at level 10 or more it never
				// is, leaving only the two forced subclasses.
				float rand_chance = UnityEngine.Random.Range(0,100) - GlobalVars.SECTOR_level*10;
				
				if(GlobalVars.SECTOR_id > 0 ){
					
					if(rand_chance > 0 || item_subclass == "Spawn at Structure" || item_subclass=="Force Spawn"){
						GameObject[] Npcs = GameObject.FindGameObjectsWithTag("NPC_SHIP");
						int raiderlvl = 0;
						foreach(GameObject npc in Npcs){
							if(npc.GetComponent<NPC_SHIP>().SHIP_is_raider == true) {
								raiderlvl += 1;
							}
						}			
						
						// Stops when the raiders present reach 15 minus the rounded sector level,
						// e.g. 10 raiders at level 5.
						if(raiderlvl >= 15- Mathf.RoundToInt(GlobalVars.SECTOR_level)){ return; }
							
						
						// Value 1 is the ship level and value 2 the ship count, both parsed as
						// integers, while value 3 is the ship file name.
						int ship_level = int.Parse(item_value_1);
						int total_ships = int.Parse(item_value_2);

						string ship_type = item_value_3;
						
						float sec_level = Mathf.Clamp(GlobalVars.SECTOR_level, 1f, 10f);
						
						// The spawn point lies randomly within a sphere of radius 1000 times the
						// sector level, clamped to 1..10, around the player's ship, e.g. up to
						// 3000 units at level 3.
						Vector3 pos = UnityEngine.Random.insideUnitSphere * (1000f * sec_level) + GlobalGUIVars.SHIP_gameobject.transform.position;
						
						// Spawn at Structure moves the point to within 300 units of the first
						// raider structure found; without one the sphere point stays.
						if(item_subclass == "Spawn at Structure"){ 
							foreach(GameObject str in  GameObject.FindGameObjectsWithTag("STRUCTURE")){ 
								if(str.GetComponent<STRUCTURE>().STRUCTURE_is_raider == true){ 
									pos = str.transform.position + UnityEngine.Random.insideUnitSphere * 300f;
									break;
								}
							}
						}
						
						for(int i=0; i<total_ships; i++){
							// Npcs was counted before the loop, so this test gives the same answer
							// on every pass: either all requested ships spawn or none do.
							if(Npcs.Length < 25){
								// The prefab is created at the origin; the ship's start position,
								// Pirate faction, level and raider flag are set on its NPC_SHIP
								// component afterwards.
								GameObject x = GameObject.Instantiate(GlobalPrefabs.ITEMPF[6], Vector3.zero, Quaternion.identity) as GameObject;
								x.GetComponent<NPC_SHIP>().SHIP_filename = ship_type;
								x.GetComponent<NPC_SHIP>().SHIP_start_position = pos;
								x.GetComponent<NPC_SHIP>().SHIP_faction = "Pirate";
								x.GetComponent<NPC_SHIP>().SHIP_level = ship_level;
								x.GetComponent<NPC_SHIP>().SHIP_raider_level = ship_level;
								x.GetComponent<NPC_SHIP>().SHIP_is_raider = true;
								
							}
						}
						
						// News uses the current sector's name and faction from GlobalVars rather
						// than a file.
						string sector_name = GlobalVars.SECTOR_name;
						string sector_faction = GlobalVars.SECTOR_faction;
						
						string newsdesc1 = item_title.Replace("(SECTOR_1)",sector_name);
							newsdesc1 = newsdesc1.Replace("(FACTION_1)",sector_faction);
							
						string newsdesc2 = item_desc1.Replace("(SECTOR_1)",sector_name);
							newsdesc2 = newsdesc2.Replace("(FACTION_1)",sector_faction);
							
						string newslocation= "The " + sector_faction + " Region"; 
						GlobalVars.PLAYER_news.Add(new PLAYER_NEWS(1,newsdesc1,newsdesc2,newslocation,item_class + " / " + item_subclass,GlobalVars.PLAYER_playtime,item_image)); 
						
						// The player is alerted only while not docked, and the tactical overlay is
						// refreshed only when it is on.
						if(GlobalVars.PLAYER_isdocked==false){
							PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("event_raider_alert.png","Raiders have been detected.","Raiders have been detected in this area. It is recommended that you dock and seek protection until this raider is removed from the sector.");
						}
						if(GlobalVars.PLAYER_tactical_overlay==true){
							MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh");
						}
					}
				}
			}
		}
		//***** Spawn Raiders ******///
		
		
		
		
		
		
		//***** University Prices ******///
		if(item_effect == "UNIVERSITY_PRICES"){
			
			string path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/";
			System.IO.DirectoryInfo fdir = new System.IO.DirectoryInfo(path);
			System.IO.FileInfo[] fi = fdir.GetFiles("*.txt");
			
			// Both branches pick a random station file, so value 1 does not select a file here.
			System.IO.FileInfo fil = null;
			if(item_value_1 == "rnd"){ 
				fil = fi[UnityEngine.Random.Range(0,fi.Length-1)];
			}else{
				fil = fi[UnityEngine.Random.Range(0,fi.Length-1)];
			}
			
			string faction = "";
			string stationname = "";
			
			bool isuni = false;
			string file_name = Path.GetFileName(fil.Name);
			string[] file = System.IO.File.ReadAllLines(path + file_name);
			string save_data = "";
			float skill_price = 1;
			foreach (string value in file){
				string[] data = value.Split(';');
				if(data[0] == "STATION" && data[1] == "faction"){ faction = data[2]; }
				if(data[0] == "STATION" && data[1] == "name"){ stationname = data[2]; }
				// SKILL lines are adjusted only after a SERVICES;university line reading True, so
				// that line must come earlier in the file; field 2 of a SKILL line is its price
				// factor.
				if(data[0] == "SERVICES" && data[1] == "university"){ isuni = bool.Parse(data[2]); }
				if(data[0] == "SKILL" && isuni ){
					skill_price = float.Parse(data[2]);
						
					//balance prices
					if(item_value_2 == "bal"){
						// bal pulls toward 1 by 0.01..0.1 either way; the bounds below keep
						// 0.25..2.25, e.g. 2.2 after a +price step of 0.15 is stored as 2.25.
						if(skill_price > 1){ skill_price -= UnityEngine.Random.Range(0.01f,0.1f); }else{ skill_price += UnityEngine.Random.Range(0.01f,0.1f); }
					}
					//prices go up
					if(item_value_2 == "+price"){
						skill_price += UnityEngine.Random.Range(0.01f,0.2f);
					}
					//prices go down
					if(item_value_2 == "-price"){
						skill_price -= UnityEngine.Random.Range(0.01f,0.2f);
					}
					if(skill_price < 0.25f){ skill_price = 0.25f; }
					if(skill_price > 2.25f){ skill_price = 2.25f; }
					save_data = save_data + "SKILL;" + data[1] + ";" + skill_price.ToString("F2") + "\r\n";
				}else{
					save_data = save_data + value + "\r\n";
				}
			}
			// The player's current station is not rewritten, but the news is still added.
			if(GlobalVars.PLAYER_station != file_name){ System.IO.File.WriteAllText(path + file_name, save_data); }
				
				 
			string newsperson_name = MAIN_generator.GO.GetComponent<MAIN_generator>().nameGenerator("npc_name_nt");
			string newsdesc1 = item_title.Replace("(PERSON_1)",newsperson_name);
				newsdesc1 = newsdesc1.Replace("(FACTION_1)",faction);
				newsdesc1 = newsdesc1.Replace("(STATION_1)",stationname);
			string newsdesc2 = item_desc1.Replace("(PERSON_1)",newsperson_name);
				newsdesc2 = newsdesc2.Replace("(FACTION_1)",faction);
				newsdesc2 = newsdesc2.Replace("(STATION_1)",stationname);
			string newslocation= stationname + " Station";
			GlobalVars.PLAYER_news.Add(new PLAYER_NEWS(1,newsdesc1,newsdesc2,newslocation,item_class + " / " + item_subclass,GlobalVars.PLAYER_playtime,item_image));
			
		}
		//***** SECURITY_LEVEL - 1 ******///
		if(item_effect == "SECURITY_LEVEL"){
			
			string path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/sectors/";
			System.IO.DirectoryInfo fdir = new System.IO.DirectoryInfo(path);
			System.IO.FileInfo[] fi = fdir.GetFiles("*.txt");
			
			System.IO.FileInfo fil = null;
			// Both branches pick a random sector file; sector files hold SECTOR header lines such
			// as faction, name and level.
			if(item_value_1 == "rnd"){ 
				fil = fi[UnityEngine.Random.Range(0,fi.Length-1)];
			}else{
				fil = fi[UnityEngine.Random.Range(0,fi.Length-1)];
			}
			
			string faction = "";
			string sectorname = "";
			
			string file_name = Path.GetFileName(fil.Name);
			string[] file = System.IO.File.ReadAllLines(path + file_name);
			string save_data = "";
			float sec_level = 0f;
			foreach (string value in file){
				string[] data = value.Split(';');
				if(data[0] == "SECTOR" && data[1] == "faction"){ faction = data[2]; }
				if(data[0] == "SECTOR" && data[1] == "name"){ sectorname = data[2]; }
				if(data[0] == "SECTOR" && data[1] == "level"){
					sec_level = float.Parse(data[2]);
					//balance toward zero
					if(item_value_2 == "bal"){
						// bal moves a tenth toward zero, but a level of exactly 0 rises to 0.1;
						// e.g. 0.05 becomes -0.05.
						if(sec_level > 0){ sec_level -= 0.1f; }else{ sec_level += 0.1f; }
					}
					//security goes up
					if(item_value_2 == "+sec"){
						sec_level += 0.1f;
					}
					//security goes down
					if(item_value_2 == "-sec"){
						sec_level -= 0.1f;
					}
					if(sec_level < -10f){ sec_level = -10f; }
					if(sec_level > 10f){ sec_level = 10f; }
					// Levels stay within -10..10 and are stored with one decimal.
					save_data = save_data + "SECTOR;level;" + sec_level.ToString("F1") + "\r\n";
				}else{
					save_data = save_data + value + "\r\n";
				}
			}
			// Unlike the station effects, the sector file is written even when the player is in
			// that sector.
			System.IO.File.WriteAllText(path + file_name, save_data);
				
				 
			string newsperson_name = MAIN_generator.GO.GetComponent<MAIN_generator>().nameGenerator("npc_name_nt");
			string newsdesc1 = item_title.Replace("(PERSON_1)",newsperson_name);
				newsdesc1 = newsdesc1.Replace("(FACTION_1)",faction);
				newsdesc1 = newsdesc1.Replace("(SECTOR_1)",sectorname);
			string newsdesc2 = item_desc1.Replace("(PERSON_1)",newsperson_name);
				newsdesc2 = newsdesc2.Replace("(FACTION_1)",faction);
				newsdesc2 = newsdesc2.Replace("(SECTOR_1)",sectorname);
			string newslocation= sectorname + " Sector";
			GlobalVars.PLAYER_news.Add(new PLAYER_NEWS(1,newsdesc1,newsdesc2,newslocation,item_class + " / " + item_subclass,GlobalVars.PLAYER_playtime,item_image));
			
		}
		//***** SECURITY_LEVEL - 1 ******///
		
		
		
		
		
		
		
		//***** Wormhole Generation - 2 ******///
		if(item_effect == "WORMHOLE_GENERATE"){
			
			string path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/sectors/";
			System.IO.DirectoryInfo fdir = new System.IO.DirectoryInfo(path);
			System.IO.FileInfo[] fi = fdir.GetFiles("*.txt");
			
			System.IO.FileInfo fil = null;
			if(item_value_1 == "rnd"){ 
				fil = fi[UnityEngine.Random.Range(0,fi.Length-1)];
			}else{
				fil = fi[UnityEngine.Random.Range(0,fi.Length-1)];
			}
			
			string faction = "";
			string sectorname = "";
			
			string file_name = Path.GetFileName(fil.Name);
			string[] file = System.IO.File.ReadAllLines(path + file_name);
			string save_data = "";
			// Used as a 0..100 roll against the world wormhole chance times 100, e.g. a chance of
			// 0.2 passes for rolls up to 20.
			float sec_level = UnityEngine.Random.Range(0f,100f);
			bool job_start = false;
			bool job_added = false;
			int rand_value = 0;
			foreach (string value in file){
				string[] data = value.Split(';');
				if(data[0] == "SECTOR" && data[1] == "faction"){ 
					faction = data[2]; 
				}
				if(data[0] == "SECTOR" && data[1] == "name"){ 
					sectorname = data[2]; 
				}
				
				// A sector that already has a wormhole gate ends the effect before any write;
				// WARPGATE lines need at least nine fields.
				if (data[0] == "WARPGATE" ){ 
					//check to see if a wormhole already exists
					if(data[8] == "wormhole"){ return; }
					rand_value += 1;
					job_start = true;
					save_data = save_data + value + "\r\n";
				}else if(job_added == false && job_start == true && data[0] != "WARPGATE"){ 
					//create new wormhole
					rand_value += 1;
					// The new gate goes right before the first non-WARPGATE line that follows a
					// gate line, numbered one past the gates counted, with random coordinates in
					// -2000..1999 per axis. When gate lines end the file, or there are none,
					// nothing is inserted.
					if(sec_level <= GlobalVars.WORLD_OPTIONS_wormhole_chance*100){
						save_data = save_data + "WARPGATE;" + rand_value + ";generate;1;" + UnityEngine.Random.Range(-2000,2000) + ";" + UnityEngine.Random.Range(-2000,2000) + ";" + UnityEngine.Random.Range(-2000,2000) + ";" + UnityEngine.Random.Range(1,10) + ";wormhole;0.0" + "\r\n\r\n";
					}
					job_added = true;
					save_data = save_data + value + "\r\n";
				}else{
					save_data = save_data + value + "\r\n";
				}
				
			}
			// The file is rewritten even when the roll failed, with the same content.
			System.IO.File.WriteAllText(path + file_name, save_data);
				
			//create news report
			if(sec_level > GlobalVars.WORLD_OPTIONS_wormhole_chance*100){ return; }
			// News only when the roll passed, matching the case where a gate line was written.
			string newsperson_name = MAIN_generator.GO.GetComponent<MAIN_generator>().nameGenerator("npc_name_nt");
			string newsdesc1 = item_title.Replace("(PERSON_1)",newsperson_name);
				newsdesc1 = newsdesc1.Replace("(FACTION_1)",faction);
				newsdesc1 = newsdesc1.Replace("(SECTOR_1)",sectorname);
			string newsdesc2 = item_desc1.Replace("(PERSON_1)",newsperson_name);
				newsdesc2 = newsdesc2.Replace("(FACTION_1)",faction);
				newsdesc2 = newsdesc2.Replace("(SECTOR_1)",sectorname);
			string newslocation= sectorname + " Sector";
			GlobalVars.PLAYER_news.Add(new PLAYER_NEWS(1,newsdesc1,newsdesc2,newslocation,item_class + " / " + item_subclass,GlobalVars.PLAYER_playtime,item_image));
				
		}
		//***** Wormhole Generation - 2 ******///
		
		
		
		//***** Life Support ******///
		if(item_effect == "LIFE_SUPPORT"){
			
			string path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/sectors/";
			System.IO.DirectoryInfo fdir = new System.IO.DirectoryInfo(path);
			System.IO.FileInfo[] fi = fdir.GetFiles("*.txt");
			
			string faction = "";
			string sectorname = "";
			string file_name = "";
			
			if(item_value_1 == "rnd"){
				file_name = Path.GetFileName(fi[UnityEngine.Random.Range(0,fi.Length-1)].Name);
			}else{
				file_name = item_value_1;	
			}
			
			// File names are split on '_', and the file whose second part is 0.txt is skipped
			// entirely, with no write and no news.
			if(file_name.Split('_')[1] != "0.txt"){
				string[] file = System.IO.File.ReadAllLines(path + file_name);
				string save_data = "";
				foreach (string value in file){
					string[] data = value.Split(';');
					string data_1 = "";
					// data_1 stays empty for single-field lines, so the LIFESUPPORT test below
					// never reads past the array.
					if(data.Length > 1 ){ data_1 = data[1]; }
					if(data[0] == "SECTOR" && data[1] == "faction"){ 
						faction = data[2]; 
					}
					if(data[0] == "SECTOR" && data[1] == "name"){ 
						sectorname = data[2]; 
					}
					
					// Value 2 names the life support line to change and value 3 the direction:
					// bal, +up or -down.
					if(data[0] == "LIFESUPPORT" && data_1 == item_value_2){ 
						if(data_1 == "food" || data_1 == "water" || data_1 == "thermal" || data_1 == "waste" ){
							float lvl = float.Parse(data[2]);
							if(item_value_3 == "bal"){
								if(lvl > 1){ lvl -= UnityEngine.Random.Range(0.01f,0.1f); }else{ lvl += UnityEngine.Random.Range(0.01f,0.1f); }
							}
							//level goes up
							if(item_value_3 == "+up"){
								lvl += UnityEngine.Random.Range(0.01f,0.2f);
							}
							//level goes down
							if(item_value_3 == "-down"){
								lvl -= UnityEngine.Random.Range(0.01f,0.2f);
							}
							// Levels stay within 0.25..2.25; bal pulls toward 1 the same way as
							// the university prices.
							if(lvl < 0.25f){ lvl = 0.25f; }
							if(lvl > 2.25f){ lvl = 2.25f; }
							// The level is written with default float formatting rather than a
							// fixed number of decimals.
							save_data = save_data + "LIFESUPPORT;" + data_1 + ";" + lvl + "\r\n";
						}
					}else{
						save_data = save_data + value + "\r\n";
					}
				}
				System.IO.File.WriteAllText(path + file_name, save_data);
				
				//create news report
				string newsperson_name = MAIN_generator.GO.GetComponent<MAIN_generator>().nameGenerator("npc_name_nt");
				string newsdesc1 = item_title.Replace("(PERSON_1)",newsperson_name);
					newsdesc1 = newsdesc1.Replace("(FACTION_1)",faction);
					newsdesc1 = newsdesc1.Replace("(SECTOR_1)",sectorname);
				string newsdesc2 = item_desc1.Replace("(PERSON_1)",newsperson_name);
					newsdesc2 = newsdesc2.Replace("(FACTION_1)",faction);
					newsdesc2 = newsdesc2.Replace("(SECTOR_1)",sectorname);
				string newslocation= sectorname + " Sector";
				GlobalVars.PLAYER_news.Add(new PLAYER_NEWS(1,newsdesc1,newsdesc2,newslocation,item_class + " / " + item_subclass,GlobalVars.PLAYER_playtime,item_image));
			}
		}
		//***** Life Support ******///
		
		
		
		
		
		
		//***** FACTION BATTLE ******///
		if(item_effect == "FACTION_BATTLE" ){
			
			string path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/sectors/";
			System.IO.DirectoryInfo fdir = new System.IO.DirectoryInfo(path);
			System.IO.FileInfo[] fi = fdir.GetFiles("*.txt");
			
			string faction = "";
			string sectorname = "";
			string file_name = "";
			int faction_win = 0;
			int faction_lost = 1;
			
			if(item_value_1 == "rnd"){
				file_name = Path.GetFileName(fi[UnityEngine.Random.Range(0,fi.Length-1)].Name);
			}else{
				file_name = item_value_1;
			}
			if(item_value_2 == "rnd"){
				// Here random faction ids cover 0..Count-1, including index 0.
				faction_win = UnityEngine.Random.Range(0,GlobalVars.PLAYER_factions.Count);
			}else{
				faction_win = int.Parse(item_value_2);
			}
			if(item_value_3 == "rnd"){
				faction_lost = UnityEngine.Random.Range(0,GlobalVars.PLAYER_factions.Count);
			}else{
				faction_lost = int.Parse(item_value_3);
			}
			// A clash is redrawn once; the new draw can still equal the winner.
			if(faction_win == faction_lost){
				faction_lost = UnityEngine.Random.Range(0,GlobalVars.PLAYER_factions.Count);
			}
			
			string[] file = System.IO.File.ReadAllLines(path + file_name);
			string save_data = "";
			bool found_event = false;
			// The event lasts one hour of playtime from now, stored as whole seconds by F0.
			float event_time = GlobalVars.PLAYER_playtime + (60f * 60f);
			foreach (string value in file){
				string[] data = value.Split(';');
				if(data[0] == "SECTOR" && data[1] == "faction"){ 
					faction = data[2]; 
				}
				if(data[0] == "SECTOR" && data[1] == "name"){ 
					sectorname = data[2]; 
				}
				// The sector's event_type line becomes war#expiry#winner#loser; until such a line
				// has been seen, the same line is also inserted before each SECTORXYZ line.
				if(data[0] == "SECTOR" && data[1] == "event_type" ){ 
					save_data = save_data + "SECTOR;event_type;war#" + event_time.ToString("F0") + "#" + faction_win.ToString() + "#" +faction_lost.ToString() + "\r\n";
					found_event = true;
				}else if(data[0] == "SECTORXYZ" && found_event == false){ 
					save_data = save_data + "SECTOR;event_type;war#" + event_time.ToString("F0") + "#" + faction_win.ToString() + "#" +faction_lost.ToString() + "\r\n";
					save_data = save_data + value + "\r\n";
				}else{
					save_data = save_data + value + "\r\n";
				}
			}
			System.IO.File.WriteAllText(path + file_name, save_data);
				
			string newsperson_name = MAIN_generator.GO.GetComponent<MAIN_generator>().nameGenerator("npc_name_nt");
			string faction_name_a = GlobalVars.PLAYER_factions[faction_win].FACTIONname;
			string faction_name_b = GlobalVars.PLAYER_factions[faction_lost].FACTIONname;
			string sector_name = sectorname;
			
			string newsdesc1 = item_title.Replace("(PERSON_1)",newsperson_name);
				newsdesc1 = newsdesc1.Replace("(FACTION_1)",faction_name_a);
				newsdesc1 = newsdesc1.Replace("(FACTION_2)",faction_name_b);
				newsdesc1 = newsdesc1.Replace("(SECTOR_1)",sector_name);
				
			string newsdesc2 = item_desc1.Replace("(PERSON_1)",newsperson_name);
				newsdesc2 = newsdesc2.Replace("(FACTION_1)",faction_name_a);
				newsdesc2 = newsdesc2.Replace("(FACTION_2)",faction_name_b);
				newsdesc2 = newsdesc2.Replace("(SECTOR_1)",sector_name);
				
			string newslocation= sector_name + " Sector";
			GlobalVars.PLAYER_news.Add(new PLAYER_NEWS(1,newsdesc1,newsdesc2,newslocation,item_class + " / " + item_subclass,GlobalVars.PLAYER_playtime,item_image));
				
				
		}
		//***** FACTION BATTLE ******///
		
		
		
		//***** FACTION MINING ******///
		if(item_effect == "FACTION_MINING" ){
			
			string path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/sectors/";
			System.IO.DirectoryInfo fdir = new System.IO.DirectoryInfo(path);
			System.IO.FileInfo[] fi = fdir.GetFiles("*.txt");
			
			string faction = "";
			string sectorname = "";
			string file_name = "";
			int faction_win = 0;
			int raw_item = 1;
			
			if(item_value_1 == "rnd"){
				file_name = Path.GetFileName(fi[UnityEngine.Random.Range(0,fi.Length-1)].Name);
			}else{
				file_name = item_value_1;
			}
			if(item_value_2 == "rnd"){
				faction_win = UnityEngine.Random.Range(0,GlobalVars.PLAYER_factions.Count);
			}else{
				faction_win = int.Parse(item_value_2);
			}
			if(item_value_3 == "rnd"){
				//generate a randon RAW item id that is valid in the game
				int rand_item = UnityEngine.Random.Range(0,GlobalDatabase.RESOURCE_list.Count);
				// RESOURCE_list holds item ids, which also index DBITEMS for the resource name in
				// the news.
				raw_item = GlobalDatabase.RESOURCE_list[rand_item];
			}else{
				raw_item = int.Parse(item_value_3);
			}
			
			
			string[] file = System.IO.File.ReadAllLines(path + file_name);
			string save_data = "";
			bool found_event = false;
			float event_time = GlobalVars.PLAYER_playtime + (60f * 60f);
			foreach (string value in file){
				string[] data = value.Split(';');
				if(data[0] == "SECTOR" && data[1] == "faction"){ 
					faction = data[2]; 
				}
				if(data[0] == "SECTOR" && data[1] == "name"){ 
					sectorname = data[2]; 
				}
				if(data[0] == "SECTOR" && data[1] == "event_type" ){ 
					// Same replace-or-insert rule as the battle event, writing
					// mining#expiry#faction#item.
					save_data = save_data + "SECTOR;event_type;mining#" + event_time.ToString("F0") + "#" + faction_win.ToString() + "#" +raw_item.ToString() + "\r\n";
					found_event = true;
				}else if(data[0] == "SECTORXYZ" && found_event == false){ 
					save_data = save_data + "SECTOR;event_type;mining#" + event_time.ToString("F0") + "#" + faction_win.ToString() + "#" +raw_item.ToString() + "\r\n";
					save_data = save_data + value + "\r\n";
				}else{
					save_data = save_data + value + "\r\n";
				}
			}
			System.IO.File.WriteAllText(path + file_name, save_data);
				
			string newsperson_name = MAIN_generator.GO.GetComponent<MAIN_generator>().nameGenerator("npc_name_nt");
			string faction_name_a = GlobalVars.PLAYER_factions[faction_win].FACTIONname;
			string item_name_a = GlobalDatabase.DBITEMS[raw_item].DBname;
			string sector_name = sectorname;
			
			string newsdesc1 = item_title.Replace("(PERSON_1)",newsperson_name);
				newsdesc1 = newsdesc1.Replace("(FACTION_1)",faction_name_a);
				newsdesc1 = newsdesc1.Replace("(SECTOR_1)",sector_name);
				newsdesc1 = newsdesc1.Replace("(RESOURCE_1)",item_name_a);
				
			string newsdesc2 = item_desc1.Replace("(PERSON_1)",newsperson_name);
				newsdesc2 = newsdesc2.Replace("(FACTION_1)",faction_name_a);
				newsdesc2 = newsdesc2.Replace("(SECTOR_1)",sector_name);
				newsdesc2 = newsdesc2.Replace("(RESOURCE_1)",item_name_a);
				
			string newslocation= sector_name + " Sector";
			GlobalVars.PLAYER_news.Add(new PLAYER_NEWS(1,newsdesc1,newsdesc2,newslocation,item_class + " / " + item_subclass,GlobalVars.PLAYER_playtime,item_image));
				
				
		}
		//***** FACTION MINING ******///
		
		
		//***** SECTOR RESOURCES OR SALVAGE ******///
		if(item_effect == "SECTOR_RESOURCES" || item_effect == "SECTOR_SALVAGE" ){
			
			string path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/sectors/";
			System.IO.DirectoryInfo fdir = new System.IO.DirectoryInfo(path);
			System.IO.FileInfo[] fi = fdir.GetFiles("*.txt");
			
			string faction = "";
			string sectorname = "";
			string file_name = "";
			int faction_win = 0;
			int raw_item = 1;
			
			if(item_value_1 == "rnd"){
				file_name = Path.GetFileName(fi[UnityEngine.Random.Range(0,fi.Length-1)].Name);
			}else{
				file_name = item_value_1;
			}
			if(item_value_2 == "rnd"){
				// Here rnd draws 5..24 for the second event field, and the news uses the file's
				// own faction name instead of an index.
				faction_win = UnityEngine.Random.Range(5,25);
			}else{
				faction_win = int.Parse(item_value_2);
			}
			if(item_value_3 == "rnd"){
				//generate a random RAW item id that is valid in the game
				int rand_item = 0;
				// The random item comes from RESOURCE_list or SALVAGE_list depending on the
				// effect, but both effects write the same resources tag.
				if(item_effect == "SECTOR_RESOURCES"){
					rand_item = UnityEngine.Random.Range(0,GlobalDatabase.RESOURCE_list.Count);
					raw_item = GlobalDatabase.RESOURCE_list[rand_item];
				}
				if(item_effect == "SECTOR_SALVAGE"){
					rand_item = UnityEngine.Random.Range(0,GlobalDatabase.SALVAGE_list.Count);
					raw_item = GlobalDatabase.SALVAGE_list[rand_item];
				}
			}else{
				raw_item = int.Parse(item_value_3);
			}
			
			
			string[] file = System.IO.File.ReadAllLines(path + file_name);
			string save_data = "";
			bool found_event = false;
			float event_time = GlobalVars.PLAYER_playtime + (60f * 60f);
			foreach (string value in file){
				string[] data = value.Split(';');
				if(data[0] == "SECTOR" && data[1] == "faction"){ 
					faction = data[2]; 
				}
				if(data[0] == "SECTOR" && data[1] == "name"){ 
					sectorname = data[2]; 
				}
				if(data[0] == "SECTOR" && data[1] == "event_type" ){ 
					save_data = save_data + "SECTOR;event_type;resources#" + event_time.ToString("F0") + "#" + faction_win.ToString() + "#" +raw_item.ToString() + "\r\n";
					found_event = true;
				}else if(data[0] == "SECTORXYZ" && found_event == false){ 
					save_data = save_data + "SECTOR;event_type;resources#" + event_time.ToString("F0") + "#" + faction_win.ToString() + "#" +raw_item.ToString() + "\r\n";
					save_data = save_data + value + "\r\n";
				}else{
					save_data = save_data + value + "\r\n";
				}
			}
			System.IO.File.WriteAllText(path + file_name, save_data);
				
			string newsperson_name = MAIN_generator.GO.GetComponent<MAIN_generator>().nameGenerator("npc_name_nt");
			string faction_name_a = faction;
			string item_name_a = GlobalDatabase.DBITEMS[raw_item].DBname;
			string sector_name = sectorname;
			
			string newsdesc1 = item_title.Replace("(PERSON_1)",newsperson_name);
				newsdesc1 = newsdesc1.Replace("(FACTION_1)",faction_name_a);
				newsdesc1 = newsdesc1.Replace("(SECTOR_1)",sector_name);
				newsdesc1 = newsdesc1.Replace("(RESOURCE_1)",item_name_a);
				
			string newsdesc2 = item_desc1.Replace("(PERSON_1)",newsperson_name);
				newsdesc2 = newsdesc2.Replace("(FACTION_1)",faction_name_a);
				newsdesc2 = newsdesc2.Replace("(SECTOR_1)",sector_name);
				newsdesc2 = newsdesc2.Replace("(RESOURCE_1)",item_name_a);
				
			string newslocation= sector_name + " Sector";
			GlobalVars.PLAYER_news.Add(new PLAYER_NEWS(1,newsdesc1,newsdesc2,newslocation,item_class + " / " + item_subclass,GlobalVars.PLAYER_playtime,item_image));
				
				
		}
		//***** SECTOR RESOURCES OR SALVAGE ******///
		
		
	}
	
	
	//generate a list of items which will generate a hash for every trading station to pull from
	public List<DATABASE_ITEM> tmp_list = new List<DATABASE_ITEM>();
	/// <summary>
	/// Builds "idxqty,idxqty;value" for 1..3 random items of the given type, or any type for rnd.
	/// Quantity follows size and PLAYER_level, e.g. level 3 medium gives 30..299, and modules get
	/// level..2*level-1. The summed base price times a 0.5..1.5 factor must be above 0 and below
	/// level*20000 + faction score*20000 + (10 - sector SEClvl)*20000, else "" is returned; level
	/// 3, score 0.5 and SEClvl 4 cap it at 190000.
	/// </summary>
	public string makeGeneratedOrderItems(string size, string type, int faction_id, int sec_id){
	
		// tmp_list is a field reused by every call, so it only reflects the latest call.
		tmp_list.Clear();
		
		foreach(DATABASE_ITEM item in GlobalDatabase.DBITEMS){
			if(item != null){
				if(item.DBtype == type || type == "rnd"){
					// Entries are new DATABASE_ITEM objects built from each item's raw data rather
					// than the database objects themselves.
					tmp_list.Add(new DATABASE_ITEM(item.DBrawdata, 0, 0f, ""));
				}
			}
		}
		
		string response = "";
		
		int rands = UnityEngine.Random.Range(1,4);
		int faction_id_random = 0;
		int rand_qty = 0;
		float calc_value = 0f;
		
		for(int i=1; i<=rands; i++){
			
			// An unknown size keeps the previous quantity, which starts at 0, so that item then
			// adds nothing to the value.
			if(size == "small"){ rand_qty = UnityEngine.Random.Range(GlobalVars.PLAYER_level,GlobalVars.PLAYER_level * 10); }
			if(size == "medium"){ rand_qty = UnityEngine.Random.Range(GlobalVars.PLAYER_level * 10,GlobalVars.PLAYER_level * 100); }
			if(size == "large"){ rand_qty = UnityEngine.Random.Range(GlobalVars.PLAYER_level * 100,GlobalVars.PLAYER_level * 500); }
			if(size == "huge"){ rand_qty = UnityEngine.Random.Range(GlobalVars.PLAYER_level * 1000,GlobalVars.PLAYER_level * 3000); }
				
			// The index covers 1..Count-2, so the first and last entries are never picked; the
			// same item may be picked twice.
			faction_id_random = UnityEngine.Random.Range(1,tmp_list.Count-1);
			if(faction_id_random > 0 && tmp_list.Count > 0){
				
				if(tmp_list[faction_id_random].DBtype == "Active Module" || tmp_list[faction_id_random].DBtype == "Passive Module"){ rand_qty = UnityEngine.Random.Range(GlobalVars.PLAYER_level,GlobalVars.PLAYER_level*2); }
					
				response = response + tmp_list[faction_id_random].DBid.ToString() + "x" + rand_qty.ToString();
				if(i<rands){ response = response + ","; }
				calc_value += (tmp_list[faction_id_random].DBbaseprice * rand_qty);
			}
		}
		float rand_econ = UnityEngine.Random.Range(0.5f,1.5f);
		calc_value = calc_value * rand_econ;
		//calculate value
		if(calc_value > 0f && calc_value < (GlobalVars.PLAYER_level * 20000) + (GlobalVars.PLAYER_factions[faction_id].FACTIONscore * 20000f) + ((10f-GlobalDatabase.SECITEMS[sec_id].SEClvl) * 20000f) ){
			response = response + ";" + calc_value.ToString("F0");
			return response;
		}else{
			return "";
		}
		
	}
	
	//generate a list of items which will generate a hash for every trading station to pull from
	public string makeBuyOrderItems(string supply_items_raw, float chance, int faction_id, int sec_id){
		
		// Each comma-separated id is taken with the given chance (0.3 means a 0..99 roll below
		// 30), up to four items of level*10..level*100-1 units each. The total is scaled by 0.95
		// up to 1.95 plus a hundredth of SECeconomy, clamped to 0.95..3.95, so SECeconomy 50 gives
		// 0.95..2.45. The same value cap as makeGeneratedOrderItems decides between the string and
		// "".
		string[] item_array = supply_items_raw.Split(',');
		string response = "";
		float calc_value = 0f;
		int item_count = 0;
		
		foreach(string val in item_array){
			if(UnityEngine.Random.Range(0,100) < (chance*100f) && item_count < 4){
				// Ids must parse as integers; a null database slot is skipped without using one of
				// the four places.
				int rand_item = int.Parse(val);
				int rand_qty = 0;
				if(GlobalDatabase.DBITEMS[rand_item] != null){
					rand_qty = UnityEngine.Random.Range(GlobalVars.PLAYER_level * 10, GlobalVars.PLAYER_level * 100 );
					if(item_count > 0){ response += ","; }
					response = response + rand_item.ToString() + "x" + rand_qty.ToString();
					item_count += 1;
					calc_value += (GlobalDatabase.DBITEMS[rand_item].DBbaseprice * rand_qty);
				}
			}
		}
		
		float runsev_red = GlobalDatabase.SECITEMS[sec_id].SECeconomy * 0.01f;
		float econ_rand = UnityEngine.Random.Range(0.95f,1.95f+runsev_red);
			econ_rand = Mathf.Clamp(econ_rand,0.95f,3.95f);
		calc_value = calc_value * econ_rand;
		
		
		//calculate value
		if(calc_value > 0f && calc_value < (GlobalVars.PLAYER_level * 20000) + (GlobalVars.PLAYER_factions[faction_id].FACTIONscore * 20000f) + ((10f-GlobalDatabase.SECITEMS[sec_id].SEClvl) * 20000f) ){
			response = response + ";" + calc_value.ToString("F0");
			return response;
		}else{
			return "";
		}
		
	}
	
	//generate a list of items which will generate a hash for every trading station to pull from
	public string makeSellOrderItems(string supply_items_raw, float chance, int faction_id, int sec_id){
		
		// Same selection as makeBuyOrderItems, but the multiplier runs from 0.25 up to 1.25 minus
		// a hundredth of SECeconomy, clamped to 0.25..1.25, so SECeconomy 50 gives 0.25..0.75 and
		// sell orders are valued below base price.
		string[] item_array = supply_items_raw.Split(',');
		string response = "";
		float calc_value = 0f;
		int item_count = 0;
		
		foreach(string val in item_array){
			if(UnityEngine.Random.Range(0,100) < (chance*100f) && item_count < 4){
				int rand_item = int.Parse(val);
				int rand_qty = 0;
				if(GlobalDatabase.DBITEMS[rand_item] != null){
					rand_qty = UnityEngine.Random.Range(GlobalVars.PLAYER_level * 10, GlobalVars.PLAYER_level * 100 );
					if(item_count > 0){ response += ","; }
					response = response + rand_item.ToString() + "x" + rand_qty.ToString();
					item_count += 1;
					calc_value += (GlobalDatabase.DBITEMS[rand_item].DBbaseprice * rand_qty);
				}
			}
		}
		
		float runsev_red = GlobalDatabase.SECITEMS[sec_id].SECeconomy * 0.01f;
		float econ_rand = UnityEngine.Random.Range(0.25f,1.25f-runsev_red);
			econ_rand = Mathf.Clamp(econ_rand,0.25f,1.25f);
		calc_value = calc_value * econ_rand;
		
		
		//calculate value
		if(calc_value > 0f && calc_value < (GlobalVars.PLAYER_level * 20000) + (GlobalVars.PLAYER_factions[faction_id].FACTIONscore * 20000f) + ((10f-GlobalDatabase.SECITEMS[sec_id].SEClvl) * 20000f) ){
			response = response + ";" + calc_value.ToString("F0");
			return response;
		}else{
			return "";
		}
		
	}
	
	/// <summary>
	/// Per-class event ids refilled by generateDockEvents; as public fields they keep the last
	/// call's contents.
	/// </summary>
	public List<int> events_economic = new List<int>();
	public List<int> events_political = new List<int>();
	public List<int> events_research = new List<int>();
	public List<int> events_raiders = new List<int>();
	public List<int> events_environment = new List<int>();
	public List<int> events_security = new List<int>();
	public List<int> events_social = new List<int>();
	public List<int> events_faction = new List<int>();
	/// <summary>
	/// Static, so one list is shared by all instances; newBackgroundEvent rebuilds it on every
	/// call.
	/// </summary>
	public static List<int> EVENT_ids = new List<int>();
	
}
