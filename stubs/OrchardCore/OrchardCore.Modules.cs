// Stand-in: the host's module types.
namespace OrchardCore.Modules;

public abstract class StartupBase
{
    public virtual void ConfigureServices(IServiceCollection services)
    {
    }
}

public sealed class FeatureAttribute(string id) : Attribute
{
    public string Id { get; } = id;
}

public sealed class RequireFeaturesAttribute(params string[] featureNames) : Attribute
{
    public string[] FeatureNames { get; } = featureNames;
}

public interface IClock
{
    DateTime UtcNow { get; }
}

public sealed class Clock : IClock
{
    public DateTime UtcNow => DateTime.UtcNow;
}
