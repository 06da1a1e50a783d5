/// <summary>
/// A download in progress, as a UtWWWEventHandler is handed it with each UtAsyncEvent.
/// </summary>
public interface UtIWWWAsync
{
}
