// The start command: boots a site folder with the plug-in and runs one job on it.
using Microsoft.Extensions.DependencyInjection;

using uSync.BackOffice.Configuration;
using uSync.BackOffice.SyncHandlers;
using uSync.Core.Dependency;
using uSync.Core.Sync;
using uSync.Files;

// Arguments that start with "--" are configuration switches passed to the boot. All other
// arguments are positional words, so switches may appear anywhere on the command line.
var switches = args.Where(x => x.StartsWith("--")).ToArray();
var words = args.Where(x => !x.StartsWith("--")).ToArray();
// Three words are needed: the command, the site folder, and a sync folder or, for items, an entity
// type. For example, "report mysite" has only two words, so it prints the usage and exits with
// code 2, as does any command outside the four listed.
if (words.Length < 3 || !new[] { "export", "import", "report", "items" }.Contains(words[0]))
{
    Console.Error.WriteLine("usage: export|import|report <site> <sync-folder> [switches]  or  items <site> <entity-type> [<id>]");
    return 2;
}

// Booting scans the assembly of uSyncFilesComposer for composers. That is how the plug-in's
// handlers and item managers get registered, and every service below is resolved from this
// provider.
var services = Stubs.Site.Boot(words[1], switches, typeof(uSyncFilesComposer).Assembly);

if (words[0] == "items")
{
    // This takes the first registered manager whose EntityType equals the third word exactly, with
    // case mattering. If none matches, the program exits with code 1.
    var manager = services.GetServices<ISyncItemManager>().FirstOrDefault(x => x.EntityType == words[2]);
    if (manager is null)
    {
        Console.Error.WriteLine($"no item manager for {words[2]}");
        return 1;
    }

    // The optional fourth word is the tree item id. When it is absent, "-1" is used.
    var treeItem = new SyncTreeItem { Id = words.ElementAtOrDefault(3) ?? "-1" };
    var info = manager.GetSyncInfo(words[2]);
    Console.WriteLine($"sync info: tree {info.TreeAlias}, section {info.SectionAlias}; tree type {manager.GetTreeType(treeItem)}");
    // A null entity only means nothing was found, so the program exits with code 0 rather than
    // failing.
    var entity = manager.GetEntity(treeItem);
    if (entity is null)
    {
        Console.WriteLine($"nothing found for {treeItem.Id}");
        return 0;
    }

    Console.WriteLine($"entity: Id '{entity.Id}', Name '{entity.Name}', Udi {entity.Udi}, HasChildren {entity.HasChildren}");
    // The entity's name and Udi are turned into a SyncItem with IncludeChildren set, and its items
    // are listed from that SyncItem.
    foreach (var item in manager.GetItems(new SyncItem { Name = entity.Name, Udi = entity.Udi, Flags = DependencyFlags.IncludeChildren }))
        Console.WriteLine($"  item: {item.Name} {item.Udi} [{item.Flags}]");
    return 0;
}

// The Default set decides which handlers run. The back office composer binds Default even when the
// configuration has no section for it, so this lookup gets settings either way.
var set = services.GetRequiredService<uSyncConfigService>().GetSetSettings("Default");
var handlers = services.GetServices<ISyncHandler>().ToList();
foreach (var handler in handlers)
    Console.WriteLine($"handler {handler.Alias}: {(set.DisabledHandlers.Contains(handler.Alias) ? "disabled" : "enabled")} in Default");
Console.WriteLine($"Default disabled handlers: {string.Join(", ", set.DisabledHandlers)}");
Console.WriteLine($"Default handler defaults: {string.Join(", ", set.HandlerDefaults.Settings.Select(x => $"{x.Key}={x.Value}"))}");

// Disabled handlers are skipped, and the rest run in the order the container returns them.
foreach (var handler in handlers.Where(x => !set.DisabledHandlers.Contains(x.Alias)))
{
    // Items has already returned, so any command left here other than export or import is report.
    var actions = words[0] switch
    {
        "export" => handler.Export(words[2]),
        "import" => handler.Import(words[2]),
        _ => handler.Report(words[2]),
    };
    foreach (var action in actions)
    {
        Console.WriteLine($"{handler.Alias} {action.Change} {action.Path}{(action.Message is null ? "" : ": " + action.Message)}");
        // Export and import actions carry no Changes, so a null list is treated as empty. Only
        // report fills it.
        foreach (var change in action.Changes ?? [])
            Console.WriteLine($"    {change.Name}: '{change.OldValue}' -> '{change.NewValue}'");
    }
}
// The exit code is 0 even when some actions came back as Fail.
return 0;
