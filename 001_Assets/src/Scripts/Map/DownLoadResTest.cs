/*
 * Keeps three fixed download addresses and a WWW handle, and each frame checks for a request while
 * Escape is held.
 */
using UnityEngine;

public class DownLoadResTest : MonoBehaviour {
    private string url = "http://images.example/large/sample.jpg";
    private string txturl = "http://203.0.113.21/dorledex/Resources/table/npc.txt";
    private string tableurl ="http://203.0.113.21/dorledex/npc.unity3d";
    private WWW www;

    public GUIText Test;
    private Color Alpha;
    private bool Appear = false;

	// Update is called once per frame
    void Update()
    {
        if (www != null && Input.GetKey(KeyCode.Escape))
        {
        }
    }
    private int a = 0;
}
