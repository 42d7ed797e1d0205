using System;

namespace Welririx.Core.Business
{
	/// <summary>A code-table component: a code users type and its description.</summary>
	public interface IComponentCode : IComponent
	{
		/// <summary>The code (the component's ID).</summary>
		string Code { get; set; }

		/// <summary>The description of the code.</summary>
		string Description { get; set; }

		/// <summary>True when the code table's module is licensed (asks the licence stand-in).</summary>
		bool IsLicensed { get; }
	}

	/// <summary>
	/// Base of code-table components (priorities, problems, maintenance types, ...): columns
	/// CODE (the ID, so LoadByID and Load find a code) and DESCRIPTION. The derived class
	/// declares its key (&lt;ClassName&gt;Key) and any further columns.
	/// </summary>
	[Serializable]
	public abstract class ComponentCode : Component, IComponentCode
	{
		/// <summary>The code.</summary>
		[ID]
		public string Code { get; set; }

		/// <summary>The description.</summary>
		public string Description { get; set; }

		/// <summary>True when the licence stand-in licenses the module (it never does).</summary>
		public bool IsLicensed
		{
			get { return Welririx.Licensing.LicenseManager.IsLicensed(GetType().Namespace); }
		}
	}
}
