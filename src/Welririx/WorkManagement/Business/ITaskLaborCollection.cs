using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The task labor collection: loads by its filter properties.</summary>
	public interface ITaskLaborCollection : IComponentCollection
	{

		/// <summary>The item at a position.</summary>
		ITaskLabor this[int index] { get; }
	}
}
