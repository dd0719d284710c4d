namespace HelperClasses
{
    public static class Util
    {
        /// <summary>
        /// Inches in one millimetre.
        /// </summary>
        public const float mmtoinchConverter = 1 / 25.4f;
    }
}
