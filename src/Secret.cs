/*
 * A stored secret; its value is kept only in encrypted form, in ProtectedValue.
 */
namespace OrchardCore.Secrets;

public sealed class Secret
{
    public string Name { get; set; }

    public string Type { get; set; }

    public DateTime? ExpirationDate { get; set; }

    public string ProtectedValue { get; set; }
}
