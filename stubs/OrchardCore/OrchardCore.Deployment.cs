// Stand-in: the host's deployment.

namespace OrchardCore.Deployment;

public abstract class DeploymentStep;

public sealed class DeploymentPlanResult
{
    public List<JsonObject> Steps { get; } = [];
}

public interface IDeploymentSource
{
    Task ProcessDeploymentStepAsync(DeploymentStep step, DeploymentPlanResult result);
}

public abstract class DeploymentSourceBase<TStep> : IDeploymentSource
    where TStep : DeploymentStep
{
    public Task ProcessDeploymentStepAsync(DeploymentStep step, DeploymentPlanResult result)
        => step is TStep typed ? ProcessAsync(typed, result) : Task.CompletedTask;

    protected abstract Task ProcessAsync(TStep step, DeploymentPlanResult result);
}

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Only the source and the driver are registered here; OrchardCore's version also registers a
    /// factory for TStep.
    /// </summary>
    public static IServiceCollection AddDeployment<TSource, TStep, TDriver>(this IServiceCollection services)
        where TSource : class, IDeploymentSource
        where TStep : DeploymentStep
        where TDriver : DisplayDriver<DeploymentStep>
        => services.AddScoped<IDeploymentSource, TSource>().AddDisplayDriver<DeploymentStep, TDriver>();
}
