using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The estimated contractor lines of a planned task.</summary>
	public interface IEstimatedContractorCollection : IComponentCollection
	{
	}
}
