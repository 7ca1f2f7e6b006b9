/*
 * Home scene entry point that creates the home context on Awake.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.command.api;
using  Unity;

public class HomeBootstrap : ContextView {

	// Use this for initialization
    void Awake () {
        context = new HomeContext(this);	
	}
}
