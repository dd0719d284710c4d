namespace ExtentionMethods
{
    using System.Windows.Forms;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Reflection;

    public static class Extentions
    {
         
        /// <summary>
        /// Do deep copy object.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static T DeepClone<T>(this T obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Uses the runtime type so derived objects copy fully; true preserves object
                // references, so shared and cyclic references survive the round trip.
                var formatter = new System.Runtime.Serialization.DataContractSerializer(
                    obj == null ? typeof(T) : obj.GetType(), null, int.MaxValue, false, true, null);
                formatter.WriteObject(ms, obj);
                // Rewind before reading, or ReadObject starts at the end of the stream.
                ms.Position = 0;

                return (T)formatter.ReadObject(ms);
            }
        }

        /// <summary>
        /// Get app version to display in about
        /// </summary>
        public static void GetAppVersion(this Label control, bool IsForAboutDialog = false)
        {
            if (IsForAboutDialog)
                control.Text = FormatVersion(string.Format(LogSettings.Resources.StringResources.label_version, Assembly.GetExecutingAssembly().GetName().Version.ToString()));
            else
            {
                // For ADD SendLogsfrom Viewer Menu is clicked, display what version it is
                control.Text = FormatVersion(string.Format("v{0}", Assembly.GetExecutingAssembly().GetName().Version.ToString()));
                control.Font = new Font(control.Font, FontStyle.Underline);
            }
        }

        /// <summary>
        /// Formatting version to display as 4 digits
        /// </summary>
        static string FormatVersion(string version)
        {
            var ver = version.Split('.');

            if (ver[2].Length < 2)
                ver[2] = "0" + ver[2];

            if (ver[3].Length < 2)
                ver[3] = "0" + ver[3];

            return string.Join(".", ver);
        }
    }
}
