using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetDetail
	/// <summary>
	/// An asset as the component of its asset type (the vehicle, the water main, ...): what
	/// <see cref="IAsset.Detail"/> gives.
	/// </summary>
	public interface IAssetDetail
	{
		/// <summary>The asset type's component holding the asset (null when the type names none or it was not found).</summary>
		IComponent Component { get; }

		/// <summary>A property of that component converted to T; T's default when there is no component or no such property.</summary>
		T GetProperty<T>(string propertyName);
	}
	#endregion

	#region AssetDetail
	/// <summary>The <see cref="IAssetDetail"/> of an asset: the component of its asset type loaded by the asset's key.</summary>
	[Serializable]
	public class AssetDetail : IAssetDetail
	{
		private readonly IComponent m_Component;

		/// <summary>Wraps the loaded component (may be null).</summary>
		public AssetDetail(IComponent component)
		{
			m_Component = component;
		}

		/// <summary>The asset type's component holding the asset.</summary>
		public IComponent Component
		{
			get { return m_Component; }
		}

		/// <summary>A property of the component converted to T; T's default when there is none.</summary>
		public T GetProperty<T>(string propertyName)
		{
			if (m_Component == null) return default(T);
			object v = m_Component.GetProperty(propertyName);
			if (v == null || v is DBNull) return default(T);
			if (v is T) return (T)v;
			return (T)Welririx.Core.Data.DbValues.ChangeType(v, typeof(T));
		}
	}
	#endregion
}
