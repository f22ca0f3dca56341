/*
 * Runs a drag-and-drop jigsaw over this object's SpriteRenderer children in one of two modes. In
 * Classic mode all pieces are shuffled into one row; in ColorBlock mode pieces are revealed a
 * batch at a time. Start records each child's starting transform as its solved pose, and the
 * InitParts methods then move pieces into a tray and record their tray poses. Update turns touch
 * or mouse input into press, drag and release. A released piece snaps onto its solved position
 * when close enough and otherwise goes back to the tray, and CheckFinish runs every frame to end
 * the game or open the next batch. Placed pieces are tracked by name in the static partList, and
 * placement and completion are signalled through flags on GamePage.instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using JigsawPro;

public class PuzzleModule : MonoBehaviour {
  /// <summary>
  /// Set in Start, so it is null until this component has started; a later instance overwrites it.
  /// </summary>
  public static PuzzleModule Instance;
  /// <summary>
  /// Names of placed pieces. Being static, it outlives the component and is shared by every
  /// instance, so Start clears it. A name in this list stops that piece from being picked up again
  /// and counts toward completion.
  /// </summary>
  private static List<string> partList = new List<string>();
  private static List<Vector3> partPosition = new List<Vector3>();
  /// <summary>
  /// Tray poses written by the InitParts methods. Classic indexes them by piece index; ColorBlock
  /// indexes them by tray slot or by position within the batch.
  /// </summary>
  private Vector3[] PartsInitPositions;
  private Vector3[] PartsInitRotations;
  private Vector3[] PartsInitScales;
  /// <summary>
  /// Solved poses: each piece's transform as found in Start, which a release is tested against and
  /// snapped to.
  /// </summary>
  private Vector3[] PartsPositions;
  private Vector3[] PartsScales;
  private Vector3[] PartsRotations;
  private SpriteRenderer[] Parts;
  private int blocks;
  /// <summary>
  /// Batch sizes in ColorBlock mode. blocks indexes the current batch, and CheckFinish may shrink
  /// an entry so the last batch ends at the final piece.
  /// </summary>
  private int[] blocksArray = { 2,2,2,2,2,2,2};
  /// <summary>
  /// Count of pieces revealed so far in ColorBlock mode, placed ones included; the current batch is
  /// the last blocksArray[blocks] of them.
  /// </summary>
  private int currentBlocks = 2;
  private int nParts;
  private int[] randomOrder;
  public int Distance = 0;
  /// <summary>
  /// World-unit distance a released piece may be off its solved position on each axis and still
  /// snap.
  /// </summary>
  private float tolerance = 150;
  private bool lastBackKey;
  /// <summary>
  /// Touch count seen on the previous frame; zero versus non-zero tells press, drag and release
  /// apart.
  /// </summary>
  private int lastTouchCount = 0;
  private bool isDraging = false;
  private GameObject DragingPart;
  private int DragingPartIndex;

  private int index = 0;
  /// <summary>
  /// Index of the first piece in the current ColorBlock batch.
  /// </summary>
  private int colorIndex = 0;

  void Start() {
    Instance = this;
    //parts初始化
    partList.Clear();

    // The solved layout is whatever the scene holds at start. The InitParts methods read Parts and
    // move the pieces, so they must run after this.
    Parts = gameObject.GetComponentsInChildren<SpriteRenderer>();
    nParts = Parts.Length;
    PartsPositions = new Vector3[nParts];
    PartsScales = new Vector3[nParts];
    PartsRotations = new Vector3[nParts];
    for(int i = 0; i < nParts; ++i) {
      int a = i+1;
      PartsPositions[i] = Parts[i].gameObject.transform.position;
      PartsScales[i] = Parts[i].gameObject.transform.localScale;
      PartsRotations[i] = Parts[i].gameObject.transform.eulerAngles;
      if (Config.sharedConfig.GameMode == GameMode.ColorBlock) {
        // The collider is found by the name part1, part2 and so on, while the renderer comes from
        // the child array, so child order must follow that numbering for both to belong to the
        // same piece.
        GameObject.Find("part" + a).GetComponent<BoxCollider2D>().enabled = false;
        Parts[i].enabled = false;
      }
    }

  }
  /// <summary>
  /// Lays out the unplaced pieces of the current ColorBlock batch, the last blocksArray[blocks] of
  /// the first currentBlocks. The first goes at "mark2" and each next one 200 units left of the one
  /// before. PartsInitPositions is indexed by tray slot; the scales and rotations by position within
  /// the batch, so callers subtract colorIndex.
  /// </summary>
  public void InitPartsColorBlock() {
    // For example, with currentBlocks 4 and a batch of 2, colorIndex is 2 and the batch is pieces
    // 2 and 3.
    colorIndex = currentBlocks - blocksArray[blocks];
    PartsInitPositions = new Vector3[blocksArray[blocks]];
    PartsInitScales = new Vector3[blocksArray[blocks]];
    PartsInitRotations = new Vector3[blocksArray[blocks]];
    float board = 42750;
    int b = 0;
    float scale = 0;
    index = 0;

    for (int i = 0; i < blocksArray[blocks]; i++) {
      int a = colorIndex + i;
      // A piece placed earlier keeps its spot and takes no tray slot, so index does not advance
      // for it.
      if (partList.Contains(Parts[a].name)) {
        continue;
      }

      int aa = a + 1;
      float longerSide = Mathf.Max(Parts[a].sprite.rect.width, Parts[a].sprite.rect.height);
      Debug.Log("longerSide =" + longerSide);
      // Scales each piece so its longer sprite side fills a fixed size. For example, a longer side
      // of 190 gives 42750 / 285 = 150.
      scale = board / (longerSide * 1.5f);
      Debug.Log("scale=" + scale);

      // Distance depends on the screen's height-to-width ratio: below 1.5 it is 900, from 1.5 up
      // it is 850, and above 2.1 the second test lowers it to 800. A 1920 by 1080 portrait screen,
      // ratio about 1.78, gets 850.
      if (Screen.height * 1.0 / Screen.width < 1.5) {
        Distance = 900;
      } else {
        Distance = 850;
      }
      if (Screen.height * 1.0 / Screen.width > 2.1f) {
        Distance = 800;
      }

      // Turns back on the collider and renderer that Start disabled in this mode, so the piece can
      // be hit and seen.
      GameObject.Find("part" + aa).GetComponent<BoxCollider2D>().enabled = true;
      Parts[a].enabled = true;
      if (index == 0) {
        Parts[a].transform.position = new Vector3(GameObject.Find("mark2").transform.position.x, GameObject.Find("mark2").transform.position.y);
      } else {
        Parts[a].transform.position = new Vector3(Parts[b].transform.position.x - 200, Parts[b].transform.position.y);
      }
      b = a;
      Parts[a].transform.localScale = new Vector3(scale, scale, 1);
      PartsInitPositions[index++] = Parts[a].transform.position;
      PartsInitRotations[i] = Parts[a].transform.localRotation.eulerAngles;
      PartsInitScales[i] = Parts[a].transform.localScale;
    }
  }
  public void InitPartsClassicBlock() {
    if (partList != null) {
      partList.Clear();
    }
    PartsInitPositions = new Vector3[nParts];
    PartsInitScales = new Vector3[nParts];
    PartsInitRotations = new Vector3[nParts];

    float board = 10000;
    // Shuffles piece indices by giving each a random key from 1 to 9999, then bubble-sorting the
    // keys in descending order while swapping randomOrder alongside. Keys 5, 9, 2 for pieces 0, 1,
    // 2 give the order 1, 0, 2. Equal keys keep their relative order.
    randomOrder = new int[nParts];
    int[] randomOrderIndex = new int[nParts];
    for (int i = 0; i < nParts; ++i) {
      randomOrder[i] = i;
      randomOrderIndex[i] = Random.Range(1, 10000);
    }

    for (int i = 0; i < nParts; ++i) {
      for (int j = 0; j < nParts - 1; ++j) {
        if (randomOrderIndex[j] < randomOrderIndex[j + 1]) {
          int temp = randomOrderIndex[j];
          randomOrderIndex[j] = randomOrderIndex[j + 1];
          randomOrderIndex[j + 1] = temp;

          temp = randomOrder[j];
          randomOrder[j] = randomOrder[j + 1];
          randomOrder[j + 1] = temp;
        }
      }
    }

    int k = 0;
    float scale = 0;

    int gap = 200;

    // Scale and gap depend only on piece count: 16 pieces give 10000 / 101, about 99, with gap
    // 200; 9 give about 66.7 and 50; 6 give 50 and 70; any other count gives 40 and 70.
    if (Parts.Length == 16) {
      scale = board / (100+1);

      gap=200;
    } else if (Parts.Length == 9) {
      scale = board / (149+1);
      gap=50;
    } else if (Parts.Length == 6) {
      scale = board / (199+1);
      gap=70;
    }
    else {
      scale = board / (249+1);
      gap=70;
    }
    for (int i = 0; i < Parts.Length; ++i) {
      int jj = randomOrder[i];
      if (i == 0) {
        Parts[jj].transform.position = new Vector3(GameObject.Find("mark").transform.position.x, GameObject.Find("mark").transform.position.y);
      } else {
        k = randomOrder[i - 1];
        // Each piece sits left of the previous shuffled one by its texture width plus the gap,
        // so the row spacing tracks the sprite size.
        Parts[jj].transform.position = new Vector3(Parts[k].transform.position.x - Parts[jj].sprite.texture.width - gap, Parts[k].transform.position.y);
      }
      Parts[jj].transform.localScale = new Vector3(scale, scale, 1);
      // Poses are stored by piece index, not by row slot; the rearranging loops in Update reach a
      // row slot through randomOrder.
      PartsInitPositions[jj] = Parts[jj].transform.position;
      PartsInitRotations[jj] = Parts[jj].transform.localRotation.eulerAngles;
      PartsInitScales[jj] = Parts[jj].transform.localScale;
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
    // Subtracted from the screen position while dragging, so the piece sits 200 pixels above the
    // finger, and in Classic also 140 pixels to its left.
    Vector2 dragOffset = new Vector2(0, -200);
    if (Config.sharedConfig.GameMode == GameMode.Classic) {
      dragOffset = new Vector2(140, -200);
    }

    // A touch takes priority over the mouse, and the mouse counts as one touch. A position of
    // exactly (0, 0) is treated as no input.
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

      // Input.touchCount is zero for the mouse; either way, the assignment at the end of Update
      // sets lastTouchCount from touchCount.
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

        iTween.ScaleTo(DragingPart, PartsScales[DragingPartIndex], 0.3f);
        iTween.RotateTo(DragingPart, PartsRotations[DragingPartIndex], 0.5f);
        DragingPart.GetComponent<SpriteRenderer>().sortingOrder = 50;

      }
    } //结束触碰
    else if (lastTouchCount != 0 && touchCount == 0) {
      if (isDraging) {
        lastTouchCount = touchCount;

        isDraging = false;
        bool isPlaced = false;
        //放在属于它且对的地方
        if (Mathf.Abs(DragingPart.transform.position.x - PartsPositions[DragingPartIndex].x) <= tolerance) {
          if (Mathf.Abs(DragingPart.transform.position.y - PartsPositions[DragingPartIndex].y) <= tolerance) {

            partList.Add(DragingPart.name);
            GamePage.instance.position = PartsPositions[DragingPartIndex];
            DragingPart.transform.position = PartsPositions[DragingPartIndex];
            Debug.Log("放置" + DragingPartIndex + "到位置(x" + inputPosition.x + ",y" + inputPosition.y + ")");
            DragingPart.GetComponent<SpriteRenderer>().sortingOrder = 20;
            AudioClips.instance.JigsawSFX("playJigsaw");

            //分散剩余的部件
            if (Config.sharedConfig.GameMode == GameMode.Classic) {
              // Closes the gap left by the placed piece: unplaced pieces are walked in shuffled
              // order, and the n-th one moves to the tray position of randomOrder[n]. With
              // randomOrder 2, 0, 1 and piece 0 placed, piece 2 keeps its spot and piece 1 moves
              // to piece 0's old spot.
              index = 0;
              int partIndex = 0;
              int randomIndex = 0;
              for (int i = 0; i < Parts.Length; ++i) {
                partIndex = randomOrder[i];
                if (partList.Contains(Parts[partIndex].name)) {
                  continue;
                }
                randomIndex = randomOrder[index];
                iTween.MoveTo(Parts[partIndex].gameObject, PartsInitPositions[randomIndex], 0.5f);
                index++;
              }
            } else if (Config.sharedConfig.GameMode == GameMode.ColorBlock) {
              // Sorting order rises with the batch and the piece index, so later-placed pieces
              // draw over earlier ones.
              DragingPart.GetComponent<SpriteRenderer>().sortingOrder = 20 + currentBlocks + DragingPartIndex;
              int partIndex = 0;
              index = 0;
              // Unplaced pieces of the batch take tray slots 0, 1 and so on in order, matching how
              // InitPartsColorBlock filled them.
              for (int i = 0; i < blocksArray[blocks]; i++) {
                partIndex = colorIndex + i;
                if (partList.Contains(Parts[partIndex].name)) {
                  continue;
                }
                iTween.MoveTo(Parts[partIndex].gameObject, PartsInitPositions[index], 0.5f);
                index++;
              }

              foreach (SpriteRenderer child in GamePage.instance.blackParts) {
                if (child == null) {
                  continue;
                }
                // Compares each outline's name after its eighth character with the piece name
                // after its four-character part prefix; on a match, it destroys the object named
                // character plus that suffix.
                if (child.name.Substring(8) == DragingPart.name.Substring(4)) {
                  Destroy(GameObject.Find("character" + DragingPart.name.Substring(4)));
                }
              }
            }
            GamePage.instance.isPartFinish = true;
            isPlaced = true;
          }
        }
        if (!isPlaced) {
          //对号不对但没超出范围匹配不对，回到原来不属于自己的位置
          //对号不对且超出范围匹配不对，回到原来不属于自己的位置
          Debug.Log("放置" + DragingPartIndex + "失败，回到原位, (" + DragingPart.transform.position.x + ","
              + DragingPart.transform.position.y + ") -> (" + PartsPositions[DragingPartIndex].x
              + "," + PartsPositions[DragingPartIndex].y + ");");
          // In Classic the tray is rearranged as after a placement, and the dragged piece animates
          // back to its tray scale and rotation.
          if (Config.sharedConfig.GameMode == GameMode.Classic) {
            index = 0;
            int partIndex = 0;
            int randomIndex = 0;
            for (int i = 0; i < Parts.Length; ++i) {
              partIndex = randomOrder[i];
              if (partList.Contains(Parts[partIndex].name)) {
                continue;
              }
              randomIndex = randomOrder[index];
              iTween.MoveTo(Parts[partIndex].gameObject, PartsInitPositions[randomIndex], 0.5f);
              index++;
            }
            iTween.ScaleTo(DragingPart, PartsInitScales[DragingPartIndex], 0.5f);
            iTween.RotateTo(DragingPart, PartsInitRotations[DragingPartIndex], 0.5f);
          } else if (Config.sharedConfig.GameMode == GameMode.ColorBlock) {
            int partIndex = 0;
            index = 0;
            for (int i = 0; i < blocksArray[blocks]; i++) {
              partIndex = colorIndex + i;
              if (partList.Contains(Parts[partIndex].name)) {
                continue;
              }
              iTween.MoveTo(Parts[partIndex].gameObject, PartsInitPositions[index], 0.5f);
              index++;
            }
            // The batch arrays are indexed from the batch start, so colorIndex is subtracted from
            // the piece index.
            iTween.ScaleTo(DragingPart, PartsInitScales[DragingPartIndex - colorIndex], 0.5f);
            iTween.RotateTo(DragingPart, PartsInitRotations[DragingPartIndex - colorIndex], 0.5f);
          }
          DragingPart.GetComponent<SpriteRenderer>().sortingOrder = 20;
        }
      }
    } //拖拽中
    else if (lastTouchCount != 0 && touchCount != 0) {
      if (isDraging) {
        Vector3 worldPosition1 = Camera.allCameras[0].ScreenToWorldPoint(inputPosition - dragOffset);
        // The piece follows the input on every frame of the drag; assigning a Vector2 sets z to 0.
        DragingPart.transform.position = new Vector2(worldPosition1.x, worldPosition1.y);
      }
    }
    //拖拽结束
    lastTouchCount = touchCount;
    // Runs every frame, so a finished batch is detected on the frame of its final placement.
    CheckFinish();
  }



  /// <summary>
  /// In Classic the game ends once every piece is placed. In ColorBlock, once every revealed piece
  /// is placed, the game either ends or reveals the next batch. To reveal it, blocks advances and
  /// currentBlocks grows by the next batch size, capped at Parts.Length by shrinking that batch;
  /// the matching outlines and character colliders are then turned on and InitPartsColorBlock lays
  /// out the new pieces. With 7 pieces and currentBlocks 6, a batch of 2 would give 8, so it is cut
  /// to 1 and currentBlocks becomes 7.
  /// </summary>
  public void CheckFinish() {
    int count = 0;
    if (Config.sharedConfig.GameMode == GameMode.Classic) {
      count = PartsPositions.Length;
    } else if (Config.sharedConfig.GameMode == GameMode.ColorBlock) {
      count = currentBlocks;
    }
    if (partList != null && partList.Count == count) {
      if (Config.sharedConfig.GameMode == GameMode.Classic) {
        GamePage.instance.isFinish = true;

      } else if (Config.sharedConfig.GameMode == GameMode.ColorBlock) {
        if (partList.Count == Parts.Length) {
          GamePage.instance.isFinish = true;
        } else {
          blocks++;
          if (currentBlocks + blocksArray[blocks] > Parts.Length) {
            blocksArray[blocks] = Parts.Length - currentBlocks;
            currentBlocks = Parts.Length;
          } else {
            currentBlocks = currentBlocks + blocksArray[blocks];
          }
          // partList.Count equals the old currentBlocks here, so only newly revealed indices are
          // enabled; character names are numbered from 1.
          for (int j = partList.Count; j < currentBlocks; j++) {
            int i = j + 1;
            GameObject.Find("character" + i).GetComponent<BoxCollider2D>().enabled = true;

            GamePage.instance.blackParts[j].enabled = true;
            GamePage.instance.blackParts[j].sortingOrder = 20 + currentBlocks + j;
          }
          InitPartsColorBlock();
        }
      }
    }
  }

  public void OnFinish() {
  }

  /// <summary>
  /// Clears the touch state before loading the level selection scene.
  /// </summary>
  public void GoBack() {
    lastTouchCount = 0;
    AudioClips.instance.PlayPoppingBubbleSFX();
    SceneManager.LoadScene("LevelSelect");
  }
  public void Retry() {
    // Lays out the current ColorBlock batch again, sending its unplaced pieces back to the tray.
    InitPartsColorBlock();
  }

}
