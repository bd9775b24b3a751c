/*
 * Fills a market item tooltip. UpdateValues looks up the item in GlobalDatabase.DBITEMS by ITEM_id
 * and builds a rich-text name and description from its fields. It then copies the prices and icon
 * textures set by the caller into the UI. The description can gain a skill requirement, an
 * in-demand warning and a stats block chosen by category or type. updateRect separately switches
 * the scroll view between a small and a big layout, depending on whether the market's buy-item
 * panel is showing. Every price shown goes through priceFormatToString.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class market_mouse_over : MonoBehaviour
{
	/// <summary>
	/// Index into GlobalDatabase.DBITEMS; it must be in range before UpdateValues runs.
	/// </summary>
	public int ITEM_id;
	public string ITEM_details;
	public float ITEM_cprice;
	public float ITEM_bprice;
	public float ITEM_dprice;
	public RawImage ITEM_icon;
	public RawImage ITEM_icon_state;
	/// <summary>
	/// When set, UpdateValues appends an orange warning paragraph to the description.
	/// </summary>
	public bool ITEM_in_demand;
	
	public Text var_details;
	public Text var_desc;
	public RawImage img_icon;
	public RawImage img_icon_state;
	public Text var_cprice;
	public Text var_bprice;
	public Text var_btax;
	public Text var_ftax;
	public Text var_discount;
	public GameObject scrollview;
	public RectTransform spacer_big;
	public RectTransform spacer_small;
	
	/// <summary>
	/// Copies six layout properties from one of two spacer rects onto the scroll view, so the
	/// spacers act as layout templates. Nothing changes when there is no active object named
	/// panel_market, because GameObject.Find skips inactive objects.
	/// </summary>
	public void updateRect()
	{
		GameObject marketgo = GameObject.Find("panel_market");
		if(marketgo != null)
		{
			// While the buy-item panel is active the scroll view takes the small spacer's layout;
			// otherwise it takes the big one.
			if(marketgo.GetComponent<PANEL_market>().market_buy_item.activeSelf)
			{
				scrollview.GetComponent<RectTransform>().anchoredPosition = spacer_small.anchoredPosition;
				scrollview.GetComponent<RectTransform>().sizeDelta =  spacer_small.sizeDelta;
				scrollview.GetComponent<RectTransform>().anchorMax =  spacer_small.anchorMax;
				scrollview.GetComponent<RectTransform>().anchorMin =  spacer_small.anchorMin;
				scrollview.GetComponent<RectTransform>().offsetMax =  spacer_small.offsetMax;
				scrollview.GetComponent<RectTransform>().offsetMin =  spacer_small.offsetMin;
			}
			else
			{
				scrollview.GetComponent<RectTransform>().anchoredPosition = spacer_big.anchoredPosition;
				scrollview.GetComponent<RectTransform>().sizeDelta =  spacer_big.sizeDelta;
				scrollview.GetComponent<RectTransform>().anchorMax =  spacer_big.anchorMax;
				scrollview.GetComponent<RectTransform>().anchorMin =  spacer_big.anchorMin;
				scrollview.GetComponent<RectTransform>().offsetMax =  spacer_big.offsetMax;
				scrollview.GetComponent<RectTransform>().offsetMin =  spacer_big.offsetMin;
			}
		}
	}
	
	/// <summary>
	/// Reads ITEM_id, both prices, ITEM_in_demand and both icon fields, so all of them must be set
	/// first. All text uses Unity rich-text size and color tags.
	/// </summary>
	public void UpdateValues()
	{
		var_cprice.text = priceFormatToString(ITEM_cprice);
		var_bprice.text = priceFormatToString(ITEM_bprice);
		
		DATABASE_ITEM CURRENT_ITEM = GlobalDatabase.DBITEMS[ITEM_id];
		
		string details = "";
		string desc = "";
		
		details += "<size='25'><color='white'>"+CURRENT_ITEM.DBname+"</color></size>\n";
		
		desc = "<size='20'><color='grey'>ITEM LEVEL: </color>"+CURRENT_ITEM.DBlevel.ToString()+"</size>\n";
		desc += "<size='20'><color='grey'>TYPE: </color>"+CURRENT_ITEM.DBtype+"</size>\n";
		desc += "<size='20'><color='grey'>CLASS: </color>"+CURRENT_ITEM.DBclass+"</size>\n";
		desc += "<size='20'><color='grey'>SUBCLASS: </color>"+CURRENT_ITEM.DBsubclass+"</size>\n";
		desc += "<size='20'><color='grey'>SIZE: </color>"+CURRENT_ITEM.DBsize.ToString()+"</size>\n";
		desc += "<size='20'><color='grey'>BASE PRICE: </color>"+priceFormatToString(CURRENT_ITEM.DBbaseprice)+"</size>\n";
		
		string REQ_skill_name = "";
		
		bool SKILL_check = false;
		
		// Only an Active Module of these subclasses, or a Support item of subclass Drone, gets a
		// named skill. The level shown is the item's own DBlevel, so a level 3 GUN needs
		// Projectile Basic Operation at level 3.
		if(GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "GUN" && CURRENT_ITEM.DBtype == "Active Module")
		{
			REQ_skill_name = "Projectile Basic Operation";
			SKILL_check = true;
		}
		else if(GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "LAUNCHER" && CURRENT_ITEM.DBtype == "Active Module")
		{
			REQ_skill_name = "Launcher Basic Operation";
			SKILL_check = true;
		}
		else if(GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "LASER" && CURRENT_ITEM.DBtype == "Active Module")
		{
			REQ_skill_name = "Laser Basic Operation";
			SKILL_check = true;
		}
		else if(GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "BEAM" && CURRENT_ITEM.DBtype == "Active Module")
		{
			REQ_skill_name = "Beam Basic Operation";
			SKILL_check = true;
		}
		else if(GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "MINER" && CURRENT_ITEM.DBtype == "Active Module")
		{
			REQ_skill_name = "Miner Basic Operation";
			SKILL_check = true;
		}
		else if(GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "TRACTOR" && CURRENT_ITEM.DBtype == "Active Module")
		{
			REQ_skill_name = "Tractor Basic Operation";
			SKILL_check = true;
		}
		else if(GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "SALVAGER" && CURRENT_ITEM.DBtype == "Active Module")
		{
			REQ_skill_name = "Salvager Basic Operation";
			SKILL_check = true;
		}
		else if(GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "TORPEDO" && CURRENT_ITEM.DBtype == "Active Module")
		{
			REQ_skill_name = "Torpedo Basic Operation";
			SKILL_check = true;
		}
		else if(GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "ECM" && CURRENT_ITEM.DBtype == "Active Module")
		{
			REQ_skill_name = "ECM Module Operation";
			SKILL_check = true;
		}
		else if(GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "Drone" && CURRENT_ITEM.DBtype == "Support")
		{
			REQ_skill_name = "Drone Operation";
			SKILL_check = true;
		}
		else
		{
			// SKILL_check stays false in this branch, so no requirement line is added.
			REQ_skill_name = "None";
		}
		
		desc += "\n<size='20'><color='grey'>DESCRIPTION: </color></size>\n";
		desc += "<size='20'><color='white'>"+CURRENT_ITEM.DBdesc+"</color></size>\n";
		
		if(SKILL_check == true)
		{
			desc += "\n<size='20'><color='grey'>SKILL REQUIREMENT: </color>\n<color='orange'>"+REQ_skill_name+" / Req Level "+CURRENT_ITEM.DBlevel.ToString()+"</color></size>\n";
		}
		
		if(ITEM_in_demand)
		{
			desc += "\n<size='20'><color='orange'>WARNING: \nThis item is considered valuable and is currently in demand at this station market. The sell price of this item has been adjusted to reflect the current demand.</color></size>\n";
		}
		
		// DBcategory is tested before DBtype, so MODULE and PMODULE items never reach the
		// Resource, Ammo, Support or Document branches even when their type matches.
		if(CURRENT_ITEM.DBcategory == "MODULE")
		{
			desc += "\n<size='24'><color='cyan'>Active Module</color></size>\n";
			
			// Divides strength (DBvalue_9) by cycle rate (DBvalue_2): strength 30 and cycle 2 give
			// 15.00. Both parse with the current culture. Because this is float division, a cycle
			// rate of 0 gives infinity instead of throwing.
			float DPS = float.Parse(CURRENT_ITEM.DBvalue_9) / float.Parse(CURRENT_ITEM.DBvalue_2);
			
			string[] DPSpars = CURRENT_ITEM.DBvalue_10.Split(","[0]);
			
			if(CURRENT_ITEM.DBclass == "Missile Launcher" || CURRENT_ITEM.DBclass == "Torpedo Launcher")
			{
				// Launchers multiply by the first comma-separated field of DBvalue_10, for example
				// 15 × 4 = 60; that field must parse as an int.
				DPS *= int.Parse(DPSpars[0]);
			}
			
			if(CURRENT_ITEM.DBclass == "20mm Auto Turret" || CURRENT_ITEM.DBclass == "60mm Auto Turret")
			{
				// These two turret classes use a fixed multiplier of 6.
				DPS *= 6;
			}
			
			desc += "<size='24'><color='yellow'>DPS: "+DPS.ToString("F2")+"</color></size>\n";
			
			desc += "<size='20'><color='grey'>CYCLE RATE: </color>"+CURRENT_ITEM.DBvalue_2+"</size>\n";
			desc += "<size='20'><color='grey'>TURN RATE: </color>"+CURRENT_ITEM.DBvalue_3+"</size>\n";
			
			desc += "<size='20'><color='grey'>MAX RANGE: </color>"+CURRENT_ITEM.DBvalue_4+"</size>\n";
			desc += "<size='20'><color='grey'>VELOCITY: </color>"+CURRENT_ITEM.DBvalue_6+"</size>\n";
			
			desc += "<size='20'><color='grey'>ENERGY REQ: </color>"+CURRENT_ITEM.DBvalue_7+"</size>\n";
			desc += "<size='20'><color='grey'>DURABILITY: </color>"+CURRENT_ITEM.DBvalue_8+"</size>\n";
			desc += "<size='20'><color='grey'>STRENGTH: </color>"+CURRENT_ITEM.DBvalue_9+"</size>\n";
			
			if(CURRENT_ITEM.DBsubclass == "MINER")
			{
				string[] MINER_PARS = CURRENT_ITEM.DBvalue_10.Split(","[0]);
				int A = 0;
				float B = 0.0f;
				
				// DBvalue_10 holds an item id and a fraction, and an id of "0" means no bonus. For
				// "57,0.25" the line reads +25% followed by item 57's name.
				if(MINER_PARS[0] != "0")
				{
					A = int.Parse(MINER_PARS[0]);
					B = float.Parse(MINER_PARS[1])*100;
					desc += "<size='20'><color='grey'>SPECIAL: </color></size> ";
					desc += "<size='20'><color='white'>+"+B.ToString("F0")+"% "+GlobalDatabase.DBITEMS[A].DBname+"</color></size>\n";
				}
			}
		}
		else if(CURRENT_ITEM.DBcategory == "PMODULE")
		{
			desc += "\n<size='24'><color='cyan'>Passive Module</color></size>\n";
			desc += "<size='20'><color='grey'>TYPE: </color>"+CURRENT_ITEM.DBvalue_2+"</size>\n";
			desc += "<size='20'><color='grey'>MODE: </color>"+CURRENT_ITEM.DBvalue_3+"</size>\n";
			// A Max Targets bonus is shown as a flat count. Every other mode stores a fraction
			// shown as a percent, so 0.1 becomes 10%.
			if(CURRENT_ITEM.DBvalue_3 == "Max Targets")
			{
				desc += "<size='20'><color='grey'>BONUS: </color>\n+"+float.Parse(CURRENT_ITEM.DBvalue_4).ToString("F0")+" to "+CURRENT_ITEM.DBvalue_3+"</size>\n";
			}
			else
			{
				desc += "<size='20'><color='grey'>BONUS: </color>\n"+(float.Parse(CURRENT_ITEM.DBvalue_4)*100).ToString("F0")+"% to "+CURRENT_ITEM.DBvalue_3+"</size>\n";
			}
		}
		else if(CURRENT_ITEM.DBtype == "Resource")
		{
			desc += "\n<size='24'><color='cyan'>Resource</color></size>\n";
			desc += "<size='20'><color='grey'>CLASS: </color>"+CURRENT_ITEM.DBclass+"</size>\n";
			desc += "<size='20'><color='grey'>RESOURCE LEVEL: </color>"+CURRENT_ITEM.DBlevel.ToString()+"</size>\n";
			
			desc += "<size='20'><color='grey'>REFINE TO: </color></size>\n";
			// DBvalue_2 lists id-quantity pairs separated by ':'. "3-10:5-2" gives a line for 10
			// of item 3 and one for 2 of item 5. A pair without '-' throws when SPLIT[1] is read.
			string[] MTLS = CURRENT_ITEM.DBvalue_2.Split(":"[0]);
			foreach(string LINE in MTLS)
			{
				string[] SPLIT = LINE.Split("-"[0]);
				int I = int.Parse(SPLIT[0]);
				int J = int.Parse(SPLIT[1]);
				desc += "<size='20'>"+J.ToString()+" x "+GlobalDatabase.DBITEMS[I].DBname+"</size>\n";
			}
		}
		else if(CURRENT_ITEM.DBtype == "Ammo")
		{
			desc += "\n<size='24'><color='cyan'>Ammunition</color></size>\n";
			desc += "<size='20'><color='grey'>AMMO CLASS: </color>"+CURRENT_ITEM.DBsubclass+"</size>\n";
			desc += "<size='20'><color='grey'>AMMO LEVEL: </color>"+CURRENT_ITEM.DBlevel.ToString()+"</size>\n";
			desc += "<size='20'><color='grey'>IMPACT STRENGTH: </color>"+CURRENT_ITEM.DBvalue_2+"</size>\n";
			desc += "<size='20'><color='grey'>ENERGY STRENGTH: </color>"+CURRENT_ITEM.DBvalue_3+"</size>\n";
			desc += "<size='20'><color='grey'>EXPLOSIVE STRENGTH: </color>"+CURRENT_ITEM.DBvalue_4+"</size>\n";
		}
		else if(CURRENT_ITEM.DBtype == "Support")
		{
			if(CURRENT_ITEM.DBsubclass == "Base")
			{
				desc += "\n<size='24'><color='cyan'>Life Support</color></size>\n";
				desc += "<size='20'><color='grey'>TYPE: </color>"+CURRENT_ITEM.DBclass+"</size>\n";
				// The fraction is shown as a percent, so 0.05 becomes 5%.
				desc += "<size='20'><color='grey'>BONUS: </color>\n"+(float.Parse(CURRENT_ITEM.DBvalue_2)*100).ToString("F0")+"% to "+CURRENT_ITEM.DBclass+" Life Support</size>\n";
			}
			if(CURRENT_ITEM.DBsubclass == "Structure")
			{
				desc += "\n<size='24'><color='cyan'>Structure</color></size>\n";
				desc += "<size='20'><color='grey'>TYPE: </color>Construction</size>\n";
				desc += "<size='20'><color='grey'>SPECIAL: </color>\nUse this item to deploy the strcutre.</size>\n";
			}
			if(CURRENT_ITEM.DBsubclass == "Boost")
			{
				desc += "\n<size='24'><color='cyan'>Usable Boost</color></size>\n";
				desc += "<size='20'><color='grey'>BOOST EFFECT:</color>\n"+CURRENT_ITEM.DBmode+"</size>\n";
				desc += "<size='20'><color='grey'>BONUS: </color>\n+"+CURRENT_ITEM.DBvalue_2+" points.</size>\n";
			}
			if(CURRENT_ITEM.DBsubclass == "Bomb")
			{
				desc += "\n<size='24'><color='cyan'>Usable AOE Bomb</color></size>\n";
				desc += "<size='20'><color='grey'>EFFECT: </color>"+CURRENT_ITEM.DBvalue_3+"</size>\n";
				desc += "<size='20'><color='grey'>SPEED: </color>"+CURRENT_ITEM.DBvalue_5+"</size>\n";
				desc += "<size='20'><color='grey'>SIZE: </color>"+CURRENT_ITEM.DBvalue_6+"</size>\n";
				desc += "<size='20'><color='grey'>DELAY: </color>"+CURRENT_ITEM.DBvalue_7+"</size>\n";
				// DBvalue_4 is multiplied by 100 and rounded, so 1.5 prints 150.
				desc += "<size='20'><color='grey'>BONUS: </color>"+(float.Parse(CURRENT_ITEM.DBvalue_4)*100).ToString("F0")+" Damage to "+CURRENT_ITEM.DBvalue_3+"</size>\n";
			}
			if(CURRENT_ITEM.DBsubclass == "Drone")
			{
				desc += "\n<size='24'><color='cyan'>Usable Drone</color></size>\n";
				desc += "<size='20'><color='grey'>TYPE: </color>"+CURRENT_ITEM.DBvalue_3+"</size>\n";
				desc += "<size='20'><color='grey'>LEVEL: </color>"+CURRENT_ITEM.DBlevel.ToString()+" m</size>\n";
				desc += "<size='20'><color='grey'>RANGE: </color>"+CURRENT_ITEM.DBvalue_4+"</size>\n";
				desc += "<size='20'><color='grey'>SPEED: </color>"+CURRENT_ITEM.DBvalue_5+"</size>\n";
				desc += "<size='20'><color='grey'>ARMOR: </color>"+CURRENT_ITEM.DBvalue_6+"</size>\n";
				desc += "<size='20'><color='grey'>ENERGY: </color>"+CURRENT_ITEM.DBvalue_7+"</size>\n";
				desc += "<size='20'><color='grey'>CARGO: </color>"+CURRENT_ITEM.DBvalue_9+"</size>\n";
				
				// DBvalue_8 holds '#'-separated values. Index 0 is not read, and indexes 1 to 10
				// map in order to the ten abilities below, so the value needs at least eleven
				// parts or indexing throws. A part equal to "0" hides that ability.
				string[] SPLITSTR = CURRENT_ITEM.DBvalue_8.Split("#"[0]);
				
				string ABILITIES = "";
				
				if(SPLITSTR[1] != "0")
				{
					ABILITIES += "Mining ("+SPLITSTR[1]+"),";
				}
				if(SPLITSTR[2] != "0")
				{
					ABILITIES += "Combat ("+SPLITSTR[2]+"),";
				}
				if(SPLITSTR[3] != "0")
				{
					ABILITIES += "Defense ("+SPLITSTR[3]+"),";
				}
				if(SPLITSTR[4] != "0")
				{
					ABILITIES += "Repair ("+SPLITSTR[4]+"),";
				}
				if(SPLITSTR[5] != "0")
				{
					ABILITIES += "Salvage ("+SPLITSTR[5]+"),";
				}
				if(SPLITSTR[6] != "0")
				{
					ABILITIES += "Tractor ("+SPLITSTR[6]+"),";
				}
				if(SPLITSTR[7] != "0")
				{
					ABILITIES += "Scanner ("+SPLITSTR[7]+"),";
				}
				if(SPLITSTR[8] != "0")
				{
					ABILITIES += "Bomber ("+SPLITSTR[8]+"),";
				}
				if(SPLITSTR[9] != "0")
				{
					ABILITIES += "Leech ("+SPLITSTR[9]+"),";
				}
				if(SPLITSTR[10] != "0")
				{
					ABILITIES += "Burglar ("+SPLITSTR[10]+")";
				}
				
				desc += "<size='20'><color='grey'>ABILITIES: </color>"+ABILITIES+"</size>\n";
			}
		}
		else if(CURRENT_ITEM.DBtype == "Document")
		{
			desc += "\n<size='24'><color='cyan'>Technical Specs</color></size>\n";
			desc += "<size='20'><color='grey'>LEVEL: </color>"+CURRENT_ITEM.DBlevel.ToString()+"</size>\n";
			// The production target's name comes from the item at index DBprefab_id.
			desc += "<size='20'><color='grey'>PRODUCTION : </color>"+GlobalDatabase.DBITEMS[CURRENT_ITEM.DBprefab_id].DBname+"</size>\n";
			desc += "<size='20'><color='grey'>PRODUCTION QTY: </color>"+CURRENT_ITEM.DBvalue_3+"</size>\n";
			
			desc += "<size='20'><color='grey'>MATERIALS: </color></size>\n";
			// Materials use the same id-quantity pair format as the resource refine list above.
			string[] MTLS = CURRENT_ITEM.DBvalue_2.Split(":"[0]);
			foreach(string LINE in MTLS)
			{
				string[] SPLIT = LINE.Split("-"[0]);
				int I = int.Parse(SPLIT[0]);
				int J = int.Parse(SPLIT[1]);
				desc += "<size='20'>"+J.ToString()+" x "+GlobalDatabase.DBITEMS[I].DBname+", </size>\n";
			}
		}
		
		// Only the name goes into var_details; every other line goes into var_desc.
		var_details.text = details;
		var_desc.text = desc;
		
		img_icon.texture = ITEM_icon.texture;
		img_icon_state.texture = ITEM_icon_state.texture;
	}
	
	/// <summary>
	/// Picks precision by size. Below 10 it shows two decimals (4.5 gives "4.50"), below 100 one
	/// decimal (42.5 gives "42.5"), and otherwise a whole number with group separators (1234.6
	/// gives "1,235" in an English culture). Negative values take the two-decimal branch.
	/// </summary>
	public string priceFormatToString(float total_cost)
	{
		string A = total_cost.ToString();
		
		if(total_cost < 10)
		{
			A = total_cost.ToString("F2");
		}
		else if(total_cost < 100)
		{
			A = total_cost.ToString("F1");
		}
		else
		{
			A = total_cost.ToString("n0");
		}
		
		return A;
	}
}
