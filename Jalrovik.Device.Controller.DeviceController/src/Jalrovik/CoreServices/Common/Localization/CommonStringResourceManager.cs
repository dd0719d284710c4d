using System.Resources;

namespace Jalrovik.CoreServices.Common.Localization
{
    /// <summary>
    /// The counter tool's strings (CommonStringResources.resx), in the current UI culture.
    /// </summary>
    public static class CommonStringResourceManager
    {
        public static ResourceManager StringResourceManager { get; } =
            new ResourceManager("Jalrovik.CoreServices.Common.Localization.CommonStringResources", typeof(CommonStringResourceManager).Assembly);
    }
}
