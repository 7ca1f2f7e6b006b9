/*
 * Slides the left tool menu on and off screen with DOTween and switches it between a drawing-tool
 * panel and a colour-tool panel, keeping one highlighted button in each. Init must run first: it
 * picks the on-screen x position, wires every draw-tool button except ShowBtn to DoBtnClick,
 * schedules LoadColor half a second later and selects drawing mode. LoadColor empties the shared
 * TextureDicDB and starts one coroutine per colour entry. Each coroutine reads a cached file from
 * disk and stores its texture under the entry's index.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// 左侧菜单管理
    /// </summary>
    public class CCLeftMenuMgrView : strange.extensions.mediation.impl.View
    {
        /// <summary>
        /// The one draw-tool button currently tinted yellow, so the next click can set it back to
        /// white.
        /// </summary>
        private Image preImage;
        public GameObject DrawTool;
        public GameObject ColorTool;
        public Image DrawToolImage;
        public Image ColorToolImage;
        /// <summary>
        /// The menu starts open, so Init moves it to showXPos and not to the hidden x of -380.
        /// </summary>
        bool openFlag = true;
        float showXPos = -1f;
        /// <summary>
        /// Starts at -1, matching neither mode, so the first DoDrawTool or DoColorTool call always
        /// applies its changes.
        /// </summary>
        int currentMode = -1;

        public void Init()
        {
            // If any inspector reference is missing, Init does nothing at all: no listeners, no
            // colour load and no initial mode.
            if (DrawTool == null || ColorTool == null || DrawToolImage == null || ColorToolImage == null)
            {
                return;
            }
            //iphonex 比较特殊，有个弧度，让菜单内容远离这个弧度
            if (Comm.VirtualCCHelper.isIphoneX)
            {
                showXPos = 32;
            }
            // 0.05 s is a near-instant snap to the starting position; later toggles use 0.5 s.
            this.GetComponent<RectTransform>().DOMoveX(openFlag ? showXPos : -380f, 0.05f);
            foreach (var item in DrawTool.GetComponentsInChildren<Button>())
            {
                // Copied to a local so each lambda captures its own button object.
                var targetGameObject = item.gameObject;
                if (targetGameObject != null && targetGameObject.name != "ShowBtn")
                {
                    item.onClick.AddListener(() => { DoBtnClick(targetGameObject); });
                }
            }
            Invoke("LoadColor", 0.5f);
            //初始化模式
            DoDrawTool();
        }
        private void LoadColor()
        {
            // The dictionary is emptied before loading, and the coroutines fill it over later
            // frames, so readers may briefly see it partly filled.
            Comm.VirtualCCHelper.TextureDicDB.Clear();
            try
            {
                if (null != Comm.VirtualCCHelper.CurrentERPColorData)
                {
                    for (int i = 0; i < Comm.VirtualCCHelper.CurrentERPColorData.dataList.Count; i++)
                    {
                        // The cache file name comes from the hash code of the entry's url, under
                        // the local ColorCache folder.
                        var path = Comm.VirtualCCHelper.LocalDBFolderPath + "ColorCache/" + Comm.VirtualCCHelper.CurrentERPColorData.dataList[i].url.GetHashCode();
                        StartCoroutine(this.LoadColorCache(path, i));
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions while building paths or starting coroutines are only logged; loads
                // that already started keep running.
                Debug.Log(ex.ToString());
            }
        }

        System.Collections.IEnumerator LoadColorCache(string _path, int i)
        {
            string path = "file://" + _path;
            WWW www = new WWW(path);
            yield return www;
            // A missing or unreadable cache file leaves that index out of the dictionary, so
            // readers must not assume every index exists.
            if (null != www && string.IsNullOrEmpty(www.error) && www.texture != null)
            {
                // Skips an index that is already present, so a second LoadColor run cannot throw
                // on a duplicate key.
                if (!Comm.VirtualCCHelper.TextureDicDB.ContainsKey(i))
                {
                    Comm.VirtualCCHelper.TextureDicDB.Add(i, www.texture);
                }
            }
        }

        System.Collections.IEnumerator LoadColorCache(System.IO.FileSystemInfo[] files, int i)
        {
            string path = "file://" + files[i].FullName;
            WWW www = new WWW(path);
            yield return www;
            if (null != www && string.IsNullOrEmpty(www.error) && www.texture != null)
            {
                if (!Comm.VirtualCCHelper.TextureDicDB.ContainsKey(i))
                {
                    Comm.VirtualCCHelper.TextureDicDB.Add(i, www.texture);
                }
            }
        }

        public void DoBtnShowClicked()
        {
            // ShowBtn calls this. It flips the state and animates to showXPos or -380 over 0.5 s.
            openFlag = !openFlag;
            UpdateDrawTool();
        }

        void UpdateDrawTool()
        {
            this.GetComponent<RectTransform>().DOMoveX(openFlag ? showXPos : -380f, 0.5f);
        }

        void DoBtnClick(GameObject gameObject)
        {
            var image = gameObject.GetComponent<Image>();
            if (image != null)
            {
                if (preImage != null)
                {
                    preImage.color = Color.white;
                }
                // Yellow marks the selected tool; only one button holds it, because the previous
                // one is set back to white first.
                image.color = new Color(1, 1, 0, 1);
                preImage = image;
            }
        }

        public void ResetDrawTool()
        {
            foreach (var item in DrawTool.GetComponentsInChildren<Button>())
            {
                var targetGameObject = item.gameObject;
                if (targetGameObject != null && targetGameObject.name != "ShowBtn")
                {
                    var image = targetGameObject.GetComponent<Image>();
                    if (image != null)
                    {
                        image.color = Color.white;
                        // After the loop preImage points to the last button visited, which is
                        // already white, so the next click's reset has no visible effect.
                        preImage = image;
                    }
                }
            }
        }

        public void DoDrawTool()
        {
            if (currentMode == 0) { return; }
            currentMode = 0;
            DrawTool.SetActive(true);
            ColorTool.SetActive(false);
            // Both modes use the same tint for the active tab and white for the other. The
            // currentMode check above makes repeated calls no-ops.
            DrawToolImage.color = new Color(1, 0.5f, 0.3f, 1);
            ColorToolImage.color = new Color(1, 1, 1, 1);
        }

        public void DoColorTool()
        {
            if (currentMode == 1) { return; }
            currentMode = 1;
            DrawTool.SetActive(false);
            ColorTool.SetActive(true);
            DrawToolImage.color = new Color(1, 1, 1, 1);
            ColorToolImage.color = new Color(1, 0.5f, 0.3f, 1);
        }
    }
}
