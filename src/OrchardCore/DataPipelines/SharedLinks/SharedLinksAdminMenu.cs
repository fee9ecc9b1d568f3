/*
 * Adds a Shared Links entry under Tools in the admin menu. It points to
 * SharedLinksController.Index and is shown only to users with ManageSharedLinks.
 */
using Microsoft.Extensions.Localization;

namespace OrchardCore.DataPipelines.SharedLinks;

public sealed class SharedLinksAdminMenu(IStringLocalizer<SharedLinksAdminMenu> localizer) : INavigationProvider
{
    public Task BuildNavigationAsync(string name, NavigationBuilder builder)
    {
        if (name == "admin")
        {
            // The area value routes the link to this module's controller.
            builder.Add(localizer["Tools"], tools => tools
                .Add(localizer["Shared Links"], item => item
                    .Action("Index", "SharedLinks", new { area = "OrchardCore.DataPipelines" })
                    .Permission(SharedLinkPermissionsProvider.ManageSharedLinks)));
        }

        return Task.CompletedTask;
    }
}
