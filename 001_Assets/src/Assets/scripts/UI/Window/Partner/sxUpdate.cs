/*
 * On start, makes this object's sliced sprite fully transparent when the linked ordertext label is
 * empty.
 */
using UnityEngine;

public class sxUpdate : MonoBehaviour
{
    private UISlicedSprite sx;
    public GameObject ordertext;

    void Start()
    {
        sx = transform.GetComponent<UISlicedSprite>();
        string text = ordertext.GetComponent<UILabel>().text;
        if (text == string.Empty)
        {
            sx.alpha = 0.0f;
        }
    }

    void Update()
    {
       
    }
}
