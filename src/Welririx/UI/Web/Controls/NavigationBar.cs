using System;
using System.Collections;
using System.Web.UI;

namespace Welririx.UI.Web.Controls
{
	/// <summary>The buttons of a NavigationBar, in order (its Button children).</summary>
	public class NavigationItemCollection : IEnumerable
	{
		private readonly NavigationBar m_Bar;

		internal NavigationItemCollection(NavigationBar bar)
		{
			m_Bar = bar;
		}

		/// <summary>Adds the button before every other.</summary>
		public void AddAtBeginning(Button button)
		{
			m_Bar.Controls.AddAt(0, button);
			m_Bar.RememberAdded(button, 0);
		}

		/// <summary>Adds the button at the position among the bar's buttons.</summary>
		public void AddButtonAt(int index, Button button)
		{
			int seen = 0;
			for (int i = 0; i < m_Bar.Controls.Count; i++)
			{
				if (m_Bar.Controls[i] is Button)
				{
					if (seen == index)
					{
						m_Bar.Controls.AddAt(i, button);
						m_Bar.RememberAdded(button, i);
						return;
					}
					seen++;
				}
			}
			m_Bar.Controls.Add(button);
			m_Bar.RememberAdded(button, -1);
		}

		/// <summary>Removes the button at the position among the bar's buttons (nothing when there is none).</summary>
		public void RemoveButtonAt(int index)
		{
			int seen = 0;
			for (int i = 0; i < m_Bar.Controls.Count; i++)
			{
				if (m_Bar.Controls[i] is Button)
				{
					if (seen == index)
					{
						m_Bar.Controls.RemoveAt(i);
						return;
					}
					seen++;
				}
			}
		}

		/// <summary>Adds the button at the end.</summary>
		public void Add(Button button)
		{
			m_Bar.Controls.Add(button);
			m_Bar.RememberAdded(button, -1);
		}

		/// <summary>Number of buttons.</summary>
		public int Count
		{
			get
			{
				int count = 0;
				foreach (Button b in this)
					count++;
				return count;
			}
		}

		/// <summary>Enumerates the bar's buttons.</summary>
		public IEnumerator GetEnumerator()
		{
			ArrayList buttons = new ArrayList();
			foreach (Control c in m_Bar.Controls)
				if (c is Button)
					buttons.Add(c);
			return buttons.GetEnumerator();
		}
	}

	/// <summary>A bar of buttons (the page's command buttons), rendered in a row.</summary>
	[ParseChildren(false)]
	public class NavigationBar : WelririxControl
	{
		private NavigationItemCollection m_Items;

		/// <summary>Creates a bar rendering in a div.</summary>
		public NavigationBar() : base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>The bar's buttons.</summary>
		public NavigationItemCollection Items
		{
			get
			{
				if (m_Items == null)
					m_Items = new NavigationItemCollection(this);
				return m_Items;
			}
		}

		/// <summary>The title shown at the start of the bar.</summary>
		public string Title
		{
			get { return (string)ViewState["Title"] ?? ""; }
			set { ViewState["Title"] = value; }
		}

		/// <summary>Keeps a button that code added (its id, position and values) so that it is made again on postbacks.</summary>
		internal void RememberAdded(Button button, int index)
		{
			if (Page == null || !IsTrackingViewState)
				return;
			ArrayList added = (ArrayList)ViewState["wx.added"] ?? new ArrayList();
			added.Add(new object[] { button.GetType().AssemblyQualifiedName, button.ID, button.CopyStateValues(), index });
			ViewState["wx.added"] = added;
		}

		/// <summary>Makes again the buttons that code added on the request before.</summary>
		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState(savedState);
			ArrayList added = (ArrayList)ViewState["wx.added"];
			if (added == null)
				return;
			foreach (object[] spec in added)
			{
				if (spec[1] != null && FindControl((string)spec[1]) != null)
					continue;
				Type type = Type.GetType((string)spec[0]);
				if (type == null)
					continue;
				Button button = (Button)Activator.CreateInstance(type);
				button.ID = (string)spec[1];
				button.SetStateValues((ArrayList)spec[2]);
				int index = (int)spec[3];
				if (index < 0 || index > Controls.Count)
					Controls.Add(button);
				else
					Controls.AddAt(index, button);
			}
		}

		/// <summary>Writes the title and the buttons.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			if (Title.Length > 0)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.B);
				writer.WriteEncodedText(Title);
				writer.RenderEndTag();
				writer.Write(" ");
			}
			foreach (Control c in Controls)
			{
				c.RenderControl(writer);
				writer.Write(" ");
			}
		}

		/// <summary>The bar is a div of class wx-navbar.</summary>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "wx-navbar");
			base.AddAttributesToRender(writer);
		}
	}
}
