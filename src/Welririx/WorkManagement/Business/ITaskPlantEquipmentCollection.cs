using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The task plant equipment collection: loads by its filter properties.</summary>
	public interface ITaskPlantEquipmentCollection : IComponentCollection
	{

		/// <summary>The item at a position.</summary>
		ITaskPlantEquipment this[int index] { get; }
	}
}
