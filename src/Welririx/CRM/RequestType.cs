using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.WorkManagement;

namespace Welririx.CRM
{
	#region RequestTypeBase
	/// <summary>The member of <see cref="RequestType"/> named like the class (C# allows it only when inherited).</summary>
	[Serializable]
	public abstract class RequestTypeBase : Component
	{
		/// <summary>Code of the type.</summary>
		[ID]
		public string RequestType { get; set; } = string.Empty;
	}
	#endregion

	#region RequestType
	/// <summary>A kind of service request and what a work order made from it takes.</summary>
	[Serializable]
	[Table("CRM.REQUESTTYPE")]
	public class RequestType : RequestTypeBase, IRequestType
	{
		#region Properties
		/// <summary>Key of the type.</summary>
		[Key]
		public int RequestTypeKey { get; set; }
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		/// <summary>True when a work order may be made from a request of this type.</summary>
		public bool AllowWorkOrder { get; set; }
		/// <summary>True when the work order takes the request's address.</summary>
		public bool InclAddrInWO { get; set; }
		/// <summary>Standard work order suggested for the work order.</summary>
		[Column("STDWOKEY")]
		public IStandardWorkOrder StandardWorkOrder
		{
			get { return GetReference<IStandardWorkOrder>("StandardWorkOrder"); }
			set { SetReference("StandardWorkOrder", value); }
		}
		#endregion
	}
	#endregion
}
