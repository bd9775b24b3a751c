/*
 * Runs a countdown panel that, while WARNING_is_on, keeps its colors in step with the UI options
 * and counts WARNING_timer down at game speed. Docking ends the warning; reaching zero calls
 * MAIN_gui.youDied. In both cases the panel hides itself and shows alarm_icon again, while
 * alarmOff hides the icon and stops the alarm sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class PANEL_ls_warning : MonoBehaviour
{
	public bool WARNING_is_on;
	public float WARNING_timer;
	public Text var_timer_text;
	public Image MAIN_image_background;
	public Image MAIN_image_header;
	public AudioSource sfx_alarm_sound;
	public GameObject alarm_icon;

	// Update is called once per frame
	void Update()
	{
		if (WARNING_is_on)
		{
			if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
			{
				MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
			}
			if (MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
			{
				MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
			}

			//turn off warning and countdown when docked
			if (GlobalVars.PLAYER_isdocked)
			{
				WARNING_is_on = false;
				alarm_icon.SetActive(true);
				this.gameObject.SetActive(false);
			}
			else
			{
				//count down warning timer
				if (WARNING_timer > 0)
				{
					// The countdown is scaled by game speed. For example, 125.7 seconds left shows
					// as 2:05, with a zero padded in when the seconds are under 10.
					WARNING_timer -= (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);
					float minutes = 0f;
					float seconds = 0f;
					string showtimer;

					minutes = Mathf.FloorToInt(WARNING_timer % 3600 / 60);
					seconds = Mathf.FloorToInt(WARNING_timer % 3600 % 60);

					showtimer = Mathf.FloorToInt(minutes).ToString() + ":" + Mathf.FloorToInt(seconds).ToString();
					if (seconds < 10)
					{
						showtimer = Mathf.FloorToInt(minutes).ToString() + ":0" + Mathf.FloorToInt(seconds).ToString();
					}

					var_timer_text.text = showtimer;
				}
				else
				{
					var_timer_text.text = "0:00";
					WARNING_is_on = false;
					alarm_icon.SetActive(true);
					MAIN_gui.GO.GetComponent<MAIN_gui>().youDied();
					this.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Only silences the alarm; the countdown keeps running.
	/// </summary>
	public void alarmOff()
	{
		alarm_icon.SetActive(false);
		sfx_alarm_sound.Stop();
	}
}
