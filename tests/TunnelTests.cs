using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TunnelTests
{
    [Fact]
    public void TunnelLookupsAndThePlayersTunnelEntry()
    {
        Engine.Reset();
        TunnelType entrance = TunnelType.GetTunnel(TunnelType.BuildingType.Entrance, TunnelType.LaneType.TwoLanesLeft);
        Assert.Same(TunnelType.TwoLanesLeftEntrance, entrance);
        Assert.Same(TunnelType.TwoLanesRightCorridor, TunnelType.CorridorWith(TunnelType.LaneType.TwoLanesRight));
        Assert.True(entrance.EqualsTo(Item.TypeItem.TunnelEntrance2L));
        Assert.False(entrance.EqualsTo(Item.TypeItem.TunnelEntrance));

        Controller player = new GameObject("Player").AddComponent<Controller>();
        int entries = 0;
        player.OnEnterTunnel += () => entries++;
        GameObject tunnel = new GameObject("Tunnel");
        Collider tunnelCollider = tunnel.AddComponent<BoxCollider>();
        Item item = tunnel.AddComponent<Item>();
        item.itemType = Item.TypeItem.TunnelEntrance2R;
        player.gameObject.SendMessage("OnTriggerEnter", tunnelCollider);
        item.itemType = Item.TypeItem.TunnelCorridor;
        player.gameObject.SendMessage("OnTriggerEnter", tunnelCollider);
        Assert.Equal(1, entries);
    }
}
