/*
 * Times repeated GetComponent calls on the benchmark's own GameObject and logs each duration. It
 * looks up SpriteRenderer, BoxCollider2D, the base type Collider2D and AudioSource. Each
 * measurement discards the returned component, so only the lookup is timed, and the results depend
 * on which components the GameObject actually carries.
 */
using System.Diagnostics;
using DALRITRO.Utilities.Components;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Benchmarks
{
    public class GetComponentBenchmark : BaseBenchmark
    {
        /// <summary>
        /// Serialized so the call count can be set in the Inspector; each of the four measurements
        /// makes this many calls.
        /// </summary>
        [SerializeField] private int _iterations = 10000;

        protected override void Test()
        {
            long getSpriteRenderer = GetComponentSpriteRenderer();
            long getBoxCollider2D = GetComponentBoxCollider2D();
            long getCollider2D = GetComponentCollider2D();
            long getNull = GetComponentNull();

            Debug.Log("GetComponentSpriteRenderer = " + getSpriteRenderer + " ms");
            Debug.Log("GetComponentBoxCollider2D = " + getBoxCollider2D + " ms");
            Debug.Log("GetComponentCollider2D = " + getCollider2D + " ms");
            Debug.Log("GetComponentNull = " + getNull + " ms");
        }

        /// <summary>
        /// If no AudioSource is attached, every call returns null, so this measures a lookup that
        /// finds nothing.
        /// </summary>
        private long GetComponentNull()
        {
            var sw = Stopwatch.StartNew();
            for (int r = 0; r < _iterations; r++)
            {
                GetComponent<AudioSource>();
            }

            sw.Stop();
            return sw.ElapsedMilliseconds;
        }

        private long GetComponentSpriteRenderer()
        {
            var sw = Stopwatch.StartNew();
            for (int r = 0; r < _iterations; r++)
            {
                GetComponent<SpriteRenderer>();
            }

            sw.Stop();
            return sw.ElapsedMilliseconds;
        }

        /// <summary>
        /// Asking for the base type Collider2D can return any attached derived collider, such as a
        /// BoxCollider2D.
        /// </summary>
        private long GetComponentCollider2D()
        {
            var sw = Stopwatch.StartNew();
            for (int r = 0; r < _iterations; r++)
            {
                GetComponent<Collider2D>();
            }

            sw.Stop();
            return sw.ElapsedMilliseconds;
        }

        private long GetComponentBoxCollider2D()
        {
            var sw = Stopwatch.StartNew();
            for (int r = 0; r < _iterations; r++)
            {
                GetComponent<BoxCollider2D>();
            }

            sw.Stop();
            return sw.ElapsedMilliseconds;
        }
    }
}
