/*
 * Callback signature for loading a color card by name, data, path, listener and item prefab.
 */
using UnityEngine;

namespace Assets.Scripts.Views {
	public delegate void LoadColorCardEventHandler(string goName, IColorInfoData colorInfoData, string path, AddClickEventHandler clickListener, GameObject itemPrefab);
}
