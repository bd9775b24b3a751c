/*
 * Public hooks that each call one step on the MAIN_new_campaign component of the assigned object
 * and then stop the camera animation.
 */
using UnityEngine;

public class camera_new_campaign : MonoBehaviour
{
    public GameObject MAIN_new_campaign;
    public Animation cam_anime;

    public void openPilotNamePanel()
    {
		MAIN_new_campaign.GetComponent<MAIN_new_campaign>().openNewPilotName();
        // Stop runs after the forwarded call, so if that call throws, the animation keeps playing.
        cam_anime.Stop();
    }

    public void openPilotFacePanel()
    {
		MAIN_new_campaign.GetComponent<MAIN_new_campaign>().openNewPilotFace();
        cam_anime.Stop();
    }

    public void openPilotFactionPanel()
    {
		MAIN_new_campaign.GetComponent<MAIN_new_campaign>().openNewPilotFaction();
        cam_anime.Stop();
    }

    public void openConsolePanel()
    {
        MAIN_new_campaign.GetComponent<MAIN_new_campaign>().createNewCampaign();
        cam_anime.Stop();
    }  

    /// <summary>
    /// Has no body; calling it changes nothing.
    /// </summary>
    public void doNothingBitch()
    {}
}
