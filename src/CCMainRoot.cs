/*
 * Main scene entry point that prepares shared sync state and the factory map list before it
 * creates the main context.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.command.api;
using Assets.Scripts.Comm;

public class CCMainRoot : ContextView {

    public GameObject targetSyncServer;
	// Use this for initialization
    void Awake () {
        InitSyncServer();
        context = new CCMainContext(this); 
	}

    private void InitSyncServer()
    { 
        // The sync server object is active only while VirtualCCHelper reports the server data as
        // not fully synced.
        targetSyncServer.SetActive(!VirtualCCHelper.IsCompleteSyncServerData);
        //初始化常规工厂地图列表
        if (VirtualCCHelper.FactoryMaps == null)
        {
            // A new list is created only when none exists, so a FactoryMaps instance that is
            // already set is kept.
            VirtualCCHelper.FactoryMaps = new FactoryMaps();
        }
    }
}
