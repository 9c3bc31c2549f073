// Stands in for the host's permission check.
using System.Security.Claims;
using OrchardCore.Security.Permissions;

namespace Microsoft.AspNetCore.Authorization;

public static class PermissionAuthorizationServiceExtensions
{
    /// <summary>
    /// Only an exact Permission claim passes here; Orchard Core also honors implied permissions.
    /// </summary>
    public static async Task<bool> AuthorizeAsync(this IAuthorizationService service, ClaimsPrincipal user, Permission permission)
        => (await service.AuthorizeAsync(user, null, new Infrastructure.ClaimsAuthorizationRequirement("Permission", [permission.Name]))).Succeeded;
}
