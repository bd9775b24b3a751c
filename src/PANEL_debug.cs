/*
 * Runs an in-game debug console: typed text or a numeric keypad shortcut goes into the command
 * field, and debug_run_command matches it against fixed command strings and calls into the
 * generator, editors, event, mission and pathfinding components. Every command first echoes itself
 * through printDebug, which keeps the console text to a bounded number of lines. FadeIn shows the
 * panel and fades its CanvasGroup in over several frames. quitToTitle undoes the galaxy and
 * tactical views before loading the title scene.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PANEL_debug : MonoBehaviour {

	public Text debug_console;
	public InputField debug_cmd;
	/// <summary>
	/// Set in Start to this panel's GameObject, so the panel can be reached without an inspector
	/// reference.
	/// </summary>
	public static GameObject GO;
	public GameObject map_editor;
	public GameObject SKYBOX;
	public GameObject MAIN_generator;

	/// <summary>
	/// Fade progress from 0 to 1, written to the CanvasGroup alpha by DoFade.
	/// </summary>
	public float alpha_fade;


	// Use this for initialization
	void Start () {
		GO = this.gameObject;

		// text 
		this.debug_console.text = "\n DBCMD> Active";
		this.debug_cmd.text = "";
	}

	public void mouseOverButton (string btn) {

	}

	// Update is called once per frame
	void Update () {

		// Each shortcut writes a command into the input field and runs it, as if it had been
		// typed; only the loadtest shortcut also hides the panel afterwards.
		if(Input.GetKeyDown (KeyCode.Keypad0)) {
			this.debug_cmd.text = "loadtest";
			this.debug_run_command();
			this.gameObject.SetActive (false);
		}
		if(Input.GetKeyDown (KeyCode.Keypad1)) {
			this.debug_cmd.text = "map";
			this.debug_run_command();
		}
		if(Input.GetKeyDown (KeyCode.Keypad2)) {
			this.debug_cmd.text = "skybox";
			this.debug_run_command();
		}
		if(Input.GetKeyDown (KeyCode.Keypad3)) {
			this.debug_cmd.text = "Reload";
			this.debug_run_command();
		}
		if(Input.GetKeyDown (KeyCode.Keypad4)) {
			this.debug_cmd.text = "spawn";
			this.debug_run_command();
		}
		if(Input.GetKeyDown (KeyCode.Keypad5)) {
			this.debug_cmd.text = "events";
			this.debug_run_command();
		}
		if(Input.GetKeyDown (KeyCode.KeypadMultiply)) {
			this.debug_cmd.text = "title";
			this.debug_run_command();
		}
	}

	/// <summary>
	/// Separate ifs, not else-ifs, compare the whole field text exactly and case-sensitively, so
	/// "Reload" works but "reload" does nothing. Unknown text is still echoed but triggers nothing.
	/// </summary>
	public void debug_run_command () {


		//split arguments
		string[] parts = this.debug_cmd.text.Split (';');

		//CALL DEBUG
		printDebug ("DBCMD>" + this.debug_cmd.text);

		if(this.debug_cmd.text == "loadtest") {
			printDebug ("DBCMD> Load testpilot");
			this.MAIN_generator.GetComponent<MAIN_generator> ().loadTestSave ();
		}

		if(this.debug_cmd.text == "location") {
			printDebug ("DBCMD> Location :" + GlobalGUIVars.SHIP_gameobject.transform.position.ToString ());
		}
		if(this.debug_cmd.text == "map") {
			printDebug ("DBCMD> Opening Map Editor");
			this.map_editor.SetActive (true);
			this.map_editor.GetComponent<PANEL_map_editor> ().openMapEditor ();
		}
		if(this.debug_cmd.text == "skybox") {
			printDebug ("DBCMD> Opening Skybox Editor");
			this.SKYBOX.GetComponent<SKYBOX> ().toggleSkyboxEditor ();
		}
		if(this.debug_cmd.text == "events") {
			printDebug ("DBCMD> Events generated");
			MAIN_event.GO.GetComponent<MAIN_event> ().generateDockEvents ();
		}
		if(this.debug_cmd.text == "batch_npc_ships") {
			printDebug ("DBCMD> batch_npc_ships generated");
			this.MAIN_generator.GetComponent<MAIN_generator> ().generateNPCships ();
		}
		if(this.debug_cmd.text == "batch_entertainment_main") {
			printDebug ("DBCMD> batch_entertainment_main generated");
			this.MAIN_generator.GetComponent<MAIN_generator> ().generateStationEntertainment ("main");
		}
		if(this.debug_cmd.text == "batch_entertainment_save") {
			printDebug ("DBCMD> batch_entertainment_save generated");
			this.MAIN_generator.GetComponent<MAIN_generator> ().generateStationEntertainment ("save");
		}
		if(this.debug_cmd.text == "tab items") {
			printDebug ("DBCMD> Items file TAB formatted");
			this.MAIN_generator.GetComponent<MAIN_generator> ().tabFormat ("/MOD/items/items_database.txt");
		}
		if(this.debug_cmd.text == "tab skills") {
			printDebug ("DBCMD> Skills file TAB formatted");
			this.MAIN_generator.GetComponent<MAIN_generator> ().tabFormat ("/MOD/skills/skills_database.txt");
		}

		if(this.debug_cmd.text == "spawn") {
			printDebug ("DBCMD> Raider event generated");
			this.MAIN_generator.GetComponent<MAIN_generator> ().spawnRaiders ("forced", "");
		}

		if(this.debug_cmd.text == "fix") {
			printDebug ("DBCMD> Savegame files update complete");
			this.MAIN_generator.GetComponent<MAIN_generator> ().fixSavegame ();
		}
		if(this.debug_cmd.text == "crash") {
			printDebug ("DBCMD> crash report" + CrashReport.lastReport);
		}
		if(this.debug_cmd.text == "Reload") {

			printDebug ("DBCMD> Reload" + GlobalVars.PLAYER_sector);

			this.MAIN_generator.GetComponent<MAIN_generator> ().loadMap (GlobalVars.PLAYER_sector, 0);
		}
		if(this.debug_cmd.text == "mission") {
			printDebug ("DBCMD> Missions generated");
			MAIN_missions.GO.GetComponent<MAIN_missions> ().generateNewMission ("sector_0_station_0.txt", 80, 0, -1);
		}
		if(this.debug_cmd.text == "sitem") {
			// The level is drawn from 0 to 99, because the integer Random.Range excludes its upper
			// bound.
			int level = UnityEngine.Random.Range (0, 100);
			printDebug ("DBCMD> Special Item created LVL:" + level.ToString () + " Raider Drop " );
			this.MAIN_generator.GetComponent<MAIN_generator> ().generateSpecialItem (GlobalGUIVars.SHIP_gameobject, level);
		}

		if(this.debug_cmd.text == "prune") {
			printDebug ("DBCMD> prune specials ");
			// The panel is hidden before the prune call, while both messages are printed
			// beforehand.
			this.gameObject.SetActive (false);
			printDebug ("DBCMD> Specials Pruned");
			this.MAIN_generator.GetComponent<MAIN_generator> ().pruneSpecialsDatabase ();
		}

		if(this.debug_cmd.text == "backup") {
			printDebug ("DBCMD> backup complete ");
			this.gameObject.SetActive (false);
			this.MAIN_generator.GetComponent<MAIN_generator> ().makeSaveBackup ();
		}

		if(this.debug_cmd.text == "loadbackup") {
			printDebug ("DBCMD> load backup complete ");
			this.gameObject.SetActive (false);
			this.MAIN_generator.GetComponent<MAIN_generator> ().loadSaveBackup ();
		}

		if(this.debug_cmd.text == "loot") {
			printDebug ("DBCMD> special loot generated ");
			this.MAIN_generator.GetComponent<MAIN_generator> ().generateSpecialItem (null, 10);
		}
		if(this.debug_cmd.text == "loot100") {
			printDebug ("DBCMD> special loot generated x 100");

			// GetComponent is looked up again on each of the 100 passes, each producing one
			// level-10 item.
			for(int i = 0; i < 100; i++) {
				this.MAIN_generator.GetComponent<MAIN_generator> ().generateSpecialItem (null, 10);
			}

		}
		// Only the part before the first ';' is compared, so "path;3;7" passes 3 and 7 to the
		// pathfinder. int.Parse throws on a non-numeric part, and a missing part throws an index
		// exception.
		if(parts [0] == "path") {
			printDebug ("DBCMD> pathfinding jump count:");
			printDebug ("JUMPS: " + MAIN_vars.GO.GetComponent<MAIN_vars> ().PATHFINDER_start (int.Parse(parts [1]), int.Parse(parts [2])).ToString());
		}

		if(parts[0] == "title") {

			printDebug ("DBCMD> Exit to title screen.");
			this.quitToTitle ();
		}
	}

	public void FadeIn() 
	{
		// The object is activated first because Unity can't start a coroutine on an inactive
		// GameObject.
		this.gameObject.SetActive (true);
		this.alpha_fade = 0;
		StartCoroutine(DoFade());
	}

	/// <summary>
	/// Needs a CanvasGroup on this object. Alpha grows by 2.5 per second, so the fade takes about
	/// 0.4 s, roughly 24 frames at 60 fps.
	/// </summary>
	IEnumerator DoFade()
	{
		CanvasGroup canvasGroup = GetComponent<CanvasGroup> ();
		while (this.alpha_fade < 1) 
		{
			this.alpha_fade += Time.deltaTime * 2.5f; 
			// The clamp keeps the last step, which can overshoot 1, within the valid alpha range.
			canvasGroup.alpha = Mathf.Clamp(this.alpha_fade, 0, 1); 
			yield return null;
		}
		yield return null;
	}

	public void printDebug(string line) {

		//CHECK LINE COUNT
		string[] lines = this.debug_console.text.Split ('\n');
		int count = lines.Length;

		//OVER LIMIT - MAX 15
		if(count > 15) {
			this.debug_console.text = "";
			// Because the text ends with '\n', the last split element is empty and gets skipped.
			// With 16 elements (15 lines plus the empty one), indices 1 to 14 are kept, and the
			// new line brings the total back to 15.
			for(int i = (count-15); i < (count-1); i++) {
				this.debug_console.text += lines [i] + '\n';

			}
		}

		//ADD NEW LINE
		this.debug_console.text += line + '\n';

	}

	public void quitToTitle()
	{
		//RESET VIEW
		if (GlobalVars.GAME_galaxy_map_on) {
			MAIN_camera.GO.GetComponent<MAIN_camera> ().toggleGalaxyView ();
		}
		//RESET TACTICAL VIEW
		if (GlobalVars.PLAYER_tactical_overlay) {
			// The tactical panel is enabled before the toggle is called, so the toggle runs with
			// the panel active.
			MAIN_gui.GO.GetComponent<MAIN_gui> ().panel_tactical.SetActive (true);
			MAIN_gui.GO.GetComponent<MAIN_gui> ().toggleTacticalOverlay ("toggle");
		}
		
		// Resets the pointer to the first cursor texture, with its hotspot at the top-left corner.
		Cursor.SetCursor (MAIN_gui.GO.GetComponent<MAIN_gui> ().MAIN_cursor[0], Vector2.zero, CursorMode.Auto);
		SceneManager.LoadScene("title");
	}

}
