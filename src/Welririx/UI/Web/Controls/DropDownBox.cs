using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.UI;

namespace Welririx.UI.Web.Controls
{
	/// <summary>An entry of a DropDownBox: shown text, value and description (shown as tooltip).</summary>
	public class DropDownItem : Control
	{
		#region Construction

		/// <summary>Creates an empty item (markup).</summary>
		public DropDownItem()
		{
		}

		/// <summary>Creates an item with its text and value.</summary>
		public DropDownItem(string text, string value) : this(text, value, null)
		{
		}

		/// <summary>Creates an item with its text, value and description.</summary>
		public DropDownItem(string text, string value, string description)
		{
			Text = text;
			Value = value;
			Description = description;
		}

		#endregion

		#region Properties

		/// <summary>The text shown.</summary>
		public string Text { get; set; }

		/// <summary>The value posted and bound.</summary>
		public string Value { get; set; }

		/// <summary>The description (tooltip).</summary>
		public string Description { get; set; }

		/// <summary>The item is selected (markup).</summary>
		public bool Selected { get; set; }

		/// <summary>The value, or the text when the item has no value.</summary>
		internal string EffectiveValue
		{
			get { return Value ?? Text ?? ""; }
		}

		#endregion

		#region Rendering

		/// <summary>Items are written by their box.</summary>
		protected override void Render(HtmlTextWriter writer)
		{
		}

		#endregion
	}

	/// <summary>The items of a DropDownBox, in order.</summary>
	public class DropDownItemCollection : IEnumerable
	{
		private readonly List<DropDownItem> m_Items = new List<DropDownItem>();
		private readonly DropDownBox m_Owner;

		internal DropDownItemCollection(DropDownBox owner)
		{
			m_Owner = owner;
		}

		/// <summary>Number of items.</summary>
		public int Count { get { return m_Items.Count; } }

		/// <summary>The item at the index.</summary>
		public DropDownItem this[int index] { get { return m_Items[index]; } }

		/// <summary>Adds the item at the end.</summary>
		public void Add(DropDownItem item)
		{
			m_Items.Add(item);
			m_Owner.ItemsChanged();
		}

		/// <summary>Removes the item (the same item, or one with its text and value).</summary>
		public void Remove(DropDownItem item)
		{
			int index = m_Items.IndexOf(item);
			if (index < 0)
				index = m_Items.FindIndex(delegate(DropDownItem i) { return i.EffectiveValue == item.EffectiveValue && i.Text == item.Text; });
			if (index >= 0)
			{
				m_Items.RemoveAt(index);
				m_Owner.ItemsChanged();
			}
		}

		/// <summary>Removes every item.</summary>
		public void Clear()
		{
			m_Items.Clear();
			m_Owner.ItemsChanged();
		}

		/// <summary>Puts the items in the order of their text (case ignored, current culture); the selection stays on its item.</summary>
		public void Sort()
		{
			List<KeyValuePair<int, DropDownItem>> ordered = new List<KeyValuePair<int, DropDownItem>>();
			for (int i = 0; i < m_Items.Count; i++)
				ordered.Add(new KeyValuePair<int, DropDownItem>(i, m_Items[i]));
			// stable: items with the same text keep their order
			ordered.Sort(delegate(KeyValuePair<int, DropDownItem> a, KeyValuePair<int, DropDownItem> b)
			{
				int cmp = string.Compare(a.Value.Text ?? "", b.Value.Text ?? "", StringComparison.CurrentCultureIgnoreCase);
				return cmp != 0 ? cmp : a.Key.CompareTo(b.Key);
			});
			m_Items.Clear();
			foreach (KeyValuePair<int, DropDownItem> pair in ordered)
				m_Items.Add(pair.Value);
			m_Owner.ItemsChanged();
		}

		/// <summary>The index of the first item with the value, -1 when none.</summary>
		public int IndexOfValue(string value)
		{
			return m_Items.FindIndex(delegate(DropDownItem i) { return i.EffectiveValue == (value ?? ""); });
		}

		/// <summary>Enumerates the items.</summary>
		public IEnumerator GetEnumerator()
		{
			return m_Items.GetEnumerator();
		}

		internal void SetAt(int index, DropDownItem item)
		{
			m_Items[index] = item;
		}

		internal void Load(ArrayList state)
		{
			m_Items.Clear();
			foreach (string[] triple in state)
				m_Items.Add(new DropDownItem(triple[0], triple[1], triple[2]));
		}

		internal ArrayList Save()
		{
			ArrayList state = new ArrayList();
			foreach (DropDownItem item in m_Items)
				state.Add(new string[] { item.Text, item.Value, item.Description });
			return state;
		}
	}

	/// <summary>
	/// A captioned drop-down list. Items come from the markup (&lt;DropDownItem&gt; children), from
	/// AddItem and the drop-down commands; they are kept in the view state. The selection is bound
	/// to a property path and written back on postback; unless NoAutoPostBack a change posts back
	/// and fires ObjectRule with the selected value.
	/// </summary>
	[ParseChildren(false)]
	public class DropDownBox : WelririxControl, IValueControl, IPostBackDataHandler
	{
		#region Fields

		private readonly DropDownItemCollection m_Items;
		private bool m_RaiseRule;
		private bool m_HasSelection;

		#endregion

		#region Construction

		/// <summary>Creates an empty drop-down box.</summary>
		public DropDownBox()
		{
			m_Items = new DropDownItemCollection(this);
		}

		#endregion

		#region Properties

		/// <summary>The items.</summary>
		public DropDownItemCollection Items { get { return m_Items; } }

		/// <summary>When false a change posts back and fires ObjectRule.</summary>
		public bool NoAutoPostBack
		{
			get { return ViewState["NoAutoPostBack"] == null || (bool)ViewState["NoAutoPostBack"]; }
			set { ViewState["NoAutoPostBack"] = value; }
		}

		/// <summary>
		/// The id of a collection of the page's data whose items the box lists (after the items of
		/// the markup), each shown by ListTextField with the value ListValueField.
		/// </summary>
		public string ListMember
		{
			get { return (string)ViewState["ListMember"] ?? ""; }
			set { ViewState["ListMember"] = value; }
		}

		/// <summary>The path of an item of ListMember that is shown.</summary>
		public string ListTextField
		{
			get { return (string)ViewState["ListTextField"] ?? ""; }
			set { ViewState["ListTextField"] = value; }
		}

		/// <summary>The path of an item of ListMember that is its value.</summary>
		public string ListValueField
		{
			get { return (string)ViewState["ListValueField"] ?? ""; }
			set { ViewState["ListValueField"] = value; }
		}

		/// <summary>The value of the selected item ("" when none); setting it selects the item with that value.</summary>
		public string SelectedValue
		{
			get
			{
				int index = SelectedIndex;
				return index >= 0 && index < m_Items.Count ? m_Items[index].EffectiveValue : "";
			}
			set
			{
				ViewState["SelectedValue"] = value ?? "";
				m_HasSelection = true;
			}
		}

		/// <summary>The index of the selected item (-1 when there are no items).</summary>
		public int SelectedIndex
		{
			get
			{
				if (m_Items.Count == 0)
					return -1;
				string value = (string)ViewState["SelectedValue"];
				if (value == null && !m_HasSelection && IsBound && Page != null)
				{
					object bound = ReadBoundValue();
					value = bound == null ? null : Convert.ToString(bound);
				}
				if (value != null)
				{
					int found = m_Items.IndexOfValue(value);
					if (found >= 0)
						return found;
				}
				for (int i = 0; i < m_Items.Count; i++)
					if (m_Items[i].Selected)
						return i;
				return 0;
			}
			set
			{
				if (value >= 0 && value < m_Items.Count)
					SelectedValue = m_Items[value].EffectiveValue;
			}
		}

		/// <summary>The text of the selected item ("" when none).</summary>
		public string DefaultValue
		{
			get
			{
				int index = SelectedIndex;
				return index >= 0 ? (m_Items[index].Text ?? "") : "";
			}
		}

		/// <summary>The selected value (IValueControl); setting it selects the item with that value.</summary>
		public object Value
		{
			get { return SelectedValue; }
			set { SelectedValue = value == null ? "" : Convert.ToString(value); }
		}

		#endregion

		#region Items

		/// <summary>Adds an item at the end.</summary>
		public void AddItem(DropDownItem item)
		{
			m_Items.Add(item);
		}

		/// <summary>Adds an item with the text and value at the end (CmdAddDropDownSelection).</summary>
		public void AddItem(string text, string value)
		{
			m_Items.Add(new DropDownItem(text, value, ""));
		}

		/// <summary>Removes every item (CmdClearDropDownBox).</summary>
		public void ClearItems()
		{
			m_Items.Clear();
			ViewState["SelectedValue"] = null;
			m_HasSelection = false;
		}

		internal void ItemsChanged()
		{
			ViewState["Items"] = m_Items.Save();
		}

		/// <summary>Takes &lt;DropDownItem&gt; children of the markup as items.</summary>
		protected override void AddParsedSubObject(object obj)
		{
			DropDownItem item = obj as DropDownItem;
			if (item != null)
			{
				m_Items.Add(item);
				Controls.Add(item);
			}
			else if (!(obj is LiteralControl))
				base.AddParsedSubObject(obj);
		}

		/// <summary>Restores the items kept in the view state.</summary>
		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState(savedState);
			ArrayList saved = ViewState["Items"] as ArrayList;
			if (saved != null)
			{
				List<DropDownItem> markup = new List<DropDownItem>();
				foreach (DropDownItem item in m_Items)
					markup.Add(item);
				m_Items.Load(saved);
				// keep the markup's item objects where they are still listed, so FindControl finds the listed one
				for (int i = 0; i < m_Items.Count; i++)
				{
					DropDownItem listed = m_Items[i];
					DropDownItem same = markup.Find(delegate(DropDownItem m) { return m.EffectiveValue == listed.EffectiveValue && m.Text == listed.Text; });
					if (same != null)
						m_Items.SetAt(i, same);
				}
			}
		}

		#endregion

		#region Postback

		/// <summary>Reads the selected value and writes it back into the bound property.</summary>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string posted = postCollection[UniqueID];
			if (posted == null || !IsEnabled || ReadOnly)
				return false;
			string before = (string)ViewState["Posted"];
			ViewState["Posted"] = posted;
			ViewState["SelectedValue"] = posted;
			m_HasSelection = true;
			ClearValidation();
			if (Required && posted.Trim().Length == 0)
				SetInvalid(CaptionOrId + " is required.");
			else if (IsBound)
				WriteBoundValue(posted);
			m_RaiseRule = before != null && before != posted;
			return m_RaiseRule;
		}

		/// <summary>Fires ObjectRule with the selected value after a change.</summary>
		public void RaisePostDataChangedEvent()
		{
			if (m_RaiseRule && !NoAutoPostBack)
				FireRule(ObjectRule, SelectedValue);
		}

		/// <summary>Remembers the shown selection for the change check of the next postback.</summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			AddListItems();
			ViewState["Posted"] = SelectedValue;
			ViewState["Items"] = m_Items.Save();
		}

		/// <summary>The items as the view state keeps them.</summary>
		internal ArrayList SaveItems()
		{
			return m_Items.Save();
		}

		/// <summary>Lists the items kept by SaveItems in place of the markup's (those of ListMember among them).</summary>
		internal void RestoreItems(ArrayList saved)
		{
			m_Items.Load(saved);
			ItemsChanged();
			if (ListMember.Length > 0)
				ViewState["ListAdded"] = true;
		}

		/// <summary>Adds the items of ListMember once, when the box first shows.</summary>
		private void AddListItems()
		{
			if (ListMember.Length == 0 || ViewState["ListAdded"] != null || WelririxPage == null)
				return;
			IEnumerable list = WelririxPage.GetDataSource(ListMember) as IEnumerable;
			if (list == null)
				return;
			foreach (object item in list)
				m_Items.Add(new DropDownItem(Convert.ToString(DataPath.GetValue(item, ListTextField)), Convert.ToString(DataPath.GetValue(item, ListValueField)), ""));
			ViewState["ListAdded"] = true;
		}

		#endregion

		#region Rendering

		/// <summary>Writes the caption and the select element.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			string inputId = ClientID + "_input";
			RenderCaption(writer, inputId);
			writer.AddAttribute(HtmlTextWriterAttribute.Id, inputId);
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			if (!IsEnabled || ReadOnly)
				writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
			if (!NoAutoPostBack && Page != null)
				writer.AddAttribute(HtmlTextWriterAttribute.Onchange, Page.ClientScript.GetPostBackEventReference(this, ""));
			writer.RenderBeginTag(HtmlTextWriterTag.Select);
			int selected = SelectedIndex;
			for (int i = 0; i < m_Items.Count; i++)
			{
				DropDownItem item = m_Items[i];
				writer.AddAttribute(HtmlTextWriterAttribute.Value, item.EffectiveValue);
				if (i == selected)
					writer.AddAttribute(HtmlTextWriterAttribute.Selected, "selected");
				if (!string.IsNullOrEmpty(item.Description))
					writer.AddAttribute(HtmlTextWriterAttribute.Title, item.Description);
				writer.RenderBeginTag(HtmlTextWriterTag.Option);
				writer.WriteEncodedText(item.Text ?? "");
				writer.RenderEndTag();
			}
			writer.RenderEndTag();
			RenderValidationMessage(writer);
		}

		#endregion
	}
}
