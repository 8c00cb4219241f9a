/// <summary>
/// Offers a push-received event and an initializer whose body is empty.
/// </summary>
public static class ParsePushesStub
{
	/// <summary>
	/// Starts with an empty handler, so raising it without subscribers needs no null check.
	/// </summary>
	public static event System.Action<string,System.Collections.Generic.Dictionary<string,object>> OnPushReceived = (message, payload) => { };
		

    
	public static void InitParse()
	{
	}
}
