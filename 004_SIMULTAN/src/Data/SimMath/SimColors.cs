namespace SIMULTAN.Data.SimMath
{
    /// <summary>
    /// Predefined colors
    /// </summary>
    public static class SimColors
    {
        /// <summary>
        /// Opaque white (#FFFFFFFF)
        /// </summary>
        public static SimColor White => SimColor.FromArgb(255, 255, 255, 255);
        /// <summary>
        /// Opaque black (#FF000000)
        /// </summary>
        public static SimColor Black => SimColor.FromArgb(255, 0, 0, 0);
        /// <summary>
        /// Fully transparent white (#00FFFFFF)
        /// </summary>
        public static SimColor Transparent => SimColor.FromArgb(0, 255, 255, 255);
    }
}
