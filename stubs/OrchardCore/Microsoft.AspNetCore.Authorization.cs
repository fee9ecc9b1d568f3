// Stand-in: the host's permission check.
using System.Security.Claims;
using OrchardCore.Security.Permissions;

namespace Microsoft.AspNetCore.Authorization;

public static class PermissionAuthorizationExtensions
{
    public static async Task<bool> AuthorizeAsync(this IAuthorizationService service, ClaimsPrincipal user, Permission permission)
        => (await service.AuthorizeAsync(user, null, new PermissionRequirement(permission))).Succeeded;
}

public sealed record PermissionRequirement(Permission Permission) : IAuthorizationRequirement;

public sealed class PermissionHandler(IEnumerable<IPermissionProvider> permissionProviders) : AuthorizationHandler<PermissionRequirement>
{
    protected override Task HandleRequirementAsync(AuthorizationHandlerContext context, PermissionRequirement requirement)
    {
        // Only default stereotypes that match a user role grant here; OrchardCore also honours
        // implied permissions and edited roles.
        if (permissionProviders.SelectMany(provider => provider.GetDefaultStereotypes()).Any(stereotype =>
            context.User.IsInRole(stereotype.Name) && stereotype.Permissions.Contains(requirement.Permission)))
        {
            context.Succeed(requirement);
        }
        return Task.CompletedTask;
    }
}
