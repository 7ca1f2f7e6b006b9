/*
 * Shows the 3D room GUI and wires its buttons to signals. Init must run first: it loads the room
 * prefab, connects the DoReturn, DoColor, DoAnimation, DoPhoto and DoFX buttons, and hides the
 * GUI. LoadRoom then shows the GUI, creates a canvas from the prefab under this view and renders
 * it through the shared 2D camera. The return button hides the GUI, clears
 * VirtualCCHelper.In2DRoomStatus and raises exitRoomSignal. SetCameraRoomActive turns on or off
 * the orbit, pinch and drag handling of that same camera and swaps the DoRotate lock icon to
 * match.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using Assets.Scripts.Signals;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using UniRx;
using Assets.Scripts.Interface;

namespace Assets.Scripts.Views
{
    public class CC3DRoomView : View
    {
        public GameObject RoomGui;
        public Signal<string> InfoSignal = new Signal<string>();
        public Signal exitRoomSignal = new Signal();
        public Signal colorSignal = new Signal();
        public Signal animationSignal = new Signal();
        public Signal photoSignal = new Signal();
        public Signal fxSignal = new Signal();

        /// <summary>
        /// Loaded by Init and instantiated by LoadRoom, so LoadRoom depends on Init having run
        /// first.
        /// </summary>
        private UnityEngine.Object roomPrefab;
        private bool bCameraRotate;

        internal void Init()
        {
            roomPrefab = Resources.Load("Prefab/Draw/3DRoom", typeof(GameObject));
            AsyncGameObjectSingleton.GetInstance().DestroyObject(this.gameObject);

            // Leaving the room hides the GUI and clears the global 2D-room flag before
            // exitRoomSignal is raised, so listeners already see the room as closed.
            this.RoomGui.transform.Find("DoReturn").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                this.RoomGui.SetActive(false);
                VirtualCCHelper.In2DRoomStatus = false;
                this.exitRoomSignal.Dispatch();
                AsyncGameObjectSingleton.GetInstance().DestroyObject(this.gameObject);
            });

            this.RoomGui.transform.Find("DoColor").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                this.colorSignal.Dispatch();
            });

            this.RoomGui.transform.Find("DoAnimation").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                this.animationSignal.Dispatch();
            });

            this.RoomGui.transform.Find("DoPhoto").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                this.photoSignal.Dispatch();
            });

            this.RoomGui.transform.Find("DoFX").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                this.fxSignal.Dispatch();
            });

            // The GUI stays hidden after wiring and only appears when LoadRoom runs.
            this.RoomGui.SetActive(false);
        }

        internal void LoadRoom()
        {
            this.RoomGui.SetActive(true);
            
            AsyncGameObjectSingleton.GetInstance().DestroyObject(this.gameObject);
            // The cast gives null if the loaded asset is not a GameObject, and the lines below
            // would then throw.
            GameObject roomGO = UnityEngine.Object.Instantiate(this.roomPrefab) as GameObject;
            roomGO.name = "RoomGui";

            roomGO.transform.SetParent(this.transform);
            // Putting the room canvas first among this view's children makes it draw behind the
            // siblings that follow it.
            roomGO.transform.SetAsFirstSibling();

            Canvas canvasParent = roomGO.GetComponent<Canvas>();
            // The canvas is drawn by the 2D camera at a distance of 8 units, so it sits in that
            // camera's view rather than as a screen overlay.
            canvasParent.renderMode = UnityEngine.RenderMode.ScreenSpaceCamera;
            canvasParent.worldCamera = VirtualCCHelper.Camera2DObject.GetComponent<Camera>();
            canvasParent.planeDistance = 8f;
            VirtualCCHelper.Camera2DObject.SetActive(true);

            // The Background RawImage is stored globally so other code can change the room
            // texture; it starts with Textures/Color_Room/0.
            VirtualCCHelper.RoomRaw = roomGO.transform.Find("Background").GetComponent<RawImage>();
            VirtualCCHelper.RoomRaw.texture = Resources.Load<Texture>("Textures/Color_Room/0");
        }

        // 设置2D场景相机的移动&缩放能力锁定
        private void SetCameraRoomActive(bool value)
        {
            GameObject go = VirtualCCHelper.Camera2DObject;
            // Without a 2D camera there is nothing to lock or unlock, so the icon is left as it
            // is.
            if (go == null)
            {
                return;
            }

            if (value)
            {
                // A true value shows the Status_Lock icon, and false shows Status_UnLock.
                RoomGui.transform.Find("DoRotate/Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/CommIcon/Status_Lock");
            }
            else
            {
                RoomGui.transform.Find("DoRotate/Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/CommIcon/Status_UnLock");
            }
            // The orbit, pinch and every DragRecognizer on the camera are all switched by the same
            // value, so they are always either all on or all off.
            go.GetComponent<TBOrbit>().enabled = value;

            go.GetComponent<PinchRecognizer>().enabled = value;
            DragRecognizer[] drList = go.GetComponents<DragRecognizer>();
            for (int i = 0; i < drList.Length; ++i)
            {
                drList[i].enabled = value;
            }
        }
    }
}
