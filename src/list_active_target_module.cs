using UnityEngine;
using UnityEngine.UI;

// Active Target List item prefab component

public class list_active_target_module : MonoBehaviour
{
    public GameObject TARGET_module_component; // the module list item associated to this target item
    public GameObject TARGET_gameobject; // This item's target object
    public GameObject TARGET_list_targeting; // list targeting button to update
    public RawImage TARGET_imgicon; // icon to show the image
    public Text TARGET_name; // label that shows the target being targeted

    void Start () {
		
	}

    public void clickTargetButton()
    {
        // TARGET_module_component must carry list_module_script. The targeting button is passed on
        // so the module can update it.
        TARGET_module_component.GetComponent<list_module_script>().changeTarget(TARGET_gameobject, TARGET_list_targeting); // change target of the module associated to the item
    }
}
