/*
 * Runs a drag-and-drop puzzle over this object's SpriteRenderer children, in which pieces are
 * revealed a few at a time and a piece may fill any slot whose name ends in the same two
 * characters. Start records each child's starting transform as its solved slot pose, hides every
 * piece and caches two anchor positions; InitPartsCakeBlock moves the current batch onto those
 * anchors. Update turns touch or mouse input into press, drag and release: a released piece snaps
 * into a free matching slot within tolerance or goes back to the tray. CheckFinish runs every
 * frame and either ends the game or reveals the next batch. Placed piece names go in the static
 * partList and filled slot names in partContainer, and progress is signalled through
 * CakePage.instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using JigsawPro;

public class SceneBlocks : MonoBehaviour {
  public static SceneBlocks Instance;
  /// <summary>
  /// Names of placed pieces, shared by every instance and kept across scene loads because it is
  /// static; Start clears it. A name in this list stops the piece from being picked up and counts
  /// toward completion.
  /// </summary>
  private static List<string> partList = new List<string>();
  private static List<Vector3> partPosition = new List<Vector3>();
  private Vector3[] PartsInitPositions;
  private Vector3[] PartsInitRotations;
  private Vector3[] PartsInitScales;
  private Vector3[] PartsPositions;
  private Vector3[] PartsScales;
  private Vector3[] PartsRotations;
  private SpriteRenderer[] Parts;
  private int blocks;
  /// <summary>
  /// Batch sizes. blocks indexes the current batch, and CheckFinish may shrink an entry so the last
  /// batch ends at the final piece.
  /// </summary>
  private int[] blocksArray = { 2,2,2,2,2,2,2,2 };
  private int currentBlocks = 2;
  private int nParts;
  private int[] randomOrder;
  private float tolerance = 150;
  private float xfactor = 600;
  private float yfactor = 150;
  private float distance = 300;
  private bool lastBackKey;
  private int lastTouchCount = 0;
  private bool isDraging = false;
  private GameObject DragingPart;
  private int DragingPartIndex;

  private int index = 0;
  private int colorIndex = 0;
  /// <summary>
  /// Names of slots already filled. A piece may fill another piece's slot, so filled slots are
  /// tracked apart from partList.
  /// </summary>
  private List<string> partContainer = new List<string>();
  /// <summary>
  /// Set when the matching slot found on release is already filled, which sends the piece back; the
  /// failure path clears it.
  /// </summary>
  private bool isPlace = false;
  private Vector3 modelPosition;
  private Vector3 modelPosition1;
  void Start() {
    Instance = this;
    //parts初始化
    partList.Clear();
    partContainer.Clear();

    Parts = gameObject.GetComponentsInChildren<SpriteRenderer>();
    nParts = Parts.Length;
    PartsPositions = new Vector3[nParts];
    PartsScales = new Vector3[nParts];
    PartsRotations = new Vector3[nParts];
    for(int i = 0; i < nParts; ++i) {
      PartsPositions[i] = Parts[i].gameObject.transform.position;
      PartsScales[i] = Parts[i].gameObject.transform.localScale;
      PartsRotations[i] = Parts[i].gameObject.transform.eulerAngles;
      // Every piece starts hidden and unclickable until InitPartsCakeBlock reveals its batch.
      Parts[i].gameObject.GetComponent<BoxCollider2D>().enabled = false;
      Parts[i].enabled = false;

    }
    // Tray anchors: the first unplaced piece of a batch goes to model and every later one to
    // model1.
    modelPosition = GameObject.Find("model").transform.position;
    modelPosition1 = GameObject.Find("model1").transform.position;
  }

  /// <summary>
  /// Reveals and lays out the unplaced pieces of the current batch, the last blocksArray[blocks] of
  /// the first currentBlocks. PartsInitPositions is indexed by tray slot; the scales and rotations
  /// by position within the batch, so callers subtract colorIndex.
  /// </summary>
  public void InitPartsCakeBlock() {
    // For example, with currentBlocks 2 and a batch of 2, colorIndex is 0 and the batch is pieces
    // 0 and 1.
    colorIndex = currentBlocks - blocksArray[blocks];
    PartsInitPositions = new Vector3[blocksArray[blocks]];
    PartsInitScales = new Vector3[blocksArray[blocks]];
    PartsInitRotations = new Vector3[blocksArray[blocks]];
    float scale = 0;
    index = 0;
    for (int i = 0; i < blocksArray[blocks]; i++) {
      int a = colorIndex + i;
      if (partList.Contains(Parts[a].name)) {
        continue;
      }

      // Fixed scale for every tray piece, whatever its sprite size.
      scale = 120;

      Parts[a].gameObject.GetComponent<BoxCollider2D>().enabled = true;
      Parts[a].enabled = true;
      // With more than two unplaced pieces in a batch, every piece after the first is stacked on
      // model1.
      if (index == 0) {
        Parts[a].transform.position = new Vector3(modelPosition.x, modelPosition.y);
      } else {
        Debug.Log("height=" + Parts[a].sprite.texture.height);
        Parts[a].transform.position = new Vector3(modelPosition1.x, modelPosition1.y);
      }

      Parts[a].transform.localScale = new Vector3(scale, scale, 1);
      PartsInitPositions[index++] = Parts[a].transform.position;
      PartsInitRotations[i] = Parts[a].transform.localRotation.eulerAngles;
      PartsInitScales[i] = Parts[a].transform.localScale;
    }
  }

  void Update() {
    //捕获返回键
    if (Input.GetKey(KeyCode.Escape) && lastBackKey == false) {
      lastBackKey = true;
      return;
    }
    lastBackKey = Input.GetKey(KeyCode.Escape);

    Vector2 inputPosition = Vector2.zero;
    int touchCount = 0;
    // Subtracted from the screen position while dragging, so the piece sits 250 pixels left of the
    // finger.
    Vector2 dragOffset = new Vector2(250, 0);

    if (Input.touchCount > 0) {
      inputPosition = Input.GetTouch(0).position;
      touchCount = Input.touchCount;
    } else if (Input.GetMouseButton(0)) {
      inputPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
      touchCount = 1;
    }

    //开始触碰
    if (inputPosition != Vector2.zero && lastTouchCount == 0) {

      Vector3 touchWorldPosition = Camera.allCameras[0].ScreenToWorldPoint(inputPosition);
      RaycastHit2D hit = Physics2D.Raycast(touchWorldPosition, Vector2.zero);

      //防止多次点击相同的物体和窗口
      if (hit && partList != null && partList.Count > 0) {
        foreach (string part in partList) {
          if (hit.transform.gameObject.name == part) {
            return;
          }
        }
      }

      lastTouchCount = Input.touchCount;
      //防止多次点击相同的物体和首先被点击的物体是part
      if (hit && hit.transform.gameObject.name.StartsWith("part") && !isDraging) {
        isDraging = true;
        DragingPart = hit.transform.gameObject;
        for (int i = 0; i < nParts; i++) {
          if (DragingPart == Parts[i].gameObject) {
            DragingPartIndex = i;
            break;
          }
        }

        // While held, the piece animates back to its solved scale and rotation, and its sorting
        // order is raised to 100.
        iTween.ScaleTo(DragingPart, PartsScales[DragingPartIndex], 0.3f);
        iTween.RotateTo(DragingPart, PartsRotations[DragingPartIndex], 0.5f);
        DragingPart.GetComponent<SpriteRenderer>().sortingOrder = 100;

      }
    } //结束触碰
    else if (lastTouchCount != 0 && touchCount == 0 && isDraging) {
      int i = 0;
      //得出为哪一个part
      for (i = 0; i < nParts; ++i) {
        string dragingName = DragingPart.name;
        string partName = Parts[i].transform.gameObject.name;
        if (partName.Substring(partName.Length - 2, 2) == dragingName.Substring(dragingName.Length - 2, 2)) {
          DragingPartIndex = i;

        } else {
          continue;
        }
        //防止多次放置
        //放在属于它且对的地方
        if (Mathf.Abs(DragingPart.transform.position.x - PartsPositions[DragingPartIndex].x) <= tolerance) {
          if (Mathf.Abs(DragingPart.transform.position.y - PartsPositions[DragingPartIndex].y) <= tolerance) {
            // A slot already filled refuses the piece rather than letting later matching slots be
            // tried.
            if (partContainer.Contains(Parts[DragingPartIndex].name)) {
              isPlace = true;
              break;
            }
            // The dragged piece snaps to the matched slot's solved position, which may belong to a
            // different piece; partList records the piece and partContainer the slot.
            CakePage.instance.position = PartsPositions[DragingPartIndex];
            CakePage.instance.isPartFinish = true;
            DragingPart.transform.position = PartsPositions[DragingPartIndex];
            Debug.Log("放置" + DragingPartIndex + "到位置(x" + inputPosition.x + ",y" + inputPosition.y + ")");
            AudioClips.instance.JigsawSFX("playJigsaw");
            DragingPart.GetComponent<SpriteRenderer>().sortingOrder = 20;
            partList.Add(DragingPart.name);
            partContainer.Add(Parts[i].name);

            //分散剩余的部件
            DragingPart.GetComponent<SpriteRenderer>().sortingOrder = 20 + currentBlocks + DragingPartIndex;
            int partIndex = 0;
            index = 0;
            // Unplaced pieces of the batch take tray slots 0, 1 and so on in order, matching
            // InitPartsCakeBlock.
            for (int j = 0; j < blocksArray[blocks]; j++) {
              partIndex = colorIndex + j;
              if (partList.Contains(Parts[partIndex].name)) {
                continue;
              }
              iTween.MoveTo(Parts[partIndex].gameObject, PartsInitPositions[index], 0.5f);
              index++;
            }


            foreach (SpriteRenderer child in CakePage.instance.blackParts) {
              if (child == null) {
                continue;
              }
              // Each outline whose last four name characters match the filled slot's causes the
              // character object with that suffix to be destroyed.
              if (child.name.Substring(child.name.Length - 4, 4) == Parts[DragingPartIndex].name.Substring(Parts[DragingPartIndex].name.Length - 4, 4)) {
                Destroy(GameObject.Find("character" + Parts[DragingPartIndex].name.Substring(Parts[DragingPartIndex].name.Length - 4, 4)));

              }
            }

            break;
          }
        }
      }
      // Fails when no matching slot was close enough or the close one was already filled.
      if (i >= nParts || isPlace) {
        isPlace = false;
        //对号不对但没超出范围匹配不对，回到原来不属于自己的位置

        //对号不对且超出范围匹配不对，回到原来不属于自己的位置
        Debug.Log("放置" + DragingPartIndex + "失败，回到原位, ("
                  + DragingPart.transform.position.x + ","
                  + DragingPart.transform.position.y + ") -> ("
                  + PartsPositions[DragingPartIndex].x + ","
                  + PartsPositions[DragingPartIndex].y + ");");

        int partIndex = 0;
        index = 0;
        for (int j = 0; j < blocksArray[blocks]; j++) {
          partIndex = colorIndex + j;
          if (partList.Contains(Parts[partIndex].name)) {
            continue;
          }
          iTween.MoveTo(Parts[partIndex].gameObject, PartsInitPositions[index], 0.5f);
          index++;
        }

        // DragingPartIndex is now the last slot tested; the dragged piece's own index gives its tray
        // scale and rotation.
        int dragedIndex = System.Array.IndexOf(Parts, DragingPart.GetComponent<SpriteRenderer>());
        iTween.ScaleTo(DragingPart, PartsInitScales[dragedIndex - colorIndex], 0.5f);
        iTween.RotateTo(DragingPart, PartsInitRotations[dragedIndex - colorIndex], 0.5f);
        DragingPart.GetComponent<SpriteRenderer>().sortingOrder = 20;
      }
      lastTouchCount = touchCount;
      isDraging = false;
    } //拖拽中
    else if (lastTouchCount != 0 && touchCount != 0) {
      if (isDraging) {
        Vector3 worldPosition1 = Camera.allCameras[0].ScreenToWorldPoint(inputPosition - dragOffset);
        // Assigning a Vector2 sets z to 0.
        DragingPart.transform.position = new Vector2(worldPosition1.x, worldPosition1.y);
      }
    }
    lastTouchCount = touchCount;
    // Runs every frame, so a completed batch is noticed on the frame of its last placement.
    CheckFinish();
  }



  /// <summary>
  /// Once every revealed piece is placed, the game ends if all pieces are placed. Otherwise blocks
  /// advances and currentBlocks grows by the next batch size, capped at Parts.Length by shrinking
  /// that batch; the new outlines are then shown above earlier ones and InitPartsCakeBlock lays out
  /// the new pieces. With 5 pieces and currentBlocks 4, a batch of 2 would give 6, so it becomes 1
  /// and currentBlocks becomes 5.
  /// </summary>
  public void CheckFinish() {
    if (partList != null && partList.Count == currentBlocks) {
      if (partList.Count == Parts.Length) {
        CakePage.instance.isFinish = true;

      } else {
        blocks++;
        if (currentBlocks + blocksArray[blocks] > Parts.Length) {
          blocksArray[blocks] = Parts.Length - currentBlocks;
          currentBlocks = Parts.Length;
        } else {
          currentBlocks = currentBlocks + blocksArray[blocks];
        }
        // partList.Count equals the old currentBlocks here, so only newly revealed indices are
        // touched.
        for (int j = partList.Count; j < currentBlocks; j++) {
          // The "character" name comes from each piece's last four name characters, so those names
          // must line up with the outlines.
          // A slot filled from an earlier batch has lost its "character" already.
          GameObject character = GameObject.Find("character" + Parts[j].transform.gameObject.name.Substring(Parts[j].transform.gameObject.name.Length - 4, 4));
          if (character) {
            character.GetComponent<BoxCollider2D>().enabled = true;
          }
          CakePage.instance.blackParts[j].enabled = true;
          CakePage.instance.blackParts[j].sortingOrder = 20 + currentBlocks + j;
        }
        InitPartsCakeBlock();
      }
    }
  }

  public void OnFinish() {
  }

  public void GoBack() {
    // Clears the touch state before loading the level selection scene.
    lastTouchCount = 0;
    AudioClips.instance.PlayPoppingBubbleSFX();
    SceneManager.LoadScene("LevelSelect");
  }
  public void Retry() {
    // Lays out the current batch again, sending its unplaced pieces back to the anchors.
    InitPartsCakeBlock();
  }
}
