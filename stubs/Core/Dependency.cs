// Stand-in for the sync framework's uSync.Core.Dependency flags.
namespace uSync.Core.Dependency;

[Flags]
public enum DependencyFlags { None = 0, IncludeChildren = 1 }
