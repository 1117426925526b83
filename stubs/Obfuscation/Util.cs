// Stand-in for the maker's data hiding (Obfuscation.Util): decodes nothing, the bytes are handed back as they are.
namespace Obfuscation
{
	public static class Util
	{
		/// <summary>The project's data files are written plain, so there is nothing to undo.</summary>
		public static byte[] Decrypt(byte[] data)
		{
			return data;
		}
	}
}
