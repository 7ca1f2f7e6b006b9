/*
 * A command that, when executed, goes through every value in VirtualCCHelper.ReleationMap and
 * plays an animation for each one that is a BaseSash, Leaf or DoubleLeaf, skipping all other
 * types.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public partial class Cmd_Draw_DoAniamtion : Command
    {
        private int maxOpenAngle = 75;

        public Cmd_Draw_DoAniamtion()
        {
        }

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }


        public override void Execute()
        {
            Debug.Log("Cmd DoAniamtion");
            DoAnimation();
        }

        private void DoAnimation()
        {
            // The map's values are copied into a new list, so the ForEach works on that list
            // rather than on the map itself.
            List<CCBase> ccBases = VirtualCCHelper.ReleationMap.Select(item => item.Value).ToList<CCBase>();

            ccBases.ForEach(item =>
             {
                 // These are three separate ifs, not else-ifs, so an item that casts to more than
                 // one type gets every matching overload.
                 BaseSash sash = item as BaseSash;

                 if (sash != null)
                 {
                     DoPlayAnimation(sash);
                 }

                 Leaf leaf = item as Leaf;

                 if (leaf != null)
                 {
                     DoPlayAnimation(leaf);
                 }

                 DoubleLeaf doubleLeaf = item as DoubleLeaf;

                 if (doubleLeaf != null)
                 {
                     DoPlayAnimation(doubleLeaf);
                 }
             });
        }
    }
}
