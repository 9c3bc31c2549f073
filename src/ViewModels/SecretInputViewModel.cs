/*
 * Editor state of a credential; HasValue tells whether a value is stored without exposing the
 * value.
 */
namespace OrchardCore.Secrets.ViewModels;

public sealed class SecretInputViewModel
{
    public SecretInputSource Source { get; set; }

    public string Value { get; set; }

    public string SecretName { get; set; }

    public bool HasValue { get; set; }
}
