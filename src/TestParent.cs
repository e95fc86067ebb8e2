/*
 * Holds x and logs which constructor ran, setting x to 0 or the given value.
 */
using UnityEngine;

public class TestParent 
{
	public int x;

	public TestParent()
	{
		x = 0;
		Debug.Log("TestParnet");
	}

	public TestParent(int x)
	{
		this.x = x;
		Debug.Log("TestParnet X = " + x);
	}
}
