using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The ActivitySafetyMessage items, filtered by the properties below.</summary>
	public interface IActivitySafetyMessageCollection : IComponentCollection
	{
		/// <summary>Saves every item (new ones are added).</summary>
		Result UpdateAll();
	}
}
