/*
 * Declares the permissions to manage and to run pipelines, and gives both to the Administrator
 * role by default.
 */
namespace OrchardCore.DataPipelines.Services;

public sealed class DataPipelinePermissionsProvider : IPermissionProvider
{
    public static readonly Permission ManageDataPipelines = new("ManageDataPipelines", "Manage data pipelines");

    /// <summary>
    /// Kept apart from Manage so that a user can queue and cancel runs without editing pipelines.
    /// </summary>
    public static readonly Permission RunDataPipelines = new("RunDataPipelines", "Run data pipelines");

    public IEnumerable<PermissionStereotype> GetDefaultStereotypes()
        => [new("Administrator", [ManageDataPipelines, RunDataPipelines])];
}
