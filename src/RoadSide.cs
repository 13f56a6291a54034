/*
 * Holds the two road sides as fixed pairs of position and Euler angles: left at x -3, z 12, turned
 * 180 degrees about Y, and right at x 3, z 16, unrotated.
 */
using UnityEngine;

public class RoadSide
{
    private static readonly RoadSide left = new RoadSide( new Vector3( -3.0f, 0.0f, 12.0f ), new Vector3( 0.0f, 180.0f, 0.0f ) );

	private static readonly RoadSide right = new RoadSide( new Vector3( 3.0f, 0.0f, 16.0f ), new Vector3( 0.0f, 0.0f, 0.0f ) );

    private static readonly RoadSide[] orderedSides = new RoadSide[] { left, right };

    private Vector3 sidePosition;

    private Vector3 sideAngle;

    /// <summary>
    /// The private constructor keeps Left and Right as the only instances, so sides can be compared
    /// by reference.
    /// </summary>
    private RoadSide( Vector3 sidePosition, Vector3 sideAngle )
    {
        this.sidePosition = sidePosition;
        this.sideAngle = sideAngle;
    }

    public static RoadSide Left
    {
        get { return left; }
    }

    public static RoadSide Right
    {
        get { return right; }
    }

    public static RoadSide[] OrderedSides
    {
        get { return orderedSides; }
    }

    public Vector3 Position
    {
        get { return sidePosition; }
    }

    public Vector3 Angle
    {
        get { return sideAngle; }
    }
}
