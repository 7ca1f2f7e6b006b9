/*
 * Callback signature taking a GameObject, a color card URL string, a width and a height.
 */
using UnityEngine;

namespace Assets.Scripts.Views {
	public delegate void AddClickEventHandler(GameObject gameObject, string colorCardUrl, float width, float height);
}
