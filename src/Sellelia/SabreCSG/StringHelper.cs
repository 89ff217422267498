namespace Sellelia.SabreCSG
{
	using UnityEngine;
	using System.Text;

	public static class StringHelper
	{
		/// <summary>
		/// Formats a camelCaseName to a Title Cased Name
		/// </summary>
		/// <returns>The display string.</returns>
		/// <param name="input">Input.</param>
		public static string ParseDisplayString( string input )
		{
			StringBuilder output = new StringBuilder();

			for (int i = 0; i < input.Length; i++)
			{
			    if (i > 0 && char.IsUpper(input[i]) && !char.IsUpper(input[i - 1]))
				{
					output.Append(' ');
				}
				output.Append(input[i]);
			}
			return output.ToString();
		}
	}
}
