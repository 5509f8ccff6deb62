/*
 * Keeps process-wide settings and two most-recent-file lists, and converts file paths between
 * absolute form and a form relative to the folder named by CSR_NAME. Init passes platform and user
 * details to CS.Core.System once, then loads both lists from RecentFile.xml in the CSRS_APP_Gui
 * folder; SaveRecentFiles writes them back to that same file. The two AddRecentFile methods move
 * the added file to the front of its list, drop entries whose file is gone, and keep at most ten.
 * Every folder path comes from Get, which maps a CSFolder value through
 * CS.Core.System.GetCSFolder.
 */
using CS.Core;
using System;
using System.Collections.Generic;
using System.IO;

namespace ZALVETIA.Base.Doc
{
    /// <summary>
    /// Serializable container that is written to and read from XML as a whole; both lists start
    /// empty, so a fresh instance works without any file.
    /// </summary>
    [Serializable()]
    public class RecentFiles
    {
        public List<string> SMPFiles = new List<string>();
        public List<string> DLLFiles = new List<string>();
    }
    public static class CSF
    {
        public static bool bPowerUser = false;
        public static bool bICooL = false;

        //Assessment
        public static bool bAssessment = false;
        /// <summary>
        /// Both stay at -1 unless set from outside; nothing in this class changes them.
        /// </summary>
        public static int Assessment_TotalTasks = -1;
        public static int Assessment_CurTask = -1;
        public static string CoreVersion = "6.7.0";
        /// <summary>
        /// Replaced as a whole by LoadRecentFiles when RecentFile.xml exists; otherwise stays as
        /// this empty instance.
        /// </summary>
        private static RecentFiles recentFiles = new RecentFiles();

        /// <summary>
        /// Segment name that GetShortFile_CSRS looks for in a path. It is empty here and not
        /// assigned in this class, and Split drops empty segments, so no segment can match it while
        /// it stays empty.
        /// </summary>
        private static string CSR_NAME = "";

        /// <summary>
        /// Holds the message of the last failed load or save; the exception is swallowed after
        /// logging, so callers see no error.
        /// </summary>
        private static string ErrorString;

        /// <summary>
        /// A missing file leaves the current lists as they are, and so does a file that fails to
        /// deserialize, since the assignment never happens.
        /// </summary>
        public static void LoadRecentFiles()
        {
            try
            {
                if (File.Exists(Get(CSFolder.CSRS_APP_Gui) + "RecentFile.xml"))
                {
                    recentFiles = (RecentFiles)CLR.Archive.Load_XMLObj(Get(CSFolder.CSRS_APP_Gui) + "RecentFile.xml", typeof(RecentFiles));
                }
            }
            catch (Exception ex)
            {
                Log(ex.Message);
                ErrorString = ex.Message;
            }
        }
        public static void SaveRecentFiles()
        {
            try
            {
                // Skips the write when no lists object is held, instead of serializing null.
                if (recentFiles == null)
                {
                    return;
                }
                CLR.Archive.Save_XMLObj(recentFiles, typeof(RecentFiles), Get(CSFolder.CSRS_APP_Gui) + "RecentFile.xml");
            }
            catch (Exception ex)
            {
                Log(ex.Message);
                ErrorString = ex.Message;
            }
        }

        /// <summary>
        /// Example: list [B, A, C] where C was deleted from disk, adding "a" removes A by
        /// case-insensitive match, puts "a" first to give [a, B, C], then drops C to leave [a, B].
        /// </summary>
        public static void AddRecentFile_SMPFile(string smp_file)
        {
            // A path that does not exist is ignored, so this method never adds a missing file.
            if (!File.Exists(smp_file))
            {
                return;
            }
            string tmpStr = null;
            foreach (string file in recentFiles.SMPFiles)
            {
                if (file.Equals(smp_file, StringComparison.InvariantCultureIgnoreCase))
                {
                    tmpStr = file;
                    break;
                }
            }
            // Only the first case-insensitive match is removed; the caller's spelling then goes in
            // at index 0.
            if (tmpStr != null) recentFiles.SMPFiles.Remove(tmpStr);
            recentFiles.SMPFiles.Insert(0, smp_file);
            // Missing files are collected first and removed afterwards, because removing inside
            // the foreach would invalidate its enumerator.
            List<string> delStrs = new List<string>();
            foreach (string str0 in recentFiles.SMPFiles)
            {
                if (!File.Exists(str0))
                {
                    delStrs.Add(str0);
                }
            }
            foreach (string str0 in delStrs) { recentFiles.SMPFiles.Remove(str0); }
            // Cuts the oldest entries from the end; for example, 12 entries give RemoveRange(10,
            // 2).
            if (recentFiles.SMPFiles.Count > 10)
            {
                recentFiles.SMPFiles.RemoveRange(10, recentFiles.SMPFiles.Count - 10);
            }
        }

        /// <summary>
        /// Same steps as AddRecentFile_SMPFile, applied to the DLL list: existence check, move to
        /// front, drop missing files, cap at ten.
        /// </summary>
        public static void AddRecentFile_DLLFile(string dll_file)
        {
            if (!File.Exists(dll_file))
            {
                return;
            }
            string tmpStr = null;
            foreach (string file in recentFiles.DLLFiles)
            {
                if (file.Equals(dll_file, StringComparison.InvariantCultureIgnoreCase))
                {
                    tmpStr = file;
                    break;
                }
            }
            if (tmpStr != null) recentFiles.DLLFiles.Remove(tmpStr);
            recentFiles.DLLFiles.Insert(0, dll_file);
            List<string> delStrs = new List<string>();
            foreach (string str0 in recentFiles.DLLFiles)
            {
                if (!File.Exists(str0))
                {
                    delStrs.Add(str0);
                }
            }
            foreach (string str0 in delStrs) { recentFiles.DLLFiles.Remove(str0); }
            if (recentFiles.DLLFiles.Count > 10)
            {
                recentFiles.DLLFiles.RemoveRange(10, recentFiles.DLLFiles.Count - 10);
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so a caller's changes show up in what SaveRecentFiles
        /// writes.
        /// </summary>
        public static List<string> GetRecentSMPFiles()
        {
            if (recentFiles == null) return null;
            return recentFiles.SMPFiles;
        }
        public static List<string> GetRecentDLLFiles()
        {
            if (recentFiles == null) return null;
            return recentFiles.DLLFiles;
        }
        /// <summary>
        /// Callers append file names directly to the result, as in Get(...) + "RecentFile.xml", so
        /// they depend on the returned folder ending in a separator.
        /// </summary>
        public static string Get(CSFolder fd)
        {
            return CS.Core.System.GetCSFolder((int)fd);
        }

        /// <summary>
        /// Shared by both Init overloads, so only the first of them to run initializes
        /// CS.Core.System.
        /// </summary>
        private static bool bInited = false;
        private static string SoftwareName = "CSP";
        private static string UserType = "U1";
        /// <summary>
        /// Sets the device manager's software and user type on every call, repeats included; only
        /// the first call runs CS.Core.System.Init, stores ProductKey and loads the recent files.
        /// </summary>
        public static void Init(string Platform, string User, int ID)
        {
            CS.Device.CsDevManager.software = SoftwareName;
            CS.Device.CsDevManager.userType = UserType;

            if (bInited)
            {
                return;
            }
            ProductKey = CS.Core.System.Init(Platform, User, ID);
            
            bInited = true;
            LoadRecentFiles();
        }

        /// <summary>
        /// Set only by the three-argument Init; the one-argument Init leaves it null.
        /// </summary>
        public static string ProductKey;
        /// <summary>
        /// Lighter start with a fixed platform string and ID 0; unlike the other overload, it does
        /// not set the device manager fields or load recent files.
        /// </summary>
        public static void Init(string Cat)
        {
            if (bInited)
            {
                return;
            }
            CS.Core.System.Init("TOOL 2019", Cat, 0);
            bInited = true;
        }
        /// <summary>
        /// Get Router file path.
        /// </summary>
        /// <returns></returns>
        public static string GetRDIFile()
        {
            // Appends the name to the CSRS_APP_Field folder without checking that the file exists.
            return Get(CSFolder.CSRS_APP_Field) + "car.rdi";
        }

        /// <summary>
        /// Strings shorter than 4 characters come back unchanged. An absolute path that lacks
        /// CSR_NAME, as every one does while it is empty, gives an empty string. Otherwise the
        /// result is the path relative to the folder, appended to fd's folder.
        /// </summary>
        public static string GetFullFile(string FileName, CSFolder fd)
        {
            if (FileName == null || FileName.Length < 4)
            {
                return FileName;
            }
            if (FileName.Contains(":") && (CSR_NAME.Length == 0 || !FileName.Contains(CSR_NAME)))
            {
                return "";
            }
            // Example if CSR_NAME were R: C:\X\R\Maps\a.cfl becomes Maps\a.cfl and fd's folder
            // C:\X\R\Maps becomes Maps. The Replace gives a doubled separator before a.cfl, which
            // the next step collapses to \a.cfl before the folder is put in front.
            FileName = GetShortFile_CSRS(FileName);
            string folder = Get(fd);
            string folder_ = GetShortFile_CSRS(folder);
            if (folder_.Length > 0 && FileName.Contains(folder_))
            {
                // Replace acts on every occurrence of folder_, not only a leading one.
                FileName = FileName.Replace(folder_, "\\");
            }
            FileName = FileName.Replace("\\\\", "\\");
            return folder + FileName;
        }

        /// <summary>
        /// Reduces FileName past CSR_NAME, then removes fd's reduced folder together with its
        /// trailing separator. The folder goes through GetShortFile_CSRS twice; the second pass
        /// changes it only if CSR_NAME occurs again among the remaining segments. A null FileName
        /// comes back as null.
        /// </summary>
        public static string GetShortFile(string FileName, CSFolder fd)
        {
            FileName = GetShortFile_CSRS(FileName);
            if (FileName == null || FileName.Length < 4)
            {
                return FileName;
            }
            string folder_ = GetShortFile_CSRS(GetShortFile_CSRS(Get(fd)));
            if (folder_.Length > 1 && FileName.Contains(folder_))
            {
                FileName = FileName.Replace(folder_ + "\\", "");
            }
            FileName = FileName.Replace("\\\\", "\\");
            return FileName;
        }

        /// <summary>
        /// FileName contains CSR_NAME, using this function to get the file short name only.
        /// If fails, return FileName.
        /// If FileName is null or too short, return FileName.
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        private static string GetShortFile_CSRS(string FileName)
        {
            if (FileName == null || FileName.Length < 4)
            {
                return FileName;
            }
            // Splits on backslashes and drops empty segments. Example with CSR_NAME R:
            // C:\X\R\Y\R\a\b gives a\b, because each match clears str and so only the segments
            // after the last match survive. A trailing separator is lost, no leading one is added,
            // and a path ending in the match gives an empty string.
            string[] sArray = FileName.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
            bool bFound = false;
            string str = string.Empty;
            for (int i = 0; i < sArray.Length; i++)
            {
                // This append runs before the match test, so a matching segment is added and then
                // cleared in the same pass.
                if (bFound)
                {
                    str += sArray[i];
                    if (i < sArray.Length - 1) str += "\\";
                }
                // Compared ignoring case under the current culture, unlike the invariant-culture
                // comparison in the recent-file lists.
                if (sArray[i].Equals(CSR_NAME, StringComparison.CurrentCultureIgnoreCase))
                {
                    bFound = true;
                    str = string.Empty;
                }
            }
            if (bFound) return str;
            return FileName;
        }

        /// <summary>
        /// Routes messages to CLR.Archive.Log; the error handlers in both classes use it.
        /// </summary>
        public static void Log(string info)
        {
            CLR.Archive.Log(info);
        }
    }
}
