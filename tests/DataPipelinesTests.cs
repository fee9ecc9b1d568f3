/*
 * These tests run the full Orchard Core host in memory through one shared WebApplicationFactory.
 * They reach it over HTTP as the admin, and also through services resolved from fresh scopes.
 * RunAsync saves and queues a pipeline, then RunBackgroundTasksAsync drives every registered
 * background task by hand so a queued run finishes before it is read back. All tests share one
 * temporary media folder, so each test uses its own file names and folders. The host time zone is
 * fixed to Tokyo and a test-only Cancel step is registered, so that date formatting and
 * cancellation can be checked.
 */
using System.Security.Claims;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.BackgroundTasks;
using OrchardCore.ContentManagement;
using OrchardCore.DataPipelines.Deployment;
using OrchardCore.DataPipelines.Models;
using OrchardCore.DataPipelines.Services;
using OrchardCore.DataPipelines.SharedLinks;
using OrchardCore.DataPipelines.Workflows;
using OrchardCore.Deployment;
using OrchardCore.Workflows;
using Xunit;
using static OrchardCore.DataPipelines.SharedLinks.SharedLinkAccessResult;

namespace OrchardCore.DataPipelines.Tests;

public sealed class DataPipelinesTests
{
    /// <summary>
    /// Static, so it is created once and shared by every test; files such as fruits.csv persist
    /// between tests and are rewritten in place.
    /// </summary>
    private static readonly string Media = Directory.CreateTempSubdirectory().FullName;

    /// <summary>
    /// Asia/Tokyo is UTC+9 with no daylight saving, which the date check in the CSV test relies on.
    /// CancelStep is added to the real steps under the name Cancel.
    /// </summary>
    private static readonly WebApplicationFactory<Program> Factory = new WebApplicationFactory<Program>().WithWebHostBuilder(builder => builder
        .UseSetting("Cms:MediaPath", Media)
        .UseSetting("Cms:TimeZoneId", "Asia/Tokyo")
        .UseSetting("Cms:BackgroundTaskSeconds", "3600")
        .ConfigureTestServices(services => services.AddScoped<IDataPipelineStep, CancelStep>()));

    [Fact]
    public async Task AdminAddsRunsFindsAndCancelsAPipeline()
    {
        // Redirects are not followed, so each redirect's Location header can be read as the URL of
        // the saved pipeline or queued run.
        var client = Factory.CreateClient(new() { AllowAutoRedirect = false });
        var edit = "/Admin/OrchardCore.DataPipelines/Admin/Edit";
        // An empty Name is posted first; the form comes back with the validation message instead
        // of a redirect.
        Assert.Contains("The name is required.", await (await PostAsync(client, edit, ("Name", ""))).Content.ReadAsStringAsync());
        // Saving with AddStep redirects to the new pipeline's edit URL, and the later URLs are
        // built by replacing "Edit" in it.
        edit = (await PostAsync(client, edit, ("Name", "Nightly"), ("AddStep", "SaveToMedia"))).Headers.Location.ToString();
        Assert.Contains(".Overwrite", await client.GetStringAsync(edit));
        var run = (await PostAsync(client, edit.Replace("Edit", "RunNow"))).Headers.Location.ToString();
        // &#xB7; is the HTML-encoded middle dot. No background task has run yet, so the run is
        // still Queued and the lowercase query "nightly" must find it.
        Assert.Contains("Manual &#xB7; admin", await client.GetStringAsync(edit.Replace("Edit", "Runs") + "&q=nightly&status=Queued"));
        // The run is cancelled while still queued, before any background task picks it up.
        await PostAsync(client, run.Replace("Run", "CancelRun"));
        Assert.Contains("Cancelled", await client.GetStringAsync(run));
    }

    [Fact]
    public async Task CsvBecomesContentThatEachSourceExportsOnce()
    {
        (string, object)[] import = [("ReadMediaFile", new { Path = "fruits.csv" }), ("SaveContentItems", new { ContentType = "Article" })];
        // The quoted "Banana, ripe" field holds a comma, so it checks CSV quoting on both import
        // and export.
        File.WriteAllText(Media + "/fruits.csv", "DisplayText,Color\nApple,red\n\"Banana, ripe\",yellow\n");
        await RunAsync("import", null, null, import);
        // Each tuple gives the data source (also used as the pipeline and file name), its data
        // set, and text that marks one row in the exported file.
        foreach (var (source, dataSet, text) in new[] { ("ContentItems", "Article", ",Article,Apple,"), ("Queries", "AllArticles", "\"Banana, ripe\""), ("Users", null, "admin@localhost") })
        {
            Assert.Null((await RunAsync(source, source, dataSet, ("SaveToMedia", new { Overwrite = false }))).Error);
            // The second export writes the same file with Overwrite false, so it must fail because
            // the first run created that file.
            Assert.Contains("already exists", (await RunAsync(source, source, dataSet, ("SaveToMedia", new { Overwrite = false }))).Error);
            // Splitting on commas is enough for the Apple row, whose columns are the item id,
            // content type, display text and then a date.
            var row = File.ReadAllLines($"{Media}/{source}.csv").Single(row => row.Contains(text)).Split(',');
            if (source == "ContentItems")
            {
                // Dates are written in Tokyo time, nine hours ahead of UTC; the 8.9 lower bound
                // allows the item to be up to six minutes old.
                Assert.InRange(DateTime.Parse(row[3]) - DateTime.UtcNow, TimeSpan.FromHours(8.9), TimeSpan.FromHours(9));
                // Re-importing a row that carries an existing ContentItemId updates that item
                // rather than adding a new one.
                File.WriteAllText(Media + "/fruits.csv", $"ContentItemId,DisplayText\n{row[0]},Cherry\n");
                await RunAsync("import", null, null, import);
                Assert.Equal("Cherry", (await Get<IContentManager>().GetAsync(row[0])).DisplayText);
            }
        }
    }

    [Theory]
    [InlineData(null, "ReadMediaFile", "missing.csv")]
    [InlineData(null, "Unknown", "'Unknown' is not available")]
    [InlineData(null, "Cancel", null)]
    public async Task RunStopsAtAFailureOrACancel(string source, string step, string error)
    {
        // The SaveToMedia step after the failing or cancelling step targets its own folder, so the
        // folder's absence proves later steps were skipped.
        var run = await RunAsync("stopped", source, "missing.csv", (step, new { Path = "missing.csv" }), ("SaveToMedia", new { Folder = "stopped" }));
        Assert.Equal(error is null ? DataPipelineRunStatus.Cancelled : DataPipelineRunStatus.Failed, run.Status);
        // For the cancel case error is null, so this check passes trivially and only the status is
        // tested.
        Assert.Contains(error ?? "", run.Error ?? "");
        Assert.False(Directory.Exists(Media + "/stopped"));
    }

    [Fact]
    public async Task SharedLinkOpensWithItsTokenForItsRecipientsUntilItEnds()
    {
        var links = Get<ISharedLinkManager>();
        var alice = new ClaimsPrincipal(new ClaimsIdentity([new Claim(ClaimTypes.NameIdentifier, "alice")]));
        // Links expire one hour ahead, one hour ago and one hour ahead; the third is revoked
        // below, and each allows a single use.
        var link = new[] { 1, -1, 1 }.Select(hours => new SharedLink { Title = "Report", RecipientUserIds = ["alice"], ExpiresUtc = DateTime.UtcNow.AddHours(hours), MaxUses = 1 }).ToArray();
        var token = await Task.WhenAll(link.Select(links.CreateAsync));
        var id = link[0].LinkId;
        await links.RevokeAsync(link[2].LinkId);
        // Order matters: the first valid open consumes the only use, so the same open fails next.
        // The revoked link is reported as Expired too.
        Assert.Equal(new[] { TokenMismatch, NotAuthorized, Allow, UseCountExceeded, NotFound, Expired, Expired }, new[]
        {
            await links.OpenAsync(id, "wrong", alice),
            await links.OpenAsync(id, token[0], new ClaimsPrincipal()),
            await links.OpenAsync(id, token[0], alice),
            await links.OpenAsync(id, token[0], alice),
            await links.OpenAsync("missing", token[0], alice),
            await links.OpenAsync(link[1].LinkId, token[1], alice),
            await links.OpenAsync(link[2].LinkId, token[2], alice),
        });

        // The background tasks then remove the expired and revoked links, leaving only the first,
        // even though its use is spent.
        await RunBackgroundTasksAsync();
        Assert.Equal([id], (await links.ListAsync()).Select(link => link.LinkId));
        // This client follows redirects, so the page read after revoking still names the link's
        // title.
        var page = await PostAsync(Factory.CreateClient(), "/Admin/OrchardCore.DataPipelines/SharedLinks/Revoke?linkId=" + id);
        Assert.Contains("Report", await page.Content.ReadAsStringAsync());
        Assert.NotNull((await links.GetAsync(id)).RevokedUtc);
    }

    [Fact]
    public async Task WorkflowTaskQueuesARunWhoseEventGivesItsStatus()
    {
        var task = Get<IEnumerable<Activity>>().OfType<RunDataPipelineTask>().Single();
        var workflow = new WorkflowExecutionContext(null);
        // With no PipelineId set, the task yields Failed.
        Assert.Equal(["Failed"], (await task.ExecuteAsync(workflow)).Outcomes);
        // A pipeline with no steps is saved and run only so that its id can be reused.
        task.PipelineId = (await RunAsync("flow", null, null)).PipelineId;
        // The queued run's id is left in workflow.Output["RunId"].
        Assert.Equal(["Queued"], (await task.ExecuteAsync(workflow)).Outcomes);

        await RunBackgroundTasksAsync();
        var completed = new WorkflowExecutionContext(new Dictionary<string, object> { ["Run"] = await Get<DataPipelineManager>().GetRunAsync((string)workflow.Output["RunId"]) });
        // An event bound to a different PipelineId must not fire for this run.
        Assert.False(await new DataPipelineRunCompletedEvent { PipelineId = "other" }.CanExecuteAsync(completed));
        // An event with no PipelineId accepts the run and reports its status; a run with no steps
        // ends Succeeded.
        Assert.Equal(["Succeeded"], (await new DataPipelineRunCompletedEvent().ExecuteAsync(completed)).Outcomes);
    }

    [Fact]
    public async Task DeploymentExportsTheChosenPipelinesWhole()
    {
        var step = new DataPipelinesDeploymentStep { PipelineIds = [(await RunAsync("deployed", null, null, ("SaveToMedia", new { Folder = "deployed" }))).PipelineId] };
        var result = new DeploymentPlanResult();
        await Get<IDeploymentSource>().ProcessDeploymentStepAsync(step, result);
        // The exported pipeline keeps its steps and their settings, down to the Folder value.
        Assert.Equal("deployed", (string)result.Steps.Single()["Pipelines"].AsArray().Single()["Steps"][0]["Settings"]["Folder"]);
    }

    /// <summary>
    /// Each call opens a new scope that is never disposed, so scoped services are never shared
    /// between calls.
    /// </summary>
    private static T Get<T>() => Factory.Services.CreateScope().ServiceProvider.GetRequiredService<T>();

    // Makes and runs a pipeline as the host does.
    private static async Task<DataPipelineRun> RunAsync(string name, string dataSource, string dataSet, params (string Name, object Settings)[] steps)
    {
        var manager = Get<DataPipelineManager>();
        var pipeline = new DataPipeline { Name = name, DataSource = dataSource, DataSet = dataSet };
        // StepId and Name are both the step name, and the anonymous settings object is serialized
        // to a JSON object.
        pipeline.Steps.AddRange(steps.Select(step => new DataPipelineStep { StepId = step.Name, Name = step.Name, Settings = JsonSerializer.SerializeToNode(step.Settings).AsObject() }));
        await manager.SaveAsync(pipeline);
        var run = await manager.QueueRunAsync(pipeline, "Test", null);
        // The queued run only completes when the background tasks run, so the run is read again
        // afterwards for its final status.
        await RunBackgroundTasksAsync();
        return await manager.GetRunAsync(run.RunId);
    }

    private static async Task RunBackgroundTasksAsync()
    {
        foreach (var task in Factory.Services.GetServices<IBackgroundTask>())
        {
            // Each task gets its own scope and no cancellation token.
            await task.DoWorkAsync(Factory.Services.CreateScope().ServiceProvider, default);
        }
    }

    // Posts with the antiforgery token that the layout holds.
    private static async Task<HttpResponseMessage> PostAsync(HttpClient client, string url, params (string, string)[] fields)
    {
        // The token comes from the first hidden input whose name ends in Token. The same client
        // fetches the page, so the antiforgery cookie matches it.
        var token = Regex.Match(await client.GetStringAsync("/Admin/OrchardCore.DataPipelines"), "Token\" type=\"hidden\" value=\"([^\"]+)").Groups[1].Value;
        // ToDictionary throws if a field name repeats.
        return await client.PostAsync(url, new FormUrlEncodedContent(fields.Append(("__RequestVerificationToken", token)).ToDictionary()));
    }

    // Cancels the run from another scope, as a user's request does.
    private sealed class CancelStep : IDataPipelineStep
    {
        public string Name => "Cancel";

        /// <summary>
        /// Cancels its own run from a separate scope while the run is still executing, so the steps
        /// after it must be skipped.
        /// </summary>
        public Task ExecuteAsync(DataPipelineStep step, DataPipelineContext context) => Get<DataPipelineManager>().CancelRunAsync(context.Run.RunId);
    }
}
