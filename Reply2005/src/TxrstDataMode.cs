/*
 * Two data modes with implicit values: modeSerial is 0 and modeTimestamp is 1.
 */
namespace Reply2005
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("DFCAF38C-2228-4446-A746-659C5E6B5B51")]
	public enum TxrstDataMode
	{
		modeSerial,
		modeTimestamp
	}
}
