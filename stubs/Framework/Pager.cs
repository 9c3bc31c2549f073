// Stands in for the host's pager.
namespace OrchardCore.Navigation;

public sealed record Pager(int Page, int PageSize, int TotalItemCount);
