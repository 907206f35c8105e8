/*
 * Exception that passes a message, and optionally an inner exception, to its base.
 */
using System;
namespace ZalmeFen.Device
{
	public class IOTreeException: Exception {
		public
		IOTreeException(string m): base(m)       {}

		public
		IOTreeException(string m, Exception e): base(m, e) {}
	}
}
