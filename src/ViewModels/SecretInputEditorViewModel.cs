/*
 * Wraps the editor state of one credential with the HTML naming and the hints that a view needs to
 * render it.
 */
namespace OrchardCore.Secrets.ViewModels;

public sealed class SecretInputEditorViewModel
{
    public SecretInputViewModel Input { get; set; }

    public string HtmlName { get; set; }

    public string HtmlId { get; set; }

    public string SuggestedSecretName { get; set; }

    public string Placeholder { get; set; }
}
