/*
 * On Start, sets the orthographic size of the "Camera" object by platform, 1.45 on Android and 1.0
 * on Windows players, and leaves it unchanged elsewhere. ExitFightScene stores "MainScene" as the
 * current scene name and then loads "LoadingScene".
 */
using UnityEngine;

/// <summary>
/// 退出战斗
/// </summary>
public class ExitFight : MonoBehaviour
{
		void Start ()
		{
				SetStart ();
		}
		//退出战斗回到场景
		void ExitFightScene ()
		{
			GlobalObject.gCurrSceneName = "MainScene";
			Application.LoadLevel ("LoadingScene");
		}

		void SetStart ()
		{
				GameObject camera = GameObject.Find ("Camera");
				Camera c = camera.GetComponent<Camera> ();
				if (Application.platform == RuntimePlatform.Android) {
						c.orthographicSize = 1.45f;
				}
				if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.WindowsPlayer) {
						c.orthographicSize = 1.0f;
				}
		}
}
