#region Using
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
#endregion

namespace Welririx.UI.Web
{
	public abstract partial class VisualApplet
	{
		#region Grid state
		/// <summary>
		/// Takes the edits posted by the page's grids into their bound collections: the added rows
		/// (AddGridRows), the updated rows (UpdateGridRows) and the deleted keys (DeleteGridRows);
		/// a grid whose edits were all saved has them accepted.
		/// </summary>
		protected Result UpdateGridStates()
		{
			Result result = Result.Success;
			foreach (object value in new ArrayList(ControlValues.Values))
			{
				GridState gs = value as GridState;
				if (gs != null)
				{
					result += SaveGridEdits(gs);
				}
			}
			return result;
		}

		/// <summary>Saves one grid's edits (as UpdateGridStates does for every grid of the page).</summary>
		internal Result SaveGridEdits(GridState gs)
		{
			Result result = Result.Success;
			bool edited = gs.AddedRows.Count > 0 || gs.UpdatedRows.Count > 0 || gs.DeletedKeys.Count > 0;
			if (gs.AddedRows.Count > 0)
			{
				result += AddGridRows(gs);
			}
			if (gs.UpdatedRows.Count > 0)
			{
				result += UpdateGridRows(gs);
			}
			if (gs.DeletedKeys.Count > 0)
			{
				result += DeleteGridRows(gs);
			}
			if (edited && result.IsSuccess)
			{
				// saved: the rows are the collection's now, not pending edits
				result += gs.AcceptEdits();
			}
			return result;
		}

		/// <summary>Binds the grid's added rows into its collection, then saves each new component.</summary>
		protected virtual Result AddGridRows(GridState gs)
		{
			bool bContinue;
			ComponentList added = new ComponentList(CurrentUser);
			Result result = BindGridData(gs, GridCollection(gs), gs.AddedRows.GetEnumerator(), true, added, out bContinue);
			if (result.IsSuccess && bContinue)
			{
				foreach (IComponent item in BoundItems(added))
				{
					result += item.Add();
				}
			}
			return result;
		}

		/// <summary>
		/// Adds a new component to the grid's collection for each added row, its properties set from
		/// the row's cells; bContinue tells whether rows were bound.
		/// </summary>
		protected virtual Result BindAddedGridRows(GridState gs, out bool bContinue)
		{
			return BindGridData(gs, GridCollection(gs), gs.AddedRows.GetEnumerator(), true, new ComponentList(CurrentUser), out bContinue);
		}

		/// <summary>Binds the grid's updated rows into their components, then saves each of them.</summary>
		protected virtual Result UpdateGridRows(GridState gs)
		{
			bool bContinue;
			ComponentList updated = new ComponentList(CurrentUser);
			Result result = BindGridData(gs, GridCollection(gs), gs.UpdatedRows.GetEnumerator(), false, updated, out bContinue);
			if (result.IsSuccess && bContinue)
			{
				foreach (IComponent item in BoundItems(updated))
				{
					result += item.Update();
				}
			}
			return result;
		}

		/// <summary>Sets the properties of the components of the grid's updated rows from their cells.</summary>
		protected virtual Result BindUpdatedGridRows(GridState gs, out bool bContinue)
		{
			return BindGridData(gs, GridCollection(gs), gs.UpdatedRows.GetEnumerator(), false, new ComponentList(CurrentUser), out bContinue);
		}

		/// <summary>
		/// Binds grid rows (GridState.GridRow items of records) into components of the collection:
		/// with isAdd a new component of the collection's item type is made for each row and added
		/// to the collection, else the row's component (its item, or the collection's by key) is
		/// taken. Each gets its properties from the row's cells (a cell names its property by its
		/// column's DataField, which may start with the component's class name, else by the column
		/// id without "gc") and goes into compList under its full type name (each row under its own
		/// id after the first). bIsNewRecord is true when rows were bound (new ones for isAdd).
		/// </summary>
		protected Result BindGridData(GridState gs, IComponentCollection comps, IEnumerator records, bool isAdd, ComponentList compList, out bool bIsNewRecord)
		{
			bIsNewRecord = false;
			if (comps == null)
			{
				return Result.Failure("The grid " + (gs == null ? "" : gs.ID) + " is bound to no collection");
			}
			Result result = Result.Success;
			int count = 0;
			while (records != null && records.MoveNext())
			{
				GridState.GridRow row = records.Current as GridState.GridRow;
				if (row == null)
				{
					continue;
				}
				IComponent item;
				if (isAdd)
				{
					item = NewComponent(comps.ItemType.FullName);
					if (item == null)
					{
						return Result.Failure("Cannot create " + comps.ItemType.FullName);
					}
					result += CopyCells(row, item);
					ComponentCollection owned = comps as ComponentCollection;
					if (owned != null)
					{
						// a new row of a child collection belongs to the collection's owner
						owned.Adopt(item);
					}
					result += comps.Add(item);
				}
				else
				{
					item = row.Item as IComponent;
					if (item == null && (!comps.FindByKey(row.Key, out item).IsSuccess || item == null))
					{
						result += Result.Failure("No row with key " + row.Key + " in " + gs.ID);
						continue;
					}
					result += CopyCells(row, item);
				}
				if (compList != null)
				{
					string id = item.GetType().FullName + (count == 0 ? "" : "#" + count.ToString());
					compList.Add(item, id);
				}
				count++;
				bIsNewRecord = true;
			}
			return result;
		}

		/// <summary>Deletes the components of the grid's deleted keys and takes them out of its collection.</summary>
		protected virtual Result DeleteGridRows(GridState gs)
		{
			IComponentCollection coll = GridCollection(gs);
			if (coll == null)
			{
				return Result.Failure("The grid " + gs.ID + " is bound to no collection");
			}
			Result result = Result.Success;
			foreach (object key in new ArrayList(gs.DeletedKeys))
			{
				IComponent item;
				if (coll.FindByKey(key, out item).IsSuccess && item != null)
				{
					result += item.Delete();
					if (result.IsSuccess)
					{
						result += coll.Remove(item);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Takes the grid's edits into its bound collection without saving anything (for a grid
		/// whose page names the rules its edits must reach first, Grid.BindEditsBefore): the added
		/// rows become new components of the collection (BindAddedGridRows), the updated rows go
		/// into theirs (BindUpdatedGridRows) and the deleted rows leave it; then the grid's edits
		/// are accepted. A failure leaves the edits pending.
		/// </summary>
		internal Result BindGridEdits(GridState gs)
		{
			Result result = Result.Success;
			bool bContinue;
			if (gs.AddedRows.Count > 0)
			{
				result += BindAddedGridRows(gs, out bContinue);
			}
			if (result.IsSuccess && gs.UpdatedRows.Count > 0)
			{
				result += BindUpdatedGridRows(gs, out bContinue);
			}
			IComponentCollection coll = GridCollection(gs);
			GridColumn keyColumn = gs.Columns[gs.PrimaryColumn];
			if (result.IsSuccess && coll != null && keyColumn != null && gs.DeletedKeys.Count > 0)
			{
				foreach (object key in new ArrayList(gs.DeletedKeys))
				{
					List<IComponent> items = new List<IComponent>();
					foreach (object item in coll)
					{
						items.Add(item as IComponent);
					}
					foreach (IComponent item in items)
					{
						if (item != null && Convert.ToString(DataPath.GetValue(item, keyColumn.Bind.Replace('#', '.'))) == Convert.ToString(key))
						{
							result += coll.Remove(item);
							break;
						}
					}
				}
			}
			if (result.IsSuccess)
			{
				result += gs.AcceptEdits();
			}
			return result;
		}

		/// <summary>Called after the rows of a grid were rearranged in its popup.</summary>
		public virtual Result GridRearrangeClosed(params object[] args)
		{
			return UpdateGridStates();
		}

		/// <summary>The collection the grid shows: its DataSource, or the object its Bind path names.</summary>
		protected IComponentCollection GridCollection(GridState gs)
		{
			if (gs == null)
			{
				return null;
			}
			IComponentCollection coll = gs.DataSource as IComponentCollection;
			if (coll == null)
			{
				coll = GetComponentProperty(gs.Bind) as IComponentCollection;
			}
			return coll;
		}

		private static IEnumerable<IComponent> BoundItems(ComponentList list)
		{
			List<IComponent> items = new List<IComponent>();
			foreach (string id in list.IDs)
			{
				IComponent item = list.GetByID(id);
				if (item != null)
				{
					items.Add(item);
				}
			}
			return items;
		}

		/// <summary>Sets the component's properties from the row's cells.</summary>
		private static Result CopyCells(GridState.GridRow row, IComponent item)
		{
			Result result = Result.Success;
			foreach (GridState.GridCell cell in row.Cells)
			{
				string property = PropertyOfCell(cell, item.GetType());
				if (property != null)
				{
					result += item.SetProperty(property, cell.Value);
					result += FindNamedReference(item, property);
				}
			}
			return result;
		}

		/// <summary>
		/// A cell that names a referenced component by its ID ("JobClassification.Code") makes the
		/// reference that component: it is loaded by that ID, so its key is stored.
		/// </summary>
		private static Result FindNamedReference(IComponent item, string property)
		{
			string[] parts = property.Split('.');
			Component reference = parts.Length == 2 ? Member(item, parts[0]) as Component : null;
			if (reference == null || !reference.Map.IDs.Exists(id => string.Equals(id.Name, parts[1], StringComparison.OrdinalIgnoreCase))
				|| NullDefault.IsNullDefault(reference.GetProperty(parts[1])))
			{
				return Result.Success;
			}
			Result found = reference.LoadByID();
			return found.IsNoDataFound ? Result.Success : found;
		}

		/// <summary>
		/// The property path a cell writes on a component of the type, or null: the column's
		/// DataField ('#' markers dropped, as DataPath reads them; a first part naming the class is dropped), else the column id
		/// without the "gc" prefix; only a path whose first part is a property of the type.
		/// </summary>
		private static string PropertyOfCell(GridState.GridCell cell, Type type)
		{
			string path = cell.DataField;
			if (String.IsNullOrEmpty(path))
			{
				string column = cell.ColumnID;
				if (String.IsNullOrEmpty(column))
				{
					return null;
				}
				path = column.StartsWith("gc", StringComparison.Ordinal) && column.Length > 2 ? column.Substring(2) : column;
			}
			path = path.Replace("#", "");
			string[] parts = path.Split('.');
			if (type.GetProperty(parts[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) != null)
			{
				return path;
			}
			if (parts.Length > 1 && (parts[0] == type.Name || Array.Exists(type.GetInterfaces(), i => i.Name == "I" + parts[0] || i.Name == parts[0])))
			{
				string rest = path.Substring(parts[0].Length + 1);
				return type.GetProperty(rest.Split('.')[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) != null ? rest : null;
			}
			return null;
		}

		/// <summary>Reads a public property of an object by name; null when it has none.</summary>
		internal static object Member(object target, string name)
		{
			if (target == null)
			{
				return null;
			}
			PropertyInfo prop = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (prop != null && prop.GetIndexParameters().Length == 0)
			{
				return prop.GetValue(target, null);
			}
			FieldInfo field = target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
			return field == null ? null : field.GetValue(target);
		}
		#endregion
	}
}
