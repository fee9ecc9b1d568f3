// Stand-in: the host's plural localization.
namespace Microsoft.AspNetCore.Mvc.Localization;

public static class PluralLocalizerExtensions
{
    /// <summary>
    /// Picks singular only for a count of 1, whatever the culture's plural rules.
    /// </summary>
    public static LocalizedHtmlString Plural(this IHtmlLocalizer localizer, int count, string singular, string plural)
        => localizer[count == 1 ? singular : plural, count];
}
