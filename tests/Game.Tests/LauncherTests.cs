/*
 * Checks that the launcher reads the platform option from the config file, turns on the two
 * matching logos, and loads the title scene after about 2.5 seconds, even when the config file is
 * missing. Each test works on its own fresh copy of the data, so it can edit or delete files
 * freely.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LauncherTests
{
    [Theory]
    [InlineData("1", 1, 3)]
    [InlineData("2", 2, 4)]
    public void Launcher_shows_the_platform_logos_and_loads_the_title_after_two_and_a_half_seconds(string platform, int first, int second)
    {
        string data = TestData.Copy();
        // Comment and blank lines have no ';' and are passed over.
        File.WriteAllText(data + "/MOD/game_config.txt", "// CONFIG\r\n\r\nOPTION_ui_scale;1\r\nOPTION_platform;" + platform + "\r\n");
        Scenes.Boot(data);
        EngineHost.RunFrame();

        var logos = GameObject.Find("MAIN_launcher").GetComponent<MAIN_launcher>().sponsor_logo;
        // Platform "1" expects only logo indices 1 and 3 of the first five to be on. Where keeps
        // ascending order.
        Assert.Equal(new[] { first, second }, Enumerable.Range(0, 5).Where(i => logos[i].activeSelf));

        // Running 2.4 s and then 0.2 s more places the load between them, just before and after
        // 2.5 s.
        EngineHost.RunSeconds(2.4f);
        Assert.Equal(new[] { "boot" }, EngineHost.loadedScenes);
        EngineHost.RunSeconds(0.2f);
        Assert.Equal(new[] { "boot", "title" }, EngineHost.loadedScenes);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Launcher_without_its_config_file_still_loads_the_title()
    {
        string data = TestData.Copy();
        File.Delete(data + "/MOD/game_config.txt");
        Scenes.Boot(data);
        // 2.6 s passes the same delay.
        EngineHost.RunSeconds(2.6f);
        Assert.Contains("title", EngineHost.loadedScenes);
    }
}
