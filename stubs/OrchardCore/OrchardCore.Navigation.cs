// Stand-in: the host's admin menu and pager.
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Localization;
using OrchardCore.Security.Permissions;

namespace OrchardCore.Navigation;

public interface INavigationProvider
{
    Task BuildNavigationAsync(string name, NavigationBuilder builder);
}

public class NavigationBuilder
{
    public List<NavigationItemBuilder> Items { get; } = [];

    // One caption's items merge, so that providers share one Tools menu.
    public NavigationBuilder Add(LocalizedString caption, Action<NavigationItemBuilder> itemBuilder)
    {
        var item = Items.Find(item => item.Caption.Value == caption.Value);
        if (item is null)
        {
            Items.Add(item = new NavigationItemBuilder(caption));
        }
        itemBuilder(item);
        return this;
    }
}

public sealed class NavigationItemBuilder(LocalizedString caption) : NavigationBuilder
{
    public LocalizedString Caption { get; } = caption;

    public RouteValueDictionary RouteValues { get; private set; }

    public NavigationItemBuilder Action(string action, string controller, object routeValues)
    {
        RouteValues = new(routeValues) { ["action"] = action, ["controller"] = controller };
        return this;
    }

    /// <summary>
    /// The permission is dropped, so every item shows to every user; OrchardCore hides items the
    /// user lacks the permission for.
    /// </summary>
    public NavigationItemBuilder Permission(Permission permission) => this;
}

public sealed class PagerParameters
{
    public int? Page { get; set; }

    public int? PageSize { get; set; }
}

public sealed class Pager(PagerParameters pagerParameters, int defaultPageSize)
{
    public int Page { get; } = pagerParameters.Page ?? 1;

    public int PageSize { get; } = pagerParameters.PageSize ?? defaultPageSize;

    public int GetStartIndex() => (Page - 1) * PageSize;
}

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddNavigationProvider<T>(this IServiceCollection services)
        where T : class, INavigationProvider
        => services.AddScoped<INavigationProvider, T>();
}
