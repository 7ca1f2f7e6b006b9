/*
 * Drives the sash-editing screen: the user picks an opening style from a sprite grid or a panel
 * count from a slider, and each choice is written into _baseSash and followed by a full rebuild.
 * UpdateSash destroys the old child objects, calls ReCalSash, and recreates one GameObject per
 * element of _sashElementList, with its panel mesh, frame bars, SelfManager vertex data and an
 * arrow or OpenWay overlay. Each leaf and bar stores its new GameObject in AttachObject, and the
 * two tween methods later move or rotate exactly those objects. PlayBtn is re-enabled only at the
 * end of a tween chain, when no leaf is left to move, or after a slider change. Frame joins are changed separately, through ReCal
 * and Refresh.
 */
using strange.extensions.signal.impl;
using strange.extensions.signal.api;
using Assets.Scripts.Events;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.UI;
using Assets.Scripts.Comm;
using System.Linq;
using DG.Tweening;
using System.Collections.Generic;

namespace Assets.Scripts.Views
{
    public partial class CCUIBaseSashView : View
    {
        #region private
        //平开门窗-纵梁
        void DoSashTweenMove(int count)
        {
            //窗扇的排序
            List<SashElement> sashEleList = _baseSash._sashElementList.OrderBy(x => ((SashLeaf)x._sashLeaf).PathWay).ToList();
            // Leaves are sorted by PathWay, which is also their z offset, and animated one after
            // another. Each slides to EndP1M.x and back to P1M.x in 1 second per leg, so two
            // leaves take 4 seconds and three take 6. Any other count starts no animation.
            if (count == 2)
            {
                // Each tween starts from the OnComplete of the one before it. This keeps the legs
                // strictly in order, and PlayBtn becomes clickable only when the last leg has
                // finished.
                sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() =>
                {
                    sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() =>
                    {
                        sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() =>
                        {
                            sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(sashEleList[1]._sashLeaf.P1M.x, 1f).OnComplete(() =>
                            {
                                PlayBtn.interactable = true;
                            });
                        });
                    });
                });
            }
            else if (count == 3)
            {
                // The three-leaf chain is the same as the two-leaf one, with a third slide-out and
                // slide-back pair added before PlayBtn is re-enabled.
                sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() =>
                {
                    sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(sashEleList[0]._sashLeaf.P1M.x, 1f).OnComplete(() =>
                    {
                        sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf)sashEleList[1]._sashLeaf).EndP1M.x, 1f).OnComplete(() =>
                        {
                            sashEleList[1]._sashLeaf.AttachObject.transform.DOLocalMoveX(sashEleList[1]._sashLeaf.P1M.x, 1f).OnComplete(() =>
                            {
                                sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf)sashEleList[2]._sashLeaf).EndP1M.x, 1f).OnComplete(() =>
                                {
                                    sashEleList[2]._sashLeaf.AttachObject.transform.DOLocalMoveX(sashEleList[2]._sashLeaf.P1M.x, 1f).OnComplete(() =>
                                    {
                                        PlayBtn.interactable = true;
                                    });
                                });
                            });
                        });
                    });
                });
            }
        }

        //推拉窗
        void DoSpecialSashTweenMove()
        {
            // Only SashLeaf elements with an opening way other than None are animated. If none are
            // left after filtering, the method enables PlayBtn again and returns at once.
            List<SashElement> sashEleList = _baseSash._sashElementList.Where(x => x._sashLeaf.TypeName == "SashLeaf").ToList();
            sashEleList = sashEleList.Where(x => ((SashLeaf)x._sashLeaf).LeafOpenWay != LeafOpenWay.None).ToList();
            // The first ScreenLeaf in the element list is the one rotated between the slide-out
            // and the slide-back of the first moving leaf.
            var screenLeaf = _baseSash._sashElementList.Where(x => x._sashLeaf.TypeName == "ScreenLeaf").Select(x => x._sashLeaf as ScreenLeaf).FirstOrDefault();
            if (sashEleList.Count == 0)
            {
                PlayBtn.interactable = true;
                return;
            }

            // The sequence is: slide the first moving leaf to EndP1M.x, swing the screen open to
            // 60 and back to 0, then slide the leaf back. Each step takes 1 second, 4 seconds in
            // total.
            sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf)sashEleList[0]._sashLeaf).EndP1M.x, 1f).OnComplete(() =>
            {
                // DOVirtual.Float passes each interpolated value to the callback. Casting it to
                // int makes the screen turn in whole-degree steps, for example 37.8 becomes 37.
                DOVirtual.Float(0, 60, 1f, (x) =>
                {
                    if (screenLeaf == null) return;
                    screenLeaf.Angle = (int)x;
                    // Angle is stored on the leaf before the rotation is applied, so the model
                    // always holds the angle shown on screen.
                    VirtualCCHelper.SetLeafRotation(screenLeaf.AttachObject, screenLeaf.LeafOpenWay, screenLeaf.Angle);
                }).OnComplete(() =>
                {
                    // This closing swing mirrors the opening one, from 60 back to 0, so the screen
                    // ends at Angle 0.
                    DOVirtual.Float(60, 0, 1f, (x) =>
                    {
                        if (screenLeaf == null) return;
                        screenLeaf.Angle = (int)x;
                        VirtualCCHelper.SetLeafRotation(screenLeaf.AttachObject, screenLeaf.LeafOpenWay, screenLeaf.Angle);
                    }).OnComplete(() =>
                    {
                        //窗扇回移                       
                        sashEleList[0]._sashLeaf.AttachObject.transform.DOLocalMoveX(((SashLeaf)sashEleList[0]._sashLeaf).P1M.x, 1f).OnComplete(() =>
                        {
                            //可点击播放
                            PlayBtn.interactable = true;
                        });
                    });
                });
            });
        }
        #endregion


        #region sashView
        /// <summary>
        /// Rebuilds the opening-style picker from scratch each time it is opened, so the options
        /// always match the current sash type and Count.
        /// </summary>
        void OnOpenSash()//sash 开启窗型选择
        {
            //状态
            SashOpenWayObject.SetActive(true);
            //生成之前清除所有节点
            for (int i = SashOpenGroup.transform.childCount - 1; i >= 0; i--)
            {
                // Children are removed from the last index to the first, so the loop index stays
                // valid as GetChild(i) is called.
                UnityEngine.Object.Destroy(SashOpenGroup.transform.GetChild(i).gameObject);
            }
            //生成窗型节点
            string path = null;
            if (_baseSash.sashType == SashType.GlassSash)
            {
                // The sprite folder depends on the sash type and the panel count. For a GlassSash
                // with Count 3, the sprites load from Textures/SashOpenWay/GlassSashLeaf/3/.
                path = "Textures/SashOpenWay/GlassSashLeaf/" + _baseSash.Count + "/";
            }
            else if (_baseSash.sashType == SashType.ScreenSash)
            {
                path = "Textures/SashOpenWay/ScreenSashLeaf/" + _baseSash.Count + "/";
            }
            // The order of the loaded sprites decides the order of the buttons. The two
            // ExchangePos calls then pull two named sprites to the first and second slots.
            Object[] spriteArr = Resources.LoadAll(path, typeof(Sprite));
            //点平开调换位置平开一的固定窗为第一项  ，平开二的平开一为第一项
            ExchangePos(spriteArr, "00-11-201", 0);
            // The swap into slot 1 runs after the swap into slot 0, so the sprite placed at slot 0
            // stays there.
            ExchangePos(spriteArr, "01-10-200", 1);
            // One button is made per sprite. Its Image shows the sprite, and a click passes the
            // sprite's name on as the chosen opening style.
            for (int i = 0; i < spriteArr.Length; i++)
            {
                GameObject sashNode = UnityEngine.Object.Instantiate(_sashOpenWayPrefab) as GameObject;
                sashNode.transform.SetParent(SashOpenGroup.transform);
                Image sashImage = sashNode.GetComponent<Image>();
                if (sashImage != null)
                {
                    sashImage.sprite = spriteArr[i] as Sprite;
                }
                Button btn = sashNode.GetComponent<Button>();
                if (btn != null)
                {
                    // The lambda captures the local sashImage, so each button reports the name of
                    // its own sprite. The sprite name then becomes _baseSash._pathWayType.
                    btn.onClick.AddListener(() =>
                    {
                        DoOpenSashWayClicked(sashImage.sprite.name);
                    });
                }
            }
        }
        //方法名称   交换Pos
        void ExchangePos(Object[] array, string _name, int index)
        {
            // Swaps the element named _name with whatever is at index. Only the first match is
            // swapped. If no element has that name, the array is left as it was.
            Object changeObj = array[index];
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i].name == _name)
                {
                    array[index] = array[i];
                    array[i] = changeObj;
                    break;
                }
            }
        }
        /// <summary>
        /// The path type must be set before UpdateSash, because UpdateSash calls ReCalSash and
        /// rebuilds the meshes from the sash's current state. Refresh then redraws, the picker is
        /// hidden, and the leaf UI is reset for the new style.
        /// </summary>
        void DoOpenSashWayClicked(string name)
        {
            //更新平开门窗
            _baseSash._pathWayType = name;
            UpdateSash();
            //更新画图
            Refresh();
            SashOpenWayObject.SetActive(false);

            SetLeafUI(name);
        }

        /// <summary>
        /// A float slider value is compared with the int Count and then truncated by the cast. If
        /// the value equals the current Count, nothing is rebuilt, but the leaf UI is still reset
        /// and PlayBtn is re-enabled.
        /// </summary>
        void SliderValueChange(float value)
        {
            // For a glass sash, the value 7 is never applied.
            if (_baseSash.sashType == SashType.GlassSash && _baseSash.Count != value && value != 7)
            {
                _baseSash.Count = (int)value;
                UpdateSash();
                //更新画图
                Refresh();
            }
            // For a screen sash, the values 7 and 3 are never applied, so Count keeps its previous
            // value when the slider lands on them.
            if (_baseSash.sashType == SashType.ScreenSash && _baseSash.Count != value && value != 7 && value != 3)
            {
                _baseSash.Count = (int)value;
                UpdateSash();
                //更新画图
                Refresh();
            }
            //重置ui
            if (_baseSash != null)
            {
                SetLeafUI(_baseSash._pathWayType);
            }
            //可点击播放
            PlayBtn.interactable = true;
        }
        /// <summary>
        /// Chooses the rebuild by the sash type. For any other sashType, nothing is rebuilt.
        /// </summary>
        void UpdateSash()
        {
            if (_baseSash.sashType == SashType.GlassSash)
            {
                //GlassSash
                UpdateGlassSash();
            }
            else if (_baseSash.sashType == SashType.ScreenSash)
            {
                //ScreenSash
                UpdateScreenSash();
            }
        }

        //更新平开门窗
        void UpdateGlassSash()
        {
            //清空前面的窗扇
            for (int i = _baseSash.AttachObject.transform.childCount - 1; i >= 0; i--)
            {
                // The old leaf objects are destroyed before ReCalSash recalculates
                // _sashElementList, so each leaf, bar and arrow is recreated from the new data.
                UnityEngine.Object.Destroy(_baseSash.AttachObject.transform.GetChild(i).gameObject);
            }
            _baseSash.ReCalSash();
            GlassSash glassSash = _baseSash as GlassSash;
            GameObject GlassSashObject = _baseSash.AttachObject;
            //产生多个窗扇
            if (glassSash != null)
            {
                for (int i = 0; i < glassSash._sashElementList.Count; i++)
                {
                    // Elements are built by the TypeName of their leaf. "SashLeaf" gets a panel,
                    // bars and an arrow; "ScreenLeaf" gets a panel, bars and an OpenWay overlay.
                    if (glassSash._sashElementList[i]._sashLeaf.TypeName == "SashLeaf")
                    {
                        SashLeaf SashLeaf = (SashLeaf)glassSash._sashElementList[i]._sashLeaf;
                        GameObject targetObject = null;
                        // The prefab follows the element's own _sashType and not the parent sash
                        // type. So one glass sash can hold both glass and screen leaves.
                        if (glassSash._sashElementList[i]._sashType == SashType.GlassSash)
                        {
                            targetObject = UnityEngine.Object.Instantiate(_GlassSashLeafPrefab) as GameObject;
                        }
                        else if (glassSash._sashElementList[i]._sashType == SashType.ScreenSash)
                        {
                            targetObject = UnityEngine.Object.Instantiate(_ScreenSashLeafPrefab) as GameObject;
                        }
                        if (targetObject == null)
                        {
                            Debug.LogError("targetObject is null");
                            // An element with neither prefab type ends the whole rebuild. Leaves
                            // already built stay, and later elements are not created.
                            return;
                        }
                        targetObject.transform.SetParent(GlassSashObject.transform);
                        MeshFilter meshFilter = targetObject.GetComponent<MeshFilter>();
                        // A new Mesh is built for each leaf from the leaf's own vertices,
                        // triangles, UVs and normals. The leaf arrays are assigned, not shared
                        // with other objects.
                        Mesh mesh = new Mesh();
                        mesh.vertices = SashLeaf.Vertices;
                        mesh.triangles = SashLeaf.Triangles;
                        mesh.uv = SashLeaf.UVS;
                        mesh.normals = SashLeaf.Normals;
                        meshFilter.mesh = mesh;
                        MeshCollider meshCollider = targetObject.GetComponent<MeshCollider>();
                        if (meshCollider == null)
                        {
                            // A MeshCollider is added only when the prefab has none. This avoids
                            // stacking a second collider on prefabs that already carry one.
                            targetObject.AddComponent<MeshCollider>();
                        }
                        for (int k = 0; k < SashLeaf.Vertices.Length; k++)
                        {
                            // _vertices4World is filled in place with the local vertices. It is
                            // the same array later handed to SelfManager, and it must be at least
                            // as long as Vertices.
                            SashLeaf._vertices4World[k] = SashLeaf.Vertices[k];
                        }

                        //梁
                        GameObject frameObject = new GameObject();
                        // Bars hang under a "LeafFrame" child of the leaf, so moving or tweening
                        // the leaf carries its bars with it.
                        frameObject.transform.SetParent(targetObject.transform);
                        frameObject.name = "LeafFrame";
                        SashLeaf._frame.AttachObject = frameObject;
                        if (SashLeaf._frame.FrameBarList != null)
                        {
                            SashLeaf._frame.FrameBarList.ForEach(x =>
                            {
                                GameObject barObject = UnityEngine.Object.Instantiate(_barPrefab) as GameObject;
                                // Each bar object is named after its _barPosition.
                                // SelfManager.typeName gets the same string, so the bar can be
                                // found by name.
                                barObject.name = x._barPosition.ToString();
                                MeshFilter barMeshFilter = barObject.GetComponent<MeshFilter>();
                                Mesh barMesh = new Mesh();
                                barMesh.vertices = x.Vertices;
                                barMesh.triangles = x.Triangles;
                                barMesh.uv = x.UVS;
                                barMesh.normals = x.Normals;
                                barMeshFilter.mesh = barMesh;
                                MeshCollider barMeshCollider = barObject.GetComponent<MeshCollider>();
                                if (barMeshCollider == null)
                                {
                                    barObject.AddComponent<MeshCollider>();
                                }
                                for (int j = 0; j < x.Vertices.Length; j++)
                                {
                                    x._vertices4World[j] = x.Vertices[j];
                                }
                                // localPosition is set while the bar has no parent. SetParent then
                                // keeps that world position, so PosOffset3M acts as the bar's
                                // world position when it is attached to the frame.
                                barObject.transform.localPosition = x.PosOffset3M;
                                SelfManager selfManager = barObject.GetComponent<SelfManager>();
                                selfManager.typeName = x._barPosition.ToString();
                                selfManager.Vertices4World = x._vertices4World;
                                selfManager.Vertices4 = x.Vertices4;
                                selfManager.ptNumber = x.Vertices4World.Length;
                                // Bars of a SashLeaf report the whole sash object as
                                // OwnGameObject. Bars of a ScreenLeaf, further down, report their
                                // own leaf object.
                                selfManager.OwnGameObject = GlassSashObject;
                                barObject.transform.SetParent(frameObject.transform);
                                x.AttachObject = barObject;
                            });

                        }


                        targetObject.transform.localPosition = SashLeaf.PosOffset3M;
                        // The frame is positioned after its bars are attached, so all the bars
                        // move with it to P1M3.
                        frameObject.transform.position = SashLeaf.P1M3;
                        SelfManager sashLeafSelfManager = targetObject.GetComponent<SelfManager>();
                        sashLeafSelfManager.Vertices4World = SashLeaf._vertices4World;
                        sashLeafSelfManager.Vertices4 = SashLeaf.Vertices4;
                        // ptNumber comes from the length of Vertices4World, which is a separate
                        // member from _vertices4World, the array assigned just above.
                        sashLeafSelfManager.ptNumber = SashLeaf.Vertices4World.Length;
                        sashLeafSelfManager.OwnGameObject = GlassSashObject;
                        //窗扇中的开启方式箭头展示
                        if (targetObject.transform.childCount > 0)
                        {
                            // The prefab's first child is used as the direction arrow. Its mesh
                            // comes from GetArrowMesh and its texture from the leaf's opening way.
                            GameObject OpenWayObject = targetObject.transform.GetChild(0).gameObject;
                            SashLeaf.AttachArrow = OpenWayObject;
                            // position is set in world space, at z = -0.001, slightly in front of
                            // z = 0.
                            OpenWayObject.transform.position = new Vector3(0, 0, -0.001f);
                            MeshFilter OpenWayObjectMeshFilter = OpenWayObject.GetComponent<MeshFilter>();
                            OpenWayObjectMeshFilter.mesh = SashLeaf.GetArrowMesh();
                            // Renderer.material returns this renderer's own material instance, so
                            // setting the texture changes only this arrow.
                            Material material = OpenWayObject.GetComponent<MeshRenderer>().material;
                            Texture2D texture2D = null;
                            if (SashLeaf.LeafOpenWay == LeafOpenWay.LeftPush) { texture2D = (Texture2D)Resources.Load("Textures/Arrow/left"); }
                            else if (SashLeaf.LeafOpenWay == LeafOpenWay.RigthPush) { texture2D = (Texture2D)Resources.Load("Textures/Arrow/right"); }
                            else if (SashLeaf.LeafOpenWay == LeafOpenWay.LeftRigthPush) { texture2D = (Texture2D)Resources.Load("Textures/Arrow/leftright"); }
                            else if (SashLeaf.LeafOpenWay == LeafOpenWay.UpPush) { texture2D = (Texture2D)Resources.Load("Textures/Arrow/up"); }
                            else if (SashLeaf.LeafOpenWay == LeafOpenWay.DownPush) { texture2D = (Texture2D)Resources.Load("Textures/Arrow/down"); }
                            else if (SashLeaf.LeafOpenWay == LeafOpenWay.UpDownPush) { texture2D = (Texture2D)Resources.Load("Textures/Arrow/updown"); }
                            // If the opening way has no arrow texture (for example None), the
                            // material keeps the prefab's texture.
                            if (texture2D != null)
                            {
                                material.SetTexture("_MainTex", texture2D);
                            }
                        }
                        SashLeaf.AttachObject = targetObject;
                        // PathWay is added to z after the base position, so leaves with different
                        // PathWay values sit on separate depth layers. DoSashTweenMove sorts the
                        // leaves by the same value.
                        targetObject.transform.localPosition += new Vector3(0, 0, SashLeaf.PathWay);
                    }
                    else if (glassSash._sashElementList[i]._sashLeaf.TypeName == "ScreenLeaf")
                    {
                        var sl = glassSash._sashElementList[i]._sashLeaf as ScreenLeaf;
                        // Screen leaves always use _screenLeafPrefab and get the fixed name
                        // "ScreenLeaf", whatever their element's _sashType is.
                        GameObject targetObject = UnityEngine.Object.Instantiate(_screenLeafPrefab) as GameObject;
                        targetObject.name = "ScreenLeaf";
                        MeshFilter meshFilter = targetObject.GetComponent<MeshFilter>();
                        Mesh mesh = new Mesh();
                        mesh.vertices = sl.Vertices;
                        mesh.triangles = sl.Triangles;
                        mesh.uv = sl.UVS;
                        mesh.normals = sl.Normals;
                        meshFilter.mesh = mesh;
                        MeshCollider meshCollider = targetObject.GetComponent<MeshCollider>();
                        if (meshCollider == null)
                        {
                            targetObject.AddComponent<MeshCollider>();
                        }
                        // As for sash leaves, the local vertices are copied into the
                        // _vertices4World array that SelfManager receives below.
                        for (int k = 0; k < sl.Vertices.Length; k++)
                        {
                            sl._vertices4World[k] = sl.Vertices[k];
                        }

                        //梁
                        GameObject frameObject = new GameObject();
                        frameObject.transform.SetParent(targetObject.transform);
                        frameObject.name = "LeafFrame";
                        sl._frame.AttachObject = frameObject;
                        if (sl._frame.FrameBarList != null)
                        {
                            sl._frame.FrameBarList.ForEach(x =>
                            {
                                GameObject barObject = UnityEngine.Object.Instantiate(_barPrefab) as GameObject;
                                barObject.name = x._barPosition.ToString();
                                MeshFilter barMeshFilter = barObject.GetComponent<MeshFilter>();
                                Mesh barMesh = new Mesh();
                                barMesh.vertices = x.Vertices;
                                barMesh.triangles = x.Triangles;
                                barMesh.uv = x.UVS;
                                barMesh.normals = x.Normals;
                                barMeshFilter.mesh = barMesh;
                                MeshCollider barMeshCollider = barObject.GetComponent<MeshCollider>();
                                if (barMeshCollider == null)
                                {
                                    barObject.AddComponent<MeshCollider>();
                                }
                                for (int j = 0; j < x.Vertices.Length; j++)
                                {
                                    x._vertices4World[j] = x.Vertices[j];
                                }
                                barObject.transform.localPosition = x.PosOffset3M;
                                SelfManager selfManager = barObject.GetComponent<SelfManager>();
                                selfManager.typeName = x._barPosition.ToString();
                                selfManager.Vertices4World = x._vertices4World;
                                selfManager.Vertices4 = x.Vertices4;
                                selfManager.ptNumber = x.Vertices4World.Length;
                                // Here OwnGameObject is the screen leaf itself, not the whole sash
                                // object.
                                selfManager.OwnGameObject = targetObject;
                                barObject.transform.SetParent(frameObject.transform);
                                x.AttachObject = barObject;
                            });

                        }


                        // The screen leaf is positioned before it is parented at the end of this
                        // branch. SetParent keeps the world position, so PosOffset3M is used as a
                        // world position here.
                        targetObject.transform.localPosition = sl.PosOffset3M;
                        frameObject.transform.position = sl.P1M3;
                        SelfManager slSelfManager = targetObject.GetComponent<SelfManager>();
                        slSelfManager.Vertices4World = sl._vertices4World;
                        slSelfManager.Vertices4 = sl.Vertices4;
                        slSelfManager.ptNumber = sl.Vertices4World.Length;
                        slSelfManager.OwnGameObject = targetObject;

                        // Every child named "OpenWay" gets a rebuilt overlay mesh from the leaf's
                        // OpenWay arrays. This overlay has no UVs and no normals.
                        for (int i1 = 0; i1 < targetObject.transform.childCount; i1++)
                        {
                            if (targetObject.transform.GetChild(i1).gameObject.name == "OpenWay")
                            {
                                GameObject obj = targetObject.transform.GetChild(i1).gameObject;
                                // The child's current local x and y are kept, and z comes from
                                // VirtualCCHelper.GetZValue for the name "OpenWay".
                                obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, VirtualCCHelper.GetZValue(obj.name));

                                MeshFilter openWayMeshFilter = obj.GetComponent<MeshFilter>();
                                Mesh openWayMesh = new Mesh();
                                openWayMesh.vertices = sl.OpenWayFrameVertices;
                                openWayMesh.triangles = sl.OpenWayTriangles;
                                openWayMeshFilter.mesh = openWayMesh;
                                SelfManager openWayManager = obj.GetComponent<SelfManager>();
                                openWayManager.Vertices4World = sl.OpenWayVertices4World;
                                openWayManager.Vertices4 = sl.OpenWayVertices4;
                                openWayManager.ptNumber = sl.OpenWayPtLength;
                                // Opening ways whose enum value is below 6 get FullLine 0, and all
                                // others get 1.
                                openWayManager.FullLine =(int) sl.LeafOpenWay < 6 ? 0 : 1;
                            }
                        }
                        targetObject.transform.SetParent(GlassSashObject.transform);
                        sl.AttachObject = targetObject;
                        // The current Angle is applied at build time, so a rebuild shows the
                        // screen at the angle stored in the model. DoSpecialSashTweenMove uses the
                        // same helper while it animates.
                        VirtualCCHelper.SetLeafRotation(targetObject, sl.LeafOpenWay, sl.Angle);
                    }
                }

            }
        }
        /// <summary>
        /// Rebuilds a ScreenSash the same way as the SashLeaf branch of UpdateGlassSash. The
        /// differences are that every element is cast to SashLeaf, no TypeName check is made, and
        /// every leaf uses _ScreenSashLeafPrefab.
        /// </summary>
        void UpdateScreenSash()
        {

            //清空前面的窗扇
            for (int i = _baseSash.AttachObject.transform.childCount - 1; i >= 0; i--)
            {
                UnityEngine.Object.Destroy(_baseSash.AttachObject.transform.GetChild(i).gameObject);
            }
            _baseSash.ReCalSash();
            ScreenSash glassSash = _baseSash as ScreenSash;
            GameObject ScreenSashObject = _baseSash.AttachObject;
            //产生多个窗扇
            if (glassSash != null)
            {
                for (int i = 0; i < glassSash._sashElementList.Count; i++)
                {
                    // The direct cast requires every element of a ScreenSash to hold a SashLeaf.
                    SashLeaf SashLeaf = (SashLeaf)glassSash._sashElementList[i]._sashLeaf;
                    GameObject targetObject = UnityEngine.Object.Instantiate(_ScreenSashLeafPrefab) as GameObject;
                    if (targetObject == null)
                    {
                        Debug.LogError("targetObject is null");
                        return;
                    }
                    // The leaf is parented before its localPosition is set, so PosOffset3M is
                    // relative to the sash object.
                    targetObject.transform.SetParent(ScreenSashObject.transform);
                    MeshFilter meshFilter = targetObject.GetComponent<MeshFilter>();
                    Mesh mesh = new Mesh();
                    mesh.vertices = SashLeaf.Vertices;
                    mesh.triangles = SashLeaf.Triangles;
                    mesh.uv = SashLeaf.UVS;
                    mesh.normals = SashLeaf.Normals;
                    meshFilter.mesh = mesh;
                    MeshCollider meshCollider = targetObject.GetComponent<MeshCollider>();
                    if (meshCollider == null)
                    {
                        targetObject.AddComponent<MeshCollider>();
                    }
                    for (int k = 0; k < SashLeaf.Vertices.Length; k++)
                    {
                        SashLeaf._vertices4World[k] = SashLeaf.Vertices[k];
                    }

                    //梁
                    GameObject frameObject = new GameObject();
                    frameObject.transform.SetParent(targetObject.transform);
                    frameObject.name = "LeafFrame";
                    SashLeaf._frame.AttachObject = frameObject;
                    if (SashLeaf._frame.FrameBarList != null)
                    {
                        SashLeaf._frame.FrameBarList.ForEach(x =>
                        {
                            GameObject barObject = UnityEngine.Object.Instantiate(_barPrefab) as GameObject;
                            barObject.name = x._barPosition.ToString();
                            MeshFilter barMeshFilter = barObject.GetComponent<MeshFilter>();
                            Mesh barMesh = new Mesh();
                            barMesh.vertices = x.Vertices;
                            barMesh.triangles = x.Triangles;
                            barMesh.uv = x.UVS;
                            barMesh.normals = x.Normals;
                            barMeshFilter.mesh = barMesh;
                            MeshCollider barMeshCollider = barObject.GetComponent<MeshCollider>();
                            if (barMeshCollider == null)
                            {
                                barObject.AddComponent<MeshCollider>();
                            }
                            for (int j = 0; j < x.Vertices.Length; j++)
                            {
                                x._vertices4World[j] = x.Vertices[j];
                            }
                            barObject.transform.localPosition = x.PosOffset3M;
                            SelfManager selfManager = barObject.GetComponent<SelfManager>();
                            selfManager.typeName = x._barPosition.ToString();
                            selfManager.Vertices4World = x._vertices4World;
                            selfManager.Vertices4 = x.Vertices4;
                            selfManager.ptNumber = x.Vertices4World.Length;
                            // Bars report the whole screen sash object as OwnGameObject, as in the
                            // SashLeaf branch of the glass rebuild.
                            selfManager.OwnGameObject = ScreenSashObject;
                            barObject.transform.SetParent(frameObject.transform);
                            x.AttachObject = barObject;
                        });

                    }


                    targetObject.transform.localPosition = SashLeaf.PosOffset3M;
                    frameObject.transform.position = SashLeaf.P1M3;
                    SelfManager sashLeafSelfManager = targetObject.GetComponent<SelfManager>();
                    sashLeafSelfManager.Vertices4World = SashLeaf._vertices4World;
                    sashLeafSelfManager.Vertices4 = SashLeaf.Vertices4;
                    sashLeafSelfManager.ptNumber = SashLeaf.Vertices4World.Length;
                    sashLeafSelfManager.OwnGameObject = ScreenSashObject;
                    //窗扇中的开启方式箭头展示
                    if (targetObject.transform.childCount > 0)
                    {
                        // As in the glass rebuild, the first child is taken as the direction
                        // arrow, and its texture follows LeafOpenWay.
                        GameObject OpenWayObject = targetObject.transform.GetChild(0).gameObject;
                        SashLeaf.AttachArrow = OpenWayObject;
                        OpenWayObject.transform.position = new Vector3(0, 0, -0.001f);

                        MeshFilter OpenWayObjectMeshFilter = OpenWayObject.GetComponent<MeshFilter>();
                        OpenWayObjectMeshFilter.mesh = SashLeaf.GetArrowMesh();
                        Material material = OpenWayObject.GetComponent<MeshRenderer>().material;
                        Texture2D texture2D = null;

                        if (SashLeaf.LeafOpenWay == LeafOpenWay.LeftPush) { texture2D = (Texture2D)Resources.Load("Textures/Arrow/left"); }
                        else if (SashLeaf.LeafOpenWay == LeafOpenWay.RigthPush) { texture2D = (Texture2D)Resources.Load("Textures/Arrow/right"); }
                        else if (SashLeaf.LeafOpenWay == LeafOpenWay.LeftRigthPush) { texture2D = (Texture2D)Resources.Load("Textures/Arrow/leftright"); }
                        else if (SashLeaf.LeafOpenWay == LeafOpenWay.UpPush) { texture2D = (Texture2D)Resources.Load("Textures/Arrow/up"); }
                        else if (SashLeaf.LeafOpenWay == LeafOpenWay.DownPush) { texture2D = (Texture2D)Resources.Load("Textures/Arrow/down"); }
                        else if (SashLeaf.LeafOpenWay == LeafOpenWay.UpDownPush) { texture2D = (Texture2D)Resources.Load("Textures/Arrow/updown"); }
                        if (texture2D != null)
                        {
                            material.SetTexture("_MainTex", texture2D);
                        }
                    }
                    SashLeaf.AttachObject = targetObject;
                    // The PathWay z offset layers the leaves in depth, and DoSashTweenMove later
                    // sorts them by it.
                    targetObject.transform.localPosition += new Vector3(0, 0, SashLeaf.PathWay);
                }
            }
        }
        #endregion


        #region mullionsButtonGroup
        /// <summary>
        /// Called for toggle changes. Off events are ignored, so only the toggle being switched on
        /// changes the join type and triggers a recalculation.
        /// </summary>
        void DoFrameTypeJoin(bool isOn, GameObject gameObject)
        {
            if (!isOn)
                return;
            // The join type is chosen by the toggle object's name. Any name other than the three
            // listed falls back to Straight45.
            if (gameObject.name == "Straight45")
            {
                _baseSash.BarJoinType = BarJoinType.Straight45;
            }
            else if (gameObject.name == "StraightH")
            {
                _baseSash.BarJoinType = BarJoinType.StraightH;
            }
            else if (gameObject.name == "StraightV")
            {
                _baseSash.BarJoinType = BarJoinType.StraightV;
            }
            else
            {
                _baseSash.BarJoinType = BarJoinType.Straight45;
            }
            // ReCal recalculates the sash with the new join type before Refresh redraws it. Unlike
            // UpdateSash, this path does not destroy and recreate the leaf objects.
            _baseSash.ReCal();
            Refresh();
        }

        #endregion
    }
}
