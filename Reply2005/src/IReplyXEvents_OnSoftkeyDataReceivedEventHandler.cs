/*
 * Handler for OnSoftkeyDataReceived: the keypad number and its BSTR key value.
 */
namespace Reply2005
{
	using System.Runtime.InteropServices;

	[ComVisible(false)]
	public delegate void IReplyXEvents_OnSoftkeyDataReceivedEventHandler([In] int KeypadID, [In, MarshalAs(UnmanagedType.BStr)] string KeyValue);
}
