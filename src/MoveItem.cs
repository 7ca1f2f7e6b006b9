/*
 * Pairs an item name with a float X offset via auto-properties.
 */
using UnityEngine;

public class MoveItem
{
	public MoveItem()
	{
	}

	public string ItemName { set; get; }
	public float XOffset { set; get; }

}
