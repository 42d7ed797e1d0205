using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The GroupProject items, filtered by the properties below.</summary>
	public interface IGroupProjectCollection : IComponentCollection
	{

	}
}
