/*
 * Shows one entry in the title screen's list of saved pilots and passes its clicks to the
 * MAIN_title component, which loads, deletes, backs up or restores that pilot. When button_mode is
 * "backup", the entry stands for a single backup file: clicking it shows or hides its restore
 * button, and deleting removes the file straight from disk. Start finds MAIN_title by object name,
 * and every other method reaches MAIN_title through that field, so they all depend on Start having
 * run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.IO.Compression;
using UnityEngine.UI;

public class list_saved_game_slot : MonoBehaviour {

	public string button_mode;
	public string button_backup_file;
	public string view_mode;
	public GameObject restore_button;
	public GameObject create_backup_button;
	public GameObject parent_pilot_button;
	public GameObject backups_button;
	public GameObject delete_backup_button;
	public GameObject show_backups_button;
	public GameObject back_button;
	public Text pilot_time;
	public Text pilot_lvl;
	public Text pilot_name;
	public Text pilot_credits;
	public RawImage face_1;
	public RawImage face_2;
	public GameObject MAIN_title;
	public float alpha_fade;

    public void Start() {
		MAIN_title = GameObject.Find("MAIN_title");
		if (button_mode == "backup") {
			backups_button.SetActive(false);
			delete_backup_button.SetActive(true);
		}

		FadeIn();
	}

	public void clickSavedGameSlot() {

        MAIN_title.GetComponent<MAIN_title>().playGUISFX(1);

		// A backup entry that has a file path toggles its restore button instead of loading
		// anything. An entry with an empty path falls through to the checks below.
		if (button_mode == "backup" && button_backup_file != "") {
			bool tempState = !restore_button.activeSelf;
			restore_button.SetActive(tempState);
			return;
		}

		// While the backups view is open, clicking a non-backup entry goes back to the save list
		// instead of loading that pilot.
		if (view_mode == "backups") {
			backToSaves();
			return;
		}

		MAIN_title.GetComponent<MAIN_title>().loadSavedGameSlot(pilot_name.text);
	}

	public void restoreBackup() {
		restore_button.SetActive(false);
		MAIN_title.GetComponent<MAIN_title>().closeAllPanels();
		MAIN_title.GetComponent<MAIN_title>().loadSaveBackup(button_backup_file);
	}

	public void deletePilot() {
		MAIN_title.GetComponent<MAIN_title>().deletePlayerPilot(pilot_name.text);
	}

	public void onMouseOver() {
		MAIN_title.GetComponent<MAIN_title>().playGUISFX(0);
	}

	public void onMouseOut() {
		// Leaving the entry with the pointer hides an open restore button, so it only stays up
		// while the pointer is over the entry.
		if (button_mode == "backup" && button_backup_file != "" && restore_button.activeSelf) {
			restore_button.SetActive(false);
		}
	}

	public void FadeIn () {

		this.gameObject.SetActive (true);
		alpha_fade = 0;
		StartCoroutine (DoFade ());
	}

	private IEnumerator DoFade () {
		CanvasGroup canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
		while (alpha_fade < 1) {
			// Alpha rises by 2.5 per second, so the fade takes about 0.4 s. At 60 fps each frame
			// adds about 0.042, which is roughly 24 frames. The clamp stops the last step from
			// going past 1.
			alpha_fade += (Time.deltaTime * 2.5f);
			canvasGroup.alpha = Mathf.Clamp (alpha_fade, 0, 1);
			yield return null;
		}

		yield return null;
	}

	public void loadBackup() {
		MAIN_title.GetComponent<MAIN_title>().loadBackups(pilot_name.text, this.gameObject);
	}

	public void deleteBackup() {

		MAIN_title.GetComponent<MAIN_title>().playGUISFX(4);

		// The entry is destroyed only when an existing file was deleted; with an empty path or a
		// missing file it stays in the list.
		if (button_backup_file != "" && File.Exists(button_backup_file)) {
			File.Delete(button_backup_file);
			Destroy(this.gameObject);
		}
	}

	public void createBackup() {
		MAIN_title.GetComponent<MAIN_title>().makeSaveBackup(pilot_name.text, this.gameObject);
	}

	public void backToSaves() {
		MAIN_title.GetComponent<MAIN_title>().openContiunePanel();
	}

}
