using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// The host, in the Unity player's part: it loads the scene named by its first argument, runs
/// frames and passes on the player's commands, one a line from standard input.
/// </summary>
public static class Host {
  public static bool running = true;

  static Host() {
    // The build settings.
    Application.identifier = "com.example.kidsgame";
    Application.version = "1.0";
    SceneManager.sceneLoaded += scene => Scenes.Build(scene.name);
    Application.quitting += () => running = false;
  }

  /// <summary>
  /// Arguments: the scene (menu unless named), and for GamePage the mode, classic or colorblock,
  /// which the theme pages would set.
  /// </summary>
  static void Main(string[] args) {
    if (args.Length > 1) {
      Config.sharedConfig.GameMode = args[1] == "colorblock" ? GameMode.ColorBlock : GameMode.Classic;
    }
    Load(args.Length > 0 ? args[0] : "menu");
    string line;
    while (running && (line = Console.ReadLine()) != null) {
      try {
        Command(line);
      } catch (Exception e) {
        Console.WriteLine(e.Message);
      }
    }
  }

  public static void Load(string scene) {
    SceneManager.LoadScene(scene);
    Wait(1);
  }

  /// <summary>
  /// Runs one command, then a second of frames.
  /// </summary>
  public static void Command(string line) {
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) {
      return;
    } else if (words[0] == "click") {
      Click(words[1], words.Skip(2).Select(word => (object)int.Parse(word)).ToArray());
    } else if (words[0] == "drag") {
      Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]));
    } else if (words[0] == "key") {
      Input.keysHeld.Add(Enum.Parse<KeyCode>(words[1], true));
      Engine.RunFrame();
      Input.keysHeld.Clear();
    } else if (words[0] == "wait") {
      Wait(Number(words[1]));
      return;
    } else if (words[0] == "show") {
      Show();
      return;
    } else if (words[0] == "track") {
      foreach (TrackableBehaviour target in UnityEngine.Object.FindObjectsOfType<TrackableBehaviour>()) {
        target.OnTrackerUpdate(Enum.Parse<TrackableBehaviour.Status>(words[1]));
      }
    } else {
      Console.WriteLine("commands: click METHOD [INT], drag X1 Y1 X2 Y2, key escape, wait SECONDS, show, track STATUS");
      return;
    }
    Wait(1);
  }

  /// <summary>
  /// A UI button: calls the public method of that name on the first of the scene's scripts that has it.
  /// </summary>
  public static void Click(string method, params object[] args) {
    foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()) {
      MethodInfo found = script.GetType().GetMethod(method, args.Select(arg => arg.GetType()).ToArray());
      if (found != null) {
        found.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
        return;
      }
    }
    Console.WriteLine("No button calls " + method);
  }

  /// <summary>
  /// Press, hold and move over ten frames, then release; in screen pixels.
  /// </summary>
  public static void Drag(float x1, float y1, float x2, float y2) {
    Input.mouseButtonHeld = true;
    for (int i = 0; i <= 10; i++) {
      Input.mousePosition = new Vector3(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10);
      Engine.RunFrame();
    }
    Input.mouseButtonHeld = false;
    Engine.RunFrame();
  }

  public static void Wait(float seconds) {
    for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) {
      Engine.RunFrame();
    }
  }

  /// <summary>
  /// The scene, each visible sprite where it is, each text, and each image's sprite.
  /// </summary>
  static void Show() {
    Console.WriteLine("Scene " + SceneManager.GetActiveScene().name);
    foreach (SpriteRenderer sprite in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Where(sprite => sprite.enabled)) {
      Console.WriteLine("  " + sprite.name + " at " + sprite.transform.position);
    }
    foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>()) {
      Console.WriteLine("  " + text.name + " says " + text.text);
    }
    foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>().Where(image => image.sprite != null)) {
      Console.WriteLine("  " + image.name + " shows " + image.sprite.name + " " + image.sprite.texture.width + "x" + image.sprite.texture.height);
    }
  }

  static float Number(string word) {
    return float.Parse(word, CultureInfo.InvariantCulture);
  }
}
