/*
 * Drives a download progress bar. SetBar must run first: it finds the percent label, the speed
 * label and the bar sprite under the given transform, and it sets how far the download may fill
 * the bar. SetDownloadBar and SetUnPackProBar then redraw those widgets. When ZipManager reports
 * unpacking, the download fills 0–90% and unpacking fills 90–100%. getInstance returns one shared
 * instance.
 */
using UnityEngine;

public class DownloadBarManager : MonoBehaviour
{
    private Transform updateTextTrans;      //更新
    private Transform speedTextTrans;       //速度
    private Transform updateBarTrans;       //进度条
    private Transform updateBarObj = null;

    private Transform centerTrans = null;

    float srcProgress = 0;		// 上次更新的进度

    private int maxbarlen = 100;
    private int updateBarMax = 296;

    private float starttime = 0f;
    private float speedsum = 0f;
    private float speedpre = 0f;

    private int updsecond = 2;
    public float downSumRes = 0;

    /// <summary>
    /// Time and bar percentage from the first SetDownloadBar call; the average speed is measured
    /// from these two values.
    /// </summary>
    private float inittime = 0;
    private float initbl = 0;

    static DownloadBarManager downloadBarMgr = new DownloadBarManager();
    public static DownloadBarManager getInstance()
    {
        return downloadBarMgr;
    }

    public void SetBar(Transform ptrans, Transform centertrans)
    {
        // A value of 90 leaves the last 10 points of the bar for SetUnPackProBar.
        maxbarlen = ZipManager.getInstance().ifUnPack ? 90 : 100;
        updateBarObj = ptrans;
        centerTrans = centertrans;
        updateTextTrans = ptrans.FindChild("GameObject/Label");
        speedTextTrans = ptrans.FindChild("GameObject/Speed");
        updateBarTrans = ptrans.FindChild("GameObject/UpdateBar/Colour");
    }

    public void SetDownloadBar(int maxresnum, float downresnum, float progress)
    {
        if (updateBarTrans != null)
        {
            // Example with maxresnum 10, downresnum 3, progress 0.5 and maxbarlen 100: startnum is
            // 30 and endnum is 5, so barlen is 35. That shows as 35.00% with an x scale of 35 *
            // 296 / 100 = 103.6.
            float startnum = downresnum * maxbarlen / maxresnum;
            float endnum = progress * maxbarlen / maxresnum;

            float barlen = startnum + endnum;

            updateTextTrans.GetComponent<UILabel>().text = barlen.ToString("f2") + "%";

            float bartime = (barlen * updateBarMax / 100);
            updateBarTrans.localScale = new Vector3(bartime, 13, 1);

            float tempprogress = progress;
            if (srcProgress > 0)      //过滤0
            {
                tempprogress = progress - srcProgress;
            }

            srcProgress = progress;

            /* 平均下载速度计算 */

            float curspeed = (barlen - initbl) * downSumRes / (maxbarlen - initbl);

            // curspeed is the share of downSumRes covered since initbl. On the first call initbl
            // is still 0, and a placeholder speed text is shown instead.
            if (starttime <= 0)
            {
                speedTextTrans.GetComponent<UILabel>().text = "30k/s";
                starttime = Time.time;
                inittime = Time.time;
                initbl = barlen;
            }

            // Refreshed at most every updsecond seconds with the average since inittime, not the
            // rate over the last interval.
            if (Time.time - starttime >= updsecond)
            {
                speedpre = curspeed / (Time.time - inittime);
                speedTextTrans.GetComponent<UILabel>().text = speedpre.ToString("f2") + "k/s";
                starttime = Time.time;
                Debug.Log("平均速度： " + speedpre);
            }
        }
    }

    public void SetUnPackProBar(float curr, int maxnum)
    {
        // curr 5 of maxnum 10 gives 95.00%. This relies on SetBar having run first.
        float currbarlen = 90f + curr / maxnum * 10;

        updateTextTrans.GetComponent<UILabel>().text = currbarlen.ToString("f2") + "%";
        float bartime = currbarlen * updateBarMax / 100;
        updateBarTrans.localScale = new Vector3(bartime, 13, 1);
        speedTextTrans.GetComponent<UILabel>().text = "解压中...";
    }

    public void HideUpdateBarObj()
    {
        // Turns off the bar's XtsUpdate flag, then destroys the mask texture and hides the bar
        // group if that group exists.
        updateBarObj.GetComponent<XtsUpdate>().ifupdate = false;
        if (updateBarObj.FindChild("GameObject") != null)
        {
            Transform masktexture = updateBarObj.FindChild("GameObject/MaskTexture");
            Destroy(masktexture.gameObject);
            updateBarObj.FindChild("GameObject").gameObject.SetActive(false);
        }
    }

    public void DownloadOver()
    {
        Debug.Log("解压结束处理： ");
        // Android SDK builds reset SdkLoad.isInit; other builds attach ResUpdate to the center
        // object that SetBar stored.
        if (ControlPlatform.Plat_AndroidAndSdk)
        {
            Debug.Log("解压结束处理 sdk");
            centerTrans.GetComponent<SdkLoad>().isInit = false;
        }
        else
        {
            Debug.Log("解压结束处理");
            centerTrans.gameObject.AddComponent<ResUpdate>();
        }
    }
}
