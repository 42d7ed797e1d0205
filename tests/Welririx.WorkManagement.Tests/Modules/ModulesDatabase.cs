using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data.Mapping;
using Xunit;

namespace Welririx.WorkManagement.Tests.Modules
{
	/// <summary>
	/// Prepares the database through the core's schema step (which makes the module tables from
	/// the component mapping) and deletes the rows the tests added, newest first.
	/// </summary>
	public sealed class ModulesDatabase : IDisposable
	{
		private readonly List<IComponent> m_Added = new List<IComponent>();

		public ModulesDatabase()
		{
			Result r = DatabaseSchema.EnsureCreated();
			Assert.True(r.IsSuccess, r.Description);
			Prefix = "T" + Guid.NewGuid().ToString("N").Substring(0, 6);
		}

		/// <summary>Start of every code the tests give their rows.</summary>
		public string Prefix { get; private set; }

		/// <summary>Adds the component and remembers it for the clean-up.</summary>
		public T Add<T>(T component) where T : IComponent
		{
			Result r = component.Add();
			Assert.True(r.IsSuccess, r.Description);
			Track(component);
			return component;
		}

		/// <summary>Remembers a component added by the code under test.</summary>
		public void Track(IComponent component)
		{
			m_Added.Add(component);
		}

		public void Dispose()
		{
			for (int i = m_Added.Count - 1; i >= 0; i--)
				m_Added[i].Delete();
		}
	}
}
