/*
 * Finds a scene object named Sprite on start; its per-frame update does nothing.
 */
using UnityEngine;
/// <summary>
/// 角色动画
/// </summary>
public class RoleSprite : MonoBehaviour
{
    private bool isPlayAnim = false;	//播放动画
    private GameObject animObj = null;

    void Start()
    {
        animObj = GameObject.Find("Sprite");
    }

    void Update()
    {
    }
}
