/*
 * Holds one static instance whose settable mainCameraObj is reached by other code through
 * getInstance.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{

    private static CameraManager cameraMgr = new CameraManager();
    public static CameraManager getInstance()
    {
        return cameraMgr;
    }

    public GameObject mainCameraObj { get; set; }

}
