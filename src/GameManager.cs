public static class GameManager
{
    // One star of a star rating; ratings repeat it once per star.
    public const string DEFAULT_STAR_TEXT = "\u2605";
}
