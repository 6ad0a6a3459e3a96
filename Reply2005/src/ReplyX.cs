namespace Reply2005
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// The coclass interface of the ReplyX control: its methods and its events, created as ReplyXClass.
	/// </summary>
	[ComImport, Guid("A06675D8-8126-4EE5-AC11-0B17B6DB1D5E"), CoClass(typeof(ReplyXClass))]
	public interface ReplyX : IReplyX, IReplyXEvents_Event
	{
	}
}
