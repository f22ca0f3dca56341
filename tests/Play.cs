using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using JigsawPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a fresh app session on the engine stand-in and reads what it logs.
/// </summary>
static class Play {
  static StringWriter log = new StringWriter();

  public static string Log {
    get { return log.ToString(); }
  }

  public static void Session(string identifier = "com.example.kidsgame", GameMode mode = GameMode.ColorBlock) {
    Host.running = true;
    typeof(menu).GetField("started", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    if (AudioSources.instance) {
      UnityEngine.Object.Destroy(AudioSources.instance.gameObject);
    }
    Config.sharedConfig = new Config { GameMode = mode };
    PlayerPrefs.DeleteAll();
    Application.identifier = identifier;
    log = new StringWriter();
    Console.SetOut(log);
  }

  public static int Count(string line) {
    return Regex.Matches(Log, "^" + Regex.Escape(line) + "$", RegexOptions.Multiline).Count;
  }

  public static string Scene {
    get { return SceneManager.GetActiveScene().name; }
  }

  public static Transform Find(string name) {
    return GameObject.Find(name).transform;
  }

  public static bool Shown(string name) {
    return Find(name).GetComponent<SpriteRenderer>().enabled;
  }

  /// <summary>
  /// Drags a piece so that it is dropped at the place given, the finger held off it by offset.
  /// </summary>
  public static void Drop(string part, float x, float y, Vector2 offset) {
    Vector3 from = Find(part).position;
    Host.Drag(from.x, from.y, x + offset.x, y + offset.y);
    Host.Wait(1);
  }

  public static void At(float x, float y, string name) {
    Vector3 at = Find(name).position;
    Assert.Equal((x, y), (at.x, at.y));
  }
}
