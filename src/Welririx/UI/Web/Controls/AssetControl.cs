using System;
using System.Globalization;
using System.Web.UI;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// The asset of a record: an asset type list (from AssetTypeList, built by CreateDropDownList),
	/// the asset type code box ("typecodeEB") and the asset id box ("assetidEB"). Its value is the
	/// asset id entered. Bound to a record's asset (DataMember "WorkOrder", PropertyName "Asset"),
	/// it shows that asset, and on postback the asset of the id entered (of the type chosen, when
	/// one is) becomes the record's asset, and its type the record's AssetType when it has one; an
	/// id that names no asset is refused with a message; an emptied id leaves the record without asset.
	/// </summary>
	public class AssetControl : WelririxControl, IValueControl, INamingContainer
	{
		private DropDownBox m_Types;
		private EditBox m_TypeCode;
		private EditBox m_AssetId;

		/// <summary>Creates the control rendering as a div.</summary>
		public AssetControl() : base(HtmlTextWriterTag.Div)
		{
		}

		#region Properties

		/// <summary>The asset types offered, as a comma separated list of type codes.</summary>
		public string AssetTypeList
		{
			get { return (string)ViewState["AssetTypeList"] ?? ""; }
			set { ViewState["AssetTypeList"] = value; }
		}

		/// <summary>The unit types allowed for the asset types (comma separated), kept for the asset lookup.</summary>
		public string DefaultUnitTypes
		{
			get { return (string)ViewState["DefaultUnitTypes"] ?? ""; }
			set { ViewState["DefaultUnitTypes"] = value; }
		}

		/// <summary>The named list of asset types ("DirectlySpecified": AssetTypeList).</summary>
		public string AssetListID
		{
			get { return (string)ViewState["AssetListID"] ?? ""; }
			set { ViewState["AssetListID"] = value; }
		}

		/// <summary>An asset must be entered.</summary>
		public bool AssetRequired
		{
			get
			{
				EnsureChildControls();
				return m_AssetId.Required;
			}
			set
			{
				EnsureChildControls();
				m_AssetId.Required = value;
			}
		}

		/// <summary>The asset may be entered.</summary>
		public bool AssetControlEnabled
		{
			get { return Enabled; }
			set { Enabled = value; }
		}

		/// <summary>The asset id links to its viewer (kept as set).</summary>
		public bool EnableInfoViewer
		{
			get { return ViewState["EnableInfoViewer"] == null || (bool)ViewState["EnableInfoViewer"]; }
			set { ViewState["EnableInfoViewer"] = value; }
		}

		/// <summary>The chosen asset type code (0 when none).</summary>
		public int AssetTypeValue
		{
			get
			{
				EnsureChildControls();
				int value;
				string text = m_Types.Items.Count > 0 ? m_Types.SelectedValue : m_TypeCode.Text;
				return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
			}
			set
			{
				EnsureChildControls();
				string text = value.ToString(CultureInfo.InvariantCulture);
				m_TypeCode.Text = text;
				if (m_Types.Items.Count > 0)
					m_Types.SelectedValue = text;
			}
		}

		/// <summary>The asset id entered (IValueControl).</summary>
		public object Value
		{
			get
			{
				EnsureChildControls();
				return m_AssetId.Text;
			}
			set
			{
				EnsureChildControls();
				m_AssetId.Value = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>Fills the asset type list from AssetTypeList.</summary>
		public Result CreateDropDownList()
		{
			EnsureChildControls();
			string selected = m_TypeCode.Text;
			m_Types.Items.Clear();
			foreach (string code in AssetTypeList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				m_Types.AddItem(new DropDownItem(code.Trim(), code.Trim(), ""));
			if (selected.Length > 0)
				m_Types.SelectedValue = selected;
			return Result.Success;
		}

		/// <summary>Creates the type list and the two boxes.</summary>
		protected override void CreateChildControls()
		{
			Controls.Clear();
			m_Types = new DropDownBox();
			m_Types.ID = "typecodeDDB";
			m_Types.LabelCaption = "Asset Type";
			m_Types.Bind = "";
			m_TypeCode = new EditBox();
			m_TypeCode.ID = "typecodeEB";
			m_TypeCode.LabelCaption = "Asset Type";
			m_TypeCode.Bind = "";
			m_AssetId = new EditBox();
			m_AssetId.ID = "assetidEB";
			m_AssetId.LabelCaption = "Asset";
			m_AssetId.Bind = "";
			Controls.Add(m_Types);
			Controls.Add(m_TypeCode);
			Controls.Add(m_AssetId);
		}

		/// <summary>The boxes exist before the posted values are read.</summary>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			EnsureChildControls();
		}

		/// <summary>On postback a bound control makes the asset entered the record's asset.</summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (Page != null && Page.IsPostBack && IsBound && IsEnabled && !ReadOnly && Visible)
				TakeAsset();
		}

		private void TakeAsset()
		{
			EnsureChildControls();
			ClearValidation();
			string id = m_AssetId.Text.Trim();
			Welririx.AssetManagement.IAsset bound = ReadBoundValue() as Welririx.AssetManagement.IAsset;
			if (id.Length == 0)
			{
				if (bound != null && bound.AssetKey > 1)
					WriteAsset(ServerApplication.NewComponent<Welririx.AssetManagement.IAsset>(RecordUser));
				return;
			}
			if (bound != null && bound.AssetKey > 1 && string.Equals(bound.ID, id, StringComparison.OrdinalIgnoreCase))
				return;
			Welririx.AssetManagement.IAsset asset = ServerApplication.NewComponent<Welririx.AssetManagement.IAsset>(RecordUser);
			asset.ID = id;
			Result found = asset.LoadByID();
			int type = AssetTypeValue;
			if (found.HasFailed || found.IsNoDataFound || (type > 0 && asset.AssetType.AssetType != type))
			{
				SetInvalid("Asset " + id + " was not found" + (type > 0 ? " among the assets of type " + type : "") + ".");
				return;
			}
			WriteAsset(asset);
		}

		/// <summary>The user of the bound record (null when it has none): an asset made here works for him.</summary>
		private Welririx.Core.AccessControl.IAccessUser RecordUser
		{
			get
			{
				Welririx.Core.Business.IReadOnlyComponent record = GetBoundObject() as Welririx.Core.Business.IReadOnlyComponent;
				return record == null ? null : record.UserInfo;
			}
		}

		private void WriteAsset(Welririx.AssetManagement.IAsset asset)
		{
			WriteBoundValue(asset);
			object record = GetBoundObject();
			System.Reflection.PropertyInfo typeProperty = record == null ? null : DataPath.FindProperty(record.GetType(), "AssetType");
			if (typeProperty != null && typeProperty.CanWrite && typeProperty.PropertyType.IsAssignableFrom(asset.AssetType.GetType()))
				typeProperty.SetValue(record, asset.AssetType, null);
		}

		/// <summary>The type list shows when it has entries, else the type code box; a bound control shows its record's asset.</summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			Welririx.AssetManagement.IAsset bound = IsBound ? ReadBoundValue() as Welririx.AssetManagement.IAsset : null;
			if (bound != null && bound.AssetKey > 1 && IsValid)
			{
				m_AssetId.Text = bound.ID;
				AssetTypeValue = bound.AssetType.AssetType;
			}
			// the type code box always holds a number: the chosen type, 0 when none
			int code;
			if (!int.TryParse(m_TypeCode.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out code))
				m_TypeCode.Text = AssetTypeValue.ToString(CultureInfo.InvariantCulture);
			m_Types.Visible = m_Types.Items.Count > 0;
			m_TypeCode.Visible = !m_Types.Visible;
		}

		/// <summary>Writes the caption and the boxes.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			RenderCaption(writer, null);
			RenderChildren(writer);
			RenderValidationMessage(writer);
		}

		#endregion
	}
}
