// Stand-in for Managed DirectX 9, written for this game only: not the real library.
using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("GSS3K.Tests")]

namespace Microsoft.DirectX
{
	/// <summary>
	/// Thrown by the stand-in when a resource cannot be used, such as a sound file that is not a
	/// RIFF/WAVE file.
	/// </summary>
	public class DirectXException : Exception
	{
		public DirectXException(string message) : base(message)
		{
		}
	}
}
