/*
 * Admin pages that list shared links and revoke one. Each action checks ManageSharedLinks itself
 * and returns Forbid otherwise.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using OrchardCore.Admin;

namespace OrchardCore.DataPipelines.SharedLinks;

[Admin]
public sealed class SharedLinksController(ISharedLinkManager sharedLinkManager, IAuthorizationService authorizationService) : Controller
{
    public async Task<IActionResult> Index()
    {
        if (!await authorizationService.AuthorizeAsync(User, SharedLinkPermissionsProvider.ManageSharedLinks))
        {
            return Forbid();
        }

        // Links are listed newest first, in the order ListAsync returns them.
        return View(await sharedLinkManager.ListAsync());
    }

    [HttpPost]
    public async Task<IActionResult> Revoke(string linkId)
    {
        if (!await authorizationService.AuthorizeAsync(User, SharedLinkPermissionsProvider.ManageSharedLinks))
        {
            return Forbid();
        }

        // Revoking an unknown or already revoked link changes nothing, and the user returns to the
        // list either way.
        await sharedLinkManager.RevokeAsync(linkId);
        return RedirectToAction(nameof(Index));
    }
}
