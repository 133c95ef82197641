/*
 * Unity component with empty Start and Update methods.
 */
using UnityEngine;

public class Xy_PanTaoy : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
