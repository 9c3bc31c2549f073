// Stands in for the host's permission check: the user holds a claim of type Permission with the permission's name.
using System.Security.Claims;
using Microsoft.AspNetCore.Authorization.Infrastructure;
using OrchardCore.Security.Permissions;

namespace Microsoft.AspNetCore.Authorization;

public static class PermissionAuthorizationServiceExtensions
{
    public static async Task<bool> AuthorizeAsync(this IAuthorizationService service, ClaimsPrincipal user, Permission permission)
        => (await service.AuthorizeAsync(user, null, new ClaimsAuthorizationRequirement("Permission", [permission.Name]))).Succeeded;
}
