/*
 * Asks a version server whether the game may start, and collects the text and links used for
 * experience-version tips. checkVersion stores the callback, fetches the server base address from
 * serverGetUrl if serverUrl is still empty, and then requests version.php with the version, the
 * channel and a per-request random value. The reply is acted on only when keyValue equals the MD5
 * of that random value, canPlay and md5Key, and then the callback runs or canNotPlayReason is
 * shown. SilenceCheckVersion sends the same request but only refreshes the two tip strings.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class VersionManage : MonoBehaviour {

    public static string serverGetUrl = "http://203.0.113.10/EsportLegend/url.html";
    public static string serverUrl = string.Empty;
    public static string SteamStoreUrl = "https://store.steampowered.com/app/YOUR_APP_ID/__EsportsLegend/";
    private static string md5Key = "YOUR_MD5_KEY";
    /// <summary>
    /// Set by each request and read back when its reply is hashed.
    /// </summary>
    public static string thisRequestRandom = string.Empty;

    /// <summary>
    /// Kept static between checkVersion and the coroutine that invokes it, and invoked only when
    /// canPlay is 1.
    /// </summary>
    private static System.Action canStartGameCallBack;

    private JSONNode serverResult;

    // WeGame平台定制的体验版体验提示，和直接上传Steam平台的体验版体验提示
    public static string WeGameExperienceTips = "当前游戏版本是体验版，后续内容敬请期待！欢迎加入【电竞传奇】官方QQ群：123456789。";
    public static string SteamExperienceTips = "当前游戏版本是体验版，后续内容敬请期待！欢迎加入【电竞传奇】官方QQ群：123456789。也可以关注我们的Steam商店，加入愿望单后游戏上线后可收到第一时间提示！";

    void Start()
    {

    }

    // 根据字节数组生成MD5
    private string GetMd5FromBytes(byte[] data)
    {
        // Builds a lowercase hex digest with two characters per byte, so the 16-byte hash becomes
        // the 32-character string compared with keyValue.
        byte[] result = System.Security.Cryptography.MD5.Create().ComputeHash(data);

        var strB = new System.Text.StringBuilder();

        foreach (var t in result)
        {
            strB.Append(t.ToString("x2").ToLower());
        }

        var md5Str = strB.ToString();

        return md5Str;
    }

    // 静默检查一次版本
    public void SilenceCheckVersion()
    {
        StartCoroutine(SilenceGetAnnouncement());
    }

    IEnumerator SilenceGetAnnouncement()
    {
        string v = ConfigManage.versionInfo.version.ToString();
        string c = ConfigManage.versionInfo.channel.ToString();
        
        // A local time string followed by a two-digit suffix, since the integer Random.Range(10,
        // 99) returns 10 to 98.
        string r = System.DateTime.Now.ToString() + UnityEngine.Random.Range(10, 99);
        thisRequestRandom = r;

        WWW getData = new WWW(serverUrl + "version.php?v=" + v + "&c=" + c + "&r=" + r);
        yield return getData;

        // Failures are ignored here, and on success only the two tip texts are replaced.
        if (getData.error == null)
        {
            serverResult = JSON.Parse(getData.text);

            // 获取相关配置
            SteamExperienceTips = serverResult["SteamExperienceTips"];
            WeGameExperienceTips = serverResult["WeGameExperienceTips"];
        }
    }

    public void checkVersion(System.Action _canStartGameCallBack)
    {
        canStartGameCallBack = _canStartGameCallBack;

        // The base address is fetched once and reused by later checks.
        if (serverUrl == string.Empty)
        {
            StartCoroutine(getServerUrl());
        }
        else
        {
            StartCoroutine(getAnnouncement());
        }
    }

    IEnumerator getServerUrl()
    {
        WWW getData = new WWW(serverGetUrl);
        yield return getData;

        if (getData.error != null)
        {
            // On failure nothing else runs, so the start callback is not invoked.
            TipsManage.showDisappearTips("版本服务器请求失败，请重试！", 1.5f);
        }
        else
        {
            // Trimmed so that surrounding whitespace such as a newline does not end up in the
            // request address.
            serverUrl = getData.text.Trim();
            StartCoroutine(getAnnouncement());
        }
    }

    IEnumerator getAnnouncement()
    {
        string v = ConfigManage.versionInfo.version.ToString();
        string c = ConfigManage.versionInfo.channel.ToString();

        // 取得毫秒数作为唯一ID，时间戳
        string r = CommonManage.GetTimeStamp(System.DateTime.Now).ToString() + UnityEngine.Random.Range(10, 99);
        thisRequestRandom = r;



        WWW getData = new WWW(serverUrl + "version.php?v=" + v + "&c=" + c + "&r=" + r);

        yield return getData;

        if (getData.error != null)
        {
            TipsManage.showDisappearTips("版本检测失败，请检测网络是否可用", 1.5f);
        }
        else
        {
            serverResult = JSON.Parse(getData.text);

            // 获取相关配置
            SteamExperienceTips = serverResult["SteamExperienceTips"];
            WeGameExperienceTips = serverResult["WeGameExperienceTips"];
            WeGameJumpButton = serverResult["WeGameJumpButton"].AsInt;
            WeGameJumpUrl = serverResult["WeGameJumpUrl"];
            SteamStoreUrl = serverResult["SteamJumpUrl"];


            // The hash input is the random value of this request, the canPlay text and md5Key
            // joined together, and keyValue must match the lowercase hex digest exactly.
            byte[] data3 = System.Text.Encoding.UTF8.GetBytes(thisRequestRandom + (string)serverResult["canPlay"] + md5Key);
            string md5Value = GetMd5FromBytes(data3);
            if (serverResult["keyValue"].ToString() != md5Value)
            {
                TipsManage.showDisappearTips("网络请求失败，请重试！", 1.5f);
            }
            else
            {
                submitAnnouncement(true);
            }
        }
    }

    // 解析版本公告
    private void submitAnnouncement(bool submit)
    {
        // canPlay 1 starts the game through the stored callback, and any other value shows the
        // server's reason text.
        if(serverResult["canPlay"].AsInt == 1)
        {
            canStartGameCallBack.Invoke();
        }
        else
        {
            TipsManage.showDisappearTips(serverResult["canNotPlayReason"], 1.5f);
        }
    }

    // 特殊平台上显示的体验版提示 也可以手动显示体验版提示
    public static int WeGameJumpButton = 0;
    /// <summary>
    /// Overwritten from the reply's WeGameJumpUrl on each verified checkVersion response.
    /// </summary>
    public static string WeGameJumpUrl = "";
    public static void showExperienceTips()
    {
        UIController.singleton.showNode(UI_NODE.UI_Announcement);
    }
}
