/*
 * Declares the single permission for managing shared links, given to Administrator by default.
 */
namespace OrchardCore.DataPipelines.SharedLinks;

public sealed class SharedLinkPermissionsProvider : IPermissionProvider
{
    public static readonly Permission ManageSharedLinks = new("ManageSharedLinks", "Manage shared links");

    public IEnumerable<PermissionStereotype> GetDefaultStereotypes()
        => [new("Administrator", [ManageSharedLinks])];
}
