using System.Text.Json;
using Microsoft.AspNetCore.DataProtection;

namespace OrchardCore.Secrets;

public sealed class SecretStore(IWebHostEnvironment environment, IDataProtectionProvider dataProtectionProvider)
{
    private readonly string _path = Path.Combine(environment.ContentRootPath, "App_Data", "secrets.json");
    private readonly IDataProtector _protector = dataProtectionProvider.CreateProtector("OrchardCore.Secrets");

    public string Name => "Local";

    public IReadOnlyList<Secret> GetSecrets()
        => File.Exists(_path) ? JsonSerializer.Deserialize<List<Secret>>(File.ReadAllText(_path)).OrderBy(secret => secret.Name).ToList() : [];

    public Secret GetSecret(string name) => GetSecrets().FirstOrDefault(secret => secret.Name == name);

    public void Save(Secret secret, string value)
    {
        secret.ProtectedValue = _protector.Protect(value);
        var secrets = GetSecrets().Where(other => other.Name != secret.Name).Append(secret);

        Directory.CreateDirectory(Path.GetDirectoryName(_path));
        File.WriteAllText(_path, JsonSerializer.Serialize(secrets));
    }
}
