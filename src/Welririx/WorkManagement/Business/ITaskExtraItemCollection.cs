using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The task extra item collection: loads by its filter properties.</summary>
	public interface ITaskExtraItemCollection : IComponentCollection
	{

		/// <summary>The item at a position.</summary>
		ITaskExtraItem this[int index] { get; }
	}
}
