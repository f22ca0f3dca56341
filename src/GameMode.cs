/// <summary>
/// Modes the menu stores in shared config to pick scenes.
/// </summary>
public enum GameMode
{
    ColorBlock = 0,
    Classic = 1,
    CakeMode = 2,
    Sticker = 3,
    Tangram = 4,
}
