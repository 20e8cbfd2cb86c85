/*
 * The game's version string; SaveData records it in the update history and AdManager puts it in
 * the review-mode config URL.
 */
namespace OneLine
{
    public static class Version
    {
        public const string BundleVersion = "1.0.0";
    }
}
