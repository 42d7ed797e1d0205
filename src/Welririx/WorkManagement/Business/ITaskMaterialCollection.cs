using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The task material collection: loads by its filter properties.</summary>
	public interface ITaskMaterialCollection : IComponentCollection
	{

		/// <summary>The item at a position.</summary>
		ITaskMaterial this[int index] { get; }
	}
}
