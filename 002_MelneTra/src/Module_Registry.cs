using Microsoft.Win32;

namespace MelneTra
{
    /// <summary>
    /// The program's settings in the registry, under HKEY_CURRENT_USER.
    /// </summary>
    public class Module_Registry
    {
        public static object ReadRegKey(string path, string name, object defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(path))
            {
                return key == null ? defaultValue : key.GetValue(name, defaultValue);
            }
        }

        public static void WriteRegKey(string path, string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(path))
            {
                key.SetValue(name, value);
            }
        }

        /// <summary>
        /// Reads the program's own key under HKEY_CLASSES_ROOT; null when it is not there.
        /// </summary>
        public static object ClassesReadRegKey()
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(Module_Main.ProductName))
            {
                return key == null ? null : key.GetValue("");
            }
        }
    }
}
