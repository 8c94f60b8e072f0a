// Small working replacement for Crosstales' Bad Word Filter: each whole word of the text that is on
// the list of one of the given languages, in any case, becomes as many stars as it has letters.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Crosstales.BadWord
{
	public class BadWordFilter
	{
		static Dictionary<string, string[]> badWords = new Dictionary<string, string[]>
		{
			{ "en", new string[] { "damn", "shit", "bastard" } },
			{ "ru", new string[] { "сука", "блядь", "дерьмо" } }
		};
		public static string ReplaceAll(string text, string[] languages)
		{
			foreach (string language in languages)
			{
				if (!badWords.ContainsKey(language))
					continue;
				foreach (string word in badWords[language])
					text = Regex.Replace(text, @"\b" + word + @"\b", match => new string('*', match.Length), RegexOptions.IgnoreCase);
			}
			return text;
		}
	}
}
