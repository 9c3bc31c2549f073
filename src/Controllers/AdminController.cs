/*
 * Serves the admin pages for secrets: a paged list sorted by name with counts of expired and
 * soon-expiring secrets, a form to create a secret, and an endpoint that renders the secret picker
 * for one type. Each action first checks a permission through the authorization service and
 * returns Forbid if it fails. Listing and picking need ViewSecrets, and creating needs
 * ManageSecrets. All data comes from SecretStore, which reads the whole file on each call.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using OrchardCore.Navigation;
using OrchardCore.Secrets.ViewModels;

namespace OrchardCore.Secrets.Controllers;

[Area("OrchardCore.Secrets")]
public sealed class AdminController(SecretStore store, IAuthorizationService authorizationService) : Controller
{
    /// <summary>
    /// Page size for Index; for example, page 3 skips 20 secrets and shows at most the next 10.
    /// </summary>
    private const int PageSize = 10;

    public async Task<IActionResult> Index(int page = 1)
    {
        if (!await authorizationService.AuthorizeAsync(User, SecretsPermissions.ViewSecrets))
        {
            return Forbid();
        }

        // One snapshot feeds the page slice, the pager total and both counts, so they agree with
        // one another.
        var secrets = store.GetSecrets();
        var now = DateTime.UtcNow;

        // A secret with no ExpirationDate is in neither count, because comparisons with a null
        // DateTime? are false. One that expires exactly 30 days from now is also in neither count.
        // With page 0 or below, Skip gets a negative count and the list starts from the first
        // secret.
        return View(new SecretIndexViewModel
        {
            Secrets = secrets.Skip((page - 1) * PageSize).Take(PageSize).ToList(),
            Pager = new Pager(page, PageSize, secrets.Count),
            ExpiredCount = secrets.Count(secret => secret.ExpirationDate < now),
            ExpiringCount = secrets.Count(secret => secret.ExpirationDate >= now && secret.ExpirationDate < now.AddDays(30)),
            AvailableTypes = [SecretType.TextSecret],
        });
    }

    public async Task<IActionResult> Create(string type, string name)
    {
        if (!await authorizationService.AuthorizeAsync(User, SecretsPermissions.ManageSecrets))
        {
            return Forbid();
        }

        // The GET only pre-fills the form from the query; nothing is stored until the POST.
        return View(new Secret { Type = type, Name = name });
    }

    [HttpPost]
    public async Task<IActionResult> Create(Secret secret, string value)
    {
        if (!await authorizationService.AuthorizeAsync(User, SecretsPermissions.ManageSecrets))
        {
            return Forbid();
        }

        // The name is required and must not equal any existing name (ordinal, case-sensitive
        // comparison). Errors from model binding also block the save.
        if (string.IsNullOrWhiteSpace(secret.Name))
        {
            ModelState.AddModelError(nameof(Secret.Name), "Enter the name of the secret.");
        }
        else if (store.GetSecret(secret.Name) is not null)
        {
            ModelState.AddModelError(nameof(Secret.Name), "A secret with this name already exists.");
        }

        if (!ModelState.IsValid)
        {
            return View(secret);
        }

        // A missing value is stored as an encrypted empty string, so the new secret still gets a
        // ProtectedValue.
        store.Save(secret, value ?? string.Empty);

        return RedirectToAction(nameof(Index));
    }

    public async Task<IActionResult> SelectOptions(string type)
    {
        if (!await authorizationService.AuthorizeAsync(User, SecretsPermissions.ViewSecrets))
        {
            return Forbid();
        }

        // Only the types argument is passed, so no option is preselected by this call.
        return ViewComponent("SelectSecret", new { types = new[] { type } });
    }
}
