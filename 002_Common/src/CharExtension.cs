/// <summary>
/// Char类的扩展
/// </summary>
public static class CharExtension
{
	/// <summary>
	/// 计算字符的真实长度...英文1 中文2
	/// </summary>
	public static int ExCalcLength(this char c)
	{
		// Counts hex digits of the char code; e.g. 'A' is 41, length 1; a 4-digit code gives 2.
		var hex = string.Format("{0:X}", (int)c);
		return hex.Length / 2;
	}
}
