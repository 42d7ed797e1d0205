/*
 * Shows a popup grid of roadway work orders with their costs split into eight cost categories and
 * prorated to a searched stretch of road. InitView opens the window, stores units and search
 * bounds, and loads the shared work order collection through GetData, which adds filters in
 * AddWhere and prunes by feature in FilterFeatureType. InitialLoad then walks that collection:
 * AddDataTableRow queries each work order's costs, spreads them over roadway and lane lengths and
 * adds one grid row, while a running total fills the subtotal box. The fields survive between
 * requests through the three state methods, which must use the same keys.
 */
using System;

namespace Welririx.WorkManagement
{
  public class RoadwayCostViewerGridPopupApplet : Welririx.UI.Web.ChildVisualApplet
  {
    /// <summary>
    /// ID under which SetDefaultValues registers the work order collection and under which GetData
    /// and InitialLoad fetch it from CompList.
    /// </summary>
    private const string m_BO_WOC = "WorkOrderCol";
    /// <summary>
    /// Divisor turning lengths into report units; zero leaves the lengths unscaled in
    /// AddDataTableRow.
    /// </summary>
    private double m_ReportUnitsMultiplier;
    private string m_ReportUnits;
    /// <summary>
    /// When true, each cost query also pulls costs from work orders on assets associated with the
    /// work order's asset.
    /// </summary>
    private bool m_bAttachedAssets;
    /// <summary>
    /// Asset keys whose associated-asset costs were already queried, filled by
    /// GetCostDataForSingleWorkOrder and kept in state across requests.
    /// </summary>
    private System.Collections.ArrayList m_alAssetKeys;
    private string m_searchValue = "";
    private string m_subTotalType = "";
    /// <summary>
    /// Search bounds along the roadway; -1 means InitView got no value, and zero in both means no
    /// range at all.
    /// </summary>
    private double m_srchFromFeet = -1.0;
    private double m_srchToFeet = -1.0;
    /// <summary>
    /// NullDefault marks an unset charge date, and the cost query then leaves out the matching date
    /// condition.
    /// </summary>
    private System.DateTime m_dtChargeTo = Welririx.Core.Business.NullDefault.DateTimeDefault;
    private System.DateTime m_dtChargeFrom = Welririx.Core.Business.NullDefault.DateTimeDefault;

    protected override string PageUrl
    {
      get
      {
        return this.PagePath + "/CostViewers/RoadwayCostPopup.aspx";
      }
    }

    /// <summary>
    /// Each key written here must also be read in RetrieveStateSettings and cleared in
    /// CleanUpStateSettings, or a field loses its value or stays in state.
    /// </summary>
    protected override void SaveStateSettings(bool final)
    {
      this.SaveStateValue("sChargeTo", (object) this.m_dtChargeTo);
      this.SaveStateValue("sChargeFrom", (object) this.m_dtChargeFrom);
      this.SaveStateValue("sSearchValue", (object) this.m_searchValue);
      this.SaveStateValue("sSubtotalType", (object) this.m_subTotalType);
      this.SaveStateValue("dSrchToFeet", (object) this.m_srchToFeet);
      this.SaveStateValue("dSrchFromFeet", (object) this.m_srchFromFeet);
      this.SaveStateValue("mReportUnitsMultiplier", (object) this.m_ReportUnitsMultiplier);
      this.SaveStateValue("mReportUnits", (object) this.m_ReportUnits);
      this.SaveStateValue("mBAttachedAssets", (object) this.m_bAttachedAssets);
      this.SaveStateValue("mALAssetKeys", (object) this.m_alAssetKeys);
      base.SaveStateSettings(final);
    }

    /// <summary>
    /// Each cast expects the value SaveStateSettings stored under the same key, with the same type.
    /// </summary>
    protected override Welririx.Core.Result RetrieveStateSettings()
    {
      this.m_dtChargeTo = (System.DateTime) this.GetStateValue("sChargeTo");
      this.m_dtChargeFrom = (System.DateTime) this.GetStateValue("sChargeFrom");
      this.m_searchValue = (string) this.GetStateValue("sSearchValue");
      this.m_subTotalType = (string) this.GetStateValue("sSubtotalType");
      this.m_srchToFeet = (double) this.GetStateValue("dSrchToFeet");
      this.m_srchFromFeet = (double) this.GetStateValue("dSrchFromFeet");
      this.m_ReportUnitsMultiplier = (double) this.GetStateValue("mReportUnitsMultiplier");
      this.m_ReportUnits = (string) this.GetStateValue("mReportUnits");
      this.m_bAttachedAssets = (bool) this.GetStateValue("mBAttachedAssets");
      this.m_alAssetKeys = (System.Collections.ArrayList) this.GetStateValue("mALAssetKeys");
      return base.RetrieveStateSettings();
    }

    protected override void CleanUpStateSettings()
    {
      this.ClearStateValue("sChargeTo");
      this.ClearStateValue("sChargeFrom");
      this.ClearStateValue("sSubtotalType");
      this.ClearStateValue("sSearchValue");
      this.ClearStateValue("dSrchToFeet");
      this.ClearStateValue("dSrchFromFeet");
      this.ClearStateValue("mReportUnitsMultiplier");
      this.ClearStateValue("mReportUnits");
      this.ClearStateValue("mBAttachedAssets");
      this.ClearStateValue("mALAssetKeys");
      base.CleanUpStateSettings();
    }

    /// <summary>
    /// Clears the component list before registering, so m_BO_WOC refers to one new work order
    /// collection; the asset key list also starts empty.
    /// </summary>
    protected override Welririx.Core.Result SetDefaultValues()
    {
      Welririx.Core.Result result = base.SetDefaultValues();
      result += this.CompList.Clear();
      this.CompList.Add("Welririx.WorkManagement.WorkOrderCollection", RoadwayCostViewerGridPopupApplet.m_BO_WOC);
      this.m_alAssetKeys = new System.Collections.ArrayList();
      return result;
    }

    /// <summary>
    /// Builds the grid from the collection GetData loaded, then fills the two edit boxes; the grid
    /// stays empty if no work orders were loaded.
    /// </summary>
    protected override Welririx.Core.Result InitialLoad()
    {
      Welririx.Core.Result result = Welririx.Core.Result.Success;
      IWorkOrderCollection workOrderCollection = (IWorkOrderCollection) this.CompList.GetByID(RoadwayCostViewerGridPopupApplet.m_BO_WOC);
      System.Data.DataTable dataTable;
      decimal totalSum = 0M;
      if (result.IsSuccess)
      {
        // Columns are built first because AddDataTableRow adds object arrays matched by position
        // to these 15 columns.
        result += RoadwayCostViewerGridPopupApplet.BuildDataTableColumns(out dataTable);
        // Each work order adds at most one row, and totalSum collects every subtotal.
        foreach (IWorkOrder oWO in (System.Collections.IEnumerable) workOrderCollection)
          result += this.AddDataTableRow(oWO, ref dataTable, ref totalSum);
        if (this.FindControl("gdSubGrid") is Welririx.UI.Web.Controls.Grid control1)
        {
          // Column 1 holds the asset type, which is the grouping itself when subtotalling by
          // AssetType, so it is hidden.
          if (this.m_subTotalType == "AssetType")
            control1.Columns[(object) 1].HideAlways = true;
          // Columns 5 and 6 hold cost per length and per lane length, so the report unit label is
          // appended to their headers.
          Welririx.UI.Web.Controls.GridColumn column1 = control1.Columns[(object) 5];
          column1.DisplayName = column1.DisplayName + " " + this.m_ReportUnits;
          Welririx.UI.Web.Controls.GridColumn column2 = control1.Columns[(object) 6];
          column2.DisplayName = column2.DisplayName + " " + this.m_ReportUnits;
          result += control1.AddData((object) dataTable, false);
        }
        if (this.FindControl("ebSubtotalType") is Welririx.UI.Web.Controls.EditBox control2)
        {
          ((System.Web.UI.WebControls.TextBox) control2).Text = this.m_searchValue;
          // The label text is the localized string that a new WorkOrderCostViewerApplet returns
          // for the subtotal type.
          string localString = new WorkOrderCostViewerApplet().LoadLocalString(this.m_subTotalType);
          control2.LabelText = localString;
        }
        // Shows the sum of all subtotals, including work orders whose zero subtotal produced no
        // row.
        if (this.FindControl("ebSubtotal") is Welririx.UI.Web.Controls.EditBox control3)
          ((System.Web.UI.WebControls.TextBox) control3).Text = Welririx.Core.Converter.CastToString((object) totalSum);
      }
      result += base.InitialLoad();
      return result;
    }

    /// <summary>
    /// Opens the popup and stores units and the attached-assets flag; data is loaded only when both
    /// the search value and the subtotal type are given, otherwise the window opens with no work
    /// orders loaded.
    /// </summary>
    public Welririx.Core.Result InitView(
      object searchValue,
      object subTotalType,
      object whereOperatives,
      object dtChargeFrom,
      object dtChargeTo,
      object srchFromFeet,
      object srchToFeet,
      double dReportUnitsMultiplier,
      string sReportUnits,
      bool AddAttachedAssets,
      string sFeatureType,
      string sFeatureCode)
    {
      Welririx.Core.Result result = Welririx.Core.Result.Success;
      result += this.OpenWindow(this.PageUrl, 925, 516);
      this.m_ReportUnitsMultiplier = dReportUnitsMultiplier;
      this.m_ReportUnits = sReportUnits;
      this.m_bAttachedAssets = AddAttachedAssets;
      if (searchValue != null && subTotalType != null)
      {
        this.m_subTotalType = subTotalType.ToString();
        this.m_searchValue = searchValue.ToString();
        // "_" becomes a single space, which AddWhere matches against a blank or null code.
        if (this.m_searchValue == "_")
          this.m_searchValue = " ";
        if (dtChargeFrom != null)
          this.m_dtChargeFrom = (System.DateTime) dtChargeFrom;
        if (dtChargeTo != null)
          this.m_dtChargeTo = (System.DateTime) dtChargeTo;
        if (srchFromFeet != null)
          this.m_srchFromFeet = Welririx.Core.Converter.CastToDouble(srchFromFeet);
        if (srchToFeet != null)
          this.m_srchToFeet = Welririx.Core.Converter.CastToDouble(srchToFeet);
        Welririx.Core.Data.DBOperativeCollection dbOperativeCollection;
        // A missing filter collection is replaced by an empty one, so GetData always has a
        // collection it can add to.
        if (whereOperatives != null)
          dbOperativeCollection = (Welririx.Core.Data.DBOperativeCollection) whereOperatives;
        else
          dbOperativeCollection = new Welririx.Core.Data.DBOperativeCollection();
        result += this.GetData(this.m_subTotalType, this.m_searchValue, dbOperativeCollection, sFeatureType, sFeatureCode);
      }
      return result;
    }

    /// <summary>
    /// Maps the subtotal type to a work order column and adds an equality filter on the search
    /// value; Daily and Monthly instead change the charge dates used later by the cost query. Every
    /// path then adds an asset type condition equal to 100.
    /// </summary>
    private Welririx.Core.Result AddWhere(
      Welririx.Core.Data.DBOperativeCollection oWhere,
      string sType,
      string sValue)
    {
      Welririx.Core.Result result = Welririx.Core.Result.Success;
      string strCommonResource = "WorkManagement";
      string columnName;
      switch (sType)
      {
        case "Activity":
          columnName = "WorkOrder.Activity.ActivityCode";
          break;
        case "Asset":
          columnName = "WorkOrder.Asset.ID";
          break;
        case "Responsibility":
          columnName = "WorkOrder.Responsibility.Code";
          break;
        case "MaintenanceType":
          columnName = "WorkOrder.MaintenanceType.Code";
          break;
        case "Problem":
          columnName = "WorkOrder.Problem.Code";
          break;
        case "Project":
          columnName = "WorkOrder.Project.Code";
          break;
        default:
          columnName = "";
          break;
      }
      // Each mapped column name is longer than ten characters and the default is empty, so this
      // test separates mapped types from the rest.
      if (columnName.Length > 10)
      {
        // A blank value gets a nested group, Equal to a space OR IsNull, joined to the other
        // filters with AND, so work orders with a blank or a missing code both match.
        if (sValue == " ")
        {
          Welririx.Core.Data.DBOperativeCollection op = new Welririx.Core.Data.DBOperativeCollection();
          op.Add((Welririx.Core.Data.IDOperative) new Welririx.Core.Data.IDOperativeByCommonID(strCommonResource, columnName, Welririx.Core.Data.ComparisonOperator.Equal, sValue));
          sValue = "";
          op.Add((Welririx.Core.Data.IDOperative) new Welririx.Core.Data.IDOperativeByCommonID(strCommonResource, columnName, Welririx.Core.Data.ComparisonOperator.IsNull, (string) null));
          oWhere.Add((Welririx.Core.Data.IDOperative) new Welririx.Core.Data.IDOpNestCollection(op, Welririx.Core.Data.Concatinator.Or, Welririx.Core.Data.Concatinator.And));
        }
        else
          oWhere.Add((Welririx.Core.Data.IDOperative) new Welririx.Core.Data.IDOperativeByCommonID(strCommonResource, columnName, Welririx.Core.Data.ComparisonOperator.Equal, sValue));
      }
      else if (sType == "Daily")
      {
        // From and To become the same day; GetCostDataForSingleWorkOrder later widens them to the
        // start and end of that day.
        this.m_dtChargeFrom = System.DateTime.Parse(sValue);
        this.m_dtChargeTo = System.DateTime.Parse(sValue);
      }
      else if (sType == "Monthly")
      {
        // Narrows the range to the month: with month start M, a From before M or unset becomes M,
        // and a To after M plus one month minus one day, or unset, becomes that last day; dates
        // already inside the month stay.
        System.DateTime monthStart = System.DateTime.Parse(sValue);
        if (this.m_dtChargeFrom < monthStart || this.m_dtChargeFrom == Welririx.Core.Business.NullDefault.DateTimeDefault)
          this.m_dtChargeFrom = monthStart;
        if (this.m_dtChargeTo > monthStart.AddMonths(1).AddDays(-1.0) || this.m_dtChargeTo == Welririx.Core.Business.NullDefault.DateTimeDefault)
          this.m_dtChargeTo = monthStart.AddMonths(1).AddDays(-1.0);
      }
      // Added for every subtotal type, including types that map to no column.
      columnName = "WorkOrder.Asset.AssetType";
      oWhere.Add((Welririx.Core.Data.IDOperative) new Welririx.Core.Data.IDOperativeByCommonID(strCommonResource, columnName, Welririx.Core.Data.ComparisonOperator.Equal, (object) 100));
      return result;
    }

    /// <summary>
    /// Adds one grid row for a work order, with its eight category costs, subtotal and costs per
    /// roadway and lane length, and adds the subtotal to dTotalSum.
    /// </summary>
    private Welririx.Core.Result AddDataTableRow(
      IWorkOrder oWO,
      ref System.Data.DataTable dt,
      ref Decimal dTotalSum)
    {
      Welririx.Core.Result result = Welririx.Core.Result.Success;
      System.Data.DataTable costTable;
      result += this.GetCostDataForSingleWorkOrder(out costTable, oWO);
      // For Daily or Monthly subtotals a work order without cost rows in the date range is
      // skipped; for other types it goes on, but a row still needs a nonzero subtotal.
      if (result.IsSuccess && (costTable.Rows.Count > 0 || this.m_subTotalType != "Daily" && this.m_subTotalType != "Monthly"))
      {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList(8);
        // The roadway is loaded by the work order's asset key so GetRWLengths can read its lanes.
        Welririx.AssetManagement.Roadway.IRoadway oRW = (Welririx.AssetManagement.Roadway.IRoadway) this.NewComponent("Welririx.AssetManagement.Roadway.Roadway");
        oRW.AssetKey = oWO.Asset.AssetKey;
        result = oRW.Load();
        double dRWLength;
        double dTotalLaneLength;
        result += this.GetRWLengths(oRW, oWO, out dRWLength, out dTotalLaneLength);
        // For example, a length of 2000 with a multiplier of 1000 becomes 2, so costs per length
        // are per report unit.
        if (this.m_ReportUnitsMultiplier != 0.0)
        {
          dRWLength /= this.m_ReportUnitsMultiplier;
          dTotalLaneLength /= this.m_ReportUnitsMultiplier;
        }
        // Eight slots, one per cost table in the order GetCostDataForSingleWorkOrder queries them;
        // categories without rows stay zero.
        for (int index = 0; index < 8; ++index)
          arrayList.Add((object) 0);
        Decimal subtotal = 0M;
        for (int index = 0; index < costTable.Rows.Count; ++index)
        {
          object cost = costTable.Rows[index].ItemArray[0];
          // The second column is the table index the query wrote as text, so '2' goes to slot 2;
          // two rows of 10 and 15 in that slot sum to 25.
          int costIndex = Welririx.Core.Converter.CastToInt(costTable.Rows[index].ItemArray[1].ToString());
          // Rows with a null cost add nothing to the slot or to the subtotal.
          if (cost != null && cost != DBNull.Value)
          {
            Decimal columnTotal = Decimal.Parse(arrayList[costIndex].ToString());
            columnTotal += Decimal.Parse(cost.ToString());
            arrayList[costIndex] = (object) columnTotal;
            subtotal += Decimal.Parse(cost.ToString());
          }
        }
        // A work order whose costs sum to zero gets no row.
        if (subtotal != 0M)
        {
          Decimal costPerLength = 0M;
          Decimal costPerLaneLength = 0M;
          // A zero length leaves that cost per length at zero; otherwise a subtotal of 500 over a
          // length of 250 gives 2.
          if (dRWLength > 0.0)
            costPerLength = subtotal / Decimal.Parse(dRWLength.ToString());
          if (dTotalLaneLength > 0.0)
            costPerLaneLength = subtotal / Decimal.Parse(dTotalLaneLength.ToString());
          // Value order must match BuildDataTableColumns: number, asset type, unit ID, completed
          // date, subtotal, two per-length costs, then the eight category slots.
          dt.Rows.Add(new object[15]
          {
            (object) oWO.WorkOrderNumber,
            (object) oWO.AssetType.Description,
            (object) oWO.Asset.GetFormattedAssetID(),
            (object) oWO.CompletedDateTime,
            (object) subtotal,
            (object) costPerLength,
            (object) costPerLaneLength,
            arrayList[0],
            arrayList[1],
            arrayList[2],
            arrayList[3],
            arrayList[4],
            arrayList[5],
            arrayList[6],
            arrayList[7]
          });
        }
        // Added even when zero, which then changes nothing.
        dTotalSum += subtotal;
      }
      return result;
    }

    /// <summary>
    /// Creates the 15 grid columns; their order must match the row arrays in AddDataTableRow and
    /// the column indices InitialLoad uses (1 asset type, 5 and 6 per-length costs), and the eight
    /// cost columns follow the cost table order.
    /// </summary>
    private static Welririx.Core.Result BuildDataTableColumns(
      out System.Data.DataTable dt)
    {
      dt = new System.Data.DataTable();
      dt.Columns.Add("gcWorkOrderNum", typeof (int));
      dt.Columns.Add("gcAssetType", typeof (string));
      dt.Columns.Add("gcUnitId", typeof (string));
      dt.Columns.Add("gcCompleted", typeof (DateTime));
      dt.Columns.Add("gcSubtotal", typeof (Decimal));
      dt.Columns.Add("gcCostPerFt", typeof (Decimal));
      dt.Columns.Add("gcCostPerLaneFt", typeof (Decimal));
      dt.Columns.Add("gcContCost", typeof (Decimal));
      dt.Columns.Add("gcLabrCost", typeof (Decimal));
      dt.Columns.Add("gcPartCost", typeof (Decimal));
      dt.Columns.Add("gcToolCost", typeof (Decimal));
      dt.Columns.Add("gcVehCost", typeof (Decimal));
      dt.Columns.Add("gcXtraCost", typeof (Decimal));
      dt.Columns.Add("gcPEQCost", typeof (Decimal));
      dt.Columns.Add("gcFEQCost", typeof (Decimal));
      return Welririx.Core.Result.Success;
    }

    /// <summary>
    /// Loads the work order collection with the filters AddWhere adds, then prunes it by feature;
    /// AddWhere adds to the caller's collection, so the one InitView passes in is changed.
    /// </summary>
    private Welririx.Core.Result GetData(
      string subTotalType,
      string searchValue,
      Welririx.Core.Data.DBOperativeCollection oWhere,
      string sFeatureType,
      string sFeatureCode)
    {
      Welririx.Core.Result result = Welririx.Core.Result.Success;
      IWorkOrderCollection workOrderCollection = (IWorkOrderCollection) this.CompList.GetByID(RoadwayCostViewerGridPopupApplet.m_BO_WOC);
      if (workOrderCollection != null)
      {
        // When no filters are passed, a new collection carries the AddWhere filters.
        if (oWhere != null)
        {
          result += this.AddWhere(oWhere, subTotalType, searchValue);
          result += ((Welririx.Core.Business.IComponent) workOrderCollection).Load(oWhere);
        }
        else
        {
          Welririx.Core.Data.DBOperativeCollection whereOperatives = new Welririx.Core.Data.DBOperativeCollection();
          result += this.AddWhere(whereOperatives, subTotalType, searchValue);
          result += ((Welririx.Core.Business.IComponent) workOrderCollection).Load(whereOperatives);
        }
        // The feature filter runs only after a successful load with work orders; the feature code
        // goes in as the code to compare and the feature type as the attribute kind to look up.
        if (result.IsSuccess && ((System.Collections.ICollection) workOrderCollection).Count > 0)
          result += this.FilterFeatureType(ref workOrderCollection, sFeatureCode, sFeatureType);
      }
      return result;
    }

    /// <summary>
    /// Roadway length is the part of the work order span inside the search range; lane length sums,
    /// over every lane of the roadway, the part of the work order span inside both the lane and the
    /// search range.
    /// </summary>
    private Welririx.Core.Result GetRWLengths(
      Welririx.AssetManagement.Roadway.IRoadway oRW,
      IWorkOrder oWO,
      out double dRWLength,
      out double dTotalLaneLength)
    {
      Welririx.Core.Result result = Welririx.Core.Result.Success;
      dRWLength = 0.0;
      dTotalLaneLength = 0.0;
      result += RoadwayCostViewerGridPopupApplet.GetLengthWithin(this.m_srchFromFeet, this.m_srchToFeet, oWO.LinearFromFeet, oWO.LinearToFeet, out dRWLength);
      Welririx.AssetManagement.Roadway.ILaneCollection roadwayLaneCollection = (Welririx.AssetManagement.Roadway.ILaneCollection) this.NewComponent("Welririx.AssetManagement.Roadway.LaneCollection");
      roadwayLaneCollection.Roadway = oRW.AssetKey;
      result += roadwayLaneCollection.Load();
      foreach (Welririx.AssetManagement.Roadway.ILane comp in (System.Collections.IEnumerable) roadwayLaneCollection)
      {
        double dLength;
        // For example, a lane from 0 to 500 with a work order from 100 to 300 and no search range
        // adds 200; two such lanes give 400.
        result += RoadwayCostViewerGridPopupApplet.GetLengthWithinForNoneFormat(this.m_srchFromFeet, this.m_srchToFeet, comp.FeetFromEntity, comp.FeetToEntity, oWO.LinearFromFeet, oWO.LinearToFeet, out dLength);
        dTotalLaneLength += dLength;
      }
      return result;
    }

    /// <summary>
    /// Clips the user range to the given span and returns its length; both bounds zero returns the
    /// whole span, and an end of zero means no upper bound. For example, user 150 to 0 over a span
    /// of 100 to 300 gives 150 to 300, so 150; no overlap gives 0.
    /// </summary>
    private static Welririx.Core.Result GetLengthWithin(
      double dUserStart,
      double dUserEnd,
      double dRWStart,
      double dRWEnd,
      out double dLength)
    {
      Welririx.Core.Result result = Welririx.Core.Result.Success;
      dLength = 0.0;
      if (dUserStart == 0.0 && dUserEnd == 0.0)
      {
        dLength = dRWEnd - dRWStart;
      }
      else
      {
        if (dUserStart < dRWStart)
          dUserStart = dRWStart;
        if (dUserEnd == 0.0 || dUserEnd > dRWEnd)
          dUserEnd = dRWEnd;
        if (dUserStart < dUserEnd)
          dLength = dUserEnd - dUserStart;
      }
      return result;
    }

    /// <summary>
    /// Clips the user range to the lane, then the work order span to that range. For example, user
    /// 150 to 250, lane 0 to 500 and work order 100 to 300 give 150 to 250, so 100; with both user
    /// bounds zero the work order is clipped to the lane only.
    /// </summary>
    private static Welririx.Core.Result GetLengthWithinForNoneFormat(
      double dUserStart,
      double dUserEnd,
      double dRWStart,
      double dRWEnd,
      double dWOStart,
      double dWOEnd,
      out double dLength)
    {
      Welririx.Core.Result result = Welririx.Core.Result.Success;
      dLength = 0.0;
      if (dUserStart == 0.0 && dUserEnd == 0.0)
      {
        if (dWOStart < dRWStart)
          dWOStart = dRWStart;
        if (dWOEnd > dRWEnd)
          dWOEnd = dRWEnd;
        if (dWOEnd > dWOStart)
          dLength = dWOEnd - dWOStart;
      }
      else
      {
        if (dUserStart < dRWStart)
          dUserStart = dRWStart;
        if (dUserEnd == 0.0 || dUserEnd > dRWEnd)
          dUserEnd = dRWEnd;
        if (dUserStart < dUserEnd)
        {
          if (dWOStart < dUserStart)
            dWOStart = dUserStart;
          if (dWOEnd > dUserEnd)
            dWOEnd = dUserEnd;
          if (dWOEnd > dWOStart)
            dLength = dWOEnd - dWOStart;
        }
      }
      return result;
    }

    /// <summary>
    /// Removes work orders whose roadway attribute has the given kind but a definition code other
    /// than sFeatureType; work orders of other kinds stay. Nothing is filtered unless both strings
    /// are non-empty, and a failed load or one with no data keeps the work order.
    /// </summary>
    private Welririx.Core.Result FilterFeatureType(
      ref IWorkOrderCollection oWOC,
      string sFeatureType,
      string ddbFeatureType)
    {
      Welririx.Core.Result result = Welririx.Core.Result.Success;
      if (sFeatureType.Length > 0 && ddbFeatureType.Length > 0)
      {
        foreach (IWorkOrder comp in (System.Collections.IEnumerable) oWOC)
        {
          if (comp.RoadwayAttributeType == ddbFeatureType)
          {
            string key;
            if ((key = ddbFeatureType) != null)
            {
              switch (key)
              {
                case "Lane":
                  Welririx.AssetManagement.Roadway.ILane roadwayLane = (Welririx.AssetManagement.Roadway.ILane) this.NewComponent("Welririx.AssetManagement.Roadway.Lane");
                  roadwayLane.RoadwayLaneKey = comp.RoadwayAttribute;
                  result += roadwayLane.Load();
                  if (result.IsSuccess && !result.IsNoDataFound && roadwayLane.LaneDefinition.Code != sFeatureType)
                  {
                    oWOC.Remove((Welririx.Core.Business.IComponent) comp);
                    break;
                  }
                  break;
                case "Marking":
                  Welririx.AssetManagement.Roadway.IMarking roadwayMarking = (Welririx.AssetManagement.Roadway.IMarking) this.NewComponent("Welririx.AssetManagement.Roadway.Marking");
                  roadwayMarking.RoadwayMarkingKey = comp.RoadwayAttribute;
                  result += roadwayMarking.Load();
                  if (result.IsSuccess && !result.IsNoDataFound && roadwayMarking.MarkingDefinition.Code != sFeatureType)
                  {
                    oWOC.Remove((Welririx.Core.Business.IComponent) comp);
                    break;
                  }
                  break;
                case "Element":
                  Welririx.AssetManagement.Roadway.IElement oRWE = (Welririx.AssetManagement.Roadway.IElement) this.NewComponent("Welririx.AssetManagement.Roadway.Element");
                  oRWE.ElementKey = comp.RoadwayAttribute;
                  result += oRWE.Load();
                  if (result.IsSuccess && !result.IsNoDataFound && oRWE.ElementDefinition.Code != sFeatureType)
                  {
                    oWOC.Remove((Welririx.Core.Business.IComponent) comp);
                    break;
                  }
                  break;
              }
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Runs one UNION ALL query over the eight cost tables; each SELECT returns TOTCOST times the
    /// share from GetPercentDistanceSelected, plus its table index as text, which AddDataTableRow
    /// uses as the slot. For example, a share of 0.75 and a TOTCOST of 40 return 30.
    /// </summary>
    private Welririx.Core.Result GetCostDataForSingleWorkOrder(
      out System.Data.DataTable dataTable,
      IWorkOrder oWO)
    {
      Welririx.Core.Result result = Welririx.Core.Result.Success;
      int iWorkOrderNumber = oWO.WorkOrderNumber;
      System.Data.DataSet dataSet;
      Welririx.Core.Data.DBParameterCollection parameters = new Welririx.Core.Data.DBParameterCollection();
      double percentDistanceSelected = this.GetPercentDistanceSelected(oWO);
      System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
      arrayList.Add((object) "COSTCONT");
      arrayList.Add((object) "COSTLABR");
      arrayList.Add((object) "COSTPART");
      arrayList.Add((object) "COSTTOOL");
      arrayList.Add((object) "COSTVEH");
      arrayList.Add((object) "COSTXTRA");
      arrayList.Add((object) "COSTPEQ");
      arrayList.Add((object) "COSTFEQ");
      string sql = "";
      this.CurrentUser.GetProvider();
      for (int index = 0; index < arrayList.Count; ++index)
      {
        // The invariant culture writes the share with a period as its decimal point, so it reads
        // as a number in the SQL.
        sql = sql + "SELECT (TOTCOST * " + percentDistanceSelected.ToString(System.Globalization.CultureInfo.InvariantCulture) + "), '" + (object) index + "'";
        sql = sql + " FROM WORKMANAGEMENT." + arrayList[index];
        sql = sql + " WHERE HISTKEY = " + (object) iWorkOrderNumber;
        if (this.m_dtChargeFrom != Welririx.Core.Business.NullDefault.DateTimeDefault)
        {
          // From starts at midnight and To ends at 23:59:59 of its day, so both end days count in
          // full; charge rows with no date pass both conditions.
          DateTime dateTime = new DateTime(this.m_dtChargeFrom.Year, this.m_dtChargeFrom.Month, this.m_dtChargeFrom.Day, 0, 0, 0);
          sql = sql + " AND ( CHRGDTTM >= @DateFrom" + index.ToString() + "  OR CHRGDTTM is null )";
          // Parameter names carry the table index so each SELECT in the union has its own names.
          parameters.Add(new Welririx.Core.Data.DBParameter("@DateFrom" + index.ToString(), (object) dateTime));
        }
        if (this.m_dtChargeTo != Welririx.Core.Business.NullDefault.DateTimeDefault)
        {
          DateTime dateTime = new DateTime(this.m_dtChargeTo.Year, this.m_dtChargeTo.Month, this.m_dtChargeTo.Day, 23, 59, 59);
          sql = sql + " AND ( CHRGDTTM <= @DateTo" + index.ToString() + "  OR CHRGDTTM is null )";
          parameters.Add(new Welririx.Core.Data.DBParameter("@DateTo" + index.ToString(), (object) dateTime));
        }
        // Adds costs from work orders on assets that RWCOMP associates with this asset, with the
        // same share and date conditions; this happens only while the asset key is not yet in the
        // list.
        if (this.m_bAttachedAssets && !this.m_alAssetKeys.Contains((object) oWO.Asset.AssetKey))
        {
          sql += " UNION ALL ";
          sql = sql + "SELECT (CST.TOTCOST * " + percentDistanceSelected.ToString(System.Globalization.CultureInfo.InvariantCulture) + "), '" + (object) index + "'";
          sql += " FROM WORKMANAGEMENT.HISTORY WO, ASSETMANAGEMENT_ROADWAY.RWCOMP RWCOMP, ";
          sql = sql + " WORKMANAGEMENT." + arrayList[index] + " CST ";
          sql = sql + " WHERE RWCOMP.COMPKEY = " + (object) oWO.Asset.AssetKey;
          sql += " AND RWCOMP.ASSOCKEY = WO.COMPKEY";
          sql += " AND WO.HISTKEY = CST.HISTKEY ";
          if (this.m_dtChargeFrom != Welririx.Core.Business.NullDefault.DateTimeDefault)
          {
            DateTime dateTime = new DateTime(this.m_dtChargeFrom.Year, this.m_dtChargeFrom.Month, this.m_dtChargeFrom.Day, 0, 0, 0);
            sql = sql + " AND ( CST.CHRGDTTM >= @DateFrom" + index.ToString() + "  OR CST.CHRGDTTM is null )";
            parameters.Add(new Welririx.Core.Data.DBParameter("@DateFrom" + index.ToString(), (object) dateTime));
          }
          if (this.m_dtChargeTo != Welririx.Core.Business.NullDefault.DateTimeDefault)
          {
            DateTime dateTime = new DateTime(this.m_dtChargeTo.Year, this.m_dtChargeTo.Month, this.m_dtChargeTo.Day, 23, 59, 59);
            sql = sql + " AND ( CST.CHRGDTTM <= @DateTo" + index.ToString() + "  OR CST.CHRGDTTM is null )";
            parameters.Add(new Welririx.Core.Data.DBParameter("@DateTo" + index.ToString(), (object) dateTime));
          }
        }
        // UNION ALL goes between the SELECTs but not after the last one.
        if (index != arrayList.Count - 1)
          sql += " UNION ALL ";
      }
      // Once recorded, later work orders on the same asset leave out the associated-asset costs,
      // so they are counted once while the list stays in state.
      if (this.m_bAttachedAssets && !this.m_alAssetKeys.Contains((object) oWO.Asset.AssetKey))
        this.m_alAssetKeys.Add((object) oWO.Asset.AssetKey);
      result += Welririx.Core.DataServices.ExecSQL(this.CurrentUser.UserInfo.UsersDefaultProvider, sql, parameters, out dataSet);
      // A failed query or one with no data gives an empty table, which AddDataTableRow sees as
      // zero cost rows.
      if (result.IsSuccess && !result.IsNoDataFound && dataSet.Tables[0] != null)
        dataTable = dataSet.Tables[0];
      else
        dataTable = new System.Data.DataTable();
      return result;
    }

    /// <summary>
    /// Returns the fraction of the work order span that lies inside the search range. For example,
    /// a work order from 100 to 300 with search From 150 and To 0 gives 150 to 300, so 150 / 200 =
    /// 0.75; a range fully outside the span gives 0.
    /// </summary>
    private double GetPercentDistanceSelected(IWorkOrder oWO)
    {
      double percent = 1.0;
      // Proration applies unless both search bounds are zero; in that case the whole cost
      // counts (1.0). A To bound of zero alone means no upper bound.
      if (this.m_srchToFeet != 0.0 || this.m_srchFromFeet != 0.0)
      {
        if ((this.m_srchToFeet != 0.0 && this.m_srchToFeet < oWO.LinearFromFeet) || this.m_srchFromFeet > oWO.LinearToFeet)
        {
          percent = 0.0;
        }
        else
        {
          // A negative To, as with the -1 default, keeps the whole cost.
          if (this.m_srchToFeet < 0.0)
            return percent;
          double woLength = oWO.LinearToFeet - oWO.LinearFromFeet;
          // Spans of 5E-05 or less keep the whole cost, which also avoids dividing by zero.
          if (woLength <= 5E-05)
            return percent;
          double selectedStart;
          if (this.m_srchFromFeet > oWO.LinearFromFeet)
            selectedStart = this.m_srchFromFeet;
          else
            selectedStart = oWO.LinearFromFeet;
          double selectedEnd;
          if (this.m_srchToFeet != 0.0 && this.m_srchToFeet < oWO.LinearToFeet)
            selectedEnd = this.m_srchToFeet;
          else
            selectedEnd = oWO.LinearToFeet;
          percent = (selectedEnd - selectedStart) / woLength;
        }
      }
      return percent;
    }
  }
}
