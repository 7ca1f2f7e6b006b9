/*
 * Pairs an item name with a Vector3 end rotation via auto-properties.
 */
using UnityEngine;

public class RotationItem
{
	public RotationItem()
	{
	}

	public string ItemName { set; get; }
	public Vector3 EndRotation { set; get; }

}
