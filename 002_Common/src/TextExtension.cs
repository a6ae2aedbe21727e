using UnityEngine;
using UnityEngine.UI;

public static class TextExtension 
{

	/// <summary>
	/// Clears the text.
	/// </summary>
	/// <param name="tx">Tx.</param>
	public static void ClearText (this Text tx) 
	{
		// Sets an empty string, not null.
		tx.text = string.Empty;
	}
}
