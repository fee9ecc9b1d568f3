// Stand-in: the host's workflows; the manager only logs an event.
using System.Runtime.CompilerServices;
using System.Text.Json;
using Microsoft.Extensions.Logging;

namespace OrchardCore.Workflows;

public abstract class Activity
{
    public JsonObject Properties { get; set; } = [];

    public virtual Task<bool> CanExecuteAsync(WorkflowExecutionContext workflowContext) => Task.FromResult(true);

    public abstract Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext);

    /// <summary>
    /// A missing or null property gives default(T); this stub takes no default-value function,
    /// unlike OrchardCore's GetProperty.
    /// </summary>
    protected T GetProperty<T>([CallerMemberName] string name = null) => Properties[name] is { } value ? value.Deserialize<T>() : default;

    protected void SetProperty(object value, [CallerMemberName] string name = null) => Properties[name] = JsonSerializer.SerializeToNode(value);

    protected static ActivityExecutionResult Outcomes(params string[] names) => new(names);
}

public abstract class TaskActivity<TActivity> : Activity;

public abstract class EventActivity<TActivity> : Activity;

public sealed record ActivityExecutionResult(IEnumerable<string> Outcomes);

public sealed record WorkflowExecutionContext(IDictionary<string, object> Input)
{
    public IDictionary<string, object> Output { get; } = new Dictionary<string, object>();
}

public abstract class ActivityDisplayDriver<TActivity, TViewModel> : DisplayDriver<Activity>
    where TActivity : Activity
    where TViewModel : class, new()
{
    public override Task<IDisplayResult> EditAsync(Activity activity, IUpdateModel updater)
        => Task.FromResult(activity is TActivity typed ? Initialize<TViewModel>(typeof(TActivity).Name + "_Fields_Edit", model => EditActivity(typed, model)) : null);

    public override async Task<IDisplayResult> UpdateAsync(Activity activity, IUpdateModel updater)
    {
        var model = new TViewModel();
        if (activity is TActivity typed && await updater.TryUpdateModelAsync(model, Prefix))
        {
            UpdateActivity(model, typed);
        }
        return await EditAsync(activity, updater);
    }

    protected abstract void EditActivity(TActivity activity, TViewModel model);

    protected abstract void UpdateActivity(TViewModel model, TActivity activity);
}

public interface IWorkflowManager
{
    Task TriggerEventAsync(string name, IDictionary<string, object> input, string correlationId);
}

public sealed class WorkflowManager(ILogger<WorkflowManager> logger) : IWorkflowManager
{
    public Task TriggerEventAsync(string name, IDictionary<string, object> input, string correlationId)
    {
        logger.LogInformation("Event {Name} triggered for {CorrelationId}.", name, correlationId);
        return Task.CompletedTask;
    }
}
