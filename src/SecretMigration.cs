/*
 * Editor model for the migration page; its Content zone lists the keys of credentials that can be
 * moved.
 */
using OrchardCore.DisplayManagement.Zones;

namespace OrchardCore.Secrets;

public sealed class SecretMigration : IZoneHolding
{
    public Zones Zones { get; } = [];
}
