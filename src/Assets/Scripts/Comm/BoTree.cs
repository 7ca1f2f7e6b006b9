/*
 * Builds a generic tree where each BoTree<T> node stores a Data value, its child nodes and a link
 * to its parent, plus a ReleationData list that starts empty. AddNode sets a child's parent and
 * appends it, skipping a child already in the list, while Remove and RemoveAll only drop entries
 * from the child list. GALSARENBaseStruct just pairs a GALSARENBase with its related
 * GALSARENDrawBase list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 通用tree
    /// </summary>
    public class BoTree<T>
    {
        /// <summary>
        /// Written only by AddNode; Remove and RemoveAll leave a removed child's parent link
        /// pointing here.
        /// </summary>
        private BoTree<T> parent;
        private List<BoTree<T>> nodes;
        
        public BoTree()
        {
            this.nodes = new List<BoTree<T>>();
            ReleationData = new List<BoTree<T>>();
        }

        public BoTree(T data)
        {
            this.Data = data;
            this.nodes = new List<BoTree<T>>();
            ReleationData = new List<BoTree<T>>();
        }

        public BoTree<T> Parent
        {
            get
            {
                return parent;
            }
        }

        public T Data{get;set;}

        public List<BoTree<T>> ReleationData { get; set; }

        public List<BoTree<T>> Nodes { get { return nodes; } }

        public void AddNode(BoTree<T> node)
        {
            // Contains compares by reference, since BoTree<T> does not override Equals, so a
            // second node with equal Data is still added.
            if (!nodes.Contains(node))
            {
                node.parent = this;
                nodes.Add(node);
            }
        }

        public void AddNode(List<BoTree<T>> nodes)
        {
            foreach(var node in nodes)
            {
                if (!this.nodes.Contains(node))
                {
                    node.parent = this;
                    this.nodes.Add(node);
                }
            }
        }

        public void Remove(BoTree<T> node)
        {
            if (nodes.Contains(node))
            {
                nodes.Remove(node);
            }
        }

        public void RemoveAll()
        {
            nodes.Clear();
        }
    }

    /// <summary>
    /// 产品信息的数据结构
    /// </summary>
    public class GALSARENBaseStruct
    {
        public GALSARENBase ccBase;
        public List<GALSARENDrawBase> releationlist;

        public GALSARENBaseStruct(GALSARENBase _ccBase, List<GALSARENDrawBase> _releationlist)
        {
            this.ccBase = _ccBase;
            this.releationlist = _releationlist;
        }
    }
}
