// Stand-in for the sync framework's uSync.Core.Models: the result of one serializer call.
namespace uSync.Core.Models;

public class SyncAttempt<TObject>
{
    public bool Success { get; private init; }
    public string Name { get; private init; }
    public TObject Item { get; private init; }
    public Type ItemType { get; private init; }
    public ChangeType Change { get; private init; }
    public string Message { get; private init; }

    public static SyncAttempt<TObject> Succeed(string name, TObject item, ChangeType change)
        => Succeed(name, item, typeof(TObject), change);

    public static SyncAttempt<TObject> Succeed(string name, TObject item, Type itemType, ChangeType change)
        => new() { Success = true, Name = name, Item = item, ItemType = itemType, Change = change };

    public static SyncAttempt<TObject> Fail(string name, ChangeType change, string message)
        => new() { Name = name, Change = change, Message = message };
}
