/*
 * Holds static build switches and screen helpers; on Android the ratios scale against an 800×480
 * reference, and otherwise they return 1.
 */
using UnityEngine;

public class ControlPlatform : MonoBehaviour {

    public static bool OutNet_Backup = false;         // 备用内网开关

    public static bool Outer_Net = true;           // 外网开关

    public static bool Plat_Android = true;        // ANDROID开关

    /// <summary>
    /// Evaluated once when the class loads, so changing Plat_Android at run time does not change
    /// this value.
    /// </summary>
    public static bool Plat_AndroidAndSdk = Plat_Android && true;

    public static bool plat_PcTest = false;       // pc测试开关

    public static bool plat_AllRes = true;         // 所有素材开关

    static float defHeigh = 480;

    static float defWidth = 800;

    public static float GetResolutionRatio()
    {
        if (!Plat_Android)
        {
            return 1;
        }

        // Uses float division because defHeigh is a float; a screen 1080 pixels high gives 2.25.
        return Screen.height / defHeigh;
    }

    public static float GetResolutionRatioW()
    {
        if (!Plat_Android)
        {
            return 1;
        }

        return Screen.width / defWidth;
    }

    public static float GetShowArea()
    {
        float ratio = 1.0f;
        if (ControlPlatform.Plat_Android)
        {
            ratio = 2.7f;
        }
        else
        {
            ratio = 4.0f;
        }

        return ratio;
    }
}
