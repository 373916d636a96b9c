/// <summary>
/// String constants naming scenes, so every caller uses the same spelling.
/// </summary>
public abstract class Scenes
{
    public const string TESTSCENE = "testscene";
    public const string ANDROIDONLY = "ANDROIDONLY";
    public const string GAME = "Game";
}
