/*
 * Renders the admin page that lists data pipeline runs, either every run or only those of one
 * pipeline when Model.Pipeline is set, with a status filter dropdown, a search form, one list item
 * per run and a pager. ExecuteAsync writes the page from top to bottom, and the bodies of the
 * title zone and the filter form come from WriteTitleZoneAsync and WriteFilterFormAsync, which run
 * as child content of their tag helpers. Every tag helper follows the same order: begin a scope
 * (through the scope manager or BeginAnchor), set properties and attributes on the current
 * execution context, then call RenderTagHelperAsync, which writes the element and closes the
 * scope. The helper methods all work on the shared __tagHelperExecutionContext field and the last
 * created anchor tag helper, so each must be called between a Begin and its matching
 * RenderTagHelperAsync.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.Razor.Internal;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.TagHelpers;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.Hosting;
using Microsoft.AspNetCore.Razor.Runtime.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;
using OrchardCore.DataPipelines.Models;
using OrchardCore.DataPipelines.ViewModels;
using OrchardCore.DisplayManagement.TagHelpers;
using OrchardCore.Navigation.TagHelpers;

[assembly: RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Views_Admin_Runs), "mvc.1.0.view", "/Views/Admin/Runs.cshtml")]

namespace AspNetCoreGeneratedDocument
{
    /// <summary>
    /// Registered under the view path so the view engine resolves "/Views/Admin/Runs.cshtml" to
    /// this page, with DataPipelineRunsViewModel as its model.
    /// </summary>
    [RazorCompiledItemMetadata("Identifier", "/Views/Admin/Runs.cshtml")]
    [CreateNewOnMetadataUpdate]
    internal sealed class Views_Admin_Runs : OrchardCore.DisplayManagement.Razor.RazorPage<OrchardCore.DataPipelines.ViewModels.DataPipelineRunsViewModel>
    {
        /// <summary>
        /// Used only to name the tag helper in the exception thrown when its RouteValues dictionary
        /// is null.
        /// </summary>
        private const string AnchorTagHelperTypeName = "Microsoft.AspNetCore.Mvc.TagHelpers.AnchorTagHelper";
        private const string FormTagHelperTypeName = "Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper";

        /// <summary>
        /// Shared by every render of the page. Each helper reads the attribute's Value to set the
        /// matching tag helper property and also registers the same attribute on the execution
        /// context.
        /// </summary>
        private static readonly TagHelperAttribute BreadcrumbIndexAction = new TagHelperAttribute("action", "Index", HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute BreadcrumbAdminController = new TagHelperAttribute("controller", "Admin", HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute BreadcrumbArea = new TagHelperAttribute("area", "OrchardCore.DataPipelines", HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute BreadcrumbName = new TagHelperAttribute("name", "DataPipelinesRuns", HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute TitleZoneName = new TagHelperAttribute("Name", "Title", HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute RunsAction = new TagHelperAttribute("asp-action", "Runs", HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Gives pipelineId an explicit empty value instead of leaving it out; it is used only by
        /// the "See every pipeline" link.
        /// </summary>
        private static readonly TagHelperAttribute EmptyPipelineIdRouteValue = new TagHelperAttribute("asp-route-pipelineId", "", HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute EditAction = new TagHelperAttribute("asp-action", "Edit", HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute SecondaryButtonClass = new TagHelperAttribute("class", new HtmlString("btn btn-secondary"), HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute GetMethod = new TagHelperAttribute("method", "get", HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute RunAction = new TagHelperAttribute("asp-action", "Run", HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute PrimaryButtonClass = new TagHelperAttribute("class", new HtmlString("btn btn-primary btn-sm me-1"), HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute DropdownItemClass = new TagHelperAttribute("class", new HtmlString("dropdown-item btn-sm"), HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly TagHelperAttribute CancelRunAction = new TagHelperAttribute("asp-action", "CancelRun", HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Put only on the cancel link, together with the data-title, data-message, data-ok-text
        /// and data-cancel-text attributes added in ExecuteAsync.
        /// </summary>
        private static readonly TagHelperAttribute UnsafeUrlAttribute = new TagHelperAttribute("data-url-af", new HtmlString("UnsafeUrl"), HtmlAttributeValueStyle.DoubleQuotes);

        /// <summary>
        /// Points at the element currently being built. Each Begin replaces it and each End in
        /// RenderTagHelperAsync restores the enclosing element's context, which is what lets the
        /// breadcrumb be built inside the zone's child content.
        /// </summary>
        private TagHelperExecutionContext __tagHelperExecutionContext;
        private TagHelperScopeManager __backed__tagHelperScopeManager;
        private ZoneTagHelper __OrchardCore_DisplayManagement_TagHelpers_ZoneTagHelper;
        private BreadcrumbTagHelper __OrchardCore_Navigation_TagHelpers_BreadcrumbTagHelper;
        private BreadcrumbItemTagHelper __OrchardCore_Navigation_TagHelpers_BreadcrumbItemTagHelper;
        private FormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper;
        private RenderAtEndOfFormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper;
        /// <summary>
        /// Holds the anchor tag helper most recently made by BeginAnchor; SetAnchorAction and the
        /// AddRouteValue calls write to it, so they are only valid after BeginAnchor.
        /// </summary>
        private AnchorTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper;
        /// <summary>
        /// One runner serves every tag helper on the page, run in turn by RenderTagHelperAsync.
        /// </summary>
        private TagHelperRunner __tagHelperRunner = new TagHelperRunner();

        private TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                // Created on first use and bound to this page's writing scopes, so tag helper
                // child content is written into a buffer rather than straight to the response.
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }

        [RazorInject]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }

        [RazorInject]
        public IUrlHelper Url { get; private set; }

        [RazorInject]
        public IViewComponentHelper Component { get; private set; }

        [RazorInject]
        public IJsonHelper Json { get; private set; }

        /// <summary>
        /// Used by AddLocalizedHtmlAttribute to wrap already rendered text with Raw.
        /// </summary>
        [RazorInject]
        public IHtmlHelper<DataPipelineRunsViewModel> Html { get; private set; }

        /// <summary>
        /// Writes the page in order: title zone, filter form, header row with counts and status
        /// dropdown, empty-state message, one item per run, then the pager.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            // Every DataPipelineRunStatus value in declaration order; each one becomes a dropdown
            // entry below.
            var statuses = Enum.GetValues<DataPipelineRunStatus>();

            WriteLiteral("\n");
            // The zone's body is not written here; WriteTitleZoneAsync is passed as child content
            // and runs when the zone tag helper asks for its content.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("zone", TagMode.StartTagAndEndTag, "c6abf793cce56ef3190ddf6fff74e869e735d2ce9c2b47b9bcc7c097f5683bc611399", WriteTitleZoneAsync);
            __OrchardCore_DisplayManagement_TagHelpers_ZoneTagHelper = CreateTagHelper<ZoneTagHelper>();
            __tagHelperExecutionContext.Add(__OrchardCore_DisplayManagement_TagHelpers_ZoneTagHelper);
            __OrchardCore_DisplayManagement_TagHelpers_ZoneTagHelper.Name = (string)TitleZoneName.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(TitleZoneName);
            await RenderTagHelperAsync();
            WriteLiteral("\n\n");

            // The filter form targets the Runs action with the current pipelineId and uses GET, so
            // the q and status fields its body writes end up in the query string.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("form", TagMode.StartTagAndEndTag, "c6abf793cce56ef3190ddf6fff74e869e735d2ce9c2b47b9bcc7c097f5683bc616801", WriteFilterFormAsync);
            __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper = CreateTagHelper<FormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper = CreateTagHelper<RenderAtEndOfFormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper.Action = (string)RunsAction.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(RunsAction);
            // With no pipeline selected the value passed is null.
            AddRouteValue(__Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper.RouteValues, FormTagHelperTypeName, "pipelineId", Model.Pipeline?.PipelineId);
            __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper.Method = (string)GetMethod.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(GetMethod);
            await RenderTagHelperAsync();

            WriteLiteral("\n\n<ul class=\"list-group\">\n    <li class=\"list-group-item text-bg-theme\">\n        <div class=\"row gx-3 align-items-center\">\n            <div class=\"col\">\n                ");
            // T.Plural chooses the form by count: one run on the page out of 25 in total reads "1
            // item / 25 items in total".
            Write(T.Plural(Model.Runs.Count, "{0} item", "{0} items"));
            WriteLiteral("<span class=\"text-muted\">");
            Write(T.Plural(Model.TotalCount, " / {0} item in total", " / {0} items in total"));
            WriteLiteral("</span>\n            </div>\n            <div class=\"col-auto\">\n                <div class=\"dropdown\">\n                    <button class=\"btn btn-sm dropdown-toggle\" type=\"button\" data-bs-toggle=\"dropdown\" aria-expanded=\"false\" data-dp-status-filter>\n                        ");
            // The toggle shows the localized name of the selected status, or the word "Status"
            // when no status filter is set.
            Write(Model.Status is DataPipelineRunStatus selectedStatus ? T[selectedStatus.ToString()] : T["Status"]);
            WriteLiteral("\n                    </button>\n                    <ul class=\"dropdown-menu dropdown-menu-end\">\n                        <li>");

            // Keeps pipelineId and q but sets no status, so following it clears only the status
            // filter; it is marked active when Model.Status is null.
            BeginAnchor("c6abf793cce56ef3190ddf6fff74e869e735d2ce9c2b47b9bcc7c097f5683bc630461", () =>
            {
                Write(T["Every status"]);
                return Task.CompletedTask;
            });
            AddDropdownItemClass(Model.Status is null);
            SetAnchorAction(RunsAction);
            AddRouteValue(__Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper.RouteValues, AnchorTagHelperTypeName, "pipelineId", Model.Pipeline?.PipelineId);
            AddRouteValue(__Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper.RouteValues, AnchorTagHelperTypeName, "q", Model.Search);
            await RenderTagHelperAsync();
            WriteLiteral("</li>\n");

            // Each entry keeps pipelineId and the search text and adds its own status, so changing
            // status does not lose the other filters; the entry equal to Model.Status gets the
            // active class.
            foreach (var status in statuses)
            {
                WriteLiteral("                            <li>");
                BeginAnchor("c6abf793cce56ef3190ddf6fff74e869e735d2ce9c2b47b9bcc7c097f5683bc634540", () =>
                {
                    Write(T[status.ToString()]);
                    return Task.CompletedTask;
                });
                AddDropdownItemClass(Model.Status == status);
                SetAnchorAction(RunsAction);
                AddRouteValue(__Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper.RouteValues, AnchorTagHelperTypeName, "pipelineId", Model.Pipeline?.PipelineId);
                AddRouteValue(__Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper.RouteValues, AnchorTagHelperTypeName, "q", Model.Search);
                AddRouteValue(__Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper.RouteValues, AnchorTagHelperTypeName, "status", status);
                await RenderTagHelperAsync();
                WriteLiteral("</li>\n");
            }

            WriteLiteral("                    </ul>\n                </div>\n            </div>\n        </div>\n    </li>\n\n");

            // Tells an empty history apart from an empty filtered result: a blank or
            // whitespace-only search with no status counts as unfiltered.
            if (Model.Runs.Count == 0)
            {
                WriteLiteral("        <li class=\"list-group-item\">\n            <div class=\"alert alert-info mb-0\" role=\"alert\">\n");
                if (string.IsNullOrWhiteSpace(Model.Search) && Model.Status is null)
                {
                    Write(T["<strong>Nothing here!</strong> No pipeline ran yet."]);
                }
                else
                {
                    Write(T["<strong>Nothing here!</strong> No run matches your search."]);
                }
                WriteLiteral("            </div>\n        </li>\n");
            }

            WriteLiteral("\n");

            // Each run is one list item that carries its RunId as data-run-id.
            foreach (var run in Model.Runs)
            {
                WriteLiteral("        <li class=\"list-group-item\" data-run-id=\"");
                Write(run.RunId);
                WriteLiteral("\">\n            <div class=\"row\">\n                <div class=\"col-lg col-12 d-flex align-items-center\">\n                    <div class=\"d-flex flex-column flex-md-row flex-wrap align-items-md-center gap-1\">\n                        <div class=\"me-2\">\n                            ");

                // The pipeline name links to the Run action for this run, the same target as the
                // Details button below.
                BeginAnchor("c6abf793cce56ef3190ddf6fff74e869e735d2ce9c2b47b9bcc7c097f5683bc642253", () =>
                {
                    Write(run.PipelineName);
                    return Task.CompletedTask;
                });
                SetAnchorAction(RunAction);
                AddRouteValue(__Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper.RouteValues, AnchorTagHelperTypeName, "runId", run.RunId);
                await RenderTagHelperAsync();

                WriteLiteral("\n                        </div>\n                        <div>\n                            <span class=\"badge ta-badge fw-normal\"><i");
                // The icon class comes from DataPipelineRunStatusDisplay.GetIcon for the run's
                // status.
                WriteHtmlAttribute("class", DataPipelineRunStatusDisplay.GetIcon(run.Status));
                WriteLiteral(" aria-hidden=\"true\"></i> ");
                Write(T[run.Status.ToString()]);
                WriteLiteral("</span>\n                            <span class=\"badge ta-badge fw-normal\"");
                WriteHtmlAttribute("title", T["The version that ran"]);
                WriteLiteral("><i class=\"fa-solid fa-code-branch text-secondary\" aria-hidden=\"true\"></i> ");
                Write(T["Version {0}", run.VersionNumber]);
                WriteLiteral("</span>\n                            <span class=\"badge ta-badge fw-normal\"");
                WriteHtmlAttribute("title", T["Queued"]);
                WriteLiteral("><i class=\"fa-solid fa-calendar text-secondary\" aria-hidden=\"true\"></i> <time");
                // The machine-readable datetime uses the round-trip "o" format, while the visible
                // text comes from the Timespan shape built from the same QueuedUtc.
                WriteHtmlAttribute("datetime", run.QueuedUtc.ToString("o"));
                WriteLiteral(">");
                Write(await DisplayAsync(await New.Timespan(Utc: run.QueuedUtc)));
                WriteLiteral("</time></span>\n");

                // Duration is shown only when both timestamps are set: a run completed 12.34
                // seconds after it started shows TotalSeconds 12.34 formatted with N1 as "12.3 s".
                if (run.CompletedUtc is DateTime completedUtc && run.StartedUtc is DateTime startedUtc)
                {
                    WriteLiteral("                                <span class=\"badge ta-badge fw-normal\"");
                    WriteHtmlAttribute("title", T["Duration"]);
                    WriteLiteral("><i class=\"fa-solid fa-stopwatch text-secondary\" aria-hidden=\"true\"></i> ");
                    Write(T["{0:N1} s", (completedUtc - startedUtc).TotalSeconds]);
                    WriteLiteral("</span>\n");
                }

                WriteLiteral("                            <span class=\"badge ta-badge fw-normal\"");
                WriteHtmlAttribute("title", T["Started by"]);
                WriteLiteral("><i class=\"fa-solid fa-play text-secondary\" aria-hidden=\"true\"></i> ");
                Write(run.Trigger);
                // TriggeredBy is appended after a middle dot only when it is non-empty, so an
                // anonymous trigger shows the trigger alone.
                Write(string.IsNullOrEmpty(run.TriggeredBy) ? string.Empty : " · " + run.TriggeredBy);
                WriteLiteral("</span>\n                        </div>\n                    </div>\n                </div>\n                <div class=\"col-lg-auto col-12 d-flex justify-content-end align-items-center\">\n                    ");

                BeginAnchor("c6abf793cce56ef3190ddf6fff74e869e735d2ce9c2b47b9bcc7c097f5683bc650548", () =>
                {
                    Write(T["Details"]);
                    return Task.CompletedTask;
                });
                SetAnchorAction(RunAction);
                AddRouteValue(__Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper.RouteValues, AnchorTagHelperTypeName, "runId", run.RunId);
                __tagHelperExecutionContext.AddHtmlAttribute(PrimaryButtonClass);
                await RenderTagHelperAsync();

                WriteLiteral("\n                    <div class=\"btn-group\"");
                WriteHtmlAttribute("title", T["Actions"]);
                WriteLiteral(">\n                        <button type=\"button\" class=\"btn btn-sm btn-secondary dropdown-toggle actions\" data-bs-toggle=\"dropdown\" aria-haspopup=\"true\" aria-expanded=\"false\">\n                            <span>");
                Write(T["Actions"]);
                WriteLiteral("</span>\n                        </button>\n                        <div class=\"actions-menu dropdown-menu dropdown-menu-end\">\n                            ");

                BeginAnchor("c6abf793cce56ef3190ddf6fff74e869e735d2ce9c2b47b9bcc7c097f5683bc654120", () =>
                {
                    Write(T["Open the pipeline"]);
                    return Task.CompletedTask;
                });
                SetAnchorAction(EditAction);
                // Opens the editor of this run's own pipeline, using run.PipelineId rather than
                // Model.Pipeline.
                AddRouteValue(__Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper.RouteValues, AnchorTagHelperTypeName, "pipelineId", run.PipelineId);
                __tagHelperExecutionContext.AddHtmlAttribute(DropdownItemClass);
                await RenderTagHelperAsync();
                WriteLiteral("\n");

                // The per-pipeline history link is offered only in the all-pipelines view; when
                // one pipeline is already selected the page shows its history.
                if (Model.Pipeline is null)
                {
                    WriteLiteral("                                ");
                    BeginAnchor("c6abf793cce56ef3190ddf6fff74e869e735d2ce9c2b47b9bcc7c097f5683bc656931", () =>
                    {
                        Write(T["Run history of the pipeline"]);
                        return Task.CompletedTask;
                    });
                    SetAnchorAction(RunsAction);
                    AddRouteValue(__Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper.RouteValues, AnchorTagHelperTypeName, "pipelineId", run.PipelineId);
                    __tagHelperExecutionContext.AddHtmlAttribute(DropdownItemClass);
                    await RenderTagHelperAsync();
                    WriteLiteral("\n");
                }

                // Cancel appears only when the model's CanRun flag is set and the run has not
                // completed; the divider is written only with it.
                if (Model.CanRun && !run.IsCompleted)
                {
                    WriteLiteral("                                <div class=\"dropdown-divider\"></div>\n                                ");
                    BeginAnchor("c6abf793cce56ef3190ddf6fff74e869e735d2ce9c2b47b9bcc7c097f5683bc660061", () =>
                    {
                        Write(T["Cancel the run"]);
                        return Task.CompletedTask;
                    });
                    SetAnchorAction(CancelRunAction);
                    // The cancel link carries only the runId; its confirmation texts are added as
                    // plain HTML attributes so they are copied to the rendered anchor.
                    AddRouteValue(__Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper.RouteValues, AnchorTagHelperTypeName, "runId", run.RunId);
                    __tagHelperExecutionContext.AddHtmlAttribute(DropdownItemClass);
                    __tagHelperExecutionContext.AddHtmlAttribute(UnsafeUrlAttribute);
                    AddLocalizedHtmlAttribute("data-title", T["Cancel the run"]);
                    AddLocalizedHtmlAttribute("data-message", T["Cancel this run?"]);
                    AddLocalizedHtmlAttribute("data-ok-text", T["Yes"]);
                    AddLocalizedHtmlAttribute("data-cancel-text", T["No"]);
                    await RenderTagHelperAsync();
                    WriteLiteral("\n");
                }

                WriteLiteral("                        </div>\n                    </div>\n                </div>\n            </div>\n");

                // The error text is written with Write, so it is HTML-encoded, and the block is
                // skipped when Error is null or empty.
                if (!string.IsNullOrEmpty(run.Error))
                {
                    WriteLiteral("                <div class=\"text-danger small mt-1\">");
                    Write(run.Error);
                    WriteLiteral("</div>\n");
                }

                WriteLiteral("        </li>\n");
            }

            WriteLiteral("</ul>\n\n");
            // The pager shape from the model is displayed after the closing list tag.
            Write(await DisplayAsync(Model.Pager));
            WriteLiteral("\n\n");
        }

        /// <summary>
        /// Child content of the title zone: a breadcrumb with one item linking to the Index action
        /// of the Admin controller in the OrchardCore.DataPipelines area. The inner lambda is a
        /// nested scope, so its RenderTagHelperAsync restores the breadcrumb context before the
        /// breadcrumb's own properties are set below.
        /// </summary>
        private async Task WriteTitleZoneAsync()
        {
            WriteLiteral("\n    ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("breadcrumb", TagMode.StartTagAndEndTag, "c6abf793cce56ef3190ddf6fff74e869e735d2ce9c2b47b9bcc7c097f5683bc611682", async () =>
            {
                WriteLiteral("\n        ");
                __tagHelperExecutionContext = __tagHelperScopeManager.Begin("breadcrumb-item", TagMode.StartTagAndEndTag, "c6abf793cce56ef3190ddf6fff74e869e735d2ce9c2b47b9bcc7c097f5683bc611983", () =>
                {
                    Write(T["Data Pipelines"]);
                    return Task.CompletedTask;
                });
                __OrchardCore_Navigation_TagHelpers_BreadcrumbItemTagHelper = CreateTagHelper<BreadcrumbItemTagHelper>();
                __tagHelperExecutionContext.Add(__OrchardCore_Navigation_TagHelpers_BreadcrumbItemTagHelper);
                __OrchardCore_Navigation_TagHelpers_BreadcrumbItemTagHelper.Action = (string)BreadcrumbIndexAction.Value;
                __tagHelperExecutionContext.AddTagHelperAttribute(BreadcrumbIndexAction);
                __OrchardCore_Navigation_TagHelpers_BreadcrumbItemTagHelper.Controller = (string)BreadcrumbAdminController.Value;
                __tagHelperExecutionContext.AddTagHelperAttribute(BreadcrumbAdminController);
                __OrchardCore_Navigation_TagHelpers_BreadcrumbItemTagHelper.Area = (string)BreadcrumbArea.Value;
                __tagHelperExecutionContext.AddTagHelperAttribute(BreadcrumbArea);
                await RenderTagHelperAsync();
                WriteLiteral("\n    ");
            });
            __OrchardCore_Navigation_TagHelpers_BreadcrumbTagHelper = CreateTagHelper<BreadcrumbTagHelper>();
            __tagHelperExecutionContext.Add(__OrchardCore_Navigation_TagHelpers_BreadcrumbTagHelper);
            __OrchardCore_Navigation_TagHelpers_BreadcrumbTagHelper.Name = (string)BreadcrumbName.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(BreadcrumbName);
            // The title names the pipeline when one is selected and is also registered as the
            // "title" attribute with the same value.
            __OrchardCore_Navigation_TagHelpers_BreadcrumbTagHelper.Title = Model.Pipeline is null
                ? T["Run History"]
                : T["Run History of {0}", Model.Pipeline.Name];
            __tagHelperExecutionContext.AddTagHelperAttribute("title", __OrchardCore_Navigation_TagHelpers_BreadcrumbTagHelper.Title, HtmlAttributeValueStyle.DoubleQuotes);
            await RenderTagHelperAsync();
            WriteLiteral("\n");
        }

        /// <summary>
        /// Child content of the filter form. Without a selected pipeline it writes a search box
        /// named q; with one it writes a description, a "See every pipeline" link and an "Open the
        /// pipeline" button instead.
        /// </summary>
        private async Task WriteFilterFormAsync()
        {
            WriteLiteral("\n");
            // A set status is carried as a hidden field so submitting a new search keeps the
            // status filter.
            if (Model.Status is DataPipelineRunStatus status)
            {
                WriteLiteral("        <input type=\"hidden\" name=\"status\"");
                WriteHtmlAttribute("value", status);
                WriteLiteral(" />\n");
            }

            WriteLiteral("    <div class=\"card mb-3 text-bg-theme position-sticky action-bar\">\n        <div class=\"card-body\">\n            <div class=\"row gx-3\">\n                <div class=\"col\">\n");

            if (Model.Pipeline is null)
            {
                WriteLiteral("                        <div class=\"has-search\">\n                            <i class=\"fa-solid fa-search form-control-feedback\" aria-hidden=\"true\"></i>\n                            <input name=\"q\"");
                WriteHtmlAttribute("value", Model.Search);
                WriteLiteral(" class=\"form-control\"");
                WriteHtmlAttribute("placeholder", T["Search by pipeline"]);
                WriteLiteral(" type=\"search\"");
                WriteHtmlAttribute("aria-label", T["Search by pipeline"]);
                WriteLiteral(" autofocus />\n                        </div>\n");
            }
            else
            {
                WriteLiteral("                        <div class=\"form-control-plaintext\">\n                            ");
                Write(T["The runs of {0}, the most recent first.", Model.Pipeline.Name]);
                WriteLiteral("\n                            ");
                BeginAnchor("c6abf793cce56ef3190ddf6fff74e869e735d2ce9c2b47b9bcc7c097f5683bc620943", () =>
                {
                    Write(T["See every pipeline"]);
                    return Task.CompletedTask;
                });
                SetAnchorAction(RunsAction);
                // Same null check as AddRouteValue, but the fixed empty value is assigned directly
                // instead of being rendered through a buffer.
                if (__Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper.RouteValues == null)
                {
                    throw new InvalidOperationException(InvalidTagHelperIndexerAssignment("asp-route-pipelineId", AnchorTagHelperTypeName, "RouteValues"));
                }
                __Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper.RouteValues["pipelineId"] = (string)EmptyPipelineIdRouteValue.Value;
                __tagHelperExecutionContext.AddTagHelperAttribute(EmptyPipelineIdRouteValue);
                await RenderTagHelperAsync();
                WriteLiteral("\n                        </div>\n");
            }

            WriteLiteral("                </div>\n");

            if (Model.Pipeline is not null)
            {
                WriteLiteral("                    <div class=\"col-auto\">\n                        ");
                BeginAnchor("c6abf793cce56ef3190ddf6fff74e869e735d2ce9c2b47b9bcc7c097f5683bc623577", () =>
                {
                    Write(T["Open the pipeline"]);
                    return Task.CompletedTask;
                });
                SetAnchorAction(EditAction);
                AddRouteValue(__Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper.RouteValues, AnchorTagHelperTypeName, "pipelineId", Model.Pipeline.PipelineId);
                __tagHelperExecutionContext.AddHtmlAttribute(SecondaryButtonClass);
                await RenderTagHelperAsync();
                WriteLiteral("\n                    </div>\n");
            }

            WriteLiteral("            </div>\n        </div>\n    </div>\n");
        }

        /// <summary>
        /// Opens an anchor scope and creates a fresh AnchorTagHelper for it. The childContent
        /// callback is not run now; it runs when the tag helper asks for its content during
        /// RenderTagHelperAsync.
        /// </summary>
        private void BeginAnchor(string uniqueId, Func<Task> childContent)
        {
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("a", TagMode.StartTagAndEndTag, uniqueId, childContent);
            __Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper = CreateTagHelper<AnchorTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper);
        }

        /// <summary>
        /// Sets the anchor's Action and records the asp-action attribute on the current context; it
        /// assumes BeginAnchor has just run.
        /// </summary>
        private void SetAnchorAction(TagHelperAttribute action)
        {
            __Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper.Action = (string)action.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(action);
        }

        /// <summary>
        /// Renders the value to text by writing it into a tag helper attribute buffer, stores that
        /// text under key in routeValues and records it as an asp-route-key attribute. Throws
        /// InvalidOperationException when the tag helper exposes no RouteValues dictionary.
        /// </summary>
        private void AddRouteValue(IDictionary<string, string> routeValues, string tagHelperTypeName, string key, object value)
        {
            if (routeValues == null)
            {
                throw new InvalidOperationException(InvalidTagHelperIndexerAssignment("asp-route-" + key, tagHelperTypeName, "RouteValues"));
            }

            BeginWriteTagHelperAttribute();
            WriteLiteral(value);
            routeValues[key] = EndWriteTagHelperAttribute();
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-route-" + key, routeValues[key], HtmlAttributeValueStyle.DoubleQuotes);
        }

        /// <summary>
        /// Builds the class attribute from two parts, a fixed "dropdown-item" and a conditional "
        /// active", so an active entry gets class="dropdown-item active" and any other gets
        /// class="dropdown-item". The numbers are the positions and lengths of each part within the
        /// attribute value.
        /// </summary>
        private void AddDropdownItemClass(bool active)
        {
            BeginAddHtmlAttributeValues(__tagHelperExecutionContext, "class", 2, HtmlAttributeValueStyle.DoubleQuotes);
            AddHtmlAttributeValue("", 0, "dropdown-item", 0, 13, true);
            AddHtmlAttributeValue("", 13, active ? " active" : string.Empty, 13, 0, false);
            EndAddHtmlAttributeValues(__tagHelperExecutionContext);
        }

        /// <summary>
        /// Renders the localized text into a buffer and adds it as a plain HTML attribute, not a
        /// tag helper attribute, so it is copied to the output element as is.
        /// </summary>
        private void AddLocalizedHtmlAttribute(string name, LocalizedHtmlString value)
        {
            BeginWriteTagHelperAttribute();
            Write(value);
            // The written value is already rendered, encoded text. Wrapping it in Raw keeps it
            // from being encoded a second time inside the attribute.
            __tagHelperExecutionContext.AddHtmlAttribute(name, Html.Raw(EndWriteTagHelperAttribute()), HtmlAttributeValueStyle.DoubleQuotes);
        }

        /// <summary>
        /// Writes name="value" straight to the page output, outside any tag helper, with the value
        /// passed through the page's attribute writer.
        /// </summary>
        private void WriteHtmlAttribute(string name, object value)
        {
            BeginWriteAttribute(name, " " + name + "=\"", 0, "\"", 0, 1);
            WriteAttributeValue("", 0, value, 0, 0, false);
            EndWriteAttribute();
        }

        /// <summary>
        /// Runs every tag helper in the current context; if none of them set the content, the child
        /// content is run and used. After writing the output, End closes the scope and returns the
        /// enclosing element's context, so each Begin must be matched by exactly one call here.
        /// </summary>
        private async Task RenderTagHelperAsync()
        {
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
        }
    }
}
#pragma warning restore 1591
