/*
 * Tests the four file sync handlers end to end against real files in a temporary site. Each test
 * boots a service provider and runs export, import or report through every registered
 * ISyncHandler. It then checks the .config files in the uSync folder or the site files behind
 * them. Import tests export first and then rewrite the exported files with EditSyncFiles, so an
 * import has to overwrite the originals and also create new files.
 */
using System.Xml.Linq;

using Microsoft.Extensions.DependencyInjection;

using uSync.BackOffice.Configuration;
using uSync.BackOffice.SyncHandlers;
using uSync.Core;
using uSync.Core.Dependency;
using uSync.Core.Sync;

using Xunit;

namespace uSync.Files.Tests;

/// <summary>
/// Each test boots a temporary site with the plug-in, as the example does.
/// </summary>
public sealed class FilesTests : IDisposable
{
    /// <summary>
    /// Element is the root element expected in each exported .config, and Path is both the file's
    /// place under Root and its expected alias. The partial view and the macro partial share
    /// sub/inner/b.cshtml with different text, so mixing up their roots shows up as wrong contents.
    /// </summary>
    private static readonly (string Root, string Element, string Path, string Text)[] SiteFiles =
    [
        ("Views/Partials", "PartialView", "x.cshtml", "<p>x</p>"),
        ("Views/Partials", "PartialView", "sub/inner/b.cshtml", "<b>view</b>"),
        ("Views/MacroPartials", "PartialViewMacros", "sub/inner/b.cshtml", "<b>macro</b>"),
        ("wwwroot/scripts", "ScriptFile", "lib/a.js", "var a;"),
        ("wwwroot/css", "Stylesheet", "theme/s.css", "h1{}"),
    ];

    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own temporary site, which
    /// Dispose deletes with everything in it.
    /// </summary>
    private readonly string _site = Directory.CreateTempSubdirectory().FullName;
    private string SyncFolder => Path.Combine(_site, "uSync");

    public FilesTests()
    {
        foreach (var file in SiteFiles)
            Write(file.Root, file.Path, file.Text);
    }

    public void Dispose() => Directory.Delete(_site, true);

    private void Write(string root, string path, string text)
    {
        var full = Path.Combine(_site, root, path);
        Directory.CreateDirectory(Path.GetDirectoryName(full));
        File.WriteAllText(full, text);
    }

    private string Read(string root, string path) => File.ReadAllText(Path.Combine(_site, root, path));

    private IServiceProvider Boot(params string[] switches) => Stubs.Site.Boot(_site, switches, typeof(uSyncFilesComposer).Assembly);

    /// <summary>
    /// Joins the actions of all registered handlers, so one count or check covers every handler at
    /// once.
    /// </summary>
    private List<uSyncAction> Run(IServiceProvider services, Func<ISyncHandler, List<uSyncAction>> job)
        => services.GetServices<ISyncHandler>().SelectMany(job).ToList();

    /// <summary>
    /// The pattern also matches the .new.config copies, because their names end in .config, so
    /// after EditSyncFiles this returns twice as many files.
    /// </summary>
    private string[] SyncFiles() => Directory.GetFiles(SyncFolder, "*.config", SearchOption.AllDirectories);

    /// <summary>
    /// Sets each exported file's Contents to "element:alias" and adds a copy for "new/alias".
    /// </summary>
    private void EditSyncFiles()
    {
        foreach (var file in SyncFiles())
        {
            var node = XElement.Load(file);
            node.Element("Contents").ReplaceAll(new XCData($"{node.Name.LocalName}:{node.GetAlias()}"));
            // The edited node is saved under its own alias before the alias changes for the copy,
            // which keeps the same Key. For x.cshtml, the original gets Contents
            // PartialView:x.cshtml and the copy gets alias new/x.cshtml.
            node.Save(file);
            node.SetAttributeValue("Alias", "new/" + node.GetAlias());
            node.Save(file + ".new.config");
        }
    }

    [Fact]
    public void Composer_DisablesFileHandlersInDefaultSetUnlessEnabled()
    {
        string[] fileHandlers = ["PartialFileHandler", "PartialMacroFileHandler", "ScriptFileHandler", "StyleSheetHandler"];
        // ScriptFileHandler is disabled by hand. The sorted list must then equal the four names
        // exactly, so the composer has to add the other three without listing this one twice.
        var services = Boot("--uSync:Sets:Default:DisabledHandlers:0=ScriptFileHandler");
        var config = services.GetRequiredService<uSyncConfigService>();
        Assert.Equal(fileHandlers, services.GetServices<ISyncHandler>().Select(x => x.Alias).Order());
        Assert.Equal(fileHandlers, config.GetSetSettings("Default").DisabledHandlers.Order());
        Assert.Empty(config.GetSetSettings("Other").DisabledHandlers);

        var enabled = Boot("--uSync:Files:EnableDefault=true").GetRequiredService<uSyncConfigService>().GetSetSettings("Default");
        Assert.Empty(enabled.DisabledHandlers);
        Assert.Equal("true", enabled.HandlerDefaults.Settings["IncludeContent"]);
    }

    [Fact]
    public void ExportThenImport_WritesOneFilePerItemAndAppliesEditedAndNewFiles()
    {
        var services = Boot();
        Assert.All(Run(services, x => x.Export(SyncFolder)), x => Assert.Equal(ChangeType.Export, x.Change));

        var nodes = SyncFiles().Select(XElement.Load).ToList();
        // The alias must equal the file's path relative to its root, and Contents must equal its
        // exact text.
        Assert.Equal(SiteFiles.Select(x => (x.Element, x.Path, x.Text)).Order(),
            nodes.Select(x => (x.Name.LocalName, x.GetAlias(), x.Element("Contents").Value)).Order());
        Assert.All(nodes, x => Assert.IsType<XCData>(x.Element("Contents").FirstNode));
        Assert.All(nodes, x => Guid.Parse(x.Attribute("Key").Value));

        EditSyncFiles();
        Assert.All(Run(services, x => x.Import(SyncFolder)), x => Assert.Equal(ChangeType.Import, x.Change));
        Assert.All(SiteFiles, x => Assert.Equal($"{x.Element}:{x.Path}", Read(x.Root, x.Path)));
        // The new/ copies must create new files under the same root, along with any folders they
        // need.
        Assert.All(SiteFiles, x => Assert.Equal($"{x.Element}:{x.Path}", Read(x.Root, "new/" + x.Path)));
    }

    [Fact]
    public void Import_InProductionMode_FailsEveryItemAndChangesNoFile()
    {
        Run(Boot(), x => x.Export(SyncFolder));
        EditSyncFiles();

        var actions = Run(Boot("--Umbraco:CMS:Runtime:Mode=Production"), x => x.Import(SyncFolder));
        // Ten actions, because each of the five files yields one for its original .config and one
        // for its new/ copy.
        Assert.Equal(2 * SiteFiles.Length, actions.Count);
        Assert.All(actions, x => Assert.Equal((ChangeType.Fail, "Site is running in Production mode, files are readonly / compiled"), (x.Change, x.Message)));
        Assert.All(SiteFiles, x => Assert.Equal(x.Text, Read(x.Root, x.Path)));
        Assert.All(SiteFiles, x => Assert.False(File.Exists(Path.Combine(_site, x.Root, "new", x.Path))));
    }

    [Fact]
    public void Report_ShowsContentChangeOnlyForEditedSiteFile()
    {
        var services = Boot();
        Run(services, x => x.Export(SyncFolder));
        Write("Views/Partials", "sub/inner/b.cshtml", "<b>edited</b>");

        // Only the partial view was edited, so the macro partial at the same relative path must
        // still report NoChange.
        var changed = Assert.Single(Run(services, x => x.Report(SyncFolder)), x => x.Change != ChangeType.NoChange);
        Assert.Equal((ChangeType.Update, "sub/inner/b.cshtml"), (changed.Change, changed.Path));
        var change = Assert.Single(changed.Changes);
        // OldValue is the text now on disk, and NewValue is the exported text that an import would
        // write back.
        Assert.Equal(("Contents", "<b>edited</b>", "<b>view</b>"), (change.Name, change.OldValue, change.NewValue));
    }

    [Theory]
    [InlineData("partial-view", "partialViews", "sub/inner/b.cshtml", "x.cshtml")]
    [InlineData("partial-view-macro", "partialViewMacros", "sub/inner/b.cshtml")]
    [InlineData("script", "scripts", "lib/a.js")]
    [InlineData("stylesheet", "stylesheets", "theme/s.css")]
    public void ItemManager_GivesRootFoldersAndFiles(string entityType, string treeAlias, string nested, params string[] others)
    {
        var manager = Boot().GetServices<ISyncItemManager>().Single(x => x.EntityType == entityType);
        var info = manager.GetSyncInfo(entityType);
        Assert.Equal((treeAlias, "settings"), (info.TreeAlias, info.SectionAlias));
        Assert.Equal(SyncTreeType.File, manager.GetTreeType(new SyncTreeItem { Id = "-1" }));

        List<SyncItem> Items(string id)
        {
            var entity = manager.GetEntity(new SyncTreeItem { Id = id });
            return manager.GetItems(new SyncItem { Name = entity.Name, Udi = entity.Udi, Flags = DependencyFlags.IncludeChildren }).ToList();
        }

        var root = manager.GetEntity(new SyncTreeItem { Id = "-1" });
        Assert.True(root.HasChildren && root.Udi.IsRoot);
        // The root lists every file beneath it by its path relative to the root, such as
        // sub/inner/b.cshtml and x.cshtml for partial views, and each has no flags.
        Assert.Equal(others.Append(nested).Order(), Items("-1").Select(x => x.Name).Order());
        Assert.All(Items("-1"), x => Assert.Equal(DependencyFlags.None, x.Flags));

        var folder = manager.GetEntity(new SyncTreeItem { Id = nested.Split('/')[0] });
        Assert.Equal((nested.Split('/')[0], true), (folder.Name, folder.HasChildren));
        // The folder id is the first path segment, such as sub. Even with IncludeChildren, it
        // yields only the nested file and not the inner folder in between.
        Assert.Equal(nested, Assert.Single(Items(folder.Id)).Name);

        var file = manager.GetEntity(new SyncTreeItem { Id = nested });
        Assert.Equal((Path.GetFileName(nested), false), (file.Name, file.HasChildren));
        // A file's entity is named by its file name alone, and asking for its items returns only
        // the file itself.
        Assert.Equal(file.Udi, Assert.Single(Items(nested)).Udi);

        Assert.Null(manager.GetEntity(new SyncTreeItem { Id = "nope.txt" }));
    }
}
