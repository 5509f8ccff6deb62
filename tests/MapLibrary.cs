using System;
using System.IO;
using System.Threading;
using Xunit;
using ZALVETIA.Base.Doc;

/// <summary>
/// The temporary root that every test shares, as the stand-in core's CSRS_ROOT: a map library
/// with K20 and K21 (KS2), KP1 (KSP) and KC2 (KC2), and GP_SYS started on it once, as the
/// application starts it. GP_SYS and CSF keep static state, so all tests share this one
/// collection and run one at a time.
/// </summary>
[CollectionDefinition("MapLibrary")]
public class MapLibrary : ICollectionFixture<MapLibrary>, IDisposable
{
    public static readonly string Root = Path.Combine(Path.GetTempPath(), "ZALVETIA.Tests." + Guid.NewGuid().ToString("N"));

    static MapLibrary()
    {
        foreach (string mapID in new[] { "K20", "K21", "KP1", "KC2" }) AddMap(mapID);
        foreach (string folder in new[] { "Gui", "Field", "Sys" }) Directory.CreateDirectory(Path.Combine(Root, folder));
        Environment.SetEnvironmentVariable("CSRS_ROOT", Root);
        GP_SYS.Init("User", 1);
    }

    public void Dispose()
    {
        Directory.Delete(Root, true);
    }

    public static string File(params string[] parts)
    {
        return Path.Combine(Root, Path.Combine(parts));
    }

    public static void AddMap(string mapID)
    {
        Directory.CreateDirectory(File("MapLib", mapID));
        System.IO.File.WriteAllText(File("MapLib", mapID, "DEF.CFL"), "");
    }

    /// <summary>
    /// Waits, at most ten seconds, for a file that a started process writes.
    /// </summary>
    public static string WaitForFile(string file)
    {
        for (int i = 0; i < 100 && !System.IO.File.Exists(file); i++) Thread.Sleep(100);
        Thread.Sleep(100);
        return System.IO.File.ReadAllText(file);
    }
}
