using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Res_General_GetCharacterlist : ResBase
	{
		/// <summary>
		/// The character list starts empty and is never null after construction.
		/// </summary>
		public List<CharacterInfo> mCharacterList = new List<CharacterInfo>();
	}
}
