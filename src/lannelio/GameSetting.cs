namespace lannelio
{
    /// <summary>
    /// Site settings for the lobby: the currency symbol shown with money, the page names put into
    /// the help and log links of config.xml, and the money mode the top bar starts in.
    /// </summary>
    public class GameSetting
    {
        private GameSetting()
        {
        }

        private static readonly GameSetting s_instance = new GameSetting();
        public static GameSetting instance { get { return s_instance; } }

        public string GetCurrentSymbol()
        {
            return "$";
        }

        /// <summary>
        /// Replaces "IGLog/" in the configured log link; the same name keeps the link as written.
        /// </summary>
        public string GetIGLogName()
        {
            return "IGLog";
        }

        /// <summary>
        /// Replaces "IGHelp/" in the configured help link; the same name keeps the link as written.
        /// </summary>
        public string GetIGHelpName()
        {
            return "IGHelp";
        }

        /// <summary>
        /// TopViewModel.SetMoneyMode takes 1 or 2; 1 is also the mode the top bar starts with.
        /// </summary>
        public int GetDefaultMoneyMode()
        {
            return 1;
        }
    }
}
