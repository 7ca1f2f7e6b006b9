/*
 * Wires the sash-settings panel's slider, buttons and toggles to their handlers, and turns the
 * opening-direction toggles into a LeafOpenWay on the current sash's screen leaf. Init must run
 * first: it loads prefabs from Resources, caches UI components, subscribes the handlers and starts
 * with the direction controls hidden. SetLeafUI shows those controls and finds the screen leaf
 * only for the path-way types "00-11-201" and "01-10-200". Choosing In or Out shows the matching
 * direction group and clears its earlier pick. Picking a direction then sets the leaf's opening
 * way, calls ReCal, copies the value to _baseSash and calls Refresh.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public partial class CCUIBaseSashView : View
    {
        public GameObject SelfObject;
        public GameObject SashCountTextObject;
        public GameObject SashCountValueObject;
        public GameObject SashOpenButtonObject;
        public GameObject SashOpenObject;
        public GameObject SashOpenWayObject;
        public GameObject SashOpenGroup;
        public GameObject FrameJoinTypeGroupObject;
        public GameObject SubmitObject;
        public GameObject CancelObject;
        public GameObject BackGround;
        public GameObject OpenGroupObject;
        /// <summary>
        /// Init subscribes the inward direction toggles found under this object, while
        /// DoOpenMethodChange clears the toggles found under InOpenGroupObject; OutOpenObject and
        /// OutOpenGroupObject are used the same way.
        /// </summary>
        public GameObject InOpenObject;
        public GameObject OutOpenObject;
        public GameObject InOpenGroupObject;
        public GameObject OutOpenGroupObject;
        public Button PlayBtn;
        private Text _sashCountText;
        private Slider _sashCountValue;
        private Image _sashOpenWay;
        private Button _submitButton;
        private Button _cancelButtom;
        private Button _sashOpenButton;
        private BaseSash _baseSash;
        SashLeafUIParameter baseSashParameter;
        public Signal<UIBaseSashParameter> ClickSignal = new Signal<UIBaseSashParameter>();
        private CommandType type = CommandType.Update_Sash;
        /// <summary>
        /// Cached screen leaf that the direction handlers edit; SetLeafUI clears it for each new
        /// sash, and each handler looks it up again when it is null.
        /// </summary>
        private ScreenLeaf _leaf;
        private Object _barPrefab;
        private Object _GlassSashLeafPrefab;
        private Object _ScreenSashLeafPrefab;
        private Object _sashOpenWayPrefab;
        private Object _screenLeafPrefab;

        internal void Init()
        {
            _barPrefab = Resources.Load("Prefab/Bar", typeof(GameObject));
            _GlassSashLeafPrefab = Resources.Load("Prefab/GlassSashLeaf", typeof(GameObject));
            _ScreenSashLeafPrefab = Resources.Load("Prefab/ScreenSashLeaf", typeof(GameObject));
            _sashOpenWayPrefab = Resources.Load("Prefab/UI/SashOpenWay", typeof(GameObject));
            _screenLeafPrefab = Resources.Load("Prefab/ScreenLeaf", typeof(GameObject));
            _sashCountText = SashCountTextObject.GetComponent<Text>();
            _sashCountValue = SashCountValueObject.GetComponent<Slider>();
            // GetComponent returns null when the object has no such component, so each listener is
            // only added when the component exists.
            if (_sashCountValue != null)
            {
                _sashCountValue.onValueChanged.AddListener((value) =>
                {
                    SliderValueChange(value);
                });
            }
            _submitButton = SubmitObject.GetComponent<Button>();
            if (_submitButton != null)
            {
                _submitButton.onClick.AddListener(OnSubmitButtonClick);
            }
            PlayBtn.onClick.AddListener(DoPlayAnimation);
            _cancelButtom = CancelObject.GetComponent<Button>();
            if (_cancelButtom != null)
            {
                _cancelButtom.onClick.AddListener(OnCancelButtonClick);
            }
            _sashOpenButton = SashOpenButtonObject.GetComponent<Button>();
            if (_sashOpenButton != null)
            {
                _sashOpenButton.onClick.AddListener(OnOpenSash);
            }

            _sashOpenWay = SashOpenObject.GetComponent<Image>();
            // GetComponentsInChildren without includeInactive only finds active toggles, so only
            // toggles active while Init runs get a listener.
            var frameJoinList = FrameJoinTypeGroupObject.GetComponentsInChildren<Toggle>();
            foreach (var item in frameJoinList)
            {
                // The foreach variable is a new variable on each pass, so each lambda passes its
                // own toggle's GameObject to the handler.
                item.onValueChanged.AddListener((isOn) =>
                {
                    DoFrameTypeJoin(isOn, item.gameObject);
                });
            }

            var openWayList = OpenGroupObject.GetComponentsInChildren<Toggle>();
            foreach (var item in openWayList)
            {
                item.onValueChanged.AddListener((isOn) =>
                {
                    DoOpenMethodChange(isOn, item.gameObject);
                });
            }

            var inOpenList = InOpenObject.GetComponentsInChildren<Toggle>();
            foreach (var item in inOpenList)
            {
                item.onValueChanged.AddListener((isOn) =>
                {
                    DoInOpenChange(isOn, item.gameObject);
                });
            }

            var outOpenList = OutOpenObject.GetComponentsInChildren<Toggle>();
            foreach (var item in outOpenList)
            {
                item.onValueChanged.AddListener((isOn) =>
                {
                    DoOutOpenChange(isOn, item.gameObject);
                });
            }
            // Direction controls start hidden; SetLeafUI shows them later for the two supported
            // path-way types.
            SashOpenWayObject.SetActive(false);
            SetLeafUIActive(false);
        }

        private void DoOpenMethodChange(bool value, GameObject obj)
        {
            // Toggle groups also raise onValueChanged(false) on the toggle being turned off, so
            // only the toggle being turned on does any work.
            if (!value)
            {
                return;
            }
            // Finds the screen leaf again if it is still unset. This uses the first sash element
            // whose leaf's TypeName is "ScreenLeaf".
            if (_baseSash._pathWayType == "00-11-201" || _baseSash._pathWayType == "01-10-200")
            {
                if (_leaf == null)
                {
                    _leaf = _baseSash._sashElementList.Where(x => x._sashLeaf.TypeName == "ScreenLeaf").FirstOrDefault()._sashLeaf as ScreenLeaf;
                }
            }
            //设置开启方式
            if (obj.name == "In")
            {
                InOpenObject.SetActive(true);
                OutOpenObject.SetActive(false);
                // Turns off any inward direction picked before, so the user has to choose again.
                // Each such change calls DoInOpenChange with false, which returns at once.
                var list = InOpenGroupObject.GetComponentsInChildren<Toggle>();
                foreach (var item in list)
                {
                    if (item.isOn)
                    {
                        item.isOn = false;
                    }
                }
            }
            else if (obj.name == "Out")
            {
                InOpenObject.SetActive(false);
                OutOpenObject.SetActive(true);
                var list = OutOpenGroupObject.GetComponentsInChildren<Toggle>();
                foreach (var item in list)
                {
                    // Unity only raises onValueChanged when the value actually changes, so turning
                    // off a toggle that is already off has no effect.
                    item.isOn = false;
                }
            }
            else
            {
                // Any toggle not named "In" or "Out" hides both direction groups.
                InOpenObject.SetActive(false);
                OutOpenObject.SetActive(false);
            }
        }
        private void DoInOpenChange(bool isOn, GameObject gameObject)
        {
            if (!isOn)
            {
                return;
            }
            if (_baseSash._pathWayType == "00-11-201" || _baseSash._pathWayType == "01-10-200")
            {
                if (_leaf == null)
                {
                    _leaf = _baseSash._sashElementList.Where(x => x._sashLeaf.TypeName == "ScreenLeaf").FirstOrDefault()._sashLeaf as ScreenLeaf;
                }
            }
            // The direction comes from the toggle's GameObject name. For example, "RightDownOpen"
            // gives InwardRightDown, and an unknown name falls back to InwardLeft.
            if (gameObject.name == "LeftOpen")
            {
                _leaf.LeafOpenWay = LeafOpenWay.InwardLeft;
            }
            else if (gameObject.name == "RightOpen")
            {
                _leaf.LeafOpenWay = LeafOpenWay.InwardRight;
            }
            else if (gameObject.name == "DownOpen")
            {
                _leaf.LeafOpenWay = LeafOpenWay.InwardDown;
            }
            else if (gameObject.name == "LeftDownOpen")
            {
                _leaf.LeafOpenWay = LeafOpenWay.InwardLeftDown;
            }
            else if (gameObject.name == "RightDownOpen")
            {
                _leaf.LeafOpenWay = LeafOpenWay.InwardRightDown;
            }
            else
            {
                _leaf.LeafOpenWay = LeafOpenWay.InwardLeft;
            }
            // The leaf is set first, then ReCal runs, and only then is the value copied to
            // _baseSash._leafOpenWay, so the sash gets the same value the leaf holds. Refresh is
            // called last.
            _leaf.ReCal();
            _baseSash._leafOpenWay = _leaf.LeafOpenWay;
            Refresh();
        }

        private void DoOutOpenChange(bool isOn, GameObject gameObject)
        {
            if (!isOn)
            {
                return;
            }
            if (_baseSash._pathWayType == "00-11-201" || _baseSash._pathWayType == "01-10-200")
            {
                if (_leaf == null)
                {
                    _leaf = _baseSash._sashElementList.Where(x => x._sashLeaf.TypeName == "ScreenLeaf").FirstOrDefault()._sashLeaf as ScreenLeaf;
                }
            }
            // The outward toggles use the same "LeftOpen" and "RightOpen" names as the inward
            // ones. Which handler runs depends only on the group the toggle was wired to in Init,
            // and the outward set uses Up directions where the inward set uses Down.
            if (gameObject.name == "LeftOpen")
            {
                _leaf.LeafOpenWay = LeafOpenWay.OutwardLeft;
            }
            else if (gameObject.name == "RightOpen")
            {
                _leaf.LeafOpenWay = LeafOpenWay.OutwardRight;
            }
            else if (gameObject.name == "UpOpen")
            {
                _leaf.LeafOpenWay = LeafOpenWay.OutwardUp;
            }
            else if (gameObject.name == "LeftUpOpen")
            {
                _leaf.LeafOpenWay = LeafOpenWay.OutwardLeftUp;
            }
            else if (gameObject.name == "RightUpOpen")
            {
                _leaf.LeafOpenWay = LeafOpenWay.OutwardRightUp;
            }
            else
            {
                // An unknown name falls back to OutwardLeft.
                _leaf.LeafOpenWay = LeafOpenWay.OutwardLeft;
            }
            _leaf.ReCal();
            _baseSash._leafOpenWay = _leaf.LeafOpenWay;
            Refresh();
        }
        /// <summary>
        /// 根据路径类型显示开启方式界面并获取纱扇
        /// </summary>
        /// <param name="name"></param>
        private void SetLeafUI(string name)
        {
            // Clears the leaf first so a leaf from the previous sash is not reused; it stays null
            // for any other path-way type.
            _leaf = null;
            if (name == "00-11-201" || name == "01-10-200")
            {
                SetLeafUIActive(true);
                _leaf = _baseSash._sashElementList.Where(x => x._sashLeaf.TypeName == "ScreenLeaf").FirstOrDefault()?._sashLeaf as ScreenLeaf;
                return;
            }
            SetLeafUIActive(false);
        }

        private void SetLeafUIActive(bool bActive)
        {
            // Shows or hides the In/Out chooser and both direction groups together; choosing In or
            // Out later hides whichever group does not apply.
            OpenGroupObject.SetActive(bActive);
            InOpenObject.SetActive(bActive);
            OutOpenObject.SetActive(bActive);

        }
    }
}
