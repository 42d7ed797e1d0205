using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The standard work order activity collection: loads by its filter properties.</summary>
	public interface IStandardWorkOrderActivityCollection : IComponentCollection
	{

		/// <summary>The item at a position.</summary>
		IStandardWorkOrderActivity this[int index] { get; }
	}
}
