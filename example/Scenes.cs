using System.Linq;
using JigsawPro;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Builds the scenes' objects as the Unity scenes hold them: the scripts' inspector fields set,
/// blank sprites for the art, and a camera whose world units are the screen's pixels.
/// </summary>
public static class Scenes {
  /// <summary>
  /// Builds a scene that the example knows; any other is only named.
  /// </summary>
  public static void Build(string name) {
    if (name == "menu") {
      Menu();
    } else if (name == "GamePage") {
      GamePage();
    } else if (name == "CakePage") {
      CakePage();
    } else if (name == "Xylophone") {
      Xylophone();
    } else if (name == "AR") {
      AR();
    } else {
      return;
    }
    Camera camera = Make("Main Camera", Screen.width / 2f, Screen.height / 2f).AddComponent<Camera>();
    camera.orthographicSize = Screen.height / 2f;
    if (!AudioSources.instance) {
      Audio();
    }
  }

  static void Audio() {
    GameObject audio = Make("Audio", 0, 0);
    AudioSources sources = audio.AddComponent<AudioSources>();
    sources.musicAudioSource = Make("Music", 0, 0, audio.transform).AddComponent<AudioSource>();
    sources.sfxAudioSource = Make("SFX", 0, 0, audio.transform).AddComponent<AudioSource>();
    sources.musicAudioSource.Play();
    AudioClips clips = audio.AddComponent<AudioClips>();
    clips.buttonClip = new AudioClip { name = "button" };
    clips.poppingBubbleClip = new AudioClip { name = "poppingBubble" };
    clips.jigsawClips = new[] { new AudioClip { name = "playJigsaw" } };
  }

  static void Menu() {
    menu page = Make("Menu", 0, 0).AddComponent<menu>();
    page.VersionChannel = Make("VersionChannel", 0, 0).AddComponent<Text>();
    page.ScrollContent = Make("ScrollContent", 0, 0).transform;
    page.PromotePanel = Make("PromotePanel", 0, 0);
    page.pushGameIcon = Make("PushGameIcon", 0, 0).AddComponent<Image>();
    page.chickIcon = Blank("chick");
  }

  /// <summary>
  /// Five pieces; in ColorBlock mode only the first batch's outlines and characters are on.
  /// </summary>
  static void GamePage() {
    GameObject puzzle = Make("PuzzleModule", 0, 0);
    int shown = Config.sharedConfig.GameMode == GameMode.ColorBlock ? 2 : 5;
    SpriteRenderer[] outlines = Pieces(puzzle.transform, new[] { "1", "2", "3", "4", "5" }, "outline_", shown);
    Make("mark", 1800, 150);
    Make("mark2", 1700, 200);
    puzzle.AddComponent<PuzzleModule>();
    Make("GamePage", 0, 0).AddComponent<GamePage>().blackParts = outlines;
  }

  /// <summary>
  /// Five pieces; the first, second and fourth share their last two characters, so each fits the
  /// others' slots, the fourth's in the next batch.
  /// </summary>
  static void CakePage() {
    GameObject blocks = Make("SceneBlocks", 0, 0);
    SpriteRenderer[] outlines = Pieces(blocks.transform, new[] { "0101", "0201", "0302", "0401", "0504" }, "outline", 2);
    Make("model", 1700, 250);
    Make("model1", 1400, 250);
    blocks.AddComponent<SceneBlocks>();
    Make("CakePage", 0, 0).AddComponent<CakePage>().blackParts = outlines;
  }

  /// <summary>
  /// Pieces "part" + id at their solved places in a row, their outlines there too, and a
  /// "character" + id for each, above them; the outlines are returned in piece order.
  /// </summary>
  static SpriteRenderer[] Pieces(Transform holder, string[] ids, string outline, int shown) {
    SpriteRenderer[] outlines = new SpriteRenderer[ids.Length];
    for (int i = 0; i < ids.Length; i++) {
      Box(Sprite("part" + ids[i], 300 + 250 * i, 800, holder, 100));
      outlines[i] = Sprite(outline + ids[i], 300 + 250 * i, 800, null, 100);
      outlines[i].enabled = i < shown;
      Box(Sprite("character" + ids[i], 1000 + 150 * i, 950, null, 50)).enabled = i < shown;
    }
    return outlines;
  }

  static void Xylophone() {
    GameObject keys = Make("Xylophone", 0, 0);
    xylophone page = keys.AddComponent<xylophone>();
    page.audioSource = keys.AddComponent<AudioSource>();
    page.notes = "C D E F G A B".Split(' ').Select(note => new AudioClip { name = note }).ToArray();
  }

  /// <summary>
  /// An image target and a word target, their parts hidden until the camera finds them; the
  /// second part of each is an inactive object.
  /// </summary>
  static void AR() {
    Target(Make("ImageTarget", 600, 540).AddComponent<TrackableBehaviour>());
    Target(Make("WordTarget", 1300, 540).AddComponent<WordBehaviour>());
  }

  static void Target(TrackableBehaviour target) {
    target.TrackableName = target.name;
    target.gameObject.AddComponent<WireframeTrackableEventHandler>();
    for (int i = 1; i <= 2; i++) {
      SpriteRenderer part = Sprite(target.name + "Part" + i, target.transform.position.x, 540 - 200 * i, target.transform, 100);
      part.enabled = false;
      part.gameObject.AddComponent<Collider>().enabled = false;
      part.gameObject.AddComponent<WireframeBehaviour>().enabled = false;
      part.gameObject.SetActive(i == 1);
    }
  }

  static GameObject Make(string name, float x, float y, Transform parent = null) {
    GameObject made = new GameObject(name);
    made.transform.position = new Vector3(x, y);
    made.transform.parent = parent;
    return made;
  }

  static Sprite Blank(string name) {
    Texture2D texture = new Texture2D(190, 190) { name = name };
    return UnityEngine.Sprite.Create(texture, new Rect(0, 0, 190, 190), new Vector2(0.5f, 0.5f));
  }

  static SpriteRenderer Sprite(string name, float x, float y, Transform parent, float scale) {
    GameObject made = Make(name, x, y, parent);
    made.transform.localScale = new Vector3(scale, scale, 1);
    SpriteRenderer sprite = made.AddComponent<SpriteRenderer>();
    sprite.sprite = Blank(name);
    return sprite;
  }

  /// <summary>
  /// A collider the size of the blank sprite, at 100 pixels a unit.
  /// </summary>
  static BoxCollider2D Box(Component on) {
    BoxCollider2D box = on.gameObject.AddComponent<BoxCollider2D>();
    box.size = new Vector2(1.9f, 1.9f);
    return box;
  }
}
