// Stand-in: the host's shapes and display drivers.
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using OrchardCore.Navigation;

namespace OrchardCore.DisplayManagement;

public interface IDisplayResult;

public sealed record Shape(string Type, object Model = null, string Prefix = null) : IDisplayResult
{
    public Dictionary<string, object> Properties { get; } = [];

    public List<Shape> Items { get; } = [];
}

public interface IShapeFactory
{
    Task<Shape> PagerAsync(Pager pager, int totalItemCount, object routeData);
}

// New.Timespan(Utc: value) gives a Timespan shape with that property.
public sealed class ShapeFactory : DynamicObject, IShapeFactory
{
    public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
    {
        var shape = new Shape(binder.Name);
        foreach (var (name, value) in binder.CallInfo.ArgumentNames.Zip(args))
        {
            shape.Properties[name] = value;
        }
        result = Task.FromResult(shape);
        return true;
    }

    public Task<Shape> PagerAsync(Pager pager, int totalItemCount, object routeData)
        => Task.FromResult(new Shape("Pager", (pager, totalItemCount, routeData)));
}

public interface IUpdateModel
{
    Task<bool> TryUpdateModelAsync<TModel>(TModel model, string prefix) where TModel : class;
}

public sealed class ControllerModelUpdater(Controller controller) : IUpdateModel
{
    public Task<bool> TryUpdateModelAsync<TModel>(TModel model, string prefix) where TModel : class
        => controller.TryUpdateModelAsync(model, prefix);
}

public abstract class DisplayDriver<TModel>
{
    public string Prefix { get; set; }

    public virtual Task<IDisplayResult> EditAsync(TModel model, IUpdateModel updater) => Task.FromResult<IDisplayResult>(null);

    public virtual Task<IDisplayResult> UpdateAsync(TModel model, IUpdateModel updater) => EditAsync(model, updater);

    public IDisplayResult Initialize<TViewModel>(string shapeType, Action<TViewModel> initialize)
        where TViewModel : new()
    {
        var model = new TViewModel();
        initialize(model);
        return View(shapeType, model);
    }

    public IDisplayResult View(string shapeType, object model) => new Shape(shapeType, model, Prefix);
}

public interface IDisplayManager<TModel>
{
    Task<Shape> BuildEditorAsync(TModel model, IUpdateModel updater, bool isNew, string groupId, string htmlPrefix);

    Task<Shape> UpdateEditorAsync(TModel model, IUpdateModel updater, bool isNew, string groupId, string htmlPrefix);
}

public sealed class DisplayManager<TModel>(IEnumerable<DisplayDriver<TModel>> drivers) : IDisplayManager<TModel>
{
    public Task<Shape> BuildEditorAsync(TModel model, IUpdateModel updater, bool isNew, string groupId, string htmlPrefix)
        => DisplayAsync(htmlPrefix, driver => driver.EditAsync(model, updater));

    /// <summary>
    /// isNew and groupId go unread here, so every driver's result appears whatever group is asked
    /// for; OrchardCore drops results outside the requested group.
    /// </summary>
    public Task<Shape> UpdateEditorAsync(TModel model, IUpdateModel updater, bool isNew, string groupId, string htmlPrefix)
        => DisplayAsync(htmlPrefix, driver => driver.UpdateAsync(model, updater));

    private async Task<Shape> DisplayAsync(string htmlPrefix, Func<DisplayDriver<TModel>, Task<IDisplayResult>> display)
    {
        var shape = new Shape(null);
        foreach (var driver in drivers)
        {
            driver.Prefix = htmlPrefix;
            if (await display(driver) is Shape result)
            {
                // Results stack as Items in driver registration order, with no placement into
                // zones, which OrchardCore does by each shape's location.
                shape.Items.Add(result);
            }
        }
        return shape;
    }
}

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddDisplayDriver<TModel, TDriver>(this IServiceCollection services)
        where TDriver : DisplayDriver<TModel>
        => services.AddScoped<DisplayDriver<TModel>, TDriver>();
}
