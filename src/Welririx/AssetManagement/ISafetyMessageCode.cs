using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region ISafetyMessageCode
	/// <summary>A safety message code (code and the message text as description).</summary>
	public interface ISafetyMessageCode : IComponent, IComponentCode
	{
	}
	#endregion
}
