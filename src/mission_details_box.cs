/*
 * Holds the text and image fields for a mission's detail view. Aborting sets the mission timer to
 * zero before asking the pilot panel to run its expiry check with the "abort" reason.
 */
using UnityEngine;
using UnityEngine.UI;

public class mission_details_box : MonoBehaviour
{
	public PLAYER_MISSION MISSION_player_mission;
	
	public Text MISSION_title;
	public Text MISSION_type;
	public Text MISSION_desc;
	public Text MISSION_timer;
	public Text MISSION_rewards;
	public Text MISSION_deposit;
	public Text MISSION_faction;
	public RawImage MISSION_img;
	public GameObject PANEL_pilot;


	void Start()
	{
	}
	
	public void abortMission()
	{
		MISSION_player_mission.MISSIONtimer = 0;
		PANEL_pilot.GetComponent<PANEL_pilot>().checkForMissionExpire("abort");	
	}


}
