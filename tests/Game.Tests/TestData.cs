using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A copy of data/ in a temporary folder, so that a test's run writes nothing into the repository.
public static class TestData
{
    public static string Copy()
    {
        string root = Directory.GetCurrentDirectory();
        while (!Directory.Exists(Path.Combine(root, "data", "MOD"))) root = Path.GetDirectoryName(root);
        string target = Path.Combine(Path.GetTempPath(), "game-data-" + Path.GetRandomFileName());
        CopyDir(Path.Combine(root, "data"), target);
        return target;
    }

    static void CopyDir(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (string d in Directory.GetDirectories(from)) CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
    }
}
