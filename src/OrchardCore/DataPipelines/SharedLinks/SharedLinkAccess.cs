/*
 * Creates random bearer tokens for shared links, keeps only their SHA-256 hex digest, and checks
 * an incoming token and user against a link. The checks run in a fixed order, and the first
 * failure is the result: missing link, token, revocation or expiry, use count, then recipient.
 */
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.WebUtilities;

namespace OrchardCore.DataPipelines.SharedLinks;

public static class SharedLinkAccess
{
    /// <summary>
    /// Returns 32 random bytes as unpadded Base64Url text, a 43-character token that can go in a
    /// URL.
    /// </summary>
    public static string CreateToken()
        => WebEncoders.Base64UrlEncode(RandomNumberGenerator.GetBytes(32));

    public static string Hash(string token)
        => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(token ?? string.Empty)));

    public static SharedLinkAccessResult Check(SharedLink link, string token, ClaimsPrincipal user, DateTime utcNow)
    {
        if (link is null)
        {
            return SharedLinkAccessResult.NotFound;
        }

        if (string.IsNullOrEmpty(token))
        {
            return SharedLinkAccessResult.TokenMismatch;
        }

        var expected = Convert.FromHexString(link.TokenHash ?? string.Empty);
        var actual = SHA256.HashData(Encoding.UTF8.GetBytes(token));

        // Compares the digests in fixed time; a stored hash of the wrong length fails here.
        if (expected.Length != actual.Length || !CryptographicOperations.FixedTimeEquals(expected, actual))
        {
            return SharedLinkAccessResult.TokenMismatch;
        }

        // A revoked link reports Expired, and a link whose expiry equals utcNow is already
        // expired.
        if (link.RevokedUtc is not null || link.ExpiresUtc <= utcNow)
        {
            return SharedLinkAccessResult.Expired;
        }

        if (link.IsUsedUp)
        {
            return SharedLinkAccessResult.UseCountExceeded;
        }

        var userId = user?.FindFirstValue(ClaimTypes.NameIdentifier);
        // The caller must be signed in and appear among the recipients by exact, case-sensitive
        // user id.
        if (string.IsNullOrEmpty(userId) || !link.RecipientUserIds.Contains(userId, StringComparer.Ordinal))
        {
            return SharedLinkAccessResult.NotAuthorized;
        }

        return SharedLinkAccessResult.Allow;
    }
}
