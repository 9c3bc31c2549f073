using System.Net;
using System.Text;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace OrchardCore.Secrets.Tests;

public sealed class SecretsTests
{
    private const string Admin = "/OrchardCore.Secrets/Admin/";

    private static HttpClient Start(string permissions = "ManageSecrets,ViewSecrets", string root = null)
        => new WebApplicationFactory<Program>()
            .WithWebHostBuilder(builder => builder
                .UseSetting("contentRoot", root ?? Directory.CreateTempSubdirectory().FullName)
                .UseSetting("Permissions", permissions))
            .CreateClient(new() { AllowAutoRedirect = false });

    private static async Task<string> Post(HttpClient client, string url, string form)
        => await (await client.PostAsync(url, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded"))).Content.ReadAsStringAsync();

    [Fact]
    public async Task SecretsPageWarnsOfExpiredSecretsAndOffersTypesToManagers()
    {
        var root = Directory.CreateTempSubdirectory().FullName;
        var client = Start(root: root);
        foreach (var days in new[] { -2, -1, 5 })
        {
            await Post(client, Admin + "Create", $"Type=TextSecret&Name=S{days}&ExpirationDate={DateTime.UtcNow.AddDays(days):yyyy-MM-dd}");
        }

        var page = await client.GetStringAsync(Admin);
        Assert.Contains("Secrets expired: 2. Secrets that expire within 30 days: 1.", page);
        Assert.Contains("Create?type=TextSecret", page);
        Assert.DoesNotContain("Create?type=", await Start("ViewSecrets", root).GetStringAsync(Admin));
        Assert.Equal(HttpStatusCode.Redirect, (await Start("", root).GetAsync(Admin)).StatusCode);
    }

    [Fact]
    public async Task CreatedSecretIsOfferedAndItsNameCannotBeTakenAgain()
    {
        var client = Start();
        await Post(client, Admin + "Create", "Type=TextSecret&Name=Smtp&value=x");
        Assert.Contains("<option value=\"Smtp\">Smtp</option>", await client.GetStringAsync(Admin + "SelectOptions?type=TextSecret"));
        Assert.Contains("A secret with this name already exists.", await Post(client, Admin + "Create", "Type=TextSecret&Name=Smtp&value=y"));
    }

    [Fact]
    public async Task FeatureUsesTheValueKeptInPlaceOrTheSelectedSecret()
    {
        var client = Start();
        Assert.Contains("Enter a value.", await Post(client, "/Example", "ApiKey.Source=InPlace"));
        await Post(client, "/Example", "ApiKey.Source=InPlace&ApiKey.Value=in-place-1");
        Assert.Equal("in-place-1", await client.GetStringAsync("/Example/Value"));

        await Post(client, Admin + "Create", "Type=TextSecret&Name=Shared&value=from-secret");
        await Post(client, "/Example", "ApiKey.Source=ExternalSecret&ApiKey.SecretName=Shared");
        Assert.Equal("from-secret", await client.GetStringAsync("/Example/Value"));
    }
}
