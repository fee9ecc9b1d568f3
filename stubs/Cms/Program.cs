// Stand-in: the CMS host that loads the module.
using System.Reflection;
using System.Security.Claims;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using OrchardCore;
using OrchardCore.BackgroundTasks;
using OrchardCore.ContentManagement;
using OrchardCore.Data.Migration;
using OrchardCore.DisplayManagement;
using OrchardCore.Media;
using OrchardCore.Modules;
using OrchardCore.Queries;
using OrchardCore.Settings;
using OrchardCore.Users;
using OrchardCore.Workflows;
using YesSql;
using ISession = YesSql.ISession;
using StartupBase = OrchardCore.Modules.StartupBase;

var builder = WebApplication.CreateBuilder(args);
var services = builder.Services;
var module = Assembly.Load("OrchardCore.DataPipelines");

services.AddControllersWithViews(options =>
    {
        options.Conventions.Add(new ModuleAreaConvention());
        options.Filters.Add(new AutoValidateAntiforgeryTokenAttribute());
    })
    .AddViewLocalization()
    .AddRazorOptions(options =>
    {
        options.AreaViewLocationFormats.Add("/Views/{1}/{0}.cshtml");
        options.AreaViewLocationFormats.Add("/Views/{0}.cshtml");
    })
    .AddApplicationPart(module);
services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme).AddCookie();
services
    .AddScoped<IAuthorizationHandler, PermissionHandler>()
    .AddSingleton<Store>()
    .AddScoped<ISession, Session>()
    .AddSingleton<IIdGenerator, IdGenerator>()
    .AddSingleton<IClock, Clock>()
    .AddSingleton<IShapeFactory, ShapeFactory>()
    .AddScoped(typeof(IDisplayManager<>), typeof(DisplayManager<>))
    .AddScoped<IContentManager, ContentManager>()
    .AddScoped<IQueryManager, QueryManager>()
    .AddSingleton<IMediaFileStore, MediaFileStore>()
    .AddSingleton<ISiteService, SiteService>()
    .AddScoped<IWorkflowManager, WorkflowManager>()
    .AddHostedService<BackgroundTaskRunner>();

// Every feature counts as enabled.
foreach (var startup in module.GetTypes().Where(type => type.IsSubclassOf(typeof(StartupBase))))
{
    ((StartupBase)Activator.CreateInstance(startup)).ConfigureServices(services);
}

var app = builder.Build();
var admin = new User(app.Services.GetRequiredService<IIdGenerator>().GenerateUniqueId(), "admin", "admin@localhost");
using (var scope = app.Services.CreateScope())
{
    foreach (var migration in scope.ServiceProvider.GetServices<DataMigration>())
    {
        migration.SchemaBuilder = new();
        // Only CreateAsync is called, on every start; OrchardCore also runs a migration's
        // UpdateFrom methods and records the version reached.
        await ((dynamic)migration).CreateAsync();
    }

    await scope.ServiceProvider.GetRequiredService<ISession>().SaveAsync(admin);
}

app.Use((context, next) =>
{
    // Every request runs as the seeded admin in the Administrator role, whatever cookie it
    // carries, so no sign-in takes place.
    context.User = new ClaimsPrincipal(new ClaimsIdentity(
        [new(ClaimTypes.NameIdentifier, admin.UserId), new(ClaimTypes.Name, admin.UserName), new(ClaimTypes.Role, "Administrator")],
        CookieAuthenticationDefaults.AuthenticationScheme));
    return next();
});
app.MapControllerRoute("admin", "Admin/{area}/{controller=Admin}/{action=Index}");
app.Run();

public partial class Program;

sealed class ModuleAreaConvention : IControllerModelConvention
{
    public void Apply(ControllerModel controller) => controller.RouteValues["area"] = controller.ControllerType.Assembly.GetName().Name;
}

sealed class BackgroundTaskRunner(IServiceProvider serviceProvider, IConfiguration configuration, ILogger<BackgroundTaskRunner> logger) : BackgroundService
{
    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        // All tasks share one fixed period, ten seconds unless Cms:BackgroundTaskSeconds is set,
        // rather than each task's own schedule as in OrchardCore.
        using var timer = new PeriodicTimer(TimeSpan.FromSeconds(configuration.GetValue("Cms:BackgroundTaskSeconds", 10)));
        while (await timer.WaitForNextTickAsync(stoppingToken))
        {
            foreach (var task in serviceProvider.GetServices<IBackgroundTask>())
            {
                using var scope = serviceProvider.CreateScope();
                try
                {
                    await task.DoWorkAsync(scope.ServiceProvider, stoppingToken);
                }
                catch (Exception exception)
                {
                    logger.LogError(exception, "The background task {Task} failed.", task.GetType().Name);
                }
            }
        }
    }
}
