/*
 * The kinds of secret offered for creation. Name is compared with Secret.Type, and TextSecret is
 * the only kind defined.
 */
namespace OrchardCore.Secrets;

public sealed record SecretType(string Name, string DisplayName, string Description)
{
    public static readonly SecretType TextSecret = new(nameof(TextSecret), "Text", "A text value, such as a password or an API key.");
}
