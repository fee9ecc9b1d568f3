/*
 * Adds Tools > Data Pipelines to the admin menu, with links to the pipeline list and to the run
 * history.
 */
using Microsoft.Extensions.Localization;

namespace OrchardCore.DataPipelines.Services;

public sealed class DataPipelinesAdminMenu(IStringLocalizer<DataPipelinesAdminMenu> localizer) : INavigationProvider
{
    public Task BuildNavigationAsync(string name, NavigationBuilder builder)
    {
        // Menus other than admin are left untouched.
        if (name == "admin")
        {
            var area = new { area = "OrchardCore.DataPipelines" };
            // Both entries need ManageDataPipelines, which AdminController also requires for Index
            // and Runs. A user with only RunDataPipelines sees neither entry.
            builder.Add(localizer["Tools"], tools => tools
                .Add(localizer["Data Pipelines"], pipelines => pipelines
                    .Add(localizer["Pipelines"], item => item.Action("Index", "Admin", area).Permission(DataPipelinePermissionsProvider.ManageDataPipelines))
                    .Add(localizer["Run History"], item => item.Action("Runs", "Admin", area).Permission(DataPipelinePermissionsProvider.ManageDataPipelines))));
        }

        return Task.CompletedTask;
    }
}
