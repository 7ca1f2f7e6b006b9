/*
 * Runs the modal dialog that creates or edits a project's contact details. A caller subscribes to
 * onOkButton or onCancelButton, then calls showDialog with the info object the dialog will fill.
 * On OK, name, address and telephone must be non-empty. The object is then updated, and the
 * project's history folder is renamed when an edited name changed. Finally onOkButton reports the
 * object and the edit flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Assets.Scripts.Comm;
using System.IO;

namespace Assets.Scripts.Views
{
	public class CCMainProjectInfoView : strange.extensions.mediation.impl.View
    {
		public delegate void okButtonEventHandler(GALSARENProjectCategoryInfo projectCategoryInfo, bool isEdit);
		public delegate void cancelButtonEventHandler();

        public GameObject dialogBgGameObject;
		public GameObject projectInfoDialogGameObject;
		public GameObject titleTextGameObject;
		public GameObject nameInputFieldGameObject;
		public GameObject addressInputFieldGameObject;
		public GameObject telephoneInputFieldGameObject;
		public GameObject phoneInputFieldGameObject;
		public GameObject emailInputFieldGameObject;
		public GameObject faxInputFieldGameObject;
		public GameObject infoInputFieldGameObject;
		public GameObject messageTextGameObject;

        private GALSARENProjectCategoryInfo _projectCategoryInfo;
        private bool _isEdit;
		private string oldProjectName;
		private Coroutine closeMessageCoroutine;

		public event okButtonEventHandler onOkButton;
		public event cancelButtonEventHandler onCancelButton;

		internal void Init()
		{

			
		}
		
		// Use this for initialization
		void Start ()
		{
			messageTextGameObject.SetActive(false);
		}
		
		/// <summary>
		/// Removes each subscriber in the invocation list one by one, so handlers from earlier uses
		/// of the dialog do not fire again when the view is reused.
		/// </summary>
		public void removeAllDelegate()
		{
			if (onOkButton != null)
			{
				var ds = onOkButton.GetInvocationList();
				foreach (var d in ds)
				{
					onOkButton -= d as okButtonEventHandler;
				}
			}
			
			if (onCancelButton != null)
			{
				var ds = onCancelButton.GetInvocationList();
				foreach (var d in ds)
				{
					onCancelButton -= d as cancelButtonEventHandler;
				}
			}

		}

        /// <summary>
        /// Must be called before onOkButtonClicked, which writes into the object and reads the flag
        /// stored here.
        /// </summary>
        public void showDialog(string title, GALSARENProjectCategoryInfo projectCategoryInfo, bool isEdit)
        {
			_projectCategoryInfo = projectCategoryInfo;
			_isEdit = isEdit;
			dialogBgGameObject.SetActive(true);
			projectInfoDialogGameObject.SetActive(true);
			titleTextGameObject.GetComponent<Text>().text = title;
			nameInputFieldGameObject.GetComponent<InputField>().text = _projectCategoryInfo.Name;
			addressInputFieldGameObject.GetComponent<InputField>().text = _projectCategoryInfo.Address;
			telephoneInputFieldGameObject.GetComponent<InputField>().text = _projectCategoryInfo.Telephone;
			phoneInputFieldGameObject.GetComponent<InputField>().text = _projectCategoryInfo.phone;
			emailInputFieldGameObject.GetComponent<InputField>().text = _projectCategoryInfo.email;
			faxInputFieldGameObject.GetComponent<InputField>().text = _projectCategoryInfo.fax;
			infoInputFieldGameObject.GetComponent<InputField>().text = _projectCategoryInfo.otherInfo;
			if (isEdit)
			{
				// oldProjectName is recorded only when editing; it is the name the history folder
				// already carries.
				oldProjectName = _projectCategoryInfo.Name;
			}
        }

		public void onOkButtonClicked()
		{
            // 目前只限制项目名，地点和电话不能为空
			string name = nameInputFieldGameObject.GetComponent<InputField>().text;
			string address = addressInputFieldGameObject.GetComponent<InputField>().text;
			string telephone = telephoneInputFieldGameObject.GetComponent<InputField>().text;
            // Phone, email, fax and other info may be left empty; only these three fields are
            // required.
            if (name.Length > 0 && address.Length > 0 && telephone.Length > 0)
			{
				dialogBgGameObject.SetActive(false);
				projectInfoDialogGameObject.SetActive(false);
				
				_projectCategoryInfo.Name = name;
                _projectCategoryInfo.Address = address;
                _projectCategoryInfo.Telephone = telephone;
                _projectCategoryInfo.phone = phoneInputFieldGameObject.GetComponent<InputField>().text;
                _projectCategoryInfo.email = emailInputFieldGameObject.GetComponent<InputField>().text;
                _projectCategoryInfo.fax = faxInputFieldGameObject.GetComponent<InputField>().text;
                _projectCategoryInfo.otherInfo = infoInputFieldGameObject.GetComponent<InputField>().text;

                // 如果项目名改变了，将历史文件夹名字也改掉
                if (_isEdit && (oldProjectName.CompareTo(_projectCategoryInfo.Name) != 0))
                {
					// The old folder name is rebuilt from the old project name and the stored
					// dateTime as getSubDirName builds it. It must match the folder on disk exactly.
					string oldHistoryDir = string.Format("{0}_{1}", oldProjectName, System.Convert.ToDateTime(_projectCategoryInfo.dateTime).ToString("yyyy-MM-dd-HH-mm-ss"));
                    string oldDir = VirtualCCHelper.LocalDBFolderPath + "/" + oldHistoryDir + "/";
                    string newDir = VirtualCCHelper.LocalDBFolderPath +  "/" + _projectCategoryInfo.getSubDirName() + "/";

                    DirectoryInfo dirInfo = new DirectoryInfo(oldDir);
                    // MoveTo throws if the old folder is missing or the new one already exists.
                    // The exception then skips onOkButton, although the info object already holds
                    // the new values and the dialog is hidden.
                    dirInfo.MoveTo(newDir);
                }

				if (onOkButton != null)
				{
					onOkButton (_projectCategoryInfo, _isEdit);
				}
            } else {
				if (messageTextGameObject) { messageTextGameObject.SetActive(true); }
                // Each failed click restarts the 2 second timer, so the message stays for the full
                // time after the latest click.
                if (closeMessageCoroutine != null) { StopCoroutine(closeMessageCoroutine); }
                closeMessageCoroutine = StartCoroutine(CloseMessage());
            }
		}

        IEnumerator CloseMessage()
        {
			yield return new WaitForSeconds( 2 );

            messageTextGameObject.SetActive(false);
        }
		
		public void onCancelButtonClicked()
		{
			// Cancel leaves the info object untouched, because the fields are copied into it only
			// on OK.
			dialogBgGameObject.SetActive(false);
			projectInfoDialogGameObject.SetActive(false);
			
			if(onCancelButton != null)
			{
				onCancelButton ();
			}
		}
	}
}
