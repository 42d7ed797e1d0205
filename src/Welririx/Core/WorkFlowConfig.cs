using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace Welririx.Core
{
	/// <summary>One way a work flow item may appear (e.g. "CreateAssetRequired" shown as "Required").</summary>
	[Serializable]
	public class WorkFlowOption
	{
		/// <summary>An option.</summary>
		public WorkFlowOption(string id, string itemValue)
		{
			ID = id;
			ItemValue = itemValue;
		}

		/// <summary>Its id, stored on activity constraints.</summary>
		public string ID { get; private set; }
		/// <summary>The text shown.</summary>
		public string ItemValue { get; private set; }
	}

	/// <summary>An option of a work flow item on work order creation.</summary>
	[Serializable]
	public class WorkFlowCreateOption : WorkFlowOption
	{
		/// <summary>An option.</summary>
		public WorkFlowCreateOption(string id, string itemValue) : base(id, itemValue) { }
	}

	/// <summary>An option of a work flow item on work order edit.</summary>
	[Serializable]
	public class WorkFlowEditOption : WorkFlowOption
	{
		/// <summary>An option.</summary>
		public WorkFlowEditOption(string id, string itemValue) : base(id, itemValue) { }
	}

	/// <summary>A part of the work order an activity can constrain (Asset, Address, Usage, ...), with its options.</summary>
	[Serializable]
	public class WorkFlowItem
	{
		/// <summary>An item.</summary>
		public WorkFlowItem(string id, string displayName, string defaultCreate, string defaultEdit)
		{
			ID = id;
			DisplayName = displayName;
			DefaultCreate = defaultCreate;
			DefaultEdit = defaultEdit;
			CreateOptions = new ArrayList();
			EditOptions = new ArrayList();
		}

		/// <summary>The item's id (stored as WorkFlowItem on constraints).</summary>
		public string ID { get; private set; }
		/// <summary>The name shown.</summary>
		public string DisplayName { get; private set; }
		/// <summary>The create option that applies when the activity names none.</summary>
		public string DefaultCreate { get; private set; }
		/// <summary>The edit option that applies when the activity names none.</summary>
		public string DefaultEdit { get; private set; }
		/// <summary>The <see cref="WorkFlowCreateOption"/>s.</summary>
		public ArrayList CreateOptions { get; private set; }
		/// <summary>The <see cref="WorkFlowEditOption"/>s.</summary>
		public ArrayList EditOptions { get; private set; }
	}

	/// <summary>
	/// The work flow items, read from App_Data/WorkFlow.config:
	/// <c>&lt;WorkFlow&gt;&lt;Item ID="Asset" DisplayName="Asset" DefaultCreate="..." DefaultEdit="..."&gt;&lt;Create ID="CreateAssetRequired" Value="Required"/&gt;&lt;Edit .../&gt;&lt;/Item&gt;...</c>
	/// </summary>
	[Serializable]
	public class WorkFlowConfig
	{
		/// <summary>An empty configuration (see <see cref="Load"/>).</summary>
		public WorkFlowConfig()
		{
			Items = new ArrayList();
		}

		/// <summary>The <see cref="WorkFlowItem"/>s, in file order.</summary>
		public ArrayList Items { get; private set; }

		/// <summary>
		/// Reads the items from App_Data/WorkFlow.config of the application (the virtual path
		/// given is the application's; the file is found under its physical root). Error when
		/// the file is missing or malformed.
		/// </summary>
		public Result Load(string applicationPath)
		{
			Items.Clear();
			string file = Path.Combine(ServerApplication.Path, "App_Data", "WorkFlow.config");
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(file);
				foreach (XmlElement e in doc.DocumentElement.SelectNodes("Item"))
				{
					WorkFlowItem item = new WorkFlowItem(e.GetAttribute("ID"), e.GetAttribute("DisplayName"), e.GetAttribute("DefaultCreate"), e.GetAttribute("DefaultEdit"));
					foreach (XmlElement c in e.SelectNodes("Create"))
						item.CreateOptions.Add(new WorkFlowCreateOption(c.GetAttribute("ID"), c.GetAttribute("Value")));
					foreach (XmlElement c in e.SelectNodes("Edit"))
						item.EditOptions.Add(new WorkFlowEditOption(c.GetAttribute("ID"), c.GetAttribute("Value")));
					Items.Add(item);
				}
				return Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(this, 9101, ResultSeverity.Error, "Could not read " + file + ": " + ex.Message, ex);
			}
		}
	}
}
