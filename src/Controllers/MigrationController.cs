/*
 * Moves credentials that features keep encrypted in their own settings into named secrets in the
 * store. Index lists every SecretInput from all registered ISecretInputSettings that still holds
 * an in-place protected value. The POST takes the ticked keys and a target name for each key. For
 * each one it creates a secret from the decrypted value, points the input at that secret and
 * clears the in-place value. Each feature is saved after its inputs are handled. The page
 * redirects only when every attempted move succeeded; otherwise it is shown again with one result
 * per attempted input.
 */
using System.Security.Cryptography;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using OrchardCore.Secrets.ViewModels;

namespace OrchardCore.Secrets.Controllers;

[Area("OrchardCore.Secrets")]
public sealed class MigrationController(SecretStore store, IEnumerable<ISecretInputSettings> settings, IAuthorizationService authorizationService) : Controller
{
    public async Task<IActionResult> Index()
    {
        if (!await authorizationService.AuthorizeAsync(User, SecretsPermissions.ManageSecrets))
        {
            return Forbid();
        }

        return View(BuildViewModel([]));
    }

    [HttpPost, ActionName("Index")]
    public async Task<IActionResult> IndexPost(string[] migrate, Dictionary<string, string> secretNames)
    {
        if (!await authorizationService.AuthorizeAsync(User, SecretsPermissions.ManageSecrets))
        {
            return Forbid();
        }

        var results = new List<SecretMigrationResult>();
        foreach (var feature in settings)
        {
            // Only inputs whose key was ticked and that still hold an in-place value are taken. An
            // input that already names a secret is skipped, even if it was ticked.
            foreach (var (name, input) in feature.GetSecretInputs().Where(credential => migrate.Contains(credential.Key) && credential.Value.ProtectedValue is not null))
            {
                var secretName = secretNames.GetValueOrDefault(name);
                // A name that was not posted comes back as null and, like a blank name, gives
                // EmptyName. Only after that check does a name used by any existing secret give
                // AlreadyExists.
                var error = string.IsNullOrWhiteSpace(secretName) ? SecretMigrationError.EmptyName
                    : store.GetSecret(secretName) is not null ? SecretMigrationError.AlreadyExists
                    : SecretMigrationError.None;

                if (error == SecretMigrationError.None)
                {
                    try
                    {
                        // GetValue decrypts the in-place value here because SecretName is still
                        // null. The input is changed only after Save returns, so a
                        // CryptographicException leaves the input untouched.
                        store.Save(new Secret { Name = secretName, Type = SecretType.TextSecret.Name }, store.GetValue(input));
                        input.SecretName = secretName;
                        input.ProtectedValue = null;
                    }
                    catch (CryptographicException)
                    {
                        error = SecretMigrationError.Decryption;
                    }
                }

                results.Add(new SecretMigrationResult(name, secretName, error));
            }

            // Each feature is saved even if some of its moves failed, so the moves that succeeded
            // persist. Features with nothing selected are saved as well.
            await feature.SaveAsync();
        }

        // With nothing selected, results is empty and All returns true, so the page simply
        // redirects.
        if (results.All(result => result.Succeeded))
        {
            return RedirectToAction(nameof(Index));
        }

        return View(BuildViewModel(results));
    }

    /// <summary>
    /// Lists in the Content zone the keys that still hold an in-place value. Store and
    /// AvailableStores name only this one store.
    /// </summary>
    private SecretMigrationViewModel BuildViewModel(IEnumerable<SecretMigrationResult> results) => new()
    {
        Store = store.Name,
        AvailableStores = [store.Name],
        Editor = new SecretMigration
        {
            Zones = { ["Content"] = [.. settings.SelectMany(feature => feature.GetSecretInputs()).Where(credential => credential.Value.ProtectedValue is not null).Select(credential => credential.Key)] },
        },
        Results = results,
    };
}
