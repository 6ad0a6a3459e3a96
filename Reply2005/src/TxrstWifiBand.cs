/*
 * Band choices numbered implicitly, from bndNone as 0 through bndHigh as 6.
 */
namespace Reply2005
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("32401436-DEB7-4AFF-A82F-D2FC7745EB27")]
	public enum TxrstWifiBand
	{
		bndNone,
		bndLowMid,
		bndLowHigh,
		bndMidHigh,
		bndLow,
		bndMid,
		bndHigh
	}
}
