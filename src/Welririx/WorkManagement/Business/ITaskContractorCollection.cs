using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The TaskContractor items, filtered by the properties below.</summary>
	public interface ITaskContractorCollection : IComponentCollection
	{

	}
}
