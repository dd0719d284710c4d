namespace Utils.Properties
{
    /// <summary>
    /// The resources of Resources.resx: the About background and the Noto Sans Bold font file.
    /// </summary>
    internal static class Resources
    {
        private static readonly global::System.Resources.ResourceManager resourceManager =
            new global::System.Resources.ResourceManager("Utils.Properties.Resources", typeof(Resources).Assembly);

        internal static global::System.Drawing.Bitmap about_data_masking
        {
            get { return (global::System.Drawing.Bitmap)resourceManager.GetObject("about_data_masking"); }
        }

        internal static byte[] NotoSans_Bold
        {
            get { return (byte[])resourceManager.GetObject("NotoSans_Bold"); }
        }
    }
}
