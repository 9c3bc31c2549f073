/*
 * Registers SecretStore as a singleton, so all requests share its file lock.
 */
namespace OrchardCore.Secrets;

public sealed class Startup
{
    public void ConfigureServices(IServiceCollection services) => services.AddSingleton<SecretStore>();
}
