/*
 * A per-point weight from 0 to 1 that scales how much of this point's animated offset the crawl
 * tongue adds to its blended point.
 */
using UnityEngine;



public class GiantCrawlTongueAnimatedPoint : MonoBehaviour {



		[SerializeField, NormalizedRange]
		private float _weight;

		

		public float weight { get { return _weight; }}



}
