/*
 * Holds a reference to a title object; its physics-step callback does nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

public class title_cam : MonoBehaviour
{
    public GameObject MAIN_title;
    void FixedUpdate()
    {

    }
}
