// The title scene: MAIN_title (which outlives the scene) and the title camera; the panels the title
// fades in, each with the CanvasGroup its fade sets; the pilot list's content box, which the rows are
// parented to; and the row prefab with its script. Every other Inspector reference is a placeholder.
using UnityEngine;
using UnityEngine.UI;

static class TitleScene
{
    public static void Build()
    {
        var title = Scenes.Root("MAIN_title").AddComponent<MAIN_title>();
        Scenes.Root("TITLE_cam").AddComponent<title_cam>().MAIN_title = title.gameObject;

        title.panel_continue = Panel("panel_continue");
        title.panel_loading = Panel("panel_loading");
        title.panel_options = Panel("panel_options");
        title.panel_credits = Panel("panel_credits");
        title.panel_devlog = Panel("panel_devlog");
        title.PANEL_delete = Panel("PANEL_delete");
        title.list_saved_game_content_box = new GameObject("list_saved_game_content_box");
        title.list_saved_game_content_box.transform.SetParent(title.panel_continue.transform, false);

        // The row prefab: its labels, faces and buttons are its children, so each copy has its own.
        var row = (GameObject)EngineHost.Placeholder(typeof(GameObject), "item_saved_game_slot");
        row.AddComponent<CanvasGroup>();
        var slot = row.AddComponent<list_saved_game_slot>();
        foreach (Component part in new Graphic[] { slot.pilot_time, slot.pilot_lvl, slot.pilot_name, slot.pilot_credits, slot.face_1, slot.face_2 })
            part.transform.SetParent(row.transform, false);
        foreach (GameObject part in new[] { slot.restore_button, slot.create_backup_button, slot.backups_button, slot.delete_backup_button, slot.show_backups_button, slot.back_button })
            part.transform.SetParent(row.transform, false);
        // Shown only in the backups view or on a backup's click.
        foreach (GameObject part in new[] { slot.restore_button, slot.create_backup_button, slot.delete_backup_button, slot.back_button })
            part.SetActive(false);
        title.item_saved_game_slot = row;
    }

    static GameObject Panel(string name)
    {
        var panel = new GameObject(name);
        panel.AddComponent<CanvasGroup>();
        return panel;
    }
}
