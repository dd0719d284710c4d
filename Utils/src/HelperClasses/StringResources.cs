/*
 * Exposes the dialog texts as static properties. Each read looks its key up anew in this
 * assembly's embedded resources, so a change to the thread's UI culture shows at the next read.
 */
using System.Resources;

namespace HelperClasses
{
    /// <summary>
    /// The dialogs' texts (StringResources.resx), in the current UI culture.
    /// </summary>
    public static class StringResources
    {
        /// <summary>
        /// The base name must match the embedded resource's full name; GetString returns null for a
        /// key the resources lack.
        /// </summary>
        private static readonly ResourceManager resourceManager = new ResourceManager("HelperClasses.StringResources", typeof(StringResources).Assembly);

        public static string AboutTitle => resourceManager.GetString("AboutTitle");
        public static string ToolTitle => resourceManager.GetString("ToolTitle");
        public static string VersionLabel => resourceManager.GetString("VersionLabel");
        public static string CustomSizeDialogTitle => resourceManager.GetString("CustomSizeDialogTitle");
        public static string OKBtn => resourceManager.GetString("OKBtn");
        public static string CancelBtn => resourceManager.GetString("CancelBtn");
        public static string WidthLabel => resourceManager.GetString("WidthLabel");
        public static string HeightLabel => resourceManager.GetString("HeightLabel");
    }
}
