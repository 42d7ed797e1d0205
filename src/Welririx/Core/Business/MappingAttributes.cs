using System;

namespace Welririx.Core.Business
{
	/// <summary>
	/// Names the table of a component class where it differs from the convention: the class
	/// name upper case, in the schema named after the namespace (the part after "Welririx.",
	/// upper case, dots as underscores: Welririx.AssetManagement.Fleet -> ASSETMANAGEMENT_FLEET).
	/// <c>[Table("HISTORY")]</c> keeps the namespace's schema; <c>[Table("PLANNING.PLANDEFN")]</c>
	/// names the schema too.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
	public sealed class TableAttribute : System.Attribute
	{
		/// <summary>"TABLE" or "SCHEMA.TABLE".</summary>
		public TableAttribute(string name)
		{
			int dot = name.LastIndexOf('.');
			if (dot > 0)
			{
				Schema = name.Substring(0, dot);
				Name = name.Substring(dot + 1);
			}
			else
			{
				Name = name;
			}
		}

		/// <summary>The schema, or null for the namespace's schema.</summary>
		public string Schema { get; private set; }

		/// <summary>The table name.</summary>
		public string Name { get; private set; }
	}

	/// <summary>
	/// Names the column of a property where it differs from the convention (property name upper
	/// case; for a reference to another component: property name upper case + "KEY").
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
	public sealed class ColumnAttribute : System.Attribute
	{
		/// <summary>The column name, e.g. "TOTCOST".</summary>
		public ColumnAttribute(string name)
		{
			Name = name;
		}

		/// <summary>The column name.</summary>
		public string Name { get; private set; }

		/// <summary>
		/// For a reference only: the property of the referenced component stored in the column
		/// instead of its key (e.g. "EmployeeID").
		/// </summary>
		public string RefProperty { get; set; }
	}

	/// <summary>
	/// Marks the key property. Without it the key is the property named &lt;ClassName&gt;Key.
	/// An int or long key that is 0 on Add gets the next free number.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
	public sealed class KeyAttribute : System.Attribute
	{
	}

	/// <summary>
	/// Marks the properties that identify a component for users (its code, number or name):
	/// <c>LoadByID</c> loads by them. A component may mark several (e.g. a reference and a code).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
	public sealed class IDAttribute : System.Attribute
	{
	}

	/// <summary>Keeps a public property out of the table.</summary>
	[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
	public sealed class NotMappedAttribute : System.Attribute
	{
	}

	/// <summary>
	/// Marks a component class that has no table of its own (a computed or virtual component):
	/// the schema step makes no table for it and the engine refuses to load it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public sealed class NotPersistentAttribute : System.Attribute
	{
	}
}
