/*
 * Lazily creates one shared model that turns the flat product list in
 * VirtualCCHelper.CurrentProductData into a SpringGUI.UITreeData hierarchy under a fixed root.
 * BuildTree copies every product into a flat list, then buildChildNodes recursively hangs each
 * item under the node whose id equals its f_id. Refrence drops the old root and list and rebuilds
 * from the current product data.
 */
using System.Collections.Generic;
using Assets.Scripts.Comm;

namespace Assets.Scripts.Models
{
    public class TreeViewModel
    {
        private static TreeViewModel instance;
        private List<SpringGUI.UITreeData> uiTreeDataList = null;
        private SpringGUI.UITreeData rootNode = null;

        //页面数据
        public SpringGUI.UITreeData RootNode
        {
            get { return this.rootNode; }
            set { this.rootNode = value; }
        }

        /// <summary>
        /// Private so instances come only through GetInstance; the tree is built as soon as the
        /// instance is created.
        /// </summary>
        private TreeViewModel()
        {
            this.BuildTree();
        }

        // 刷新菜单树
        public void Refrence()
        {
            rootNode = null;
            uiTreeDataList = null;
            // 重新生成菜单树
            this.BuildTree();
        }

        public static TreeViewModel GetInstance()
        {
            if (instance == null)
            {
                instance = new TreeViewModel();
            }
            return instance;
        }

        /// <summary>
        /// build the tree
        /// </summary>
        private void BuildTree()
        {
            this.rootNode = new SpringGUI.UITreeData("CC服务端", 0);
            // Root id 0 means products with ParentId 0 become top-level children; f_id -1 keeps
            // the root from matching any parent.
            this.rootNode.id = 0;
            this.rootNode.f_id = -1;
            this.rootNode.name = "CC服务端";
            this.uiTreeDataList = new List<SpringGUI.UITreeData>();

            foreach (var item in VirtualCCHelper.CurrentProductData.ProductInfoList)
            {
                // 不管什么等级什么优先级都装进list里
                SpringGUI.UITreeData uiTreeData = new SpringGUI.UITreeData(item.Name, 0);
                uiTreeData.id = item.Id;
                uiTreeData.f_id = item.ParentId;
                uiTreeData.name = item.Name;
                uiTreeData.priority = item.priority;
                uiTreeDataList.Add(uiTreeData);
            }
            buildChildNodes(rootNode);
        }

        /// <summary>
        /// build child nodes
        /// </summary>
        private void buildChildNodes(SpringGUI.UITreeData node)
        {
            // Each child's subtree is built before the children are attached, so a node receives
            // AddChild only when it has at least one child.
            List<SpringGUI.UITreeData> children = GetChildNodes(node);

            if (children.Count > 0)
            {
                foreach (var child in children)
                {
                    this.buildChildNodes(child);
                }
                node.AddChild(children);
            }
        }

        /// <summary>
        /// get child nodes
        /// </summary>
        /// <param name="pNode">find the nodes of the pNode</param>
        private List<SpringGUI.UITreeData> GetChildNodes(SpringGUI.UITreeData pNode)
        {
            List<SpringGUI.UITreeData> nodes = new List<SpringGUI.UITreeData>();
            foreach (var uiTreeData in uiTreeDataList)
            {
                // Full scan per node, e.g. an item with f_id 5 is collected only when the node
                // with id 5 is visited; an item whose ParentId matches no id is never attached.
                if (uiTreeData.f_id == pNode.id)
                {
                    nodes.Add(uiTreeData);
                }
            }
            return nodes;
        }
    }
}
