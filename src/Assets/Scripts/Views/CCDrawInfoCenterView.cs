/*
 * Shows a popup with the text sent on the MS_Draw_Info signal. The mediator initializes the view
 * when it registers, which hides the popup and wires its close button. It then passes each
 * dispatched string to DoInfo, which shows the popup with that text.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
	public class CCDrawInfoCenterMediator : Mediator
	{
		[Inject]
		public CCDrawInfoCenterView ccInfoCenterView { get; set; }

		[Inject]
		public MS_Draw_Info ms_Draw_Info { get; set; }

		public override void OnRegister()
		{
			ccInfoCenterView.Init();
			ms_Draw_Info.AddListener(DoInfo);
		}

		private void DoInfo(string obj)
		{
			ccInfoCenterView.DoInfo(obj);
		}
	}

	public class CCDrawInfoCenterView : View
	{
		public GameObject SelfObject;
		public Text contents;
		internal void Init()
		{
			SelfObject.SetActive(false);
			var closeBtn = SelfObject.GetComponentInChildren<Button>();
			closeBtn.onClick.AddListener(DoClose);
		}
		internal void DoInfo(string obj)
		{
			SelfObject.SetActive(true);
			contents.text = obj;
		}

		public void DoClose()
		{
			SelfObject.SetActive(false);
		}
	}
}
