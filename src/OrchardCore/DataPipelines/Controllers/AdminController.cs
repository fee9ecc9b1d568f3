/*
 * Admin pages for data pipelines: listing pipelines, creating and editing them with their steps,
 * queuing manual runs, and browsing and cancelling runs. Permission checks sit in one action
 * filter override rather than in each action. Editing goes through the same Edit action every
 * time. Each POST applies the name, source and data set, removes and updates steps, may append a
 * new step, and then either shows the form again with errors or saves and redirects back to it.
 * Runs are only queued here, and DataPipelineRunsBackgroundTask executes them later.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using OrchardCore.Admin;
using static OrchardCore.DataPipelines.Services.DataPipelinePermissionsProvider;

namespace OrchardCore.DataPipelines.Controllers;

[Admin]
public sealed class AdminController(
    DataPipelineManager pipelineManager,
    ISession session,
    IAuthorizationService authorizationService,
    IDisplayManager<DataPipelineStep> stepDisplayManager,
    IShapeFactory shapeFactory,
    IIdGenerator idGenerator) : Controller
{
    // RunNow and CancelRun need RunDataPipelines, the other actions ManageDataPipelines.
    public override async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
    {
        var action = context.ActionDescriptor.RouteValues["action"];
        // The action name is read from route values, so it must stay in step with nameof(RunNow)
        // and nameof(CancelRun). Every other action, including Runs and Run, needs
        // ManageDataPipelines.
        if (await IsAllowedAsync(action is nameof(RunNow) or nameof(CancelRun) ? RunDataPipelines : ManageDataPipelines))
        {
            await next();
        }
        else
        {
            // Setting Result without calling next short-circuits the request, so the action never
            // runs.
            context.Result = Forbid();
        }
    }

    public async Task<IActionResult> Index() => View(await pipelineManager.ListAsync());

    [AcceptVerbs("GET", "POST")]
    public async Task<IActionResult> Edit(string pipelineId, string[] removeStepIds, string addStep)
    {
        // A missing pipelineId means a new, unsaved pipeline, whose PipelineId stays null until
        // SaveAsync assigns one.
        var pipeline = pipelineId is null ? new DataPipeline() : await pipelineManager.GetAsync(pipelineId);
        // GET only displays the form. An unknown id gives 404 for both GET and POST.
        if (pipeline is null || Request.Method == "GET")
        {
            return pipeline is null ? NotFound() : View(pipeline);
        }

        // Only these three properties are bound, so posted values cannot set PipelineId,
        // VersionNumber or Steps directly.
        await TryUpdateModelAsync(pipeline, string.Empty, model => model.Name, model => model.DataSource, model => model.DataSet);
        if (string.IsNullOrWhiteSpace(pipeline.Name))
        {
            ModelState.AddModelError(nameof(pipeline.Name), "The name is required.");
        }

        // Steps are removed before the editor update, so a removed step's fields are not bound or
        // validated.
        pipeline.Steps.RemoveAll(step => removeStepIds.Contains(step.StepId));
        foreach (var step in pipeline.Steps)
        {
            // Each step's fields are bound under its StepId as prefix, which keeps two steps of
            // the same kind apart in one form. The driver whose step name matches rewrites
            // step.Settings.
            await stepDisplayManager.UpdateEditorAsync(step, new ControllerModelUpdater(this), false, string.Empty, step.StepId);
        }

        if (!string.IsNullOrEmpty(addStep))
        {
            // The new step is added after binding, with empty Settings, so its fields can only be
            // edited on the next POST. If the form is valid, adding a step also saves the pipeline
            // at once.
            pipeline.Steps.Add(new DataPipelineStep { StepId = idGenerator.GenerateUniqueId(), Name = addStep });
        }

        // On errors, the changes made in memory, including removed or added steps, are shown but
        // not stored.
        if (!ModelState.IsValid)
        {
            return View(pipeline);
        }

        // SaveAsync raises VersionNumber on every save.
        await pipelineManager.SaveAsync(pipeline);
        // Redirecting after the save reloads the stored pipeline, which for a new pipeline now has
        // an id.
        return RedirectToAction(nameof(Edit), new { pipelineId = pipeline.PipelineId });
    }

    [HttpPost]
    public async Task<IActionResult> RunNow(string pipelineId)
    {
        var pipeline = await pipelineManager.GetAsync(pipelineId);
        if (pipeline is null)
        {
            return NotFound();
        }

        // The run is only queued here, with the user name kept as TriggeredBy. The redirect opens
        // that run's page.
        var run = await pipelineManager.QueueRunAsync(pipeline, "Manual", User.Identity.Name);
        return RedirectToAction(nameof(Run), new { runId = run.RunId });
    }

    public async Task<IActionResult> Runs(string pipelineId, string q, DataPipelineRunStatus? status, PagerParameters pagerParameters)
    {
        DataPipeline pipeline = null;
        // A non-empty pipelineId that matches nothing gives 404, and an empty one lists runs of
        // all pipelines. The assignment inside the condition keeps the loaded pipeline for the
        // filter and the view.
        if (!string.IsNullOrEmpty(pipelineId) && (pipeline = await pipelineManager.GetAsync(pipelineId)) is null)
        {
            return NotFound();
        }

        // Each filter is optional, and a null or blank one lets every run through. The search
        // matches the PipelineName stored on the run, which is the name copied when the run was
        // queued.
        var query = session.Query<DataPipelineRun>().Where(run =>
            (pipeline is null || run.PipelineId == pipeline.PipelineId)
            && (string.IsNullOrWhiteSpace(q) || run.PipelineName.Contains(q.Trim(), StringComparison.OrdinalIgnoreCase))
            && (status is null || run.Status == status));
        // 20 is the default page size when pagerParameters give none.
        var pager = new Pager(pagerParameters, 20);
        // The total is counted before paging so the pager knows how many pages there are.
        var totalCount = await query.CountAsync();
        // Runs are ordered newest queued first. For example, page 2 with size 20 skips 20 runs and
        // takes the next 20.
        var runs = await query.OrderByDescending(run => run.QueuedUtc).Skip(pager.GetStartIndex()).Take(pager.PageSize).ListAsync();

        // The pager's route values carry pipelineId, q and status, so page links keep the current
        // filters. CanRun is true only for users who also hold RunDataPipelines.
        return View(new DataPipelineRunsViewModel
        {
            Pipeline = pipeline,
            Search = q,
            Status = status,
            Runs = runs.ToList(),
            TotalCount = totalCount,
            CanRun = await IsAllowedAsync(RunDataPipelines),
            Pager = await shapeFactory.PagerAsync(pager, totalCount, new { pipelineId, q, status }),
        });
    }

    public async Task<IActionResult> Run(string runId)
    {
        var run = await pipelineManager.GetRunAsync(runId);
        if (run is null)
        {
            return NotFound();
        }

        // This flag is true only when the user holds RunDataPipelines.
        ViewBag.CanRun = await IsAllowedAsync(RunDataPipelines);
        return View(run);
    }

    [HttpPost]
    public async Task<IActionResult> CancelRun(string runId)
    {
        // Cancelling an unknown or finished run changes nothing but still redirects, and the
        // redirect carries no pipeline filter.
        await pipelineManager.CancelRunAsync(runId);
        return RedirectToAction(nameof(Runs));
    }

    /// <summary>
    /// Authorizes the current user for one permission. It is used by the filter and to compute
    /// CanRun.
    /// </summary>
    private Task<bool> IsAllowedAsync(Permission permission) => authorizationService.AuthorizeAsync(User, permission);
}
