/*
 * Plain data holders for a product series: ProductSerious holds a list of ProductSeriousItem, and
 * each item has an identifier, a name, three widths and an image path, all kept as strings.
 */
using System.Collections.Generic;
using LibTessDotNet;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using Assets.Scripts.Comm;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class ProductSerious {
    
    public ProductSerious()
		{
		}

        /// <summary>
        /// Not set by the constructor, so it stays null until assigned.
        /// </summary>
        public List<ProductSeriousItem> ProductSeriousList { get; set; }
	    
    }
    
    public class ProductSeriousItem {
	    

        public ProductSeriousItem()
		{
		
		}

        public string Guid { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Widths are stored as strings, so callers must parse them before doing arithmetic.
        /// </summary>
        public string FrameWidthM { get; set; }
        
        public string MullionWidthM { get; set; }
        
        public string LeafWidthM { get; set; }
        
        public string IamgePath { get; set; }
	    
    }
}
