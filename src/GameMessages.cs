/*
 * Groups string constants used as message names for tutorial, mining and update status and for
 * indicators. Each value matches its constant's name.
 */
namespace CryptoKing
{
    public class GameMessages
    {
        #region status

        // game
        public const string TutorialEnabled = "TutorialEnabled";
        public const string TutorialDisabled = "TutorialDisabled";

        public const string MiningSuccessful = "MiningSuccessful";
        public const string UpdateSuccessful = "UpdateSuccessful";

        // indicator
        public const string IndicatorEnabled = "IndicatorEnabled";
        public const string IndicatorDisabled = "IndicatorDisabled";
        public const string AllIndicatorsDisabled = "AllIndicatorsDisabled";

        #endregion
    }
}
