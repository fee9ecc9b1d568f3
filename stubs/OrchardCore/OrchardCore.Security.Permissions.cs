// Stand-in: the host's permissions.
namespace OrchardCore.Security.Permissions;

public sealed record Permission(string Name, string Description);

public sealed record PermissionStereotype(string Name, IEnumerable<Permission> Permissions);

public interface IPermissionProvider
{
    IEnumerable<PermissionStereotype> GetDefaultStereotypes();
}

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddPermissionProvider<T>(this IServiceCollection services)
        where T : class, IPermissionProvider
        => services.AddScoped<IPermissionProvider, T>();
}
