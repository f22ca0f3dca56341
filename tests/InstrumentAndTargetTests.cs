/*
 * Drives two scenes through host commands: a xylophone key click must log the note it plays, and
 * each AR tracking status must switch every part under both targets on or off.
 */
using UnityEngine;
using Vuforia;
using Xunit;

public class InstrumentAndTargetTests {
  [Fact]
  public void XylophoneKeyPlaysItsNote() {
    Play.Session();
    Host.Load("Xylophone");
    Host.Command("click PlayNote 2");
    Assert.Equal(1, Play.Count("Audio Xylophone plays E"));
  }

  [Fact]
  public void FoundTargetsEnableAllTheirPartsAndOtherStatusesDisableThem() {
    Play.Session();
    Host.Load("AR");
    // The order TRACKED, NOT_FOUND, DETECTED makes each step flip the state before it, so both
    // disabling and re-enabling are checked, and DETECTED counts as found.
    foreach (string status in new[] { "TRACKED", "NOT_FOUND", "DETECTED" }) {
      Host.Command("track " + status);
      bool found = status != "NOT_FOUND";
      foreach (string target in new[] { "ImageTarget", "WordTarget" }) {
        Transform at = GameObject.Find(target).transform;
        Assert.Equal(2, at.GetComponentsInChildren<SpriteRenderer>(true).Length);
        Assert.All(at.GetComponentsInChildren<Renderer>(true), part => Assert.Equal(found, part.enabled));
        Assert.All(at.GetComponentsInChildren<Collider>(true), part => Assert.Equal(found, part.enabled));
        Assert.All(at.GetComponentsInChildren<WireframeBehaviour>(true), part => Assert.Equal(found, part.enabled));
      }
    }
  }
}
