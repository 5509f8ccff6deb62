/*
 * Checks GP_SYS against the map library that MapLibrary builds and starts it on: the platform
 * catalogue, display text, the default platform and map saved in Sys.GPS, the category with its
 * language and AI interface, registration queries and help files. GP_SYS keeps all of this in
 * static state, so several tests put the display language, defaults or map status back in finally
 * blocks. The core reports -1 days for every ID, so every map reads UnRegistered.
 */
using CBase;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using Xunit;
using ZALVETIA.Base.Doc;
using static ZALVETIA.Base.Doc.GP_SYS;

[Collection("MapLibrary")]
public class GP_SYSTests
{
    /// <summary>
    /// Indexes the platform list by the enum value, so the list is expected in GP_AppID order.
    /// </summary>
    private static GP_Platform Platform(GP_AppID appID)
    {
        return GetSysInfo().platforms[(int)appID];
    }

    [Fact]
    public void Init_builds_the_six_platforms_from_the_map_library_once()
    {
        Assert.Equal(new[] { "K20", "K21" }, Platform(GP_AppID.KS2).Maps.Select(m => m.MapID));
        Assert.Equal(new[] { "KP1" }, Platform(GP_AppID.KSP).Maps.Select(m => m.MapID));
        Assert.Equal(new[] { "KC2" }, Platform(GP_AppID.KC2).Maps.Select(m => m.MapID));
        Assert.Empty(Platform(GP_AppID.KSS).Maps);
        Assert.Empty(Platform(GP_AppID.KCP).Maps);

        // Learning platforms with maps: Added, 100 days; their competition pair Added when it holds
        // a map, else NotAdded with -100; a learning platform with no map and its pair NotAdded.
        Assert.Equal(new[] { GP_Status.Added, GP_Status.Added, GP_Status.NotAdded, GP_Status.Added, GP_Status.NotAdded, GP_Status.NotAdded },
            GetSysInfo().platforms.Select(p => p.Status).ToArray());
        // Added learning platforms get 100 days, while KC2, though Added, reads -1 and KCP,
        // NotAdded, -100.
        Assert.Equal(100, GetPlatformDays(GP_AppID.KS2));
        Assert.Equal(-1, GetPlatformDays(GP_AppID.KC2));
        Assert.Equal(-100, GetPlatformDays(GP_AppID.KCP));
        Assert.All(Platform(GP_AppID.KS2).Maps, m => Assert.Equal(GP_Status.UnRegistered, m.Status));

        SysInfo sysInfo = GetSysInfo();
        MapLibrary.AddMap("K2F");
        try
        {
            // After a new map folder appears, a second Init keeps the same SysInfo and still two
            // KS2 maps: the catalogue is built once and not rescanned.
            Init("User", 1);
            Assert.Same(sysInfo, GetSysInfo());
            Assert.Equal(2, Platform(GP_AppID.KS2).Maps.Count);
        }
        finally
        {
            // Removes K2F so the map library again holds only the fixture's four maps.
            Directory.Delete(MapLibrary.File("MapLib", "K2F"), true);
        }
    }

    [Fact]
    public void Platforms_and_maps_show_in_the_display_language_with_status_tags()
    {
        try
        {
            // Platform text is name, five spaces and version, with a tag as spelled here for a
            // platform that is not added; a map shows its status in brackets.
            Assert.Equal("Auto-Driving - I     V6.7.0", Platform(GP_AppID.KS2).ToString());
            Assert.Equal("Auto-Driving - III     V6.7.0(No Platfrom)", Platform(GP_AppID.KSS).ToString());
            Assert.Equal("K20(Unregistered)", Platform(GP_AppID.KS2).Maps[0].ToString());
            Assert.Equal("X01(Out of Date)", new GP_Map { Name = "X01", NameCN = "X01", Status = GP_Status.OutOfDate }.ToString());

            LanHelp.iLanShow = LanguageID.Chn;
            Assert.Equal("I - 初级     V6.7.0", Platform(GP_AppID.KS2).ToString());
            Assert.Equal("III - 高级     V6.7.0(没平台)", Platform(GP_AppID.KSS).ToString());
            Assert.Equal("K20(未注册)", Platform(GP_AppID.KS2).Maps[0].ToString());
        }
        finally
        {
            // The display language is shared by every test, so it is reset even when an assertion
            // fails.
            LanHelp.iLanShow = LanguageID.Eng;
        }
    }

    [Fact]
    public void Default_platform_and_map_are_saved_to_and_loaded_from_Sys_GPS()
    {
        try
        {
            SaveDeafaultInfo(GP_AppID.KSP, "KP1");
            Assert.True(File.Exists(MapLibrary.File("MapLib", "Sys.GPS")));
            // Changes category and platform in memory only, so the load below can show that
            // Sys.GPS wins.
            Update_Cat_Lan_ForEXP(GP_Cat.U19, GP_AppID.KSS);

            LoadDeafaultInfo();
            Assert.Equal(GP_AppID.KSP, GetDeafault_AppID());
            Assert.Equal("KP1", GetDeafault_MapID(GP_AppID.KSP));
            // U12 comes with the loaded KSP platform and replaces the U19 set above.
            Assert.Equal(GP_Cat.U12, GP_Category);
        }
        finally
        {
            File.Delete(MapLibrary.File("MapLib", "Sys.GPS"));
        }
    }

    [Fact]
    public void The_category_follows_the_platform_and_competition_platforms_force_English()
    {
        try
        {
            LanHelp.iLanShow = LanguageID.Chn;
            SaveDeafaultInfo(GP_AppID.KS2, "K20");
            Assert.Equal(GP_Cat.FS, GP_Category);
            // The learning platform KS2 keeps the Chinese display; the competition platform KCS
            // below switches it to English.
            Assert.Equal(LanguageID.Chn, LanHelp.iLanShow);

            SaveDeafaultInfo(GP_AppID.KCS, "KCS");
            Assert.Equal(GP_Cat.U19, GP_Category);
            Assert.Equal(LanguageID.Eng, LanHelp.iLanShow);

            LanHelp.iLanShow = LanguageID.Chn;
            // Setting category U12 with KSP directly also forces English, both in LanHelp and in
            // the language ID handed to MSG_Manager.
            Update_Cat_Lan_ForEXP(GP_Cat.U12, GP_AppID.KSP);
            Assert.Equal(GP_Cat.U12, GP_Category);
            Assert.Equal(GP_AppID.KSP, GetDeafault_AppID());
            Assert.Equal(LanguageID.Eng, LanHelp.iLanShow);
            Assert.Equal((int)LanguageID.Eng, MSG_Manager.LanguagID);
        }
        finally
        {
            LanHelp.iLanShow = LanguageID.Eng;
            File.Delete(MapLibrary.File("MapLib", "Sys.GPS"));
        }
    }

    [Fact]
    public void Without_Sys_GPS_each_platform_defaults_to_its_own_ID()
    {
        SaveDeafaultInfo(GP_AppID.KCP, "KCS");
        File.Delete(MapLibrary.File("MapLib", "Sys.GPS"));

        LoadDeafaultInfo();
        Assert.Equal(GP_AppID.None, GetDeafault_AppID());
        Assert.Equal(GP_Cat.FS, GP_Category);
        foreach (GP_AppID appID in new[] { GP_AppID.KS2, GP_AppID.KSP, GP_AppID.KSS, GP_AppID.KC2, GP_AppID.KCP, GP_AppID.KCS })
        {
            // Each platform's default map is its own ID, so the KCS saved for KCP above is not
            // kept.
            Assert.Equal(appID.ToString(), GetDeafault_MapID(appID));
        }
    }

    [Fact]
    public void The_AI_interface_follows_the_category_and_FS_and_SC_accept_each_other()
    {
        Update_Cat_Lan_ForEXP(GP_Cat.U12, GP_AppID.KSP);
        // The string is AI_GP_, the category and _V2023; U12 accepts only its own string, and null
        // is refused.
        Assert.Equal("AI_GP_U12_V2023", GetAIString());
        Assert.True(IsSameAIInterface("AI_GP_U12_V2023"));
        Assert.False(IsSameAIInterface("AI_GP_SC_V2023"));
        Assert.False(IsSameAIInterface(null));

        Update_Cat_Lan_ForEXP(GP_Cat.FS, GP_AppID.KS2);
        Assert.True(IsSameAIInterface("AI_GP_FS_V2023"));
        // FS and SC accept each other's string in both directions.
        Assert.True(IsSameAIInterface("AI_GP_SC_V2023"));

        Update_Cat_Lan_ForEXP(GP_Cat.SC, GP_AppID.KS2);
        Assert.True(IsSameAIInterface("AI_GP_FS_V2023"));
    }

    [Fact]
    public void Registration_queries_report_unregistered_behind_the_refusing_licence_core()
    {
        Assert.Null(GetRegStr(null));
        // The two-character ID gives null, while a full map or platform ID gets the same fixed
        // suffix.
        Assert.Null(GetRegStr("K2"));
        Assert.Equal("K20 8900", GetRegStr("K20"));
        Assert.Equal("KCP 8900", GetRegStr("KCP"));

        Assert.Equal("UnRegistered!", GetRegInfo(null));
        Assert.Equal("UnRegistered!", GetRegInfo("K20"));
        Assert.Equal("UnRegistered!", GetRegInfo("KC2"));

        int days = 7;
        // For K2 the ref value stays 7; for K20 it is overwritten with the core's -1.
        Assert.Equal(GP_Status.UnRegistered, CheckRegByString("K2", ref days));
        Assert.Equal(7, days);
        Assert.Equal(GP_Status.UnRegistered, CheckRegByString("K20", ref days));
        Assert.Equal(-1, days);

        Assert.False(IsPackageRegged("K20"));
        Assert.False(IsLearnPackageRegged(GP_AppID.KS2));
    }

    [Fact]
    public void All_map_info_lists_the_maps_of_the_category_platform()
    {
        Update_Cat_Lan_ForEXP(GP_Cat.FS, GP_AppID.KS2);
        // One CRLF-terminated line per map of the category's platform; KSS has no maps and yields
        // a single fixed line.
        Assert.Equal("K20 8900: UnRegistered\r\nK21 8900: UnRegistered\r\n", GetAllMapInfo());
        Update_Cat_Lan_ForEXP(GP_Cat.U12, GP_AppID.KSP);
        Assert.Equal("KP1 8900: UnRegistered\r\n", GetAllMapInfo());
        Update_Cat_Lan_ForEXP(GP_Cat.U19, GP_AppID.KSS);
        Assert.Equal("UnReigistered.\r\n", GetAllMapInfo());
    }

    [Fact]
    public void Package_status_and_days_come_from_the_map_in_the_catalogue()
    {
        // K20 is edited in place to show that status and days are read from the shared catalogue
        // object.
        GP_Map k20 = Platform(GP_AppID.KS2).Maps[0];
        try
        {
            k20.Status = GP_Status.Registered;
            k20.Days = 30;
            Assert.Equal(GP_Status.Registered, GetPackageStatus(GP_AppID.KS2, "K20"));
            Assert.Equal(30, GetPackageDays(GP_AppID.KS2, "K20"));
            // No platform, a map left as it was and a map ID not in the catalogue all fall back to
            // UnRegistered or -1.
            Assert.Equal(GP_Status.UnRegistered, GetPackageStatus(GP_AppID.None, "K20"));
            Assert.Equal(-1, GetPackageDays(GP_AppID.None, "K20"));
            Assert.Equal(GP_Status.UnRegistered, GetPackageStatus(GP_AppID.KS2, "K21"));
            Assert.Equal(-1, GetPackageDays(GP_AppID.KS2, "K21"));
            Assert.Equal(-1, GetPackageDays(GP_AppID.KS2, "K29"));
        }
        finally
        {
            // The catalogue object is shared by every test, so UpdateRegStatus is run after the
            // edit.
            UpdateRegStatus();
        }
    }

    [Fact]
    public void RegMap_registers_learning_maps_only_and_refreshes_the_catalogue()
    {
        GP_Map k20 = Platform(GP_AppID.KS2).Maps[0];
        GP_Map kc2 = Platform(GP_AppID.KC2).Maps[0];
        GP_Map none = null;
        k20.Status = GP_Status.Registered;
        k20.Days = 3;

        RegMap(ref none);
        // A null map and the competition map KC2 leave the edited K20 as it is.
        RegMap(ref kc2);
        Assert.Equal(GP_Status.Registered, k20.Status);

        RegMap(ref k20);
        // Registering K20 refreshes the catalogue, and the core's answer sets it back to
        // UnRegistered with -1 days.
        Assert.Equal(GP_Status.UnRegistered, k20.Status);
        Assert.Equal(-1, k20.Days);
    }

    [Fact]
    public void Packages_are_added_when_their_DEF_CFL_exists()
    {
        Assert.True(IsPackageAdded("K20"));
        Assert.False(IsPackageAdded("K22"));
        // KSP counts as added through KP1, KSS has no map, and KC2 is false even though it holds a
        // map.
        Assert.True(IsLearnPackageAdded(GP_AppID.KSP));
        Assert.False(IsLearnPackageAdded(GP_AppID.KSS));
        Assert.False(IsLearnPackageAdded(GP_AppID.KC2));
    }

    [Fact]
    public void Bilingual_text_follows_the_display_language()
    {
        Assert.Equal("Help", Get("Help", "帮助"));
        LanHelp.iLanShow = LanguageID.Chn;
        Assert.Equal("帮助", Get("Help", "帮助"));
        LanHelp.iLanShow = LanguageID.Eng;
    }

    /// <summary>
    /// The help files are scripts here, so that starting one shows which file was opened.
    /// </summary>
    [Fact]
    public void Help_opens_the_learning_platform_pdf_then_chm_when_its_type_is_associated()
    {
        string pdf = MapLibrary.File("Sys", "Help", "ADC_KSS.pdf");
        string chm = MapLibrary.File("Sys", "Help", "ADC_KSS.chm");
        string opened = MapLibrary.File("Sys", "opened");
        try
        {
            // With KCS as the default, help opens the ADC_KSS files.
            SaveDeafaultInfo(GP_AppID.KCS, "KCS");
            foreach (string file in new[] { pdf, chm })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                // Each script writes the path it was started with into the opened file.
                File.WriteAllText(file, "#!/bin/sh\necho \"$0\" > '" + opened + "'\n");
                System.Diagnostics.Process.Start("chmod", "+x '" + file + "'").WaitForExit();
                // A non-empty default value under the extension key makes the type count as
                // associated.
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(Path.GetExtension(file))) key.SetValue("", "HelpFile");

                ADC_Help();
                Assert.EndsWith(Path.GetFileName(file), MapLibrary.WaitForFile(opened).Trim());
                File.Delete(opened);
                // Deleting the PDF before the next round makes help open the CHM instead.
                File.Delete(file);
            }
        }
        finally
        {
            // Removes both association keys and Sys.GPS so later tests start without them.
            Registry.ClassesRoot.DeleteSubKeyTree(".pdf", false);
            Registry.ClassesRoot.DeleteSubKeyTree(".chm", false);
            File.Delete(MapLibrary.File("MapLib", "Sys.GPS"));
        }
    }
}
