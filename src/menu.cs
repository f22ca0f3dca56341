/*
 * Main menu controller that sets up shared config, analytics and ads once per process, handles the
 * Android back key and launches each activity. Start derives a channel from the application
 * identifier, runs first-time setup only while the static started flag is false, and shows the
 * channel and version. Each Show method plays the button sound and starts a coroutine that waits
 * 0.4 seconds, records analytics, usually pauses unmuted music, then loads a scene or calls the
 * Android activity. PushGame downloads a record list, picks one record, downloads its icon and
 * keeps its id for DownLoadGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using JigsawPro;

public class menu : MonoBehaviour
{
    /// <summary>
    /// Static, so it survives scene reloads; once set true after setup, returning to the menu skips
    /// analytics and ad initialisation.
    /// </summary>
    private static bool started = false;
    public static int SoundType;
    /// <summary>
    /// Holds the chosen menu button; buttons 3 and 4 share a GameMode with 1 and 2, so only this
    /// value tells them apart.
    /// </summary>
    public static int selectMode = 1;
    /// <summary>
    /// Remembers whether Escape was already held, so holding the key triggers the exit action once
    /// rather than every frame.
    /// </summary>
    private bool lastBackKey = false;

    public GameObject PromotePanel;
    public Text VersionChannel;
    public Transform ScrollContent;
    private PushAppInfo info;
    public Image pushGameIcon;
    /// <summary>
    /// Texture from the last icon download, destroyed before a new one replaces it so repeated
    /// downloads do not pile up.
    /// </summary>
    private Texture2D tmpPng;
    public Sprite chickIcon;

    private string llkStarId = "5F9BDCn";
    /// <summary>
    /// Package id handed to GoLLK by DownLoadGame; ParseTXT overwrites it with the chosen record's
    /// second field.
    /// </summary>
    private string packName = "com.obdevel.HappyChick";
    private string popStarId = "5VMJqeA";
    // Use this for initialization
    void Start()
    {
        // Seeds adCount at 0 only when the key is missing, leaving any stored count intact.
        if (!PlayerPrefs.HasKey("adCount"))
        {
            PlayerPrefs.SetInt("adCount", 0);
        }
        if (started == false)
        {

            Debug.Log("application=" + Application.identifier);
            // Config is created here only if no earlier scene made it; the rest of this class
            // reads sharedConfig assuming it exists.
            if (Config.sharedConfig == null)
            {
                Config.sharedConfig = new Config();
                started = false;
            }
            // Checks run in order and the first matching substring wins, so an identifier
            // containing several of them gets the earliest branch; one matching none falls to the
            // final default channel.
            if (Application.identifier.Contains("nearme.gamecenter"))
            {
                Config.sharedConfig.Channel = "oppo";
            }
            else if (Application.identifier.Contains("mi"))
            {
                Config.sharedConfig.Channel = "xiaomi";
            }
            else if (Application.identifier.Contains("jinli"))
            {
                Config.sharedConfig.Channel = "jinli";
            }
            else if (Application.identifier.Contains("vivo"))
            {
                Config.sharedConfig.Channel = "vivo";
            }
            else if (Application.identifier.Contains("mz"))
            {
                Config.sharedConfig.Channel = "meizu";
            }
            else
            {
                Config.sharedConfig.Channel = "huawei";
            }

            if (started == false)
            {
                // Analytics is keyed by the channel set above, so channel selection must come
                // before this call.
                Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", Config.sharedConfig.Channel);
                Umeng.Analytics.EnableActivityDurationTrack(false);
                started = true;
                AdsInit.InitBanner();
                AdsInit.InitIntl();

            }
        }
        // Runs on every Start, even when setup is skipped; with channel c and version 1.2 the
        // label reads c_1.2.
        VersionChannel.text = Config.sharedConfig.Channel + "_" + Application.version;
    }

    void Update()
    {
        // GetKey stays true on every frame the key is held, which is why lastBackKey gates the
        // action.
        if (Input.GetKey(KeyCode.Escape))
        {
            if (lastBackKey == false)
            {
                lastBackKey = true;
                // These two channels exit through the activity's DoExit method; all others call
                // Application.Quit.
                if (Config.sharedConfig.Channel == "vivo" || Config.sharedConfig.Channel == "oppo")
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            jo.Call("DoExit", 1);
                        }
                    }
                }
                else
                {
                    Application.Quit();
                }
            }
        }
        else
        {
            lastBackKey = false;
        }
    }

    public void ShowPaint()
    {
        JigsawPro.AudioClips.instance.ButtonSFX();
        StartCoroutine(Gopaint());
    }

    IEnumerator Gopaint()
    {
        // Waits 0.4 seconds after the button sound before loading; the other launch coroutines use
        // the same delay.
        yield return new WaitForSeconds(0.4f);
        Umeng.Analytics.PageBegin("GamePaint");
        SceneManager.LoadSceneAsync("SelectAlbum");
    }

    public void ShowEasypaint()
    {
        JigsawPro.AudioClips.instance.ButtonSFX();
        StartCoroutine(Goeasypaint());
    }

    IEnumerator Goeasypaint()
    {
        yield return new WaitForSeconds(0.4f);
        Umeng.Analytics.PageBegin("GameFreeDraw");
        // Only this launch closes the banner before leaving the menu.
        AdsInit.CloseBanner();
        SceneManager.LoadSceneAsync("FreeDraw/Scenes/FreeDraw");
    }

    public void ShowPiano()
    {
        JigsawPro.AudioClips.instance.ButtonSFX();
        StartCoroutine(Gopiano());
    }

    IEnumerator Gopiano()
    {
        yield return new WaitForSeconds(0.4f);
        Umeng.Analytics.PageBegin("GamePiano");
        // Pause is skipped for a muted source, so its state is left as it is.
        if (!JigsawPro.AudioSources.instance.MusicAudioSource().mute)
        {
            JigsawPro.AudioSources.instance.MusicAudioSource().Pause();
        }
        SceneManager.LoadSceneAsync("piano");
    }

    public void ShowDrum()
    {
        JigsawPro.AudioClips.instance.ButtonSFX();
        StartCoroutine(GoDrum());
    }

    IEnumerator GoDrum()
    {
        yield return new WaitForSeconds(0.4f);
        Umeng.Analytics.PageBegin("GameDrum");
        if (!JigsawPro.AudioSources.instance.MusicAudioSource().mute)
        {
            JigsawPro.AudioSources.instance.MusicAudioSource().Pause();
        }
        SceneManager.LoadSceneAsync("Drum");
    }

    public void ShowXylophone()
    {
        JigsawPro.AudioClips.instance.ButtonSFX();
        StartCoroutine(GoXylophone());
    }
    IEnumerator GoXylophone()
    {
        yield return new WaitForSeconds(0.4f);
        Umeng.Analytics.PageBegin("GameXylophone");
        if (!JigsawPro.AudioSources.instance.MusicAudioSource().mute)
        {
            JigsawPro.AudioSources.instance.MusicAudioSource().Pause();
        }
        SceneManager.LoadSceneAsync("Xylophone");
    }

    /// <summary>
    /// Maps the button to GameMode and selectMode: 1 and 3 give ColorBlock, 2 and 4 Classic, 5
    /// CakeMode; any other value changes neither, yet still plays the sound and runs GoNextScene
    /// with the previous mode.
    /// </summary>
    public void ChoseNextScene(int play)
    {
        if (play == 1)
        {
            Config.sharedConfig.GameMode = GameMode.ColorBlock;
            selectMode = 1;            
        }
        else if (play == 2)
        {
            Config.sharedConfig.GameMode = GameMode.Classic;
            selectMode = 2;
        }
        else if(play == 3)
        {
            Config.sharedConfig.GameMode = GameMode.ColorBlock;
            selectMode = 3;
        }
        else if (play == 4)
        {
            Config.sharedConfig.GameMode = GameMode.Classic;
            selectMode = 4;
        }
        else if (play == 5)
        {
            Config.sharedConfig.GameMode = GameMode.CakeMode;
            selectMode = 5;
        }
        JigsawPro.AudioClips.instance.ButtonSFX();
        // Started by name, so the string must match the GoNextScene method exactly.
        StartCoroutine("GoNextScene");
    }

    IEnumerator GoNextScene()
    {
        yield return new WaitForSeconds(0.4f);
        // A mode other than these three, such as Sticker or Tangram, loads no scene and the menu
        // stays open.
        if (Config.sharedConfig.GameMode == GameMode.ColorBlock)
        {
            Umeng.Analytics.PageBegin("GameColorBlock");
            SceneManager.LoadScene("ThemeSelectClassic");
        }
        else if (Config.sharedConfig.GameMode == GameMode.Classic)
        {
            Umeng.Analytics.PageBegin("GameClassic");
            SceneManager.LoadScene("ThemeSelect");
        }
        else if (Config.sharedConfig.GameMode == GameMode.CakeMode)
        {
            Umeng.Analytics.PageBegin("GameCake");
            Config.sharedConfig.CurrentTheme = 8;
            // Integer Random.Range excludes the upper bound, so the level is 1 or 2.
            Config.sharedConfig.CurrentLevel = Random.Range(1, 3);
            if (!JigsawPro.AudioSources.instance.MusicAudioSource().mute)
            {
                JigsawPro.AudioSources.instance.MusicAudioSource().Pause();
            }
            SceneManager.LoadScene("CakePage");
        }
    }

    public void ShowCartoon()
    {
        JigsawPro.AudioClips.instance.ButtonSFX();
        StartCoroutine(playCartoon());
    }

    IEnumerator playCartoon()
    {
        yield return new WaitForSeconds(0.4f);
        // Logged as an analytics event rather than a page; playback is handed to the activity's
        // PlayCartoon method instead of a scene.
        Umeng.Analytics.Event("GameAnima");
        if (!JigsawPro.AudioSources.instance.MusicAudioSource().mute)
        {
            JigsawPro.AudioSources.instance.MusicAudioSource().Pause();
        }
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("PlayCartoon", 1);
            }
        }
    }

    public void ShowHappyChick()
    {
        JigsawPro.AudioClips.instance.ButtonSFX();
        StartCoroutine(GoHappyChick());
    }

    IEnumerator GoHappyChick()
    {
        yield return new WaitForSeconds(0.4f);
        Umeng.Analytics.PageBegin("GameHappyChick");
        if (!JigsawPro.AudioSources.instance.MusicAudioSource().mute)
        {
            JigsawPro.AudioSources.instance.MusicAudioSource().Pause();
        }
        SceneManager.LoadScene("GameChick");
    }

    public void ShowSounds()
    {
        JigsawPro.AudioClips.instance.ButtonSFX();
        StartCoroutine(GoSounds());
    }

    IEnumerator GoSounds()
    {
        yield return new WaitForSeconds(0.4f);
        // Pauses music without checking mute, unlike the other launches.
        JigsawPro.AudioSources.instance.MusicAudioSource().Pause();
        Umeng.Analytics.PageBegin("GameSounds");
        SceneManager.LoadSceneAsync("SoundsMenu");
    }

    private class PushAppInfo
    {
        public string iconName;
        public string llkId;

        /// <summary>
        /// Expects a record like icon|id; a record without a '|' throws IndexOutOfRangeException at
        /// p[1].
        /// </summary>
        public static PushAppInfo ParseInfo(string record)
        {
            PushAppInfo appInfo = new PushAppInfo();
            string[] p = record.Split('|');
            appInfo.iconName = p[0];
            appInfo.llkId = p[1];
            return appInfo;
        }
    }

    public void NextPage()
    {
        JigsawPro.AudioClips.instance.ButtonSFX();
        // Moves the scroll content to world x -30 to show the second page; LastPage moves it back
        // to 0.
        ScrollContent.position = new Vector3(-30f, 0f, 0f);
    }

    public void LastPage()
    {
        JigsawPro.AudioClips.instance.ButtonSFX();
        ScrollContent.position = new Vector3(0f, 0f, 0f);
    }

    public void PushGame()
    {
        StartCoroutine(GetAppInfo());
    }

    /// <summary>
    /// Fetches the record list; on error the chick icon is shown, otherwise the text goes to
    /// ParseTXT.
    /// </summary>
    IEnumerator GetAppInfo()
    {
        string url = "https://pushgame.example/pushGame/appInfo8.txt";
        WWW www = new WWW(url);
        yield return www;
        if (www == null || !string.IsNullOrEmpty(www.error))
        {
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.error);
            }
            pushGameIcon.sprite = chickIcon;
            // Full opacity is set on both the fallback and the success paths.
            pushGameIcon.color = new Color(1, 1, 1, 1);
        }
        else
        {
            ParseTXT(www.text);
        }
    }

    public void ParseTXT(string config)
    {
        // Records are separated by '!' after trimming surrounding whitespace; fewer than two
        // pieces fall back to the chick icon.
        string[] str = config.Trim().Split('!');
        Debug.Log("length=" + str.Length);
        if (str == null || str.Length < 2)
        {
            pushGameIcon.sprite = chickIcon;
            pushGameIcon.color = new Color(1, 1, 1, 1);
            return;
        }
        // Index 0 is never chosen, so a single record shows the chick icon. For example, "a|x!b|y!c|z"
        // yields index 1 or 2.
        int idx = Random.Range(1, str.Length);
        info = PushAppInfo.ParseInfo(str[idx]);
        Debug.Log("iconname=" + info.iconName + ",llk=" + info.llkId);
        packName = info.llkId;
        StartCoroutine(DownLoadPNG(info.iconName));
    }

    IEnumerator DownLoadPNG(string name)
    {
        // The record's icon name is appended to the same base path as the list file.
        string url = "https://pushgame.example/pushGame/" + name;
        Debug.Log("url=" + url);
        WWW www = new WWW(url);
        yield return www;
        if (www == null || !string.IsNullOrEmpty(www.error))
        {
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.error);
            }
            pushGameIcon.sprite = chickIcon;
            pushGameIcon.color = new Color(1, 1, 1, 1);
        }
        else
        {
            // Destroys the previous downloaded texture before replacing it; the first download has
            // none to destroy.
            if (tmpPng != null)
            {
                Destroy(tmpPng);
            }
            tmpPng = www.texture;
            // The sprite covers the whole texture with its pivot at the centre.
            Sprite newSprite = Sprite.Create(tmpPng, new Rect(0f, 0f, tmpPng.width, tmpPng.height), new Vector2(0.5f, 0.5f));
            pushGameIcon.sprite = newSprite;
            pushGameIcon.color = new Color(1, 1, 1, 1);
        }
    }

    public void DownLoadGame()
    {
        Umeng.Analytics.Event("DownLoadGame");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Sends packName to the activity's GoLLK method; it is the default id unless a
                // pushed record replaced it.
                jo.Call("GoLLK", packName);
            }
        }
    }

    public void DownloadPopStar()
    {
        Umeng.Analytics.Event("PopStar");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Sends the fixed argument 1 to the activity's GoPopStar method after logging the
                // event.
                jo.Call("GoPopStar", 1);
            }
        }
    }
}
