// Stands in for a feature of the host that keeps an API key in its settings, in memory.
using Microsoft.AspNetCore.Mvc;
using OrchardCore.Secrets;
using OrchardCore.Secrets.ViewModels;

public sealed class ExampleSettings : ISecretInputSettings
{
    public SecretInput ApiKey { get; } = new();

    public IDictionary<string, SecretInput> GetSecretInputs() => new Dictionary<string, SecretInput> { ["Example.ApiKey"] = ApiKey };

    /// <summary>
    /// Saving persists nothing; the task is already complete, so the key lives only in this object.
    /// </summary>
    public Task SaveAsync() => Task.CompletedTask;
}

public sealed class ExampleController(ExampleSettings settings, SecretStore store) : Controller
{
    public IActionResult Index() => View(store.BuildViewModel(settings.ApiKey));

    [HttpPost]
    public IActionResult Index(SecretInputViewModel apiKey)
    {
        store.Update(settings.ApiKey, apiKey, "ApiKey", ModelState);
        if (ModelState.IsValid)
        {
            return RedirectToAction(nameof(Index));
        }

        apiKey.HasValue = settings.ApiKey.ProtectedValue is not null;
        return View(apiKey);
    }

    public IActionResult Value() => Content(store.GetValue(settings.ApiKey));
}
