/*
 * Defines five fixed road lane positions, spaced 0.9 apart from x -1.8 to 1.8 at z 15. It also
 * builds two ordered lists: all five lanes from left to right, and only the three full lanes
 * without the sub lanes.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadLane
{
    private static readonly RoadLane left = new RoadLane(new Vector3( -1.8f, 0.0f, 15.0f ) );

    private static readonly RoadLane subLeft = new RoadLane(new Vector3( -0.9f, 0.0f, 15.0f ) );

    private static readonly RoadLane middle = new RoadLane(new Vector3( 0.0f, 0.0f, 15.0f ) );

    private static readonly RoadLane subRight = new RoadLane(new Vector3( 0.9f, 0.0f, 15.0f ) );

    private static readonly RoadLane right = new RoadLane(new Vector3( 1.8f, 0.0f, 15.0f ) );

    /// <summary>
    /// Static fields initialise in textual order, so these lists must stay below the five lane
    /// fields or they would hold nulls.
    /// </summary>
    public static readonly List<RoadLane> OrderedPositions = new List<RoadLane> { Left, SubLeft, Middle, SubRight, Right };

    public static readonly List<RoadLane> CirculablePositions = new List<RoadLane> { Left, Middle, Right };

    private Vector3 position;

    public RoadLane( Vector3 position )
    {
        this.position = position;
    }

    public static RoadLane Left
    {
        get { return left; }
    }

    public static RoadLane SubLeft
    {
        get { return subLeft; }
    }

    public static RoadLane Middle
    {
        get { return middle; }
    }

    public static RoadLane SubRight
    {
        get { return subRight; }
    }

    public static RoadLane Right
    {
        get { return right; }
    }

    public Vector3 Position
    {
        get { return position; }
    }
}
