// Stand-in: the host's breadcrumb.
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.TagHelpers;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace OrchardCore.Navigation.TagHelpers;

public sealed class BreadcrumbTagHelper : TagHelper
{
    public string Name { get; set; }

    public IHtmlContent Title { get; set; }

    public override void Process(TagHelperContext context, TagHelperOutput output)
    {
        output.TagName = "nav";
        output.PostContent.AppendHtml(Title);
    }
}

public sealed class BreadcrumbItemTagHelper(IHtmlGenerator generator) : AnchorTagHelper(generator)
{
    public override void Process(TagHelperContext context, TagHelperOutput output)
    {
        output.TagName = "a";
        base.Process(context, output);
        output.PostElement.AppendHtml(" / ");
    }
}
