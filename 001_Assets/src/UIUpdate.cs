/*
 * Spins the child named "GameObject" 10 degrees about z each frame, when that child exists.
 */
using UnityEngine;

public class UIUpdate : MonoBehaviour {
    AsyncOperation async = null;//异步过程控制
    Transform rotTrans;
     void Awake()
    {
        rotTrans = transform.FindChild("GameObject");
        
    }
    void Update(){
        if (rotTrans != null)
        {
            rotTrans.Rotate(0f, 0f, 10f);
        }
    }
}
