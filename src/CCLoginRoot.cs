/*
 * Login scene entry point that creates the login context on Awake, with this view as its root.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.command.api;

public class CCLoginRoot : ContextView {

	// Use this for initialization
    void Awake () {
        context = new CCLoginContext(this);	
	}
}
