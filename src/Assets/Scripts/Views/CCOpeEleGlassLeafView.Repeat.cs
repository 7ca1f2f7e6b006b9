/*
 * Makes a button select glass-leaf creation. Clicking records the command in VirtualCCHelper and
 * recolours the sibling images so only this button's nearest Image stands out. Init must run for
 * the click listener to be attached.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using strange.extensions.mediation.impl;
using Assets.Scripts.Signals;
using strange.extensions.signal.impl;
using Assets.Scripts.Interface;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using UniRx;
using UnityEngine.EventSystems;


namespace Assets.Scripts.Views
{
	public class CCOpeEleGlassLeafView : View
	{
		private Button button;
		public Signal<LeafParameter> ClickSignal = new Signal<LeafParameter>();

		internal void Init()
		{
			button = GetComponent<Button> ();

			if (button != null) {
				button.onClick.AddListener (OnButtonClick);
			}
				
		}

		void OnButtonClick()
		{
			// Sets Create_GlassLeaf directly, without a type field like the fold-leaf view has.
			VirtualCCHelper.CmdType = CommandType.Create_GlassLeaf;
			// All Images under the parent are reset to white before this button's nearest Image
			// gets the highlight colour.
			Image[] allChildImages = gameObject.transform.parent.GetComponentsInChildren<Image> ();
			for (int i = 0; i < allChildImages.Length; i++) {
				allChildImages [i].color = new Color (1f, 1f, 1f);
			}
			gameObject.GetComponentInParent<Image> ().color = new Color (252f/255f, 124f/255, 76f/255);
		}
	}
}
