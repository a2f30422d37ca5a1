// Stand-in for Umbraco.Infrastructure's scope provider (not served for Umbraco 13): scopes that
// take no locks and whose notification publisher cancels nothing.
using System.Data;

using Umbraco.Cms.Core.Cache;
using Umbraco.Cms.Core.Events;
using Umbraco.Cms.Core.Notifications;
using Umbraco.Cms.Core.Persistence.Querying;
using Umbraco.Cms.Core.Scoping;

namespace Umbraco.Cms.Infrastructure.Scoping;

public interface IScopeProvider : ICoreScopeProvider { }

public class ScopeProvider : IScopeProvider
{
    public IScopeContext Context => null;

    /// <summary>
    /// Every argument but the cache mode is ignored in this stub, while Umbraco's scope provider
    /// uses them to set up the scope's transaction, notifications and file-system scoping.
    /// </summary>
    public ICoreScope CreateCoreScope(
        IsolationLevel isolationLevel = IsolationLevel.Unspecified,
        RepositoryCacheMode repositoryCacheMode = RepositoryCacheMode.Unspecified,
        IEventDispatcher eventDispatcher = null,
        IScopedNotificationPublisher scopedNotificationPublisher = null,
        bool? scopeFileSystems = null,
        bool callContext = false,
        bool autoComplete = false) => new Scope(repositoryCacheMode);

    public IQuery<T> CreateQuery<T>() => throw new NotSupportedException("The site keeps no database.");

    private sealed class Scope(RepositoryCacheMode repositoryCacheMode) : ICoreScope, IScopedNotificationPublisher
    {
        public Guid InstanceId { get; } = Guid.NewGuid();
        public int CreatedThreadId { get; } = Environment.CurrentManagedThreadId;
        public int Depth => 0;
        public ILockingMechanism Locks => null;
        public IScopedNotificationPublisher Notifications => this;
        public RepositoryCacheMode RepositoryCacheMode => repositoryCacheMode;
        public IsolatedCaches IsolatedCaches { get; } = new(_ => NoAppCache.Instance);

        public bool Complete() => true;
        public void Dispose() { }
        /// <summary>
        /// These lock calls do nothing here, whereas Umbraco's scopes take database read and write
        /// locks on the given lock ids.
        /// </summary>
        public void ReadLock(params int[] lockIds) { }
        public void WriteLock(params int[] lockIds) { }
        public void WriteLock(TimeSpan timeout, int lockId) { }
        public void ReadLock(TimeSpan timeout, int lockId) { }
        public void EagerWriteLock(params int[] lockIds) { }
        public void EagerWriteLock(TimeSpan timeout, int lockId) { }
        public void EagerReadLock(TimeSpan timeout, int lockId) { }
        public void EagerReadLock(params int[] lockIds) { }

        public IDisposable Suppress() => this;
        public bool PublishCancelable(ICancelableNotification notification) => false;
        public Task<bool> PublishCancelableAsync(ICancelableNotification notification) => Task.FromResult(false);
        public void Publish(INotification notification) { }
        public void ScopeExit(bool completed) { }
    }
}
