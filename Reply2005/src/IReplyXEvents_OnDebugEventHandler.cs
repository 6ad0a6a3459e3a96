/*
 * Handler for OnDebug; the text arrives marshalled from a BSTR.
 */
namespace Reply2005
{
	using System.Runtime.InteropServices;

	[ComVisible(false)]
	public delegate void IReplyXEvents_OnDebugEventHandler([In, MarshalAs(UnmanagedType.BStr)] string Data);
}
