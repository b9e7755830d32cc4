/*
 * Wraps Unity layer names in Layer objects that look up the layer index or one-bit mask through
 * LayerMask on every read. It exposes one static Layer per project layer plus a List of them all
 * for bulk work such as combining masks; each name must match the project's layer settings
 * exactly.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SmartTagsAndLayers
{
	public class Layer
	{
		protected string name = "Default";
		public Layer(string _name) { name = _name; }

		public string Name { get { return name; } }
		/// <summary>
		/// A mask with only this layer's bit set: a layer at index 8 gives 1 &lt;&lt; 8 = 256, and
		/// masks of several layers can be OR-ed together.
		/// </summary>
		public int Mask { get { return LayerMask.GetMask(name); } }

		/// <summary>
		/// The layer index 0–31 that a GameObject's layer property takes, or -1 when no layer has
		/// this name.
		/// </summary>
		public int Get { get { return LayerMask.NameToLayer(name); } }
	}

	/// you may have to revisit this file every time you create a new layer
	public static class Layers
	{
		/// <summary>
		/// Static initializers run in textual order, so these fields must stay above List, which
		/// reads them; one moved below it would enter List as null.
		/// </summary>
		public static Layer Default 		= new Layer("Default");
		public static Layer TransparentFX 	= new Layer("TransparentFX");
		public static Layer IgnoreRaycast 	= new Layer("Ignore Raycast");
		public static Layer Water 			= new Layer("Water");
		public static Layer UI 				= new Layer("UI");
		public static Layer Hero 			= new Layer("Hero");
		public static Layer RaycastOnly 	= new Layer("Raycast Only");
		public static Layer RenderOnly 		= new Layer("Render Only");
		public static Layer Car  			= new Layer("Car");
		public static Layer GroundExtra  	= new Layer("GroundExtra");
		public static Layer Boss  	        = new Layer("Boss");
		public static Layer Ground		    = new Layer("Ground");
		public static Layer Movable  		= new Layer("Movable");
		public static Layer Collector  		= new Layer("Collector");
		public static Layer Collectable  	= new Layer("Collectable");
		public static Layer Hidden  		= new Layer("Hidden");
		public static Layer Identity  		= new Layer("Identity");
		public static Layer ObstacleSpecial = new Layer("ObstacleSpecial");
		public static Layer ObstaclePass 	= new Layer("ObstaclePass");
		public static Layer RecyclerMaster 	= new Layer("RecyclerMaster");
		public static Layer RecyclerSlave  	= new Layer("RecyclerSlave");
		public static Layer WunderCamera  	= new Layer("WunderCamera");
		/// <summary>
		/// A layer added here also needs an entry in List below.
		/// </summary>
		public static Layer MasterMenu 		= new Layer("MasterMenu");

		// Maintain a list in order to do operations like masking
		public static List<Layer> List = new List<Layer>() { 
			Default, TransparentFX, IgnoreRaycast, Water, UI, Hero, RaycastOnly, RenderOnly, Car, GroundExtra, Boss, Ground, Movable, Collector, Collectable, Hidden, Identity, ObstacleSpecial, ObstaclePass, RecyclerMaster, RecyclerSlave, WunderCamera, MasterMenu
		};
    }	
}
