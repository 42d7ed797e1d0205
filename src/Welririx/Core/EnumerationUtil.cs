using System;

namespace Welririx.Core
{
	/// <summary>Conversions of stored or posted text to enumeration values.</summary>
	public static class EnumerationUtil
	{
		/// <summary>
		/// The value of enumeration <typeparamref name="T"/> that <paramref name="value"/> names:
		/// its number ("3") or its name (any case, "Code"). Throws ArgumentException when the text
		/// is neither.
		/// </summary>
		public static T GetValue<T>(string value) where T : struct
		{
			if (!typeof(T).IsEnum)
				throw new ArgumentException(typeof(T).FullName + " is no enumeration");
			string s = (value ?? "").Trim();
			int n;
			if (int.TryParse(s, out n))
				return (T)System.Enum.ToObject(typeof(T), n);
			T result;
			if (s.Length > 0 && System.Enum.TryParse<T>(s, true, out result))
				return result;
			throw new ArgumentException("'" + value + "' is no value of " + typeof(T).Name);
		}
	}
}
