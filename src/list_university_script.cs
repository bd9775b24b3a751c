/*
 * Drives one row in the university skill list. Start splits a semicolon-separated record into the
 * SKILL_ fields and loads the icon from the MOD folder. It then matches the skill against
 * GlobalVars.PLAYER_skills to find the next trainable level and any training in progress, prices
 * the skill and fills the row's texts. Update keeps the row's progress bar and time text in step
 * with the matched PLAYER_SKILL every frame. Pointer handlers fill or hide the shared mouse-over
 * panel, and a click either opens the shared buy panel with this row's values or shows a message
 * box.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class list_university_script : MonoBehaviour {

	[Header("PANEL CONTROLLER")]
	public GameObject PANEL_university;
	public GameObject skill_mouse_over;
	public GameObject skill_log_box;
	public GameObject skill_buy_item;
	public GameObject skill_respec_box;

	[Header("SKILL INFO")]
	public string SKILL_raw_data;
	public int SKILL_id;
	public string SKILL_name;
	public string SKILL_type;
	public string SKILL_class;
	public string SKILL_subclass;
	public string SKILL_faction;
	public string SKILL_icon_filename;
	public float SKILL_baseprice;
	public int SKILL_points;
	/// <summary>
	/// When the player already owns the skill, Start sets this to the next level to train (the
	/// stored level plus one); otherwise it keeps the record's value. Level checks against
	/// SKILL_max_level therefore subtract one to get the current level.
	/// </summary>
	public int SKILL_level;
	public int SKILL_max_level;
	public string SKILL_effect;
	public float SKILL_value;
	public float SKILL_traintime;
	public string SKILL_requirments;
	public string SKILL_description;
	/// <summary>
	/// Not read from the record. Start uses whatever value the field already holds, so a zero here
	/// makes the price zero.
	/// </summary>
	public float SKILL_pricemod;
	public float SKILL_price;

	[Header("MOD")]
	public RawImage SKILL_img_icon;
	
	public GameObject SKILL_img_state;

	public GameObject list_skill_content_box;
	public bool SKILL_is_training;

	public Text var_name;
	public Text var_stats;
	public Text var_detail_1;
	public Text var_detail_2;

	/// <summary>
	/// The player's entry for this skill, or null if none matched. Update reads its remaining and
	/// total time each frame to draw progress.
	/// </summary>
	public PLAYER_SKILL current_skill;
	
	/// <summary>
	/// Required skill id and the level it must reach, taken from the comma-separated requirements
	/// field. An id of zero or less means there is no requirement (see checkSkillReq).
	/// </summary>
	public int SKILL_req_1;
	public int SKILL_req_2;

	// MOD
	private Texture2D imgtex;
	
	void Start () {
		// Set before anything else, so every later cap check in this row compares against 10.
		SKILL_max_level = 10;
		PANEL_university = GameObject.Find( "panel_university" );
		skill_mouse_over = PANEL_university.GetComponent<PANEL_university>().skill_mouse_over;
		skill_log_box = PANEL_university.GetComponent<PANEL_university>().skill_log_box;
		skill_buy_item = PANEL_university.GetComponent<PANEL_university>().skill_buy_item;
		skill_respec_box = PANEL_university.GetComponent<PANEL_university>().skill_respec_box;
		
		// Seperate skill Data into Proper Variable
		string[] SKILL_data = SKILL_raw_data.Split(new char[] { ';' });
		// int.Parse and float.Parse throw on malformed fields, and float.Parse uses the current
		// culture's decimal separator.
		SKILL_id = int.Parse( SKILL_data[1] );
		SKILL_name = SKILL_data[2];
		SKILL_type = SKILL_data[3];
		SKILL_class = SKILL_data[4];
		SKILL_subclass = SKILL_data[5];
		SKILL_faction = SKILL_data[6];
		SKILL_icon_filename = SKILL_data[7];
		SKILL_baseprice = float.Parse( SKILL_data[8] );
		SKILL_points = int.Parse( SKILL_data[9] );
		SKILL_level = int.Parse( SKILL_data[10] );
		SKILL_effect = SKILL_data[11];
		SKILL_value = float.Parse( SKILL_data[12] );
		SKILL_traintime =  float.Parse( SKILL_data[13] );
		SKILL_requirments = SKILL_data[14];

		SKILL_description = SKILL_data[22];

		SKILL_is_training = false;
		// The state marker stays hidden unless a matching skill with remaining time turns up in
		// the loop below.
		SKILL_img_state.SetActive( false );

		// Load Skill Icon
		loadIcon();


		// Check if skill is in data base and get current level information for this skill item
		foreach( PLAYER_SKILL ps in GlobalVars.PLAYER_skills ) {
			if ( ps.SKILLid == SKILL_id ) {
				// Example: a stored level of 2 gives SKILL_level 3, and a record point cost of 100
				// becomes 300. The point cost is only scaled when the skill is already owned.
				SKILL_level = ps.SKILLlevel + 1;
				SKILL_points = SKILL_points * SKILL_level;
				current_skill = ps;

				// Remaining time above zero marks training in progress, which stops
				// clickSkillItemButton from opening the buy panel.
				if ( ps.SKILLtime > 0 ) {
					SKILL_is_training = true;
					SKILL_img_state.SetActive( true );
				}
				break;
			}
		}

		// Calculate this skill item price
		SKILL_price = (SKILL_level * ( SKILL_baseprice * SKILL_pricemod ));
		// Price is SKILL_level × base price × price modifier, reduced by the discount fraction.
		// For example, level 3, base 1000 and modifier 1.5 give 4500, and a discount of 0.1 leaves
		// 4050.
		SKILL_price = SKILL_price - ( SKILL_price * ( GlobalVars.PLAYER_buff_university_discount ) ) ;

		// update display values
		var_name.text = SKILL_name;



		// Requirements must be two comma-separated integers; if the second part is missing,
		// skill_req[1] throws.
		string[] skill_req = SKILL_requirments.Split(new char[] { ',' });
		SKILL_req_1 = int.Parse( skill_req[0] );
		SKILL_req_2 = int.Parse( skill_req[1] );

		string str_stats = "";
		// Rows whose requirement is unmet show UN-QUALIFIED instead of the current level
		// (SKILL_level - 1).
		if ( checkSkillReq(SKILL_req_1,SKILL_req_2) ) {
			str_stats = "<color='cyan'><size='18'>Level: " + (this.SKILL_level - 1).ToString()  + "</size></color>\n";	
		} else {
			str_stats = "<color='red'>UN-QUALIFIED</color>\n";
		}


		string pri_col = "lime";
		string tim_col = "lime";

		// The cost and skill point lines turn red when the player cannot afford them. At the cap
		// both turn cyan instead.
		if ( SKILL_price > GlobalVars.PLAYER_credits ) {
			pri_col = "red";
		}
		if (SKILL_points > GlobalVars.PLAYER_skill_points ) {
			tim_col = "red";
		}
		// SKILL_level - 1 equal to SKILL_max_level means the stored level is already at the cap,
		// so no cost is shown.
		if ( SKILL_level-1 == SKILL_max_level ) {
			pri_col = "cyan";
			tim_col = "cyan";
		}

		if ( SKILL_level-1 == SKILL_max_level ) {
			str_stats = str_stats + "<color='" + pri_col + "'>Max Level</color> \n";
			str_stats = str_stats + "<color='" + tim_col + "'></color> \n";
			var_stats.text = str_stats;
			var_detail_2.text = this.SKILL_level.ToString();
		} else {
			str_stats = str_stats + "<color='" + pri_col + "'>Cost: " + this.SKILL_price.ToString("n0") + "</color> \n";
			str_stats = str_stats + "<color='" + tim_col + "'>Skillpoints: " + this.SKILL_points.ToString() + "</color> \n";
			var_stats.text = str_stats;
			var_detail_2.text = "Max Level";
		}

		var_detail_1.text = this.SKILL_type + " / " + this.SKILL_class;
		if ( SKILL_level-1 == SKILL_max_level ) {
			str_stats = "";
		}
		// Calling Update here refreshes the training state before the first frame. It overwrites
		// var_detail_2 and, while training, var_stats, so the texts set above can be replaced at
		// once.
		Update ();

	}

	void Update () {

		// Turn ON or OFF State Icon
		if ( current_skill != null && current_skill.SKILLtime > 0 ) {
			if ( SKILL_img_state.activeSelf == false ) {
				SKILL_img_state.SetActive( true );
			}
			// Bar width grows from 0.01 toward 1.01 as remaining time drops. For example, a total
			// of 100 with 25 remaining gives a scale of 0.76.
			float t_time = (float)current_skill.SKILLtotaltime;
			SKILL_img_state.transform.localScale = new Vector3( 0.01f + ( ( t_time - current_skill.SKILLtime ) / t_time ),  1f, 1f);
			var_detail_2.text = "<color='lime'>Currently Training to Level " + SKILL_level.ToString() + " </color>";
			// Calculate hours + minutes + seconds
			int hours = Mathf.FloorToInt(current_skill.SKILLtime / 60);
			// Remaining time is split by 60 into a whole part and a remainder. For example, 135
			// gives hours 2 and minutes 15, which the format below shows as 2:15.
			int minutes = Mathf.FloorToInt(current_skill.SKILLtime - ( hours * 60 ));
			string ss = string.Format("{0:0}:{1:00}",hours,minutes);
			var_stats.text = "Time\n(" + ss + ")";
		} else {
			if ( SKILL_img_state.activeSelf ) {
				SKILL_img_state.SetActive( false );
			}
			// Clearing the flag once time reaches zero, or when no skill matched, lets a click
			// open the buy panel again.
			SKILL_is_training = false;

			// Below the cap, SKILL_level is the level the next training reaches.
			if ( (SKILL_level-1) < SKILL_max_level ) {
				var_detail_2.text = "Train to Level: " + SKILL_level.ToString();
			} else {
				var_detail_2.text = "Max Level";
			}
		}

		// MOD
		gameObject.transform.Find("btn_action").gameObject.GetComponent<Image>().color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
	}

	/// <summary>
	/// Reads the file named by SKILL_icon_filename from MOD/skills under Application.dataPath. A
	/// new texture is created on every call but is only shown when the file exists, so a missing
	/// file leaves the current icon in place. LoadImage resizes the texture to the image's own
	/// size.
	/// </summary>
	public void loadIcon () {
	
		string path = Application.dataPath + "/MOD/skills/" + SKILL_icon_filename;
		imgtex = new Texture2D(512,512,TextureFormat.ARGB32, false);
		if( File.Exists( path ) ) {
			var FileData = File.ReadAllBytes( path );
			imgtex.LoadImage( FileData );
			SKILL_img_icon.texture = imgtex;
		}
	
	}


	/// <summary>
	/// There are three outcomes. An unmet requirement shows a message naming the required skill. A
	/// met requirement, no training and a level within the cap open the buy panel. A level past the
	/// cap shows a max-level message. A click while training below the cap does nothing.
	/// </summary>
	public void clickSkillItemButton () {

		if ( checkSkillReq(SKILL_req_1,SKILL_req_2) ) {
			if ( SKILL_is_training == false && SKILL_level <= SKILL_max_level ) {
				// Play SFX
				MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(10);

				skill_log_box.SetActive( false );
				skill_buy_item.SetActive( false );
				skill_respec_box.SetActive( false );
				// mouseRollOver runs while the buy panel is still inactive, because it skips all
				// updates once that panel is active. This fills the mouse-over panel before the
				// buy panel opens.
				this.mouseRollOver();
				skill_buy_item.SetActive( true );
				// The buy panel receives this row's values, including the already discounted price
				// and the current discount and training-speed buffs.
				skill_buy_item.GetComponent<skill_buy_item>().SKILL_id = SKILL_id;
				skill_buy_item.GetComponent<skill_buy_item>().SKILL_name = SKILL_name;
				skill_buy_item.GetComponent<skill_buy_item>().SKILL_type = SKILL_type;
				skill_buy_item.GetComponent<skill_buy_item>().SKILL_class = SKILL_class;
				skill_buy_item.GetComponent<skill_buy_item>().SKILL_baseprice = SKILL_baseprice;
				skill_buy_item.GetComponent<skill_buy_item>().SKILL_points = SKILL_points;
				skill_buy_item.GetComponent<skill_buy_item>().SKILL_effect = SKILL_effect;
				skill_buy_item.GetComponent<skill_buy_item>().SKILL_value = SKILL_value;
				skill_buy_item.GetComponent<skill_buy_item>().SKILL_traintime = SKILL_traintime;
				skill_buy_item.GetComponent<skill_buy_item>().SKILL_faction = SKILL_faction;
				skill_buy_item.GetComponent<skill_buy_item>().SKILL_description = SKILL_description;
				skill_buy_item.GetComponent<skill_buy_item>().SKILL_pricemod = SKILL_pricemod;
				skill_buy_item.GetComponent<skill_buy_item>().SKILL_price = SKILL_price;
				skill_buy_item.GetComponent<skill_buy_item>().SKILL_discount = GlobalVars.PLAYER_buff_university_discount;
				skill_buy_item.GetComponent<skill_buy_item>().SKILL_bonus = GlobalVars.PLAYER_buff_university_train_speed;

			} else if ( SKILL_level > SKILL_max_level ) {
				// max level is reached, show msg box
				GameObject msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				msgbox.SetActive(true);
				msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Maximum level reached.";
				msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You cannot train this skill any further at this time. You have reached the maximum level of training available for this skill.";
				msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "max_level.png";
				msgbox.GetComponent<PANEL_msgbox>().updateMsg();
			}


		} else {

			// need skill_x to x level, show msg box
			GameObject msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
			msgbox.SetActive(true);
			msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Unable to Train " + SKILL_name;
			// DBSKILLS is indexed directly by the required skill id.
			msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "The " + SKILL_name + " Skill requires that you have previously trained " + GlobalDatabase.DBSKILLS[SKILL_req_1].SKILLname + " to level " + SKILL_req_2.ToString() + ".";
			msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_skill.png";
			msgbox.GetComponent<PANEL_msgbox>().updateMsg();
		}
	}



	public void mouseRollOver() {

		// Play SFX
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(0);

		// Nothing is updated while the buy or respec box is open, so those panels keep their
		// content as the pointer moves over other rows.
		if ( skill_buy_item.activeSelf == false && skill_respec_box.activeSelf == false ) {
			skill_mouse_over.SetActive( true );
			skill_log_box.SetActive( false );
			skill_mouse_over.GetComponent<skill_mouse_over_item>().var_skill_name.text = SKILL_name;
			skill_mouse_over.GetComponent<skill_mouse_over_item>().var_skill_type.text = SKILL_type;
			skill_mouse_over.GetComponent<skill_mouse_over_item>().var_skill_level.text = SKILL_level.ToString();
			skill_mouse_over.GetComponent<skill_mouse_over_item>().var_skill_class.text = SKILL_class;

			string price_color = "<color='lime'>";
			if ( SKILL_price > GlobalVars.PLAYER_credits ) {
				price_color = "<color='red'>";
			}

			string points_color = "<color='lime'>";
			if ( SKILL_points > GlobalVars.PLAYER_skill_points ) {
				points_color = "<color='red'>";
			}



			skill_mouse_over.GetComponent<skill_mouse_over_item>().var_skill_price.text = price_color + SKILL_price.ToString("n0") + "</color>";
			skill_mouse_over.GetComponent<skill_mouse_over_item>().var_skill_points.text = points_color + SKILL_points.ToString() + "</color>";


			skill_mouse_over.GetComponent<skill_mouse_over_item>().var_skill_effect.text = SKILL_effect;

			// The effect value scales with SKILL_level. Operation effects show a level, the count
			// effects show a plus amount, and everything else shows a percentage; for example,
			// value 0.5 at level 2 shows 100 %.
			string ct_vv = "";
			if ( SKILL_effect == "Operation" ) {
				ct_vv = "Level " + (SKILL_value * SKILL_level).ToString();
			} else if ( SKILL_effect == "Max Targets" || SKILL_effect == "Mission Max Count" || SKILL_effect == "Merc Max Count" ) {
				ct_vv = "+ " + (SKILL_value * SKILL_level).ToString();
			} else {
				ct_vv = ((SKILL_value * SKILL_level) * 100).ToString() + " %";
			}

			// Past the cap, price and points read N/A and the level shows the cap instead of the
			// next level.
			if ( SKILL_level > SKILL_max_level ) {
				skill_mouse_over.GetComponent<skill_mouse_over_item>().var_skill_price.text = "N/A";
				skill_mouse_over.GetComponent<skill_mouse_over_item>().var_skill_level.text = SKILL_max_level.ToString();
				skill_mouse_over.GetComponent<skill_mouse_over_item>().var_skill_points.text = "N/A";
			}

			skill_mouse_over.GetComponent<skill_mouse_over_item>().var_skill_value.text = ct_vv;

			skill_mouse_over.GetComponent<skill_mouse_over_item>().var_skill_traintime.text = SKILL_traintime.ToString("F2");
			skill_mouse_over.GetComponent<skill_mouse_over_item>().var_skill_faction.text = SKILL_faction;
			skill_mouse_over.GetComponent<skill_mouse_over_item>().var_skill_description.text = SKILL_description;
			skill_mouse_over.GetComponent<skill_mouse_over_item>().img_icon.texture = SKILL_img_icon.texture;

			skill_mouse_over.GetComponent<skill_mouse_over_item>().var_skill_baseprice.text = SKILL_baseprice.ToString("n0");
			skill_mouse_over.GetComponent<skill_mouse_over_item>().var_skill_discount.text = GlobalVars.PLAYER_buff_university_discount.ToString("F2");
			skill_mouse_over.GetComponent<skill_mouse_over_item>().var_skill_bonus.text = GlobalVars.PLAYER_buff_university_train_speed.ToString("F2");
		}



	
	}

	/// <summary>
	/// Restores the log box only when neither the buy box nor the respec box is open, matching the
	/// check in mouseRollOver.
	/// </summary>
	public void mouseRollOut() {
		if ( skill_buy_item.activeSelf == false && skill_respec_box.activeSelf == false ) {
			skill_log_box.SetActive( true );
			skill_mouse_over.SetActive( false );
		}
	}

	public void mouseScroll () {
		
		Vector2 cur_pos = list_skill_content_box.transform.position;
		// Wheel input is inverted and scaled by 100 and the user's sensitivity. For example, an
		// axis of 0.1 at sensitivity 1 gives -10 and moves the list 10 units down. Depth is forced
		// to 1.
		float mouse_wheel_speed = GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity * ( Input.GetAxis("Mouse ScrollWheel") * -100.0f ) ;
		list_skill_content_box.transform.position = new Vector3( cur_pos.x , cur_pos.y + mouse_wheel_speed,  1f );

	}

	/// <summary>
	/// Returns true when skill_id is zero or negative, or when any player skill with that id has a
	/// stored level of at least skill_lvl. For example, requirement 5,3 passes for stored level 3
	/// or 4, and fails for level 2 or when skill 5 is absent.
	/// </summary>
	public bool checkSkillReq ( int skill_id, int skill_lvl ) {
		bool ret_result = false;

		if ( skill_id > 0 ) {
			for ( int x = 0; x < GlobalVars.PLAYER_skills.Count; x++) {
				//check if skill is what is needed for this skill and check that the level is what the requirement is
				if ( skill_id == GlobalVars.PLAYER_skills[x].SKILLid && skill_lvl <= GlobalVars.PLAYER_skills[x].SKILLlevel ) {

					ret_result = true;
					break;
				}
			}
		} else {
			ret_result = true;
		}
		return ret_result;
	}




}
