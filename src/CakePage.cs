using System.Collections;
using UnityEngine;

/// <summary>
/// The cake page: the jigsaw page's members and display, with SceneBlocks laying out the first
/// batch once it has started.
/// </summary>
public class CakePage : GamePage {
  public static new CakePage instance;

  void Awake() {
    instance = this;
  }

  IEnumerator Start() {
    // SceneBlocks records the solved places in its own Start, so the layout waits a frame.
    yield return null;
    SceneBlocks.Instance.InitPartsCakeBlock();
  }
}
