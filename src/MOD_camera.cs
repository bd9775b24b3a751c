using UnityEngine;
using UnityEngine.PostProcessing;

public class MOD_camera : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it stays null until this component's Start has run.
    /// </summary>
    public static GameObject GO;
    public PostProcessingProfile m_Profile;
    
    // Start is called before the first frame update
    void Start()
    {
        GO = this.gameObject;
    }

}
