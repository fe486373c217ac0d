namespace PelriTia
{
    /// <summary>
    /// Used to display directional arrows in the Hierarch through Unicode.
    /// </summary>
    public class DisplayArrows
    {
        /// <summary>
        /// Associated with: Right Arrow
        /// </summary>
        public static string BasicRight { get { return "➙"; } }

        /// <summary>
        /// Associated with: UpRight Arrow
        /// </summary>
        public static string UpRight { get { return "➚"; } }

        /// <summary>
        /// Associated with: DownRight Arrow
        /// </summary>
        public static string DownRight { get { return "➘"; } }
    }
}
