// Stands in for the host's zones, each with the items shown in it.
namespace OrchardCore.DisplayManagement.Zones;

public interface IZoneHolding
{
    Zones Zones { get; }
}

public sealed class Zones : Dictionary<string, List<object>>
{
    public bool IsNotEmpty(string name) => TryGetValue(name, out var items) && items.Count > 0;
}
