/// <summary>
/// The settings that the scenes share for the app session.
/// </summary>
public class Config
{
    public static Config sharedConfig = new Config();
    public GameMode GameMode;
    public string Channel;
    public int CurrentTheme;
    public int CurrentLevel;
}
