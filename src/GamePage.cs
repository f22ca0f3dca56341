using System.Collections;
using UnityEngine;

/// <summary>
/// The jigsaw page. It lays the pieces out for the mode once PuzzleModule has started, and shows
/// what PuzzleModule reports: a piece placed at position, and the finished page.
/// </summary>
public class GamePage : MonoBehaviour {
  public static GamePage instance;
  public Vector3 position;
  /// <summary>
  /// The outlines, in piece order.
  /// </summary>
  public SpriteRenderer[] blackParts;
  public bool isPartFinish;
  public bool isFinish;

  void Awake() {
    instance = this;
  }

  IEnumerator Start() {
    // PuzzleModule records the solved places in its own Start, so the layout waits a frame.
    yield return null;
    if (Config.sharedConfig.GameMode == GameMode.Classic) {
      PuzzleModule.Instance.InitPartsClassicBlock();
    } else if (Config.sharedConfig.GameMode == GameMode.ColorBlock) {
      PuzzleModule.Instance.InitPartsColorBlock();
    }
  }

  void Update() {
    if (isPartFinish) {
      isPartFinish = false;
      Debug.Log("Piece placed at " + position);
    }
    if (isFinish) {
      Debug.Log("Page finished");
      enabled = false;
    }
  }
}
