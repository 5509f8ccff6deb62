/*
 * Builds an in-memory catalogue of six course packages, indexed by AD_AppID, and tracks each map's
 * registration. Main packages 0 to 2 hold the maps from the MapIDs_* lists that exist on disk;
 * packages 3 to 5 hold one map each and get their day count from main package i when i+3 is
 * theirs. Init must run first, in this order: it sets up the core system and the map folder, loads
 * the saved defaults that fix category and language, builds the catalogue, then refreshes
 * registration. A map's state comes from Get_GARVANEX_DayInfo on its ID plus " 8900": zero or more
 * is registered days, and -2 is out of date. The default package and maps are saved as XML in
 * Sys.GPS in the map folder.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZALVETIA.Base.Doc
{
    public static class AD_SYS
    {
        /// <summary>
        /// Stored in Sys.GPS as XML. MapIDs is indexed by (int)AD_AppID, so it has slots 0 to 7 for
        /// DS2 to DCU, and AD_AppID.None (-1) cannot be used as an index.
        /// </summary>
        public class DefaultSysInfo
        {
            public LanguageID CoreLanID;
            public AD_AppID AppID;
            public string[] MapIDs = new string[8];
        }

        /// <summary>
        /// One map in a package. Days and Status start at 0 and UnRegistered, and UpdateRegStatus
        /// overwrites them through CheckRegByString.
        /// </summary>
        public class AD_Map
        {
            public string MapVer;
            public AD_AppID AppID;
            public string PartnerID;
            public AD_Status Status;
            public string CFL_Name;
            public string MapID;
            public string Name;
            public string NameCN;
            public int Days;

            /// <summary>
            /// AppIDs of 3 and above always get English. Lower ones get the stored core language,
            /// or English when DfSysInfo is null.
            /// </summary>
            public AD_SYS.LanguageID GetLanguage()
            {
                LanguageID lan;
                if (AppID >= AD_AppID.DC2) lan = LanguageID.English;
                else
                {
                    if (DfSysInfo != null) lan = DfSysInfo.CoreLanID;
                    else lan = LanguageID.English;
                }
                return lan;
            }

            /// <summary>
            /// Uses the same language rule as GetLanguage and then adds a status tag. Example: a
            /// map built from "D21" has Name and NameCN both "D21", so it shows "D21" in either
            /// language, and with OutOfDate in English it reads "D21(Out of Date)".
            /// </summary>
            public override string ToString()
            {
                LanguageID lan;
                if (AppID >= AD_AppID.DC2) lan = LanguageID.English;
                else
                {
                    if (DfSysInfo != null) lan = DfSysInfo.CoreLanID;
                    else lan = LanguageID.English;
                }
                string str = Name;
                // NameCN is used only when it is longer than two characters; otherwise Name is
                // shown.
                if (NameCN != null && NameCN.Length > 2) str = Get(lan, Name, NameCN);
                if (Status == AD_Status.NotAdded) str += Get(lan, "(No Platfrom)", "(没平台)");
                if (Status == AD_Status.UnRegistered) str += Get(lan, "(Unregistered)", "(未注册)");
                if (Status == AD_Status.OutOfDate) str += Get(lan,"(Out of Date)","(已过期)");
                return str;
            }
        }

        /// <summary>
        /// A package of maps. Its Status and Days are set by UpdateRegStatus, not from its own maps
        /// in this class.
        /// </summary>
        public class AD_Platform
        {
            public List<AD_Map> Maps = new List<AD_Map>();
            public AD_AppID AppID;
            public string PartnerID;
            public AD_Status Status;
            public string Name = "";
            public string NameCN = "";
            public int Days = 0;

            public override string ToString()
            {
                LanguageID lan;
                if (AppID >= AD_AppID.DC2) lan = LanguageID.English;
                else
                {
                    if (DfSysInfo != null) lan = DfSysInfo.CoreLanID;
                    else lan = LanguageID.English;
                }
                // Reads the static _SysInfo, so this needs InitSysInfo to have run, or the access
                // throws.
                string str = Name + "     V" + AD_SYS._SysInfo.AD_Version;
                if (NameCN != null && NameCN.Length > 2) str = Get(lan, Name, NameCN) + "     V" + AD_SYS._SysInfo.AD_Version;
                if (Status == AD_Status.NotAdded) str += Get(lan, "(No Platfrom)", "(没平台)");
                if (Status == AD_Status.UnRegistered) str += Get(lan, "(Unregistered)", "(未注册)");
                if (Status == AD_Status.OutOfDate) str += Get(lan, "(Out of Date)", "(已过期)");
                return str;
            }
        }

        /// <summary>
        /// platforms has six slots filled at indexes 0 to 5. AD_Version takes the value of
        /// ADVersion at the moment the object is built.
        /// </summary>
        public class SysInfo
        {
            public AD_Platform[] platforms = new AD_Platform[6];
            public string AD_Version = ADVersion;
        }

        public static bool bIsADInstanced = false;
        public static string U3D_AssetBundle_Name = "exp";
        /// <summary>
        /// Map library folder. Paths are joined to it without a separator, so it must end with a
        /// backslash, as the fallback in LoadDeafaultInfo does.
        /// </summary>
        static string GP_GuiMap_Fld;
        public static bool bClrExp = false;
        public static string ADVersion = "21.2.0.0";
        /// <summary>
        /// Starts as an empty object. LoadDeafaultInfo replaces it when Sys.GPS exists.
        /// </summary>
        private static DefaultSysInfo DfSysInfo = new DefaultSysInfo();

        private static string SoftwareName = "CSP";
        private static string UserType = "U1";

        /// <summary>
        /// Example: with AD_Category U19 this returns "AI_AD_U19_V2019".
        /// </summary>
        public static string GetAIString()
        {
            return "AI_AD_" + AD_Category.ToString() + "_V2019";
        }

        /// <summary>
        /// The shortest real value, "AI_AD_FS_V2019", has 14 characters, so the length check only
        /// rejects clearly wrong input. The comparison is exact and case-sensitive.
        /// </summary>
        public static bool IsSameAIInterface(string AIString)
        {
            if ((AIString == null) || (AIString.Length < 10)) return false;
            if (AIString.Equals(GetAIString())) return true;
            return false;
        }

        static public SysInfo GetSysInfo()
        {
            return _SysInfo;
        }

        /// <summary>
        /// Shares bInited with InitTool, so whichever runs first makes the other one do nothing.
        /// </summary>
        public static void Init(string User, int ID)
        {
            if (bInited) return;
            ZALVETIA.Device.CsDevManager.software = SoftwareName;
            ZALVETIA.Device.CsDevManager.userType =  UserType;
            ZALVETIA.Core.System.Init_GARVANEX(User, ID);
            GP_GuiMap_Fld = CSF.Get(CSFolder.CSRS_APP_MapLib);

            bInited = true;

            // Sets languageID through Update_Cat_Lan, so it must run before languageID is copied
            // on the next line.
            LoadDeafaultInfo();
            CBase.LanHelp.iLanguage = (int)languageID;

            CSF.LoadRecentFiles();
            // The catalogue must exist before UpdateRegStatus, because that method reads every
            // slot of _SysInfo.platforms.
            InitSysInfo();
            UpdateRegStatus();
        }

        public static string GetGuiMapFolder()
        {
            return GP_GuiMap_Fld;
        }

        /// <summary>
        /// The package starts as NotAdded with 0 days. A map is added only when its folder holds
        /// DEF.CFL, and it starts UnRegistered with the ID as both of its names. The result
        /// replaces whatever was in slot (int)AppID.
        /// </summary>
        private static void InitSysInfo_OnePlatform(AD_AppID AppID, string NameCN, string Name, string[] MapIDs)
        {
            AD_Platform pt = new AD_Platform();
            pt.AppID = AppID;
            pt.NameCN = NameCN;
            pt.Name = Name;
            pt.Days = 0;
            pt.Status = AD_Status.NotAdded;
            for (int i = 0; i < MapIDs.Length; i++)
            {
                // Example: with ID "D21" this checks the map folder plus "D21\DEF.CFL". If the
                // file is missing, the ID is skipped silently.
                if (!System.IO.File.Exists(GP_GuiMap_Fld + MapIDs[i] + "\\DEF.CFL"))
                {
                    continue;
                }

                AD_Map md = new AD_Map();
                md.AppID = AppID;
                md.CFL_Name = MapIDs[i] + "\\DEF.CFL";
                md.Days = 0;
                md.MapID = MapIDs[i];
                md.MapVer = "1.0.0";
                md.Name = MapIDs[i];
                md.NameCN = MapIDs[i];
                md.Status = AD_Status.UnRegistered;
                pt.Maps.Add(md);
            }
            _SysInfo.platforms[(int)AppID] = pt;
        }

        private static void InitSysInfo()
        {
            // Replaces the whole catalogue, so any earlier map statuses and day counts are lost
            // until UpdateRegStatus runs again.
            _SysInfo = new SysInfo();

            string NameCN = "I - 初级";
            string Name = "Auto-Driving - I";
            InitSysInfo_OnePlatform(AD_AppID.DS2, NameCN, Name, MapIDs_FS);

            NameCN = "II - 中级";
            Name = "Auto-Driving - II";
            InitSysInfo_OnePlatform(AD_AppID.DSP, NameCN, Name, MapIDs_U12);

            NameCN = "III - 高级";
            Name = "Auto-Driving - III";
            InitSysInfo_OnePlatform(AD_AppID.DSS, NameCN, Name, MapIDs_U19);



            NameCN = "First Step";
            Name = "First Step";
            // One array is reused for three calls. Each call copies the string into its maps
            // before strs[0] is changed, so later changes do not affect maps already built.
            string[] strs = new string[1]{"KC2"};
            InitSysInfo_OnePlatform(AD_AppID.DC2, NameCN, Name, strs);

            NameCN = "U12";
            Name = "U12";
            strs[0] = "KCP";
            InitSysInfo_OnePlatform(AD_AppID.DCP, NameCN, Name, strs);

            NameCN = "U19";
            Name = "U19";
            strs[0] = "KCS";
            InitSysInfo_OnePlatform(AD_AppID.DCS, NameCN, Name, strs);



        }

        /// <summary>
        /// Returns the registration key for a three-character ID, or null for null input, a wrong
        /// length, or the four listed IDs. For DC2, DCP and DCS it scans main package 0, 1 or 2 and
        /// uses the map with the most days.
        /// </summary>
        static public string GetRegStr(string ID)
        {
            if (ID == null) return null;
            if (ID.Length != 3) return null;
            if (ID.Equals("EXP") || ID.Equals("D24") || ID.Equals("DP4") || ID.Equals("DS4")) return null;

            if (ID.Equals("DC2")|| ID.Equals("DCP") || ID.Equals("DCS"))
            {
                int pt = 0;
                if (ID.Equals("DCP")) pt = 1;
                if (ID.Equals("DCS")) pt = 2;

                int maxd = -1;
                int d = -1;
                foreach (AD_Map md in _SysInfo.platforms[pt].Maps)
                {
                    d = ZALVETIA.Core.System.Get_GARVANEX_DayInfo(md.MapID + " 8900");
                    // Only a day count above -1 replaces the ID, and on a tie the first map wins.
                    // Example: DP0 gives 5 and DP3 gives 30, so the result is "DP3 8900". If no
                    // map is registered, the result is "DCP 8900".
                    if (maxd < d)
                    {
                        maxd = d;
                        ID = md.MapID;
                    }
                }
            }

            return ID + " 8900";
        }

        /// <summary>
        /// Returns text from Get_GARVANEX_RegInfo, or a status name. Group IDs pick their best map
        /// in the same way as GetRegStr.
        /// </summary>
        static public string GetRegInfo(string ID)
        {
            if (ID == null) return AD_Status.UnRegistered.ToString();
            if (ID.Length != 3) return AD_Status.UnRegistered.ToString();

            int dayInfo = -1;

            if (ID.Equals("DC2") || ID.Equals("DCP") || ID.Equals("DCS"))
            {
                int pt = 0;
                if (ID.Equals("DCP")) pt = 1;
                if (ID.Equals("DCS")) pt = 2;

                
                int d = -1;

                foreach (AD_Map md in _SysInfo.platforms[pt].Maps)
                {
                    d = ZALVETIA.Core.System.Get_GARVANEX_DayInfo(md.MapID + " 8900");
                    if (dayInfo < d)
                    {
                        dayInfo = d;
                        ID = md.MapID;
                    }
                }
            }
            else
            {
                // The four listed IDs are reported as Registered without any query.
                if (ID.Equals("EXP") || ID.Equals("D24") || ID.Equals("DP4") || ID.Equals("DS4")) return AD_Status.Registered.ToString();
                dayInfo = ZALVETIA.Core.System.Get_GARVANEX_DayInfo(ID + " 8900");
            }

            if (dayInfo >= 0) return ZALVETIA.Core.System.Get_GARVANEX_RegInfo(ID+ " 8900");
            // Matches the text of AD_Status.UnRegistered, so callers get the same string on every
            // failure path.
            return "UnRegistered";
        }

        /// <summary>
        /// Turns a day count into a status. RegDays is written only when the query runs, so null,
        /// wrong-length and the three listed IDs leave it unchanged. Example: 12 gives Registered,
        /// -2 gives OutOfDate, and -1 gives UnRegistered.
        /// </summary>
        private static AD_Status CheckRegByString(string ID,ref int RegDays)
        {

            if (ID == null) return AD_Status.UnRegistered;
            if (ID.Length != 3) return AD_Status.UnRegistered;
            if (ID.Equals("D24") || ID.Equals("DP4") || ID.Equals("DS4")) return AD_Status.Registered;

            int regInfo = ZALVETIA.Core.System.Get_GARVANEX_DayInfo(ID + " 8900");
            RegDays = regInfo;

            if (RegDays >= 0 ) return AD_Status.Registered;
            if (RegDays == -2) return AD_Status.OutOfDate;
            return AD_Status.UnRegistered;
        }

        /// <summary>
        /// Goes through main packages 0 to 2 and pairs each one with package i+3. Both are marked
        /// Added or NotAdded by whether the main package has maps. Maps in packages 3 to 5 are not
        /// checked here; those packages only receive the best day count.
        /// </summary>
        static public void UpdateRegStatus()
        {
            for (int i = 0; i < 3; i++)
            {
                AD_Platform pt = _SysInfo.platforms[i];
                AD_Platform wPkg = _SysInfo.platforms[i+3];
                if (pt == null)
                {
                    continue;
                }

                if (pt.Maps == null || pt.Maps.Count <= 0)
                {
                    pt.Status = AD_Status.NotAdded;
                    // Uses slot i+3 without a null check, so this relies on InitSysInfo having
                    // filled slots 3 to 5.
                    wPkg.Status = AD_Status.NotAdded;
                    continue;
                }
                pt.Status = AD_Status.Added;
                wPkg.Status = AD_Status.Added;
                pt.Days = 100;
                int maxd = -1;
                foreach (AD_Map md in pt.Maps)
                {
                    if (md.AppID != pt.AppID)//ignore error info
                    {
                        continue;
                    }
                    if (md.MapID == null || md.MapID.Length != 3)
                    {
                        continue;
                    }

                    // Writes the day count straight into the map through ref. For D24, DP4 and DS4
                    // the Days value stays at the 0 set by InitSysInfo.
                    md.Status = CheckRegByString(md.MapID, ref md.Days);
                    // Example: D20 gives 10, D21 gives -1 and D22 gives 40, so maxd is 40. When no
                    // map is registered and none of the three listed IDs is installed, maxd stays
                    // -1.
                    if (maxd < md.Days) maxd = md.Days;
                }

                wPkg.Days = maxd;
                if (wPkg.Maps == null || wPkg.Maps.Count==0)
                {
                    wPkg.Status = AD_Status.NotAdded;
                    // -100 marks a companion package with no installed map.
                    wPkg.Days = -100;
                }

            }
        }

        /// <summary>
        /// The first map with a matching ID decides the answer. Only Registered passes through;
        /// OutOfDate and every other state are reported as UnRegistered, as is an ID that is not
        /// found.
        /// </summary>
        static public AD_Status GetPackageStatus(AD_AppID gpAppID, string MapID)
        {
            if (gpAppID == AD_AppID.None) return AD_Status.UnRegistered;
            AD_Platform pt = _SysInfo.platforms[(int)gpAppID];
            foreach (AD_Map md in pt.Maps)
            {
                if (md.MapID == null)
                {
                    continue;
                }
                if (!md.MapID.Equals(MapID))
                {
                    continue;
                }
                if (md.Status == AD_Status.Registered) return AD_Status.Registered;
                return AD_Status.UnRegistered;
            }
            return AD_Status.UnRegistered;
        }

        static public int GetPackageDays(AD_AppID gpAppID, string MapID)
        {
            if (MapID != null)
            {
                // These three IDs return 999 whatever package is passed.
                if (MapID.Equals("D24") || MapID.Equals("DP4") || MapID.Equals("DS4")) return 999;
            }
            if (gpAppID == AD_AppID.None) return -1;
            AD_Platform pt = _SysInfo.platforms[(int)gpAppID];
            foreach (AD_Map md in pt.Maps)
            {
                if (md.MapID == null)
                {
                    continue;
                }
                if (!md.MapID.Equals(MapID))
                {
                    continue;
                }
                // Days is returned only for a registered map. All other cases give -1.
                if (md.Status == AD_Status.Registered) return md.Days;
                return -1;
            }

            return -1;
        }

        /// <summary>
        /// Reduces the package status to Registered or UnRegistered. gpAppID must be 0 to 5.
        /// </summary>
        static public AD_Status GetPlatformStatus(AD_AppID gpAppID)
        {
            AD_Status st= _SysInfo.platforms[(int)gpAppID].Status;

            if (st == AD_Status.Registered) return AD_Status.Registered;

            return AD_Status.UnRegistered;
        }
        static public int GetPlatformDays(AD_AppID gpAppID)
        {
            int stDay = _SysInfo.platforms[(int)gpAppID].Days;
            return stDay;
        }

        /// <summary>
        /// Works only for AppIDs below 4, so DC2 (3) is handled and DCP and above return at once.
        /// </summary>
        static public void RegMap(ref AD_Map gpMap)
        {
            if (gpMap == null) return;
            if ((int)gpMap.AppID >= 4) return;

            // The confirmation appears only when more than 3 days remain. Example: with 4 days the
            // user is asked, and with 3 days registration goes ahead without a prompt.
            if (gpMap.Days > 3 && gpMap.Status == AD_Status.Registered)
            {

                // The message follows the global languageID, not the map's own language.
                if (Show("The current registration is still valid for " + gpMap.Days.ToString() + " days. If you continue to register, the expiration date will be updated with current Serial No.",
                    "当前注册还有" + gpMap.Days.ToString() + "天有效期。如果继续注册，有效期将根据当前签序列号更新。", RscSYS.Get("Continue Registration?", "继续注册?"), MessageBoxButtons.YesNo)  != DialogResult.Yes)
                {
                    return;
                }
            }

            int Info = ZALVETIA.Core.System.Reg_GARVANEX(gpMap.MapID + " 8900");

            // Refreshes every package so that statuses and day counts reflect the new
            // registration.
            UpdateRegStatus();
        }
        #region LAN
        public static LanguageID languageID = LanguageID.English;

        /// <summary>
        /// Uses the global languageID. The overload below takes the language from the caller.
        /// </summary>
        public static string Get(string EnStr,string CnString)
        {
            if (languageID == LanguageID.Chinese) return CnString;
            return EnStr;
        }

        public static string Get(LanguageID lan, string EnStr, string CnString)
        {
            if (lan == LanguageID.Chinese) return CnString;
            return EnStr;
        }

        public static DialogResult Show(string EnStr, string CnString)
        {
            if (languageID == LanguageID.Chinese) return MessageBox.Show(CnString);
            return MessageBox.Show(EnStr);
        }

        public static DialogResult Show(string EnStr, string CnString,string caption,MessageBoxButtons bt)
        {
            if (languageID == LanguageID.Chinese) return MessageBox.Show(CnString, caption,bt);
            return MessageBox.Show(EnStr,caption,bt);
        }
        #endregion
        #region AD software parameters
        /// <summary>
        /// The values double as array indexes: 0 to 5 in SysInfo.platforms and 0 to 7 in
        /// DefaultSysInfo.MapIDs. None must be filtered out before any indexing.
        /// </summary>
        public enum AD_AppID
        {
            None = -1,
            DS2 = 0,
            DSP = 1,
            DSS = 2,
            DC2 = 3,
            DCP = 4,
            DCS = 5,
            DSU = 6,
            DCU =7,
        }

        public enum AD_Status
        {
           
            NotAdded=0,
            Added,
            UnRegistered,
            Registered,
            OutOfDate
        }

        /// <summary>
        /// The name of the current value goes into the text from GetAIString.
        /// </summary>
        public enum AD_Cat
        {
            FS = 0,
            U12 = 1,
            U19 = 2,
        }

        public enum LanguageID
        {
            None = -1,
            English = 0,
            Chinese = 1,
        }

        /// <summary>
        /// Stays U19 until Update_Cat_Lan or Update_Cat_Lan_ForEXP sets it.
        /// </summary>
        public static AD_Cat AD_Category = AD_Cat.U19;
        #endregion
        #region Static Interface
        private static bool bInited = false;
        /// <summary>
        /// Starts the core with fixed tool arguments only. It builds no catalogue, so the package
        /// accessors still find _SysInfo null.
        /// </summary>
        public static void InitTool()
        {
            if (bInited) return;
            ZALVETIA.Core.System.Init("TOOL 2018", "User", 0);
            bInited = true;
        }

        /// <summary>
        /// Stays null until InitSysInfo runs, and every package accessor dereferences it.
        /// </summary>
        private static SysInfo _SysInfo = null;

        /// <summary>
        /// Main packages 0, 1 and 2 scan these IDs in order.
        /// </summary>
        public static string[] MapIDs_FS = { "D20", "D21", "D22", "D23", "D24", "D25", "D26", "D27", "D28", "D29" };
        public static string[] MapIDs_U12 = { "DP0", "DP1", "DP2", "DP3", "DP4", "DP5", "DP6", "DP7", "DP8", "DP9" };
        public static string[] MapIDs_U19 = { "DS0", "DS1", "DS2", "DS3", "DS4", "DS5", "DS6", "DS7", "DS8", "DS9" };

        /// <summary>
        /// Loads the saved defaults, or fills in built-in ones, and then sets category and language
        /// from the stored AppID. Any exception is logged and shown, and DfSysInfo keeps its
        /// previous object.
        /// </summary>
        public static void LoadDeafaultInfo()
        {
            try
            {
                if (GP_GuiMap_Fld == null)
                {
                    // Falls back to a folder relative to the current working directory, which
                    // applies only when Init has not set the folder.
                    GP_GuiMap_Fld = System.Environment.CurrentDirectory + "\\..\\MapLib\\";
                }

                if (System.IO.File.Exists(GP_GuiMap_Fld + "Sys.GPS"))
                {
                    DfSysInfo = (DefaultSysInfo)CLR.Archive.Load_XMLObj(GP_GuiMap_Fld + "Sys.GPS", typeof(DefaultSysInfo));
                }
                else
                {
                    // The existing object is kept, so CoreLanID stays at its enum default of
                    // English, and AppID None makes Update_Cat_Lan choose FS.
                    DfSysInfo.AppID = AD_AppID.None;
                    DfSysInfo.MapIDs[(int)AD_AppID.DS2] = "KS2";
                    DfSysInfo.MapIDs[(int)AD_AppID.DSP] = "KSP";
                    DfSysInfo.MapIDs[(int)AD_AppID.DSS] = "KSS";
                    DfSysInfo.MapIDs[(int)AD_AppID.DC2] = "KC2";
                    DfSysInfo.MapIDs[(int)AD_AppID.DCP] = "KCP";
                    DfSysInfo.MapIDs[(int)AD_AppID.DCS] = "KCS";
                }
                Update_Cat_Lan(DfSysInfo.AppID);
            }
            catch (Exception e)
            {
                CSF.Log(e.Message);
                RscSYS.Show("Error Info:\r\n\r\n" + e.ToString(), "出错信息:\r\n\r\n" + e.ToString());
            }
        }

        public static LanguageID GetCoreLanID()
        {
            if (DfSysInfo != null) return DfSysInfo.CoreLanID;
            return LanguageID.English;
        }

        /// <summary>
        /// Forces category FS and package DS2 in memory only. Nothing is saved.
        /// </summary>
        public static void Update_Cat_Lan_ForEXP()
        {
            AD_Category = AD_Cat.FS;
            languageID = DfSysInfo.CoreLanID;
            DfSysInfo.AppID = AD_AppID.DS2;
            MSG_Manager.Set_LanguagID((int)languageID);
        }

        /// <summary>
        /// Category comes from the appID argument, while language comes from the stored
        /// DfSysInfo.AppID. Example: DCP gives U12 and English, DSS gives U19 with the core
        /// language, and None gives FS.
        /// </summary>
        private static void Update_Cat_Lan(AD_AppID appID)
        {
            AD_Category = AD_Cat.FS;
            if(appID==AD_AppID.DC2 || appID == AD_AppID.DS2)AD_Category = AD_Cat.FS;
            if (appID == AD_AppID.DSP || appID == AD_AppID.DCP) AD_Category = AD_Cat.U12;
            if (appID == AD_AppID.DSS || appID == AD_AppID.DCS) AD_Category = AD_Cat.U19;

            if (DfSysInfo.AppID == AD_AppID.DC2 || DfSysInfo.AppID == AD_AppID.DCP  || DfSysInfo.AppID == AD_AppID.DCS) languageID = LanguageID.English;
            else languageID = DfSysInfo.CoreLanID;
            MSG_Manager.Set_LanguagID((int)languageID);
        }

        public static void SaveDeafaultInfo(AD_AppID appID,string mapID)
        {
            try
            {
                // On a null DfSysInfo nothing is saved and nothing is updated.
                if (DfSysInfo == null) return;
                // appID must be 0 to 7. With None, AppID is set before the index throws, and the
                // exception ends in the catch block below.
                DfSysInfo.AppID = appID;
                DfSysInfo.MapIDs[(int)appID] = mapID;
                CLR.Archive.Save_XMLObj(DfSysInfo, typeof(DefaultSysInfo), GP_GuiMap_Fld + "Sys.GPS");
                // Runs after AppID is stored, because Update_Cat_Lan reads the language rule from
                // DfSysInfo.AppID.
                Update_Cat_Lan(appID);
            }
            catch (Exception e)
            {
                CSF.Log(e.Message);
                RscSYS.Show("Error Info:\r\n\r\n" + e.ToString(), "出错信息:\r\n\r\n" + e.ToString());
            }
        }

        public static AD_AppID GetDeafault_AppID()
        {
            if (DfSysInfo == null) return AD_AppID.None;
            return DfSysInfo.AppID;
        }

        /// <summary>
        /// appID must be 0 to 7. Slots that were never set return null, not an empty string.
        /// </summary>
        public static string GetDeafault_MapID(AD_AppID appID)
        {
            if (DfSysInfo == null) return "";
            return DfSysInfo.MapIDs[(int)appID];
        }

        #endregion
    }
}
