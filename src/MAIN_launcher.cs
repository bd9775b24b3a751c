/*
 * Shows the launcher for 2.5 seconds, then loads the "title" scene; meanwhile it reads
 * semicolon-separated MOD/game_config.txt and turns on sponsor logos chosen by the OPTION_platform
 * value.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class MAIN_launcher : MonoBehaviour
{
    public GameObject[] sponsor_logo;
    void Start()
    {
        // Invoke finds the method by its name string, so renaming launchAstrox would silently stop
        // the scene change.
        Invoke("launchAstrox", 2.5f);
        loadSponsors();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void launchAstrox()
    {
        SceneManager.LoadScene("title");
    }

    public void loadSponsors()
    {
        var lines = File.ReadAllLines(Application.dataPath + "/MOD/game_config.txt");
        foreach (var line in lines)
        {
            var column = line.Split(';');
            // Platform "1" shows logos 1 and 3, and "2" shows logos 2 and 4, so sponsor_logo must
            // hold at least five entries.
            if (column[0] == "OPTION_platform" && column[1] == "1")
            {
                sponsor_logo[1].SetActive(true);
                sponsor_logo[3].SetActive(true);
            }
            if (column[0] == "OPTION_platform" && column[1] == "2")
            {
                sponsor_logo[2].SetActive(true);
                sponsor_logo[4].SetActive(true);
            }
        }
    }
}
