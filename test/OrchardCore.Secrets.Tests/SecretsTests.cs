/*
 * End-to-end tests that start the sample site in memory through WebApplicationFactory and drive it
 * over HTTP with form posts. Each host gets a fresh temporary content root, so it starts with no
 * secrets file. The permissions setting decides which Permission claims the site's fake user
 * receives. The tests check the rendered markup for counts, links, picker options, validation
 * messages and decrypted values.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace OrchardCore.Secrets.Tests;

public sealed class SecretsTests
{
    private const string Admin = "/OrchardCore.Secrets/Admin/";

    /// <summary>
    /// xUnit creates a new class instance for each test, so every test gets its own host and store.
    /// </summary>
    private readonly HttpClient _client = Start();

    private static HttpClient Start(string permissions = "ManageSecrets,ViewSecrets")
        => new WebApplicationFactory<Program>().WithWebHostBuilder(builder => builder
            .UseSetting("contentRoot", Directory.CreateTempSubdirectory().FullName)
            .UseSetting("Permissions", permissions)).CreateClient();

    /// <summary>
    /// Returns the body of the final response after any redirect the client follows, so a form that
    /// is shown again with errors can be searched.
    /// </summary>
    private async Task<string> Post(string url, string form)
        => await (await _client.PostAsync(url, new StringContent(form, null, "application/x-www-form-urlencoded"))).Content.ReadAsStringAsync();

    [Fact]
    public async Task SecretsPage()
    {
        // The expiry dates fall two days ago, one day ago and five days ahead, which gives 2
        // expired and 1 expiring. The day offset also serves as each secret's name.
        foreach (var days in new[] { -2, -1, 5 })
        {
            await Post(Admin + "Create", $"Name={days}&ExpirationDate={DateTime.UtcNow.AddDays(days):yyyy-MM-dd}");
        }

        var page = await _client.GetStringAsync(Admin);
        Assert.Contains("2 secrets have expired and 1 expire within 30 days.", page);
        Assert.Contains("Create?type=TextSecret", page);
        Assert.DoesNotContain("Create?type=", await Start("ViewSecrets").GetStringAsync(Admin));
    }

    [Fact]
    public async Task Create()
    {
        await Post(Admin + "Create", "Type=TextSecret&Name=Smtp");
        Assert.Contains("value=\"Smtp\"", await _client.GetStringAsync(Admin + "SelectOptions?type=TextSecret"));
        // Posting the same name a second time is rejected, and the form is shown again.
        Assert.Contains("already exists", await Post(Admin + "Create", "Name=Smtp"));
    }

    [Fact]
    public async Task CredentialEditor()
    {
        // An empty value with nothing stored yet fails validation.
        Assert.Contains("Enter a value.", await Post("/Example", "ApiKey.Value="));
        await Post("/Example", "ApiKey.Value=in-place-1");
        Assert.Equal("in-place-1", await _client.GetStringAsync("/Example/Value"));

        await Post(Admin + "Create", "Name=Shared&value=from-secret");
        // Linking to a secret replaces the in-place value, so Value now returns the secret's
        // value.
        await Post("/Example", "ApiKey.Source=ExternalSecret&ApiKey.SecretName=Shared");
        Assert.Equal("from-secret", await _client.GetStringAsync("/Example/Value"));
    }

    [Fact]
    public async Task Migration()
    {
        await Post("/Example", "ApiKey.Value=kept-1");
        await Post(Admin + "Create", "Name=Taken");
        const string Migration = "/OrchardCore.Secrets/Migration", Move = "migrate=Example.ApiKey&secretNames[Example.ApiKey]=";
        // The taken name fails, so the input keeps its in-place value and can still be moved by
        // the next post.
        Assert.Contains("'Taken' already exists", await Post(Migration, Move + "Taken"));

        await Post(Migration, Move + "Moved");
        // After the move, the editor shows the new secret as selected, and the same value is now
        // read through that secret.
        Assert.Contains("value=\"Moved\" selected", await _client.GetStringAsync("/Example"));
        Assert.Equal("kept-1", await _client.GetStringAsync("/Example/Value"));
    }
}
