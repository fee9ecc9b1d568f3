// Stand-in: the host's admin attribute.
namespace OrchardCore.Admin;

public sealed class AdminAttribute : Attribute;
