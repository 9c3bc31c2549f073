// Stands in for the host's pager.
namespace OrchardCore.Navigation;

public sealed class Pager
{
    public int Page { get; set; }

    public int PageSize { get; set; }

    public int TotalItemCount { get; set; }
}
