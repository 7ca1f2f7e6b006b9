// Stands in for SpringGUI's tree view as this project's copy has it: UITreeData nodes (with id,
// parent id and priority) and a UITree that takes the root. Drawing the tree and choosing a node
// are the host's, so the tree keeps nothing.
using System.Collections.Generic;
using UnityEngine;

namespace SpringGUI
{
    public class UITreeData
    {
        public string name;
        public int id;
        public int f_id;
        public double? priority;

        /// <summary>
        /// The layer only sets the indent of the drawn node.
        /// </summary>
        public UITreeData(string name, int layer)
        {
            this.name = name;
        }

        public void AddChild(List<UITreeData> childNodes)
        {
        }
    }

    public class UITree : MonoBehaviour
    {
        public void Inject(UITreeData rootData)
        {
        }
    }
}
