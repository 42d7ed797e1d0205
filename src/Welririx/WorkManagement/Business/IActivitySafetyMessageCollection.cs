using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The activity safety message collection: loads by its filter properties.</summary>
	public interface IActivitySafetyMessageCollection : IComponentCollection
	{
		/// <summary>Update All.</summary>
		Result UpdateAll();
		/// <summary>The item at a position.</summary>
		IActivitySafetyMessage this[int index] { get; }
	}
}
