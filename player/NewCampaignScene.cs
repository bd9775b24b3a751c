// The new campaign scene: MAIN_new_campaign and the camera whose fly-in animation calls
// camera_new_campaign at each step; both hold the camera's Animation. The four sliders call their
// scroll method when their value changes, as their Inspector events do; the loading label holds the
// Text the code writes. Every other Inspector reference is a placeholder.
using UnityEngine;
using UnityEngine.UI;

static class NewCampaignScene
{
    public static void Build()
    {
        var campaign = Scenes.Root("MAIN_new_campaign").AddComponent<MAIN_new_campaign>();
        var cam = Scenes.Root("camera_new_campaign");
        cam.AddComponent<Camera>();
        cam.AddComponent<Animation>();
        cam.AddComponent<camera_new_campaign>();
        EngineHost.sceneLinks["cam_anime"] = cam.name;

        new GameObject("one_moment_please_txt").AddComponent<Text>();
        Slider("slider_face").onValueChanged.AddListener(v => campaign.scrollFace());
        Slider("slider_accessory").onValueChanged.AddListener(v => campaign.scrollAccessory());
        Slider("slider_faction").onValueChanged.AddListener(v => campaign.scrollFaction());
        Slider("slider_profession").onValueChanged.AddListener(v => campaign.scrollProfession());
    }

    static Slider Slider(string name)
    {
        return new GameObject(name).AddComponent<Slider>();
    }
}
