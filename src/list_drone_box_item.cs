/*
 * Runs one drone's row in the fleet list, tied to the DRONE object in drone_gameobject. Every
 * frame it refreshes the hit point and energy bars, the command text and the name colour, and it
 * destroys the row once the drone object is gone. Clicking toggles a selection flag that is copied
 * onto the DRONE. Hovering fills the shared item tooltip from the item database, using the drone's
 * id as the index.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class list_drone_box_item : MonoBehaviour
{
	public GameObject fleet_scrollbox;

	public GameObject drone_gameobject;

	public GameObject mouse_over_item;

	public RawImage drone_icon;

	public RawImage drone_icon_state;

	public string drone_icon_filename;

	public Text drone_name;

	public Text drone_command;

	public GameObject drone_isdocked_indicator;

	public Image drone_pbar_hp;

	public Image drone_pbar_energy;

	public bool drone_is_selected;

	public GameObject drone_selected_highlight;

	public Image MAIN_image_bg;

	private void Start()
	{
		drone_name.text = drone_gameobject.GetComponent<DRONE>().DRONE_name;
		drone_is_selected = false;
		loadIcon();
	}

	/// <summary>
	/// Comparing the colour first avoids writing the background colour every frame.
	/// </summary>
	private void Update()
	{
		if (drone_gameobject != null)
		{
			if (MAIN_image_bg.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
			{
				MAIN_image_bg.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
			}
			// The bars are current over max, so 30 of 120 hit points fills a quarter.
			float drone_hp = drone_gameobject.GetComponent<DRONE>().DRONE_hp / drone_gameobject.GetComponent<DRONE>().DRONE_max_hp;
			float drone_energy = drone_gameobject.GetComponent<DRONE>().DRONE_energy / drone_gameobject.GetComponent<DRONE>().DRONE_max_energy;
			string temp_color = "white";
			drone_pbar_hp.fillAmount = drone_hp;
			drone_pbar_energy.fillAmount = drone_energy;
			// A docked drone hides the indicator, greys its name, and shows "Docked".
			if (drone_gameobject.GetComponent<DRONE>().DRONE_command == "Docked")
			{
				if (drone_isdocked_indicator.activeSelf)
				{
					drone_isdocked_indicator.SetActive(value: false);
				}
				temp_color = "grey";
				drone_command.text = "Docked    ";
			}
			else if (drone_gameobject.GetComponent<DRONE>().DRONE_command != "Docked")
			{
				drone_command.text = drone_gameobject.GetComponent<DRONE>().DRONE_action;
				// A stage is shown times ten as a percentage, so stage 4.5 appends " 45%", but
				// only when the action text is not empty.
				if (drone_gameobject.GetComponent<DRONE>().DRONE_action_stage > 0f && drone_gameobject.GetComponent<DRONE>().DRONE_action != "")
				{
					Text text = drone_command;
					text.text += " " + (drone_gameobject.GetComponent<DRONE>().DRONE_action_stage * 10f).ToString();
					Text text2 = drone_command;
					text2.text += "%";
				}
				// The first undocked frame turns the indicator on and leaves the name white. On
				// later frames, an out-of-range drone turns orange, and one with no energy left
				// turns yellow, with the range check taking priority.
				if (!drone_isdocked_indicator.activeSelf)
				{
					drone_isdocked_indicator.SetActive(value: true);
					temp_color = "white";
				}
				else if (!drone_gameobject.GetComponent<DRONE>().DRONE_is_in_range)
				{
					temp_color = "#ff8100";
				}
				else if (drone_gameobject.GetComponent<DRONE>().DRONE_energy <= 0f)
				{
					temp_color = "yellow";
				}
			}
			drone_name.text = "<color='" + temp_color + "'>" + drone_gameobject.GetComponent<DRONE>().DRONE_name + "</color>";
		}
		else
		{
			Object.Destroy(base.gameObject);
		}
	}

	/// <summary>
	/// The icon is replaced only when the file is found in the MOD items folder; otherwise the
	/// previous icon stays.
	/// </summary>
	public void loadIcon()
	{
		string text = Application.dataPath + "/MOD/items/" + drone_gameobject.GetComponent<DRONE>().DRONE_icon_filename;
		Texture2D texture2D = new Texture2D(2, 2, TextureFormat.RGB24, false);
		if (File.Exists(text))
		{
			byte[] data = File.ReadAllBytes(text);
			texture2D.LoadImage(data);
			drone_icon.texture = texture2D;
		}
	}

	/// <summary>
	/// Each click flips the selection and its highlight, then copies the result onto the drone.
	/// </summary>
	public void selectDrone()
	{
		if (!drone_is_selected)
		{
			drone_is_selected = true;
			drone_selected_highlight.SetActive(value: true);
		}
		else
		{
			drone_is_selected = false;
			drone_selected_highlight.SetActive(value: false);
		}
		drone_gameobject.GetComponent<DRONE>().DRONE_is_selected = drone_is_selected;
	}

	/// <summary>
	/// Scrolls the fleet list vertically at twice the hangar rate. A wheel delta of 0.1 with
	/// sensitivity 1 moves it -10 along y.
	/// </summary>
	public void mouseScroll()
	{
		Vector2 vector = fleet_scrollbox.transform.position;
		float num = GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity * (Input.GetAxis("Mouse ScrollWheel") * -100f);
		fleet_scrollbox.transform.position = new Vector3(vector.x, vector.y + num, 1f);
	}

	public void mouseRollOver()
	{
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
		// The drone id is used directly as the index into DBITEMS, so it must be a valid item
		// index.
		int dude = drone_gameobject.GetComponent<DRONE>().DRONE_id;
		mouse_over_item.transform.position = Input.mousePosition;
		mouse_over_item.SetActive(value: true);
		mouse_over_item.GetComponent<cargo_mouse_over_item>().FadeIn();
		mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_id = dude;
		mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_name = GlobalDatabase.DBITEMS[dude].DBname;
		mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_type = GlobalDatabase.DBITEMS[dude].DBtype;
		mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_class = GlobalDatabase.DBITEMS[dude].DBclass;
		mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_subclass = GlobalDatabase.DBITEMS[dude].DBsubclass;
		mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_size = GlobalDatabase.DBITEMS[dude].DBsize;
		mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_level = GlobalDatabase.DBITEMS[dude].DBlevel;
		mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_baseprice = GlobalDatabase.DBITEMS[dude].DBbaseprice;
		mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_description = GlobalDatabase.DBITEMS[dude].DBdesc;
		mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_icon = drone_icon;
		mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_icon_state = drone_icon_state;
		mouse_over_item.GetComponent<cargo_mouse_over_item>().UpdateValues();
	}

	public void mouseRollOut()
	{
		mouse_over_item.SetActive(value: false);
	}
}
