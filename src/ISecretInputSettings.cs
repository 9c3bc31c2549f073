/*
 * Lets a feature expose its credential inputs by key and persist them after the migration changes
 * them.
 */
namespace OrchardCore.Secrets;

public interface ISecretInputSettings
{
    IDictionary<string, SecretInput> GetSecretInputs();

    Task SaveAsync();
}
