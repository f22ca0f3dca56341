/*
 * Plays the three jigsaw pages by dragging pieces with a finger offset, then checks where pieces
 * land, which parts show, the sounds logged and when the page reports it is finished. Classic lays
 * all five pieces in a tray; ColorBlock and Cake show two at a time and bring in the next batch
 * once a batch is placed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PageTests {
  // Where each page holds a dragged piece from the finger, and the pieces' solved places.
  static readonly Vector2 ClassicFinger = new Vector2(140, -200);
  static readonly Vector2 ColorBlockFinger = new Vector2(0, -200);
  static readonly Vector2 CakeFinger = new Vector2(250, 0);
  /// <summary>
  /// Piece index i is solved at x = 300 + 250i, e.g. 300 for part1 and 1300 for part5, all at y
  /// 800.
  /// </summary>
  static float SolvedX(int i) { return 300 + 250 * i; }
  const float SolvedY = 800;

  [Fact]
  public void ClassicPiecesSnapOnTheirPlacesTheTrayClosesUpAndThePageFinishes() {
    Play.Session(mode: GameMode.Classic);
    Host.Load("GamePage");
    // Sorting by x descending puts the rightmost tray slot, at 1800, first; which piece sits there
    // is read back, not assumed.
    Transform[] tray = Enumerable.Range(1, 5).Select(i => Play.Find("part" + i)).OrderByDescending(t => t.position.x).ToArray();
    float[] slots = tray.Select(t => t.position.x).ToArray();
    Assert.Equal(1800, slots[0]);
    Assert.All(tray, t => Assert.Equal(new Vector3(40, 40, 1), t.localScale));

    Transform first = tray[0];
    // A drop away from the piece's solved place returns it to the same slot at tray scale.
    Play.Drop(first.name, 900, 500, ClassicFinger);
    Assert.Equal(slots[0], first.position.x);
    Assert.Equal(new Vector3(40, 40, 1), first.localScale);

    // Names run part1 to part5, so the digit after "part", minus one, is the solved index.
    int n = int.Parse(first.name.Substring(4)) - 1;
    Play.Drop(first.name, SolvedX(n), SolvedY, ClassicFinger);
    Play.At(SolvedX(n), SolvedY, first.name);
    Assert.Equal(new Vector3(100, 100, 1), first.localScale);
    Assert.Equal(1, Play.Count("Audio SFX plays playJigsaw"));
    // Once the first piece is placed, each remaining piece moves one slot right, into the slot of
    // the piece before it.
    for (int k = 1; k < 5; k++) {
      Assert.Equal(slots[k - 1], tray[k].position.x);
    }

    // A placed piece stays put when dragged again, even with no offset.
    Play.Drop(first.name, 900, 500, new Vector2(0, 0));
    Play.At(SolvedX(n), SolvedY, first.name);

    foreach (Transform piece in tray.Skip(1)) {
      Play.Drop(piece.name, SolvedX(int.Parse(piece.name.Substring(4)) - 1), SolvedY, ClassicFinger);
    }
    Host.Wait(1);
    Assert.Equal(5, Play.Count("Audio SFX plays playJigsaw"));
    Assert.Equal(1, Play.Count("Page finished"));
  }

  [Fact]
  public void ColorBlockShowsBatchesOfTwoTheLastTrimmedAndRetryLaysTheBatchOut() {
    Play.Session(mode: GameMode.ColorBlock);
    Host.Load("GamePage");
    Assert.Equal(new[] { true, true, false, false, false }, Enumerable.Range(1, 5).Select(i => Play.Shown("part" + i)));
    Play.At(1700, 200, "part1");
    Play.At(1500, 200, "part2");

    Play.Drop("part1", SolvedX(0), SolvedY, ColorBlockFinger);
    Play.At(SolvedX(0), SolvedY, "part1");
    // The placed piece's character object is removed, while the unplaced one of the batch remains
    // and the next batch stays hidden.
    Assert.Null(GameObject.Find("character1"));
    Assert.NotNull(GameObject.Find("character2"));
    Assert.False(Play.Shown("part3"));

    Play.Drop("part2", SolvedX(1), SolvedY, ColorBlockFinger);
    // Five pieces in batches of two leave a last batch of one, so part5 stays hidden until part4
    // is placed.
    Assert.Equal(new[] { true, true, true, true, false }, Enumerable.Range(1, 5).Select(i => Play.Shown("part" + i)));
    Assert.Equal(new[] { true, true, true, true, false }, Enumerable.Range(1, 5).Select(i => Play.Shown("outline_" + i)));
    Assert.True(Play.Find("character3").GetComponent<BoxCollider2D>().enabled);
    Assert.False(Play.Find("character5").GetComponent<BoxCollider2D>().enabled);
    Play.At(1700, 200, "part3");
    Play.At(1500, 200, "part4");

    Play.Drop("part3", SolvedX(2), SolvedY, ColorBlockFinger);
    // Moving part4 away before Retry shows that Retry returns the unplaced piece to its slot and
    // leaves the placed part3 where it is.
    Play.Find("part4").position = new Vector3(100, 100);
    Host.Command("click Retry");
    Play.At(1700, 200, "part4");
    Play.At(SolvedX(2), SolvedY, "part3");
    Assert.False(Play.Shown("part5"));

    Play.Drop("part4", SolvedX(3), SolvedY, ColorBlockFinger);
    Assert.True(Play.Shown("part5"));
    Assert.True(Play.Shown("outline_5"));
    Play.At(1700, 200, "part5");
    Assert.Equal(0, Play.Count("Page finished"));

    Play.Drop("part5", SolvedX(4), SolvedY, ColorBlockFinger);
    Assert.Equal(1, Play.Count("Page finished"));
  }

  [Fact]
  public void CakePiecesGoOntoASlotWithTheirSuffixEvenInTheNextBatchAndAFilledSlotSendsTheBatchBack() {
    Play.Session(mode: GameMode.CakeMode);
    Host.Load("CakePage");
    // A piece partAABB goes on any slot whose character ends in BB: part0201 takes slot 0
    // (character0101), and part0101 later takes slot 3 (character0401), which is in the next
    // batch.
    Play.At(1700, 250, "part0101");
    Play.At(1400, 250, "part0201");
    Assert.False(Play.Shown("part0302"));

    Play.Drop("part0201", SolvedX(0), SolvedY, CakeFinger);
    Play.At(SolvedX(0), SolvedY, "part0201");
    Assert.Null(GameObject.Find("character0101"));

    // Slot 0 is now filled and slot 2 ends in 02, so both drops send part0101 back to its tray
    // slot.
    Play.Drop("part0101", SolvedX(0), SolvedY, CakeFinger);
    Play.At(1700, 250, "part0101");
    Play.Drop("part0101", SolvedX(2), SolvedY, CakeFinger);
    Play.At(1700, 250, "part0101");

    Play.Drop("part0101", SolvedX(3), SolvedY, CakeFinger);
    Play.At(SolvedX(3), SolvedY, "part0101");
    Assert.Null(GameObject.Find("character0401"));
    Play.At(1700, 250, "part0302");
    Play.At(1400, 250, "part0401");
    Assert.True(Play.Shown("outline0401"));
    Assert.True(Play.Find("character0302").GetComponent<BoxCollider2D>().enabled);

    Play.Drop("part0401", SolvedX(1), SolvedY, CakeFinger);
    Play.Find("part0302").position = new Vector3(100, 100);
    Host.Command("click Retry");
    Play.At(1700, 250, "part0302");
    Play.At(SolvedX(1), SolvedY, "part0401");
    Assert.False(Play.Shown("part0504"));
    Play.Drop("part0302", SolvedX(2), SolvedY, CakeFinger);
    Play.At(1700, 250, "part0504");
    Play.Drop("part0504", SolvedX(4), SolvedY, CakeFinger);
    Assert.Equal(1, Play.Count("Page finished"));
  }

  [Theory]
  [InlineData("GamePage")]
  [InlineData("CakePage")]
  public void GoBackPopsABubbleAndLoadsLevelSelect(string page) {
    Play.Session();
    Host.Load(page);
    Host.Command("click GoBack");
    Assert.Equal(1, Play.Count("Audio SFX plays poppingBubble"));
    Assert.Equal("LevelSelect", Play.Scene);
  }
}
