/*
 * Model for the secrets list: one page of secrets, its pager, the expiry counts and the types that
 * can be created.
 */
using OrchardCore.Navigation;

namespace OrchardCore.Secrets.ViewModels;

public sealed class SecretIndexViewModel
{
    public IReadOnlyList<Secret> Secrets { get; set; }

    public Pager Pager { get; set; }

    public int ExpiredCount { get; set; }

    public int ExpiringCount { get; set; }

    public IEnumerable<SecretType> AvailableTypes { get; set; }
}
