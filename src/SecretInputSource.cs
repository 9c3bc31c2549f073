/*
 * Says whether an editor's value is typed in place or taken from a named secret.
 */
namespace OrchardCore.Secrets;

public enum SecretInputSource
{
    InPlace,
    ExternalSecret,
}
