/*
 * UI graphic that draws a route as quads placed at even spacing along a polyline. SetPoints
 * replaces the points and marks the vertices dirty. The rebuild in OnPopulateMesh then fills a
 * Data struct with per-corner offsets and UVs. PopulateMesh walks the segments, places quad
 * centres, colors and scales each quad by its route progress, and adds the quads to the
 * VertexHelper. Every vertex of a quad sits at the quad's centre; the corner offset is carried in
 * the normal instead of the position.
 */
using System.Collections.Generic;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Sprites;
using UnityEngine.UI;

public class MapRouteLineGraphic : DALRITRO.Utilities.GraphicBase
{
    /// <summary>
    /// Uses the sprite's texture when a sprite is set; otherwise the material's main texture, and
    /// the white default when neither exists.
    /// </summary>
    public override Texture mainTexture
    {
        get
        {
            if (null == _sprite)
            {
                if (material != null && material.mainTexture != null)
                {
                    return material.mainTexture;
                }
                return s_WhiteTexture;
            }

            return _sprite.texture;
        }
    }

    /// <summary>
    /// Size multiplier over route progress 0 to 1; the default curve holds 1 along the whole route.
    /// </summary>
    [SerializeField]
    private AnimationCurve _subscale = AnimationCurve.Linear(0f, 1f, 1f, 1f);

    [SerializeField]
    private Gradient _gradient;

    [SerializeField]
    private Vector2 _quadSize = Vector2.one;
    [SerializeField]
    private float _quadDistance = 1f;

    /// <summary>
    /// Only x and y matter: each point is converted to Vector2 when segments are measured, dropping
    /// z.
    /// </summary>
    [SerializeField]
    private Vector3[] _points = new Vector3[0];

    [SerializeField]
    private Sprite _sprite;

    /// <summary>
    /// Corner data that is the same for every quad: offsets from the quad centre, sprite UVs in uv0
    /// and unit-square UVs in uv1.
    /// </summary>
    private struct Data
    {
        public Vector2 offsetBL;
        public Vector2 offsetBR;
        public Vector2 offsetTR;
        public Vector2 offsetTL;

        public Vector2 uv0BL;
        public Vector2 uv0BR;
        public Vector2 uv0TR;
        public Vector2 uv0TL;

        public Vector2 uv1BL;
        public Vector2 uv1BR;
        public Vector2 uv1TR;
        public Vector2 uv1TL;
    }

    /// <summary>
    /// Reused between rebuilds; holds four vertices per placement, in BL, TL, TR, BR order.
    /// </summary>
    private List<UIVertex> _vertices = new List<UIVertex>();
    private List<Vector2> _quadPoints = new List<Vector2>();

    public void SetPoints(Vector3[] points)
    {
        _points = points;
        SetVerticesDirty();
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        ICollectionUtility.ClearIfNotEmpty(_vertices);

        vh.Clear();

        // With fewer than two points there is no segment, so the graphic stays empty after the
        // clears above.
        if (_points.Length < 2)
        {
            return;
        }

        Data data = default(Data);

        var halfQuadSize = _quadSize * 0.5f;
        data.offsetBL = new Vector2(-halfQuadSize.x, -halfQuadSize.y);
        data.offsetBR = new Vector2(halfQuadSize.x, -halfQuadSize.y);
        data.offsetTR = new Vector2(halfQuadSize.x, halfQuadSize.y);
        data.offsetTL = new Vector2(-halfQuadSize.x, halfQuadSize.y);

        // Without a sprite, uv0 stays at zero for all corners.
        if (null != _sprite)
        {
            var outerUV = DataUtility.GetOuterUV(_sprite);
            data.uv0BL = new Vector2(outerUV.x, outerUV.y);
            data.uv0BR = new Vector2(outerUV.z, outerUV.y);
            data.uv0TR = new Vector2(outerUV.z, outerUV.w);
            data.uv0TL = new Vector2(outerUV.x, outerUV.w);
        }

        data.uv1BL = new Vector2(0f, 0f);
        data.uv1BR = new Vector2(1f, 0f);
        data.uv1TR = new Vector2(1f, 1f);
        data.uv1TL = new Vector2(0f, 1f);

        PopulateMesh(vh, data);
    }

    /// <summary>
    /// Places quad centres every _quadDistance along the path, carrying leftover distance across
    /// segment joins so spacing stays even through corners, then builds one four-vertex quad per
    /// centre.
    /// </summary>
    private void PopulateMesh(VertexHelper vh, Data data)
    {
        _quadPoints.Clear();

        // 1. calculate quadPoints
        float quadOffset = 0f;
        for (int i = 0, count = _points.Length; i < count - 1; i++)
        {
            Vector2 start = _points[i];
            Vector2 end = _points[i + 1];
            Vector2 dir = end - start;
            float length = dir.magnitude;
            float remainLength = length - quadOffset;
            Vector2 normDir = Mathf.Approximately(length, 0f) ? Vector2.one : dir / length;

            var nQuad = 0;
            if (_quadDistance > 0f && remainLength > 0f)
            {
                // Rounds up so a placement falls at every multiple of the spacing before the end.
                // For points (0,0),(2.5,0),(5,0) with spacing 1, the first segment gets ceil(2.5)
                // = 3 quads, at x = 0, 1 and 2.
                nQuad = Mathf.CeilToInt(remainLength / _quadDistance);
            }

            for (int j = 0; j < nQuad; j++)
            {
                Vector2 position = start + (j * _quadDistance + quadOffset) * normDir;
                _quadPoints.Add(position);
            }

            if (remainLength > 0f)
            {
                // Distance past the end to the next placement. In the example the next one would
                // be at x = 3, which is 0.5 beyond the first segment's end. The second segment
                // therefore starts with offset 0.5 and places x = 3 and 4.
                Vector2 resLength = end - (start + (nQuad * _quadDistance + quadOffset) * normDir);
                quadOffset = resLength.magnitude;
            }
            else
            {
                // The segment is shorter than the pending offset, so no quad is placed and the
                // shortfall carries on; offset 0.5 over a 0.3 segment leaves 0.2. A zero-length
                // segment leaves the offset unchanged, so its placeholder direction is never used.
                quadOffset = -remainLength;
            }
        }

        // 2. from quadPoints, add vertex and uvs to _vertices
        for (int i = 0, count = _quadPoints.Count; i < count; i++)
        {
            // Fraction of the route by quad index; 5 quads give 0, 0.25, 0.5, 0.75 and 1, and a
            // single quad gets 0.
            var progress = count > 1 ? (float)i / (count - 1) : 0f;
            var color = _gradient.Evaluate(progress);
            var scale = _subscale.Evaluate(progress);

            UIVertex BL = UIVertex.simpleVert;
            UIVertex BR = UIVertex.simpleVert;
            UIVertex TR = UIVertex.simpleVert;
            UIVertex TL = UIVertex.simpleVert;
            var position = _quadPoints[i];

            BL.position = position;
            // All four corners share the centre position; the corner offset, scaled by the curve,
            // goes into the normal rather than being added to the position.
            BL.normal = data.offsetBL * scale;
            BL.uv2 = data.offsetBL;
            BL.color = color;
            BL.uv0 = data.uv0BL;
            BL.uv1 = data.uv1BL;

            BR.position = position;
            BR.normal = data.offsetBR * scale;
            BR.color = color;
            BR.uv0 = data.uv0BR;
            BR.uv1 = data.uv1BR;

            TR.position = position;
            TR.normal = data.offsetTR * scale;
            TR.color = color;
            TR.uv0 = data.uv0TR;
            TR.uv1 = data.uv1TR;

            TL.position = position;
            TL.normal = data.offsetTL * scale;
            TL.color = color;
            TL.uv0 = data.uv0TL;
            TL.uv1 = data.uv1TL;

            // Added in BL, TL, TR, BR order, the same order step 3 passes to AddUIVertexQuad.
            _vertices.Add(BL);
            _vertices.Add(TL);
            _vertices.Add(TR);
            _vertices.Add(BR);
        }

        // 3. add vertex to vh
        var vCount = _vertices.Count;
        // Per-quad step of the progress value written into uv1; 5 quads give 0.25, and one quad
        // gives 0.
        var uvOffset = vCount / 4 > 1 ? 1f / (vCount / 4 - 1) : 0f;
        UIVertex[] tempVerts = new UIVertex[4];
        var uvOffsetV2 = uvOffset * Vector2.one;

        for (int i = 0; i < vCount; i += 4)
        {
            tempVerts[0] = _vertices[i + 0];
            tempVerts[1] = _vertices[i + 1];
            tempVerts[2] = _vertices[i + 2];
            tempVerts[3] = _vertices[i + 3];

            // Replaces the unit-square uv1 from Data with (progress, progress), so every corner of
            // a quad shares one uv1 value.
            var uv = ((float)(i / 4)) * uvOffsetV2;

            tempVerts[0].uv1 = uv;
            tempVerts[1].uv1 = uv;
            tempVerts[2].uv1 = uv;
            tempVerts[3].uv1 = uv;
            vh.AddUIVertexQuad(tempVerts);
        }
    }
}
