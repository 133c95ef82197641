/*
 * Holds a fixed number of untyped values, every slot starting null.
 */
using UnityEngine;
//网络结构传送

public class PropClass {
    public object[] values;

	public PropClass (int n)
	{
        values = new object[n];
	}
}
