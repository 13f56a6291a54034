using System;

public static class Program
{
    public static void Main()
    {
        Console.WriteLine("Tunnel entrance for three lanes: " + TunnelType.GetTunnel(TunnelType.BuildingType.Entrance, TunnelType.LaneType.ThreeLanes).TypeOfBuilding);
    }
}
