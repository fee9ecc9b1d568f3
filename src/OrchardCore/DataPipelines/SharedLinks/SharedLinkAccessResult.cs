/*
 * Outcome of SharedLinkManager.OpenAsync: Allow, or the reason given for refusing.
 */
namespace OrchardCore.DataPipelines.SharedLinks;

public enum SharedLinkAccessResult
{
    Allow,
    NotFound,
    TokenMismatch,
    Expired,
    UseCountExceeded,
    NotAuthorized,
}
