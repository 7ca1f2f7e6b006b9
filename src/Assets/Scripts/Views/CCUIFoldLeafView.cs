/*
 * Lets the user edit a fold leaf's left and right counts, open method, bar join type and joint-bar
 * flag, and redraws its leaf and bar meshes. Init wires the dropdowns, buttons and toggles to
 * handlers that write straight into the held FoldLeaf, recalculate it and call Refresh, which
 * pushes the model back into the controls. SetFoldLeaf stores the leaf and snapshots its five
 * settings. Cancel restores that snapshot and rebuilds. Submit dispatches a UIFoldLeafParameter
 * holding the snapshot, the current values and the leaf's key in VirtualCCHelper.ReleationMap.
 * Init must run before Refresh, which reads the dropdowns that Init caches.
 */
using UnityEngine;
using System;
using Assets.Scripts.Models;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using Assets.Scripts.Comm;
using UnityEngine.UI;
using MathNet.Numerics.LinearAlgebra.Double;
using Assets.Scripts.Interface;
using Assets.Scripts.Signals;
using Newtonsoft.Json;
using DestMath;

namespace Assets.Scripts.Views
{
    public class CCUIFoldLeafView : View
    {
        public GameObject SelfObject;
        public GameObject LeftParaObject;
        public GameObject RightParaObject;
        public GameObject FramBarObject;
        public GameObject OpenGroupObject;
        public GameObject ExistBarJoinObject;
        public GameObject SubmitObject;
        public GameObject CancelObject;
        public GameObject BackGround;
        /// <summary>
        /// Copied into every dispatched UIFoldLeafParameter as its command type.
        /// </summary>
        public CommandType type = CommandType.Update_FoldLeaf;

        /// <summary>
        /// Raised by OnSubmitButtonClick with the before and after settings and the FoldLeaf being
        /// edited.
        /// </summary>
        public Signal<UIFoldLeafParameter> ClickSignal = new Signal<UIFoldLeafParameter>();


        private Button _submitButton;
		private Button _cancelButtom;

        /// <summary>
        /// The leaf being edited; handlers write into it at once, so changes show before submit and
        /// only Cancel undoes them.
        /// </summary>
        private FoldLeaf _foldLeaf;

		/// <summary>
		/// Settings captured by SetFoldLeaf; Cancel restores them and Submit reports them as
		/// PreData.
		/// </summary>
		private FoldLeafUIParameter _foldLeafParameter;

		private Dropdown leftDropDown, rightDropDown;

        /// <summary>
        /// Loaded once in Init; UpdateFoldLeaf instantiates them once per leaf element and once per
        /// frame bar.
        /// </summary>
        private UnityEngine.Object _barPrefab;
		private UnityEngine.Object _glassLeafPrefab;
		internal void Init()
		{
			this._barPrefab=Resources.Load("Prefab/Bar", typeof(GameObject));
			this._glassLeafPrefab=Resources.Load("Prefab/GlassLeaf", typeof(GameObject));

			leftDropDown=this.LeftParaObject.GetComponent<Dropdown>();
			if (leftDropDown != null)
			{
				leftDropDown.onValueChanged.AddListener(DoLeftDropDown);
			}

            rightDropDown=this.RightParaObject.GetComponent<Dropdown>();
			if (rightDropDown != null)
			{
				rightDropDown.onValueChanged.AddListener(DoRightDropDown);
			}

            _submitButton=this.SubmitObject.GetComponent<Button>();
			if (_submitButton != null)
			{
				_submitButton.onClick.AddListener(OnSubmitButtonClick);
			}

            _cancelButtom=this.CancelObject.GetComponent<Button>();
			if (_cancelButtom != null)
			{
				_cancelButtom.onClick.AddListener(OnCancelButtonClick);
			}


            // Each listener passes its own toggle's GameObject so the handler can branch on the
            // object name; foreach gives each lambda its own item in C# 5 and later.
            var openWayToggles=OpenGroupObject.GetComponentsInChildren<Toggle>();
			foreach (var item in openWayToggles)
			{
				item.onValueChanged.AddListener(
					(isOn)=>
					{
						DoOpenMethodChange(isOn,item.gameObject);
					}
					);
			}

			var frameTogges=FramBarObject.GetComponentsInChildren<Toggle>();
			foreach (var item in frameTogges)
			{
				item.onValueChanged.AddListener(
					(isOn)=>
					{
						DoFrameTypeJoin(isOn,item.gameObject);
					}
					);
			}

			// The joint-bar flag follows this toggle both on and off, unlike the open-way and
			// frame toggles, whose off events are ignored.
			var existBarJoinToggle=ExistBarJoinObject.GetComponent<Toggle>();
			existBarJoinToggle.onValueChanged.AddListener(
				(isOn)=>{
					DoExistBarJoin(isOn,ExistBarJoinObject);
				}
				);
		}
		/// <summary>
		/// The selected option index becomes the count itself, so picking the third option sets
		/// LeftCount to 2; the meshes are rebuilt before Refresh syncs the controls.
		/// </summary>
		private void DoLeftDropDown(int arg0)
		{
			this._foldLeaf.LeftCount=arg0;

			UpdateFoldLeaf();

			this.Refresh();
		}

        private void DoRightDropDown(int arg0)
		{
			this._foldLeaf.RightCount=arg0;

			UpdateFoldLeaf();
            this.Refresh();
		}

		/// <summary>
		/// Rebuilds the leaf's scene objects from scratch. It clears the old children of
		/// AttachObject and recalculates the fold leaf. Then, for each leaf element, it creates a
		/// glass-leaf mesh, a LeafFrame holder with one bar object per frame bar, and reshapes any
		/// OpenWay child. Each SelfManager receives the vertex arrays, with FoldLeafObject as
		/// owner.
		/// </summary>
		private void UpdateFoldLeaf()
        {
            // Destroy takes effect at the end of the frame, so the old children still exist while
            // the new ones are added below; counting down visits each old index once.
            for (var i = this._foldLeaf.AttachObject.transform.childCount - 1; i >= 0; i--)
            {
                UnityEngine.Object.Destroy(this._foldLeaf.AttachObject.transform.GetChild(i).gameObject);
            }
            // Recalculated before the loop reads _leafElementList and each element's geometry.
            this._foldLeaf.ReCalFoldLeaf();
            var foldLeaf = this._foldLeaf;
            var FoldLeafObject = this._foldLeaf.AttachObject;
            if (foldLeaf != null)
            {
                for (var i = 0; i < foldLeaf._leafElementList.Count; i++)
                {
                    var singleLeaf = foldLeaf._leafElementList[i];

                    var singleLeafObject = Instantiate(this._glassLeafPrefab) as GameObject;
                    // Parented before its local position is set further down, so PosOffset3M ends
                    // up relative to the fold-leaf object.
                    singleLeafObject.transform.SetParent(FoldLeafObject.transform);
                    singleLeaf.AttachObject = singleLeafObject;
                    var meshFilter = singleLeafObject.GetComponent<MeshFilter>();
                    Mesh mesh1 = new Mesh {
                        vertices = singleLeaf.Vertices, 
                        triangles = singleLeaf.Triangles,
                         uv = singleLeaf.UVS,
                          normals = singleLeaf.Normals
                    };
                    meshFilter.mesh = mesh1;
                    var meshCollider = singleLeafObject.GetComponent<MeshCollider>();
                    if (meshCollider == null)
                    {
                        singleLeafObject.AddComponent<MeshCollider>();
                    }
                    // _vertices4World must be at least as long as Vertices; only the first
                    // Vertices.Length entries are overwritten, with the local coordinates as they
                    // stand.
                    for (int m = 0; m < singleLeaf.Vertices.Length; m++)
                    {
                        singleLeaf._vertices4World[m] = singleLeaf.Vertices[m];
                    }
                    // One holder per leaf groups that leaf's bars; its world position is set after
                    // the leaf is placed.
                    var frameObject = new GameObject();
                    frameObject.transform.SetParent(singleLeafObject.transform);
                    frameObject.name = "LeafFrame";
                    singleLeaf._frame.AttachObject = frameObject;
                    if (singleLeaf._frame.FrameBarList != null)
                    {
                        singleLeaf._frame.FrameBarList.ForEach(x =>
                        {
                            var barNêwObject = Instantiate(this._barPrefab) as GameObject;
                            // The bar position value's name becomes both the object name and the
                            // SelfManager type name.
                            barNêwObject.name = x._barPosition.ToString();
                            var barNêwMeshFilter = barNêwObject.GetComponent<MeshFilter>();
                            Mesh barMesh = new Mesh {
                                vertices = x.Vertices, 
                                triangles = x.Triangles,
                                 uv = x.UVS,
                                  normals = x.Normals
                            };
                            barNêwMeshFilter.mesh = barMesh;
                            var barNêwMeshCollider = barNêwObject.GetComponent<MeshCollider>();
                            if (barNêwMeshCollider == null)
                            {
                                barNêwObject.AddComponent<MeshCollider>();
                            }
                            for (int m = 0; m < x.Vertices.Length; m++)
                            {
                                x._vertices4World[m] = x.Vertices[m];
                            }
                            // Set while the bar has no parent, so this is a world position;
                            // SetParent below keeps the world position by default, so PosOffset3M
                            // acts as world coordinates, unlike the leaf offset.
                            barNêwObject.transform.localPosition = x.PosOffset3M;

                            var barNêwSelfManager = barNêwObject.GetComponent<SelfManager>();
                            barNêwSelfManager.typeName = x._barPosition.ToString();
                            barNêwSelfManager.Vertices4World = x._vertices4World;
                            barNêwSelfManager.Vertices4 = x.Vertices4;
                            barNêwSelfManager.ptNumber = x.Vertices4World.Length;
                            barNêwSelfManager.OwnGameObject = FoldLeafObject;

                            barNêwObject.transform.SetParent(frameObject.transform);
                            x.AttachObject = barNêwObject;
                        });
                    }
                    // The leaf is moved first and the holder then gets a world position, so the
                    // holder sits at P1M3 whatever the leaf offset is; in the other order, moving
                    // the leaf would carry the holder with it.
                    singleLeafObject.transform.localPosition = singleLeaf.PosOffset3M;
                    frameObject.transform.position = singleLeaf.P1M3;
                    var assistSelfManager = singleLeafObject.GetComponent<SelfManager>();
                    assistSelfManager.Vertices4World = singleLeaf._vertices4World;
                    assistSelfManager.Vertices4 = singleLeaf.Vertices4;
                    assistSelfManager.ptNumber = singleLeaf.Vertices4World.Length;
                    assistSelfManager.OwnGameObject = FoldLeafObject;

                    // Only prefab children named OpenWay are reshaped; the LeafFrame holder added
                    // above never matches.
                    for (int j = 0; j < singleLeafObject.transform.childCount; j++)
                    {
                        if (singleLeafObject.transform.GetChild(j).gameObject.name == "OpenWay")
                        {
                            var wayObject = singleLeafObject.transform.GetChild(j).gameObject;
                            // Keeps x and y and takes z from VirtualCCHelper.GetZValue for the
                            // object's name.
                            wayObject.transform.localPosition = new Vector3(wayObject.transform.localPosition.x, wayObject.transform.localPosition.y, VirtualCCHelper.GetZValue(wayObject.name));
                            var meshFilterTmp = wayObject.GetComponent<MeshFilter>();
                            // The open-way mesh gets only vertices and triangles, with no UVs or
                            // normals.
                            Mesh meshXX = new Mesh {
                                vertices = singleLeaf.OpenWayFrameVertices, 
                                triangles = singleLeaf.OpenWayTriangles
                            };
                            meshFilterTmp.mesh = meshXX;

                            var wayAssistSelfManager = wayObject.GetComponent<SelfManager>();
                            wayAssistSelfManager.Vertices4World = singleLeaf.OpenWayVertices4World;
                            wayAssistSelfManager.Vertices4 = singleLeaf.OpenWayVertices4;
                            wayAssistSelfManager.ptNumber = singleLeaf.OpenWayPtLength;
                            // Open-way values whose integer is below 6 give 0 and the rest give 1;
                            // for example, 7 gives 1.
                            wayAssistSelfManager.FullLine = (int)singleLeaf.LeafOpenWay < 6 ? 0 : 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// DoOpenMethodChange
        /// </summary>
        private void DoOpenMethodChange(bool value, GameObject obj)
		{
			// Toggles raise onValueChanged when turned off too; off events are dropped so only the
			// newly chosen toggle changes the model.
			if (!value)
			{
				return;
			}
			if (!obj.GetComponent<Toggle>().isOn)
			{
				return;
			}

			// A name other than In, Out or Fixed leaves the method as it was but still
			// recalculates and refreshes.
			if (obj.name == "In")
			{
				this._foldLeaf.LeafOpenMethod = LeafOpenMethod.In;
			}
			else if (obj.name == "Out")
			{
				this._foldLeaf.LeafOpenMethod = LeafOpenMethod.Out;
			}
			else if (obj.name == "Fixed")
			{
				this._foldLeaf.LeafOpenMethod = LeafOpenMethod.Fixed;
			}
			this._foldLeaf.ReCal();//重新计算

			this.Refresh();
        }

		private void DoFrameTypeJoin(bool isOn, GameObject gameObject)
		{
			if (!isOn)
			{
				return;
			}
			
			// Branches on the toggle's object name; an unknown name selects Straight45 instead of
			// keeping the current type.
			if (gameObject.name == "Straight45")
			{
				this._foldLeaf.BarJoinType = BarJoinType.Straight45;
			}
			else if (gameObject.name == "StraightH")
			{
				this._foldLeaf.BarJoinType = BarJoinType.StraightH;
			}
			else if (gameObject.name == "StraightV")
			{
				this._foldLeaf.BarJoinType = BarJoinType.StraightV;
			}
			else
			{
				this._foldLeaf.BarJoinType = BarJoinType.Straight45;
			}
			this._foldLeaf.ReCal();
			this.Refresh();
        }

        private void DoExistBarJoin(bool value, GameObject obj)
		{
			// Runs for both on and off; the model is recalculated here with no Refresh.
			this._foldLeaf.ExistJointBar=value;
			this._foldLeaf.ReCal();
        }

		/// <summary>
		/// OnSubmitButtonClick
		/// </summary>
		public void OnSubmitButtonClick()
		{

			// Returns without dispatching while the panel is hidden, so calls that do not come
			// from the button do nothing then.
			if (!this.SelfObject.activeInHierarchy)
			{
				return;
			}
			var parameter= new UIFoldLeafParameter();
			parameter.type=this.type;
			parameter.FoldLeaf=_foldLeaf;
			
			// PreData comes from the SetFoldLeaf snapshot and CurrentData from the live leaf, so a
			// listener sees both states; with no edits the two are equal.
			parameter.PreData.leftCount=_foldLeafParameter._leftCount;
			parameter.PreData.rightCount=_foldLeafParameter._rightCount;
			parameter.PreData.existJointBar=_foldLeafParameter._existJointBar;
			parameter.PreData.barJoinType=_foldLeafParameter._barJoinType;
			parameter.PreData.leafOpenMethod=_foldLeafParameter._leafOpenMethod;
			

			parameter.CurrentData.leftCount=_foldLeaf.LeftCount;
			parameter.CurrentData.rightCount=_foldLeaf.RightCount;
			parameter.CurrentData.existJointBar=_foldLeaf.ExistJointBar;
			parameter.CurrentData.barJoinType=_foldLeaf.BarJoinType;
			parameter.CurrentData.leafOpenMethod=_foldLeaf.LeafOpenMethod;


			// Stays -1 when the leaf is not in ReleationMap; if the same leaf sits under several
			// keys, the last one enumerated wins.
			parameter.TargetID=-1;
			foreach (var item in VirtualCCHelper.ReleationMap)
			{
				var tmpObejct= item.Value as FoldLeaf;
				if (tmpObejct!=null)
				{
					if (tmpObejct==_foldLeaf)
					{
						parameter.TargetID=item.Key;
					}
				}
			}

			this.ClickSignal.Dispatch(parameter);
			this.BackGround.SetActive(false);
			this.SelfObject.SetActive(false);
		}


		/// <summary>
		/// OnCancelButtonClick
		/// </summary>
		public void OnCancelButtonClick()
		{
			// A hidden panel ignores the call, as in submit.
			if (!this.SelfObject.activeInHierarchy)
			{
				return;
			}
			{
				// Restores the five snapshot settings, then rebuilds the meshes and syncs the
				// controls so the scene matches the state before editing.
				this._foldLeaf.LeftCount=_foldLeafParameter._leftCount;
			this._foldLeaf.RightCount=_foldLeafParameter._rightCount;
			this._foldLeaf.ExistJointBar=_foldLeafParameter._existJointBar;
			this._foldLeaf.BarJoinType=_foldLeafParameter._barJoinType;
			this._foldLeaf.LeafOpenMethod=_foldLeafParameter._leafOpenMethod;

			this.UpdateFoldLeaf();
            this.Refresh();

            	this.BackGround.SetActive(false);
			this.SelfObject.SetActive(false);
			}
			
		}


		/// <summary>
		/// Call before the panel is used: the snapshot taken here is what Cancel restores and
		/// Submit reports as PreData, and calling it again mid-edit moves the snapshot to the
		/// edited values.
		/// </summary>
		public void SetFoldLeaf(FoldLeaf foldLeaf)
		{
			this._foldLeaf=foldLeaf;

			this._foldLeafParameter._leftCount=_foldLeaf.LeftCount;
			this._foldLeafParameter._rightCount=_foldLeaf.RightCount;
			this._foldLeafParameter._existJointBar=_foldLeaf.ExistJointBar;
			this._foldLeafParameter._leafOpenMethod=_foldLeaf.LeafOpenMethod;
			this._foldLeafParameter._barJoinType=_foldLeaf.BarJoinType;
			
		}		/// <summary>
		/// Refresh
		/// </summary>

		public void Refresh()
		{
			// There is nothing to show before SetFoldLeaf.
			if (this._foldLeaf==null)
			{
				return;
			}
			// Setting a control to its current value raises no event; when the value differs, the
			// control's listener runs its handler, which writes the same value back and rebuilds.
			this.InitLeafPara();

			this.InitOpenMethod();

			this.InitFrameType();

			this.InitExistBarJoin();
		}


		private void InitLeafPara()
		{
			// The count is used directly as the option index: LeftCount 2 selects the third
			// option.
			leftDropDown.value=this._foldLeaf.LeftCount;
			rightDropDown.value=this._foldLeaf.RightCount;
		}
		/// <summary>
		/// Only turns the matching toggle on and never turns others off; a method other than In,
		/// Out or Fixed selects the Fixed toggle.
		/// </summary>
		private void InitOpenMethod()
		{
			Toggle[] toggles=this.OpenGroupObject.GetComponentsInChildren<Toggle>();
			foreach (var item in toggles)
			{
				bool condition=false;
				if (this._foldLeaf.LeafOpenMethod==LeafOpenMethod.In)
				{
					condition=item.gameObject.name=="In"?true:false;
				}
				else if (this._foldLeaf.LeafOpenMethod==LeafOpenMethod.Out)
				{
					condition=item.gameObject.name=="Out"?true:false;
				}
				else if (this._foldLeaf.LeafOpenMethod==LeafOpenMethod.Fixed)
				{
					condition=item.gameObject.name=="Fixed"?true:false;
				}
				else
				{
					condition=item.gameObject.name=="Fixed"?true:false;
				}
				if (condition)
				{
					item.isOn=true;
				}
			}
		}

		/// <summary>
		/// Every toggle is set explicitly: on for the one matching BarJoinType, off for the rest,
		/// including toggles with unknown names.
		/// </summary>
		private void InitFrameType()
		{
			Toggle[] toggles=this.FramBarObject.GetComponentsInChildren<Toggle>();
			foreach (var item in toggles)
			{
				if (item.gameObject.name=="Straight45")
				{
					item.isOn=this._foldLeaf.BarJoinType==BarJoinType.Straight45?true:false;
				}
				else if (item.gameObject.name=="StraightH")
				{
					item.isOn=this._foldLeaf.BarJoinType==BarJoinType.StraightH?true:false;
				}
				else if (item.gameObject.name=="StraightV")
				{
					item.isOn=this._foldLeaf.BarJoinType==BarJoinType.StraightV?true:false;
				}
				else
				{
					item.isOn=false;
				}
			}
		}

        private void InitExistBarJoin()
		{
			// When the value changes, this raises DoExistBarJoin, which recalculates the leaf
			// again.
			this.ExistBarJoinObject.GetComponent<Toggle>().isOn=this._foldLeaf.ExistJointBar;
		}
    }
}
