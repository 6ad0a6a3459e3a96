/*
 * Reply models numbered implicitly 0 to 5; CheckForReplyDevice takes and returns these values.
 */
namespace Reply2005
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("D5541824-A6C4-4CA4-9744-74DFE36C90B1")]
	public enum TxrstReplyModel
	{
		mNone,
		mReply,
		mReplyEU,
		mReplyEZ,
		mReply2005,
		mAutoDetect
	}
}
