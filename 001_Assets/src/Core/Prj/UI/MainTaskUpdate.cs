using UnityEngine;

public class MainTaskUpdate : MonoBehaviour
{

    private GameObject hideUIobj;

    // Use this for initialization
    void Start()
    {
        // Looked up once at start; stays null if no active object named TaskShowUI exists.
        hideUIobj = GameObject.Find("TaskShowUI");
    }
}
