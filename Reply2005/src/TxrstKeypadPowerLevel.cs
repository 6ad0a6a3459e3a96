/*
 * Four power levels numbered implicitly, from powLow as 0 to powHigh as 3.
 */
namespace Reply2005
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("3566E451-3591-4B63-9D81-2AB498300BD4")]
	public enum TxrstKeypadPowerLevel
	{
		powLow,
		powLowMid,
		powMidHigh,
		powHigh
	}
}
