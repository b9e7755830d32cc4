/*
 * Holds drawing settings for crawl tongue points: a line colour, colours for weight 0 and weight
 * 1, a cross colour with two small offsets, and a radius for weights.
 */
using UnityEngine;



public class GiantCrawlTonguePointsDrawer : MonoBehaviour {



		private static readonly Color		kLineColor			= Colors.Gold;
		private static readonly Color		kWeight0Color		= Colors.Gold;
		private static readonly Color		kWeight1Color		= Colors.Red;
		private static readonly Color		kCrossColor			= Colors.Red;

		private static readonly Vector2		kCross0Offset		= new Vector2(0.02f, 0.02f);
		private static readonly Vector2		kCross1Offset		= new Vector2(-0.02f, 0.02f);



		[SerializeField] private float _weightRadius = 1f;

		
}
