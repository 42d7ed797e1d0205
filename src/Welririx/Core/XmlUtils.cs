using System;
using System.IO;
using System.Xml;

namespace Welririx.Core
{
	/// <summary>XML helpers.</summary>
	public static class XmlUtils
	{
		/// <summary>Loads an XML file into <paramref name="doc"/> (a new document when null). Error when it is missing or malformed.</summary>
		public static Result LoadXMLDomFromFile(string file, ref XmlDocument doc)
		{
			if (!File.Exists(file))
				return new Result("XmlUtils", 9301, ResultSeverity.Error, "File " + file + " not found.");
			try
			{
				if (doc == null) doc = new XmlDocument();
				doc.Load(file);
				return Result.Success;
			}
			catch (Exception ex)
			{
				return new Result("XmlUtils", 9302, ResultSeverity.Error, "Could not read " + file + ": " + ex.Message, ex);
			}
		}
	}
}
