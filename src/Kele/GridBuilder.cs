/*
 * Builds a random network of linked cells on a grid of _gridSize cells, stored row by row in
 * _weights (how often a walk entered each cell) and _adjacencies (the directions each cell links
 * to). BuildPaths clears both arrays and runs _pathCount random walks from random start cells.
 * Each step picks a direction weighted by the per-direction probabilities, and only into in-bounds
 * cells that pass a random weight check. It then clears cells heavier than _wipeNodeWeight and
 * cells with a lone Down link, and finally draws vertical footings from path starts to row 0.
 */
using BitStrap;
using SC.Math;
using DALRITRO.Utilities;
using System.Collections.Generic;
using UnityEngine;

namespace Kele {
    public class GridBuilder : MonoBehaviour {
        [Header("Rules")]
        [SerializeField] private int    _maxNodeWeight;
        /// <summary>
        /// After all walks, cells with a weight strictly above this are cleared; zero or less turns
        /// the wipe off.
        /// </summary>
        [SerializeField] private int    _wipeNodeWeight;
        /// <summary>
        /// Chance in GetMove to repeat the previous direction before the weighted draw.
        /// </summary>
        [SerializeField, Range(0f, 1f)] private float _doubleStepProbability;

        /// <summary>
        /// Per-cell count of walk arrivals, indexed y * width + x; the start cell of each path also
        /// counts once.
        /// </summary>
        private int[]       _weights;
        /// <summary>
        /// Per-cell direction flags with the same indexing as _weights; each AddPoint sets a
        /// matching pair of flags on both cells.
        /// </summary>
        private Adjacency[] _adjacencies;

        public Adjacency[] adjacencies {
            get { return _adjacencies; }
        }

        public Vector2i gridSize {
            get { return _gridSize; }
        }

        /// <summary>
        /// Flag values; a cell holds the bitwise OR of the directions it links to, e.g. Right | Up
        /// = 1 | 8 = 9.
        /// </summary>
        public enum Adjacency {
            None  = 0,
            Right = 1 << 0,
            Down  = 1 << 1,
            Left  = 1 << 2,
            Up    = 1 << 3,
            Both  = Up | Down,
            OpenBottom = Down,
        }

        /// <summary>
        /// Values 0 to 3 double as indices into _moveProbabilities, so an index from the weighted
        /// draw casts straight back to a Move.
        /// </summary>
        private enum Move {
            Right = 0,
            Down  = 1,
            Left  = 2,
            Up    = 3,
            None  = 4,
        }

        /// <summary>
        /// Ordered cells of one walk; points[0] is the start cell, which BuildFootings uses.
        /// </summary>
        private struct Path {
            public List<Vector2i> points;

            public Path(List<Vector2i> points) {
                this.points = points;
            }
        }
        
        private static readonly Move[]  kMoves = new[] { Move.Right, Move.Down, Move.Left, Move.Up };
        /// <summary>
        /// Static, so shared by every instance; GetMove refills all four entries before each read.
        /// </summary>
        private static          float[] _moveProbabilities = new float[kMoves.Length];

        [SerializeField] private float   _gridCellSize = 0.1f;
        [SerializeField] private Vector2i _gridSize = new Vector2i(16, 16);
        [SerializeField] private int     _pathCount = 4;
        [SerializeField] private FloatRange _pathLengthRange = new FloatRange(1f, 1f);
        [SerializeField, Range(0f, 1f)] private float _rightProbability = 1f;
        [SerializeField, Range(0f, 1f)] private float _downProbability = 1f;
        [SerializeField, Range(0f, 1f)] private float _leftProbability = 1f;
        [SerializeField, Range(0f, 1f)] private float _upProbability = 1f;
        [SerializeField, MinMaxRange(0f, 1f)] private FloatRange _startXRange  = new FloatRange(0f, 1f);
        [SerializeField, MinMaxRange(0f, 1f)] private FloatRange _startYRange  = new FloatRange(0f, 1f);
        [SerializeField]                      private IntRange   _footingCountRange = new IntRange(0, 0);

        private List<Path> _paths = new List<Path>();

        /// <summary>
        /// Seeds Random from the clock plus the instance ID, so builders created together get
        /// different layouts. The order of the last three passes matters: footings are added last,
        /// so neither the wipe nor the dangling-node pass can clear them.
        /// </summary>
        [Button(ExecutionMode.Editor)]
        public void BuildPaths() {
            Random.InitState(System.DateTime.Now.GetHashCode() + gameObject.GetInstanceID());

            _paths.ClearIfNotEmpty();

            int tilesCount = _gridSize.x * _gridSize.y;

            _weights     = new int[tilesCount];
            _adjacencies = new Adjacency[tilesCount];

            // A walk whose length roll is too short is skipped, so _paths may hold fewer than
            // _pathCount entries.
            for (int p = 0; p < _pathCount; p++) {
                float start01 = _startXRange.Random();
                float start02 = _startYRange.Random();

                // Scales the 0..1 roll to a column and clamps it to the last one; e.g. width 16,
                // roll 0.5 gives 8, and roll 1 gives min(16, 15) = 15.
                int startX = Mathf.RoundToInt(Mathf.Min(_gridSize.x * start01, _gridSize.x - 1));
                int startY = Mathf.RoundToInt(Mathf.Min(_gridSize.y * start02, _gridSize.y - 1));

                Vector2i start     = new Vector2i(startX, startY);
                bool     isSucceed = BuildPath(start, out Path path);
                if (isSucceed) {
                    _paths.Add(path);
                }
            }

            SparseWeights();
            FixDanglingNodes();
            BuildFootings();
        }

        /// <summary>
        /// Walk length is ceil((width + height) * roll); a 16 x 16 grid with roll 0.5 gives 16
        /// points. A result of 1 or less returns false without touching the arrays. Otherwise the
        /// walk stops early when no move is possible and still succeeds, possibly with only its
        /// start point.
        /// </summary>
        private bool BuildPath(Vector2i start, out Path path) {
            int pointsCount = (Mathf.CeilToInt((_gridSize.x + _gridSize.y) * _pathLengthRange.Random()));
            if (pointsCount > 1) {
                List<Vector2i> points = new List<Vector2i>(pointsCount);

                AddStartPoint(start, points);

                for (int i = 1; i < pointsCount; i++) {
                    Vector2i prevPoint = points[i - 1];

                    // The previous direction is recovered from the last two points, so no move
                    // history is stored.
                    Move prevMove = Move.None;

                    if (i > 1) {
                        prevMove = GetMove(points[i - 2], prevPoint);
                    }

                    Move move = GetMove(prevPoint, prevMove);

                    if (move == Move.None) {
                        break;
                    }

                    AddPoint(prevPoint, points, move);
                }

                path = new Path(points);
                return true;
            }

            path = default;
            return false;
        }

        /// <summary>
        /// Paths are taken round-robin, so 3 footings over 2 paths use paths 0, 1, 0. Each footing
        /// adds Down moves from the start row to row 0, linking each pair of cells both ways.
        /// </summary>
        private void BuildFootings() {
            int pathsCount = _paths.Count;

            int footingsCount = _footingCountRange.Random(true);

            for (int i = 0; i < footingsCount; i++) {
                Path path  = _paths[i % pathsCount];
                var  start = path.points[0];

                // Stops at y = 1 because the move from there lands on row 0.
                for (int y = start.y; y > 0; y--) {
                    var point = new Vector2i(start.x, y);
                    AddPoint(point, Move.Down);
                }
            }
        }

        /// <summary>
        /// Only the heavy cell's own weight and flags reset; neighbouring cells keep theirs.
        /// </summary>
        private void SparseWeights() {
            if (_wipeNodeWeight <= 0) {
                return;
            }

            for (int i = 0, length = _adjacencies.Length; i < length; i++) {
                if (_weights[i] > _wipeNodeWeight) {
                    _weights[i] = 0;
                    _adjacencies[i] = default;
                }
            }
        }

        /// <summary>
        /// Index i - width is row y - 1, where a Down move from i lands. A cell whose only flag is
        /// Down is cleared when that cell lacks Up; cells in row 0 are kept.
        /// </summary>
        private void FixDanglingNodes() {
            for (int i = 0, length = _adjacencies.Length; i < length; i++) {
                if (_adjacencies[i] == Adjacency.Down) {
                    int up = i - _gridSize.x;
                    if (up >= 0 && (_adjacencies[up] & Adjacency.Up) != Adjacency.Up) {
                        _adjacencies[i] = default;
                        _weights    [i] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// The start cell gets a Down flag with no Up flag below it. FixDanglingNodes clears that
        /// cell if the walk added no other link and nothing below links up to it.
        /// </summary>
        private void AddStartPoint(Vector2i point, List<Vector2i> points) {
            points.Add(point);

            int index = (point.y * _gridSize.x + point.x);

            _weights[index]++;
            _adjacencies[index] |= GetAdjacency(Move.Down);
        }

        private void AddPoint(Vector2i fromPoint, List<Vector2i> points, Move move) {
            var point = AddPoint(fromPoint, move);
            points.Add(point);
        }

        /// <summary>
        /// Only the target's weight rises; e.g. Right from (2,3) adds Right to (2,3), Left to (3,3)
        /// and 1 to the weight of (3,3). Callers pass moves already kept in bounds, as the index is
        /// not checked here.
        /// </summary>
        private Vector2i AddPoint(Vector2i fromPoint, Move move) {
            var point = GetPoint(fromPoint, move);

            int index     = (point.y     * _gridSize.x + point.x);
            int fromIndex = (fromPoint.y * _gridSize.x + fromPoint.x);

            _weights[index]++;

            _adjacencies[index]     |= GetAdjacency(OppositeMove(move));
            _adjacencies[fromIndex] |= GetAdjacency(move);

            return point;
        }

        private Move GetMove(Vector2i from, Move prevMove) {
            // Repeats the previous move with this probability when it is still allowed. On the
            // first step prevMove is None, which is never repeated.
            if (RandomUtility.GetLucky(_doubleStepProbability) && prevMove != Move.None && CheckMove(from, prevMove)) {
                return prevMove;
            }

            // Directions that leave the grid or fail the weight roll get zero weight, so the draw
            // only picks allowed ones; a negative index from the draw means no move.
            for (int i = 0, length = kMoves.Length; i < length; i++) {
                var move     = kMoves[i];
                var canMove  = CheckMove(from, move);
                _moveProbabilities[(int) move] = canMove ? GetMoveProbability(move) : 0f;
            }

            int moveIndex = RandomUtility.GetIndexByProbabilities(_moveProbabilities);

            if (moveIndex >= 0) {
                return (Move) moveIndex;
            }

            return Move.None;
        }

        private float GetMoveProbability(Move move) {
            switch (move) {
                case Move.Down:  return _downProbability;
                case Move.Up:    return _upProbability;
                case Move.Left:  return _leftProbability;
                case Move.Right: return _rightProbability;
                case Move.None:  return 0;
            }

            return 0;
        }

        /// <summary>
        /// Bounds are checked first, so CheckPointWeight never indexes outside the arrays.
        /// </summary>
        private bool CheckMove(Vector2i from, Move move) {
            var point = GetPoint(from, move);

            return    CheckPoint      (point) 
                   && CheckPointWeight(point);
        }

        private bool CheckPoint(Vector2i point) {
            return     point.x >= 0     && point.x <  _gridSize.x
                   && point.y >= 0     && point.y <  _gridSize.y;
        }

        /// <summary>
        /// Unity's integer Random.Range excludes its upper bound, so the threshold runs
        /// 0.._maxNodeWeight: an unvisited cell always passes, and with a limit of 2 a weight-1
        /// cell passes two times in three. Each call draws anew, so a cell can pass one check and
        /// fail the next.
        /// </summary>
        private bool CheckPointWeight(Vector2i point) {
            int weight = _weights[point.y * _gridSize.x + point.x];
            return weight <= Random.Range(0, _maxNodeWeight + 1);
        }

        /// <summary>
        /// The vertical difference is tested first; consecutive walk points differ on one axis
        /// only, so the order does not change the result.
        /// </summary>
        private static Move GetMove(Vector2i from, Vector2i to) {
            var diff = to - from;

            if (diff.y > 0) {
                return Move.Up;
            }

            if (diff.y < 0) {
                return Move.Down;
            }

            if (diff.x > 0) {
                return Move.Right;
            }
            
            if (diff.x < 0) {
                return Move.Left;
            }

            return Move.None;
        }

        /// <summary>
        /// Up is +y and Down is -y, matching the row-major y * width indexing of the grid arrays.
        /// </summary>
        private static Vector2i GetPoint(Vector2i from, Move move) {
            switch (move) {
                case Move.Down:  return new Vector2i(from.x, from.y - 1);
                case Move.Up:    return new Vector2i(from.x, from.y + 1);
                case Move.Left:  return new Vector2i(from.x - 1, from.y);
                case Move.Right: return new Vector2i(from.x + 1, from.y);
                case Move.None:  return from;
            }

            return from;
        }

        private static Adjacency GetAdjacency(Move move) {
            switch (move) {
                case Move.Down:  return Adjacency.Down;
                case Move.Up:    return Adjacency.Up;
                case Move.Left:  return Adjacency.Left;
                case Move.Right: return Adjacency.Right;
                case Move.None:  return Adjacency.None;
            }

            return Adjacency.None;
        }

        private static Move OppositeMove(Move move) {
            switch (move) {
                case Move.Down:  return Move.Up;
                case Move.Up:    return Move.Down;
                case Move.Left:  return Move.Right;
                case Move.Right: return Move.Left;
                case Move.None:  return Move.None;
            }

            return Move.None;
        }
    }
}
