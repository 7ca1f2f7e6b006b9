/*
 * Fills every unused opening of every AnyFrame with glass in a single button press. The click sets
 * the shared command and collects the centre of each hole whose IsUse is false, converted to frame
 * coordinates. A coroutine then dispatches one copy of the parameter per centre, with the id of
 * that centre's frame, on ClickSignal, spaced at least 0.01 s apart.
 */
using Assets.Scripts.Comm;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCOpeEleCompletionGlassView : View
    {

        private Button button;

        public SHCommandType type = SHCommandType.Create_AnyGlass;

        public Signal<GALSARENSingleDrawParameter> ClickSignal = new Signal<GALSARENSingleDrawParameter>();

        internal void Init()
        {
            this.button = GetComponent<Button>();


            if (this.button != null)
            {
                this.button.onClick.AddListener(OnButtonClick);
            }
        }
        private void OnButtonClick()
        {
            
            VirtualSunHouseHelper.CmdType = this.type;
            if (VirtualSunHouseHelper.GALSARENObjectScript.Count == 0)
            {
                return;
            }
            var paraList = new GALSARENSingleDrawParameter();
            var touchPt = new List<(int ownID, Vector2d pt)>();
            foreach (var item in VirtualSunHouseHelper.GALSARENReleationMap)
            {
                // Only entries whose TypeName is "AnyFrame" and that cast to AnyFrame are filled;
                // other frame kinds are skipped.
                if (item.Value.TypeName == "AnyFrame")
                {
                    var frame = item.Value as AnyFrame;
                    if (frame != null)
                    {
                        paraList.cmdType = type;
                        paraList.OwnID = item.Key;
                        paraList.MousePos = Input.mousePosition;
                        frame.HoleInfoGroup.ForEach(hole =>
                        {
                            if (!hole.IsUse) 
                            {
                                // The centre is the average of the corner points: corners (0,0),
                                // (1,0), (1,2) and (0,2) give (0.5, 1).
                                var avgX = hole.PtList.Average(pt => pt.x);
                                var avgY = hole.PtList.Average(pt => pt.y);

                                var target = frame.TransAbsoluteToVector(new Vector3d((float)avgX, (float)avgY, 0f));
                                touchPt.Add((item.Key, target));
                            }
                        });
                    }
                }
            }
            // If no opening is free, nothing is dispatched.
            if (touchPt.Count > 0)
            {
                StartCoroutine(SendGlassSignal(touchPt, paraList));
            }
        }

        private IEnumerator SendGlassSignal(List<(int ownID, Vector2d pt)> worldList, GALSARENSingleDrawParameter targetGlassParameter)
        {
            for (int i = 0; i < worldList.Count; i++)
            {
                var glassParameter = new GALSARENSingleDrawParameter(targetGlassParameter);
                glassParameter.OwnID = worldList[i].ownID;
                glassParameter.WorldPosVector = worldList[i].pt;
                ClickSignal.Dispatch(glassParameter);
                yield return new WaitForSeconds(0.01f);
            }
        }
    }
}
