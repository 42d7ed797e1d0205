using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The global wodetail page collection: loads by its filter properties.</summary>
	public interface IGlobalWODetailPageCollection : IComponentCollection
	{

		/// <summary>The item at a position.</summary>
		IGlobalWODetailPage this[int index] { get; }
	}
}
