using System.Threading.Tasks;
using System;

namespace ZalmeFen.Device
{
	/// <summary>Async stream reader extensions.</summary>
	public static class AsyncStreamReaderExtensions
	{
		/// <summary>Moves the stream reader to the next element in the sequence.</summary>
		/// <typeparam name="T">The type being read.</typeparam>
		/// <param name="streamReader">Stream reader to move to the next item in the sequence.</param>
		/// <returns>True, if new element is available, or false if the end of the sequence has been reached.</returns>
		/// <exception cref="System.ArgumentNullException">When passing in a <code>null</code> stream reader.</exception>
		public static Task<bool> MoveNext<T>(this IAsyncStreamReader<T> streamReader) where T : class
		{
			// The generic constraint limits this helper to reference element types; the null check
			// runs before the call so a null reader fails here rather than inside MoveNext.
			if (streamReader == null)
			{
				throw new ArgumentNullException("streamReader");
			}
			// Passing CancellationToken.None means this read cannot be cancelled by the caller.
			return streamReader.MoveNext(System.Threading.CancellationToken.None);
		}
	}
}
