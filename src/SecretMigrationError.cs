/*
 * The outcome of moving one credential; None means the move succeeded.
 */
namespace OrchardCore.Secrets;

public enum SecretMigrationError
{
    None,
    EmptyName,
    AlreadyExists,
    Decryption,
}
