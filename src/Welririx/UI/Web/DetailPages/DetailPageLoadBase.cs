#region Using
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web.Hosting;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
#endregion

namespace Welririx.UI.Web.DetailPages
{
	/// <summary>
	/// Shows the detail pages (extra pages defined in the global settings or on an activity) that
	/// apply to a component on an applet's page. A detail page definition is a component with a
	/// Title (or Description), a ClassName naming its view, an optional formula (a property of type
	/// IEventHandler) that decides whether it shows, and optional EffectiveDate / ExpireDate.
	/// Subclasses pick the definitions (GetActivePages) and narrow their visibility
	/// (AfterValidateVisiblity).
	/// </summary>
	public abstract class DetailPageLoadBase
	{
		#region Fields
		private readonly VisualApplet m_Applet;
		#endregion

		#region Construction
		/// <summary>Builds the loader for the applet whose page shows the detail pages.</summary>
		protected DetailPageLoadBase(VisualApplet applet)
		{
			m_Applet = applet;
		}
		#endregion

		#region Properties
		/// <summary>The applet whose page shows the detail pages.</summary>
		protected VisualApplet Applet
		{
			get { return m_Applet; }
		}

		/// <summary>
		/// True when the definitions are judged against the parent component (its formula gets the
		/// component); false when no single component stands behind the page (bulk update).
		/// </summary>
		protected virtual bool IsParentComponentUsed
		{
			get { return true; }
		}
		#endregion

		#region Loading
		/// <summary>
		/// Shows the active detail pages (definitions of the collection type T) for the parent
		/// component inside the container: as tab pages of the first tab pane of the container when
		/// asTabs is true, else as a group box each at its end. pageName is the page that holds
		/// them; the ids of the added views are made from it. The views stay on the page on later
		/// postbacks until the applet shows another page.
		/// </summary>
		public Result Add<T>(IComponent parentComponent, string pageName, Control container, bool asTabs) where T : class, IComponentCollection
		{
			if (m_Applet == null)
			{
				return Result.Failure("No applet to show the detail pages on");
			}
			if (container == null)
			{
				return Result.Failure("No container for the detail pages of " + pageName);
			}
			if (IsParentComponentUsed && parentComponent == null)
			{
				return Result.Failure("No component for the detail pages of " + pageName);
			}
			List<IComponent> pages;
			Result result = GetActivePages<T>(parentComponent, out pages);
			if (!result.IsSuccess)
			{
				return result;
			}
			string prefix = "dp" + System.IO.Path.GetFileNameWithoutExtension(pageName ?? "") + "_";
			m_Applet.RemoveAddedViews(prefix);
			int index = 0;
			foreach (IComponent page in pages)
			{
				string url;
				Result found = GetViewUrl(page, out url);
				if (!found.IsSuccess)
				{
					result += found;
					continue;
				}
				object key = page.PrimaryKey;
				string id = prefix + (key == null || NullDefault.IsNullDefault(key) ? index.ToString() : Convert.ToString(key));
				result += m_Applet.AddView(container.ID, id, TitleOf(page), url, asTabs);
				index++;
			}
			return result;
		}

		/// <summary>
		/// The definitions of the collection type T that show for the parent component, in their
		/// DisplayOrder: those whose formula lets them show (AfterValidateVisiblity having the last
		/// word) and that are in effect today.
		/// </summary>
		protected virtual Result GetActivePages<T>(IComponent parentComponent, out List<IComponent> activeDetailPages) where T : class, IComponentCollection
		{
			activeDetailPages = new List<IComponent>();
			T definitions = ServerApplication.NewComponent<T>(m_Applet == null ? null : m_Applet.CurrentUser);
			if (definitions == null)
			{
				return Result.Failure("No collection " + typeof(T).FullName);
			}
			Type itemType = ItemTypeOf(definitions);
			Result result = Result.Success;
			if (itemType != null && itemType.GetProperty("DisplayOrder") != null)
			{
				result = definitions.SetOrderBy("DisplayOrder", OrderByDirection.Ascending);
			}
			if (result.IsSuccess)
			{
				result = definitions.Load();
			}
			if (!result.IsSuccess || result.IsNoDataFound)
			{
				return result.IsNoDataFound ? Result.Success : result;
			}
			foreach (IComponent detailPage in definitions)
			{
				bool isVisible;
				Result visible = IsFormulaVisible(IsParentComponentUsed ? parentComponent : null, detailPage, FormulaPropertyOf(detailPage), out isVisible);
				if (!visible.IsSuccess)
				{
					result += visible;
					continue;
				}
				if (!AfterValidateVisiblity(parentComponent, detailPage, isVisible))
				{
					continue;
				}
				bool isEffective;
				result += IsEffective(detailPage, out isEffective);
				if (isEffective)
				{
					activeDetailPages.Add(detailPage);
				}
			}
			return result;
		}

		/// <summary>The last word on a definition's visibility, after its formula; the base keeps it.</summary>
		protected virtual bool AfterValidateVisiblity(IComponent parentComponent, IComponent detailPage, bool currentVisibility)
		{
			return currentVisibility;
		}
		#endregion

		#region Rules
		/// <summary>
		/// True when the formula in the definition's property lets it show for the component: no
		/// formula (none, or the "None" handler, key 1) shows it; otherwise the formula runs with the
		/// component and the definition and its value, read as true / false, decides.
		/// </summary>
		protected Result IsFormulaVisible(IComponent component, IComponent detailPage, string formulaProperty, out bool isVisible)
		{
			isVisible = true;
			if (detailPage == null || String.IsNullOrEmpty(formulaProperty))
			{
				return Result.Success;
			}
			IEventHandler handler = detailPage.GetProperty(formulaProperty) as IEventHandler;
			if (handler == null || handler.HandlerKey <= 1)
			{
				return Result.Success;
			}
			Welririx.Core.EventHandler code = handler as Welririx.Core.EventHandler;
			if (code == null)
			{
				return Result.Failure("The formula " + handler.HandlerDisplayName + " cannot run");
			}
			object value = null;
			Result result = code.Invoke(m_Applet == null ? null : m_Applet.CurrentUser, ref value, new object[] { component, detailPage });
			if (!result.IsSuccess)
			{
				isVisible = false;
				return result;
			}
			isVisible = value == null || IsTrue(value);
			return Result.Success;
		}

		/// <summary>
		/// True when the definition is in effect now: its EffectiveDate (if set) has come and its
		/// ExpireDate (if set) has not.
		/// </summary>
		protected Result IsEffective(IComponent detailPage, out bool isEffective)
		{
			isEffective = false;
			if (detailPage == null)
			{
				return Result.Failure("No detail page");
			}
			DateTime now = DateTime.Now;
			DateTime? from = DateOf(detailPage, "EffectiveDate");
			DateTime? to = DateOf(detailPage, "ExpireDate") ?? DateOf(detailPage, "ExpirationDate");
			isEffective = (from == null || from.Value <= now) && (to == null || to.Value > now);
			return Result.Success;
		}
		#endregion

		#region Helpers
		/// <summary>
		/// The user control that shows the definition: its ClassName is the virtual path of an
		/// .ascx, or the name of the page (its last dotted part) in ~/DetailPages/.
		/// </summary>
		protected virtual Result GetViewUrl(IComponent detailPage, out string url)
		{
			url = null;
			string className = Convert.ToString(ReadProperty(detailPage, "ClassName") ?? "").Trim();
			if (className.Length == 0)
			{
				return Result.Failure("The detail page " + TitleOf(detailPage) + " names no page");
			}
			if (className.EndsWith(".ascx", StringComparison.OrdinalIgnoreCase))
			{
				url = className.StartsWith("~", StringComparison.Ordinal) || className.StartsWith("/", StringComparison.Ordinal) ? className : "~/" + className;
			}
			else
			{
				url = "~/DetailPages/" + className.Substring(className.LastIndexOf('.') + 1) + ".ascx";
			}
			if (HostingEnvironment.IsHosted && !HostingEnvironment.VirtualPathProvider.FileExists(url))
			{
				return Result.Failure("The page " + url + " of the detail page " + TitleOf(detailPage) + " does not exist");
			}
			return Result.Success;
		}

		/// <summary>The title of the definition (Title, else Description).</summary>
		protected static string TitleOf(IComponent detailPage)
		{
			string title = Convert.ToString(ReadProperty(detailPage, "Title") ?? "");
			if (title.Length == 0)
			{
				title = Convert.ToString(ReadProperty(detailPage, "Description") ?? "");
			}
			return title;
		}

		/// <summary>The name of the definition's formula property (the first of type IEventHandler), or null.</summary>
		protected static string FormulaPropertyOf(IComponent detailPage)
		{
			if (detailPage == null)
			{
				return null;
			}
			foreach (PropertyInfo prop in detailPage.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (typeof(IEventHandler).IsAssignableFrom(prop.PropertyType))
				{
					return prop.Name;
				}
			}
			return null;
		}

		private static object ReadProperty(IComponent component, string name)
		{
			if (component == null || component.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance) == null)
			{
				return null;
			}
			return component.GetProperty(name);
		}

		private static bool IsTrue(object value)
		{
			if (value is bool)
			{
				return (bool)value;
			}
			string text = Convert.ToString(value).Trim();
			double number;
			if (Double.TryParse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out number))
			{
				return number != 0;
			}
			return text.Equals("Y", StringComparison.OrdinalIgnoreCase) || text.Equals("true", StringComparison.OrdinalIgnoreCase) || text.Equals("yes", StringComparison.OrdinalIgnoreCase);
		}

		private static DateTime? DateOf(IComponent component, string name)
		{
			object value = ReadProperty(component, name);
			if (!(value is DateTime) || NullDefault.IsNullDefault(value))
			{
				return null;
			}
			return (DateTime)value;
		}

		private static Type ItemTypeOf(IComponentCollection collection)
		{
			PropertyInfo prop = collection.GetType().GetProperty("ItemType", BindingFlags.Public | BindingFlags.Instance);
			return prop == null ? null : prop.GetValue(collection, null) as Type;
		}
		#endregion
	}
}
