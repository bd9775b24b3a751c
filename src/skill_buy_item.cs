/*
 * Confirms the purchase of one university skill's next level. confirmPurchase works out the
 * discounted price and checks credits, then skill points. For a skill the player already has, it
 * checks the max level and any training in progress before setting the next level's time. On
 * success it charges credits and points, adds a level 0 PLAYER_SKILL for a new skill, refreshes
 * the pilot and university panels, may show a popup, logs the purchase and hides the row. Failures
 * show the shared message box or play the failure sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class skill_buy_item : MonoBehaviour
{
    public GameObject PANEL_university;
    public GameObject PANEL_pilot;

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

    public int SKILL_level;
    public string SKILL_effect;
    public float SKILL_value;
    public float SKILL_traintime;

    public string SKILL_requirments;
    public string SKILL_description;

    public float SKILL_pricemod;
    public float SKILL_price;
    public float SKILL_discount;
    public float SKILL_bonus;

    public Text var_error;
    public Image MAIN_image_btn_1;
    public Image MAIN_image_btn_2;

    /// <summary>
    /// Keeps both button images in the UI colour option, assigning only when they differ.
    /// </summary>
    void LateUpdate()
    {
        if (this.MAIN_image_btn_1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            this.MAIN_image_btn_1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (this.MAIN_image_btn_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            this.MAIN_image_btn_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
    }


    public void confirmPurchase()
    {
        string error = "";
        this.var_error.text = "";

        // Works out the discounted price without changing the SKILL_price field. For
        // example, a price of 1000 with a discount of 0.1 becomes 900 on every call.
        float price = SKILL_price - (SKILL_price*SKILL_discount);

        GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
        // The count of skills in training, raised to at least 1, multiplies every train time: 3 in
        // training triples it, while 0 or 1 leave it as is.
        int SKILL_GLOBAL_train_bonus = this.PANEL_university.GetComponent<PANEL_university>().skills_in_training;
        if (SKILL_GLOBAL_train_bonus < 1) { SKILL_GLOBAL_train_bonus = 1; }

        // Credits are checked before points, so a player short of both sees only the credits
        // message; equality passes either check.
        if (GlobalVars.PLAYER_credits >= price)
        {
            if (GlobalVars.PLAYER_skill_points >= SKILL_points)
            {
                error = "OK";
            }
            else
            {
                error = "Not enough skill points.";
                MSGBOX.SetActive(true);
                MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Not Enough Skill Points.";
                MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You currently do not have the required number of skillpoints available to train this skill. Collect the required number of skill points before training this skill.";
                MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_skillpoints.png";
                MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
            }
        }
        else
        {
            error = "Not enough credits available.";
            MSGBOX.SetActive(true);
            MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Not Enough Credits.";
            MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You currently do not have the required number of credits available to train this skill. Collect the required number of credits before training this skill.";
            MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_credits.png";
            MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
        }

        if (error == "OK")
        {
            bool hasskill = false;
            // The first owned entry with this id decides the result: max level, already training
            // (SKILLtime above 0), or a new time for the next level.
            foreach (PLAYER_SKILL ss in GlobalVars.PLAYER_skills)
            {
                if(ss.SKILLid == this.SKILL_id)
                {
                    this.SKILL_level = ss.SKILLlevel;
                    hasskill = true;
                    if (this.SKILL_level >= GlobalDatabase.DBSKILLS[this.SKILL_id].SKILL_max_level)
                    {
                        error = "Max Level.";
                        break;
                    }else
                    if (ss.SKILLtime > 0)
                    {
                        error = "Already Training.";
                        break;
                    }
                    else
                    {
                        // Time grows with the next level. For level 2, a base of 600 and a buff of
                        // 0.25: 3 × (600 − 150) = 1350, then × a bonus of 2 = 2700.
                        float trainmod = (this.SKILL_level + 1) * (this.SKILL_traintime - (this.SKILL_traintime * GlobalVars.PLAYER_buff_university_train_speed));

                        ss.SKILLtime = trainmod * SKILL_GLOBAL_train_bonus;
                        ss.SKILLtotaltime = trainmod * SKILL_GLOBAL_train_bonus;
                        // SKILL_traintime now holds the final time rather than the base.
                        this.SKILL_traintime = trainmod * SKILL_GLOBAL_train_bonus;
                        break;
                    }

                }
            }

            if (error == "OK")
            {
                MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(18);
                GlobalVars.PLAYER_credits -= price;
                GlobalVars.PLAYER_skill_points -= SKILL_points;
                GlobalVars.PLAYER_stats[52].STATpoints += SKILL_points;

                if (hasskill == false)
                {
                    // Level 0 here makes the popup and log read level 1.
                    this.SKILL_level = 0;

                    // A new skill starts at level 0 with both its remaining and total time set to
                    // the duration less the university buff, as an owned skill's next level is.
                    float traintime = (SKILL_traintime - (SKILL_traintime * GlobalVars.PLAYER_buff_university_train_speed)) * SKILL_GLOBAL_train_bonus;
                    GlobalVars.PLAYER_skills.Add(new PLAYER_SKILL(SKILL_id, 0, traintime, traintime));
                }

                // SendMessage calls by method name, so the receiving panels need methods with
                // these exact names or Unity logs an error.
                PANEL_pilot.SendMessage("showSkillsBox_A");
                PANEL_university.SendMessage("updateUniversity");

                this.PANEL_university.GetComponent<PANEL_university>().skill_log_box.SetActive(true);
                this.PANEL_university.GetComponent<PANEL_university>().skill_mouse_over.SetActive(false);

                // The popup appears only when the skill-train popup option is on.
                if (GlobalVars.GAME_OPTIONS_skill_train_popup)
                {
                    MSGBOX.SetActive(true);
                    MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_mode = "SKILL_POPUP";
                    MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = this.SKILL_name + " Level (" + (this.SKILL_level + 1).ToString() + ") training has begun.";
                    MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You have started training the " + this.SKILL_name + " skill to level (" + (this.SKILL_level + 1).ToString() + "). As long as you are docked at a station, the skill will train twice as fast. Once you undock, the skill training will resume at a normal rate.";
                    MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "train_skill.png";
                    MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
                }

                // Logs the new level, the time in minutes, the name, the price to one decimal and
                // the station name from panel_STATION.
                this.PANEL_university.GetComponent<PANEL_university>().updateUniversityLog((this.SKILL_level + 1).ToString(), this.convertToTime(this.SKILL_traintime * SKILL_GLOBAL_train_bonus), this.SKILL_name, price.ToString("F1"), GameObject.Find("panel_STATION").GetComponent<PANEL_station>().txt_station_name.text);
                // The row hides itself after a purchase, as cancelBuy does.
                this.gameObject.SetActive(false);
            }
            else
            {
                // Reached when the owned-skill check set any error other than "OK".
                MSGBOX.SetActive(true);
                MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Maximum level reached.";
                MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You cannot train this skill any further at this time. You have reached the maximum level of training available for this skill.";
                MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "max_level.png";
                MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
            }
        }
        else
        {
            // The credit or skill point message box was already shown above; this branch only adds
            // the failure sound.
            MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(19);
        }
    }
    public void cancelBuy()
    {
        // Nothing is charged; it restores the log box, hides the mouse-over and hides the row.
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(19);
        this.PANEL_university.GetComponent<PANEL_university>().skill_log_box.SetActive(true);
        this.PANEL_university.GetComponent<PANEL_university>().skill_mouse_over.SetActive(false);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Zero seconds gives "0 min". In this class it is called only for the university log entry.
    /// </summary>
    public string convertToTime(float time_secs)
    {

        // The whole duration is shown in minutes, rounded up. For example, 3700 s
        // shows as "62 min" and 7200 s as "120 min".
        return Mathf.CeilToInt(time_secs / 60).ToString() + " min";
    }

}
