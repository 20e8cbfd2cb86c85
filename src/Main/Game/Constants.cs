/*
 * Fixed values of the game: the hint items a new player starts with, the stage numbers (zero-based,
 * in every area) whose first clear grants a hint item, and the key and IV that encrypt the saved
 * data.
 */
namespace Main.Game
{
    public static class Constants
    {
        public const int DefaultHintItemCount = 3;

        /// <summary>
        /// Every fifth stage up to the twentieth, so a hint never falls on the 25th clear that opens
        /// the next area or on the last stage of an area.
        /// </summary>
        public static readonly int[] HintStage = { 4, 9, 14, 19 };

        /// <summary>
        /// AES-256 key (32 ASCII characters) and IV (16 ASCII characters).
        /// </summary>
        public const string EncryptionKey = "k7Qm2Vx9Lp4Rt8Wz1Nc6Hb3Js5Fd0Ga2";
        public const string EncryptionIV = "e4Yu8Io2Pa6Sd1Fg";
    }
}
