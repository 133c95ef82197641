/*
 * Holds a fixed-length array of untyped values, sized by the constructor argument.
 */
using UnityEngine;

public class StoryClass {
    public object[] values;
    public StoryClass(int n)
	{
        values = new object[n];
    }
}
