/*
 * Bobs an object up and down while movetype is 2. Any other non-zero value runs MoveObj without
 * moving anything, and 0 skips it.
 */
using UnityEngine;

public class MoveDriectUpdate : MonoBehaviour
{
    public int movetype=0;
    int leftpos = -100;
    int rightpos = 100;
    int minpos = 0;
    public float maxpos = 20;
    float movespeed = 0.003f;
    bool movedir=false;

    void Update()
    {
        if (movetype == 0) return;
        MoveObj();
    }
    void MoveObj()
    {
        switch (movetype)
        {
            case 1://icon
                {
                }
                break;
            case 2://arr
                {
                    // Translate moves in world units while the bounds are checked on
                    // localPosition.y, so the number of frames a sweep from 0 to maxpos takes
                    // depends on the parent's scale. Direction flips when y reaches either bound.
                    if (movedir)
                    {
                        this.transform.Translate(0, -movespeed, 0);
                        if (this.transform.localPosition.y <= minpos)
                        {
                            movedir = false;
                        }
                    }
                    else
                    {
                        this.transform.Translate(0, movespeed, 0);
                        if (this.transform.localPosition.y >= maxpos)
                        {
                            movedir = true;
                        }
                    }
                }
                break;
            case 3://hand
                {
                    
                }
                break;
            case 4://task
                {
                    
                }
                break;
            
        }
    }
}
