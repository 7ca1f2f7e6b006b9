// Stands in for SpringGUI's tree view as this project's copy has it: UITreeData nodes (with id,
// parent id and priority), and a UITree that holds the injected root; choosing a node posts the
// "DoSelectTree" notification with it. Drawing the tree is the host's.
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
        public readonly List<UITreeData> children = new List<UITreeData>();

        /// <summary>
        /// The layer only sets the indent of the drawn node.
        /// </summary>
        public UITreeData(string name, int layer)
        {
            this.name = name;
        }

        public void AddChild(List<UITreeData> childNodes)
        {
            children.AddRange(childNodes);
        }
    }

    public class UITree : MonoBehaviour
    {
        public UITreeData Root { get; private set; }

        public void Inject(UITreeData rootData)
        {
            Root = rootData;
        }

        /// <summary>
        /// What a click on a node does; for the player or a test.
        /// </summary>
        public void Select(UITreeData node)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "DoSelectTree", node);
        }
    }
}
