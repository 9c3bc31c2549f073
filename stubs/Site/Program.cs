// Stands in for the host that loads the module: it starts the module, plays the signed-in user and holds one example feature.
using System.Security.Claims;
using Microsoft.AspNetCore.Authentication.Cookies;
using OrchardCore.Secrets;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddControllersWithViews().AddViewLocalization();
builder.Services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme).AddCookie();
builder.Services.AddSingleton<ExampleSettings>();
builder.Services.AddSingleton<ISecretInputSettings>(services => services.GetRequiredService<ExampleSettings>());
new Startup().ConfigureServices(builder.Services);

var app = builder.Build();
var permissions = (app.Configuration["Permissions"] ?? "ManageSecrets,ViewSecrets").Split(',', StringSplitOptions.RemoveEmptyEntries);

app.Use((context, next) =>
{
    context.User = new ClaimsPrincipal(new ClaimsIdentity(permissions.Select(permission => new Claim("Permission", permission)), "Site"));
    return next();
});
app.MapControllerRoute("areas", "{area:exists}/{controller}/{action=Index}");
app.MapControllerRoute("default", "{controller=Example}/{action=Index}");
app.Run();
