// Replacement for the Lean Localization package (Lean.Localization): phrases are read once from
// the plain "NAME = text" file Resources/Phrases.txt beside the program.
namespace Lean.Localization
{
	public class LeanTranslation
	{
		public string Text;
	}

	public static class LeanLocalization
	{
		static Dictionary<string, LeanTranslation> phrases;

		/// <summary>The phrase with that name, or null when there is none.</summary>
		public static LeanTranslation GetTranslation(string name)
		{
			if (phrases == null)
			{
				phrases = new Dictionary<string, LeanTranslation>();
				foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Phrases.txt")))
				{
					int eq = line.IndexOf('=');
					if (eq > 0) phrases[line.Substring(0, eq).Trim()] = new LeanTranslation { Text = line.Substring(eq + 1).Trim() };
				}
			}
			phrases.TryGetValue(name, out LeanTranslation found);
			return found;
		}
	}
}
