/// <summary>
/// Service event and type enums, plus the callback signature that carries the type, event,
/// progress, result and caller data.
/// </summary>
public enum WsServiceEvent
{
	NONE				= 0,
	PROGRESS,
	COMPLETE,
	ERROR,
}

public enum WsServiceType
{
	NONE				= 0,
	GET_AVATAR,
	GET_HOUSE,
	GET_PRODUCT,
	SET_AVATAR,
	SET_HOUSE,
	SET_PRODUCT,
	GET_ITEM,
	GET_ITEMS_IN_STORE,
}

public delegate void WsServiceEventHandler (WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData);
