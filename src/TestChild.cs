/*
 * Subclass of TestParent that logs its constructors. TestChild(y) passes y to TestParent(y), so x
 * and y both equal y.
 */
using UnityEngine;

public class TestChild : TestParent
{
	public int y;
	public TestChild()
		: base() // base() == TestParent
	{
		y = 0;
		Debug.Log("TestChild");
	}
	
	public TestChild(int y)
		: base(y) // base(y) == TestParent(y)
	{
		this.y = y;
		Debug.Log("TestChild Y = " + y);
	}
}
