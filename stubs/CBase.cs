// Stand-in for the maker's library CBase: the display and help languages, bilingual text and
// message boxes, the language handed to the application, and file associations.
using Microsoft.Win32;
using System.Windows.Forms;

namespace CBase
{
    public enum LanguageID
    {
        Eng,
        Chn
    }

    public static class LanHelp
    {
        public static LanguageID iLanShow = LanguageID.Eng;
        public static LanguageID iLanHelp = LanguageID.Eng;

        public static string Get(string en, string cn)
        {
            return iLanShow == LanguageID.Chn ? cn : en;
        }

        public static void Show(string en, string cn)
        {
            MessageBox.Show(Get(en, cn));
        }

        public static DialogResult Show(string en, string cn, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(Get(en, cn), caption, buttons);
        }
    }

    public static class MSG_Manager
    {
        public static int LanguagID;

        public static void Set_LanguagID(int ID)
        {
            LanguagID = ID;
        }
    }

    public static class FileAssociation
    {
        /// <summary>
        /// True when HKEY_CLASSES_ROOT holds a key for the extension with a non-empty default value.
        /// </summary>
        public static bool IsAssociated(string ext)
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(ext))
            {
                return key != null && !string.IsNullOrEmpty(key.GetValue("") as string);
            }
        }
    }
}
