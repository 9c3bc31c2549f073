// Stands in for the host's permission type.
namespace OrchardCore.Security.Permissions;

public sealed record Permission(string Name);
