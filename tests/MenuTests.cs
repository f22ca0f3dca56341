/*
 * Loads the menu scene, drives it with clicks, key presses and waits, then checks the log, the
 * active scene, the shared config and the music source. Each test begins with Play.Session, which
 * resets the started flag, player prefs, the audio object and the log.
 */
using JigsawPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests {
  /// <summary>
  /// Read anew on each access, since Play.Session destroys the audio object between tests.
  /// </summary>
  static AudioSource Music {
    get { return AudioSources.instance.MusicAudioSource(); }
  }

  [Fact]
  public void StartUpRunsOncePerSessionAndAdCountIsSetWhenMissing() {
    Play.Session("com.example.mi.kids");
    // With no shared config, the menu must still show a version text built from the channel that
    // the package identifier yields.
    Config.sharedConfig = null;
    Host.Load("menu");
    Assert.Equal(1, Play.Count("Analytics start YOUR_UMENG_APP_KEY xiaomi"));
    Assert.Equal(1, Play.Count("Analytics duration track False"));
    Assert.Equal(1, Play.Count("Ads banner started"));
    Assert.Equal(1, Play.Count("Ads interstitial started"));
    Assert.Equal("xiaomi_1.0", Play.Find("VersionChannel").GetComponent<Text>().text);
    Assert.True(PlayerPrefs.HasKey("adCount"));
    Assert.Equal(0, PlayerPrefs.GetInt("adCount"));

    // The second load must not repeat start-up: analytics start stays at one, and an existing ad
    // count of 3 is kept instead of being reset to 0.
    PlayerPrefs.SetInt("adCount", 3);
    Host.Load("menu");
    Assert.Equal(1, Play.Count("Analytics start YOUR_UMENG_APP_KEY xiaomi"));
    Assert.Equal(3, PlayerPrefs.GetInt("adCount"));
  }

  /// <summary>
  /// Several identifiers hold more than one channel marker, so the expected values fix the order in
  /// which markers are tried; an identifier with no marker gets the default channel.
  /// </summary>
  [Theory]
  [InlineData("com.nearme.gamecenter.vivo", "oppo")]
  [InlineData("com.mi.vivo", "xiaomi")]
  [InlineData("com.jinli.vivo", "jinli")]
  [InlineData("com.bbk.vivo.mz", "vivo")]
  [InlineData("com.mz.kids", "meizu")]
  [InlineData("com.example.kids", "huawei")]
  public void ChannelIsTheFirstMatchInThePackageElseHuawei(string identifier, string channel) {
    Play.Session(identifier);
    Host.Load("menu");
    Assert.Equal(channel, Config.sharedConfig.Channel);
  }

  [Theory]
  [InlineData("com.bbk.vivo", true)]
  [InlineData("com.nearme.gamecenter.kids", true)]
  [InlineData("com.mz.kids", false)]
  public void BackKeyExitsOncePerPressThroughTheActivityOnVivoAndOppo(string identifier, bool activity) {
    Play.Session(identifier);
    Host.Load("menu");
    // Holding Escape over 0.2 s of frames must give one exit, not one per frame; the second wait,
    // after release, shows that nothing else fires.
    Input.keysHeld.Add(KeyCode.Escape);
    Host.Wait(0.2f);
    Input.keysHeld.Clear();
    Host.Wait(0.2f);
    Assert.Equal(activity ? 1 : 0, Play.Count("currentActivity.DoExit(1)"));
    Assert.Equal(activity ? 0 : 1, Play.Count("Application.Quit"));
    // Exiting through the activity leaves the host running, while the other identifiers quit the
    // application.
    Assert.Equal(activity, Host.running);
  }

  [Theory]
  [InlineData("ShowPaint", "SelectAlbum", "GamePaint", false)]
  [InlineData("ShowEasypaint", "FreeDraw/Scenes/FreeDraw", "GameFreeDraw", false)]
  [InlineData("ShowPiano", "piano", "GamePiano", true)]
  [InlineData("ShowDrum", "Drum", "GameDrum", true)]
  [InlineData("ShowXylophone", "Xylophone", "GameXylophone", true)]
  [InlineData("ShowHappyChick", "GameChick", "GameHappyChick", true)]
  [InlineData("ShowSounds", "SoundsMenu", "GameSounds", true)]
  public void GameButtonPlaysTheSoundAndLoadsItsScene(string button, string scene, string page, bool pausesMusic) {
    Play.Session();
    Host.Load("menu");
    Host.Click(button);
    Assert.Equal(1, Play.Count("Audio SFX plays button"));
    // The scene change is delayed: the menu is still active after 0.36 s and the new scene is
    // loaded by 0.42 s.
    Host.Wait(0.36f);
    Assert.Equal("menu", Play.Scene);
    Host.Wait(0.06f);
    Assert.Equal(scene, Play.Scene);
    Assert.Equal(1, Play.Count("Analytics page " + page));
    Assert.Equal(!pausesMusic, Music.isPlaying);
    Assert.Equal(button == "ShowEasypaint" ? 1 : 0, Play.Count("Ads banner closed"));
  }

  [Theory]
  [InlineData("click ShowPiano", false)]
  [InlineData("click ShowDrum", false)]
  [InlineData("click ShowXylophone", false)]
  [InlineData("click ShowHappyChick", false)]
  [InlineData("click ChoseNextScene 5", false)]
  [InlineData("click ShowCartoon", false)]
  [InlineData("click ShowSounds", true)]
  public void MutedMusicIsPausedOnlyForTheSoundsMenu(string command, bool paused) {
    Play.Session();
    Host.Load("menu");
    // The mute is set after the menu has loaded, so isPlaying then shows only whether the command
    // itself paused the music.
    Music.mute = true;
    Host.Command(command);
    Assert.Equal(!paused, Music.isPlaying);
  }

  [Theory]
  [InlineData(1, GameMode.ColorBlock, "ThemeSelectClassic", "GameColorBlock")]
  [InlineData(2, GameMode.Classic, "ThemeSelect", "GameClassic")]
  [InlineData(3, GameMode.ColorBlock, "ThemeSelectClassic", "GameColorBlock")]
  [InlineData(4, GameMode.Classic, "ThemeSelect", "GameClassic")]
  [InlineData(5, GameMode.CakeMode, "CakePage", "GameCake")]
  public void ChoseNextSceneSetsTheModeAndLoadsItsScene(int play, GameMode mode, string scene, string page) {
    Play.Session();
    Host.Load("menu");
    Host.Command("click ChoseNextScene " + play);
    Assert.Equal(mode, Config.sharedConfig.GameMode);
    // selectMode is static and keeps the raw button number, while 1 and 3 map to one mode and 2
    // and 4 to another.
    Assert.Equal(play, menu.selectMode);
    Assert.Equal(scene, Play.Scene);
    Assert.Equal(1, Play.Count("Analytics page " + page));
    Assert.Equal(mode != GameMode.CakeMode, Music.isPlaying);
    if (mode == GameMode.CakeMode) {
      // Cake mode also sets theme 8 and a level of 1 or 2, so only the range is checked.
      Assert.Equal(8, Config.sharedConfig.CurrentTheme);
      Assert.InRange(Config.sharedConfig.CurrentLevel, 1, 2);
    }
  }

  [Fact]
  public void CartoonPausesTheMusicAndAsksTheActivity() {
    Play.Session();
    Host.Load("menu");
    Host.Command("click ShowCartoon");
    Assert.Equal(1, Play.Count("Analytics event GameAnima"));
    Assert.Equal(1, Play.Count("currentActivity.PlayCartoon(1)"));
    Assert.False(Music.isPlaying);
  }

  [Fact]
  public void NextAndLastPageMoveTheScrollContent() {
    Play.Session();
    Host.Load("menu");
    Host.Command("click NextPage");
    // NextPage moves the content 30 units left and LastPage brings it back to 0; each click plays
    // the button sound, hence the count of 2.
    Play.At(-30, 0, "ScrollContent");
    Host.Command("click LastPage");
    Play.At(0, 0, "ScrollContent");
    Assert.Equal(2, Play.Count("Audio SFX plays button"));
  }
}
