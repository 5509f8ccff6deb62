/*
 * Tracks which learning platforms and map packages are installed and registered, and chooses the
 * product category and shown language from a saved default. Init must run first: it sets
 * GP_MapLib_Fld, reads the default from Sys.GPS, loads the recent-file lists, builds _SysInfo with
 * six platforms indexed by GP_AppID, and then fills each map's status and days. Most lookups index
 * _SysInfo.platforms and so depend on that setup. Registration queries send a three-character ID
 * with a fixed suffix to CS.Core.System and get back a day count; CheckRegByString reads zero or
 * more as registered and -2 as out of date. Help opens a local PDF, then a CHM, and otherwise a
 * web guide.
 */
using CBase;
using CS.Core;
using CS.Device;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace ZALVETIA.Base.Doc
{
    public static class GP_SYS
    {
        public static bool bIsGPInstanced = false;
        public static string U3D_AssetBundle_Name = "exp";
        public static bool bClrExp = false;
        /// <summary>
        /// Copied into each new SysInfo as GP_Version, which GP_Platform.ToString shows after the
        /// name.
        /// </summary>
        public static string GPVersion = "6.7.0";
        /// <summary>
        /// For example, with GP_Category U19 the result is AI_GP_U19_V2023.
        /// </summary>
        public static string GetAIString()
        {
            return "AI_GP_" + GP_Category.ToString() + "_V2023";
        }
        /// <summary>
        /// Strings shorter than 10 characters are rejected before any comparison. While the
        /// category is FS or SC, both the SC and FS strings are accepted; otherwise only the exact
        /// string for the current category matches.
        /// </summary>
        public static bool IsSameAIInterface(string AIString)
        {
            if (AIString == null || AIString.Length < 10)
            {
                return false;
            }
            if (GP_Category == GP_Cat.FS || GP_Category == GP_Cat.SC)//in this tool, they are same.
            {
                if (AIString.Equals("AI_GP_SC_V2023")) return true;
                if (AIString.Equals("AI_GP_FS_V2023")) return true;
            }
            if (AIString.Equals(GetAIString())) return true;
            return false;
        }
        public enum GP_Cat
        {
            SC,//Scratch
            FS,//第一步
            U12,
            U19,
        }

        /// <summary>
        /// Saved to Sys.GPS as XML; MapIDs has one slot for each GP_AppID from KS2 to KCS, indexed
        /// by the enum's integer value.
        /// </summary>
        public class DefaultSysInfo
        {
            public LanguageID CoreLanID;
            public GP_AppID AppID;
            public string[] MapIDs = new string[6];
        }
        /// <summary>
        /// Replaced by LoadDeafaultInfo when Sys.GPS exists; SaveDeafaultInfo changes it and writes
        /// it out.
        /// </summary>
        private static DefaultSysInfo DfSysInfo = new DefaultSysInfo();
        private static string SoftwareName = "CSP";
        private static string UserType = "U1";
        /// <summary>
        /// Stays U19 until Update_Cat_Lan or Update_Cat_Lan_ForEXP sets it; GetAIString,
        /// IsSameAIInterface and GetAllMapInfo read it.
        /// </summary>
        public static GP_Cat GP_Category = GP_Cat.U19;
        /// <summary>
        /// Init, Init_App and InitTool all check this flag, but only Init and InitTool set it, so
        /// Init can still run after Init_App.
        /// </summary>
        private static bool bInited = false;
        /// <summary>
        /// Null until InitSysInfo runs; the platform, registration and package lookups read it
        /// directly and so require Init first.
        /// </summary>
        private static SysInfo _SysInfo = null;

        /// <summary>
        /// Sixteen candidate map folders per learning platform; InitSysInfo_OnePlatform keeps only
        /// those that hold DEF.CFL in the map library folder.
        /// </summary>
        public static string[] MapIDs_FS = new string[] { "K20", "K21", "K22", "K23",
            "K24","K25", "K26", "K27",
            "K28","K29", "K2A", "K2B",
            "K2C","K2D",  "K2E", "K2F"
        };

        public static string[] MapIDs_U12 = new string[] { "KP0", "KP1", "KP2", "KP3",
            "KP4","KP5", "KP6", "KP7",
            "KP8","KP9", "KPA", "KPB",
            "KPC","KPD",  "KPE", "KPF"
        };

        public static string[] MapIDs_U19 = new string[] { "KS0", "KS1", "KS2", "KS3",
            "KS4","KS5", "KS6", "KS7",
            "KS8","KS9", "KSA", "KSB",
            "KSC","KSD",  "KSE", "KSF"
        };
        /// <summary>
        /// One installed map package; UpdateRegStatus rewrites Status and Days through
        /// CheckRegByString.
        /// </summary>
        public class GP_Map
        {
            public string MapVer;
            public GP_AppID AppID;
            public string PartnerID;
            public GP_Status Status;
            public string CFL_Name;
            public string MapID;
            public string Name;
            public string NameCN;
            public int Days;
            public LanguageID GetLanguage()
            {
                return LanHelp.iLanShow;
            }
            /// <summary>
            /// The bilingual pair is used only when NameCN is longer than 2 characters. A bilingual
            /// tag is then added for NotAdded, UnRegistered or OutOfDate; Added and Registered get
            /// no tag.
            /// </summary>
            public override string ToString()
            {
                string rStr = Name;
                if (NameCN != null && NameCN.Length > 2)
                {
                    rStr = LanHelp.Get(Name, NameCN);
                }
                if (Status == GP_Status.NotAdded)
                {
                    rStr = rStr + LanHelp.Get("(No Platfrom)", "(没平台)");
                }
                if (Status == GP_Status.UnRegistered)
                {
                    rStr = rStr + LanHelp.Get("(Unregistered)", "(未注册)");
                }
                if (Status == GP_Status.OutOfDate)
                {
                    rStr = rStr + LanHelp.Get("(Out of Date)", "(已过期)");
                }
                return rStr;
            }
        }

        public class GP_Platform
        {
            public GP_AppID AppID;
            public string PartnerID;
            public GP_Status Status;
            public string Name = "";
            public string NameCN = "";
            public int Days;
            public List<GP_Map> Maps = new List<GP_Map>();

            public override string ToString()
            {
                // Reads the version from the static _SysInfo, not from the platform itself, so
                // _SysInfo must already exist.
                string rStr = Name + "     V" + _SysInfo.GP_Version;
                if (NameCN != null && NameCN.Length > 2)
                {
                    rStr = LanHelp.Get(Name, NameCN) + "     V" + _SysInfo.GP_Version;
                }
                if (Status == GP_Status.NotAdded)
                {
                    rStr = rStr + LanHelp.Get("(No Platfrom)", "(没平台)");
                }
                if (Status == GP_Status.UnRegistered)
                {
                    rStr = rStr + LanHelp.Get("(Unregistered)", "(未注册)");
                }
                if (Status == GP_Status.OutOfDate)
                {
                    rStr = rStr + LanHelp.Get("(Out of Date)", "(已过期)");
                }
                return rStr;
            }
        }
        /// <summary>
        /// platforms has six slots, one for each GP_AppID value from 0 to 5; InitSysInfo fills all
        /// six.
        /// </summary>
        public class SysInfo
        {
            public string GP_Version = GPVersion;
            public GP_Platform[] platforms = new GP_Platform[6];
        }
        /// <summary>
        /// Values 0–2 are the learning platforms and 3–5 their counterparts. UpdateRegStatus pairs
        /// slot i with slot i + 3, ADC_Help folds 3–5 onto 0–2, and RegMap accepts only values
        /// below 3.
        /// </summary>
        public enum GP_AppID
        {
            None = -1,
            KS2 = 0, KSP = 1, KSS = 2,
            KC2 = 3, KCP = 4, KCS = 5
        }

        /// <summary>
        /// CheckRegByString yields only Registered, OutOfDate or UnRegistered; UpdateRegStatus sets
        /// NotAdded and Added on platforms.
        /// </summary>
        public enum GP_Status
        {
            NotAdded = 0,
            Added = 1,
            UnRegistered = 2,
            Registered = 3,
            OutOfDate = 4
        }

        public static SysInfo GetSysInfo()
        {
            return _SysInfo;
        }
        /// <summary>
        /// Order matters here. GP_MapLib_Fld must be set before LoadDeafaultInfo reads Sys.GPS and
        /// InitSysInfo probes map folders, and InitSysInfo must come before UpdateRegStatus, which
        /// walks _SysInfo. bInited is set before these steps, so a failure inside them does not
        /// lead to a second attempt.
        /// </summary>
        public static void Init(string User, int ID)
        {
            if (bInited)
            {
                return;
            }

            CS.Device.CsDevManager.software = SoftwareName;
            CS.Device.CsDevManager.userType = UserType;

            CS.Core.System.Init_CSC(User, ID);
            GP_MapLib_Fld = CSF.Get(CSFolder.CSRS_APP_MapLib);

            bInited = true;
            LoadDeafaultInfo();
            CSF.LoadRecentFiles();
            InitSysInfo();
            UpdateRegStatus();
        }

        /// <summary>
        /// Sets the device manager fields and calls CS.Core.System.Init_App. It leaves bInited
        /// false and builds no _SysInfo, so the platform lookups stay unusable until Init runs.
        /// </summary>
        public static void Init_App(string User, int ID)
        {
            if (bInited)
            {
                return;
            }
            CS.Device.CsDevManager.software = SoftwareName;
            CS.Device.CsDevManager.userType = UserType;

            CS.Core.System.Init_App(User, ID);
        }

        /// <summary>
        /// Set by Init from the CSRS_APP_MapLib folder, or by LoadDeafaultInfo when still null; map
        /// IDs and file names are appended to it directly.
        /// </summary>
        private static string GP_MapLib_Fld;
        public static string GetMapLibFolder()
        {
            return GP_MapLib_Fld;
        }
        /// <summary>
        /// The Name and NameCN parameters are stored in their own fields; GP_Platform.ToString shows
        /// Name unless NameCN is longer than 2 characters.
        /// </summary>
        private static void InitSysInfo_OnePlatform(GP_AppID AppID, string NameCN, string Name, string[] MapIDs)
        {
            GP_Platform gpPlatform = new GP_Platform();
            gpPlatform.AppID = AppID;
            gpPlatform.NameCN = NameCN;
            gpPlatform.Name = Name;
            gpPlatform.Days = 0;
            gpPlatform.Status = GP_Status.NotAdded;

            // A map is listed only when <ID>\DEF.CFL exists in the map library. Each one starts
            // UnRegistered with 0 days and uses the ID as both Name and NameCN.
            for (int i = 0; i < MapIDs.Length; i++)
            {
                if (File.Exists(GP_MapLib_Fld + MapIDs[i] + "\\DEF.CFL"))
                {
                    GP_Map gpMap = new GP_Map();
                    gpMap.AppID = AppID;
                    gpMap.CFL_Name = MapIDs[i] + "\\DEF.CFL";
                    gpMap.Days = 0;
                    gpMap.MapID = MapIDs[i];
                    gpMap.MapVer = "1.0.0";
                    gpMap.Name = MapIDs[i];
                    gpMap.NameCN = MapIDs[i];
                    gpMap.Status = GP_Status.UnRegistered;
                    gpPlatform.Maps.Add(gpMap);
                }
            }
            // Stored in the slot equal to the AppID value, replacing any platform already there.
            _SysInfo.platforms[(int)AppID] = gpPlatform;
        }

        /// <summary>
        /// Builds a fresh SysInfo on each call, discarding earlier statuses. The three learning
        /// platforms probe sixteen IDs each, and the other three probe a single ID equal to their
        /// own AppID name.
        /// </summary>
        private static void InitSysInfo()
        {
            //The official product
            _SysInfo = new SysInfo();
            string NameCn, Name;
            NameCn = "I - 初级"; Name = "Auto-Driving - I"; InitSysInfo_OnePlatform(GP_AppID.KS2, NameCn, Name, MapIDs_FS);
            NameCn = "II - 中级"; Name = "Auto-Driving - II"; InitSysInfo_OnePlatform(GP_AppID.KSP, NameCn, Name, MapIDs_U12);
            NameCn = "III - 高级"; Name = "Auto-Driving - III"; InitSysInfo_OnePlatform(GP_AppID.KSS, NameCn, Name, MapIDs_U19);
            NameCn = "First Step"; Name = "First Step"; string[] SOList = new string[] { "KC2" };
            InitSysInfo_OnePlatform(GP_AppID.KC2, NameCn, Name, SOList);
            NameCn = "U12"; Name = "U12"; SOList = new string[] { "KCP" };
            InitSysInfo_OnePlatform(GP_AppID.KCP, NameCn, Name, SOList);
            NameCn = "U19"; Name = "U19"; SOList = new string[] { "KCS" };
            InitSysInfo_OnePlatform(GP_AppID.KCS, NameCn, Name, SOList);
        }

        private static bool IsFreePack(string ID)
        {
            return false;
        }

        /// <summary>
        /// Matches six fixed IDs exactly and with case; any other three-character ID is treated as
        /// a single package.
        /// </summary>
        private static bool IsCompetitionPack(string ID)
        {
            if (ID.Equals("KC2") || ID.Equals("KCP") || ID.Equals("KCS") || ID.Equals("KI2") || ID.Equals("KIP") || ID.Equals("KIS")) return true;
            return false;
        }

        /// <summary>
        /// KCP and KIP give 1, KCS and KIS give 2, and everything else, KC2 and KI2 included, gives
        /// 0. The result indexes the learning platforms KS2, KSP and KSS.
        /// </summary>
        private static int GetCompetitionAppID(string ID)
        {
            int AppID = 0;
            if (ID.Equals("KCP") || ID.Equals("KIP")) AppID = 1;
            if (ID.Equals("KCS") || ID.Equals("KIS")) AppID = 2;
            return AppID;
        }

        /// <summary>
        /// For a competition ID, the ID is replaced by the map in the matching learning platform
        /// with the highest day count. Ties keep the earlier map, and if no map returns more than
        /// -1 the original ID stays. Example: maps returning -1, 30 and 30 select the second.
        /// </summary>
        public static string GetRegStr(string ID)
        {
            // Null, or any length other than 3, gives null instead of a key.
            if (ID == null || ID.Length != 3) return null;
            if (IsFreePack(ID)) return null;
            if (IsCompetitionPack(ID))
            {
                int AppID = GetCompetitionAppID(ID);
                int lastDayInfo = -1;
                int curDayInfo = -1;
                foreach (GP_Map gpMap in _SysInfo.platforms[AppID].Maps)
                {
                    curDayInfo = CS.Core.System.Get_CSC_DayInfo(gpMap.MapID + " 8900");
                    if (lastDayInfo < curDayInfo)
                    {
                        lastDayInfo = curDayInfo;
                        ID = gpMap.MapID;
                    }
                }
            }
            return ID + " 8900";
        }

        /// <summary>
        /// Uses the same map selection as GetRegStr for competition IDs. The registration text
        /// comes from CS.Core.System only when the chosen day count is zero or more, so any
        /// negative count, -2 included, shows as unregistered here.
        /// </summary>
        public static string GetRegInfo(string ID)
        {
            if (ID == null || ID.Length != 3) return Get("UnRegistered!", "未注册！");

            if (IsFreePack(ID))
            {
                return Get("Registered!", "已注册！");
            }
            int DayInfo = -1;
            if (IsCompetitionPack(ID))
            {
                int AppID = GetCompetitionAppID(ID);
                int curDayInfo = -1;
                foreach (GP_Map gpMap in _SysInfo.platforms[AppID].Maps)
                {
                    curDayInfo = CS.Core.System.Get_CSC_DayInfo(gpMap.MapID + " 8900");
                    if (DayInfo < curDayInfo)
                    {
                        DayInfo = curDayInfo;
                        ID = gpMap.MapID;
                    }
                }
            }
            else
            {
                DayInfo = CS.Core.System.Get_CSC_DayInfo(ID + " 8900");
            }
            if (DayInfo >= 0)
            {
                return CS.Core.System.Get_CSC_RegInfo(ID + " 8900");
            }
            else
            {
                return Get("UnRegistered!", "未注册！");
            }
        }

        /// <summary>
        /// Chooses the learning platform by GP_Category: U12 gives KSP, U19 gives KSS, FS and SC
        /// give KS2. Each map's info line ends with CRLF, and a platform with no maps returns the
        /// fixed unregistered line.
        /// </summary>
        public static string GetAllMapInfo()
        {
            GP_Platform gpPlatform = _SysInfo.platforms[(int)GP_AppID.KS2];
            if (GP_Category == GP_Cat.U12)
            {
                gpPlatform = _SysInfo.platforms[(int)GP_AppID.KSP];
            }
            if (GP_Category == GP_Cat.U19)
            {
                gpPlatform = _SysInfo.platforms[(int)GP_AppID.KSS];
            }
            string rStr = "";
            foreach (GP_Map gpMap in gpPlatform.Maps)
            {
                if (gpMap.AppID != gpPlatform.AppID) continue;
                if (IsFreePack(gpMap.MapID)) continue;
                rStr = rStr + CS.Core.System.Get_CSS_MapInfo(gpMap.MapID + " 8900") + "\r\n";
            }
            if (rStr.Length == 0) rStr = "UnReigistered.\r\n";
            return rStr;
        }

        /// <summary>
        /// Writes the raw day count into RegDays before mapping it: zero or more is Registered, -2
        /// is OutOfDate, and any other negative is UnRegistered. For an invalid ID, RegDays keeps
        /// the value passed in.
        /// </summary>
        public static GP_Status CheckRegByString(string ID, ref int RegDays)
        {
            if (ID == null || ID.Length != 3) return GP_Status.UnRegistered;
            if (IsFreePack(ID)) return GP_Status.Registered;
            int DayInfo = CS.Core.System.Get_CSC_DayInfo(ID + " 8900");
            RegDays = DayInfo;
            if (RegDays >= 0)
            {
                return GP_Status.Registered;
            }
            if (RegDays == -2)
            {
                return GP_Status.OutOfDate;
            }
            return GP_Status.UnRegistered;
        }

        /// <summary>
        /// Walks the three learning platforms in slots 0–2. Each one and its counterpart at slot i
        /// + 3 get Added or NotAdded, decided only by whether the learning platform has maps. The
        /// learning platform's Days is fixed at 100, while the counterpart's Days becomes the
        /// highest map day count; for example, maps at -1, 12 and -2 give 12. A counterpart with no
        /// maps of its own is then reset to NotAdded with Days -100.
        /// </summary>
        public static void UpdateRegStatus()
        {
            for (int i = 0; i < 3; i++)
            {
                GP_Platform gpPlatform = _SysInfo.platforms[i];
                GP_Platform gpPlatformSub = _SysInfo.platforms[i + 3];
                if (gpPlatform == null) continue;
                if (gpPlatform.Maps == null || gpPlatform.Maps.Count <= 0)
                {
                    gpPlatform.Status = GP_Status.NotAdded;
                    gpPlatformSub.Status = GP_Status.NotAdded;
                    continue;
                }
                else
                {
                    gpPlatform.Status = GP_Status.Added;
                    gpPlatformSub.Status = GP_Status.Added;
                    gpPlatform.Days = 100;
                    int maxDays = -1;
                    foreach (GP_Map gpMap in gpPlatform.Maps)
                    {
                        if (gpMap.AppID != gpPlatform.AppID) continue;
                        if (gpMap.MapID == null || gpMap.MapID.Length != 3) continue;
                        // gpMap.Days is passed by ref, so CheckRegByString stores the day count
                        // straight into the map.
                        gpMap.Status = CheckRegByString(gpMap.MapID, ref gpMap.Days);
                        if (maxDays < gpMap.Days)
                        {
                            maxDays = gpMap.Days;
                        }
                    }
                    gpPlatformSub.Days = maxDays;
                    if (gpPlatformSub.Maps == null || gpPlatformSub.Maps.Count == 0)
                    {
                        gpPlatformSub.Status = GP_Status.NotAdded;
                        gpPlatformSub.Days = -100;
                    }
                }
            }
        }

        /// <summary>
        /// Reduces the map's status to two values: OutOfDate, Added and an unknown MapID all come
        /// back as UnRegistered. MapID is compared with case.
        /// </summary>
        public static GP_Status GetPackageStatus(GP_AppID gpAppID, string MapID)
        {
            if (gpAppID == GP_AppID.None) return GP_Status.UnRegistered;
            foreach (GP_Map gpMap in _SysInfo.platforms[(int)gpAppID].Maps)
            {
                if (gpMap.MapID == null) continue;
                if (gpMap.MapID.Equals(MapID))
                {
                    if (gpMap.Status == GP_Status.Registered)
                    {
                        return GP_Status.Registered;
                    }
                    else
                    {
                        return GP_Status.UnRegistered;  //already out of date
                    }
                }
            }
            return GP_Status.UnRegistered;  //"Map" unavailable.
        }

        /// <summary>
        /// Returns the stored day count only for a Registered map; any other status, an unknown
        /// MapID or AppID None gives -1. The count is whatever UpdateRegStatus last stored, not a
        /// new query.
        /// </summary>
        public static int GetPackageDays(GP_AppID gpAppID, string MapID)
        {
            if (IsFreePack(MapID)) return 999;
            if (gpAppID == GP_AppID.None) return -1;
            foreach (GP_Map gpMap in _SysInfo.platforms[(int)gpAppID].Maps)
            {
                if (gpMap.MapID == null) continue;
                if (gpMap.MapID.Equals(MapID))
                {
                    if (gpMap.Status == GP_Status.Registered)
                    {
                        return gpMap.Days;
                    }
                    else
                    {
                        return -1;  //already out of date
                    }
                }
            }
            return -1;  //"Map" unavailable.
        }

        /// <summary>
        /// For slots 0–2 this is 100 when maps exist, otherwise the initial 0. For slots 3–5 it is
        /// the best map day count, or -100.
        /// </summary>
        public static int GetPlatformDays(GP_AppID gpAppID)
        {
            return _SysInfo.platforms[(int)gpAppID].Days;
        }

        /// <summary>
        /// Only maps of learning platforms, with AppID below 3, go on. A Registered map with more
        /// than 3 days left needs a Yes from the user first. After the CS.Core.System call,
        /// UpdateRegStatus refreshes every stored status.
        /// </summary>
        public static void RegMap(ref GP_Map gpMap)
        {
            if (gpMap == null) return;
            if ((int)gpMap.AppID >= 3) return;
            if (gpMap.Days > 3 && gpMap.Status == GP_Status.Registered)
            {
                if (GP_SYS.Show("The current registration is still valid for " + gpMap.Days.ToString()
                    + " days. If you continue to register, the expiration date will be updated with current Serial No.",
                    "当前注册还有" + gpMap.Days.ToString() + "天有效期。如果继续注册，有效期将根据当前签序列号更新。",
                    GP_SYS.Get("Continue Registration?", "继续注册?"), MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }
            }
            CS.Core.System.Reg_CSC(gpMap.MapID + " 8900");
            UpdateRegStatus();
        }

        public static string Get(string EnStr, string CnString)
        {
            return LanHelp.Get(EnStr, CnString);
        }

        public static void Show(string EnStr, string CnString)
        {
            LanHelp.Show(EnStr, CnString);
        }
        public static DialogResult Show(string EnStr, string CnString, string caption, MessageBoxButtons bt)//yes, no
        {
            return LanHelp.Show(EnStr, CnString, caption, bt);
        }
        /// <summary>
        /// Unlike Update_Cat_Lan, takes the category directly, always sets the shown language to
        /// English, and changes DfSysInfo.AppID only in memory without saving it.
        /// </summary>
        public static void Update_Cat_Lan_ForEXP(GP_Cat cat, GP_AppID appID)
        {
            GP_Category = cat;
            LanHelp.iLanShow = LanguageID.Eng;
            DfSysInfo.AppID = appID;
            MSG_Manager.Set_LanguagID((int)LanHelp.iLanShow);//告诉应用程序当前界面语言的语言ID
        }

        /// <summary>
        /// Derives GP_Category from appID: KS2 or KC2 gives FS, KSP or KCP gives U12, KSS or KCS
        /// gives U19, and None keeps the FS set first. The English override tests DfSysInfo.AppID,
        /// not the parameter; both callers set DfSysInfo.AppID before calling, so the two agree.
        /// </summary>
        private static void Update_Cat_Lan(GP_AppID appID)
        {
            // Records the core language before anything changes the shown language.
            DfSysInfo.CoreLanID = LanHelp.iLanHelp;
            GP_Category = GP_Cat.FS;
            if (appID == GP_AppID.KC2 || appID == GP_AppID.KS2)
            {
                GP_Category = GP_Cat.FS;
            }
            if (appID == GP_AppID.KSP || appID == GP_AppID.KCP)
            {
                GP_Category = GP_Cat.U12;
            }
            if (appID == GP_AppID.KSS || appID == GP_AppID.KCS)
            {
                GP_Category = GP_Cat.U19;
            }
            if (DfSysInfo.AppID == GP_AppID.KC2 || DfSysInfo.AppID == GP_AppID.KCP || DfSysInfo.AppID == GP_AppID.KCS)
            {
                LanHelp.iLanShow = LanguageID.Eng;
            }

            MSG_Manager.Set_LanguagID((int)LanHelp.iLanShow);//告诉应用程序当前界面语言的语言ID
        }
        /// <summary>
        /// Sys.GPS replaces the whole DefaultSysInfo. Without the file, the defaults leave AppID at
        /// None, and each slot holds the ID of its own GP_AppID.
        /// </summary>
        public static void LoadDeafaultInfo()
        {
            try
            {
                // Init sets the folder first, so this fallback applies only when LoadDeafaultInfo
                // runs without Init.
                if (GP_MapLib_Fld == null)
                {
                    GP_MapLib_Fld = Environment.CurrentDirectory + "\\..\\MapLib\\";
                }
                if (File.Exists(GP_MapLib_Fld + "Sys.GPS") == true)
                {
                    DfSysInfo = (DefaultSysInfo)CLR.Archive.Load_XMLObj(GP_MapLib_Fld + "Sys.GPS", typeof(DefaultSysInfo));
                }
                else
                {
                    DfSysInfo.AppID = GP_AppID.None;
                    DfSysInfo.MapIDs[0] = "KS2";
                    DfSysInfo.MapIDs[1] = "KSP";
                    DfSysInfo.MapIDs[2] = "KSS";
                    DfSysInfo.MapIDs[3] = "KC2";
                    DfSysInfo.MapIDs[4] = "KCP";
                    DfSysInfo.MapIDs[5] = "KCS";
                }
                Update_Cat_Lan(DfSysInfo.AppID);
            }
            catch (Exception ex)
            {
                CSF.Log(ex.Message);
                // Errors are logged and shown to the user with the full exception text, not
                // rethrown.
                Show("Error Info:\r\n\r\n" + ex.ToString(), "出错信息:\r\n\r\n" + ex.ToString());
            }
        }
        /// <summary>
        /// MapIDs is indexed by appID's integer value, so appID must be 0–5; None (-1) throws, and
        /// the catch turns that into a logged and shown error. The file goes to GP_MapLib_Fld,
        /// which Init or LoadDeafaultInfo must have set.
        /// </summary>
        public static void SaveDeafaultInfo(GP_AppID appID, string mapID)
        {
            try
            {

                if (DfSysInfo == null)
                {
                    return;
                }
                DfSysInfo.AppID = appID;
                DfSysInfo.MapIDs[(int)appID] = mapID;
                CLR.Archive.Save_XMLObj(DfSysInfo, typeof(DefaultSysInfo), GP_MapLib_Fld + "Sys.GPS");
                Update_Cat_Lan(appID);
            }
            catch (Exception ex)
            {
                CSF.Log(ex.Message);
                Show("Error Info:\r\n\r\n" + ex.ToString(), "出错信息:\r\n\r\n" + ex.ToString());
            }
        }
        public static GP_AppID GetDeafault_AppID()
        {
            if (DfSysInfo == null)
            {
                return GP_AppID.None;
            }
            return DfSysInfo.AppID;
        }
        /// <summary>
        /// Indexes MapIDs the same way as SaveDeafaultInfo, so appID must be 0–5.
        /// </summary>
        public static string GetDeafault_MapID(GP_AppID appID)
        {
            if (DfSysInfo == null)
            {
                return "";
            }
            return DfSysInfo.MapIDs[(int)appID];
        }

        /// <summary>
        /// Starts CS.Core.System with a fixed tool string and sets bInited, which then stops Init
        /// from building _SysInfo.
        /// </summary>
        public static void InitTool()
        {
            if (bInited)
            {
                return;
            }
            CS.Core.System.Init("TOOL 2018", "User", 0);
            bInited = true;
        }

        /// <summary>
        /// Checks only that DEF.CFL exists in the map's folder under CSRS_APP_MapLib; registration
        /// is not checked.
        /// </summary>
        public static bool IsPackageAdded(string MapID)
        {

            if (File.Exists(CSF.Get(CSFolder.CSRS_APP_MapLib) + MapID + "\\DEF.CFL"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// True if any one of the platform's sixteen map folders holds DEF.CFL; an AppID other than
        /// KS2, KSP or KSS leaves the list empty and gives false.
        /// </summary>
        public static bool IsLearnPackageAdded(GP_AppID app)
        {
            List<string> mapIDs = new List<string>();
            if (app == GP_AppID.KS2) { mapIDs.AddRange(MapIDs_FS); }
            if (app == GP_AppID.KSP) { mapIDs.AddRange(MapIDs_U12); }
            if (app == GP_AppID.KSS) { mapIDs.AddRange(MapIDs_U19); }
            foreach (string mapID in mapIDs)
            {
                if (File.Exists(CSF.Get(CSFolder.CSRS_APP_MapLib) + mapID + "\\DEF.CFL"))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Queries CS.Core.System directly instead of reading the statuses cached by
        /// UpdateRegStatus.
        /// </summary>
        public static bool IsPackageRegged(string MapID)
        {
            return CS.Core.System.Get_CSC_DayInfo(MapID + " 8900") >= 0;
        }
        /// <summary>
        /// Needs one map that is both installed and has a day count of zero or more; an installed
        /// map with a negative count does not count.
        /// </summary>
        public static bool IsLearnPackageRegged(GP_AppID app)
        {
            List<string> mapIDs = new List<string>();
            if (app == GP_AppID.KS2) { mapIDs.AddRange(MapIDs_FS); }
            if (app == GP_AppID.KSP) { mapIDs.AddRange(MapIDs_U12); }
            if (app == GP_AppID.KSS) { mapIDs.AddRange(MapIDs_U19); }
            foreach (string mapID in mapIDs)
            {
                if (File.Exists(CSF.Get(CSFolder.CSRS_APP_MapLib) + mapID + "\\DEF.CFL"))
                {
                    if (CS.Core.System.Get_CSC_DayInfo(mapID + " 8900") >= 0)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the saved default AppID and folds 3–5 onto 0–2 by subtracting 3, so KCP opens the
        /// KSP guide; None stays None. It tries the language-chosen PDF, then the CHM, in the Help
        /// folder of CSRS_APP_Sys, and starts the web guide only when neither file exists.
        /// </summary>
        public static void ADC_Help()
        {
            try
            {
                GP_AppID appID = GetDeafault_AppID();
                appID = appID > GP_AppID.KSS ? (GP_AppID)((int)appID - 3) : appID;
                string file = CSF.Get(CSFolder.CSRS_APP_Sys) + GP_SYS.Get("Help\\ADC_" + appID.ToString() + ".pdf",
                    "Help\\ADC_" + appID.ToString() + "_CN.pdf");
                //open pdf
                if (File.Exists(file))
                {
                    // A missing file association stops here with a message; it does not fall
                    // through to the next format.
                    if (FileAssociation.IsAssociated(".pdf") == false)
                    {
                        GP_SYS.Show("Please set a default application for opening \".pdf\" file."
                        , "请在视窗（Windows）系统中设置打开\".pdf\" 文件的默认应用程序.");
                        return;
                    }
                    System.Diagnostics.Process proc = new System.Diagnostics.Process();
                    proc.StartInfo.FileName = file;
                    proc.Start();
                    return;
                }
                //then chm
                file = CSF.Get(CSFolder.CSRS_APP_Sys) + GP_SYS.Get("Help\\ADC_" + appID.ToString() + ".chm",
                    "Help\\ADC_" + appID.ToString() + "_CN.chm");
                if (File.Exists(file))
                {
                    if (FileAssociation.IsAssociated(".chm") == false)
                    {
                        GP_SYS.Show("Please set a default application for opening \".chm\" file."
                        , "请在视窗（Windows）系统中设置打开\".chm\" 文件的默认应用程序.");
                        return;
                    }
                    System.Diagnostics.Process proc = new System.Diagnostics.Process();
                    proc.StartInfo.FileName = file;
                    proc.Start();
                    return;
                }
                //then web
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                // After the fold only KSS and KSP can match; None and KS2 go to the last branch.
                if (appID == GP_AppID.KSS || appID == GP_AppID.KCS)
                {
                    process.StartInfo.FileName = "https://guides.example/downloads/2024/ADC_U19_User_Guide_i7_V2024.1.pdf";
                }
                else if (appID == GP_AppID.KSP || appID == GP_AppID.KCP)
                {
                    process.StartInfo.FileName = "https://guides.example/downloads/2024/ADC_U12_User_Guide_i7_V2024.1.pdf";
                }
                else
                {
                    process.StartInfo.FileName = "https://guides.example/downloads/2024/ADC_FS_User_Guide_i7_V2024.1.pdf";
                }
                process.Start();
            }
            catch (Exception ex)
            {
                // Any failure in this method, including a failed Process.Start, is shown in a
                // plain message box.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
