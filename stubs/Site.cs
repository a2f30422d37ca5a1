// Stand-in for the site that loads the plug-in: boots Umbraco's own builder, type loader,
// composers, FileSystems and FileService over a site folder, with the stand-ins of this folder
// for what Umbraco 13 keeps outside Umbraco.Cms.Core.
using System.Reflection;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

using Stubs.Hosting;
using Stubs.Repositories;

using Umbraco.Cms.Core.Cache;
using Umbraco.Cms.Core.Composing;
using Umbraco.Cms.Core.DependencyInjection;
using Umbraco.Cms.Core.Hosting;
using Umbraco.Cms.Core.IO;
using Umbraco.Cms.Core.Logging;
using Umbraco.Cms.Core.Persistence.Repositories;
using Umbraco.Cms.Core.Scoping;
using Umbraco.Cms.Core.Services;
using Umbraco.Cms.Core.Strings;
using Umbraco.Cms.Infrastructure.Scoping;

using uSync.BackOffice;

namespace Stubs;

public static class Site
{
    /// <summary>
    /// Boots the site folder; the switches (e.g. --uSync:Files:EnableDefault=true) and environment
    /// variables are its configuration, and the plug-in assemblies are scanned for composers.
    /// </summary>
    public static IServiceProvider Boot(string site, string[] switches, params Assembly[] plugins)
    {
        site = Path.GetFullPath(site);
        var config = new ConfigurationBuilder().AddEnvironmentVariables().AddCommandLine(switches).Build();
        var loggerFactory = NullLoggerFactory.Instance;
        var hosting = new SiteHostingEnvironment(site);
        var typeLoader = new TypeLoader(
            new TypeFinder(loggerFactory.CreateLogger<TypeFinder>(), new DefaultUmbracoAssemblyProvider(typeof(Site).Assembly, loggerFactory), [], null),
            loggerFactory.CreateLogger<TypeLoader>(),
            plugins.Prepend(typeof(uSyncBackOfficeComposer).Assembly));

        var services = new ServiceCollection();
        services.AddLogging();
        var builder = new UmbracoBuilder(services, config, typeLoader, loggerFactory, new NoopProfiler(), AppCaches.NoCache, hosting);
        builder.AddComposers();

        services.AddSingleton<IConfiguration>(config);
        services.AddSingleton<IHostingEnvironment>(hosting);
        services.AddSingleton<FileSystems>();
        services.AddSingleton<IShortStringHelper, DefaultShortStringHelper>();
        services.AddSingleton<IPartialViewRepository, PartialViewRepository>();
        services.AddSingleton<IPartialViewMacroRepository, PartialViewMacroRepository>();
        services.AddSingleton<IScriptRepository, ScriptRepository>();
        services.AddSingleton<IStylesheetRepository, StylesheetRepository>();
        services.AddSingleton<IAuditRepository, AuditRepository>();
        services.AddSingleton<ScopeProvider>();
        services.AddSingleton<ICoreScopeProvider>(x => x.GetRequiredService<ScopeProvider>());
        services.AddSingleton<IScopeProvider>(x => x.GetRequiredService<ScopeProvider>());
        services.AddSingleton<ITemplateRepository>(_ => null);
        services.AddSingleton<IEntityService>(_ => null);

        builder.Build();
        return services.BuildServiceProvider();
    }
}
