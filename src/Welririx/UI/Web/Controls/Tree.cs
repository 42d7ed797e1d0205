using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.UI;

namespace Welririx.UI.Web.Controls
{
	/// <summary>A node of a Tree: id, text, icon, children and context menu.</summary>
	public class TreeNodeWeb
	{
		private readonly List<TreeNodeWeb> m_Nodes = new List<TreeNodeWeb>();

		/// <summary>Creates a node with its id and text.</summary>
		public TreeNodeWeb(string id, string text)
		{
			ID = id;
			Text = text;
		}

		/// <summary>The node's id (e.g. "Category.12", "Activity.PAVE").</summary>
		public string ID { get; private set; }

		/// <summary>The text shown.</summary>
		public string Text { get; set; }

		/// <summary>The icon name (folder, page...).</summary>
		public string IconUrl { get; set; }

		/// <summary>The node's children are kept sorted by their text.</summary>
		public bool IsSortedByText { get; set; }

		/// <summary>The tooltip.</summary>
		public string ToolTip { get; set; }

		/// <summary>The children.</summary>
		public IList<TreeNodeWeb> Nodes { get { return m_Nodes; } }

		/// <summary>The children were loaded (or the node has none to load).</summary>
		public bool Loaded { get; set; }

		/// <summary>The node shows its children.</summary>
		public bool Expanded { get; set; }

		/// <summary>The context menu commands of the node.</summary>
		public MenuCommandCollection MenuCommands { get; set; }

		/// <summary>Adds a child (in text order when the node sorts its children).</summary>
		public void AddChild(TreeNodeWeb node)
		{
			m_Nodes.RemoveAll(delegate(TreeNodeWeb n) { return n.ID == node.ID; });
			if (IsSortedByText)
			{
				int at = m_Nodes.FindIndex(delegate(TreeNodeWeb n) { return string.Compare(n.Text, node.Text, StringComparison.CurrentCultureIgnoreCase) > 0; });
				if (at >= 0)
				{
					m_Nodes.Insert(at, node);
					return;
				}
			}
			m_Nodes.Add(node);
		}

		/// <summary>This node or the descendant with the id, null when none.</summary>
		public TreeNodeWeb Find(string id)
		{
			if (ID == id)
				return this;
			foreach (TreeNodeWeb child in m_Nodes)
			{
				TreeNodeWeb found = child.Find(id);
				if (found != null)
					return found;
			}
			return null;
		}
	}

	/// <summary>What the user did in a tree: the node acted on and the selected node (the tree's value).</summary>
	public class TreeSelectionState
	{
		private readonly List<string> m_CheckedNodeIds = new List<string>();

		/// <summary>Creates the state with no node acted on.</summary>
		public TreeSelectionState()
		{
			ActionNodeId = "";
			SelectedNodeId = "";
			PasteNodeId = "";
		}

		/// <summary>The id of the node last clicked, expanded or whose menu was used ("" when none).</summary>
		public string ActionNodeId { get; set; }

		/// <summary>The id of the selected node ("" when none).</summary>
		public string SelectedNodeId { get; set; }

		/// <summary>
		/// The id of the node that receives what the applet adds or pastes: the node last clicked,
		/// selected or whose menu was used (expanding a node does not change it); "" when none.
		/// </summary>
		public string PasteNodeId { get; set; }

		/// <summary>The ids of the nodes whose check boxes are ticked (trees with CheckBoxes), in the order ticked.</summary>
		public IList<string> CheckedNodeIds { get { return m_CheckedNodeIds; } }

		/// <summary>The tree's id.</summary>
		public string TreeId { get; set; }

		/// <summary>The root of the tree (its children are the top nodes).</summary>
		public TreeNodeWeb Root { get; internal set; }
	}

	/// <summary>
	/// A tree view whose nodes the applet supplies (CmdAddTreeNode, CmdResetNode, CmdNoMoreTreeNodes,
	/// CmdTreeSelectNode, CmdAddTreeContextMenuCommands). Expanding a node that has not got its
	/// children fires OnExpandRule, a click on a node fires OnClickRule, a node's menu command fires
	/// its rule; each time the tree's value (TreeSelectionState) names the node acted on. The nodes
	/// are kept in the session across requests.
	/// </summary>
	public class Tree : WelririxControl, IValueControl, IPostBackEventHandler, IPostBackDataHandler
	{
		private TreeSelectionState m_State;
		private readonly List<string> m_ShownCheckBoxes = new List<string>();

		/// <summary>Creates a tree rendering as a div.</summary>
		public Tree() : base(HtmlTextWriterTag.Div)
		{
		}

		#region Properties

		/// <summary>The id of the hidden root whose children are the top nodes ("Root").</summary>
		public string RootNodeId
		{
			get { return (string)ViewState["RootNodeId"] ?? "Root"; }
			set { ViewState["RootNodeId"] = value; }
		}

		/// <summary>When set the root node shows with this text.</summary>
		public string RootText
		{
			get { return (string)ViewState["RootText"] ?? ""; }
			set { ViewState["RootText"] = value; }
		}

		/// <summary>Each node shows a check box; the ticked nodes are in the state's CheckedNodeIds.</summary>
		public bool CheckBoxes
		{
			get { return ViewState["CheckBoxes"] != null && (bool)ViewState["CheckBoxes"]; }
			set { ViewState["CheckBoxes"] = value; }
		}

		/// <summary>The rule fired when a node is clicked.</summary>
		public string OnClickRule
		{
			get { return (string)ViewState["OnClickRule"] ?? ""; }
			set { ViewState["OnClickRule"] = value; }
		}

		/// <summary>The rule fired when a node without its children is expanded (it adds them).</summary>
		public string OnExpandRule
		{
			get { return (string)ViewState["OnExpandRule"] ?? ""; }
			set { ViewState["OnExpandRule"] = value; }
		}

		/// <summary>The tree's state (IValueControl): the node acted on and the selected node.</summary>
		public object Value
		{
			get { return State; }
			set
			{
				TreeSelectionState state = value as TreeSelectionState;
				if (state != null)
				{
					m_State = state;
					Store();
				}
				else if (value != null)
					SelectNode(Convert.ToString(value));
			}
		}

		/// <summary>The tree's state.</summary>
		public TreeSelectionState State
		{
			get
			{
				if (m_State == null)
				{
					m_State = Session != null ? Session[SessionKey] as TreeSelectionState : null;
					if (m_State == null)
					{
						m_State = new TreeSelectionState();
						m_State.Root = new TreeNodeWeb(RootNodeId, RootText);
						m_State.Root.Expanded = true;
						Store();
					}
				}
				m_State.TreeId = ClientID;
				return m_State;
			}
		}

		private string SessionKey
		{
			get
			{
				string applet = "";
				Welririx.UI.Web.Controls.Page page = WelririxPage;
				if (page != null && page.Applet != null)
					applet = page.Applet.AppletID;
				return "wx.tree|" + applet + "|" + (Page == null ? "" : Page.AppRelativeVirtualPath) + "|" + ClientID;
			}
		}

		private void Store()
		{
			if (Session != null && m_State != null)
				Session[SessionKey] = m_State;
		}

		#endregion

		#region Node methods (tree commands)

		private TreeNodeWeb FindOrRoot(string nodeId)
		{
			TreeNodeWeb root = State.Root;
			if (string.IsNullOrEmpty(nodeId) || nodeId == RootNodeId || nodeId == ID)
				return root;
			return root.Find(nodeId);
		}

		/// <summary>Adds the node (a TreeNodeWeb) under the parent node ("Root" or empty: at the top).</summary>
		public void AddNode(string parentNodeId, object node)
		{
			TreeNodeWeb child = node as TreeNodeWeb;
			if (child == null)
				throw new ArgumentException("A tree node must be a TreeNodeWeb", "node");
			TreeNodeWeb parent = FindOrRoot(parentNodeId) ?? State.Root;
			parent.AddChild(child);
			parent.Loaded = true;
			parent.Expanded = true;
		}

		/// <summary>Marks the node as having all its children (a node without any is a leaf).</summary>
		public void SetNoMoreNodes(string nodeId)
		{
			TreeNodeWeb node = FindOrRoot(nodeId);
			if (node != null)
				node.Loaded = true;
		}

		/// <summary>Drops the node's children so that they are loaded again.</summary>
		public void ResetNode(string nodeId)
		{
			TreeNodeWeb node = FindOrRoot(nodeId);
			if (node != null)
			{
				node.Nodes.Clear();
				node.Loaded = false;
			}
		}

		/// <summary>Selects the node (its ancestors open).</summary>
		public void SelectNode(string nodeId)
		{
			State.SelectedNodeId = nodeId;
			State.ActionNodeId = nodeId;
			State.PasteNodeId = nodeId;
			ExpandTo(State.Root, nodeId);
		}

		private static bool ExpandTo(TreeNodeWeb node, string id)
		{
			if (node.ID == id)
				return true;
			foreach (TreeNodeWeb child in node.Nodes)
				if (ExpandTo(child, id))
				{
					node.Expanded = true;
					return true;
				}
			return false;
		}

		/// <summary>Gives the node its context menu (replace: instead of the commands it had).</summary>
		public void AddContextMenuCommands(string nodeId, bool replace, object commands)
		{
			TreeNodeWeb node = FindOrRoot(nodeId);
			MenuCommandCollection list = commands as MenuCommandCollection;
			if (node == null || list == null)
				return;
			if (replace || node.MenuCommands == null)
				node.MenuCommands = new MenuCommandCollection();
			node.MenuCommands.AddRange(list);
		}

		#endregion

		#region Events

		/// <summary>
		/// Handles "click:id" (select and OnClickRule), "toggle:id" (open or close; OnExpandRule when
		/// the children are not there) and "menu:index:id" (the node's menu command).
		/// </summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			string arg = eventArgument ?? "";
			int colon = arg.IndexOf(':');
			if (colon < 0)
				return;
			string verb = arg.Substring(0, colon);
			string rest = arg.Substring(colon + 1);
			TreeSelectionState state = State;
			if (verb == "menu")
			{
				int colon2 = rest.IndexOf(':');
				int index;
				if (colon2 < 0 || !int.TryParse(rest.Substring(0, colon2), out index))
					return;
				TreeNodeWeb menuNode = FindOrRoot(rest.Substring(colon2 + 1));
				if (menuNode == null || menuNode.MenuCommands == null || index < 0 || index >= menuNode.MenuCommands.Count)
					return;
				state.ActionNodeId = menuNode.ID;
				state.SelectedNodeId = menuNode.ID;
				state.PasteNodeId = menuNode.ID;
				FireRule(menuNode.MenuCommands[index].Rule);
				return;
			}
			TreeNodeWeb node = FindOrRoot(rest);
			if (node == null)
				return;
			state.ActionNodeId = node.ID;
			if (verb == "click")
			{
				state.SelectedNodeId = node.ID;
				state.PasteNodeId = node.ID;
				FireRule(OnClickRule);
			}
			else if (verb == "toggle")
			{
				node.Expanded = !node.Expanded || !node.Loaded;
				if (node.Expanded && !node.Loaded)
					FireRule(OnExpandRule);
			}
		}

		/// <summary>
		/// Reads the ticked check boxes: the nodes that were shown with a check box (listed in the
		/// tree's hidden field) are ticked exactly when their box was posted.
		/// </summary>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string shown = postCollection[UniqueID];
			if (shown == null || !CheckBoxes)
				return false;
			string[] posted = postCollection.GetValues(UniqueID + "$chk") ?? new string[0];
			IList<string> ticked = State.CheckedNodeIds;
			foreach (string id in shown.Split('\n'))
				if (id.Length > 0 && Array.IndexOf(posted, id) < 0)
					ticked.Remove(id);
			foreach (string id in posted)
				if (!ticked.Contains(id))
					ticked.Add(id);
			return false;
		}

		/// <summary>Nothing to raise: the ticks are in the state.</summary>
		public void RaisePostDataChangedEvent()
		{
		}

		#endregion

		#region Rendering

		/// <summary>Writes the nodes as nested lists, then the tree's child controls (its menu commands).</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			RenderCaption(writer, null);
			m_ShownCheckBoxes.Clear();
			TreeNodeWeb root = State.Root;
			if (RootText.Length > 0)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Ul);
				RenderNode(writer, root);
				writer.RenderEndTag();
			}
			else
				RenderChildren(writer, root);
			if (CheckBoxes)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
				writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
				writer.AddAttribute(HtmlTextWriterAttribute.Value, string.Join("\n", m_ShownCheckBoxes.ToArray()));
				writer.RenderBeginTag(HtmlTextWriterTag.Input);
				writer.RenderEndTag();
			}
			// menu commands of the markup act on the selected node
			base.RenderChildren(writer);
		}

		private void RenderChildren(HtmlTextWriter writer, TreeNodeWeb node)
		{
			if (node.Nodes.Count == 0)
				return;
			writer.RenderBeginTag(HtmlTextWriterTag.Ul);
			foreach (TreeNodeWeb child in node.Nodes)
				RenderNode(writer, child);
			writer.RenderEndTag();
		}

		private void RenderNode(HtmlTextWriter writer, TreeNodeWeb node)
		{
			writer.RenderBeginTag(HtmlTextWriterTag.Li);
			bool leaf = node.Loaded && node.Nodes.Count == 0;
			if (!leaf)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Href, PostBackHref("toggle:" + node.ID));
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "wx-tree-toggle");
				writer.RenderBeginTag(HtmlTextWriterTag.A);
				writer.Write(node.Expanded && node.Loaded ? "[-]" : "[+]");
				writer.RenderEndTag();
				writer.Write(" ");
			}
			if (CheckBoxes)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
				writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "$chk");
				writer.AddAttribute(HtmlTextWriterAttribute.Value, node.ID);
				if (State.CheckedNodeIds.Contains(node.ID))
					writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
				writer.RenderBeginTag(HtmlTextWriterTag.Input);
				writer.RenderEndTag();
				m_ShownCheckBoxes.Add(node.ID);
			}
			bool selected = node.ID == State.SelectedNodeId;
			if (selected)
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "wx-tree-selected");
			if (!string.IsNullOrEmpty(node.ToolTip))
				writer.AddAttribute(HtmlTextWriterAttribute.Title, node.ToolTip);
			writer.AddAttribute(HtmlTextWriterAttribute.Href, PostBackHref("click:" + node.ID));
			writer.RenderBeginTag(HtmlTextWriterTag.A);
			if (selected)
				writer.RenderBeginTag(HtmlTextWriterTag.B);
			writer.WriteEncodedText(node.Text ?? node.ID);
			if (selected)
				writer.RenderEndTag();
			writer.RenderEndTag();
			if (selected && node.MenuCommands != null)
			{
				for (int i = 0; i < node.MenuCommands.Count; i++)
				{
					writer.Write(" ");
					writer.AddAttribute(HtmlTextWriterAttribute.Class, "wx-tree-menu");
					writer.AddAttribute(HtmlTextWriterAttribute.Href, PostBackHref("menu:" + i + ":" + node.ID));
					writer.RenderBeginTag(HtmlTextWriterTag.A);
					writer.WriteEncodedText("[" + node.MenuCommands[i].Text + "]");
					writer.RenderEndTag();
				}
			}
			if (node.Expanded)
				RenderChildren(writer, node);
			writer.RenderEndTag();
		}

		#endregion
	}
}
