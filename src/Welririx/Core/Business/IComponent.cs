using System;
using System.Collections;
using System.Linq.Expressions;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
	/// <summary>
	/// A business component that can be read from the database. Implemented by
	/// <see cref="Component"/> and <see cref="ComponentCollection{T}"/>.
	/// </summary>
	public interface IReadOnlyComponent
	{
		/// <summary>
		/// Loads the component: by its key when the key is set, else by the properties that
		/// have been given a value (the first matching row). A collection loads by its filter
		/// properties. NoDataFound when no row matches.
		/// </summary>
		Result Load();

		/// <summary>Loads the row whose key equals the key property. NoDataFound when none.</summary>
		Result LoadByKey();

		/// <summary>Loads the row whose ID properties (see <see cref="IDAttribute"/>) equal the component's. NoDataFound when none.</summary>
		Result LoadByID();

		/// <summary>True after a successful load or add.</summary>
		bool IsLoaded { get; }

		/// <summary>
		/// When true (default) the screens load the component themselves once a bound control
		/// sets its key or ID (LoadByKey / LoadByID); when false it stays as set until the applet
		/// loads it. References and child collections load when first read either way.
		/// </summary>
		bool AutoLoad { get; set; }

		/// <summary>
		/// When true, Load also loads the child collections, and Add, Update and Delete also
		/// save or delete them (default false).
		/// </summary>
		bool ProcessCollectionsRecursively { get; set; }

		/// <summary>The value of the key property (null for a collection, which has none to set).</summary>
		object PrimaryKey { get; set; }

		/// <summary>
		/// Loads by where-ops: a component the first row that matches them (NoDataFound when
		/// none), a collection every row that matches them and its filter properties.
		/// </summary>
		Result Load(DBOperativeCollection where);

		/// <summary>As <see cref="Load(DBOperativeCollection)"/>; whole components are loaded, so the select list is not needed.</summary>
		Result Load(DBOperativeCollection select, DBOperativeCollection where);

		/// <summary>The user the component works for (may be null).</summary>
		IAccessUser UserInfo { get; set; }

		/// <summary>The database provider (the user's, else the session's default).</summary>
		CDBProvider GetProvider();

		/// <summary>The value of a public property by name (a path "A.B" reads through references).</summary>
		object GetProperty(string propertyName);
	}

	/// <summary>A business component that can also be saved and deleted.</summary>
	public interface IComponent : IReadOnlyComponent
	{
		/// <summary>Inserts the component (an int key that is 0 gets the next number).</summary>
		Result Add();

		/// <summary>Updates the component's row; a component with no key yet is added.</summary>
		Result Update();

		/// <summary>Deletes the component's row (and with ProcessCollectionsRecursively its child collections).</summary>
		Result Delete();

		/// <summary>Sets a public property by name, converting the value to the property's type.</summary>
		Result SetProperty(string propertyName, object value);

		/// <summary>Copies the values of the properties that both have in common, except the key.</summary>
		Result CopyFrom(object source);

		/// <summary>As <see cref="CopyFrom(object)"/>; the key only when <paramref name="copyKey"/>.</summary>
		Result CopyFrom(object source, bool copyKey);

		/// <summary>
		/// Empties the component: every mapped property back to its null default, references to
		/// none, not loaded (a collection: no items). Nothing changes in the database.
		/// </summary>
		Result Clear();

		/// <summary>The name of the component's table (a collection: its items' table).</summary>
		string TableName { get; }

		/// <summary>
		/// The product family of the component's table: the module the table's schema is named
		/// after ("AssetManagement.Roadway" for schema ASSETMANAGEMENT_ROADWAY).
		/// </summary>
		string TablesProductFamily { get; }

		/// <summary>Begins a named transaction on the component's provider.</summary>
		Result BeginTransaction(string name);

		/// <summary>Begins a transaction named by the provider (end it with the unnamed Commit or RollBack).</summary>
		Result BeginTransaction();

		/// <summary>Commits the named transaction.</summary>
		Result CommitTransaction(string name);

		/// <summary>Commits the innermost open transaction.</summary>
		Result CommitTransaction();

		/// <summary>Rolls the named transaction back.</summary>
		Result RollBackTransaction(string name);

		/// <summary>Rolls the innermost open transaction back.</summary>
		Result RollBackTransaction();
	}

	/// <summary>
	/// A collection of components of one kind. Filter properties declared on the collection
	/// class (e.g. <c>int Activity</c>) select the rows whose column of that name equals the
	/// value, when the value is not its type's null default.
	/// </summary>
	public interface IComponentCollection : IComponent, IEnumerable
	{
		/// <summary>Number of items.</summary>
		int Count { get; }

		/// <summary>Loads the items for which the expression holds (plus the filter properties).</summary>
		Result Load<T>(Expression<Func<T, bool>> where);

		/// <summary>Sets the order of the next loads by a property path of the item.</summary>
		Result SetOrderBy(string propertyPath, OrderByDirection direction);

		/// <summary>The most rows a load returns (0: no limit).</summary>
		int MaxRecords { get; set; }

		/// <summary>Adds an item to the collection (not to the database).</summary>
		Result Add(IComponent item);

		/// <summary>Removes an item (or the item with its key) from the collection, not from the database.</summary>
		Result Remove(IComponent item);

		/// <summary>Finds an item by its key.</summary>
		Result FindByKey(object key, out IComponent item);

		/// <summary>The interface type of the items.</summary>
		Type ItemType { get; }
	}
}
