/*
 * The result of one attempted move; the controller uses the credential's key as DisplayName.
 */
namespace OrchardCore.Secrets;

public sealed record SecretMigrationResult(string DisplayName, string SecretName, SecretMigrationError Error)
{
    public bool Succeeded => Error == SecretMigrationError.None;
}
