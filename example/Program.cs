// The library's example: starts GP_SYS on the map library as the calling application does, prints
// the catalogue, and keeps the SMP file given as the argument among the recent files.
using System;

namespace ZALVETIA.Base.Doc.Example
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            GP_SYS.Init("User", 1);
            foreach (GP_SYS.GP_Platform platform in GP_SYS.GetSysInfo().platforms)
            {
                Console.WriteLine(platform);
                foreach (GP_SYS.GP_Map map in platform.Maps)
                {
                    Console.WriteLine("    " + map);
                }
            }
            Console.Write(GP_SYS.GetAllMapInfo());
            if (args.Length > 0)
            {
                CSF.AddRecentFile_SMPFile(args[0]);
                CSF.SaveRecentFiles();
                foreach (string file in CSF.GetRecentSMPFiles())
                {
                    Console.WriteLine(file);
                }
            }
        }
    }
}
