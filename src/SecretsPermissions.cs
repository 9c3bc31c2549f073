/*
 * The permissions the controllers check: ViewSecrets to list and pick secrets, and ManageSecrets
 * to create secrets and migrate credentials.
 */
using OrchardCore.Security.Permissions;

namespace OrchardCore.Secrets;

public static class SecretsPermissions
{
    public static readonly Permission ManageSecrets = new(nameof(ManageSecrets));

    public static readonly Permission ViewSecrets = new(nameof(ViewSecrets));
}
