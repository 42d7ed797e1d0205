using System;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core.Business;

namespace Welririx.Core.Attachments
{
	/// <summary>A catalog where attachments are kept, optionally in an external document management (EDMS) provider.</summary>
	public interface IAttachmentsCatalog : IComponent
	{
		/// <summary>The EDMS provider that keeps its documents ("" when kept by the application).</summary>
		string EDMSProviderName { get; set; }
	}

	/// <summary>The attachment catalogs.</summary>
	public interface IAttachmentsCatalogCollection : IComponentCollection
	{
		/// <summary>The names of the EDMS providers set up on any catalog (loads the catalogs).</summary>
		IList<string> GetEDMSProviderNames();
	}

	/// <summary>An attachment catalog (table CORE_ATTACHMENTS.ATTACHMENTSCATALOG).</summary>
	[Serializable]
	public class AttachmentsCatalog : Component, IAttachmentsCatalog
	{
		/// <summary>The key.</summary>
		public int AttachmentsCatalogKey { get; set; }
		/// <summary>The name.</summary>
		[ID]
		public string Name { get; set; }
		/// <summary>The EDMS provider.</summary>
		public string EDMSProviderName { get; set; }
	}

	/// <summary>The attachment catalogs.</summary>
	[Serializable]
	public class AttachmentsCatalogCollection : ComponentCollection<IAttachmentsCatalog>, IAttachmentsCatalogCollection
	{
		/// <summary>Loads the catalogs and gives the distinct EDMS provider names set on them.</summary>
		public IList<string> GetEDMSProviderNames()
		{
			Result r = Load();
			if (r.HasFailed)
				throw new ResultException(r);
			return this.Select(c => c.EDMSProviderName).Where(n => !string.IsNullOrEmpty(n)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
		}
	}
}
