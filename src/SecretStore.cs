/*
 * Keeps all secrets as one JSON array in App_Data/secrets.json under the content root, with each
 * value encrypted by an ASP.NET Core data protector. It also resolves the SecretInput values that
 * features hold. An input either carries its own protected value or names a secret. Update
 * switches between the two from a posted editor model, BuildViewModel turns an input into an
 * editor model, and GetValue decrypts whichever value applies. All file reads and writes go
 * through one lock, which is shared across requests because the store is registered as a
 * singleton.
 */
using System.Text.Json;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using OrchardCore.Secrets.ViewModels;

namespace OrchardCore.Secrets;

public sealed class SecretStore(IWebHostEnvironment environment, IDataProtectionProvider dataProtectionProvider)
{
    private readonly string _path = Path.Combine(environment.ContentRootPath, "App_Data", "secrets.json");
    /// <summary>
    /// In-place input values and stored secrets are encrypted with this one protector, so GetValue
    /// can decrypt either kind.
    /// </summary>
    private readonly IDataProtector _protector = dataProtectionProvider.CreateProtector("OrchardCore.Secrets");
    /// <summary>
    /// GetSecrets is called again inside Save's lock. This works because System.Threading.Lock lets
    /// the same thread enter it again.
    /// </summary>
    private readonly Lock _lock = new();

    public string Name => "Local";

    public IReadOnlyList<Secret> GetSecrets()
    {
        lock (_lock)
        {
            // Each call reads and parses the whole file and returns a new list sorted by name. If
            // the file does not exist yet, the list is empty.
            return File.Exists(_path) ? JsonSerializer.Deserialize<List<Secret>>(File.ReadAllText(_path)).OrderBy(secret => secret.Name).ToList() : [];
        }
    }

    /// <summary>
    /// Matches the name exactly and case-sensitively, and returns null when no secret matches.
    /// </summary>
    public Secret GetSecret(string name) => GetSecrets().FirstOrDefault(secret => secret.Name == name);

    public void Save(Secret secret, string value)
    {
        // Encrypts before taking the lock, and sets ProtectedValue on the caller's Secret object.
        secret.ProtectedValue = _protector.Protect(value);
        lock (_lock)
        {
            // Any secret with the same name is replaced, so Save also works as an update. The new
            // secret is written last in the file, and readers sort again by name.
            var secrets = GetSecrets().Where(other => other.Name != secret.Name).Append(secret);

            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, JsonSerializer.Serialize(secrets));
        }
    }

    /// <summary>
    /// A null SecretName means the input holds its own value. The plain value is never put into the
    /// editor model; only whether one exists.
    /// </summary>
    public SecretInputViewModel BuildViewModel(SecretInput input) => new()
    {
        Source = input.SecretName is null ? SecretInputSource.InPlace : SecretInputSource.ExternalSecret,
        SecretName = input.SecretName,
        HasValue = input.ProtectedValue is not null,
    };

    /// <summary>
    /// On an error, it adds a model error under htmlName plus the field name and leaves the input
    /// unchanged. Choosing a secret clears the in-place value, and typing a value clears the link
    /// to a secret. A blank value keeps the current in-place value and is an error only when there
    /// is none, for example when the input was linked to a secret.
    /// </summary>
    public void Update(SecretInput input, SecretInputViewModel model, string htmlName, ModelStateDictionary modelState)
    {
        if (model.Source == SecretInputSource.ExternalSecret)
        {
            // The named secret must exist when the form is saved. A null or unknown name puts the
            // error under, for example, ApiKey.SecretName.
            if (GetSecret(model.SecretName) is null)
            {
                modelState.AddModelError(htmlName + ".SecretName", "Select an existing secret.");
                return;
            }

            input.SecretName = model.SecretName;
            input.ProtectedValue = null;
        }
        else if (!string.IsNullOrEmpty(model.Value))
        {
            input.ProtectedValue = _protector.Protect(model.Value);
            input.SecretName = null;
        }
        else if (input.ProtectedValue is null)
        {
            modelState.AddModelError(htmlName + ".Value", "Enter a value.");
        }
    }

    public string GetValue(SecretInput input)
    {
        // A linked secret is looked up on every call, so later changes to that secret are seen. A
        // missing secret or an empty input gives null. Unprotect throws CryptographicException for
        // data this protector cannot decrypt.
        var protectedValue = input.SecretName is null ? input.ProtectedValue : GetSecret(input.SecretName)?.ProtectedValue;

        return protectedValue is null ? null : _protector.Unprotect(protectedValue);
    }
}
