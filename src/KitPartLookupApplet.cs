/*
 * Runs one search applet behind several lookups, chosen by the key passed to InitView: kit parts,
 * substitutes, assets, or parts substituted for. The key is saved in state as ProcessID, and
 * PerformSearch and AddWhereCriteria read it back to choose their filters. Asset selection takes a
 * fixed path: OpenQtyDescription opens a modal window, SaveQtyDescription closes it naming
 * CloseParentSearch with the entered quantity and usage text, CloseParentSearch stores both in
 * state, and SelectRecord reads them back when it returns rows from the asset grid. Popup helpers
 * fill the part number and unit type boxes from child applets.
 */
using System;
using System.Collections;

using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;


namespace Welririx.Inventory.PartCatalogApplet
{
    public class KitPartLookupApplet : SearchApplet
    {
        public KitPartLookupApplet()
        { }

        public override Result InitView()
        {
            Result result = Result.Success;

            result = base.InitView(true, true, this.PagePath + "/KitPartLookup.ascx");

            return result;
        }

        public override Result InitView(object Key)
        {
            Result result = Result.Success;

            // Key must be non-null; it is stored before the branch so later searches know which
            // lookup is active.
            this.SaveStateValue("ProcessID", Key);
            if (Key.ToString() == "Kit")
            {
                result = base.InitView(true, true, this.PagePath + "/KitPartLookup.ascx");
            }
            else if (Key.ToString() == "Substitute")
            {
                result = base.InitView(true, true, this.PagePath + "/SubstitutePartLookup.ascx");
            }
           else if (Key.ToString() == "Assets")
            {
                result = base.InitView(true, false, this.PagePath + "/AssetLookup.ascx");
            }
            else
            {
                // Any key other than the three named values, including an unexpected one, opens
                // the substituted-for lookup.
                result = base.InitView(true, true, this.PagePath + "/SubstitutedForPartLookup.ascx");
            }

            return result;
        }

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();

            // These three keys are all written by this applet, so clearing them keeps one lookup's
            // process and quantity values out of the next.
            ClearStateValue("ProcessID");
            ClearStateValue("Qty");
            ClearStateValue("UsageDesc");
        }


        public Result LoadAssetUnitType()
        {
            Result result = Result.Success;

            string sUnitType = GetDecoratedName("ebUnitType");

            string sAssetType = (string)GetControlValue(GetDecoratedName("acAssocAsset_ddl"));
            // Only an empty value and the NULLApplet marker disable the box; a null value passes
            // both checks and enables it.
            if (sAssetType != "" && sAssetType != "Welririx.AssetManagement.AssetControl_NULLApplet")
            {
                result += EnableControl(sUnitType, true);
            }
            else
            {
                // Disabling also clears the unit type, so no value stays behind from a previously
                // chosen asset type.
                result += EnableControl(sUnitType, false);
                SetControlValue(sUnitType, "");
            }


            return result;

        }

       
        public Result OnAssetTypeSelect()
        {
            IAssetType AssetType;
            string sComptMonkier;
            string sUnitTypeComptMonkier;
            string sColumnName;
            int nAsset;
            Result result = Result.Success;

            string sCode = (string)GetControlValue(GetDecoratedName("acAssocAsset_ddl"));

            if (!string.IsNullOrEmpty(sCode))
            {
                AssetType = NewComponent<IAssetType>();
                AssetType.AssetType = Converter.CastToInt(sCode);
                sComptMonkier = AssetType.ComponentMoniker;
                sUnitTypeComptMonkier = AssetType.UnitTypeComponentMoniker;

                nAsset = AssetType.AssetType;
                // The column prefix is the moniker's last dotted segment, so a moniker of A.B.Sign
                // gives Sign.UnitType.Code; with no dot, LastIndexOf returns -1 and the whole
                // moniker is kept.
                sColumnName = sComptMonkier.Substring(sComptMonkier.LastIndexOf('.') + 1);
                if (nAsset == 100)
                    sColumnName += ".RoadwayDefinition.RoadwayType";
                else
                    sColumnName += ".UnitType.Code";

                if (AssetType.IsSystemType())
                {
                    if (!string.IsNullOrEmpty(sColumnName) && !string.IsNullOrEmpty(sUnitTypeComptMonkier))
                        result += SystemPopupSearch(sUnitTypeComptMonkier, sColumnName);
                }
                else
                {
                    // Agency-defined types go to the agency popup, which opens only for type codes
                    // above 1.
                    result += OpenAgencyAssetUnitTypePopup(AssetType.AssetType);
                }
            }

            return result;
        }


        
        public Result OpenPartPopup()
        {
            string strValue = GetControlValueContaining("ebPartNumber").ToString();
            // The current part number is passed to the child popup, and PartPopupClosed receives
            // the result.
            return CallChildApplet("Welririx.Inventory.Setup.PartPopupApplet", new EventDelegate(this.PartPopupClosed), new Object[] { strValue });
        }

        public Result PartPopupClosed(params Object[] info)
        {
            Result result = Result.Success;

            // A bool first value is ignored; any other first value is written to ebPartNumber as
            // its string form.
            if (info != null && info.Length > 0 && !(info[0] is bool))
            {
                string strVal = info[0].ToString();
                result = SetControlValue("ebPartNumber", strVal);
            }
            return result;
        }


        public Result OpenAgencyAssetUnitTypePopup(int AssetTypeCode)
        {
            Result result = Result.Success;
            string curvalUnitType = GetControlValContaining<string>("ebUnitType");
            // For a code of 1 or less nothing opens and Success is returned.
            if (AssetTypeCode > 1)
            {
                result = CallChildApplet("Welririx.AssetManagement.AgencyDefined.AgencyUnitTypePopupApplet", new EventDelegate(this.OnAgencyAssetUnitTypePopupClosed), new Object[] { AssetTypeCode, curvalUnitType});
            }

            return result;
        }

        public Result OnAgencyAssetUnitTypePopupClosed(params Object[] val)
        {

            Result result = Result.Success;
            if (val != null && val.Length > 0)
            {
                result += SetControlValueContaining("ebUnitType", val[0].ToString());
            }
            return result;
        }

        public Result ApplyChanges()
        {
            Result result = Result.Success;

            GridState detailGrid = (GridState)GetControlValue(VContext.SourceID);

            // Commits pending edits on the grid identified by VContext.SourceID.
            result = detailGrid.AcceptEdits();

            return result;
        }

        public Result OpenQtyDescription()
        {
            Result result = Result.Success;

            string selectGridName = GetDecoratedName("gAssetPopup");
            GridState resultsGrid = GetControlValue(selectGridName) as GridState;
            // At least one asset row must be selected; otherwise a message is shown and Success is
            // returned.
            if (resultsGrid.SelectedRows.Count>0)
                result = OpenModalWindow(this.PagePath + "/AssetQtyUsgDesc.aspx", 630, 200, "Enter the Quantity and Usage description");
            else
                OpenMessageBox("Select a record from the grid.");
            
                return result;
        }

        public Result OnCancelClick()
        {
            return CloseWindow();
        }

        public Result SaveQtyDescription()
        {
            Result result = Result.Success;
            // double.Parse throws when the quantity box is empty or not numeric.
            double qty = double.Parse(GetControlValue("ebQuantity").ToString());
            string usageDesc = GetControlValue("ebUsageDescription").ToString();
            // The arguments after the name follow the order of CloseParentSearch's parameters,
            // quantity then usage text.
            result = CloseModalView("CloseParentSearch", qty, usageDesc);
            return result;
        }

        public Result CloseParentSearch(double Qty, string UsageDesc)
        {
            Result result = Result.Success;
            // Stored so SelectRecord can read them when it closes with the asset grid.
            SaveStateValue("Qty", Qty);
            SaveStateValue("UsageDesc", UsageDesc);
            result = SelectRecord();

            return result;


        }


        /// <summary>
        /// Override to do Part catalog validation
        /// </summary>
        /// <param name="column"></param>
        /// <param name="componentCollection"></param>
        /// <param name="builder"></param>
        /// <returns></returns>
        protected override Result ValidateUnknownGridColumn(GridColumn column, ArrayList componentCollection, SqlBuilder builder)
        {
            Result result = Result.Success;

            // Every column routed here adds the same constant QUANTITY select of 1 and the
            // PartCatalog table, and records that component.
            builder.AddSelectOperative(new IDOpFreeForm(",1 as QUANTITY"));
            builder.AddTableToQuery("Inventory", "PartCatalog");
            componentCollection.Add(@"Inventory.PartCatalog");


            return result;
        }

        protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
        {
            Result result = Result.Success;

            // Expects ProcessID to have been saved by InitView(object); GetStateValue is
            // dereferenced without a null check.
            string processID =  this.GetStateValue("ProcessID").ToString();

            
            if (wheres == null)
            {
                wheres = new DBOperativeCollection();
 
            }

            // Part lookups exclude deleted parts, while the asset lookup adds an expiry filter on
            // Asset instead.
            if (processID != "Assets")
            {
                wheres.Add(new IDOperativeByCommonID("Inventory", "PartCatalog.IsDeleted", ComparisonOperator.Equal, 0));
            }
            else
            {
                result += AddExpireOperative(wheres, "AssetManagement", "Asset");
            }

                if (result.IsSuccess)
                    result = base.PerformSearch(wheres, substitute);

                // The non-short-circuit & evaluates both sides, and any failed asset search shows
                // the SearchCriteriaRequired text on GroupBox1 whatever caused the failure.
                if (!result.IsSuccess & processID == "Assets")
                {
                    result = Page.AddCommand(new CmdSetValidationMsg("GroupBox1", ServerApplication.Strings.LoadLocalString("SearchCriteriaRequired",this)));
                }

            return result;
        }

        protected override Result AddWhereCriteria(SqlBuilder builder, ref ArrayList componentCollection)
        {
            Result result = Result.Success;

            string processID = this.GetStateValue("ProcessID").ToString();

            result = base.AddWhereCriteria(builder, ref componentCollection);
            if (result.IsSuccess && processID == "Assets" && builder.WhereOperatives != null)
            {
                // For the asset lookup, an empty set of where operatives after the base call is
                // reported as error 95000.
                if (builder.WhereOperatives.Count == 0)
                {
                    result += new Result(95000, ResultSeverity.Error, "No search criteria");
                }
            }

            return result;
        }


        public override Result SelectRecord()
        {
            Result result = Result.Success;

            GridState resultsGrid = GetControlValue(SystemSearchGridName) as GridState;
            string selectGridName;

            // Finds the results grid in order: the system search grid, then GetGridName, then a
            // scan of control values for a key containing EditBoxGridName, whose value is taken as
            // the grid name.
            if (resultsGrid == null)
            {
                selectGridName = GetGridName();

                if (selectGridName == null)
                {
                    //If GetGridName() failed, try to find a result grid by brute force
                    IDictionaryEnumerator myEnumerator = VContext.ControlValues.GetEnumerator();
                    while (myEnumerator.MoveNext())
                    {
                        if (myEnumerator.Key.ToString().IndexOf(EditBoxGridName) != -1)
                        {
                            selectGridName = myEnumerator.Value.ToString();
                            break;
                        }
                    }
                }

                if (selectGridName != null)
                    resultsGrid = GetControlValue(selectGridName) as GridState;
            }


            double qty = 0;
            string usagedescription = null;

            if (resultsGrid != null && resultsGrid.ID.EndsWith("gAssetPopup"))
            {
                // Qty and UsageDesc must already be in state from CloseParentSearch; double.Parse
                // throws if Qty is missing or not numeric.
                qty = double.Parse(this.GetStateValue("Qty").ToString());
                usagedescription = this.GetStateValue("UsageDesc").ToString();
            }

            if (resultsGrid != null && resultsGrid.SelectedRows.Count > 0)
            {
                // Only a session modal flag set to false closes as a normal view; a null or true
                // flag takes the modal path.
                if (VContext.Session[SessionModal] != null && !(bool)VContext.Session[SessionModal])
                {
                    if (VContext.ControlValues[SearchApplet.ReturnEditBoxColumnId] != null)
                    {
                        result = CloseView(resultsGrid, VContext.ControlValues[SearchApplet.ReturnEditBoxColumnId] as string);
                    }
                    else
                    {
                        result = CloseView(resultsGrid);
                    }
                }
                else
                {
                    // With no modal flag and no parent delegate, the result is routed to
                    // SearchApplet.SystemPopupClosed so the modal close still has a receiver.
                    if (VContext.Session[SessionModal] == null && ParentDelegate == null)
                    {
                        ParentDelegate = new VisualDelegate(null, "Welririx.Search.SearchApplet", "SystemPopupClosed");
                    }

                    // A return column id takes precedence over the asset grid, so quantity and
                    // usage text are passed only when no return column is set.
                    if (VContext.ControlValues[SearchApplet.ReturnEditBoxColumnId] != null)
                    {
                        result = CloseModalView(resultsGrid, VContext.ControlValues[SearchApplet.ReturnEditBoxColumnId] as string);
                    }
                    else if (resultsGrid.ID.EndsWith("gAssetPopup"))
                        result = CloseModalView(resultsGrid, qty, usagedescription);
                    else
                        result = CloseModalView(resultsGrid);
                }
            }

            // With no grid found or no row selected, nothing closes and Success is returned.
            return result;
        }

    }
}
