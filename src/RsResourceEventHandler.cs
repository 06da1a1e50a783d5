/// <summary>
/// Told how a load asked of RsResourceManager went: COMPLETE with the loaded object, or ERROR.
/// </summary>
public delegate void RsResourceEventHandler(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject);
