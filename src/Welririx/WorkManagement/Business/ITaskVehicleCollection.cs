using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The TaskVehicle items, filtered by the properties below.</summary>
	public interface ITaskVehicleCollection : IComponentCollection
	{

	}
}
