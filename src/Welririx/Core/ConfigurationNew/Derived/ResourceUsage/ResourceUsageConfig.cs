using System;
using System.Collections.Generic;
using System.Xml;

namespace Welririx.Core.ConfigurationNew.Derived.ResourceUsage
{
	/// <summary>
	/// The resource usage (costing) configuration, App_Data/ResourceUsage.config: for work
	/// orders and group projects the costing method and the cost types offered:
	/// <c>&lt;ResourceUsage&gt;&lt;WorkOrder&gt;&lt;CostingMethod Type="No Checks"/&gt;&lt;Menu&gt;&lt;Item Name="Labor" Id="Labor" AccessId="51001"/&gt;...</c>
	/// </summary>
	public class ResourceUsageConfig
	{
		/// <summary>Reads the configuration from its XML.</summary>
		public ResourceUsageConfig(XmlDocument doc)
		{
			Config = new ResourceUsageConfigElement(doc.DocumentElement);
		}

		/// <summary>The configuration's sections.</summary>
		public ResourceUsageConfigElement Config { get; private set; }
	}

	/// <summary>The sections of the resource usage configuration.</summary>
	public class ResourceUsageConfigElement
	{
		private readonly SectionConfigElement m_WorkOrder;
		private readonly SectionConfigElement m_GroupProject;

		internal ResourceUsageConfigElement(XmlElement root)
		{
			m_WorkOrder = Section(root, "WorkOrder");
			m_GroupProject = Section(root, "GroupProject");
		}

		private static SectionConfigElement Section(XmlElement root, string name)
		{
			XmlElement e = root == null ? null : root.SelectSingleNode(name) as XmlElement;
			return e == null ? null : new SectionConfigElement(e);
		}

		/// <summary>The work order section (null when not configured).</summary>
		public SectionConfigElement GetSectionWorkOrder() { return m_WorkOrder; }

		/// <summary>The group project section (null when not configured).</summary>
		public SectionConfigElement GetSectionGroupProject() { return m_GroupProject; }
	}

	/// <summary>A section: its costing method and menu of cost types.</summary>
	public class SectionConfigElement
	{
		internal SectionConfigElement(XmlElement e)
		{
			XmlElement cm = e.SelectSingleNode("CostingMethod") as XmlElement;
			CostingMethod = new CostingMethodConfigElement(cm == null ? "" : cm.GetAttribute("Type"));
			Menu = new MenuConfigElement(e.SelectSingleNode("Menu") as XmlElement);
		}

		/// <summary>The costing method ("No Checks", "Auto Record", "Check Issues").</summary>
		public CostingMethodConfigElement CostingMethod { get; private set; }
		/// <summary>The cost types offered.</summary>
		public MenuConfigElement Menu { get; private set; }
	}

	/// <summary>A costing method.</summary>
	public class CostingMethodConfigElement
	{
		internal CostingMethodConfigElement(string type) { Type = type; }
		/// <summary>Its name.</summary>
		public string Type { get; private set; }
	}

	/// <summary>A menu of cost types.</summary>
	public class MenuConfigElement
	{
		internal MenuConfigElement(XmlElement e)
		{
			Items = new List<ItemConfigElement>();
			if (e == null) return;
			foreach (XmlElement i in e.SelectNodes("Item"))
				Items.Add(new ItemConfigElement(i.GetAttribute("Name"), i.GetAttribute("Id"), Converter.CastToInt(i.GetAttribute("AccessId"))));
		}

		/// <summary>The items, in order.</summary>
		public List<ItemConfigElement> Items { get; private set; }
	}

	/// <summary>A cost type of a menu: its name, id and the right needed to see it.</summary>
	public class ItemConfigElement
	{
		internal ItemConfigElement(string name, string id, int accessId)
		{
			Name = name;
			Id = id;
			AccessId = accessId;
		}

		/// <summary>The name shown.</summary>
		public string Name { get; private set; }
		/// <summary>The id (the cost type the screen opens).</summary>
		public string Id { get; private set; }
		/// <summary>The access item the user needs.</summary>
		public int AccessId { get; private set; }
	}
}
