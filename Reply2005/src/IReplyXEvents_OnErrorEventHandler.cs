/*
 * Handler for OnError: a numeric code and its BSTR text.
 */
namespace Reply2005
{
	using System.Runtime.InteropServices;

	[ComVisible(false)]
	public delegate void IReplyXEvents_OnErrorEventHandler([In] int ErrorCode, [In, MarshalAs(UnmanagedType.BStr)] string Error);
}
