/*
 * Keeps, for one car or obstacle, a separate list of nodes for each of six side zones, plus
 * missile and obstacle nodes. Callers fill the lists through the Add methods and read the public
 * lists directly.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENRATRA
{
	/// <summary>
	/// The collider nodes of one car, by side: TF is the car's root (Car_n) or obstacle node (OC_n).
	/// </summary>
	public class CarCollision_FENRATRA
	{
		/// <summary>
		/// No constructor sets TF, so it stays null until a caller assigns it.
		/// </summary>
		public Transform TF { get; set; }

		/// <summary>
		/// Every list starts empty and keeps the order of the Add calls. Nothing checks for null or
		/// duplicates, so a node added twice is listed twice.
		/// </summary>
		public List<Transform> List_Front_L  = new List<Transform>();
		public List<Transform> List_Front_R  = new List<Transform>();
		public List<Transform> List_Center_L = new List<Transform>();
		public List<Transform> List_Center_R = new List<Transform>();
		public List<Transform> List_Rear_L   = new List<Transform>();
		public List<Transform> List_Rear_R   = new List<Transform>();
		public List<Transform> List_Missile  = new List<Transform>();
		public List<Transform> List_Obstacle = new List<Transform>();

		public void Add_Front_L(Transform p_tf)  { List_Front_L.Add(p_tf); }
		public void Add_Front_R(Transform p_tf)  { List_Front_R.Add(p_tf); }
		public void Add_Center_L(Transform p_tf) { List_Center_L.Add(p_tf); }
		public void Add_Center_R(Transform p_tf) { List_Center_R.Add(p_tf); }
		public void Add_Rear_L(Transform p_tf)   { List_Rear_L.Add(p_tf); }
		public void Add_Rear_R(Transform p_tf)   { List_Rear_R.Add(p_tf); }
		public void Add_Missile(Transform p_tf)  { List_Missile.Add(p_tf); }
		public void Add_Obstacle(Transform p_tf) { List_Obstacle.Add(p_tf); }
	}
}
