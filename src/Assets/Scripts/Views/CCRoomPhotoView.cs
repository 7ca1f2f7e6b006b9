/*
 * Lets the user replace the room background held by VirtualCCHelper.RoomRaw with either a frame
 * captured from the device camera or a PNG picked from the gallery. The mediator opens the panel
 * when ms_Draw_DoResponsePhoto fires and forwards InfoSignal to ms_Draw_Info. Init looks up child
 * objects by path under SelfObject and subscribes button handlers that switch between the
 * Take/Return pair and the OK/Cancel pair. The camera texture is created on first use and kept
 * afterwards; camAvailable gates the per-frame preview fitting in Update, and oriTexture keeps the
 * previous background so Return can restore it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Networking;
using strange.extensions.signal.impl;
using Collaboration.Utility.Logging;
using Assets.Scripts.Signals;
using Assets.Scripts.Manager;
using UniRx;
using Assets.Scripts.Events.MenuCC.Events;
using Assets.Scripts.Models;
using Master.Tools;
using Assets.Scripts.Comm;
using Assets.Scripts.Conts;
using System.Runtime.InteropServices;
using System.Linq;

namespace Assets.Scripts.Views
{
    public class CCRoomPhotoMediator : Mediator
    {

        [Inject]
        public CCRoomPhotoView ccRoomPhotoView { get; set; }

        [Inject]
        public MS_Draw_DoResponsePhoto ms_Draw_DoResponsePhoto { get; set; } //signal

        [Inject]
        public MS_Draw_Info ms_Draw_Info { get; set; }


        public override void OnRegister()
        {
            ccRoomPhotoView.Init();

            ccRoomPhotoView.InfoSignal.AddListener(info =>
            {
                ms_Draw_Info.Dispatch(info);
            });

            ms_Draw_DoResponsePhoto.AddListener(() =>
            {
                ccRoomPhotoView.ShowPanel();
            });
        }
    }

    public class CCRoomPhotoView : View
    {
        /// <summary>
        /// Root of the panel, assigned outside this code; every child lookup in Init is a path
        /// under it.
        /// </summary>
        public GameObject SelfObject;

        private GameObject functionObj;
        private GameObject takePhotoObj;
        private GameObject takePhotoOkObj;
        private GameObject takePhotoCancelObj;
        private GameObject takePhotoReturnObj;
        private GameObject takePhotoTakeObj;
        private RawImage rawImage;
        private Texture oriTexture;

        internal Signal<string> InfoSignal = new Signal<string>();

        internal void Init()
        {
            // Factory users get no lookups and no button handlers, and the panel's objects are
            // left in whatever state they have.
            if (VirtualCCHelper.IsFactoryUser)
            {
                return;
            }

            functionObj = SelfObject.transform.Find("Function").gameObject;
            takePhotoObj = SelfObject.transform.Find("TakePhotoPanel").gameObject;
            takePhotoOkObj = SelfObject.transform.Find("TakePhotoPanel/OK").gameObject;
            takePhotoCancelObj = SelfObject.transform.Find("TakePhotoPanel/Cancel").gameObject;
            takePhotoReturnObj = SelfObject.transform.Find("TakePhotoPanel/Return").gameObject;
            takePhotoTakeObj = SelfObject.transform.Find("TakePhotoPanel/Take").gameObject;
            rawImage = SelfObject.transform.Find("TakePhotoPanel/RawImage").gameObject.GetComponent<RawImage>();

            SelfObject.transform.Find("Background").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                SelfObject.SetActive(false);
            });

            SelfObject.transform.Find("Function/TakePhoto").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                takePhotoObj.SetActive(true);

                takePhotoTakeObj.SetActive(true);
                takePhotoReturnObj.SetActive(true);

                takePhotoOkObj.SetActive(false);
                takePhotoCancelObj.SetActive(false);

                // Saved before the preview starts so Return can put the old background back.
                oriTexture = VirtualCCHelper.RoomRaw.texture;
                StartWebCamera();
            });

            SelfObject.transform.Find("Function/LocalPhoto").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                // The larger screen side caps the loaded image size; for example, a 1920x1080
                // screen gives 1920.
                PickImage(Math.Max(Screen.width, Screen.height),
                    () => {
                        SelfObject.SetActive(false);
                    },
                    () =>
                    {
                        Debug.LogError("Load Image Failed or Cancelled");
                    }
                );
            });

            takePhotoReturnObj.GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                VirtualCCHelper.RoomRaw.texture = oriTexture;
                StopWebCamera();
                takePhotoOkObj.SetActive(false);
                takePhotoCancelObj.SetActive(false);
                takePhotoObj.SetActive(false);

                SelfObject.SetActive(false);
            });

            takePhotoTakeObj.GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                // Pausing freezes the preview on the current frame, which OK then captures and
                // Cancel discards by resuming playback.
                m_webCameraTexture.Pause();
                takePhotoOkObj.SetActive(true);
                takePhotoCancelObj.SetActive(true);

                takePhotoTakeObj.SetActive(false);
                takePhotoReturnObj.SetActive(false);
            });

            takePhotoOkObj.GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                StartCoroutine(SaveImage());
            });

            takePhotoCancelObj.GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                takePhotoTakeObj.SetActive(true);
                takePhotoReturnObj.SetActive(true);

                takePhotoOkObj.SetActive(false);
                takePhotoCancelObj.SetActive(false);
                m_webCameraTexture.Play();
            });

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                rawImage.gameObject.transform.rotation = Quaternion.Euler(180, 0, 0);
            }

            // Leaves the panel closed with the camera flag off, so Update does no preview work
            // until StartWebCamera succeeds.
            camAvailable = false;
            takePhotoOkObj.SetActive(false);
            takePhotoCancelObj.SetActive(false);
            takePhotoObj.SetActive(false);
            SelfObject.SetActive(false);
            return;
        }

        internal void ShowPanel()
        {
            // Always opens on the function menu with the camera sub-panel hidden, whatever state
            // the panel was closed in.
            SelfObject.SetActive(true);
            takePhotoObj.SetActive(false);
            functionObj.SetActive(true);
        }

        private IEnumerator SaveImage()
        {
            // All four buttons are hidden before waiting for the end of the frame, so the screen
            // capture below does not include them.
            takePhotoTakeObj.SetActive(false);
            takePhotoReturnObj.SetActive(false);

            takePhotoOkObj.SetActive(false);
            takePhotoCancelObj.SetActive(false);

            // ReadPixels reads the rendered frame, so it has to run after rendering for this frame
            // has finished.
            yield return new WaitForEndOfFrame();

            // Captures the whole screen, not just the preview area, into a new texture that
            // becomes the room background; the camera is stopped afterwards.
            Texture2D image = new Texture2D(Screen.width, Screen.height);
            image.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, true);
            image.Apply();
            VirtualCCHelper.RoomRaw.texture = image;
            StopWebCamera();

            takePhotoObj.SetActive(false);
            SelfObject.SetActive(false);
            yield break;
        }

        public UnityEngine.UI.AspectRatioFitter fit;
        private WebCamTexture m_webCameraTexture;
        private bool camAvailable;
        private static System.Action cachedCallback;

        void Update()
        {
            if (!camAvailable)
                return;

            // Example: a 1280x720 feed gives 1280/720, about 1.78, so the fitter keeps the preview
            // at the camera's shape.
            float ratio = (float)m_webCameraTexture.width / (float)m_webCameraTexture.height;
            fit.aspectRatio = ratio;

            // A vertically mirrored feed is flipped back with a Y scale of -1.
            float scaleY = m_webCameraTexture.videoVerticallyMirrored ? -1f : 1f;
            rawImage.rectTransform.localScale = new Vector3(1f, scaleY, 1f);

            // Rotating by the negative of the reported angle turns the image back; for example, a
            // reported 90 gives -90 around Z.
            int orient = -m_webCameraTexture.videoRotationAngle;
            rawImage.rectTransform.localEulerAngles = new Vector3(0, 0, orient);
        }

        private void StartWebCamera()
        {
            // The texture is created only once, from the first listed device, at a requested
            // screen size and 30 fps; later calls just resume it. With no device, the camera panel
            // closes and camAvailable stays false.
            if (m_webCameraTexture == null)
            {
                WebCamDevice[] devices = WebCamTexture.devices;
                if (devices.Length == 0)
                {
                    takePhotoObj.SetActive(false);
                    return;
                }
                string devicename = devices[0].name;
                m_webCameraTexture = new WebCamTexture(devicename, Screen.width, Screen.height, 30);
                rawImage.texture = m_webCameraTexture;
            }
            m_webCameraTexture.Play();
            camAvailable = true;
        }

        /// <summary>
        /// Stops playback but keeps the texture, so the next StartWebCamera reuses it.
        /// </summary>
        private void StopWebCamera()
        {
            if (m_webCameraTexture == null)
            {
                return;
            }
            m_webCameraTexture.Stop();
            camAvailable = false;
        }

        //读取本地图片
        public void PickImage(int maxSize, Action OnLoadSucceed, Action OnLoadFailed)
        {
            NativeGallery.Permission permission = NativeGallery.GetImageFromGallery((path) =>
            {
                Debug.Log("---Image path: " + path);
                // A null path leaves the background unchanged.
                if (path != null)
                {
                    // The fitter's mode is set to None so that SetNativeSize can size the RawImage
                    // to the loaded texture's pixels. The resulting sizeDelta then gives the
                    // ratio, for example 2000x1000 gives 2. EnvelopeParent then makes the image
                    // cover its parent at that ratio.
                    var aspectRatio = Assets.Scripts.Comm.VirtualCCHelper.RoomRaw.CheckComponent<AspectRatioFitter>();
                    if (aspectRatio != null)
                        aspectRatio.aspectMode = AspectRatioFitter.AspectMode.None;

                    // Create Texture from selected image
                    Assets.Scripts.Comm.VirtualCCHelper.RoomRaw.texture = NativeGallery.LoadImageAtPath(path, maxSize);
                    Assets.Scripts.Comm.VirtualCCHelper.RoomRaw.GetComponent<RawImage>().SetNativeSize();

                    var rect = Assets.Scripts.Comm.VirtualCCHelper.RoomRaw.GetComponent<RectTransform>();
                    var width = rect.sizeDelta.x;
                    var height = rect.sizeDelta.y;

                    aspectRatio.aspectMode = AspectRatioFitter.AspectMode.EnvelopeParent;
                    aspectRatio.aspectRatio = width / height;
                }
            }, "Select a PNG image", "image/png", maxSize);

            // Which callback runs depends only on the returned permission: anything other than
            // Denied runs OnLoadSucceed, which closes the panel, whether or not the path callback
            // received an image.
            if (permission != NativeGallery.Permission.Denied)
                OnLoadSucceed?.Invoke();
            else
                OnLoadFailed?.Invoke();
        }



        private void ActiveRelatedObjects(bool isActive)
        {
        }

        /// <summary>
        /// Fills an OpenFileDlg for OpenFileDialog.GetOpenFileName. The struct size is measured by
        /// marshalling, the file and title fields are preallocated 256- and 64-character buffers
        /// whose lengths are passed as their maximums, and the filter pairs are separated by \0.
        /// Returns the chosen path, or null when the dialog call returns false.
        /// </summary>
        private string OpenPicture()
        {
            OpenFileDlg pth = new OpenFileDlg();
            pth.structSize = Marshal.SizeOf(pth);

            pth.filter = "图片(*.png;*jpg)\0*.png;*.jpg";
            pth.file = new string(new char[256]);

            pth.maxFile = pth.file.Length;
            pth.fileTitle = new string(new char[64]);
            pth.maxFileTitle = pth.fileTitle.Length;

            // The start folder is the data path with forward slashes turned into backslashes,
            // followed by \Resources.
            pth.initialDir = Application.dataPath.Replace("/", "\\") + "\\Resources";
            pth.title = "选择图片";
            pth.flags = 0x00080000 | 0x00001000 | 0x00000800 | 0x00000200 | 0x00000008;

            Debug.Log("打开选择图片");

            if (OpenFileDialog.GetOpenFileName(pth))
            {
                string filePath = pth.file;
                Debug.Log(filePath);
                return filePath;
            }
            else
            {
                Debug.LogError("打开选择图片失败");
                return null;
            }
        }
        private Texture LoadImage(string filename)
        {
            WWW www = new WWW("file://" + filename);
            Debug.Log(www.url);
            while (!www.isDone) //如果www还没下载
                new WaitForSeconds(0.5f);

            return www.texture;
        }
    }
}
