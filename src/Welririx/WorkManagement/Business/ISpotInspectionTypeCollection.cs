using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The spot inspection type collection: loads by its filter properties.</summary>
	public interface ISpotInspectionTypeCollection : IComponentCollection
	{

		/// <summary>The item at a position.</summary>
		ISpotInspectionType this[int index] { get; }
	}
}
