/*
 * Drives an NPC dialog panel. Scripting code fills the public DIALOG_ fields and then calls
 * updateDialogBox, which turns bracket markup into rich text and shows either the options box or
 * the menu box, depending on which slot ids are above -1. On first open it also fades the panel in
 * and loads face textures from the MOD folders. Clicking a slot either closes the panel (id 0) or
 * asks MAIN_scripting to load the slot's file and id. The panel can be dragged, resized within
 * fixed bounds and collapsed to a thumbnail, and Update keeps its images tinted with the global UI
 * colors.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// The public fields serve both as inspector references and as the data a script writes before
/// calling updateDialogBox.
/// </summary>
public class PANEL_dialog : MonoBehaviour
{
		// PUBLIC / INSPECTOR FIELDS -----
	[Header("Main Elements")]
	public GameObject MAIN_scripting;
	public GameObject DIALOG_target_object;

		// DIALOG VARIABLES - TEXTS -----
	[Header("SCRIPTING")]
    public int DIALOG_id = 0;
	/// <summary>
	/// File names searched for by loadIcon across several MOD folders when refreshFace runs.
	/// </summary>
	public string DIALOG_pilot_face_1;
	public string DIALOG_pilot_face_2;
	public string DIALOG_name;
	public string DIALOG_faction;
	/// <summary>
	/// Shown with two decimals, so 0.5 displays as "0.50".
	/// </summary>
	public float DIALOG_faction_rating;
	public RawImage panel_face_a_img;
	public RawImage panel_face_b_img;
	public RawImage panel_face_c_img;
	public RawImage panel_face_d_img;
	public Text panel_name;
	public Text panel_faction;
	public Text panel_message;
	public Vector3 goto_scale = new Vector3(0,0,0);
	/// <summary>
	/// Fade progress advanced by DoFade; FadeIn resets it to 0 before each fade.
	/// </summary>
	public float alpha_fade = 0;
	/// <summary>
	/// Textures created by loadIcon and owned here; each is destroyed when refreshFace replaces it
	/// or when this object is destroyed.
	/// </summary>
	private Texture2D face_a_tex;
	private Texture2D face_b_tex;

	[Header("DIALOGUE BOX")]
    public GameObject DIALOG_options_box;
    public GameObject DIALOG_menu_box;
    public Canvas main_canvas;
	public ScrollRect scrollbox_rect;
	public GameObject PANEL_structure;

	[Header("OPTIONS")]
	public string DIALOG_message;
	public string DIALOG_opt_1_text;
	public string DIALOG_opt_2_text;
	public string DIALOG_opt_3_text;
	public string DIALOG_opt_1_filename;
	public string DIALOG_opt_2_filename;
	public string DIALOG_opt_3_filename;
	/// <summary>
	/// Slot rule shared with the menu ids: -1 hides the slot, 0 makes a click close the panel, and
	/// any other value is passed to loadScriptingLine. Because the default is 0, a slot stays
	/// visible unless the script sets it to -1.
	/// </summary>
	public int    DIALOG_opt_1_id = 0;
	public int    DIALOG_opt_2_id = 0;
	public int    DIALOG_opt_3_id = 0;
	public GameObject DIALOG_opt_1;
	public GameObject DIALOG_opt_2;
	public GameObject DIALOG_opt_3;
	public Text panel_opt_1_text;
	public Text panel_opt_2_text;
	public Text panel_opt_3_text;

    [Header("MENU")]
    public string DIALOG_menu_1_text;
	public string DIALOG_menu_2_text;
	public string DIALOG_menu_3_text;
	public string DIALOG_menu_4_text;
	public string DIALOG_menu_5_text;
	public string DIALOG_menu_6_text;
	public string DIALOG_menu_7_text;
	public string DIALOG_menu_8_text;
	public string DIALOG_menu_9_text;
	public string DIALOG_menu_1_filename;
	public string DIALOG_menu_2_filename;
	public string DIALOG_menu_3_filename;
	public string DIALOG_menu_4_filename;
	public string DIALOG_menu_5_filename;
	public string DIALOG_menu_6_filename;
	public string DIALOG_menu_7_filename;
	public string DIALOG_menu_8_filename;
	public string DIALOG_menu_9_filename;
	public int DIALOG_menu_1_id = 0;
	public int DIALOG_menu_2_id = 0;
	public int DIALOG_menu_3_id = 0;
	public int DIALOG_menu_4_id = 0;
	public int DIALOG_menu_5_id = 0;
	public int DIALOG_menu_6_id = 0;
	public int DIALOG_menu_7_id = 0;
	public int DIALOG_menu_8_id = 0;
	public int DIALOG_menu_9_id = 0;
	public GameObject DIALOG_menu_1;
	public GameObject DIALOG_menu_2;
	public GameObject DIALOG_menu_3;
	public GameObject DIALOG_menu_4;
	public GameObject DIALOG_menu_5;
	public GameObject DIALOG_menu_6;
	public GameObject DIALOG_menu_7;
	public GameObject DIALOG_menu_8;
	public GameObject DIALOG_menu_9;
	public Text panel_menu_1_text;
	public Text panel_menu_2_text;
	public Text panel_menu_3_text;
	public Text panel_menu_4_text;
	public Text panel_menu_5_text;
	public Text panel_menu_6_text;
	public Text panel_menu_7_text;
	public Text panel_menu_8_text;
	public Text panel_menu_9_text;

		// DIALOG VARIABLES - OPTIONS -----
	public float DIALOG_scale = 1;

		// DIALOG VARIABLES - STATES -----
    public bool DIALOG_isopen = false;
	/// <summary>
	/// One-shot flag that updateDialogBox consumes to rerun the fade and face loading while the
	/// panel is already open.
	/// </summary>
	public bool DIALOG_refresh = false;
	/// <summary>
	/// Set by dragBox and read by stopDrag, which uses it to tell a click from a drag.
	/// </summary>
	public bool DIALOG_isdragging = false;
	public Animation DIALOG_animation;
	

		// MAIN PANEL OBJECTS INIT -----
	public GameObject FPS_character;

	// IMAGES 
	public Image MAIN_image_header;
	public Image MAIN_image_header_2;
	public Image MAIN_image_background;
	public Image MAIN_image_background_2;

		// PUBLIC DIALOG BOX VARS
	public RectTransform box_main_rect;
	/// <summary>
	/// Cursor movement since startDragResize, converted to canvas reference units.
	/// </summary>
	public Vector2 mouse_position_drag = new Vector2();
	/// <summary>
	/// Stored as a distance from the top-right screen corner, matching how dragResize measures the
	/// cursor.
	/// </summary>
	public Vector2 mouse_start_drag = new Vector2();
	public Vector2 rect_start_drag = new Vector2();
	public Vector2 rect_start_anchor = new Vector2();
	public Vector2 DIALOG_offset;
	/// <summary>
	/// Full-size layout saved on collapse and restored when the thumbnail is expanded again.
	/// </summary>
	public Vector2 rect_last_sizedelta = new Vector2();
	public Vector2 rect_last_anchored = new Vector2();
	/// <summary>
	/// Vector2.zero means the thumbnail has never been placed, so the next collapse opens it at the
	/// cursor.
	/// </summary>
	public Vector2 rect_last_thumb_anchored = new Vector2();
	public GameObject MAIN_BOX;
	public GameObject THUMB_BOX;
	public RectTransform box_text_rect;  
	public RectTransform box_face_rect;
	public RectTransform interior_box_rect;
	public RectTransform interior_box_text_rect;


	// MAIN FUNCTION LOOP
	void Update ()
	{
		// Each tint is compared before it is assigned, so the color is only written when the
		// global option has changed.
		if (MAIN_image_header != null && MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1) {
			MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
		}
		if (MAIN_image_header_2 != null && MAIN_image_header_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1) {
			MAIN_image_header_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
		}
		if (MAIN_image_background != null && MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2) {
			MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
		}

		// Only the instance named panel_DIALOG_NPC gets the second background and a fitted
		// interior height, e.g. text 400 tall gives an interior 450 tall.
		if (gameObject.name == "panel_DIALOG_NPC") {
			// TEMP BACKGROUND COLOR ----
			if (MAIN_image_background_2 != null && MAIN_image_background_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2) {
				MAIN_image_background_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
			}
			// TEMP FITTED BACKGROUND ----
			interior_box_rect.sizeDelta = new Vector2 (interior_box_rect.sizeDelta.x, interior_box_text_rect.sizeDelta.y + 50);
		}
	}





		// FUNCTION: UPDATE DIALOG BOX -----
	public void updateDialogBox()
	{
			// UPDATE DIALOG TEXT -----
		panel_name.text = DIALOG_name;
		// Faction and rating share one label, e.g. "Traders / 1.25".
		panel_faction.text = DIALOG_faction + " / " + DIALOG_faction_rating.ToString("F2");

		// The fields are overwritten with converted text, so a later call sees text that holds no
		// tokens left to match. Each of these fields must be non-null, since Replace is called on
		// it.
		DIALOG_message = replaceFormatting(DIALOG_message);
		DIALOG_opt_1_text = replaceFormatting(DIALOG_opt_1_text);
		DIALOG_opt_2_text = replaceFormatting(DIALOG_opt_2_text);
		DIALOG_opt_3_text = replaceFormatting(DIALOG_opt_3_text);

		DIALOG_menu_1_text = replaceFormatting(DIALOG_menu_1_text);
		DIALOG_menu_2_text = replaceFormatting(DIALOG_menu_2_text);
		DIALOG_menu_3_text = replaceFormatting(DIALOG_menu_3_text);
		DIALOG_menu_4_text = replaceFormatting(DIALOG_menu_4_text);
		DIALOG_menu_5_text = replaceFormatting(DIALOG_menu_5_text);
		DIALOG_menu_6_text = replaceFormatting(DIALOG_menu_6_text);
		DIALOG_menu_7_text = replaceFormatting(DIALOG_menu_7_text);
		DIALOG_menu_8_text = replaceFormatting(DIALOG_menu_8_text);
		DIALOG_menu_9_text = replaceFormatting(DIALOG_menu_9_text);

		panel_message.text = DIALOG_message;

		// A normalized position of 1 scrolls a new message back to the top.
		if (scrollbox_rect != null) {
			scrollbox_rect.verticalNormalizedPosition = 1f;
		}

			// UPDATE OPTIONS -----
		if (DIALOG_opt_1_id > -1 || DIALOG_opt_2_id > -1 || DIALOG_opt_3_id > -1) {
			DIALOG_menu_box.SetActive(false);
			DIALOG_options_box.SetActive(true);

			if (DIALOG_opt_1_id > -1) {
				DIALOG_opt_1.SetActive(true);
				panel_opt_1_text.text = DIALOG_opt_1_text;
			} else {
				DIALOG_opt_1.SetActive(false);
			}
			if (DIALOG_opt_2_id > -1) {
				DIALOG_opt_2.SetActive(true);
				panel_opt_2_text.text = DIALOG_opt_2_text;
			} else {
				DIALOG_opt_2.SetActive(false);
			}
			if (DIALOG_opt_3_id > -1) {
				DIALOG_opt_3.SetActive(true);
				panel_opt_3_text.text = DIALOG_opt_3_text;
			} else {
				DIALOG_opt_3.SetActive(false);
			}
		}


		// UPDATE MENU -----
		if (DIALOG_menu_1_id > -1 || DIALOG_menu_2_id > -1 || DIALOG_menu_3_id > -1
			|| DIALOG_menu_4_id > -1 || DIALOG_menu_5_id > -1 || DIALOG_menu_6_id > -1
			|| DIALOG_menu_7_id > -1 || DIALOG_menu_8_id > -1 || DIALOG_menu_9_id > -1) {
			// This check runs after the options check, so when both groups have visible slots the
			// menu wins. With every id at its default of 0, the menu box is the one shown.
			DIALOG_options_box.SetActive(false);
			DIALOG_menu_box.SetActive(true);

			// A slot's label is only written when the slot is shown; hidden slots keep their old
			// text.
			if (DIALOG_menu_1_id > -1) {
				DIALOG_menu_1.SetActive(true);
				panel_menu_1_text.text = DIALOG_menu_1_text;
			} else {
				DIALOG_menu_1.SetActive(false);
			}
			if (DIALOG_menu_2_id > -1) {
				DIALOG_menu_2.SetActive(true);
				panel_menu_2_text.text = DIALOG_menu_2_text;
			} else {
				DIALOG_menu_2.SetActive(false);
			}
			if (DIALOG_menu_3_id > -1) {
				DIALOG_menu_3.SetActive(true);
				panel_menu_3_text.text = DIALOG_menu_3_text;
			} else {
				DIALOG_menu_3.SetActive(false);
			}

			if (DIALOG_menu_4_id > -1) {
				DIALOG_menu_4.SetActive(true);
				panel_menu_4_text.text = DIALOG_menu_4_text;
			} else {
				DIALOG_menu_4.SetActive(false);
			}
			if (DIALOG_menu_5_id > -1) {
				DIALOG_menu_5.SetActive(true);
				panel_menu_5_text.text = DIALOG_menu_5_text;
			} else {
				DIALOG_menu_5.SetActive(false);
			}
			if (DIALOG_menu_6_id > -1) {
				DIALOG_menu_6.SetActive(true);
				panel_menu_6_text.text = DIALOG_menu_6_text;
			} else {
				DIALOG_menu_6.SetActive(false);
			}

			if (DIALOG_menu_7_id > -1) {
				DIALOG_menu_7.SetActive(true);
				panel_menu_7_text.text = DIALOG_menu_7_text;
			} else {
				DIALOG_menu_7.SetActive(false);
			}
			if (DIALOG_menu_8_id > -1) {
				DIALOG_menu_8.SetActive(true);
				panel_menu_8_text.text = DIALOG_menu_8_text;
			} else {
				DIALOG_menu_8.SetActive(false);
			}
			if (DIALOG_menu_9_id > -1) {
				DIALOG_menu_9.SetActive(true);
				panel_menu_9_text.text = DIALOG_menu_9_text;
			} else {
				DIALOG_menu_9.SetActive(false);
			}
		}


		// UPDATE NPC PICTURE -----
		if (DIALOG_isopen == false) {
			// First call after a close: fades in, loads faces and recenters the panel at anchored
			// position (0,0).
			FadeIn ();
			refreshFace ();
			DIALOG_isopen = true;

			GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
		}

		// REFRESH FACES, DO FADE -----
		if (DIALOG_refresh == true) {
			// The flag is cleared first. If this call also opened the panel, the faces are loaded
			// a second time.
			DIALOG_refresh = false;
			FadeIn ();
			refreshFace ();
		}
			
	}


		// FUNCTION: UPDATE PANEL FACE SPRITES -----
	public void refreshFace ()
	{
		// The old references are kept so the new textures are assigned before the old ones are
		// destroyed. If loadIcon returns null, the image is left without a texture.
		Texture2D old_face_a = face_a_tex;
		Texture2D old_face_b = face_b_tex;
		face_a_tex = loadIcon (DIALOG_pilot_face_1);
		face_b_tex = loadIcon (DIALOG_pilot_face_2);
		panel_face_a_img.texture = face_a_tex;
		panel_face_b_img.texture = face_b_tex;
		// Images c and d mirror a and b. Only c is null-checked, so d must be assigned whenever c
		// is.
		if (panel_face_c_img != null) {
			panel_face_c_img.texture = panel_face_a_img.texture;
			panel_face_d_img.texture = panel_face_b_img.texture;
		}
		if (old_face_a != null) {
			Destroy (old_face_a);
		}
		if (old_face_b != null) {
			Destroy (old_face_b);
		}
	}

	/// <summary>
	/// Frees the two textures this component still owns.
	/// </summary>
	void OnDestroy ()
	{
		if (face_a_tex != null) {
			Destroy (face_a_tex);
		}
		if (face_b_tex != null) {
			Destroy (face_b_tex);
		}
	}



		// FUNCTION: OPTION CLICK -----
	public void clickOption (int opt_slot)
	{
		// Slots 1–3 are handled and any other number does nothing. An id of 0 closes the panel,
		// and any other id loads that line from the slot's file.
		if (opt_slot == 1) {
			if (DIALOG_opt_1_id == 0) {
                closeDialogBox();
			} else {
				MAIN_scripting.GetComponent<MAIN_scripting> ().loadScriptingLine (DIALOG_opt_1_filename, DIALOG_opt_1_id);
			}
		}

		if (opt_slot == 2) {
			if (DIALOG_opt_2_id == 0) {
                closeDialogBox();
			} else {
				MAIN_scripting.GetComponent<MAIN_scripting> ().loadScriptingLine (DIALOG_opt_2_filename, DIALOG_opt_2_id);
			}
		}

		if (opt_slot == 3) {
			if (DIALOG_opt_3_id == 0) {
                closeDialogBox();
			} else {
				MAIN_scripting.GetComponent<MAIN_scripting> ().loadScriptingLine (DIALOG_opt_3_filename, DIALOG_opt_3_id);
			}
		}
	}





		// FUNCTION: MENU CLICK -----
	public void clickMenu (int menu_slot)
	{
		// Same rule as clickOption, for menu slots 1–9.
		if (menu_slot == 1) {
			if (DIALOG_menu_1_id == 0) {
                closeDialogBox();
			} else {
				MAIN_scripting.GetComponent<MAIN_scripting> ().loadScriptingLine (DIALOG_menu_1_filename, DIALOG_menu_1_id);
			}
		}

		if (menu_slot == 2) {
			if (DIALOG_menu_2_id == 0) {
                closeDialogBox();
			} else {
				MAIN_scripting.GetComponent<MAIN_scripting> ().loadScriptingLine (DIALOG_menu_2_filename, DIALOG_menu_2_id);
			}
		}

		if (menu_slot == 3) {
			if (DIALOG_menu_3_id == 0) {
                closeDialogBox();
			} else {
				MAIN_scripting.GetComponent<MAIN_scripting> ().loadScriptingLine (DIALOG_menu_3_filename, DIALOG_menu_3_id);
			}
		}

		if (menu_slot == 4) {
			if (DIALOG_menu_4_id == 0) {
                closeDialogBox();
			} else {
				MAIN_scripting.GetComponent<MAIN_scripting> ().loadScriptingLine (DIALOG_menu_4_filename, DIALOG_menu_4_id);
			}
		}

		if (menu_slot == 5) {
			if (DIALOG_menu_5_id == 0) {
                closeDialogBox();
			} else {
				MAIN_scripting.GetComponent<MAIN_scripting> ().loadScriptingLine (DIALOG_menu_5_filename, DIALOG_menu_5_id);
			}
		}

		if (menu_slot == 6) {
			if (DIALOG_menu_6_id == 0) {
                closeDialogBox();
			} else {
				MAIN_scripting.GetComponent<MAIN_scripting> ().loadScriptingLine (DIALOG_menu_6_filename, DIALOG_menu_6_id);
			}
		}

		if (menu_slot == 7) {
			if (DIALOG_menu_7_id == 0) {
                closeDialogBox();
			} else {
				MAIN_scripting.GetComponent<MAIN_scripting> ().loadScriptingLine (DIALOG_menu_7_filename, DIALOG_menu_7_id);
			}
		}

		if (menu_slot == 8) {
			if (DIALOG_menu_8_id == 0) {
                closeDialogBox();
			} else {
				MAIN_scripting.GetComponent<MAIN_scripting> ().loadScriptingLine (DIALOG_menu_8_filename, DIALOG_menu_8_id);
			}
		}

		if (menu_slot == 9) {
			if (DIALOG_menu_9_id == 0) {
                closeDialogBox();
			} else {
				MAIN_scripting.GetComponent<MAIN_scripting> ().loadScriptingLine (DIALOG_menu_9_filename, DIALOG_menu_9_id);
			}
		}
	}



		// LOAD IMAGES -----
	public Texture2D loadIcon(string img)
	{
		// The texture is created up front; LoadImage resizes it to the file's own dimensions.
		// Folders are searched in a fixed order and the first match wins, so a file in both
		// npcs/faces and items loads the faces copy. The caller owns the returned texture.
		var tex = new Texture2D(256,256,TextureFormat.RGB24,false);
		if(File.Exists(Application.dataPath + "/MOD/scripting/npcs/faces/"+img))
		{
			var bytes = File.ReadAllBytes(Application.dataPath + "/MOD/scripting/npcs/faces/"+img);
			tex.LoadImage(bytes);
			return tex;
		}
		else if(File.Exists(Application.dataPath + "/MOD/stations/Resources/"+img))
		{
			var bytes = File.ReadAllBytes(Application.dataPath + "/MOD/stations/Resources/"+img);
			tex.LoadImage(bytes);
			return tex;
		}
		else if(File.Exists(Application.dataPath + "/MOD/objects/"+img))
		{
			var bytes = File.ReadAllBytes(Application.dataPath + "/MOD/objects/"+img);
			tex.LoadImage(bytes);
			return tex;
		}
		else if(File.Exists(Application.dataPath + "/MOD/structures/"+img))
		{
			var bytes = File.ReadAllBytes(Application.dataPath + "/MOD/structures/"+img);
			tex.LoadImage(bytes);
			return tex;
		}
		else if(File.Exists(Application.dataPath + "/MOD/items/"+img))
		{
			var bytes = File.ReadAllBytes(Application.dataPath + "/MOD/items/"+img);
			tex.LoadImage(bytes);
			return tex;
		}
	
		// No folder had the file, so the unused texture is freed and null is returned.
		Destroy(tex);
		return null;
	}




		// FUNCTION: CLOSE DIALOG BOX -----
	public void closeDialogBox ()
	{
		// If the structure panel is showing its UI, it is toggled off first. The panel is then
		// marked closed and deactivated, so the next updateDialogBox treats the dialog as a fresh
		// open.
		GameObject STRUCTURE_panel = GameObject.Find ("panel_STRUCTURE");
		if (STRUCTURE_panel != null && STRUCTURE_panel.GetComponent<PANEL_structure> ().STRUCTURE_show_UI == true) {
			STRUCTURE_panel.GetComponent<PANEL_structure> ().toggleStructureUi ();
		}

		DIALOG_isopen = false;
		gameObject.SetActive (false);
	}


		// FUNCTION: TOGGLE SCALE -----
	public void toggleDialogScale()
	{
		// Collapsing saves the full-size size and position, then shrinks the box to a 150×150
		// thumbnail.
		if (MAIN_BOX.activeSelf == true) {
			MAIN_BOX.SetActive (false);
			THUMB_BOX.SetActive (true);

			rect_last_sizedelta = new Vector2 (box_main_rect.sizeDelta.x, box_main_rect.sizeDelta.y);
			rect_last_anchored = new Vector2 (box_main_rect.anchoredPosition.x, box_main_rect.anchoredPosition.y);

			box_main_rect.sizeDelta = new Vector2 (150, 150);

			if (rect_last_thumb_anchored != Vector2.zero) {
				box_main_rect.anchoredPosition = rect_last_thumb_anchored;
			} else {
				// The cursor is converted to an offset from the screen center, e.g. a mouse at
				// (1000,600) on a 1920×1080 screen gives (40,60).
				box_main_rect.anchoredPosition = new Vector2 (Input.mousePosition.x - (Screen.width / 2), Input.mousePosition.y - (Screen.height / 2));
			}
		} else {
			MAIN_BOX.SetActive (true);
			THUMB_BOX.SetActive (false);

			// Expanding restores exactly what the last collapse saved.
			box_main_rect.sizeDelta = rect_last_sizedelta;
			box_main_rect.anchoredPosition = rect_last_anchored;
		}
	}




		// FUNCTION: DIALOG BOX FADE IN -----
	public void FadeIn() {
		// The object is activated first, because a coroutine cannot be started on an inactive
		// GameObject.
		gameObject.SetActive(true);

		alpha_fade = 0;
		StartCoroutine(DoFade());
	}

	IEnumerator DoFade()
	{
		// Needs a CanvasGroup on the same object. At 2.5 per second, a fade from 0 takes about 0.4
		// s. Calling FadeIn again starts another coroutine that shares alpha_fade.
		CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
		while (alpha_fade < 1f) {
			alpha_fade += Time.deltaTime * 2.5f;
			canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0f, 1f);
			yield return null;
		}
		yield return null;
	}








    		// INTERACT: MOUSE OVER BUTTONS -----
	public void mouseOverbtn ()
	{
	}


		// INTERACT: DIALOGBOX FUNCTIONS -------

	// 	---------------------------------------------------	
	// 	DIALOG BOX - UPDATE DIALOG TEXT -------
	public string replaceFormatting (string dialog_text)
	{
		// Converts case-sensitive bracket tokens into Unity rich-text tags and line breaks, e.g.
		// "[b]Hi[/b][n]" becomes "<b>Hi</b>\r\n". "[r]" inserts a blank line, and "[/]" closes any
		// color token.
		dialog_text = dialog_text.Replace ("[s1]", "<size='22'>");
		dialog_text = dialog_text.Replace ("[s2]", "<size='26'>");
		dialog_text = dialog_text.Replace ("[s3]", "<size='30'>");
		dialog_text = dialog_text.Replace ("[/s]", "</size>");

		dialog_text = dialog_text.Replace ("<br>", "\r\n");
		dialog_text = dialog_text.Replace ("[n]", "\r\n");
		dialog_text = dialog_text.Replace ("[r]", "\r\n\r\n");

		dialog_text = dialog_text.Replace ("[i]", "<i>");
		dialog_text = dialog_text.Replace ("[/i]", "</i>");
		dialog_text = dialog_text.Replace ("[b]", "<b>");
		dialog_text = dialog_text.Replace ("[/b]", "</b>");

		dialog_text = dialog_text.Replace ("[cyan]", "<color='cyan'>");
		dialog_text = dialog_text.Replace ("[green]", "<color='green'>");
		dialog_text = dialog_text.Replace ("[orange]", "<color='orange'>");
		dialog_text = dialog_text.Replace ("[red]", "<color='red'>");
		dialog_text = dialog_text.Replace ("[yellow]", "<color='yellow'>");
		dialog_text = dialog_text.Replace ("[blue]", "<color='#00A9FE'>");
		dialog_text = dialog_text.Replace ("[magenta]", "<color='magenta'>");
		dialog_text = dialog_text.Replace ("[grey]", "<color='grey'>");
		dialog_text = dialog_text.Replace ("[lime]", "<color='lime'>");
		dialog_text = dialog_text.Replace ("[/]", "</color>");
		return dialog_text;
	}


		// DIALOG BOX - DRAG AND DROP -----
	public void starDrag() 
	{
		// Stores the offset between the panel and the cursor so the panel keeps its grip point
		// instead of jumping to the cursor.
		Vector2 drag_mouse_pos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
		DIALOG_offset = new Vector2(transform.position.x,transform.position.y);
		DIALOG_offset -= drag_mouse_pos;
		// Moves the panel late in its parent's child order so it draws over earlier siblings.
		transform.SetSiblingIndex (100);
	}
	public void dragBox() {
		Vector2 drag_mouse_pos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
		// Example: a panel at (500,300) grabbed at (520,310) has offset (-20,-10), so a cursor at
		// (600,400) puts the panel at (580,390).
		gameObject.transform.position = drag_mouse_pos + DIALOG_offset;
		DIALOG_isdragging = true;
	}
	public void dropBox() {
		DIALOG_isdragging = false;
	}


		// DIALOG BOX - RESCALE DIALOG BOX -----
	public void startDragResize ()
	{
		// The cursor is measured from the top-right corner, so dragging left or down increases
		// these values.
		mouse_start_drag = new Vector2(Screen.width-Input.mousePosition.x, Screen.height-Input.mousePosition.y);
		rect_start_drag = new Vector2(box_main_rect.sizeDelta.x, box_main_rect.sizeDelta.y);
		rect_start_anchor = box_main_rect.anchoredPosition;
	}

	public void stopDrag ()
	{
		// A release with no drag in between counts as a click and toggles the size. A drag while
		// in thumbnail mode records where the thumbnail was left.
		if (DIALOG_isdragging == false) {
			toggleDialogScale ();
		} else {
			if (THUMB_BOX.activeSelf == true) {
				rect_last_thumb_anchored = box_main_rect.anchoredPosition;
			}
		}

		DIALOG_isdragging = false;
		transform.SetSiblingIndex (100);
	}

	public void dragResize ()
	{
		// Scales cursor pixels to canvas reference units, e.g. a 1920 reference width on a
		// 960-pixel screen gives a factor of 2.
		Vector2 canvas_scaler = MAIN_gui.GO.GetComponent<MAIN_gui>().ui_canvas_main_panel.GetComponent<CanvasScaler> ().referenceResolution;
		Vector2 mouse_drag = new Vector2 (Screen.width - Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		float mouse_scaled = canvas_scaler.x / Screen.width;

		mouse_position_drag = (mouse_drag - mouse_start_drag) * mouse_scaled;
		// Dragging right widens the box and dragging down makes it taller.
		Vector2 target_point_location = new Vector2 (rect_start_drag.x - mouse_position_drag.x, rect_start_drag.y + mouse_position_drag.y);

		// Width is clamped to 300–1000 and height to 550–1000.
		if (target_point_location.x < 300) {
			target_point_location.x = 300;
		}
		if (target_point_location.x > 1000) {
			target_point_location.x = 1000;
		}
		if (target_point_location.y < 550) {
			target_point_location.y = 550;
		}
		if (target_point_location.y > 1000) {
			target_point_location.y = 1000;
		}

		// Below 600 wide, a compact layout shrinks the face to a quarter, raises it by 80 and puts
		// the text at the left edge. Otherwise the text sits 242 to the right beside the full-size
		// face.
		if (target_point_location.x < 600) {
			box_text_rect.anchoredPosition = new Vector2 (0, 0);
			box_text_rect.offsetMax = new Vector2 (0, 0); 
			box_face_rect.localScale = new Vector3 (0.25f, 0.25f, 1);
			box_face_rect.anchoredPosition = new Vector2 (0, 80);
		} else {
			box_text_rect.anchoredPosition = new Vector2 (242, 0);
			box_text_rect.offsetMax = new Vector2 (0, 0); 
			box_face_rect.localScale = new Vector3 (1, 1, 1);
			box_face_rect.anchoredPosition = new Vector2 (0, 0);
		}

		// The position shifts by half of the size change, e.g. widening by 100 moves it 50 right
		// and growing 100 taller moves it 50 down. With a centered pivot, this keeps the top-left
		// corner in place.
		Vector2 size_delta = box_main_rect.sizeDelta - target_point_location;
		box_main_rect.sizeDelta = new Vector2 (target_point_location.x, target_point_location.y);
		box_main_rect.ForceUpdateRectTransforms ();
		box_main_rect.anchoredPosition = new Vector2 (box_main_rect.anchoredPosition.x - (size_delta.x / 2), box_main_rect.anchoredPosition.y - ((size_delta.y * -1) / 2));
	}




}
