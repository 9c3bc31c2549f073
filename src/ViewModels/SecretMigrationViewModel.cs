/*
 * Model for the migration page; Results stays empty until a POST in which some move fails.
 */
namespace OrchardCore.Secrets.ViewModels;

public sealed class SecretMigrationViewModel
{
    public string Store { get; set; }

    public IReadOnlyList<string> AvailableStores { get; set; }

    public object Editor { get; set; }

    public IEnumerable<SecretMigrationResult> Results { get; set; }
}
