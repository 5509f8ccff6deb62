// Stand-in for the maker's library CLR: XML files through XmlSerializer, and the log file
// CSRS.log in the root folder of CS.Core.
using System;
using System.IO;
using System.Xml.Serialization;

namespace CLR
{
    public static class Archive
    {
        public static object Load_XMLObj(string file, Type type)
        {
            using (FileStream stream = File.OpenRead(file))
            {
                return new XmlSerializer(type).Deserialize(stream);
            }
        }

        public static void Save_XMLObj(object obj, Type type, string file)
        {
            using (FileStream stream = File.Create(file))
            {
                new XmlSerializer(type).Serialize(stream, obj);
            }
        }

        public static void Log(string info)
        {
            File.AppendAllText(CS.Core.System.Root() + "CSRS.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + info + Environment.NewLine);
        }
    }
}
