/*
 * Configuration modes with implicit values: kpcManual is 0 and kpcBase is 1.
 */
namespace Reply2005
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("7C020E10-3D95-43B6-A320-F430E51BA727")]
	public enum TxrstKeypadConfigurationMode
	{
		kpcManual,
		kpcBase
	}
}
