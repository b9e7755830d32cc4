/*
 * Builds a surface from parts in order: an optional begin piece, a begin slope, procedurally
 * generated middle curves, an end slope and an optional end piece. Awake instantiates copies of
 * the middle, end-slope and end prototypes, so state is not kept on the shared assets. Reinit must
 * set the middle length before Apply or end is used.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CompositeSurfaceGenerator", menuName = "ScriptableObjects/SegmentGenerators/Composite")]
public class CompositeSurfaceGenerator : PredefinedSegmentGenerator
{
	[SerializeField]
	private float _levelOffset = -0.1f;
	
	[SerializeField, Optional]
	private PredefinedSegmentGenerator _begin;

	[SerializeField]
	private PredefinedSegmentGenerator _beginSlope;

	[SerializeField]
	private BaseProceduralSegmentGenerator _middleProto;
	
	[SerializeField]
	private PredefinedSegmentGenerator _endSlopeProto;
	[SerializeField, Optional]
	private PredefinedSegmentGenerator _endProto;
	
	private BaseProceduralSegmentGenerator _middle;
	private PredefinedSegmentGenerator _endSlope;
	private PredefinedSegmentGenerator _end;
	
	private float _middleLength;

	public override Vector2 begin { get { return _begin != null ? _begin.begin : _beginSlope.begin; } }
	/// <summary>
	/// Adds up the parts' lengths; with no end piece, an end slope ending at x 3, begin parts of
	/// length 6 and a middle of 20 give x 29.
	/// </summary>
	public override Vector2 end
	{
		get
		{
			float beginCompositeLength = _beginSlope.length;
			if (_begin != null)
				beginCompositeLength += _begin.length;

			Vector2 endCompositeEnd = _endSlope.end;
			if (_end != null)
			{
				endCompositeEnd = _end.end;
				endCompositeEnd.x += _endSlope.length;
			}

			endCompositeEnd.x += beginCompositeLength + _middleLength;
			return endCompositeEnd;
		}
	}

	private void Awake()
	{
		InstantiateProtos();
	}

	public void Reinit(float middleLength)
	{
		_middleLength = middleLength;
	}

	public override void Apply(RingBezierPath path, Vector2 point)
	{
		Vector2 beginPoint = point;
		if (_begin != null)
		{
			_begin.Apply(path, point);
			beginPoint = path.curves.back.p2;

			_beginSlope.Apply(path);
		}
		else
		{
			_beginSlope.Apply(path, beginPoint);
		}

		// Leaves room for the end slope: a begin point at x 10, a middle length of 20 and an end
		// slope of 4 give 26.
		float middleEnd = beginPoint.x + _middleLength - _endSlope.length;
		GenerateTill(path, middleEnd);

		InsertEnd(path, beginPoint.y, middleEnd);
	}

	private void InsertEnd(RingBezierPath path, float beginSlopeLevel, float middleEnd)
	{
		Vector2 middleEndPoint = new Vector2(middleEnd, 0f);
		path.Sample(ref middleEndPoint);
		_endSlope.Apply(path, middleEndPoint);
		
		// The last curve's end y is set to the begin-slope level plus the offset, 0.1 lower by
		// default, whatever the middle generated.
		float level = beginSlopeLevel + _levelOffset;
		CorrectEnd(path, level);

		if (_end != null)
			_end.Apply(path);
	}

	private void CorrectEnd(RingBezierPath path, float level)
	{
		BezierCurve lastCurve = path.curves.back;
		Vector2 oldControlPoint = lastCurve.p2;
		oldControlPoint.y = level;
		lastCurve.p2 = oldControlPoint;
		path.curves.back = lastCurve;
	}

	private void GenerateTill(RingBezierPath path, float moment)
	{
		bool isReady = false;
		// Keeps asking the middle generator for curves until one ends at or past the moment, so
		// the middle can overshoot; this loop ends only if the curves advance in x.
		while (!isReady)
		{
			var curve = _middle.Next(path);
			isReady = curve.p2.x >= moment;
		}
	}

	private void InstantiateProtos()
	{
		_middle = Instantiate(_middleProto);
		_endSlope = Instantiate(_endSlopeProto);
		if (_endProto != null)
			_end = Instantiate(_endProto);
	}
}
