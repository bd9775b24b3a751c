/*
 * Runs the market buy confirmation box. UpdateValues sizes the quantity slider to the smaller of
 * the stock and what fits in the ship's free cargo, and sets a status line. After that, the
 * slider, the step buttons and a typed quantity each recompute total cost and leftover cargo
 * space. confirmPurchase uses ITEM_total_cost and ITEM_space_available as last computed by
 * UpdateSlider or updateInputQty. On success it charges credits, moves the items into ship cargo,
 * logs the trade, removes the stock from the market and closes the box.
 */
using UnityEngine;
using UnityEngine.UI;

public class market_buy_item : MonoBehaviour {

	//PANEL CONTROLLERS
	public GameObject PANEL_market;

	//INFORMATION OBJECT
	public RawImage ITEM_icon;
	public string ITEM_category;
	public int ITEM_id;
	public string ITEM_name;
	public float ITEM_price;
	public float ITEM_bprice;
	/// <summary>
	/// Market stock, compared with the cargo-based limit to cap ITEM_max_qty.
	/// </summary>
	public float ITEM_available_qty;
	public float ITEM_size_per_item;
	public float ITEM_total_qty;
	public float ITEM_total_cost;
	public float ITEM_space_req;
	/// <summary>
	/// Free cargo left after the chosen quantity. A negative value means the purchase will not fit,
	/// and confirmPurchase refuses it.
	/// </summary>
	public float ITEM_space_available;
	/// <summary>
	/// Largest whole quantity that both fits and is in stock. UpdateValues sets it, and
	/// updateInputQty uses it to cap typed quantities.
	/// </summary>
	public float ITEM_max_qty;

	//SNAP DISPLAY OBJECT
	public RawImage img_icon;
	public Text var_name;
	public Text var_price;
	public Text var_available_qty;
	public Text var_size_per_item;
	public Text var_total_qty;
	public Text var_total_cost;
	public Slider slider_qty;
	public Text var_space_req;
	public Text var_space_available;
	public Text confirm_text;
	public InputField INPUT_total_qty;

	//GUI COLORS
	public Image MAIN_image_btn_1;
	public Image MAIN_image_btn_2;
	public Image MAIN_image_btn_3;
	public Image MAIN_image_btn_4;
	public Image MAIN_image_btn_5;
	public Image MAIN_image_btn_6;
	public Image MAIN_image_btn_7;
	public Image MAIN_image_btn_8;

	/// <summary>
	/// Each colour is written only when it differs, so a change to the global UI colour reaches all
	/// eight buttons on the next frame.
	/// </summary>
	void LateUpdate () {
	
		//GUI COLORS
		if ( MAIN_image_btn_1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3 ) {
			MAIN_image_btn_1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
		}
		if ( MAIN_image_btn_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3 ) {
			MAIN_image_btn_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
		}
		if ( MAIN_image_btn_3.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3 ) {
			MAIN_image_btn_3.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
		}
		if ( MAIN_image_btn_4.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3 ) {
			MAIN_image_btn_4.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
		}
		if ( MAIN_image_btn_5.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3 ) {
			MAIN_image_btn_5.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
		}
		if ( MAIN_image_btn_6.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3 ) {
			MAIN_image_btn_6.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
		}
		if ( MAIN_image_btn_7.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3 ) {
			MAIN_image_btn_7.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
		}
		if ( MAIN_image_btn_8.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3 ) {
			MAIN_image_btn_8.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
		}

	}

	public void UpdateValues () {
	
		//Let's Do the Mat for available space given the size. As well as reduce the total vol to fit cargo space
		var_total_qty.text = ITEM_total_qty.ToString() + " / " + ITEM_available_qty.ToString();
		var_total_cost.text = ITEM_total_cost.ToString("F2");
		float space_ava = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo;
		var_space_available.text = space_ava.ToString("F1");
		// Free space divided by the database item size, floored, gives how many items fit, then
		// stock caps it. For example, 50 free and size 3 give 16; with only 10 in stock the result
		// is 10.
		ITEM_max_qty = (float)( Mathf.FloorToInt( space_ava / GlobalDatabase.DBITEMS[ITEM_id].DBsize ) );
		if ( ITEM_max_qty > ITEM_available_qty ) {
			ITEM_max_qty = (float)(Mathf.FloorToInt( ITEM_available_qty ));
		}
		// The slider starts at one on each refresh, and the out-of-stock branch sets it back to
		// zero.
		slider_qty.value = 1f;
		slider_qty.maxValue = ITEM_max_qty;
	
		// Check if any qty can be bought at all
		if ( ITEM_max_qty <= 0 ) {
	
			// No room available in cargo
			if ( ITEM_available_qty > 0 ) {
	
				// Zero fitting while stock remains means cargo is the limit; zero stock is
				// reported as out of stock instead.
				confirm_text.text = "<color='orange'>NO ROOM IN CARGO</color>";
	
				// Out of stock
			} else {
				confirm_text.text = "<color='red'>OUT OF STOCK</color>";
				slider_qty.value = 0;
				INPUT_total_qty.text = "0";
			}
	
		} else {
	
			// Check if this Module Item needs any skills to operate.
			// if so check the operation level of the skill required.
			// 
			// This will be shown to the player.
			//
			// The Player can still install items even without the use of any
			// skills.
	
			bool skill_lvl = false;
			// Each weapon or tool subclass on an Active Module, and Drone on Support, is checked
			// against its matching operation buff, with DBlevel as the level needed. Items of any
			// other kind pass.
			int req_lvl = GlobalDatabase.DBITEMS[ITEM_id].DBlevel;
	
			if ( GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "GUN" && 
				GlobalDatabase.DBITEMS[ITEM_id].DBtype == "Active Module" ) {
				if ( GlobalVars.PLAYER_buff_projectile_operation >= req_lvl ) {
					skill_lvl = true;
				}
			} else if ( GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "LAUNCHER" && 
				GlobalDatabase.DBITEMS[ITEM_id].DBtype == "Active Module" ) {
				if ( GlobalVars.PLAYER_buff_launcher_operation >= req_lvl ) {
					skill_lvl = true;
				}
			} else if ( GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "LASER" && 
				GlobalDatabase.DBITEMS[ITEM_id].DBtype == "Active Module" ) {
				if ( GlobalVars.PLAYER_buff_laser_operation >= req_lvl ) {
					skill_lvl = true;
				}
			} else if ( GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "BEAM" && 
				GlobalDatabase.DBITEMS[ITEM_id].DBtype == "Active Module" ) {
				if ( GlobalVars.PLAYER_buff_beam_operation >= req_lvl ) {
					skill_lvl = true;
				}
			} else if ( GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "MINER" && 
				GlobalDatabase.DBITEMS[ITEM_id].DBtype == "Active Module" ) {
				if ( GlobalVars.PLAYER_buff_miner_operation >= req_lvl ) {
					skill_lvl = true;
				}
			} else if ( GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "TRACTOR" && 
				GlobalDatabase.DBITEMS[ITEM_id].DBtype == "Active Module" ) {
				if ( GlobalVars.PLAYER_buff_tractor_operation >= req_lvl ) {
					skill_lvl = true;
				}
			} else if ( GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "SALVAGER" && 
				GlobalDatabase.DBITEMS[ITEM_id].DBtype == "Active Module" ) {
				if ( GlobalVars.PLAYER_buff_salvager_operation >= req_lvl ) {
					skill_lvl = true;
				}
			} else if ( GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "TORPEDO" && 
				GlobalDatabase.DBITEMS[ITEM_id].DBtype == "Active Module" ) {
				if ( GlobalVars.PLAYER_buff_torpedo_operation >= req_lvl ) {
					skill_lvl = true;
				}
			} else if ( GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "ECM" && 
				GlobalDatabase.DBITEMS[ITEM_id].DBtype == "Active Module" ) {
				if ( GlobalVars.PLAYER_buff_ecm_operation >= req_lvl ) {
					skill_lvl = true;
				}
			} else if ( GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "Drone" && 
				GlobalDatabase.DBITEMS[ITEM_id].DBtype == "Support" ) {
				if ( GlobalVars.PLAYER_buff_drone_operation >= req_lvl ) {
					skill_lvl = true;
				}
			} else {
				skill_lvl = true;
			}
	
			// The warning only applies to Active Modules, so a Drone that fails its check still
			// shows the plain confirmation.
			if ( skill_lvl == false && GlobalDatabase.DBITEMS[ITEM_id].DBtype == "Active Module" ) {
				confirm_text.text = "<color='orange'>Operation Skills are required\n to use this Module,\n PURCHASE ANYWAY ?</color>";
			} else {
				confirm_text.text = "<color='cyan'>CONFIRM PURCHASE</color>";
			}
	
			if ( slider_qty.value == 0 ) {
				slider_qty.value = 1;
			}
	
		}

	}

	/// <summary>
	/// Parses the typed quantity, caps it at the floor of ITEM_max_qty and writes the capped value
	/// back to the box. Unparsable text resets the box to 0 and changes nothing else. For example,
	/// typing 25 with ITEM_max_qty 16 sets the slider, the total and the field to 16.
	/// </summary>
	public void updateInputQty () {

		//update the slider value
		int result_qty;
		bool check = int.TryParse( INPUT_total_qty.text , out result_qty );

		//check to make sure the confirmpurchase func got valid Qty in textbox and
		//check if the calculated max slider value is greater than the serv qty
		//we need to adjust the value to be equal to the service qty
		if ( result_qty > Mathf.FloorToInt( ITEM_max_qty ) ) {
			result_qty = Mathf.FloorToInt( ITEM_max_qty );
		}



		if ( check == true ) {
			ITEM_total_qty = result_qty;
			slider_qty.value = ITEM_total_qty;

			ITEM_total_cost = ITEM_total_qty * ITEM_price;
			var_total_qty.text = ITEM_total_qty.ToString() + " / " + ITEM_available_qty.ToString();
			var_total_cost.text = priceFormatToString( ITEM_total_cost );

			//Calculate space left after transfer has been completed
			ITEM_space_req = ITEM_total_qty * ITEM_size_per_item;
			// Space left after buying. For example, 50 free minus 16 items of size 3 leaves 2.00
			// m3; a negative result blocks confirmPurchase.
			float space_ava = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo - 
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo - ITEM_space_req;
			ITEM_space_available = space_ava;
			var_space_req.text = ITEM_space_req.ToString("F2") + " m3";
			var_space_available.text = ITEM_space_available.ToString("F2") + " m3";
			
			INPUT_total_qty.text = result_qty.ToString();
		} else {
			INPUT_total_qty.text = "0";
		}


	}

	/// <summary>
	/// Skipped when the slider has no range, so a box with nothing buyable keeps its status texts.
	/// Space uses ITEM_size_per_item rather than the database size that UpdateValues used.
	/// </summary>
	public void UpdateSlider () {
		//only update text if max value is greater then 0
		if ( slider_qty.maxValue > 0 ) {

			ITEM_total_qty = slider_qty.value;
			INPUT_total_qty.text = ITEM_total_qty.ToString();
			ITEM_total_cost = ITEM_total_qty * ITEM_price;
			var_total_qty.text = ITEM_total_qty.ToString() + " / " + ITEM_available_qty.ToString();
			var_total_cost.text = priceFormatToString( ITEM_total_cost );
			ITEM_space_req = ITEM_total_qty * ITEM_size_per_item;
			float space_ava = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo - ITEM_space_req;
			ITEM_space_available = space_ava;
			var_space_req.text = ITEM_space_req.ToString("F2") + " m3";
			var_space_available.text = ITEM_space_available.ToString("F2") + " m3";
		}

	}

	/// <summary>
	/// Steps up only below the maximum and down only above zero, and the Slider clamps the new
	/// value to its range; for example, +10 at 12 of 16 gives 16. UpdateSlider then refreshes the
	/// totals.
	/// </summary>
	public void updateSliderBtn ( int qty ) {

		if ( qty > 0 && slider_qty.value < slider_qty.maxValue ) {
			slider_qty.value = slider_qty.value + qty;
		}

		if ( qty < 0 && slider_qty.value > 0 ) {
			slider_qty.value = slider_qty.value + qty;
		}

		UpdateSlider();

	}

	/// <summary>
	/// Checks run in order: a positive slider, enough credits for ITEM_total_cost, then
	/// ITEM_space_available not negative. The first failure shows its message box. Stock must also
	/// be above zero for the purchase to complete.
	/// </summary>
	public void confirmPurchase () {
		string str_return = "";
	
		// Transfer only active if slider is greater than 0
		if ( slider_qty.value > 0 ) {
	
			//first check if player has the required credits to purchase the item qty
			if ( GlobalVars.PLAYER_credits >= ITEM_total_cost ) {
			
				//check of cargo is not full, if not it proceed to item purchase and transfer
				if ( ITEM_space_available >= 0 ) {
				
					str_return = "OK";
				
				} else {
				
					str_return = "Not enough space in cargo bay.";
				
					// Prompt User to make room
					GameObject msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
					msgbox.SetActive(true);
					msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Ship Cargo Bay is Full.";
					msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required space for this Cargo Transfer. Free up some room on your ship and try again.";
					msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
					msgbox.GetComponent<PANEL_msgbox>().updateMsg();
				}
			
			} else {
			
				str_return = "Not enough credits available.";
			
				// Prompt User to not enough credits
				GameObject msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				msgbox.SetActive(true);
				msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Need more Credits.";
				msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required credits for this transaction. Go earn some credits by mining and come back.";
				msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_credits.png";
				msgbox.GetComponent<PANEL_msgbox>().updateMsg();
			}
		
			if ( str_return == "OK" && ITEM_available_qty > 0 ) {
			
				// Play SFX
				MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(18);
			
				GlobalVars.PLAYER_credits = GlobalVars.PLAYER_credits - ITEM_total_cost;
				
				//Transfer Cargo to Ship Cargo Bay
				int qty = Mathf.RoundToInt( ITEM_total_qty );
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo( ITEM_id , qty );
				
				//News reporting
				PANEL_market.GetComponent<PANEL_market>().updateMarketLog( "BUY",ITEM_total_qty.ToString(), ITEM_name, ITEM_total_cost.ToString("F0"));
				
				//Award SkillPoints
				MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().skillpoint_bonus_market += 0.15f;
				
				//update market inventory
				PANEL_market.GetComponent<PANEL_market>().removeFromMarketInventory( ITEM_id , qty, ITEM_available_qty);
				
				//Reset to Log Box
				PANEL_market.GetComponent<PANEL_market>().market_log_box.SetActive( true );
				PANEL_market.GetComponent<PANEL_market>().market_mouse_over.SetActive( false );
				
				// CLOSE BUY CONFIRMATION BOX
				gameObject.SetActive( false );
			
			} else {
			
				// Play SFX
				MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(19);
			}
		
		} else {
			// Play SFX
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(19);
		}
	}

	/// <summary>
	/// Returns the market to its log box and hides the mouse-over before closing, the same reset a
	/// successful purchase does.
	/// </summary>
	public void cancelBuy () {
		//Play SFX
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
		
		PANEL_market.GetComponent<PANEL_market>().market_log_box.SetActive( true );
		PANEL_market.GetComponent<PANEL_market>().market_mouse_over.SetActive( false );
		
		//Close Buy Item Panel
		gameObject.SetActive( false );
	}

	/// <summary>
	/// Shows fewer decimals as the amount grows: below 10 two places (7.5 gives 7.50), below 100
	/// one place (42.37 gives 42.4), otherwise a whole number with group separators (1234.6 gives
	/// 1,235 where comma is the separator).
	/// </summary>
	public string priceFormatToString ( float total_cost ) {
		string ret_string = total_cost.ToString();
		if ( total_cost < 10 ) {
			ret_string = total_cost.ToString("F2");
		} else if ( total_cost < 100 ) {
			ret_string = total_cost.ToString("F1");
		} else {
			ret_string = total_cost.ToString("n0");
		}
		return ret_string;		
	}

}
