/*
 * Builds the geometry for a leaf that carries an inner leaf. A constructor stores the two corner
 * points, the opening direction and the bar width. CalVertices then fills either flat 2D arrays or
 * 3D slab arrays: vertices, triangles, UVs and normals, plus the opening indicator points.
 * CalFrame creates an outer frame and an inner frame that is inset by one bar width on every side.
 * Mesh coordinates are in metres, while frame parameters are in millimetres. Changing size,
 * direction or angle takes two steps: UpdateLeaf, UpdateSize and the property setters only store
 * values, and ReCal then recomputes the arrays and, when an object is attached, pushes them into
 * its meshes, its SelfManager components, the OpenWay child and both frames before applying the
 * rotation angle.
 */
using UnityEngine;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// ä¸¤å¨ç«æ¨¡,åå§å·¦å¼
    /// </summary>
    public class LeafInLeaf : CCBase
    {
        /// <summary>
        /// ç¸å¹³ç§»å¨å¼å¯æ¹å¼
        /// </summary>
        LeafOpenWay _leafOpenWay;
        /// <summary>
        /// åä¸¤æ¨¡ç«çå¼å¯æ¹å¼ é»è®¤å¾å·¦åå³æå
        /// </summary>
        private LeafInLeafOpenMethod _leafInLeafOpenMethod;

        /// <summary>
        /// åç«é¡¶ç¹åè¡¨ æ¨¡ååæ ç³»ä¸­
        /// </summary>
        private Vector3[] _vertices;
        /// <summary>
        /// åç«é¡¶ç¹åè¡¨ ä¸çåæ ç³»ä¸­
        /// </summary>
        public Vector3[] _vertices4World;
        /// <summary>
        /// åç«é¡¶ç¹åè¡¨ å±å¹åæ ç³»ä¸­
        /// </summary>
        public Vector3[] _vertices4;
        /// <summary>
        /// åç«ä¸èè¡¨
        /// </summary>
        private int[] _triangles;
        /// <summary>
        /// åç«UVåè¡¨
        /// </summary>
        private Vector2[] _uvs;
        /// <summary>
        /// åç«æ³çº¿åè¡¨
        /// </summary>
        private Vector3[] _normals;
        /// <summary>
        /// ç«èªèº«åå½¢åç§»é
        /// </summary>
        private Vector3 _leafSelfOffset;
        /// <summary>
        /// å¤ç«æ¡
        /// </summary>
        public LeafFrame _frame;
        /// <summary>
        /// ç«å®½
        /// </summary>
        public float _leafWidthM;
        /// <summary>
        /// åç«æ¡
        /// </summary>
        public LeafFrame _childFrame;
        /// <summary>
        /// å¼å¯æ¥è§
        /// </summary>
        private int _angle;
        /// <summary>
        /// å¼å¯è¡¨ç¤ºæ¡åè¡¨  æ¨¡ååæ ç³»ä¸­
        /// </summary>
        public Vector3[] OpenWayFrameVertices;
        /// <summary>
        /// å¼å¯è¡¨ç¤ºç¹å ä¸ä½ç©ºé´å¡«å……è³6ä½ ç¨äºæ¼ç¤ºèçº¿   æ¨¡ååæ ç³»ä¸­
        /// </summary>
        public Vector3[] OpenWayVertices;
        /// <summary>
        /// å¼å¯çº¿å±å¹åæ ç³»ä¸­
        /// </summary>
        public Vector3[] OpenWayVertices4;
        /// <summary>
        /// å¼å¯çº¿ä¸çåæ ç³»ä¸­
        /// </summary>
        public Vector3[] OpenWayVertices4World;



        /// <summary>
        /// å¼å¯ä¸è§
        /// </summary>
        public int[] OpenWayTriangles;
        /// <summary>
        /// å¼å¯UV
        /// </summary>
        public Vector2[] OpenWayUVS;
        /// <summary>
        /// å¼å¯ç¹æ°é
        /// </summary>
        public int OpenWayPtLength;

        /// <summary>
        /// docké£æ ¼å¼å¯æ¹å¼
        /// </summary>
        public BarJoinType _frameJoinType = BarJoinType.Straight45;

        /// <summary>
        /// é»è®¤é¾ææ¡æ¨¡å
        /// </summary>
        public LeafInLeaf(Vector2 p1, Vector2 p2, float leafWidthM = 0.5f)
        {
            // Corner points are stored first because WidthM, HeightM and the offset logic read P1M
            // and P2M while CalVertices and CalFrame run below.
            TypeName = "LeafInLeaf";
            P1M = p1;
            P2M = p2;
            // _leafWidthM is the bar width in metres. The default 0.5 gives LeafWidthMM 500, and
            // the inner frame loses that amount on each side.
            _leafWidthM = leafWidthM;

            // The default OutwardLeft direction keeps the mesh origin at P1M with a zero self
            // offset and draws a three-point indicator line.
            _leafOpenWay = LeafOpenWay.OutwardLeft;
            _leafInLeafOpenMethod = LeafInLeafOpenMethod.LDDoubleOut;

            // Both calls read only the fields assigned above, so every assignment must come first.
            // CalFrame also creates _frame and _childFrame, which ReCal later updates in place and
            // would otherwise find null.
            CalVertices();
            //è®¡ç®æ¡åæ°
            CalFrame();
        }

        /// <summary>
        /// å¯ä»¥èªå®ä¹å¼å¯æ¹å¼
        /// </summary>
        public LeafInLeaf(Vector2 p1, Vector2 p2, LeafOpenWay leafOpenWay)
        {
            // This overload does not assign _leafWidthM, so the field keeps the float default of 0
            // unless a caller sets it. With 0 the 2D vertices are not inset and the inner frame
            // has the same size as the outer one.
            TypeName = "LeafInLeaf";
            P1M = p1;
            P2M = p2;
            _leafOpenWay = leafOpenWay;

            _leafInLeafOpenMethod = LeafInLeafOpenMethod.LDDoubleOut;

            CalVertices();
            //è®¡ç®æ¡åæ°
            CalFrame();
        }

        /// <summary>
        /// å¯ä»¥èªå®ä¹å¼æ»¨éé¢ å¼å¯æ¹å¼
        /// </summary>
        public LeafInLeaf(Vector2 p1, Vector2 p2, LeafOpenWay leafOpenWay, BarJoinType barJoinType)
        {
            // This overload works like the previous one and adds the join type that both frames
            // use; _leafWidthM again keeps its default.
            TypeName = "LeafInLeaf";
            P1M = p1;
            P2M = p2;
            _leafOpenWay = leafOpenWay;
            _frameJoinType = barJoinType;
            _leafInLeafOpenMethod = LeafInLeafOpenMethod.LDDoubleOut;
            CalVertices();
            //è®¡ç®æ¡åæ°
            CalFrame();
        }

        /// <summary>
        /// å¯ä»¥èªå®ä¹å¼æ»¨éé¢ å¼å¯æ¹å¼
        /// </summary>
        public LeafInLeaf(Vector2 p1, Vector2 p2, LeafOpenWay leafOpenWay, BarJoinType barJoinType, int angle)
        {
            // This overload also stores the opening angle, which ReCal applies as its last step.
            // It does not assign _leafInLeafOpenMethod, so that field keeps its enum default.
            TypeName = "LeafInLeaf";
            P1M = p1;
            P2M = p2;
            _leafOpenWay = leafOpenWay;
            _frameJoinType = barJoinType;
            _angle = angle;
            CalVertices();
            //è®¡ç®æ¡åæ°
            CalFrame();
        }

        /// <summary>
        /// ç«å®½-æ¯«ç±³
        /// </summary>
        /// <returns></returns>
        public float LeafWidthMM { get { return 1000 * _leafWidthM; } }

        /// <summary>
        /// Returns the live array, not a copy. CalVertices allocates new arrays on every run, so a
        /// reference held by a caller keeps the old data after the next recalculation.
        /// </summary>
        public Vector3[] Vertices
        {
            get
            {
                return _vertices;
            }
        }

        public Vector3[] Vertices4World
        {
            get
            {
                return _vertices4World;
            }
        }

        /// <summary>
        /// Both builders first fill this array with copies of the model coordinates. When an object
        /// is attached, ReCal then overwrites each entry with a screen position from Camera.main.
        /// </summary>
        public Vector3[] Vertices4
        {
            get
            {
                return _vertices4;
            }
        }

        /// <summary>
        /// In 2D this holds six indices for two triangles over one quad; in 3D it holds twelve
        /// indices for two quads.
        /// </summary>
        public int[] Triangles
        {
            get
            {
                return _triangles;
            }
        }

        public Vector2[] UVS
        {
            get
            {
                return _uvs;
            }
        }

        public Vector3[] Normals
        {
            get
            {
                return _normals;
            }
        }

        /// <summary>
        /// åææ´çææ¡
        /// </summary>
        /// <returns></returns>
        public float WidthM { get { return P2M.x - P1M.x; } }

        /// <summary>
        /// å¤é«ææ¡
        /// </summary>
        /// <returns></returns>
        public float HeightM { get { return P2M.y - P1M.y; } }

        /// <summary>
        /// å®½-æ¯«ç±³
        /// </summary>
        /// <returns></returns>
        public float WidthMM { get { return WidthM * 1000; } }

        /// <summary>
        /// é«-æ¯«ç±³
        /// </summary>
        /// <returns></returns>
        public float HeightMM { get { return HeightM * 1000; } }

        /// <summary>
        /// ä½ç½®è®¾å®ï¼åæ¬ééå½¢å¼çä¸´æ¶ç´çº¿åå½¢åï¼ç±äºåã«å¯¹é½ï¼å·¦éç¹å·¦ç§»åï¼å³éç¹å³ç§»åã
        /// </summary>
        /// <returns></returns>
        public Vector2 PosOffset2M { get { return GetOffset2M(); } }

        /// <summary>
        /// å¾å°ä½ç½®è®¾å®
        /// </summary>
        public Vector2 PosOffset3M { get { return new Vector3(PosOffset2M.x, PosOffset2M.y, 0); } }

        /// <summary>
        /// ä¸¤æ¨¡ç«å¼å¯æ¹å¼
        /// </summary>
        public LeafOpenWay LeafOpenWay
        {
            // The getter returns the stored direction, and the setter below only stores the new
            // value.
            get
            {
                return _leafOpenWay;
            }
            set
            {
                // The vertices, indicator and self offset keep the old direction until CalVertices
                // or ReCal runs again.
                _leafOpenWay = value;
            }
        }

        public int Angle
        {
            get
            {
                return _angle;
            }
            // The value is only stored here; ReCal passes it to VirtualCCHelper.SetLeafRotation as
            // its final step.
            set
            {
                _angle = value;
            }
        }

        /// <summary>
        /// è·å¾åæ ä½ç½®åç§»
        /// </summary>
        /// <returns></returns>
        private Vector2 GetOffset2M()
        {
            // The result starts as the midpoint of the two corners, and any direction not matched
            // below keeps that midpoint.
            var result = (P2M + P1M) * 0.5f;
            // Left-hinged and InwardDown directions anchor the leaf at the lower-left corner P1M.
            // This matches the zero _leafSelfOffset that CalVertices2D and CalVertices3D choose
            // for the same cases.
            if (_leafOpenWay == LeafOpenWay.InwardLeft || _leafOpenWay == LeafOpenWay.OutwardLeft || _leafOpenWay == LeafOpenWay.InwardLeftDown || _leafOpenWay == LeafOpenWay.InwardDown)
            {
                result = P1M;
            }
            else if (_leafOpenWay == LeafOpenWay.InwardRight || _leafOpenWay == LeafOpenWay.OutwardRight || _leafOpenWay == LeafOpenWay.InwardRightDown)
            {
                // This case anchors at the lower-right corner. Example: with P1M (1, 0) and P2M
                // (2.2, 1.5) the anchor is (2.2, 0). The self offset -WidthM = -1.2 puts the mesh
                // at local x -1.2 to 0, which maps back onto 1.0 to 2.2.
                result = new Vector2(P2M.x, P1M.y);
            }
            else if (_leafOpenWay == LeafOpenWay.OutwardUp || _leafOpenWay == LeafOpenWay.OutwardLeftUp)
            {
                // Upward-opening cases anchor at the upper-left corner and pair with a self offset
                // of -HeightM, so the mesh hangs below the anchor.
                result = new Vector2(P1M.x, P2M.y);
            }
            else if (_leafOpenWay == LeafOpenWay.OutwardRightUp)
            {
                // OutwardRightUp anchors at the upper-right corner P2M and pairs with the
                // (-WidthM, -HeightM) self offset.
                result = P2M;
            }
            else if (_leafOpenWay == LeafOpenWay.Other)
            {
                // Other anchors at P1M, as the left-hinged cases do.
                result = P1M;
            }
            return result;
        }


        /// <summary>
        /// å¤ç«æ¡åè¡¨
        /// </summary>
        private void CalFrame()
        {
            //åºç¡è¾¹æ¡çååæ°
            FrameParameter para1 = new FrameParameter(Vector2.zero, WidthMM, HeightMM, FrameJoinType.Null,
                                           FrameJoinPos.Null, FrameType.Normal, DoorWindowType.Null);
            // The outer frame spans the whole leaf in millimetres from a zero origin, so a 1.2 m
            // by 1.5 m leaf gives a 1200 by 1500 frame.
            _frame = new LeafFrame(para1, _frameJoinType, _leafWidthM);
            _frame.CalFrame();

            //åç«çååæ°
            FrameParameter para2 = new FrameParameter(new Vector2(LeafWidthMM, LeafWidthMM), WidthMM - LeafWidthMM * 2, HeightMM - LeafWidthMM * 2, FrameJoinType.Null,
                                           FrameJoinPos.Null, FrameType.Normal, DoorWindowType.Null);
            // The inner frame starts one bar width in from the corner and loses two bar widths in
            // each dimension. Example: a 1200 by 1500 leaf with 50 mm bars gives an inner frame at
            // (50, 50) measuring 1100 by 1400. A bar width of half the leaf width or more gives a
            // zero or negative size.
            _childFrame = new LeafFrame(para2, _frameJoinType, _leafWidthM);
            _childFrame.CalFrame();
        }

        /// <summary>
        /// è®¡ç®ç«è¡¨æ¹
        /// </summary>
        public void CalVertices()
        {
            // The display mode is read from a global on VirtualCCHelper. The same leaf therefore
            // produces 4-vertex or 8-vertex arrays depending on the mode at call time, and it must
            // be recalculated after the mode changes.
            if (VirtualCCHelper.GALSARENShowMode == ShowMode.TwoDMouse)
            {
                CalVertices2D();
            }
            else if (VirtualCCHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                CalVertices3D();
            }
            else
            {
                // Any mode other than TwoDMouse or ThreeDMode falls back to the flat 2D builder.
                CalVertices2D();
            }
        }

        /// <summary>
        /// 2Dè®¡ç®ç«è¡¨æ¹
        /// </summary>
        private void CalVertices2D()
        {
            //2Dä¸­ç«åå½¢åªæ4ä¸ªç¹
            _vertices = new Vector3[4];
            // Every array is newly allocated, so arrays returned earlier by the getters keep their
            // old contents.
            _vertices4 = new Vector3[4];
            _normals = new Vector3[4];
            _vertices4World = new Vector3[4];
            // Vertices are ordered bottom-left, top-left, bottom-right, top-right. Indices 0,1,2
            // and 3,2,1 split that quad along the top-left to bottom-right diagonal.
            _triangles = new int[] { 0, 1, 2, 3, 2, 1 };


            // The indicator quad lists its corners as bottom-right, bottom-left, top-left,
            // top-right. That order is why it uses the fan indices 0,1,2 and 0,2,3 instead of the
            // leaf's pattern.
            OpenWayFrameVertices = new Vector3[4];
            OpenWayTriangles = new int[] { 0, 1, 2, 0, 2, 3 };




            //UVæ´çéè¦æ´æä¸ä½
            float width = float.Parse(WidthM.ToString("#0.0"));
            // The size is rounded through a one-decimal string: 1.234 m formats as "1.2" and
            // parses back to 1.2. UVs are therefore in metres at 0.1 m steps.
            float height = float.Parse(HeightM.ToString("#0.0"));

            // The UV order matches the vertex order. The texture spans the full rounded size even
            // though the 2D vertices are inset by the bar width.
            _uvs = new Vector2[] {
                new Vector2(0f, 0f),
                new Vector2(0f,height),
                new Vector2(width,0f),
                new Vector2(width,height),
            };

            //ç«è½´ç§»ä½éæ©
            if (_leafOpenWay == LeafOpenWay.InwardLeft || _leafOpenWay == LeafOpenWay.OutwardLeft || _leafOpenWay == LeafOpenWay.InwardLeftDown || _leafOpenWay == LeafOpenWay.InwardDown)
            {
                // The self offset shifts all local geometry so that the corner chosen by
                // GetOffset2M sits at the local origin. Left-hinged and InwardDown directions need
                // no shift.
                _leafSelfOffset = Vector3.zero;
            }
            else if (_leafOpenWay == LeafOpenWay.InwardRight || _leafOpenWay == LeafOpenWay.OutwardRight || _leafOpenWay == LeafOpenWay.InwardRightDown)
            {
                _leafSelfOffset = new Vector3(-WidthM, 0, 0);
            }
            else if (_leafOpenWay == LeafOpenWay.OutwardUp || _leafOpenWay == LeafOpenWay.OutwardLeftUp)
            {
                _leafSelfOffset = new Vector3(0, -HeightM, 0);
            }
            else if (_leafOpenWay == LeafOpenWay.OutwardRightUp)
            {
                _leafSelfOffset = new Vector3(-WidthM, -HeightM, 0);
            }
            else if (_leafOpenWay == LeafOpenWay.Other)
            {
                _leafSelfOffset = Vector3.zero;
            }
            else
            {
                // Directions not listed above also get no shift.
                _leafSelfOffset = Vector3.zero;
            }

            // The 2D leaf is inset by _leafWidthM on every side. Example: a 1.2 by 1.5 m leaf with
            // 0.05 m bars has corners from (0.05, 0.05) to (1.15, 1.45) before the offset is
            // added.
            _vertices[0] = new Vector3(_leafWidthM, _leafWidthM, 0) + _leafSelfOffset;
            _vertices[1] = new Vector3(_leafWidthM, HeightM - _leafWidthM, 0) + _leafSelfOffset;
            _vertices[2] = new Vector3(WidthM - _leafWidthM, _leafWidthM, 0) + _leafSelfOffset;
            _vertices[3] = new Vector3(WidthM - _leafWidthM, HeightM - _leafWidthM, 0) + _leafSelfOffset;


            // These per-corner normals lie in the XY plane, unlike the single face normals the 3D
            // builder uses.
            _normals[0] = new Vector3(1, -1, 0);
            _normals[1] = new Vector3(-1, -1, 0);
            _normals[2] = new Vector3(-1, 1, 0);
            _normals[3] = new Vector3(1, 1, 0);

            // Both copies start equal to the model coordinates, and nothing in this method
            // transforms them into world or screen space.
            for (int i = 0; i < _vertices.Length; i++)
            {
                _vertices4[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z);

                _vertices4World[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z);
            }




            //ç¡®å®è¿æ¥ç¹
            float halfWidth = WidthM * 0.5f;
            // The half sizes place the apex of each indicator chevron at the middle of an edge.
            float halfHeight = HeightM * 0.5f;

            // The indicator quad uses the full rectangle without the bar inset, so it also covers
            // the frame bars.
            OpenWayFrameVertices[0] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
            OpenWayFrameVertices[1] = new Vector3(0, 0, 0) + _leafSelfOffset;
            OpenWayFrameVertices[2] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
            OpenWayFrameVertices[3] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;




            //éæ©è¿æ¥æ¹å¼
            OpenWayPtLength = 3;
            // All three indicator arrays have six slots. OpenWayPtLength tells how many leading
            // entries are meaningful, and the remaining slots stay at zero.
            OpenWayVertices = new Vector3[6];
            OpenWayVertices4 = new Vector3[6];
            OpenWayVertices4World = new Vector3[6];

            // InwardLeft draws a polyline from bottom-right to the middle of the left edge and on
            // to top-right. For a 1.2 by 1.5 m leaf the points are (1.2, 0), (0, 0.75) and (1.2,
            // 1.5).
            if (_leafOpenWay == LeafOpenWay.InwardLeft)
            {
                OpenWayPtLength = 3;

                OpenWayVertices[0] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(0, halfHeight, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;

                // The loop copies all six slots, unused zeros included, so the screen and world
                // arrays always mirror OpenWayVertices.
                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    OpenWayVertices4[i] = new Vector3(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z);

                    OpenWayVertices4World[i] = new Vector3(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z);
                }

            }
            else if (_leafOpenWay == LeafOpenWay.InwardRight)
            {
                OpenWayPtLength = 3;

                // InwardRight mirrors InwardLeft: the line runs from top-left to the middle of the
                // right edge and on to bottom-left.
                OpenWayVertices[0] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(WidthM, halfHeight, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(0, 0, 0) + _leafSelfOffset;

                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    // Each Vector4 is stored into a Vector3 array through Unity's implicit
                    // conversion, which drops w. The result matches the plain Vector3 copy in the
                    // InwardLeft branch.
                    OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);

                    OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                }

            }
            else if (_leafOpenWay == LeafOpenWay.InwardDown)
            {
                OpenWayPtLength = 3;

                // InwardDown puts the apex at the middle of the bottom edge, running from
                // top-right to top-left.
                OpenWayVertices[0] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(halfWidth, 0, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(0, HeightM, 0) + _leafSelfOffset;

                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                    OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                }
            }
            else if (_leafOpenWay == LeafOpenWay.InwardLeftDown)
            {
                // Five points join two chevrons into one polyline. It first draws the InwardLeft
                // shape, then continues from the top-right corner down to the bottom middle and
                // back up to top-left, as InwardDown does.
                OpenWayPtLength = 5;

                OpenWayVertices[0] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(0, halfHeight, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;
                OpenWayVertices[3] = new Vector3(halfWidth, 0, 0) + _leafSelfOffset;
                OpenWayVertices[4] = new Vector3(0, HeightM, 0) + _leafSelfOffset;

                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                    OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                }

            }
            else if (_leafOpenWay == LeafOpenWay.InwardRightDown)
            {
                // This branch draws the bottom-middle chevron first. It then runs from top-left
                // across to the middle of the right edge and back to bottom-left.
                OpenWayPtLength = 5;

                OpenWayVertices[0] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(halfWidth, 0, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
                OpenWayVertices[3] = new Vector3(WidthM, halfHeight, 0) + _leafSelfOffset;
                OpenWayVertices[4] = new Vector3(0, 0, 0) + _leafSelfOffset;

                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                    OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                }
            }
            else if (_leafOpenWay == LeafOpenWay.Other)
            {
                // Other has no indicator: the count is 0 and all three point arrays become null.
                // Consumers must handle null arrays for this direction.
                OpenWayPtLength = 0;

                OpenWayVertices = null;
                OpenWayVertices4 = null;
                OpenWayVertices4World = null;
            }
            else if (_leafOpenWay == LeafOpenWay.OutwardLeft)
            {
                // OutwardLeft uses the same points as InwardLeft; only the FullLine flag set in
                // ReCal tells the two apart.
                OpenWayPtLength = 3;

                OpenWayVertices[0] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(0, halfHeight, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;


                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                    OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                }

            }
            else if (_leafOpenWay == LeafOpenWay.OutwardRight)
            {
                // OutwardRight uses the same points as InwardRight.
                OpenWayPtLength = 3;

                OpenWayVertices[0] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(WidthM, halfHeight, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(0, 0, 0) + _leafSelfOffset;

                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                    OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                }

            }
            else if (_leafOpenWay == LeafOpenWay.OutwardUp)
            {
                // OutwardUp puts the apex at the middle of the top edge, running from bottom-left
                // to bottom-right. The -HeightM self offset moves the whole shape below the
                // anchor.
                OpenWayPtLength = 3;

                OpenWayVertices[0] = new Vector3(0, 0, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(halfWidth, HeightM, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;


                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                    OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                }

            }
            else if (_leafOpenWay == LeafOpenWay.OutwardLeftUp)
            {
                // OutwardLeftUp draws the top-middle chevron first. It then runs from bottom-right
                // up to the middle of the left edge and on to top-right.
                OpenWayPtLength = 5;

                OpenWayVertices[0] = new Vector3(0, 0, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(halfWidth, HeightM, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                OpenWayVertices[3] = new Vector3(0, halfHeight, 0) + _leafSelfOffset;
                OpenWayVertices[4] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;

                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                    OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                }
            }
            else if (_leafOpenWay == LeafOpenWay.OutwardRightUp)
            {
                // OutwardRightUp draws the mid-right chevron first. It then runs from bottom-left
                // up to the top middle and down to bottom-right.
                OpenWayPtLength = 5;

                OpenWayVertices[0] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(WidthM, halfHeight, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(0, 0, 0) + _leafSelfOffset;
                OpenWayVertices[3] = new Vector3(halfWidth, HeightM, 0) + _leafSelfOffset;
                OpenWayVertices[4] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;

                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                    OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                }
            }
            else
            {
                // Any direction not listed falls back to the three-point InwardLeft shape.
                OpenWayPtLength = 3;

                OpenWayVertices[0] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(0, halfHeight, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;

                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                    OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                }
            }
        }


        /// <summary>
        /// 3Dåç«å°ºå¯¸
        /// </summary>
        public float HalfZLength
        {
            // This is half the slab thickness. With the default zLength of 0.04 the two faces sit
            // at z -0.02 and +0.02 around zPos.
            get { return 0.5f * zLength; }
        }

        /// <summary>
        /// 3Dåå½¢ç«zåæ
        /// </summary>
        public float ZLength
        {
            get
            {
                return zLength;
            }

            set
            {
                // A new thickness takes effect only on the next CalVertices in 3D mode, and the 2D
                // builder ignores it.
                zLength = value;
            }
        }
        /// <summary>
        /// This is the slab centre on the z axis. No code here changes it, so the slab stays
        /// centred on local z 0.
        /// </summary>
        float zPos = 0;
        /// <summary>
        /// The thickness uses the same metre units as the mesh vertices.
        /// </summary>
        float zLength = 0.04f;

        /// <summary>
        /// å¼å¯ç±»å
        /// </summary>
        public LeafInLeafOpenMethod LeafInLeafOpenMethod
        {
            get
            {
                // The geometry builders here do not read this value; it is stored and exposed
                // through this property.
                return _leafInLeafOpenMethod;
            }

            set
            {
                _leafInLeafOpenMethod = value;
            }
        }

        /// <summary>
        /// è®¡ç®ä¸¤æ¨¡ç«ç3Dè¡¨æ¹
        /// </summary>
        private void CalVertices3D()
        {
            //4*2*3
            int VLength = 12;
            // Vertices 0 to 3 form the face at zPos minus half the thickness, and 4 to 7 form the
            // face at zPos plus half. Only these two faces are built, with no side faces.
            _vertices = new Vector3[8];
            _vertices4 = new Vector3[8];
            _vertices4World = new Vector3[8];
            _normals = new Vector3[8];
            _uvs = new Vector2[8];
            _triangles = new int[VLength];
            //ç¡®å®å¤é¨é¡¶ç¹åè¡¨
            int tempt = 0;
            int tempt2 = 0;
            // Each pass writes the pattern n, n+1, n+2, n+3, n+2, n+1 and then advances six
            // indices and four vertices. The result is 0,1,2,3,2,1 followed by 4,5,6,7,6,5.
            while (tempt < VLength)
            {
                _triangles[tempt] = tempt2;
                _triangles[tempt + 1] = tempt2 + 1;
                _triangles[tempt + 2] = tempt2 + 2;
                _triangles[tempt + 3] = tempt2 + 3;
                _triangles[tempt + 4] = tempt2 + 2;
                _triangles[tempt + 5] = tempt2 + 1;
                tempt += 6;
                tempt2 += 4;
            }


            //ç¡®å®å¤é¨å¼å¯è¡¨ç¤ºæ¡
            OpenWayFrameVertices = new Vector3[4];
            // The indicator quad uses the same fan order as in 2D.
            OpenWayTriangles = new int[] { 0, 1, 2, 0, 2, 3 };



            //UVæ´çéè¦æ´æä¸ä½
            float width = float.Parse(WidthM.ToString("#0.0"));
            float height = float.Parse(HeightM.ToString("#0.0"));

            // _uvs is reallocated, and both faces get the same one-decimal UV layout as the 2D
            // quad.
            _uvs = new Vector2[8];
            _uvs[0] = new Vector2(0f, 0f);
            _uvs[1] = new Vector2(0f, height);
            _uvs[2] = new Vector2(width, 0f);
            _uvs[3] = new Vector2(width, height);

            _uvs[4] = new Vector2(0f, 0f);
            _uvs[5] = new Vector2(0f, height);
            _uvs[6] = new Vector2(width, 0f);
            _uvs[7] = new Vector2(width, height);

            //ç«è½´ç§»ä½éæ©
            if (_leafOpenWay == LeafOpenWay.InwardLeft || _leafOpenWay == LeafOpenWay.OutwardLeft || _leafOpenWay == LeafOpenWay.InwardLeftDown || _leafOpenWay == LeafOpenWay.InwardDown)
            {
                // The self offset is chosen by the same rules as in the 2D builder, so GetOffset2M
                // anchors both modes identically.
                _leafSelfOffset = Vector3.zero;
            }
            else if (_leafOpenWay == LeafOpenWay.InwardRight || _leafOpenWay == LeafOpenWay.OutwardRight || _leafOpenWay == LeafOpenWay.InwardRightDown)
            {
                _leafSelfOffset = new Vector3(-WidthM, 0, 0);
            }
            else if (_leafOpenWay == LeafOpenWay.OutwardUp || _leafOpenWay == LeafOpenWay.OutwardLeftUp)
            {
                _leafSelfOffset = new Vector3(0, -HeightM, 0);
            }
            else if (_leafOpenWay == LeafOpenWay.OutwardRightUp)
            {
                _leafSelfOffset = new Vector3(-WidthM, -HeightM, 0);
            }
            else if (_leafOpenWay == LeafOpenWay.Other)
            {
                _leafSelfOffset = Vector3.zero;
            }
            else
            {
                _leafSelfOffset = Vector3.zero;
            }

            float halfZLength = HalfZLength;
            // Unlike the 2D builder, the 3D faces use the full rectangle with no bar inset.
            _vertices[0] = new Vector3(0, 0, zPos - halfZLength) + _leafSelfOffset;
            _vertices[1] = new Vector3(0, HeightM, zPos - halfZLength) + _leafSelfOffset;
            _vertices[2] = new Vector3(WidthM, 0, zPos - halfZLength) + _leafSelfOffset;
            _vertices[3] = new Vector3(WidthM, HeightM, zPos - halfZLength) + _leafSelfOffset;
            // The back face lists the right edge first, mirroring x. The shared index pattern
            // therefore winds its triangles the opposite way, so the face looks toward +z while
            // the front face looks toward -z.
            _vertices[4] = new Vector3(WidthM, 0, zPos + halfZLength) + _leafSelfOffset;
            _vertices[5] = new Vector3(WidthM, HeightM, zPos + halfZLength) + _leafSelfOffset;
            _vertices[6] = new Vector3(0, 0, zPos + halfZLength) + _leafSelfOffset;
            _vertices[7] = new Vector3(0, HeightM, zPos + halfZLength) + _leafSelfOffset;

            // The front-face vertices use Vector3.back and the back-face vertices use
            // Vector3.forward, matching the winding described above.
            _normals[0] = Vector3.back;
            _normals[1] = Vector3.back;
            _normals[2] = Vector3.back;
            _normals[3] = Vector3.back;
            _normals[4] = Vector3.forward;
            _normals[5] = Vector3.forward;
            _normals[6] = Vector3.forward;
            _normals[7] = Vector3.forward;

            for (int i = 0; i < _vertices.Length; i++)
            {
                // The Vector4 values convert to Vector3 and lose w, so both arrays start as copies
                // of the model-space vertices.
                _vertices4[i] = new Vector4(_vertices[i].x, _vertices[i].y, _vertices[i].z, 0);
                _vertices4World[i] = new Vector4(_vertices[i].x, _vertices[i].y, _vertices[i].z, 0);
            }




            //ç¡®å®è¿æ¥ç¹
            float halfWidth = WidthM * 0.5f;
            float halfHeight = HeightM * 0.5f;

            // The indicator quad stays flat at z 0, midway between the two faces.
            OpenWayFrameVertices[0] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
            OpenWayFrameVertices[1] = new Vector3(0, 0, 0) + _leafSelfOffset;
            OpenWayFrameVertices[2] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
            OpenWayFrameVertices[3] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;



            //éæ©è¿æ¥æ¹å¼
            OpenWayPtLength = 3;
            // The 3D indicator branches repeat the 2D ones point for point, all at z 0.
            OpenWayVertices = new Vector3[6];
            OpenWayVertices4 = new Vector3[6];
            OpenWayVertices4World = new Vector3[6];

            if (_leafOpenWay == LeafOpenWay.InwardLeft)
            {
                // InwardLeft here uses the same three points as in the 2D builder.
                OpenWayPtLength = 3;

                OpenWayVertices[0] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(0, halfHeight, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;

                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    OpenWayVertices4[i] = new Vector3(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z);

                    OpenWayVertices4World[i] = new Vector3(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z);
                }

            }
            else if (_leafOpenWay == LeafOpenWay.InwardRight)
            {
                OpenWayPtLength = 3;

                OpenWayVertices[0] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(WidthM, halfHeight, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(0, 0, 0) + _leafSelfOffset;

                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);

                    OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                }

            }
            else if (_leafOpenWay == LeafOpenWay.InwardDown)
            {
                OpenWayPtLength = 3;

                OpenWayVertices[0] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(halfWidth, 0, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(0, HeightM, 0) + _leafSelfOffset;

                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                    OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                }
            }
            else if (_leafOpenWay == LeafOpenWay.InwardLeftDown)
            {
                // InwardLeftDown uses the same five-point polyline as in 2D.
                OpenWayPtLength = 5;

                OpenWayVertices[0] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(0, halfHeight, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;
                OpenWayVertices[3] = new Vector3(halfWidth, 0, 0) + _leafSelfOffset;
                OpenWayVertices[4] = new Vector3(0, HeightM, 0) + _leafSelfOffset;

                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                    OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                }

            }
            else if (_leafOpenWay == LeafOpenWay.InwardRightDown)
            {
                OpenWayPtLength = 5;

                OpenWayVertices[0] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(halfWidth, 0, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
                OpenWayVertices[3] = new Vector3(WidthM, halfHeight, 0) + _leafSelfOffset;
                OpenWayVertices[4] = new Vector3(0, 0, 0) + _leafSelfOffset;

                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                    OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                }
            }
            else if (_leafOpenWay == LeafOpenWay.Other)
            {
                // Other again gives a count of 0 and null indicator arrays.
                OpenWayPtLength = 0;

                OpenWayVertices = null;
                OpenWayVertices4 = null;
                OpenWayVertices4World = null;
            }
            else if (_leafOpenWay == LeafOpenWay.OutwardLeft)
            {
                OpenWayPtLength = 3;

                OpenWayVertices[0] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(0, halfHeight, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;


                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                    OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                }

            }
            else if (_leafOpenWay == LeafOpenWay.OutwardRight)
            {
                OpenWayPtLength = 3;

                OpenWayVertices[0] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(WidthM, halfHeight, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(0, 0, 0) + _leafSelfOffset;

                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                    OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                }

            }
            else if (_leafOpenWay == LeafOpenWay.OutwardUp)
            {
                OpenWayPtLength = 3;

                OpenWayVertices[0] = new Vector3(0, 0, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(halfWidth, HeightM, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;


                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                    OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                }

            }
            else if (_leafOpenWay == LeafOpenWay.OutwardLeftUp)
            {
                // OutwardLeftUp uses the same five points as in 2D.
                OpenWayPtLength = 5;

                OpenWayVertices[0] = new Vector3(0, 0, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(halfWidth, HeightM, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                OpenWayVertices[3] = new Vector3(0, halfHeight, 0) + _leafSelfOffset;
                OpenWayVertices[4] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;

                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                    OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                }
            }
            else if (_leafOpenWay == LeafOpenWay.OutwardRightUp)
            {
                OpenWayPtLength = 5;

                OpenWayVertices[0] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(WidthM, halfHeight, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(0, 0, 0) + _leafSelfOffset;
                OpenWayVertices[3] = new Vector3(halfWidth, HeightM, 0) + _leafSelfOffset;
                OpenWayVertices[4] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;

                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                    OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                }
            }
            else
            {
                // The fallback for unlisted directions is again the InwardLeft shape.
                OpenWayPtLength = 3;

                OpenWayVertices[0] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                OpenWayVertices[1] = new Vector3(0, halfHeight, 0) + _leafSelfOffset;
                OpenWayVertices[2] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;

                for (int i = 0; i < OpenWayVertices.Length; i++)
                {
                    OpenWayVertices4[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                    OpenWayVertices4World[i] = new Vector4(OpenWayVertices[i].x, OpenWayVertices[i].y, OpenWayVertices[i].z, 0);
                }
            }
        }





        /// <summary>
        /// æ´æ°åæ°
        /// </summary>
        /// <param name="_p1"></param>
        /// <param name="_p2"></param>
        public void UpdateLeaf(Vector2 _p1, Vector2 _p2)
        {
            // Both corners are rounded through VirtualCCHelper.RoundM and stored, but nothing is
            // recomputed. ReCal must run afterwards to rebuild the vertices, indicator and frames.
            P1M = VirtualCCHelper.RoundM(_p1);
            P2M = VirtualCCHelper.RoundM(_p2);
        }

        /// <summary>
        /// æ´æ°åæ°
        /// </summary>
        /// <param name="_p1"></param>
        /// <param name="_p2"></param>
        /// <param name="leafOpenWay"></param>
        public void UpdateLeaf(Vector2 _p1, Vector2 _p2, LeafOpenWay leafOpenWay)
        {
            P1M = VirtualCCHelper.RoundM(_p1);
            P2M = VirtualCCHelper.RoundM(_p2);
            // The direction decides both the anchor in GetOffset2M and the self offset. ReCal must
            // run before the position and the mesh agree with the new value.
            _leafOpenWay = leafOpenWay;
        }

        public override void UpdateSize(Vector2 _p1, Vector2 _p2)
        {
            // A size update keeps the current opening direction.
            UpdateLeaf(_p1, _p2);
        }

        public override void ReCal()
        {
            // The vertex arrays are rebuilt even when no object is attached, so the getters
            // reflect the new size. The frames are updated only on the attached path below.
            CalVertices();
            if (AttachObject == null)
            {
                return;
            }
            else
            {
                MeshFilter filterVert = AttachObject.GetComponent<MeshFilter>();
                // A new Mesh is created on each call. Vertices are assigned before triangles
                // because Unity checks triangle indices against the current vertex count; this
                // matters when switching from 4 to 8 vertices.
                Mesh msh = new Mesh();
                msh.vertices = _vertices;
                msh.triangles = _triangles;
                msh.uv = _uvs;
                msh.normals = _normals;
                filterVert.mesh = msh;

                for (int i = 0; i < _vertices.Length; i++)
                {
                    // This replaces the model-space copies in _vertices4 with screen positions
                    // computed by Camera.main.
                    _vertices4[i] = Camera.main.WorldToScreenPoint(_vertices[i]);
                }
                SelfManager sm = AttachObject.GetComponent<SelfManager>();
                // PosOffset3M returns the anchor corner chosen by GetOffset2M. That local
                // position, together with the self offset built into the vertices, places the leaf
                // between P1M and P2M.
                sm.LocalPos = PosOffset3M;
                sm.Vertices4World = Vertices4World;
                // The point count follows the mode: 4 in 2D and 8 in 3D.
                sm.ptNumber = Vertices4World.Length;
                sm.Refresh();


                // The rotation is first applied with angle 0, and with Angle only at the very end.
                // The mesh, indicator and frame updates in between all run after the zero-angle
                // call.
                VirtualCCHelper.SetLeafRotation(AttachObject, LeafOpenWay, 0);
                

                //å¤ç«å¼å¯æ¥è§è¡¨ç¤º
                for (int i = 0; i < AttachObject.transform.childCount; i++)
                {
                    // Every direct child named exactly OpenWay receives the indicator, and a child
                    // with any other name is skipped.
                    if (AttachObject.transform.GetChild(i).gameObject.name == "OpenWay")
                    {
                        GameObject dckOpen = AttachObject.transform.GetChild(i).gameObject;

                        // The child keeps its x and y, and its z comes from
                        // VirtualCCHelper.GetZValue keyed by the child's name.
                        dckOpen.transform.localPosition = new Vector3(dckOpen.transform.localPosition.x, dckOpen.transform.localPosition.y, VirtualCCHelper.GetZValue(dckOpen.name));

                        //ææºfrom å³æ¾ç¤º
                        MeshFilter meshFilter = dckOpen.GetComponent<MeshFilter>();
                        Mesh dckOpenMsh = new Mesh();
                        // The indicator mesh is the full-rectangle quad, with vertices again set
                        // before triangles.
                        dckOpenMsh.vertices = OpenWayFrameVertices;
                        dckOpenMsh.triangles = OpenWayTriangles;
                        meshFilter.mesh = dckOpenMsh;

                        SelfManager sm4Dck = dckOpen.GetComponent<SelfManager>();

                        // The SelfManager receives references to the point arrays. For Other these
                        // arrays are null and ptNumber is 0.
                        sm4Dck.Vertices4World = OpenWayVertices4World;
                        sm4Dck.Vertices4 = OpenWayVertices4;
                        sm4Dck.ptNumber = OpenWayPtLength;


                        // FullLine is 0 for every inward direction and for Other. It is 1 for
                        // every outward direction and, through the else branch, for any unlisted
                        // one.
                        if (LeafOpenWay == LeafOpenWay.InwardLeft || LeafOpenWay == LeafOpenWay.InwardRight ||
                            LeafOpenWay == LeafOpenWay.InwardDown || LeafOpenWay == LeafOpenWay.InwardLeftDown ||
                            LeafOpenWay == LeafOpenWay.InwardRightDown || LeafOpenWay == LeafOpenWay.Other)
                        {
                            sm4Dck.FullLine = 0;
                        }
                        else
                        {
                            sm4Dck.FullLine = 1;
                        }
                    }

                }

                //å¤ç«æ¡éå»º
                FrameParameter para1 = new FrameParameter(Vector2.zero, WidthMM, HeightMM, FrameJoinType.Null,
                            FrameJoinPos.Null, FrameType.Normal, DoorWindowType.Null);
                // The outer frame is updated in place with the same millimetre parameters CalFrame
                // used, so _frame must already exist from the constructor.
                _frame.UpdateFrame(para1, _frameJoinType, _leafWidthM);
                _frame.ReCal();


                //åç«æ¡éå»º
                FrameParameter para2 = new FrameParameter(new Vector2(LeafWidthMM, LeafWidthMM),
                    WidthMM - LeafWidthMM * 2, HeightMM - LeafWidthMM * 2, FrameJoinType.Null,
                            FrameJoinPos.Null, FrameType.Normal, DoorWindowType.Null);
                // The inner frame is rebuilt with the inset origin and the reduced size, using the
                // same rules as CalFrame.
                _childFrame.UpdateFrame(para2, _frameJoinType, _leafWidthM);
                _childFrame.ReCal();



                // Sets the outer frame object's world position to P1M3.
                _frame.AttachObject.transform.position = P1M3;
                // Each inner frame bar moves to local z -0.001 and keeps its x and y.
                _childFrame.FrameBarList.ForEach(x => x.AttachObject.transform.localPosition =
                            new Vector3(x.AttachObject.transform.localPosition.x, x.AttachObject.transform.localPosition.y, -0.001f));

                // The final step applies the stored opening angle through
                // VirtualCCHelper.SetLeafRotation.
                VirtualCCHelper.SetLeafRotation(AttachObject, LeafOpenWay, Angle);
            }
        }
    }
}
