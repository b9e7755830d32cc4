using UnityEngine;
using DALRITRO.Utilities;
using System.Collections.Generic;

namespace Quests.BillboardsInternal
{
    /// <summary>
    /// Wire drawn as a spline: its elastic points are spread in a straight line between the two
    /// ends and pushed vertically by force times each point's factor.
    /// </summary>
    public class BillboardsWire : MonoBehaviour
    {
        public class Point
        {
            /// <summary>
            /// A lower limit of -1000 with no upper limit, so heights are effectively unclamped
            /// until a caller narrows heightLimit.
            /// </summary>
            private const float kInitMinHeightLimit = -1000.0f;
            private static readonly FloatRange kInitHeightLimit = new FloatRange(kInitMinHeightLimit, float.PositiveInfinity);
            
            public Transform transform;
            public float forceFactor;
            public bool isDestroyable;
            public FloatRange heightLimit;


            public Point(Transform transform, float forceFactor, bool isDestroyable = true)
            {
                this.transform = transform;
                this.forceFactor = forceFactor;
                this.isDestroyable = isDestroyable;
                // All points share one static range value; RestoreHeightLimit puts any narrowed
                // limit back to it.
                heightLimit = kInitHeightLimit;
            }


            public void RestoreHeightLimit()
            {
                heightLimit = kInitHeightLimit;
            }
        }

        private const float HALF_PI = 0.5f * Mathf.PI;

        private const string kOuterPointNameFormat = "OuterPoint_{0}";
        private const string kInnerPointNameFormat = "InnerPoint_{0}";

        [SerializeField] private BillboardsWirePreset _preset;
        [SerializeField] private SplineLineRenderer _spline;
        [SerializeField] private Transform _begin;
        [SerializeField] private Transform _end;
        [SerializeField] private Transform[] _beginPoints;
        [SerializeField] private Transform[] _endPoints;
        /// <summary>
        /// Positive values push points up and negative values pull them down, scaled by each
        /// point's factor.
        /// </summary>
        [SerializeField] private float _force;

        // Точки, из которых строится сплайн - внешние и внутренние
        private List<Transform> _splinePoints;
        // Точки, управляющие высотой провода
        private List<Point> _points;
        // Первая и последняя точки провода - не обязательно начало и конец
        private Transform _wireBegin;
        private Transform _wireEnd;
        // Исходная высота начала и конца провода - для возможности их возвращения при RestoreOrigPositions
        private Vector3 _origBeginLocalPosition;
        private Vector3[] _origBeginLocalPositions;
        private Vector3 _origEndLocalPosition;
        private Vector3[] _origEndLocalPositions;
        // Материал, корректирующий размеры текстуры при изменении длины линии
        private Material _material;
        // Инициализирован ли объекте
        private bool _isInited = false;


        // Все упругие точки провода
        public List<Point> points { get { return _points; } }
        // Начало провода - точка крепления к столбу
        public Transform begin { get { return _begin; } }
        // Конец провода - точка крепления к передатчику
        public Transform end { get { return _end; } }
        // Сводный уровень сагинга провода
        public float force
        {
            get { return _force; }
            set { _force = value; }
        }


        /// <summary>
        /// Runs in LateUpdate so points follow the ends after they have moved this frame and before
        /// rendering.
        /// </summary>
        void LateUpdate()
        {
            // Throws if Init has not run, because the two end transforms are still null.
            UpdatePoints();
            UpdateMaterial();
        }


        /// <summary>
        /// Инициализация провода
        /// </summary>
        public void Init()
        {
            // Guards against being called twice, since a second run would create inner points
            // again.
            if (_isInited) { return; }
            _isInited = true;

            int innerPointsCount = _preset.innerPointsCount;
            int beginPointsCount = _beginPoints.Length;
            int endPointsCount = _endPoints.Length;

            // Capacity estimate only; the lists also hold two extra entries each for the wire's
            // first and last points.
            _points = new List<Point>(innerPointsCount + beginPointsCount + endPointsCount);
            _splinePoints = new List<Transform>(innerPointsCount + beginPointsCount + endPointsCount + 2);

            // Внешние точки с их объявлением в качестве точек сплайна. Порядок: begin - beginPoints - original points - endPoints - end 
            InitBeginPoints();

            // Генерация внутренних точек и добавления в список сплайна
            InitInnerPoints(innerPointsCount);

            // Внешние точки с их объявлением в качестве точек сплайна. Порядок: begin - beginPoints - original points - endPoints - end 
            InitEndPoints();

            // Установка массива точек в сплайн по сформированному списку
            InitSpline();

            // Получение линейного рендера рендера и инициализация материала
            InitMaterial();

            // Сохранение исходных позиций крайних точек
            StoreOrigPositions();
        }

        /// <summary>
        /// Восстановление исходного состояния провода
        /// </summary>
        public void Restore()
        {
            RestoreOrigPositions();
        }


        /// <summary>
        /// Обновление положения точек провода
        /// </summary>
        private void UpdatePoints()
        {
            // Если нет точек, то нечего двигать
            if (_points.IsNullOrEmpty()) { return; }

            // The endpoints come from the innermost begin or end point when they exist, not from
            // the attachment transforms.
            Vector2 begin = _wireBegin.position;
            Vector2 end = _wireEnd.position;

            // Для каждой точки
            for (int i = 0, iCount = _points.Count; i < iCount; i++)
            {
                // Нормализованое значение координаты - по x = (0.0 - 1.0)
                float posNormalizedX = (iCount > 1) ? (float)i / (iCount - 1) : 0.5f;

                // Вычисление линейной интерполяции по значениям координат концов линии
                Vector2 modifiedPosition = Vector2.Lerp(begin, end, posNormalizedX);

                // Воздействие - вертикальное смещение в зависимости от приложенной силы и коэффициента точки
                Point point = _points[i];
                // The wire's first and last points have factor 0, so they stay on the straight
                // line and are only clamped.
                modifiedPosition.y += _force * point.forceFactor;

                // Воздействие лимита высоты
                modifiedPosition.y = point.heightLimit.Clamp(modifiedPosition.y);

                // Обновление высоты точек
                point.transform.position = modifiedPosition;
            }
        }

        /// <summary>
        /// Обновление растягивания текстуры
        /// </summary>
        private void UpdateMaterial()
        {
            if (_material)
            {
                // Keeps texture density constant as the wire stretches; a 10 unit spline with
                // scale 0.5 tiles the texture 5 times.
                float scaleX = _spline.totalLength * _preset.materialScaleX;
                _material.mainTextureScale = new Vector2(scaleX, 1.0f);
            }
        }


        /// <summary>
        /// Генерация внутренних точек сплайна
        /// </summary>
        private void InitInnerPoints(int count)
        {
            // Внутренние точки   -   загиб сверху вместо ровной поверхности
            Transform root = _spline.pointsRoot;
            // Points within sideCount of either end rise along a sine ramp and the middle ones
            // stay at 1; count 10 at 0.3 gives 3 on each side.
            int sideCount = Mathf.FloorToInt(count * _preset.curveMiddlePosition);

            for (int i = 0; i < count; i++)
            {
                // Смещение по ним к 0 (к 1)
                float posNormalizedX = 1.0f;

                if (i < sideCount)
                {
                    // From the start the ramp is 1/4, 2/4, 3/4 for sideCount 3, and the sine of
                    // each times half pi is the point's factor.
                    posNormalizedX = (float)(i + 1) / (sideCount + 1);
                }
                else if (i >= count - sideCount)
                {
                    // Mirrored from the end: the last point gets 1/(sideCount+1), so the curve is
                    // symmetric.
                    posNormalizedX = (float)(count - i) / (sideCount + 1);
                }

                // Вычисление интерполяции дуги высоты от 0 до 1 по данной лишь позиции
                float heightNormalizedX = Mathf.Sin(posNormalizedX * HALF_PI);

                // Создание точки
                CreatePoint(root, heightNormalizedX);
            }
        }

        private void InitBeginPoints()
        {
            int pointsCount = _beginPoints.Length;

            _origBeginLocalPositions = new Vector3[pointsCount];

            _wireBegin = _begin;
            // Added before the begin points so that, once reversed, begin lies outside them.
            _splinePoints.Add(_begin);
            for (int i = 0; i < pointsCount; i++)
            {
                Transform point = _beginPoints[i];
                // Begin-side points are not elastic; the result is discarded and they are only
                // used as spline points.
                AddPoint(point, 0.0f);

                // After the loop this holds the last begin point, or begin itself when there are
                // none; the wire's elastic part starts there.
                _wireBegin = point;
                _splinePoints.Add(point);
            }

            // Первая точка провода добавляется как упругая, а begin - как точка сплайна
            AddPoint(_wireBegin, 0.0f, true);
        }

        private void InitEndPoints()
        {
            int pointsCount = _endPoints.Length;

            _origEndLocalPositions = new Vector3[pointsCount];

            _wireEnd = _end;
            if (!_endPoints.IsNullOrEmpty())
            {
                // Страшный хак работает лишь, если конечная точка всего одна!
                _wireEnd = _endPoints[0];
            }

            for (int i = 0; i < pointsCount; i++)
            {
                Transform point = _endPoints[i];
                AddPoint(point, 0.0f);

                _splinePoints.Add(point);
            }

            // Последняя точка провода добавляется как упругая, а end - как точка сплайна
            AddPoint(_wireEnd, 0.0f, true);
            _splinePoints.Add(_end);
        }

        private void InitSpline()
        {
            // Сплайновые точки провода устанавливаются с конца в начало
            _splinePoints.Reverse();
            _spline.SetPoints(_splinePoints);
        }

        /// <summary>
        /// Инициализация материала
        /// </summary>
        private void InitMaterial()
        {
            LineRenderer lineRenderer = _spline.lineRenderer;
            // Reading material gives a per-renderer instance, so the texture scale changes only
            // this wire.
            _material = lineRenderer.material;
        }

        /// <summary>
        /// Сохранение изначально заданных позиций крайних точек
        /// </summary>
        private void StoreOrigPositions()
        {
            // Сохранение исходных позиций - чтобы их можно было восстановить
            _origBeginLocalPosition = _begin.localPosition;
            _origEndLocalPosition = _end.localPosition;

            for (int i = 0, count = _beginPoints.Length; i < count; i++)
            {
                Transform point2D = _beginPoints[i];
                _origBeginLocalPositions[i] = point2D.localPosition;
            }

            for (int i = 0, count = _endPoints.Length; i < count; i++)
            {
                Transform point2D = _endPoints[i];
                _origEndLocalPositions[i] = point2D.localPosition;
            }
        }


        /// <summary>
        /// Сброс лимита высоты упругих точек и позиций крайних
        /// </summary>
        private void RestoreOrigPositions()
        {
            for (int i = 0, count = _points.Count; i < count; i++)
            {
                points[i].RestoreHeightLimit();
            }

            for (int i = 0, count = _beginPoints.Length; i < count; i++)
            {
                _beginPoints[i].localPosition = _origBeginLocalPositions[i];
            }

            for (int i = 0, count = _endPoints.Length; i < count; i++)
            {
                _endPoints[i].localPosition = _origEndLocalPositions[i];
            }

            _begin.localPosition = _origBeginLocalPosition;
            _end.localPosition = _origEndLocalPosition;
        }

        /// <summary>
        /// Добавление точки
        /// </summary>
        /// <param name="transform">Трансформ точки</param>
        /// <param name="forceFactor">Коэффициент изменения высоты под действием силы</param>
        /// <param name="dynamicPoint">Добавляется ли точка в список упругих точек</param>
        /// <returns>Созданный класс точки</returns>
        private Point AddPoint(Transform transform, float forceFactor, bool dynamicPoint = false)
        {
            // Every point made here is marked not destroyable, unlike the generated inner points.
            Point point = new Point(transform, forceFactor, false);
            if (dynamicPoint)
            {
                _points.Add(point);
            }
            return point;
        }

        /// <summary>
        /// Создание дополнитедной (внутренней) точки
        /// </summary>
        /// <param name="root">Трансформ, являющийся родителем создаваемой точки</param>
        /// <param name="forceFactor">Коэффициент изменения высоты под действием силы - наименьший в начале и конце, наибольший - посредине</param>
        /// <returns>Класс точки</returns>
        private Point CreatePoint(Transform root, float forceFactor)
        {
            // The inner point is created at the world origin; UpdatePoints sets its real position
            // on the first LateUpdate.
            GameObject gameObject = new GameObject();
            Transform transform = gameObject.transform;
            Point point = new Point(transform, forceFactor, true);

            transform.SetParent(root);
            _points.Add(point);
            _splinePoints.Add(transform);

            return point;
        }
    }
}
