// STAND-INS for the Content module's editors that the first commit opens by moniker:
// Welririx.Content.Editor.BindEditorApplet (pick properties of a component for a standard work
// order's details) and PageEditorApplet (the page of an activity's detail). The real ones are the
// content editor's screens. The property picker shows the shared lookup view
// (stubs/StandIns/LookupStandIn.cs) over the stored properties of the component (its mapping to
// the database): several picked come back as the tree's checked nodes, one picked goes to the
// caller's UpdateBindAndType. The page editor is the shared read-only view
// (stubs/StandIns/ViewerStandIn.cs) of the activity detail types that show the page class.
#region Using
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Data.Mapping;
using Welririx.StandIns;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
#endregion

namespace Welririx.Content.Editor
{
	/// <summary>
	/// The stored (non-reference) properties of the component of the moniker. A node id is
	/// "P-_-Class-_-Moniker-_-Property-_--_--_-SqlType-_-Property" (the callers split it by "-_-").
	/// </summary>
	public class BindEditorApplet : LookupStandIn
	{
		private const string Decorator = "-_-";

		protected override string Module { get { return "Content"; } }
		protected override string Component { get { return "Property"; } }
		protected override string[] Columns { get { return new[] { "Node=Node", "Property=Property", "Type=Type" }; } }
		protected override int FilterIndex { get { return 1; } }

		/// <summary>Several properties may be picked when the caller takes them back.</summary>
		protected override bool MultiSelect { get { return GetStateValue<bool>("BindMulti"); } }

		/// <summary>
		/// Opens on the properties of the component of the moniker (title, the caller's id and
		/// moniker and the flags are the real screen's; the fourteenth value asks for several).
		/// </summary>
		public Result InitView(string title, string componentMoniker, string a, string callerId, string callerMoniker, string kind, string b,
			bool c, string d, string e, string f, bool g, bool h, bool multiSelect, bool i, bool j)
		{
			Type type = MapRegistry.ResolveClass(MapRegistry.FindType(componentMoniker));
			if (MapRegistry.GetMap(type) == null)
			{
				return Result.Failure("No component " + componentMoniker + " to pick properties of");
			}
			VisualApplet caller = GetApplet(ParentDelegate);
			SaveStateValue("BindMoniker", componentMoniker);
			SaveStateValue("BindMulti", multiSelect);
			SaveStateValue("BindControl", caller == null ? "" : caller.VContext.SourceID);
			return OpenLookup(null, null);
		}

		/// <summary>The mapped properties starting with the text: node id, property, SQL type.</summary>
		public override Result FindRows(string startsWith, out DataTable rows)
		{
			rows = new DataTable(Component);
			foreach (string column in new[] { "Node", "Property", "Type" })
			{
				rows.Columns.Add(column, typeof(string));
			}
			string moniker = GetStateValue<string>("BindMoniker") ?? "";
			ComponentMap map = MapRegistry.GetMap(MapRegistry.ResolveClass(MapRegistry.FindType(moniker)));
			if (map == null)
			{
				return Result.Failure("No component " + moniker);
			}
			foreach (PropertyMap property in map.Columns)
			{
				string sqlType = SqlType(property.ValueType);
				if (property.IsReference || sqlType == null || !property.Name.StartsWith((startsWith ?? "").Trim(), StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				string node = String.Join(Decorator, new[] { "P", map.Type.Name, moniker, property.Name, "", "", sqlType, property.Name });
				rows.Rows.Add(node, property.Name, sqlType);
			}
			return Result.Success;
		}

		private static string SqlType(Type type)
		{
			type = Nullable.GetUnderlyingType(type) ?? type;
			if (type == typeof(string)) return "string";
			if (type == typeof(int) || type == typeof(long) || type == typeof(short)) return "int";
			if (type == typeof(decimal) || type == typeof(double) || type == typeof(float)) return "decimal";
			if (type == typeof(bool)) return "bool";
			if (type == typeof(DateTime)) return "datetime";
			return null;
		}

		/// <summary>Several: the checked nodes; one: the caller's UpdateBindAndType for the field that opened the editor.</summary>
		protected override Result Picked(GridState state)
		{
			if (MultiSelect)
			{
				TreeSelectionState nodes = new TreeSelectionState();
				foreach (GridState.GridRow row in state.SelectedRows)
				{
					nodes.CheckedNodeIds.Add(Convert.ToString(row.Cells["Node"].Value));
				}
				return CloseModalView(nodes);
			}
			string bind = Convert.ToString(Cell(state, 1));
			string sqlType = Convert.ToString(Cell(state, 2));
			Result result = CallParentDelegate("UpdateBindAndType", GetStateValue<string>("BindControl"), bind, bind, GetStateValue<string>("BindMoniker"), sqlType, "", "", sqlType);
			return result.HasFailed ? OpenErrorBox(result) : result + CloseView();
		}
	}

	/// <summary>The activity detail types that show the page class, read-only (the caller only closes it).</summary>
	public class PageEditorApplet : ViewerStandIn
	{
		protected override string Module { get { return "WorkManagement"; } }
		protected override string Component { get { return "ActivityDetailType"; } }
		protected override string[] Columns { get { return new[] { "ActivityDetailType.ActivityDetailTypeKey", "ActivityDetailType.ClassName", "ActivityDetailType.Description", "ActivityDetailType.Activity.ActivityCode" }; } }

		/// <summary>Opens on the detail types of the page class (the flag, title and description are the real screen's).</summary>
		public Result InitView(bool modal, string pageClass, string title, string description)
		{
			return OpenRecord("ActivityDetailType.ClassName", pageClass ?? "");
		}
	}
}
