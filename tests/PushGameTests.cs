/*
 * Serves the pushgame folder over a loopback HTTP listener and points WWW at it through
 * WWW_BASE_URL, so the menu's push-game panel downloads a real record list and icons. One test
 * stops the listener to check the fallback icon and ids.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PushGameTests : IDisposable {
  static readonly string Root = FindRoot();
  readonly HttpListener server = new HttpListener();

  /// <summary>
  /// Serves stubs/pushgame/ on a loopback port, as the README's http.server does.
  /// </summary>
  public PushGameTests() {
    // Binding to port 0 gets a free loopback port, released again before HttpListener takes it.
    TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
    probe.Start();
    string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
    probe.Stop();
    server.Prefixes.Add(url);
    server.Start();
    Task.Run(() => {
      while (server.IsListening) {
        HttpListenerContext context = server.GetContext();
        // The request path maps under the served folder; a missing file answers 404 with no body.
        string file = Path.Combine(Root, context.Request.Url.AbsolutePath.TrimStart('/'));
        context.Response.StatusCode = File.Exists(file) ? 200 : 404;
        if (File.Exists(file)) {
          context.Response.OutputStream.Write(File.ReadAllBytes(file));
        }
        context.Response.Close();
      }
    });
    Environment.SetEnvironmentVariable("WWW_BASE_URL", url);
  }

  public void Dispose() {
    // Clearing the variable leaves later WWW downloads with their URLs unchanged.
    Environment.SetEnvironmentVariable("WWW_BASE_URL", null);
    server.Close();
  }

  static string FindRoot() {
    string dir = AppContext.BaseDirectory;
    while (!Directory.Exists(Path.Combine(dir, "stubs", "pushgame"))) {
      dir = Path.GetDirectoryName(dir);
    }
    return Path.Combine(dir, "stubs", "pushgame");
  }

  static Image Icon {
    get { return Play.Find("PushGameIcon").GetComponent<Image>(); }
  }

  [Fact]
  public void PushGameShowsTheDownloadedIconOfARecordPastTheFirstAndPassesItsId() {
    // Four fresh sessions repeat the choice, and the record with id game0 must never be picked.
    for (int i = 0; i < 4; i++) {
      Play.Session();
      Host.Load("menu");
      Host.Command("click PushGame");
      Match chosen = Regex.Match(Play.Log, "iconname=(.*),llk=(.*)");
      Assert.NotEqual("game0", chosen.Groups[2].Value);
      byte[] png = File.ReadAllBytes(Path.Combine(Root, "pushGame", chosen.Groups[1].Value));
      Assert.Equal(png[19], Icon.sprite.texture.width);
      Host.Command("click DownLoadGame");
      Assert.Equal(1, Play.Count("currentActivity.GoLLK(" + chosen.Groups[2].Value + ")"));
    }
  }

  [Fact]
  public void UnreachableServerShowsTheChickIconAndTheDefaultIdIsPassed() {
    Play.Session();
    Host.Load("menu");
    // Stopping the listener after the menu loads makes the downloads fail, so the defaults stay in
    // place.
    server.Stop();
    Host.Command("click PushGame");
    Assert.Equal("chick", Icon.sprite.name);
    Host.Command("click DownLoadGame");
    Assert.Equal(1, Play.Count("currentActivity.GoLLK(com.obdevel.HappyChick)"));
    Host.Command("click DownloadPopStar");
    Assert.Equal(1, Play.Count("currentActivity.GoPopStar(1)"));
  }
}
