/*
 * Copies the ship part prefabs assigned in the inspector into a static array at startup, so other
 * code can reach them through GlobalMODPrefabs without a scene reference. GlobalMODPrefabs holds
 * fixed-size static prefab tables shared by all scenes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MAIN_moddatabase : MonoBehaviour
{
    public GameObject[] ITEM_SHIPPARTS;

    // Start is called before the first frame update
    void Start()
    {
        // a starts at -1 so the first increment gives index 0. The inspector array may hold at
        // most 100 entries, the size of ITEM_shipparts.
        int a = -1;
        foreach (GameObject g in ITEM_SHIPPARTS) {
            a++;
            GlobalMODPrefabs.ITEM_shipparts[a] = ITEM_SHIPPARTS[a];
        }
    }
}
public class GlobalMODPrefabs {
    public static GameObject[] ITEMPF = new GameObject[100];
    public static GameObject[] ITEM_resources = new GameObject[100];
    public static GameObject[] ITEM_shipparts = new GameObject[100];
    public static GameObject[] ITEM_module = new GameObject[101];
    public static GameObject[] ITEM_ammo = new GameObject[100];
    public static GameObject[] FX_explosion = new GameObject[20];
    public static Skybox ITEM_skybox;

    public static GameObject[] ITEM_props = new GameObject[100];
    public static GameObject[] ITEM_usable = new GameObject[25];
}
