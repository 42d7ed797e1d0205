using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The global wolog detail page collection: loads by its filter properties.</summary>
	public interface IGlobalWOLogDetailPageCollection : IComponentCollection
	{

		/// <summary>The item at a position.</summary>
		IGlobalWOLogDetailPage this[int index] { get; }
	}
}
