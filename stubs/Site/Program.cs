// Stands in for the host: it starts the module, plays the signed-in user and holds one example feature.
using System.Security.Claims;
using OrchardCore.Secrets;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllersWithViews().AddViewLocalization();
builder.Services.AddAuthentication("Cookies").AddCookie();
var example = new ExampleSettings();
builder.Services.AddSingleton(example).AddSingleton<ISecretInputSettings>(example);
new Startup().ConfigureServices(builder.Services);

var app = builder.Build();
var permissions = (app.Configuration["Permissions"] ?? "ManageSecrets,ViewSecrets").Split(',', StringSplitOptions.RemoveEmptyEntries);
app.Use((context, next) =>
{
    // Each request's user gets one Permission claim per listed name, whatever the cookie holds.
    context.User = new ClaimsPrincipal(new ClaimsIdentity(permissions.Select(name => new Claim("Permission", name)), "Site"));
    return next();
});
app.MapControllerRoute("areas", "{area:exists}/{controller}/{action=Index}");
app.MapControllerRoute("default", "{controller=Example}/{action=Index}");
app.Run();
