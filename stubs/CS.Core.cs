// Stand-in for the maker's core library CS.Core: folders under a root folder, and the licence
// calls, which always refuse (no key, -1 days, nothing registered).
namespace CS.Core
{
    public enum CSFolder
    {
        CSRS_APP_Gui,
        CSRS_APP_Field,
        CSRS_APP_MapLib,
        CSRS_APP_Sys
    }

    public static class System
    {
        /// <summary>
        /// The root folder, as a full path: the environment variable CSRS_ROOT, else the current
        /// directory.
        /// </summary>
        internal static string Root()
        {
            string root = global::System.Environment.GetEnvironmentVariable("CSRS_ROOT");
            if (string.IsNullOrEmpty(root)) root = global::System.Environment.CurrentDirectory;
            return global::System.IO.Path.GetFullPath(root).TrimEnd('\\', '/') + "\\";
        }

        /// <summary>
        /// The subfolder named by the folder's last part, ending with a backslash.
        /// </summary>
        public static string GetCSFolder(int folder)
        {
            string name = ((CSFolder)folder).ToString();
            return Root() + name.Substring(name.LastIndexOf('_') + 1) + "\\";
        }

        /// <summary>
        /// Gives no product key.
        /// </summary>
        public static string Init(string Platform, string User, int ID)
        {
            return "";
        }

        public static void Init_CSC(string User, int ID)
        {
        }

        public static void Init_App(string User, int ID)
        {
        }

        /// <summary>
        /// -1: unregistered, for every ID.
        /// </summary>
        public static int Get_CSC_DayInfo(string ID)
        {
            return -1;
        }

        public static string Get_CSC_RegInfo(string ID)
        {
            return ID + ": UnRegistered";
        }

        public static string Get_CSS_MapInfo(string ID)
        {
            return ID + ": UnRegistered";
        }

        /// <summary>
        /// Registers nothing.
        /// </summary>
        public static void Reg_CSC(string ID)
        {
        }
    }
}
