using System;

namespace Cyrevio.Utils
{
	/// <summary>
	/// The game's settings files are encrypted, and this build has no decoder for them.
	/// </summary>
	public static class EncryptionUtils
	{
		/// <summary>
		/// Always throws: the encrypted settings files are not readable in this build.
		/// </summary>
		public static string DecryptText(byte[] bytes)
		{
			throw new NotSupportedException("The settings files are encrypted and are not readable in this build.");
		}
	}
}
