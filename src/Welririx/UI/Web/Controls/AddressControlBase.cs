using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Property;

namespace Welririx.UI.Web.Controls
{
	#region AddressControlBase
	/// <summary>
	/// The address of a record (bound like the other controls, e.g. DataMember "WorkOrder",
	/// PropertyName "Address"). In Create mode it shows the address parts as inputs: on postback
	/// the address typed is looked up among the addresses (same parts) and added when new, and
	/// the record's address is set to it; emptied parts set the record to no address (key 1), or
	/// are refused when Required. In DisplayOnly mode it shows the address as one line.
	/// </summary>
	public abstract class AddressControlBase : WelririxControl, IValueControl, IPostBackDataHandler, INamingContainer
	{
		#region ControlType
		/// <summary>How the control shows the address.</summary>
		public enum ControlType
		{
			/// <summary>The parts can be typed (and a new address made).</summary>
			Create = 0,
			/// <summary>The address is shown, not edited.</summary>
			DisplayOnly = 1,
			/// <summary>Same as DisplayOnly.</summary>
			DISPLAY = 1
		}
		#endregion

		#region Fields
		/// <summary>The address parts in the order they show: property of the address, caption, input name suffix.</summary>
		private static readonly string[][] s_Parts =
		{
			new[] { "StreetNumber", "Number", "stno" },
			new[] { "StreetName", "Street", "stname" },
			new[] { "Unit", "Unit", "unit" },
			new[] { "City", "City", "city" },
			new[] { "State", "State", "state" },
			new[] { "Zip", "Zip", "zip" }
		};

		private Dictionary<string, string> m_Posted;
		#endregion

		#region Construction
		/// <summary>Creates the control rendering as a div.</summary>
		protected AddressControlBase() : base(HtmlTextWriterTag.Div)
		{
		}
		#endregion

		#region Properties
		/// <summary>Create (inputs) or DisplayOnly (one line of text).</summary>
		public ControlType Type
		{
			get { return ViewState["Type"] == null ? ControlType.Create : (ControlType)ViewState["Type"]; }
			set { ViewState["Type"] = value; }
		}

		/// <summary>The key of the address shown (0 when there is none); setting it shows that address.</summary>
		public object Value
		{
			get
			{
				IAddress a = BoundAddress();
				return a == null ? 0 : a.AddressKey;
			}
			set
			{
				ViewState["AddressKey"] = Converter.CastToInt(value);
			}
		}

		/// <summary>True when the parts can be typed: Create mode and enabled (or DisabledCanEdit).</summary>
		protected bool IsEditable
		{
			get { return Type == ControlType.Create && (IsEnabled || DisabledCanEdit) && !ReadOnly; }
		}
		#endregion

		#region Reading the address
		/// <summary>
		/// The address shown: the one set through Value, else the bound one (a reference to an
		/// address, or an address key), loaded when it is not yet. Null when there is none.
		/// </summary>
		protected IAddress BoundAddress()
		{
			object v = ViewState["AddressKey"] != null ? ViewState["AddressKey"] : ReadBoundValue();
			IAddress a = v as IAddress;
			if (a == null)
			{
				int key = Converter.CastToInt(v);
				if (key <= 1) return null;
				a = ServerApplication.NewComponent<IAddress>();
				a.AddressKey = key;
			}
			if (a.AddressKey <= 1) return null;
			if (!a.IsLoaded && a.LoadByKey().IsNoDataFound) return null;
			return a;
		}

		/// <summary>The text of one part of the address shown ("" when none).</summary>
		private string PartText(IAddress a, string property)
		{
			if (m_Posted != null)
			{
				string posted;
				if (m_Posted.TryGetValue(property, out posted)) return posted;
			}
			if (a == null) return "";
			object v = a.GetProperty(property);
			return v == null ? "" : v.ToString();
		}
		#endregion

		#region Postback
		/// <summary>
		/// Reads the posted parts (Create mode only). All empty: the record gets no address (key
		/// 1), or the control is marked invalid when Required. Otherwise the address with exactly
		/// these parts is loaded, or added when there is none, and set on the record.
		/// </summary>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			if (!IsEditable || postCollection[UniqueID + "$" + s_Parts[1][2]] == null)
				return false;
			ClearValidation();
			m_Posted = new Dictionary<string, string>();
			bool any = false;
			foreach (string[] p in s_Parts)
			{
				string text = (postCollection[UniqueID + "$" + p[2]] ?? "").Trim();
				m_Posted[p[0]] = text;
				if (text.Length > 0) any = true;
			}
			if (!any)
			{
				if (Required)
				{
					SetInvalid(CaptionOrId + ": an address is required.");
					return false;
				}
				WriteAddress(null);
				return true;
			}
			if (m_Posted["StreetName"].Length == 0)
			{
				SetInvalid(CaptionOrId + ": the street is required.");
				return false;
			}
			IAddress address = FindOrAdd();
			if (address == null) return false;
			WriteAddress(address);
			return true;
		}

		/// <summary>Nothing to raise: the address was written while loading.</summary>
		public void RaisePostDataChangedEvent()
		{
		}

		/// <summary>The address with exactly the posted parts; added when there is none (null and invalid when that fails).</summary>
		private IAddress FindOrAdd()
		{
			IAddress address = ServerApplication.NewComponent<IAddress>();
			foreach (string[] p in s_Parts)
				address.SetProperty(p[0], m_Posted[p[0]]);
			Result r = address.Load();
			if (r.IsSuccess && !r.IsNoDataFound && SameParts(address))
				return address;
			IAddress added = ServerApplication.NewComponent<IAddress>();
			foreach (string[] p in s_Parts)
				added.SetProperty(p[0], m_Posted[p[0]]);
			r = added.Add();
			if (r.HasFailed)
			{
				SetInvalid(CaptionOrId + ": " + r.Description);
				return null;
			}
			return added;
		}

		/// <summary>True when every part of the address equals the posted one (empty parts included).</summary>
		private bool SameParts(IAddress a)
		{
			foreach (string[] p in s_Parts)
			{
				object v = a.GetProperty(p[0]);
				if (!string.Equals((v == null ? "" : v.ToString()).Trim(), m_Posted[p[0]], StringComparison.OrdinalIgnoreCase))
					return false;
			}
			return true;
		}

		/// <summary>Sets the record's address: the component where the bound property is a reference, else its key (1: none).</summary>
		private void WriteAddress(IAddress address)
		{
			int key = address == null ? 1 : address.AddressKey;
			ViewState["AddressKey"] = key;
			if (!IsBound) return;
			object current = ReadBoundValue();
			if (current is IAddress)
			{
				if (address != null)
					WriteBoundValue(address);
				else
					((IAddress)current).AddressKey = 1;
			}
			else
			{
				WriteBoundValue(key);
			}
		}

		/// <summary>Registers for the postback so that emptied parts are read too.</summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (Page != null && IsEditable)
				Page.RegisterRequiresPostBack(this);
		}
		#endregion

		#region Rendering
		/// <summary>Writes the caption and the address: one line of text, or an input per part.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			IAddress address = BoundAddress();
			if (!IsEditable)
			{
				RenderCaption(writer, null);
				string text = "";
				if (address != null) address.AsString(ref text);
				writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_text");
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
				writer.WriteEncodedText(text);
				writer.RenderEndTag();
				RenderValidationMessage(writer);
				return;
			}
			RenderCaption(writer, ClientID + "_" + s_Parts[0][2]);
			foreach (string[] p in s_Parts)
			{
				string id = ClientID + "_" + p[2];
				writer.AddAttribute(HtmlTextWriterAttribute.For, id);
				writer.RenderBeginTag(HtmlTextWriterTag.Label);
				writer.WriteEncodedText(p[1]);
				writer.RenderEndTag();
				writer.Write(" ");
				writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
				writer.AddAttribute(HtmlTextWriterAttribute.Id, id);
				writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "$" + p[2]);
				writer.AddAttribute(HtmlTextWriterAttribute.Value, PartText(address, p[0]));
				writer.RenderBeginTag(HtmlTextWriterTag.Input);
				writer.RenderEndTag();
				writer.Write(" ");
			}
			RenderValidationMessage(writer);
		}
		#endregion
	}
	#endregion
}
