/*
 * Renders a picker that lists, in name order, the secrets whose Type is among the given types. The
 * selected name and the HTML attributes are passed to the view unchanged.
 */
using Microsoft.AspNetCore.Mvc;

namespace OrchardCore.Secrets.ViewComponents;

public sealed class SelectSecretViewComponent(SecretStore store) : ViewComponent
{
    public IViewComponentResult Invoke(string selected, string htmlId, string htmlName, string[] types, bool disabled, string htmlClass)
    {
        var names = store.GetSecrets().Where(secret => types.Contains(secret.Type)).Select(secret => secret.Name);

        return View((names, selected, htmlId, htmlName, disabled, htmlClass));
    }
}
