// Stand-in: the host's Razor page.
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Routing;
using OrchardCore.Navigation;

namespace OrchardCore.DisplayManagement.Razor;

public abstract class RazorPage<TModel> : Microsoft.AspNetCore.Mvc.Razor.RazorPage<TModel>
{
    private IViewLocalizer _localizer;

    public IViewLocalizer T => _localizer ??= Contextualize(Context.RequestServices.GetRequiredService<IViewLocalizer>());

    public dynamic New => Context.RequestServices.GetRequiredService<IShapeFactory>();

    public async Task<IHtmlContent> DisplayAsync(object shape)
    {
        var displayed = (Shape)shape;
        var html = Contextualize(Context.RequestServices.GetRequiredService<IHtmlHelper>());
        var content = new HtmlContentBuilder();
        switch (displayed.Type)
        {
            case null:
                foreach (var item in displayed.Items)
                {
                    content.AppendHtml(await DisplayAsync(item));
                }
                return content;

            case "Timespan":
                // Prints the Utc value in the sortable "u" format; OrchardCore's Timespan shape
                // prints the elapsed time in words instead.
                return content.Append(((DateTime)displayed.Properties["Utc"]).ToString("u"));

            case "Pager":
                var (pager, totalItemCount, routeData) = ((Pager, int, object))displayed.Model;
                // Only Previous and Next links appear, with none of the numbered pages that
                // OrchardCore's pager shows.
                foreach (var (page, text) in new[] { (pager.Page - 1, "Previous"), (pager.Page + 1, "Next") })
                {
                    if (page >= 1 && (page - 1) * pager.PageSize < totalItemCount)
                    {
                        var routeValues = new RouteValueDictionary(routeData) { ["page"] = page };
                        content.AppendHtml(html.ActionLink(T[text].Value, null, routeValues)).Append(" ");
                    }
                }
                return content;

            default:
                var viewData = new ViewDataDictionary(ViewData) { TemplateInfo = { HtmlFieldPrefix = displayed.Prefix } };
                return await html.PartialAsync(displayed.Type.Replace('_', '.'), displayed.Model, viewData);
        }
    }

    private TService Contextualize<TService>(TService service)
    {
        ((IViewContextAware)service).Contextualize(ViewContext);
        return service;
    }
}
