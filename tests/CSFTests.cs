/*
 * Checks CSF's recent-file lists, folder and path helpers, start-up and log against the shared
 * temporary root that MapLibrary sets up. The lists are static and carry over between tests, so
 * each test asserts only the front entries or the counts it has just produced. Every file put on a
 * list is created on disk first, since missing files are dropped.
 */
using CS.Core;
using CS.Device;
using System.IO;
using System.Linq;
using Xunit;
using ZALVETIA.Base.Doc;

[Collection("MapLibrary")]
public class CSFTests
{
    /// <summary>
    /// Creates count empty files f0.smp, f1.smp, ... in the smp subfolder of Field and returns
    /// their full paths.
    /// </summary>
    private static string[] SMPFiles(int count)
    {
        string folder = MapLibrary.File("Field", "smp");
        Directory.CreateDirectory(folder);
        string[] files = Enumerable.Range(0, count).Select(i => Path.Combine(folder, "f" + i + ".smp")).ToArray();
        foreach (string file in files) File.WriteAllText(file, "");
        return files;
    }

    [Fact]
    public void Recent_SMP_files_move_to_the_front_drop_missing_files_and_keep_ten()
    {
        string[] files = SMPFiles(11);
        foreach (string file in files) CSF.AddRecentFile_SMPFile(file);
        // Eleven adds in order leave f10 first and f1 tenth; the oldest, f0, falls off the
        // ten-entry list.
        Assert.Equal(files.Reverse().Take(10), CSF.GetRecentSMPFiles());

        // The same file on Windows; on Linux it has to exist under the other case too.
        string upper = Path.Combine(Path.GetDirectoryName(files[5]), "F5.SMP");
        File.WriteAllText(upper, "");
        CSF.AddRecentFile_SMPFile(upper);
        // F5.SMP counts as f5.smp: it moves to the front and the lower-case entry is removed, not
        // kept beside it.
        Assert.Equal(new[] { upper, files[10], files[9] }, CSF.GetRecentSMPFiles().Take(3));
        Assert.DoesNotContain(files[5], CSF.GetRecentSMPFiles());

        File.Delete(files[10]);
        CSF.AddRecentFile_SMPFile(files[0]);
        // With f10 deleted, adding f0 puts it first and drops the missing f10, so upper and f9
        // follow.
        Assert.Equal(new[] { files[0], upper, files[9] }, CSF.GetRecentSMPFiles().Take(3));

        CSF.AddRecentFile_SMPFile(files[10]);
        // A file that no longer exists is not added, so f0 stays in front.
        Assert.Equal(files[0], CSF.GetRecentSMPFiles()[0]);
    }

    [Fact]
    public void Recent_files_are_saved_to_and_loaded_from_the_Gui_folder()
    {
        string[] files = SMPFiles(2);
        CSF.AddRecentFile_SMPFile(files[0]);
        CSF.AddRecentFile_DLLFile(files[1]);
        CSF.AddRecentFile_DLLFile(files[1]);
        Assert.Equal(1, CSF.GetRecentDLLFiles().Count(file => file == files[1]));
        CSF.SaveRecentFiles();
        Assert.True(File.Exists(MapLibrary.File("Gui", "RecentFile.xml")));

        CSF.AddRecentFile_SMPFile(files[1]);
        CSF.AddRecentFile_DLLFile(files[0]);
        // Loading discards the changes made after saving, so f0 and f1 are back in front.
        CSF.LoadRecentFiles();
        Assert.Equal(files[0], CSF.GetRecentSMPFiles()[0]);
        Assert.Equal(files[1], CSF.GetRecentDLLFiles()[0]);
    }

    [Fact]
    public void Folders_and_files_resolve_under_the_core_folders()
    {
        Assert.True(File.Exists(CSF.Get(CSFolder.CSRS_APP_MapLib) + "K20\\DEF.CFL"));
        Assert.Equal(CSF.Get(CSFolder.CSRS_APP_Field) + "car.rdi", CSF.GetRDIFile());

        Assert.Null(CSF.GetFullFile(null, CSFolder.CSRS_APP_Gui));
        Assert.Equal("a.b", CSF.GetFullFile("a.b", CSFolder.CSRS_APP_Gui));
        // The literal holds a doubled backslash, which the full path collapses before the Gui
        // folder is put in front; a bare name stays as given, and a path outside the Gui folder
        // gives an empty string.
        Assert.Equal(CSF.Get(CSFolder.CSRS_APP_Gui) + "Maps\\a.smp", CSF.GetFullFile("Maps\\\\a.smp", CSFolder.CSRS_APP_Gui));
        Assert.Equal("", CSF.GetFullFile("C:\\Other\\a.smp", CSFolder.CSRS_APP_Gui));

        Assert.Equal("a.b", CSF.GetShortFile("a.b", CSFolder.CSRS_APP_Gui));
        Assert.Equal("Maps\\a.smp", CSF.GetShortFile("Maps\\\\a.smp", CSFolder.CSRS_APP_Gui));
    }

    [Fact]
    public void Core_start_sets_the_device_manager_and_loads_recent_files_once()
    {
        string[] files = SMPFiles(2);
        CSF.AddRecentFile_SMPFile(files[0]);
        CSF.SaveRecentFiles();
        CSF.AddRecentFile_SMPFile(files[1]);
        CsDevManager.software = null;
        CsDevManager.userType = null;

        // The unsaved f1 must be gone once Init loads the saved list.
        CSF.Init("Platform", "User", 1);
        Assert.Equal("CSP", CsDevManager.software);
        Assert.Equal("U1", CsDevManager.userType);
        Assert.Equal("", CSF.ProductKey);
        Assert.Equal(files[0], CSF.GetRecentSMPFiles()[0]);

        CSF.AddRecentFile_SMPFile(files[1]);
        CsDevManager.software = null;
        // The repeated start sets the device software again but does not reload the list, so f1
        // stays in front.
        CSF.Init("Platform", "User", 1);
        CSF.Init("Cat");
        Assert.Equal("CSP", CsDevManager.software);
        Assert.Equal(files[1], CSF.GetRecentSMPFiles()[0]);
    }

    [Fact]
    public void Log_appends_to_the_core_log()
    {
        CSF.Log("log line one");
        CSF.Log("log line two");
        string log = File.ReadAllText(MapLibrary.File("CSRS.log"));
        Assert.True(log.IndexOf("log line one") < log.IndexOf("log line two"));
    }
}
