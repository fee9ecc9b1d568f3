// Stand-in: the host's zone tag helper, rendering in place.
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace OrchardCore.DisplayManagement.TagHelpers;

public sealed class ZoneTagHelper : TagHelper
{
    public string Name { get; set; }

    public override void Process(TagHelperContext context, TagHelperOutput output) => output.TagName = null;
}
