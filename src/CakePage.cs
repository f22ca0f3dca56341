using System.Collections;
using UnityEngine;

/// <summary>
/// The cake page. It lays the first batch out once SceneBlocks has started, and shows what
/// SceneBlocks reports: a piece placed at position, and the finished page.
/// </summary>
public class CakePage : MonoBehaviour {
  public static CakePage instance;
  public Vector3 position;
  /// <summary>
  /// The outlines, in piece order.
  /// </summary>
  public SpriteRenderer[] blackParts;
  public bool isPartFish;
  public bool isFinish;

  void Awake() {
    instance = this;
  }

  IEnumerator Start() {
    // SceneBlocks records the solved places in its own Start, so the layout waits a frame.
    yield return null;
    SceneBlocks.Instance.InitPartsCakeBlock();
  }

  void Update() {
    if (isPartFish) {
      isPartFish = false;
      Debug.Log("Piece placed at " + position);
    }
    if (isFinish) {
      Debug.Log("Page finished");
      enabled = false;
    }
  }
}
