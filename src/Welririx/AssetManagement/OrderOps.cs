using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.AssetManagement
{
	#region OrderOps
	/// <summary>
	/// Turns order-ops (IDOperativeByCommonID "Component.Property.Path" with a direction) into
	/// the sort of a collection's next load: the path after the component's name, in the
	/// direction given.
	/// </summary>
	internal static class OrderOps
	{
		/// <summary>
		/// Sets the collection's order from <paramref name="order"/> (nothing when null or empty).
		/// Error when an op is not a CommonID or names no property path of the items.
		/// </summary>
		public static Result Apply<T>(ComponentCollection<T> collection, DBOperativeCollection order) where T : class, IReadOnlyComponent
		{
			if (order == null) return Result.Success;
			bool first = true;
			foreach (IDOperative op in order)
			{
				IDOperativeByCommonID byId = op as IDOperativeByCommonID;
				if (byId == null || string.IsNullOrEmpty(byId.CommonID))
					return new Result(collection, 7010, ResultSeverity.Error, "Only CommonID order-ops can order " + collection.GetType().Name);
				int dot = byId.CommonID.IndexOf('.');
				string path = dot < 0 ? byId.CommonID : byId.CommonID.Substring(dot + 1);
				Result r = first ? collection.SetOrderBy(path, byId.Direction) : collection.AddOrderBy(path, byId.Direction);
				if (r.HasFailed) return r;
				first = false;
			}
			return Result.Success;
		}
	}
	#endregion
}
