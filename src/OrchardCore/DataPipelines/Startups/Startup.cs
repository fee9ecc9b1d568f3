/*
 * Registers the data pipeline services, split across startup classes that each apply only when
 * their feature or required module is enabled. The base Startup adds the pipeline manager, the run
 * background task, permissions and the admin menu. CoreStartup, tied to the Core feature, adds the
 * data source infrastructure and the shared link stack: index, migration, use counter, manager,
 * permissions, menu and background task. The remaining classes add pipeline steps, data sources,
 * deployment and workflow activities only when Contents, Users, Queries, Deployment, Media or
 * Workflows is present.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.BackgroundTasks;
using OrchardCore.Data;
using OrchardCore.Data.Migration;
using OrchardCore.DataPipelines.Deployment;
using OrchardCore.DataPipelines.Drivers;
using OrchardCore.DataPipelines.Services;
using OrchardCore.DataPipelines.SharedLinks;
using OrchardCore.DataPipelines.Steps;
using OrchardCore.DataPipelines.Workflows;
using OrchardCore.DataSources.Contents;
using OrchardCore.DataSources.Queries;
using OrchardCore.DataSources.Users;
using OrchardCore.Deployment;
using OrchardCore.Modules;
using OrchardCore.Navigation;
using OrchardCore.Security.Permissions;
using OrchardCore.Workflows.Helpers;

namespace OrchardCore.DataPipelines.Startups;

public sealed class Startup : StartupBase
{
    public override void ConfigureServices(IServiceCollection services)
    {
        services.AddScoped<DataPipelineManager>();
        // Registered as a singleton, so it lives for the whole application, unlike the scoped
        // manager registered above.
        services.AddSingleton<IBackgroundTask, DataPipelineRunsBackgroundTask>();
        services.AddPermissionProvider<DataPipelinePermissionsProvider>();
        services.AddNavigationProvider<DataPipelinesAdminMenu>();
    }
}

/// <summary>
/// Having no Feature attribute, this class joins the module's default feature like Startup, and it
/// is skipped unless Contents is enabled.
/// </summary>
[RequireFeatures("OrchardCore.Contents")]
public sealed class ContentsStartup : StartupBase
{
    public override void ConfigureServices(IServiceCollection services)
    {
        // Registers the step together with its display driver.
        services.AddDataPipelineStep<SaveContentItemsStep, SaveContentItemsStepDisplayDriver>();
    }
}

[Feature("OrchardCore.DataPipelines.Core")]
public sealed class CoreStartup : StartupBase
{
    public override void ConfigureServices(IServiceCollection services)
    {
        services.AddDataSourcesCore();

        services.AddScoped<IDataTimeZoneResolver, DataTimeZoneResolver>();
        services.AddDataMigration<SharedLinkMigrations>();
        services.AddIndexProvider<SharedLinkIndexProvider>();
        services.AddScoped<SharedLinkUseCounter>();
        services.AddScoped<SharedLinkManager>();
        // ISharedLinkManager resolves to the same scoped SharedLinkManager, so within one scope
        // both types share one instance and its state.
        services.AddScoped<ISharedLinkManager>(serviceProvider => serviceProvider.GetRequiredService<SharedLinkManager>());
        services.AddPermissionProvider<SharedLinkPermissionsProvider>();
        services.AddNavigationProvider<SharedLinksAdminMenu>();
        // Also a singleton, so it outlives the scoped shared link services above.
        services.AddSingleton<IBackgroundTask, SharedLinksBackgroundTask>();
    }
}

/// <summary>
/// Applies only when the Core feature is on and Contents is also enabled.
/// </summary>
[Feature("OrchardCore.DataPipelines.Core")]
[RequireFeatures("OrchardCore.Contents")]
public sealed class ContentsDataSourceStartup : StartupBase
{
    public override void ConfigureServices(IServiceCollection services)
    {
        // Registers ContentDataSourceOptions so it can be injected even when nothing configures
        // it.
        services.AddOptions<ContentDataSourceOptions>();

        services.AddDataSource<ContentItemsDataSource>();
    }
}

[Feature("OrchardCore.DataPipelines.Core")]
[RequireFeatures("OrchardCore.Users")]
public sealed class UsersDataSourceStartup : StartupBase
{
    public override void ConfigureServices(IServiceCollection services)
    {
        services.AddDataSource<UsersDataSource>();
    }
}

[Feature("OrchardCore.DataPipelines.Core")]
[RequireFeatures("OrchardCore.Queries")]
public sealed class QueriesDataSourceStartup : StartupBase
{
    public override void ConfigureServices(IServiceCollection services)
    {
        services.AddDataSource<QueriesDataSource>();
    }
}

[RequireFeatures("OrchardCore.Deployment")]
public sealed class DeploymentStartup : StartupBase
{
    public override void ConfigureServices(IServiceCollection services)
    {
        // Registers the deployment source, the step and its display driver as one set.
        services.AddDeployment<DataPipelinesDeploymentSource, DataPipelinesDeploymentStep, DataPipelinesDeploymentStepDriver>();
    }
}

[RequireFeatures("OrchardCore.Media")]
public sealed class MediaStartup : StartupBase
{
    public override void ConfigureServices(IServiceCollection services)
    {
        services.AddDataPipelineStep<ReadMediaFileStep, ReadMediaFileStepDisplayDriver>();
        services.AddDataPipelineStep<SaveToMediaStep, SaveToMediaStepDisplayDriver>();
    }
}

[RequireFeatures("OrchardCore.Workflows")]
public sealed class WorkflowsStartup : StartupBase
{
    public override void ConfigureServices(IServiceCollection services)
    {
        services.AddActivity<RunDataPipelineTask, RunDataPipelineTaskDisplayDriver>();
        services.AddActivity<DataPipelineRunCompletedEvent, DataPipelineRunCompletedEventDisplayDriver>();
        // Added as one implementation of IDataPipelineRunHandler, next to the two workflow
        // activities.
        services.AddScoped<IDataPipelineRunHandler, WorkflowDataPipelineRunHandler>();
    }
}
