/*
 * A feature's credential: either its own encrypted value or the name of a secret to use.
 */
namespace OrchardCore.Secrets;

public sealed class SecretInput
{
    public string ProtectedValue { get; set; }

    public string SecretName { get; set; }
}
