using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The TaskTool items, filtered by the properties below.</summary>
	public interface ITaskToolCollection : IComponentCollection
	{

	}
}
