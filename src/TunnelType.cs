/*
 * Lists the nine tunnel piece kinds, one for every pairing of a building stage (entrance,
 * corridor, exit) with a lane layout (three lanes, two on the left, two on the right). Each kind
 * maps to one Item.TypeItem through a fixed relation list, and lookups by building and lane search
 * the list of all kinds. The constructor is private, so these nine objects are the only instances
 * and comparing identity is enough.
 */
using System.Collections.Generic;

public class TunnelType
{
    public static readonly TunnelType ThreeLanesEntrance = new TunnelType( BuildingType.Entrance, LaneType.ThreeLanes );

    public static readonly TunnelType TwoLanesLeftEntrance = new TunnelType( BuildingType.Entrance, LaneType.TwoLanesLeft );

    public static readonly TunnelType TwoLanesRightEntrance = new TunnelType( BuildingType.Entrance, LaneType.TwoLanesRight );


    public static readonly TunnelType ThreeLanesCorridor = new TunnelType( BuildingType.Corridor, LaneType.ThreeLanes );

    public static readonly TunnelType TwoLanesLeftCorridor = new TunnelType( BuildingType.Corridor, LaneType.TwoLanesLeft );

    public static readonly TunnelType TwoLanesRightCorridor = new TunnelType( BuildingType.Corridor, LaneType.TwoLanesRight );


    public static readonly TunnelType ThreeLanesExit = new TunnelType( BuildingType.Exit, LaneType.ThreeLanes );

    public static readonly TunnelType TwoLanesLeftExit = new TunnelType( BuildingType.Exit, LaneType.TwoLanesLeft );

    public static readonly TunnelType TwoLanesRightExit = new TunnelType( BuildingType.Exit, LaneType.TwoLanesRight );

    /// <summary>
    /// The relation list and AllTypes come after the nine instances because static fields
    /// initialise in textual order; placed earlier, they would capture nulls.
    /// </summary>
    private static readonly List<KeyValuePair<TunnelType, Item.TypeItem>> tunnelTypeRelations = new List<KeyValuePair<TunnelType, Item.TypeItem>> {
        new KeyValuePair<TunnelType, Item.TypeItem>( ThreeLanesEntrance, Item.TypeItem.TunnelEntrance ),
        new KeyValuePair<TunnelType, Item.TypeItem>( TwoLanesLeftEntrance, Item.TypeItem.TunnelEntrance2L ),
        new KeyValuePair<TunnelType, Item.TypeItem>( TwoLanesRightEntrance, Item.TypeItem.TunnelEntrance2R ),
        
        new KeyValuePair<TunnelType, Item.TypeItem>( ThreeLanesCorridor, Item.TypeItem.TunnelCorridor ),
        new KeyValuePair<TunnelType, Item.TypeItem>( TwoLanesLeftCorridor, Item.TypeItem.TunnelCorridor2L ),
        new KeyValuePair<TunnelType, Item.TypeItem>( TwoLanesRightCorridor, Item.TypeItem.TunnelCorridor2R ),
        
        new KeyValuePair<TunnelType, Item.TypeItem>( ThreeLanesExit, Item.TypeItem.TunnelExit ),
        new KeyValuePair<TunnelType, Item.TypeItem>( TwoLanesLeftExit, Item.TypeItem.TunnelExit2L ),
        new KeyValuePair<TunnelType, Item.TypeItem>( TwoLanesRightExit, Item.TypeItem.TunnelExit2R )
    };

    public static readonly List<TunnelType> AllTypes = new List<TunnelType> {
        ThreeLanesEntrance,
        TwoLanesLeftEntrance,
        TwoLanesRightEntrance,
        
        ThreeLanesCorridor,
        TwoLanesLeftCorridor,
        TwoLanesRightCorridor,
        
        ThreeLanesExit,
        TwoLanesLeftExit,
        TwoLanesRightExit
    };

    /// <summary>
    /// Lists the three lane layouts in enum order.
    /// </summary>
    public static readonly LaneType[] LaneTypes = new LaneType[] { LaneType.ThreeLanes, LaneType.TwoLanesLeft, LaneType.TwoLanesRight };

    private BuildingType building;

    private LaneType laneType;

    private TunnelType( BuildingType building, LaneType laneType )
    {
        this.building = building;
        this.laneType = laneType;
    }

    public static TunnelType GetTunnel( BuildingType buildingType, LaneType laneType )
    {
        // A linear search. All nine combinations exist, so any defined pair of enum values finds a
        // match, while an undefined enum value returns null.
        return AllTypes.Find( delegate( TunnelType tunnelType ) {
            return tunnelType.building == buildingType && tunnelType.laneType == laneType;
        } );
    }

    /// <summary>
    /// Returns the corridor piece for a lane layout; for example, TwoLanesLeft gives
    /// TwoLanesLeftCorridor.
    /// </summary>
    public static TunnelType CorridorWith( LaneType laneType )
    {
        return GetTunnel( BuildingType.Corridor, laneType );
    }

    public bool EqualsTo( Item.TypeItem itemType )
    {
        // Keys are compared by reference. Every instance has a relation, so the lookup always
        // finds one; for example, ThreeLanesExit matches only Item.TypeItem.TunnelExit.
        return tunnelTypeRelations.Find( relation => relation.Key == this ).Value == itemType;
    }

    public LaneType TypeOfLane
    {
        get { return laneType; }
    }

    public BuildingType TypeOfBuilding
    {
        get { return building; }
    }

    public enum BuildingType
    {
        Entrance,

        Corridor,

        Exit
    }

    public enum LaneType
    {
        ThreeLanes,

        TwoLanesLeft,

        TwoLanesRight
    }
}
