/*
 * Runs a part-catalog viewer and its stock-information modal page, holding every business
 * component in CompList under the fixed IDs declared below. SetDefaultValues registers the part
 * catalog, the reserve collection and, per license, the purchase-order, requisition and work-order
 * collections. InitView and the next/previous handlers store the part key in state, load the
 * catalog and the license-allowed grids, and record the original kit flag and part number for
 * later comparison. Stock records are edited in a modal window: opening it sets the add-or-edit
 * and costing-method state flags, SavePartStockInformation validates, and closing the modal names
 * SavePartLocationInformation to persist the record. Kit, substitute, substituted-for and asset
 * lookups open a child applet whose callback adds the selected rows, reloads the collection and
 * refreshes its grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;
using Welririx.Core.Session;

using Welririx.Inventory.MaterialsManagement;
using Welririx.Resources;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;

using Welririx.WorkManagement;
using Welririx.AssetManagement;

namespace Welririx.Inventory.PartCatalogApplet
{
	/// <summary>
	/// Extends InfoViewerApplet, overriding its default setup, initial page load, grid row delete
	/// and update, and next/previous navigation so they fit part catalog records.
	/// </summary>
	public class CatalogInfoViewerApplet: Welririx.UI.Web.InfoViewerApplet
	{
		#region Private Components
		/// <summary>
		/// These six strings are the IDs used to add components to CompList and to fetch them back,
		/// so an Add and every later GetByID or GetById must use the same constant.
		/// </summary>
		private const string m_PARTCATALOG = "PartCatalog";
		private const string m_STOCKINFORMATION = "StockInformation";
		private const string m_PURCHASEORDERS = "PurchaseOrders";
		private const string m_RESERVES = "Reserves";
		private const string m_WORKORDERS = "WorkOrders";
		private const string m_REQUISITIONS = "Requisitions";
		#endregion

		#region Dropdown Objects
		/// <summary>
		/// Static, so one dropdown source is built on first use and then shared by every instance
		/// of this applet in the process; nothing in this class resets it to null.
		/// </summary>
		private static DropdownSource m_DROPDOWNSOURCE = null;
		#endregion

		public CatalogInfoViewerApplet() { }

		protected override string PageUrl
		{
			// InitView() opens this page, so both the new-record path and the keyed query path end
			// on the same viewer page.
			get { return PagePath + "/CatalogViewer.aspx"; }
		}

		protected override Result SetDefaultValues()
		{
			// Base defaults run first, and the component list is rebuilt only when they succeed.
			Result result = Result.Success;
			result = base.SetDefaultValues();

            // Resetting the flag here, outside the try, keeps the stock page's costing-method
            // dropdown empty until OpenStockInformationWin or UpdatePartStockInformation sets it
            // to true.
            this.SaveStateValue("CostingMethod_Load", false);

			try
			{
				if (result.IsSuccess)
				{
					// Clearing first makes each call start from an empty list before the
					// components below are added under their IDs.
					result = this.CompList.Clear();

					if (result.IsSuccess)
					{
						// The as cast gives null when the created component is not an
						// IPartCatalog, and in that case no catalog is registered, so later
						// lookups by m_PARTCATALOG find nothing.
						IPartCatalog component = ServerApplication.NewComponent("Welririx.Inventory.PartCatalog", null, this.CurrentUser) as IPartCatalog;
						if (component != null)
						{
							this.CompList.Add(component, m_PARTCATALOG);
							component.AddedBy = this.CurrentUser.Employee.ToString();
							component.AddedDateTime = DateTime.Now;
						}
					}

					// Licensed collections are added by type name only; the matching Load grid
					// methods check for a null collection and skip loading when the license
					// withheld it.
					if (this.CurrentUser.HasLicense("Materials Management"))
					{
						this.CompList.Add("Welririx.Inventory.MaterialsManagement.PurchaseOrderLineItemCollection", m_PURCHASEORDERS);
                        this.CompList.Add("Welririx.Inventory.MaterialsManagement.PurchaseOrderRequestCollection", m_REQUISITIONS);
					}

					if (this.CurrentUser.HasLicense("Work Management"))
					{
						this.CompList.Add("Welririx.WorkManagement.WorkOrderCollection", m_WORKORDERS);
					}

					// Reserves are registered without any license check, and LoadReservesGrid is
					// likewise called on every load.
					this.CompList.Add("Welririx.Inventory.PartReserveTransactionCollection", m_RESERVES);
				}
			}
			catch(Exception e)
			{
				// The catch does not change result, so a caller can get Success even though an
				// error box was shown.
				this.OpenErrorBox(e);
			}

			return result;
		}

        protected override void CleanUpStateSettings()
        {
            // Base cleanup runs first, and then the five state keys this applet writes are removed
            // so no part key or original values carry into the next use.
            base.CleanUpStateSettings();
            this.ClearStateValue("CostingMethod_Load");
            this.ClearStateValue("PartKey");
            this.ClearStateValue("PartStockInformation_Add");
            this.ClearStateValue("OriginalKitValue");
            this.ClearStateValue("OriginalPartNumber");
        }

		/// <summary>
		/// Prepare the InfoViewerApplet for new record adds.
		/// </summary>
		public override Result InitView()
		{
			Result result = Result.Success;

			// The window is opened at a fixed 1000 by 636 size; InitView(objKey) calls this as its
			// last step once every grid has loaded.
			result = this.OpenWindow(PageUrl, 1000, 636);

			return result;
		}

		/// <summary>
		/// Prepares the InfoViewerApplet for a query-type mode
		/// where the user may navigate through the individual data
		/// records in the IInformation, IKeyedCollection, or IProClass
		/// component collections.
		/// </summary>
		/// <param name="objKey">Key to identify the parent of this collection.</param>
		/// <returns>Result</returns>
		public override Result InitView(object objKey)
		{
			Result result = Result.Success;

			try
			{
				// The catalog component ID is passed so the base viewer binds navigation to the
				// part catalog record.
				result = this.InitInfoViewer(objKey, m_PARTCATALOG);

				// The unboxing cast needs objKey to be a boxed int; any other type throws
				// InvalidCastException, which the catch below shows in an error box. The key is
				// saved before the result check because LoadPartCatalog reads it back from state.
				int partKey = (int)objKey;
				this.SaveStateValue("PartKey", partKey);

				if (result.IsSuccess)
				{
					result = LoadPartCatalog();
					if (result.IsSuccess)
					{
						// result is reassigned here instead of combined, which is acceptable
						// because the catalog load has just succeeded.
						if (this.CurrentUser.HasLicense("Materials Management"))
						{
							result = LoadRequisitionsGrid();
							result += LoadPurchaseOrdersGrid();
						}
						if (this.CurrentUser.HasLicense("Work Management"))
						{
							result += LoadWorkOrdersGrid();
						}

						result += LoadReservesGrid();
					}

					// Any failed load stops the window from opening; the user sees a localized
					// load-error message instead.
					if (result.IsSuccess)
					{
						result = InitView();
					}
					else
					{
						// The same text serves as the lookup key and as the starting value that
						// LoadLocalString fills in.
						string errorMessage = "LoadError";
						result += this.LoadLocalString(ref errorMessage, "LoadError");
						this.OpenMessageBox(errorMessage);
					}
				}
			}
			catch (Exception e)
			{
				this.OpenErrorBox(e);
			}

			return result;
		}


		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			try
			{
				// The base load runs first; its result is kept unless a tab load or the
				// costing-method data read below replaces it.
				result = base.InitialLoad();

				// This applet serves two pages: the stock information modal, handled in the else
				// branch, and any other page, which is cast to CatalogViewer.
				if (this.VContext.Page.ViewPage != "PartStockInformation.aspx")
				{
					// Any page other than PartStockInformation.aspx is assumed to be a
					// CatalogViewer, and a different page type throws InvalidCastException into
					// the catch.
					CatalogViewer ppcViewer = (CatalogViewer)this.VContext.Page;
					TabPane tpParent = (TabPane)ppcViewer.FindControl("tpPCInfoViewer");

					// Only tabs whose moniker matches this applet are loaded, and the tab's Method
					// picks its user control. For example, Method "SwapTab_PO" loads
					// CatalogViewer_POs.ascx only when the user holds the Materials Management
					// license; otherwise no content is loaded and result is unchanged.
					foreach (System.Web.UI.Control c in tpParent.Controls)
					{
						TabPage tpChild = (TabPage)c;
						if (tpChild.Moniker == this.VContext.Moniker.MonikerName)
						{
							//we need to set the currently selected tabs's applet to the corrent instance id
							tpChild.AppletId = this.VContext.InstanceId;
	
							switch (tpChild.Method)
							{
								case "SwapTab_Information":
									result = tpChild.LoadContent(PagePath + "/CatalogViewer_Information.ascx");
									break;
								case "SwapTab_Comments":
									result = tpChild.LoadContent(PagePath + "/CatalogViewer_Comments.ascx");
									break;
								case "SwapTab_KitParts":
									result = tpChild.LoadContent(PagePath + "/CatalogViewer_KitParts.ascx");
									break;
								case "SwapTab_SubstituteParts":
									result = tpChild.LoadContent(PagePath + "/CatalogViewer_SubstituteParts.ascx");
									break;
								case "SwapTab_StockInformation":
									// This tab is gated on the purchased server license for
									// Inventory Control, while the reserve tab below checks
									// HasLicense for the same name.
									if (this.CurrentUser.HasPurchasedServerLicense("Inventory Control"))
										result = tpChild.LoadContent(PagePath + "/CatalogViewer_StockInformation.ascx");
									break;
									case "SwapTab_Assets":
									result = tpChild.LoadContent(PagePath + "/CatalogViewer_Assets.ascx");
									break;
								case "SwapTab_Req":
									if (this.CurrentUser.HasLicense("Materials Management"))
										result = tpChild.LoadContent(PagePath + "/CatalogViewer_Requisitions.ascx");
									break;
								case "SwapTab_PO":
									if (this.CurrentUser.HasLicense("Materials Management"))
										result = tpChild.LoadContent(PagePath + "/CatalogViewer_POs.ascx");
									break;
								case "SwapTab_Reserve":
									if (this.CurrentUser.HasLicense("Inventory Control"))
										result = tpChild.LoadContent(PagePath + "/CatalogViewer_Reserves.ascx");
									break;
								case "SwapTab_WorkOrder":
									if (this.CurrentUser.HasLicense("Work Management"))
										result = tpChild.LoadContent(PagePath + "/CatalogViewer_WorkOrders.ascx");
									break;
							}

							// The loop stops at the first tab whose content fails to load; unknown
							// Method values load nothing.
							if (result.HasFailed)
								break;
						}
					}
				}
				else	//PartStockInformation.aspx window setup / binding
				{
					// On the stock page, the record comes from CompList, placed there by
					// AddStockInformationToCompList for an add or by UpdatePartStockInformation
					// for an edit.
					IStockInformation atom = (IStockInformation)this.CompList.GetByID(m_STOCKINFORMATION);

					if (atom != null)
					{
						bool primaryLocation = atom.PrimaryLocation;
						// Once a location is primary its checkbox is locked, so primary status can
						// move only by marking a different location.
						if (primaryLocation)
						{
							CheckBox cbPrimaryLocation = (CheckBox)this.GetByID("cbPrimaryLocation");
							cbPrimaryLocation.ToolTip = "Primary Location cannot be unchecked. You may choose some other location as primary location.";
							cbPrimaryLocation.Enabled = false;
						}

						// The three quantity boxes are filled from the record on every load, so
						// they show the component's figures and not values posted back by the
						// page.
						EditBox ebOnHand = (EditBox)this.GetByID("ebOnHand");
						ebOnHand.Value = atom.QuantityOnHand;

						EditBox ebAvailable = (EditBox)this.GetByID("ebAvailable");
						ebAvailable.Value = atom.QuantityAvailable;

						EditBox ebReserved = (EditBox)this.GetByID("ebReserved");
						ebReserved.Value = atom.QuantityReserved;

						//We should never be allowed to update the stock area on an existing stock information record.
						if (atom.StockInformationKey > 1)
						{
							// Only keys greater than 1 are treated as an existing record here, so
							// a new record keeps its stock area editable.
							EditBox ebStockArea = (EditBox)this.GetByID("ebStockArea");
							if (ebStockArea != null)
								ebStockArea.Enabled = false;

							if (atom.Part.IsTrackedByLotNumber || atom.Part.IsSerialized)
							{
								base.SetControlAttributeContaining("lblSerialPart", "IsVisible", true);
							}
						}

					}

					// The unboxing cast needs a bool in state; SetDefaultValues,
					// OpenStockInformationWin, UpdatePartStockInformation, DisableCostingMethodDD
					// and a successful SavePartStockInformation are the places that write it.
					bool doLoad = (bool)this.GetStateValue("CostingMethod_Load");
					if (doLoad)
					{
						// Construct the Drop Down Box Source if it has not been constructed yet.
						if (m_DROPDOWNSOURCE == null)
							m_DROPDOWNSOURCE = new DropdownSource() { FileName = ServerApplication.Path + @"\CostingMethod.config" };

						// If the DROPDOWNSOURCE is valid then fill the drop down with data
						if (m_DROPDOWNSOURCE != null)
						{
							// Get the control.
							DropDownBox ddb = (DropDownBox)this.GetByID("DDBCostingMethod");
							// The reader is filled by GetData. The loop below adds one item per
							// node from its display and val attributes until it reaches end of
							// file or an end element. Any node whose default attribute is exactly
							// "True" sets DefaultValue, so the last such node wins.
							System.Xml.XmlTextReader data = null;

							// Get the target data
							result = m_DROPDOWNSOURCE.GetData(out data);

							// If GetData fails, the dropdown stays empty and the failed result is
							// returned from InitialLoad.
							if (result.IsSuccess)
							{
								// Initialize the dropdown object.
								while (!data.EOF && data.NodeType != System.Xml.XmlNodeType.EndElement)
								{
									// Add the item to the drop down Box
									ddb.Items.Add(new DropDownItem(data.GetAttribute("display"), data.GetAttribute("val")));
									// Grab the default value and save it to the control.
									if (data.GetAttribute("default") == "True")
									{
										ddb.DefaultValue = data.GetAttribute("val");
									}
									data.Read();
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				this.OpenErrorBox(e);
			}

			return result;
		}


		public Result UpdateCatalog()
		{
			Result result = Result.Success;

			// When page validation fails nothing is saved and Success is still returned.
			if (this.ValidatePageControls())
			{
				IPartCatalog atom = (IPartCatalog)this.CompList.GetByID(m_PARTCATALOG);

				if (atom != null)
				{
					try
					{
                        // The original number is captured by LoadPartCatalog. The comparison
                        // ignores case, so renaming "ab-1" to "AB-1" skips the duplicate lookup
                        // and saves directly.
                        string originalPartNumber = (string)this.GetStateValue("OriginalPartNumber");

                        if ((atom.PartNumber.ToLower() != originalPartNumber.ToLower()) && this.PartNumberAlreadyExists(atom.PartNumber) )
                        {
                            string message = this.LoadLocalString("PartAlreadyExists");
                            this.OpenMessageBox(message, CmdShowMessageBox.MessageBoxType.Warning);

                            // On a duplicate the edit box is reset to the original number, and
                            // Success is returned without updating the record.
                            this.SetControlValueContaining("ebPartNumber", originalPartNumber);
                            return result;
                        }

                        //We will primarily use one transaction around all the kit modifications, but since when you
                        //open a modal window verify the information without persisting to the database,
                        //we have to start a new transaction here.
						atom.BeginTransaction("UpdateCatalog");
						atom.ProcessCollectionsRecursively = false;
						result = atom.Update();

                        // The named transaction is committed only when Update succeeds and rolled
                        // back otherwise, including from the catch below.
                        if ( result.IsSuccess )
                        {
                            atom.CommitTransaction("UpdateCatalog");
                        }
                        else
                        {
                            atom.RollBackTransaction("UpdateCatalog");
                        }

						if (result.IsSuccess)
						{
							// The success command is queued only after a committed update, so the
							// page is told of success only when data was saved.
							result += this.Page.AddCommand(new CmdUpdateRecordSuccess());
						}
					}
					catch(Exception e)
					{
						this.OpenErrorBox(e);
                        atom.RollBackTransaction("UpdateCatalog");
					}
				}
			}

			return result;
		}

        private bool PartNumberAlreadyExists(string partNumber)
        {
            // The lookup starts as NoDataFound, so if no component can be created the method
            // reports that the number does not exist.
            Result result = Result.NoDataFound;
            IPartCatalog atom = ServerApplication.NewComponent("Welririx.Inventory.PartCatalog", null, this.CurrentUser) as IPartCatalog;

            if (atom != null)
            {
                atom.PartNumber = partNumber;
                result = atom.LoadByID();
            }

            // Any result other than NoDataFound counts as existing. A load that fails for another
            // reason therefore blocks the rename just as a real match would.
            return !(result == Result.NoDataFound);
        }

		/// <summary>
		/// Adds every lot quantity across every stock location of the part. For example, one
		/// location with lots of 3 and 2.5 and another with a lot of 4 gives 9.5. The loops
		/// dereference atom, so it must not be null.
		/// </summary>
		public double GetStockTotal(IPartCatalog atom)
		{
			double ret = 0.0;

			foreach(IStockInformation stkInfo in atom.PartStockInformation)
			{
				foreach(IStockLotInfo lotStkInfo in stkInfo.LocationLotStockInformation)
				{
					double qty = lotStkInfo.Quantity;
					ret += qty;
				}
			}

			return ret;
		}

		/// <summary>
		/// Both sides are compared as strings, so the saved bool and IsKit match as "True" or
		/// "False". OriginalKitValue must already be in state, because ToString is called on it.
		/// </summary>
		public bool KitUnchanged(IPartCatalog atom)
		{
			// True means the checkbox still matches the value captured when the part was loaded,
			// so the kit flag is unchanged.
			if ( this.GetStateValue("OriginalKitValue").ToString() == atom.IsKit.ToString())
				return true;
			else
				return false;
		}


		/// <summary>
		/// Enforces the kit-flag rules when the checkbox changes. While the part has stock, the
		/// flag may not change, so the checkbox is restored from OriginalKitValue. With no stock,
		/// unchecking is refused only while kit parts exist: for example, total 0, checkbox cleared
		/// and two kit parts gives the ChangeKit message and the box checked again.
		/// </summary>
		public Result OnKitChange()
		{
			Result result = Result.Success;

			IPartCatalog atom = (IPartCatalog)this.CompList.GetByID(m_PARTCATALOG);
			double total = GetStockTotal(atom);
			bool kitUnchanged = this.KitUnchanged(atom);

			if (total > 0)
			{
				if (!kitUnchanged)
				{
					string message = "DeleteKit";
					result += LoadLocalString(ref message, "DeleteKit");
					this.OpenMessageBox(message);
					SetControlValueContaining("cbIsKit", this.GetStateValue("OriginalKitValue"));
				}
			}
			else
			{
				if (!((bool)this.GetControlValueContaining("cbIsKit")) && (atom != null) && (atom.KitParts.Count > 0))
				{
					string message = "ChangeKit";
					result += this.LoadLocalString(ref message, "ChangeKit");
					this.OpenMessageBox(message);
					this.SetControlValueContaining("cbIsKit", true);
				}
			}

			return result;

		}

		/// <summary>
		/// Opening the kit lookup needs the kit checkbox checked and zero stock; each refusal shows
		/// its localized message and returns without opening anything.
		/// </summary>
		public Result OpenKitPartLookupWin()
		{
			Result result = Result.Success;

			IPartCatalog atom = (IPartCatalog)this.CompList.GetByID(m_PARTCATALOG);
			double stockTotal = GetStockTotal(atom);

			if ((bool)GetControlValueContaining("cbIsKit") == false)
			{
				string message = "SelectKit";
				result += LoadLocalString(ref message, "SelectKit");
				this.OpenMessageBox(message);
				return result;
			}
			else if (stockTotal > 0)
			{
				string message = "DeleteKit";
				result += LoadLocalString(ref message, "DeleteKit");
				this.OpenMessageBox(message);
				return result;
			}
			try
			{
				string kitOrSubstitute = "Kit";
				// The mode string tells the shared lookup applet which list to offer, and
				// OnSelectKitPart receives the chosen rows.
				result = this.CallChildApplet("Welririx.Inventory.PartCatalogApplet.KitPartLookupApplet", new EventDelegate(OnSelectKitPart), kitOrSubstitute);
			}
			catch(Exception e)
			{
				this.OpenErrorBox(e);
			}

			return result;
		}


		/// <summary>
		/// Receives the lookup grid state as the first argument and adds each selected part that is
		/// not already a kit component of the current part.
		/// </summary>
		public Result OnSelectKitPart(params object[] obj)
		{
			Result result = Result.Success;
			bool continueToAdd = false;

			if (obj != null && obj.Length > 0 && obj[0] is GridState)
			{
				GridState gridState = (GridState)obj[0];
				if (gridState != null && gridState.SelectedRows.Count > 0)
				{
					IPartCatalog parent = (IPartCatalog)this.CompList.GetByID(m_PARTCATALOG);
					if (parent != null)
					{
						try
						{
							foreach (GridState.GridRow gr in gridState.SelectedRows)
							{
								// continueToAdd is reset for every row, so one duplicate does not
								// block the rows after it.
								continueToAdd = true;
								int partKey;

								// The row's PartKey is compared with the Kit part of each existing
								// kit line. When KitParts is empty the loop body never runs and
								// the row is added.
								foreach (IKitPart alreadyAdd in parent.KitParts)
								{
									partKey = int.Parse(gr.Cells["PartKey"].Value.ToString());
									if (alreadyAdd.Kit.PartKey == partKey)
									{
										continueToAdd = false;
										break;
									}
								}

								if (continueToAdd)
								{
									IKitPart atom = (IKitPart)ServerApplication.NewComponent("Welririx.Inventory.KitPart", null, this.CurrentUser);
									if (atom != null)
									{
										atom.Kit.PartKey = int.Parse(gr.Cells["PartKey"].Value.ToString());
										// The quantity comes from the lookup's QUANTITY cell and
										// is parsed with double.Parse under the current culture.
										atom.Quantity = double.Parse(gr.Cells["QUANTITY"].Value.ToString());
										atom.Kit.PartNumber = gr.Cells["PartNumber"].Value.ToString();
										atom.Kit.PartClassification.Code = gr.Cells["PartClassification.Code"].Value.ToString();
										atom.Kit.Description = gr.Cells["Description"].Value.ToString();
										atom.Part.PartKey = parent.PartKey;
									}

									// result is replaced for each added row and not combined, so
									// the reload below depends on the outcome of the last row that
									// was added.
									result = atom.ValidateAndAdd();

									//In the kit atom, after an add, fields are initialized to default values
									//like the Barcode = 0. When you go to validate these default values against
									//the record that was just added, the barcode for example will get set to 1.
									//This isn't so bad for the specific case of barcode, since it will gets set 
									//to zero again when performing the update, but we still don't want to be 
									//hitting the DB every time we try to add a kit part, so we clear out the 
									//collection and reload it from the DB.
								}
							}

							if (result.IsSuccess)
							{
								// The kit collection is reloaded from the database so the grid
								// shows stored values; the existing comment above explains why.
								parent.KitParts.Load();

								//refresh the screen.
								string name = GetDecoratedName("gdKitPart");
								GridState gsKitPart = (GridState)GetControlValue(name);
								gsKitPart.Refresh(true);
							}
						}
						catch (Exception e)
						{
							this.OpenErrorBox(e);
						}
					}
				}
			}
			return result;
		}


		public Result OpenSubstitutePartLookupWin()
		{
			Result result = Result.Success;

			try
			{
				string kitOrSubstitute = "Substitute";
				// Uses the same lookup applet in "Substitute" mode, with OnSelectSubstitutePart as
				// the callback.
				result = this.CallChildApplet("Welririx.Inventory.PartCatalogApplet.KitPartLookupApplet", new EventDelegate(OnSelectSubstitutePart), kitOrSubstitute);
			}
			catch(Exception e)
			{
				this.OpenErrorBox(e);
			}

			return result;
		}


		/// <summary>
		/// Adds each selected row as a substitute for the current part: the chosen part becomes
		/// Substitute and the current part becomes Part. Duplicates are matched on
		/// Substitute.PartKey.
		/// </summary>
		public Result OnSelectSubstitutePart(params object[] obj)
		{
			Result result = Result.Success;
			bool continueToAdd = false;

			if (obj != null && obj.Length > 0 && obj[0] is GridState)
			{
				GridState gridState = (GridState)obj[0];
				if (gridState != null && gridState.SelectedRows.Count > 0)
				{
					IPartCatalog parent = (IPartCatalog)this.CompList.GetByID(m_PARTCATALOG);
					if (parent != null)
					{
						try
						{
							foreach (GridState.GridRow gr in gridState.SelectedRows)
							{
								continueToAdd = true;

								int partKey;

								//Check to see whether it has been already added to the collection
								foreach(IPartSubstitute alreadyAdd in parent.SubstituteParts)
								{
									partKey = int.Parse(gr.Cells["PartKey"].Value.ToString());
									if (alreadyAdd.Substitute.PartKey == partKey)
									{
										continueToAdd = false;
										break;
									}
								}

								if (continueToAdd)
								{
									IPartSubstitute atom = (IPartSubstitute)ServerApplication.NewComponent("Welririx.Inventory.PartSubstitute", null, this.CurrentUser);
									if (atom != null)
									{
										atom.Substitute.PartKey = int.Parse(gr.Cells["PartKey"].Value.ToString());
										atom.Substitute.PartNumber = gr.Cells["PartNumber"].Value.ToString();
										atom.Substitute.PartClassification.Code = gr.Cells["PartClassification.Code"].Value.ToString();
										atom.Substitute.Description = gr.Cells["Description"].Value.ToString();
										atom.AddedBy = this.CurrentUser.Employee.ToString();
										atom.AddedDateTime = DateTime.Now;
										atom.Part.PartKey = parent.PartKey;

										// Results are combined across rows here, unlike the kit
										// handler, so any failed add skips the reload and refresh.
										result += atom.AddSubstitutePart();
									}
								}
							}

							if (result.IsSuccess)
							{
								parent.SubstituteParts.Load();

								//refresh the screen.
								string name = GetDecoratedName("gdSubstitutePart");
								GridState gsSubstitutePart = (GridState)GetControlValue(name);
								gsSubstitutePart.Refresh(true);
							}
						}
						catch (Exception e)
						{
							this.OpenErrorBox(e);
						}
					}
				}
			}
			return result;
		}


		/// <summary>
		/// Registers a blank stock record stamped with the current employee and time, which the
		/// stock modal then binds to for a new location.
		/// </summary>
		public void AddStockInformationToCompList()
		{
			IStockInformation stockInformation = ServerApplication.NewComponent("Welririx.Inventory.StockInformation", null, this.CurrentUser) as IStockInformation;

			if (stockInformation != null)
			{
				this.CompList.Add(stockInformation, m_STOCKINFORMATION);
				stockInformation.AddedBy = this.CurrentUser.Employee.ToString();
				stockInformation.AddedDateTime = DateTime.Now; 
			}
		}

		public void RemoveStockInformationFromCompList()
		{
			// The ID is removed only when present, so calling this with no stock record registered
			// does nothing.
			if (this.CompList.GetByID(m_STOCKINFORMATION) != null)
				this.CompList.RemoveByID(m_STOCKINFORMATION);
		}

		public Result OpenStockInformationWin()
		{
			Result result = Result.Success;

			try
			{
				// Both flags are set before the modal opens, so InitialLoad fills the costing
				// dropdown and the save methods take their add path.
				this.SaveStateValue("PartStockInformation_Add", true);
				this.SaveStateValue("CostingMethod_Load", true);
				this.AddStockInformationToCompList();

				// The modal is fixed at 800 by 656 and titled "Stock Information";
				// UpdatePartStockInformation opens the same page for edits.
				result = this.OpenModalWindow(this.PagePath + "/PartStockInformation.aspx", 800, 656, "Stock Information");

			}
			catch(Exception e)
			{
				this.OpenErrorBox(e);
			}

			return result;
		}

		public Result ClosePartStockInformation()
		{
			Result result = Result.Success;

			if (this.ValidatePageControls())
			{
				// The modal closes only when page controls validate, and it names
				// DisableCostingMethodDD as the follow-up.
				result = this.CloseModalView("DisableCostingMethodDD");
			}
			return result;
		}

		public void DisableCostingMethodDD()
		{
			// The registered record is reloaded from its key when present, and the costing flag is
			// then cleared so the dropdown is not filled again.
			IStockInformation stkInfo = (IStockInformation)CompList.GetByID(m_STOCKINFORMATION);
			if (stkInfo != null)
				stkInfo.LoadByKey();
			// Disable the combo.
			this.SaveStateValue("CostingMethod_Load", false);
		}

		public Result SavePartStockInformation()
		{
			Result result = Result.Success;

			IStockInformation atom = (IStockInformation)CompList.GetByID(m_STOCKINFORMATION);
			IPartCatalog parent = (IPartCatalog)CompList.GetByID(m_PARTCATALOG);

			if (atom != null && parent != null)
			{
				// For an add, area and location are loaded by their identifying values so their
				// keys are filled, and the record is attached to the current part.
				if ((bool)this.GetStateValue("PartStockInformation_Add"))
				{
					atom.StockArea.IsDeleted = 0;
					atom.StockArea.LoadByID();

					atom.StockLocation.IsDeleted = 0;
					atom.StockLocation.StockArea = atom.StockArea;
					atom.StockLocation.LoadByID();

					atom.Part = parent;
				}
				else
				{
					// For an edit, the location is looked up by area and name, and its key is
					// copied only when a row is found; otherwise the record keeps its current
					// location key.
					IStockLocation stkLoc = this.NewComponent<IStockLocation>();
					stkLoc.IsDeleted = 0;
					stkLoc.StockArea = atom.StockArea;
					stkLoc.LocationName = atom.StockLocation.LocationName;

					result += stkLoc.LoadByID();
					if (result.IsSuccess && !(result.IsNoDataFound))
					{
						atom.StockLocation.StockLocationKey = stkLoc.StockLocationKey;
					}
				}

				// When an audit code is set, the audit definition's stock area is kept in step
				// with the record's area.
				if (atom.AuditDefinition.AuditCode.Length > 0)
				{
					atom.AuditDefinition.StockArea.StockAreaKey = atom.StockArea.StockAreaKey;
				}

				if (this.ValidatePageControls())
				{
					bool ok = true;
					// The area name is taken from the page control, not the component, because the
					// user may have typed a new area.
					string stockAreaName = this.GetControlValue("ebStockArea").ToString();

					IStockArea stockArea = (IStockArea)this.NewComponent("Welririx.Inventory.StockArea");
					if (stockArea != null)
					{
						stockArea.StockArea = stockAreaName;
						stockArea.IsDeleted = 0;

						result += stockArea.LoadByID();
						if (result.IsSuccess && !(result.IsNoDataFound))
						{
							// A location name is required only for areas flagged
							// LocationsRequired. For example, such an area with a blank or
							// whitespace-only location puts LocationRequired on ebLocationName,
							// sets ok to false and skips the remaining checks.
							if (stockArea.LocationsRequired)
							{
								string locationName = this.GetControlValue("ebLocationName").ToString();
								if (locationName == null || locationName.Trim().Length == 0)
								{
									string message = "LocationRequired";
									LoadLocalString(ref message, message);
									SetValidationMessage("ebLocationName", message);
									ok = false;
								}
							}
						}
					}

                    //1. Check that if the part is auto-requisitioned that the stock area selected has a buyer defined for it.
                    if (ok && atom.AutoRequisitioned && stockArea.StockAreaAdministrator.EmployeeID.Trim().Length <= 0)
                    {
                        // An auto-requisitioned part needs an area administrator with a non-blank
                        // employee ID.
                        ok = false;
                        string message = "AdminReqdForAutoReq";
                        LoadLocalString(ref message, message);
                        this.OpenMessageBox(message);
                    }

                    //2.  Check for duplicate partKey/stockArea/locationName combination.
					if (ok)
					{
						// Loads any stored record with the same area, location and part. A match
						// with a different key is a duplicate; a match with the record's own key
						// is the record being edited. For example, editing key 12 and finding key
						// 12 passes.
						IStockInformation stockInformation = (IStockInformation)this.NewComponent("Welririx.Inventory.StockInformation");
						stockInformation.IsDeleted = 0;
						stockInformation.StockArea = atom.StockArea;
						stockInformation.StockLocation = atom.StockLocation;
						stockInformation.Part = atom.Part;

						Result loadResult = stockInformation.LoadByID();
						if (!loadResult.IsNoDataFound && (atom.StockInformationKey != stockInformation.StockInformationKey))
						{
							ok = false;
							string message = "DuplicateInfo";
							LoadLocalString(ref message, message);
							SetValidationMessage("ebStockArea", message);
						}
					}

                    //3.  Final check of page controls.
					if (ok && this.ValidatePageControls())
					{
						// Nothing is written here. The costing flag is cleared, and closing the
						// modal names SavePartLocationInformation, which persists the record.
						this.SaveStateValue("CostingMethod_Load", false);
						result = this.CloseModalView("SavePartLocationInformation");
					}
				}
			}
	
			return result;
		}

		public Result SavePartLocationInformation()
		{
			Result result = Result.Success;

			try
			{
				IPartCatalog parent = (IPartCatalog)this.CompList.GetByID(m_PARTCATALOG);

				if (parent != null)
				{
					//We are adding a new stock information record here.
					if ((bool)this.GetStateValue("PartStockInformation_Add"))
					{
						IStockInformation atom = (IStockInformation)CompList.GetByID(m_STOCKINFORMATION);

						if (atom != null)
						{
							atom.StockArea.IsDeleted = 0;
							//This call to LoadByID is so that Add won't fail on foreign key constraints.
							result = atom.StockArea.LoadByID();

							atom.StockLocation.IsDeleted = 0;
							// The location's area name is copied from the record's area before
							// loading, so the location references the same area row.
							atom.StockLocation.StockArea.StockArea = atom.StockArea.StockArea;
							atom.StockLocation.StockArea.IsDeleted = 0;
							result += atom.StockLocation.StockArea.LoadByID();

							atom.Part = parent;

							// Load results are combined into result before the add, so a failed
							// area or location load also counts as failure and stops the grid
							// refresh.
							result += atom.ValidateAndAdd();

							if (result.IsSuccess)
							{
								// The parent is reloaded from the PartKey in state, not from the
								// record, so the storage grid shows the stored set of locations.
								parent.PartKey = Converter.CastToInt(this.GetStateValue("PartKey"));
								parent.LoadByKey();

								//refresh the screen.
								string name = GetDecoratedName("gdStorage");
								GridState gsStorage = (GridState)GetControlValue(name);
								gsStorage.Refresh(true);
							}
						}
					}
					//We are updating an existing stock information record here.
					else
					{
						IStockInformation atom = (IStockInformation)CompList.GetByID(m_STOCKINFORMATION);

						if (atom != null)
						{
							// For an edit, the registered instance is the one taken from the
							// grid's collection, so its changes are validated and written
							// directly.
							result = atom.ValidateAndUpdate();
                            if (result.IsSuccess)
                            {
                                parent.PartKey = Converter.CastToInt(this.GetStateValue("PartKey"));
                                parent.LoadByKey();

                                //refresh the screen.
                                string name = GetDecoratedName("gdStorage");
                                GridState gsStorage = (GridState)GetControlValue(name);
                                gsStorage.Refresh(true);
                            }
						}
					}
				}
			}
			catch(Exception e)
			{
				this.OpenErrorBox(e);
			}

			return result;
		}


		public Result UpdatePartStockInformation(object objKey)
		{
			Result result = Result.Success;

			string name = this.GetDecoratedName("gdStorage");
			GridState gsStorage = (GridState)this.GetControlValue(name);

			// Searches the collection bound to the storage grid for the row whose key matches
			// objKey, converted with Convert.ToInt32.
			ComponentCollection cc = (ComponentCollection)this.GetComponentProperty(gsStorage.Bind);
            foreach (IStockInformation stkInfo in cc)
			{
				if (stkInfo.StockInformationKey == System.Convert.ToInt32(objKey))
				{
					IStockInformation atom = (IStockInformation)ServerApplication.NewComponent("Welririx.Inventory.StockInformation", null, this.CurrentUser);

					if (atom != null)
					{
						// The grid's own instance replaces the newly created component and is
						// registered under the stock ID, so the modal edits the object the grid
						// shows. When no key matches, CompList is left unchanged.
						atom = stkInfo;
						this.CompList.Add(atom, m_STOCKINFORMATION);
					}
			
					break;
				}
			}
			
			// The costing dropdown is enabled and the add flag cleared, so the save path updates
			// the record instead of inserting one.
			this.SaveStateValue("CostingMethod_Load", true);
			
			this.SaveStateValue("PartStockInformation_Add", false);
			result = this.OpenModalWindow(this.PagePath + "/PartStockInformation.aspx", 800, 656, "Stock Information");

			return result;
		}

		public Result DeletePartStockInformation()
		{
			Result result = Result.Success;

			string name = this.GetDecoratedName("gdStorage");
			GridState gsStorage = (GridState)GetControlValue(name);
			ComponentCollection cc = (ComponentCollection)GetComponentProperty(gsStorage.Bind);

			// Only a single pending delete is handled. With zero or several keys nothing is
			// deleted and the grid is just refreshed.
			if (gsStorage.DeletedKeys.Count == 1)
			{
				int stkInfoKey = Converter.CastToInt(gsStorage.DeletedKeys[0]);
				// Stock is re-read from the database by key, and deletion goes ahead only when
				// every lot of that location totals exactly 0.
				double stockQty = this.GetStockQuantity(stkInfoKey);

				if (stockQty == 0)
				{
					// The delete runs inside a named transaction on the grid's collection,
					// committed or rolled back below.
					cc.BeginTransaction("DeleteInformation");

					foreach (IStockInformation stkInfo in cc)
					{
						if (stkInfo.StockInformationKey == stkInfoKey)
						{
							//cc.delete deletes from the database, OK result, and removes from the collection 
							result = ((IStockInformationCollection)cc).DeleteAndValidate(stkInfo, true);
							break;
						}
					}

					if (result.IsSuccess)
					{
						cc.CommitTransaction("DeleteInformation");
						// A successful delete can still carry code 87890, and its Description is
						// shown to the user.
						if (result.Code == 87890)
						{
							this.OpenMessageBox(result.Description);
						}
					}
					else
					{
						cc.RollBackTransaction("DeleteInformation");

						if (result.Code == 2018) //RecordChangedPrompt
						{
							//This is the error that gets thrown when the user has just gotten done updating
							//or deleting info in the DB w/out reloading the grid.
							string message = "RecordChanged";
							this.LoadLocalString(ref message, message);
							this.OpenMessageBox(message);

							// After a record-changed conflict the collection is reloaded, and
							// result becomes the refresh outcome, so the grid is refreshed below
							// when the reload succeeds.
							result = RefreshStockInfoGrid();
						}
					}
				}
				else
				{
					// A location that still holds stock is not deleted; the localized warning is
					// shown and its results are combined into result.
					string message = "DeleteStockInfo";
					result += this.LoadLocalString(ref message, "DeleteStockInfo");
					result += this.OpenMessageBox(message);
				}
			}

			if (result.IsSuccess)
			{
				gsStorage.Refresh(true);
			}

			return result;
		}

		private double GetStockQuantity(int intStkInfoKey)
		{
			Result result = Result.Success;

			// Returns 0 when the component cannot be created, the load fails or no record is
			// found, so a missing record passes the zero-stock delete check.
			double dStockQty = 0;

			IStockInformation stkInfo = (IStockInformation)this.NewComponent("Welririx.Inventory.StockInformation");

			if (stkInfo != null)
			{
				stkInfo.StockInformationKey = intStkInfoKey;
				result = stkInfo.LoadByKey();

				if (result.IsSuccess && !(result.IsNoDataFound))
				{
					foreach (IStockLotInfo stkLotInfo in stkInfo.LocationLotStockInformation)
					{
						dStockQty = dStockQty + stkLotInfo.Quantity;
					}
				}
			}

			return dStockQty;
		}
		/// <summary>
		/// Same summation as the IPartCatalog overload, but over any collection of stock records,
		/// such as the one bound to a grid.
		/// </summary>
		public double GetStockTotal(ComponentCollection cc)
		{
			double ret = 0.0;

			foreach (IStockInformation stkInfo in cc)
			{
				foreach (IStockLotInfo lotStkInfo in stkInfo.LocationLotStockInformation)
				{
					double qty = lotStkInfo.Quantity;
					ret += qty;
				}
			}

			return ret;
		}

		public Result OpenSubstitutedForPartLookupWin()
		{
			Result result = Result.Success;

			try
			{
				string kitOrSubstitute = "SubstitutedFor";
				// "SubstitutedFor" mode of the shared lookup; OnSelectSubstitutedForPart receives
				// the chosen rows.
				result = this.CallChildApplet("Welririx.Inventory.PartCatalogApplet.KitPartLookupApplet", new EventDelegate(OnSelectSubstitutedForPart), kitOrSubstitute);
			}
			catch(Exception e)
			{
				this.OpenErrorBox(e);
			}

			return result;
		}


		/// <summary>
		/// Mirrors OnSelectSubstitutePart with the roles swapped. Each selected part becomes Part
		/// and the current part becomes Substitute, so the current part is recorded as a substitute
		/// for the chosen ones. Duplicates are matched on Part.PartKey in PartsSubstitutedFor.
		/// </summary>
		public Result OnSelectSubstitutedForPart(params object[] obj)
		{
			Result result = Result.Success;
			bool continueToAdd = false;

			if (obj != null && obj.Length > 0 && obj[0] is GridState)
			{
				GridState gridState = (GridState)obj[0];
				if (gridState != null && gridState.SelectedRows.Count > 0)
				{
					IPartCatalog parent = (IPartCatalog)CompList.GetByID(m_PARTCATALOG);

					if (parent != null)
					{
						try
						{
							foreach (GridState.GridRow gr in gridState.SelectedRows)
							{
								continueToAdd = true;
								int partKey;

								//Check to see whether it has been already added to the collection
								foreach (IPartSubstitute alreadyAdd in parent.PartsSubstitutedFor)
								{
									partKey = int.Parse(gr.Cells["PartKey"].Value.ToString());
									if (alreadyAdd.Part.PartKey == partKey)
									{
										continueToAdd = false;
										break;
									}
								}

								if (continueToAdd)
								{
									IPartSubstitute atom = (IPartSubstitute)ServerApplication.NewComponent("Welririx.Inventory.PartSubstitute", null, this.CurrentUser);
									if (atom != null)
									{
										atom.Part.PartKey = int.Parse(gr.Cells["PartKey"].Value.ToString());
										atom.Part.PartNumber = gr.Cells["PartNumber"].Value.ToString();
										atom.Part.PartClassification.Code = gr.Cells["PartClassification.Code"].Value.ToString();
										atom.Part.Description = gr.Cells["Description"].Value.ToString();
										atom.AddedBy = this.CurrentUser.Employee.ToString();
										atom.AddedDateTime = DateTime.Now;
										atom.Substitute.PartKey = parent.PartKey;

										result += atom.AddSubstitutePart();
									}
								}
							}

							if (result.IsSuccess)
							{
								parent.PartsSubstitutedFor.Load();

								//refresh the screen.
								string name = GetDecoratedName("gdSubstitutedForPart");
								GridState gsPart = (GridState)GetControlValue(name);
								gsPart.Refresh(true);
							}
						}
						catch (Exception e)
						{
							this.OpenErrorBox(e);
						}
					}
				}
			}

			return result;
		}


		public Result ShowAreaLocations()
		{
			Result result = Result.Success;

			try
			{
				// The as casts give null when a control value is not a string, and those nulls are
				// passed on to the area-location lookup.
				string area = GetControlValue("ebStockArea") as string;
				string location = GetControlValue("ebLocationName") as string;

				result = this.CallChildApplet("Welririx.Inventory.PartCatalogApplet.ShowAreaLocationsApplet", new EventDelegate(OnSelectAreaLocation), area, location);
			}
			catch(Exception e)
			{
				this.OpenErrorBox(e);
			}

			return result;
		}


		/// <summary>
		/// Every selected row overwrites the area and location names, so with several rows selected
		/// the last row's pair is kept. Only the component's names change here, not the keys or the
		/// page controls.
		/// </summary>
		public Result OnSelectAreaLocation(params object[] obj)
		{
			Result result = Result.Success;

			IStockInformation atom = (IStockInformation)this.CompList.GetByID(m_STOCKINFORMATION);

			if (atom != null && obj != null && obj.Length > 0 && obj[0] is GridState)
			{
				GridState gs = obj[0] as GridState;

				if (gs != null && gs.SelectedRows.Count > 0)
				{
					string locationName = null;
					string areaName = null;

					foreach (GridState.GridRow gr in gs.SelectedRows)
					{
						locationName = gr.Cells["StockLocation"].Value.ToString();
						areaName = gr.Cells["StockArea"].Value.ToString();


						atom.StockArea.StockArea = areaName;
						atom.StockLocation.LocationName = locationName;
					}
				}
			}

			return result;
		}

		public Result OnAssetsAdd()
		{
			Result result = Result.Success;

			try
			{
				string strAdd = "Assets";
				// The shared lookup is opened in "Assets" mode; OnSelectAssets receives the grid
				// state plus a quantity and a description.
				result = this.CallChildApplet("Welririx.Inventory.PartCatalogApplet.KitPartLookupApplet", new EventDelegate(OnSelectAssets), strAdd);
			}
			catch (Exception e)
			{
				this.OpenErrorBox(e);
			}

			return result;
		}
	
		/// <summary>
		/// obj[1] and obj[2] hold one quantity and one description that are applied to every
		/// selected asset. The asset grid must be found, otherwise nothing is added.
		/// </summary>
		public Result OnSelectAssets(params object[] obj)
		{
			Result result = Result.Success;
			bool continueToAdd = false;
			bool assetTypeNotSupported = false;

			string name = this.GetDecoratedName("gdAssets");
			GridState gsParts = this.GetControlValue(name) as GridState;

			if (obj != null && obj.Length > 0 && obj[0] is GridState)
			{
				GridState gridState = (GridState)obj[0];
				if ((gridState != null) && (gridState.SelectedRows.Count > 0) && (gsParts != null))
				{
					IPartCatalog parent = (IPartCatalog)this.CompList.GetByID(m_PARTCATALOG);


					if (parent != null)
					{
						try
						{
							foreach (GridState.GridRow gr in gridState.SelectedRows)
							{
								continueToAdd = true;

								int assetKey;
								//Duplicate check that asset has not yet been added to the collection.
								foreach (IAssociatedPart alreadyAdd in parent.AssociatedAssets)
								{
									// The row's AssetKey is compared with every asset already
									// linked to the part, so a repeated asset is skipped silently.
									assetKey = int.Parse(gr.Cells["AssetKey"].Value.ToString());
									if (alreadyAdd.Asset.AssetKey == assetKey)
									{
										continueToAdd = false;
										break;
									}
								}

								//For 5.8.5, we decided that instead of deleting all those assets, just don't allow the addition.
								/* Check to see if asset type doesn't have Asset attribute = "AssocParts", then
								 * record is not added to the grid and the user is alerted. */
								if (continueToAdd)
								{
									// Each candidate asset is loaded from the database. A missing
									// asset is skipped. An asset whose type is not a system type
									// and lacks the AssocParts attribute is skipped and flagged,
									// so one message can be shown after all rows are processed.
									IAsset asset = this.NewComponent<IAsset>();
									asset.AssetKey = Converter.CastToInt(gr.Cells["AssetKey"].Value);
									Result loaded = asset.LoadByKey();
									// The asset load result is combined into result, so a failed
									// load also skips the reload and grid refresh.
									result += loaded;
									if (loaded.IsSuccess && !(loaded.IsNoDataFound))
									{
										if (!asset.AssetType.IsSystemType() && !asset.AssetType.HasAttribute("AssocParts"))
										{
											continueToAdd = false;
											assetTypeNotSupported = true;
										}
									}
									else
										continueToAdd = false;	//Asset was not in DB.
								}

								if (continueToAdd)
								{
									IAssociatedPart atom = (IAssociatedPart)ServerApplication.NewComponent("Welririx.AssetManagement.AssociatedPart", null, this.CurrentUser);
									if (atom != null)
									{
										atom.Asset.AssetKey = int.Parse(gr.Cells["AssetKey"].Value.ToString());
										atom.Quantity = double.Parse(obj[1].ToString());
										atom.Description = obj[2].ToString();

										atom.Part.PartKey = parent.PartKey;
										result += atom.AddAssociatedPart();
									}
								}
							}

							if (result.IsSuccess)
							{
								parent.AssociatedAssets.Load();

								result += gsParts.Refresh(true);

								// The unsupported-type warning is shown once after the refresh,
								// however many assets were skipped.
								if (assetTypeNotSupported)
								{
									string message = "";
									result += ServerApplication.Strings.LoadLocalString(ref message, this, "AssetDoesNotSupportParts");
									result += this.OpenMessageBox(message);
								}
							}
						}
						catch (Exception e)
						{
							this.OpenErrorBox(e);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Modified version of InfoViewerApplet.DeleteGridRows.
		/// </summary>
		/// <param name="gs">Grid containing the rows to be deleted.</param>
		/// <returns>OK or Fail</returns>
		protected override Result DeleteGridRows(GridState gs)
		{
			Result result = Result.Success;

			//If the grid is bound to AssociatedAssets, then just call the method from InfoViewerApplet
			//which will delete the row from the database via the atom/cc.
			if (gs.Bind.EndsWith("AssociatedAssets"))
			{
				// Asset grids use the base behaviour; every other bound grid is handled below by
				// key.
				result = base.DeleteGridRows(gs);
			}
			else
			{
				//Else the grid is bound to one of the PartCatalog kit partcatalogs
				//So each matching row is deleted and then removed from the collection.
				ComponentCollection cc = (ComponentCollection)GetComponentProperty(gs.Bind);
				// The grid's binding path picks the matching rule; a binding that ends in none of
				// the three suffixes deletes nothing but still commits and refreshes.
				string bind = gs.Bind;

				int key = 0;

				IEnumerator deletedKeys = gs.DeletedKeys.GetEnumerator();

				// Begin the transaction on the component.
				cc.BeginTransaction("DeleteRows");

				// All pending keys are deleted inside one named transaction and committed or
				// rolled back together.
				while (deletedKeys.MoveNext())
				{
					key = int.Parse(deletedKeys.Current.ToString());

					// Kit lines cannot be deleted while the part has stock; the DeleteKit message
					// is shown once for each pending key, and no kit line is removed.
					if (bind.EndsWith(".KitParts"))
					{
						IPartCatalog parent = (IPartCatalog)this.CompList.GetByID(m_PARTCATALOG);
						double total = GetStockTotal(parent);

						if (total > 0)
						{
							string message = "DeleteKit";
							result += this.LoadLocalString(ref message, "DeleteKit");
							this.OpenMessageBox(message);
						}
						else
						{
							// Kit rows are keyed by the component part's key, substitute rows by
							// Substitute.PartKey, and substituted-for rows by Part.PartKey. The
							// loop breaks right after Remove, so the collection is not enumerated
							// again after it changes.
							foreach (IKitPart atom in cc)
							{
								if (atom.Kit.PartKey == key)
								{
									result += atom.Delete();
									cc.Remove(atom);
									break;
								}
							}
						}
					}
					else if (bind.EndsWith(".SubstituteParts"))
					{
						foreach(IPartSubstitute atom in cc)
						{
							if (atom.Substitute.PartKey == key)
							{
								result += atom.Delete();
								cc.Remove(atom);
								break;
							}
						}
					}
					else if (bind.EndsWith(".PartsSubstitutedFor"))
					{
						foreach (IPartSubstitute atom in cc)
						{
							if (atom.Part.PartKey == key)
							{
								result += atom.Delete();
								cc.Remove(atom);
								break;
							}
						}
					}
				}

				// Commit the transaction of the component.
				if (result.IsSuccess)
				{
					// The grid is refreshed after both commit and rollback, so it shows what the
					// collection now holds.
					cc.CommitTransaction("DeleteRows");
					//refresh the grid
					gs.Refresh(true);
				}
				else
				{
					cc.RollBackTransaction("DeleteRows");
					//refresh the grid
					gs.Refresh(true);
				}

			}

			return result;
		}

		/// <summary>
		/// Modified version of InfoViewerApplet.UpdateGridRows.
		/// </summary>
		/// <param name="gs">Grid containing the rows to be updated.</param>
		/// <returns>OK or Fail</returns>
		protected override Result UpdateGridRows(GridState gs)
		{
			Result result = Result.Success;

			//If the grid is bound to AssociatedAssets, then just call the method from InfoViewerApplet
			//which will update the row in the database via the atom/cc.
			if (gs.Bind.EndsWith("AssociatedAssets"))
			{
				result = base.UpdateGridRows(gs);
			}
			else
			{
				//Else the grid is bound to one of the PartCatalog kit partcatalogs
				//So the quantity of each matching kit part is updated.
				ComponentCollection cc = (ComponentCollection)GetComponentProperty(gs.Bind);

				int key = 0;
				double qty = 0;

				IPartCatalog parent = (IPartCatalog)this.CompList.GetByID(m_PARTCATALOG);
				// Any stock blocks every kit quantity edit before a transaction is opened, and the
				// DeleteKit message is shown.
				double total = GetStockTotal(parent);

				if (total > 0)
				{
					string message = "DeleteKit";
					result += this.LoadLocalString(ref message, "DeleteKit");
					this.OpenMessageBox(message);
					return result;
				}
				else
				{
					// Begin the transaction on the component.
					cc.BeginTransaction("UpdateRows");
					foreach (GridState.GridRow gr in gs.UpdatedRows)
					{
						key = int.Parse(gr.Cells["gcKitPartKey"].Value.ToString());
						qty = double.Parse(gr.Cells["gcKitQuantity"].Value.ToString());

						foreach (IKitPart atom in cc)
						{
							if (atom.Kit.PartKey == key)
							{
								atom.Quantity = qty;
								// Each matched kit line is written immediately within the
								// transaction, and the results are combined so a single failure
								// rolls back every row.
								result += atom.Update();
								break;
							}
						}
					}
				}

				// Commit the transaction of the component.
				if (result.IsSuccess)
				{
					cc.CommitTransaction("UpdateRows");
					//refresh the grid
					gs.AcceptEdits();
					// Edits are accepted and the grid refreshed only after a commit; after a
					// rollback neither step runs.
					gs.Refresh(true);
				}
				else
				{
					cc.RollBackTransaction("UpdateRows");
				}
			}

			return result;
		}

		public override Result InfoNextButtonClicked(Object val, bool windowClosed)
		{
			Result result = Result.Success;

			// The base class moves to the next record first, and val is then its key. A non-blank
			// val must be a boxed int, or the unboxing cast throws.
			result = base.InfoNextButtonClicked(val, windowClosed);

			//re-save the part key we're currently viewing
			if (!StringExtensions.IsNullOrWhitespace(val.ToString()))
			{
				int partKey = (int)val;
				this.SaveStateValue("PartKey", partKey);
			}

			// Every component and grid is reloaded for the new key, and the results are combined
			// with the navigation result.
			result += LoadComponents();

			return result;
		}

		public override Result InfoPreviousButtonClicked(Object val, bool windowClosed)
		{
			Result result = Result.Success;

			// Same steps as InfoNextButtonClicked, moving to the previous record.
			result = base.InfoPreviousButtonClicked(val, windowClosed);

			//re-save the part key we're currently viewing
			if (!StringExtensions.IsNullOrWhitespace(val.ToString()))
			{
				int partKey = (int)val;
				this.SaveStateValue("PartKey", partKey);
			}

			result += LoadComponents();

			return result;
		}

		public Result ClearForm()
		{
			Result result = Result.Success;

			// Delegates to the base clear rule with no catalog-specific handling.
			result = base.DefaultClearRule();

			return result;
		}

		/// <summary>
		/// When the stock area changes, ordering and reorder settings are copied into the record
		/// being edited from an existing record of the same part in that area. A blank area does
		/// nothing.
		/// </summary>
		public Result OnAreaChanged()
		{
			Result result = Result.Success;

			IStockInformation stkInfo = (IStockInformation)this.CompList.GetByID(m_STOCKINFORMATION);
			IPartCatalog parent = (IPartCatalog)this.CompList.GetByID(m_PARTCATALOG);

			if (stkInfo != null && parent !=null)
			{
				// areaKey starts at 1 and only keys above 1 count as found. The area's LoadByID
				// result is not checked, so its StockAreaKey decides.
				int areaKey = 1;
				string area = this.GetControlValue("ebStockArea").ToString();

				if (area.Trim().Length > 0)
				{
					IStockArea stockArea = (IStockArea)this.NewComponent("Welririx.Inventory.StockArea");

					if (stockArea != null)
					{
						stockArea.StockArea = area;
						stockArea.IsDeleted = 0;

						stockArea.LoadByID();
						areaKey = stockArea.StockAreaKey;
					}

					if (areaKey > 1)
					{
						IStockInformationCollection informationCollection = (IStockInformationCollection)this.NewComponent("Welririx.Inventory.StockInformationCollection");

						if (informationCollection != null)
						{
							// The filter selects stock records that are not deleted, belong to
							// this part and use the resolved area. For example, if the area
							// resolves to key 7, the first loaded record for this part in area 7
							// supplies the fourteen copied settings.
							DBOperativeCollection ops = new DBOperativeCollection();

							ops.Add(new IDOperativeByCommonID("Inventory", "StockInformation.IsDeleted", ComparisonOperator.EqualTo, 0));
							ops.Add(new IDOperativeByCommonID("Inventory", "StockInformation.Part", ComparisonOperator.EqualTo, parent.PartKey));
							ops.Add(new IDOperativeByCommonID("Inventory", "StockInformation.StockArea", ComparisonOperator.EqualTo, areaKey));

							result = informationCollection.Load(ops);
							if (result.IsSuccess && informationCollection.Count > 0)
							{
								IStockInformation stockInformation = (IStockInformation)informationCollection[0];
								if (stockInformation != null)
								{
									stkInfo.CanBeOrdered = stockInformation.CanBeOrdered;
									stkInfo.AutoRequisitioned = stockInformation.AutoRequisitioned;
									stkInfo.BidPeriod = stockInformation.BidPeriod;
									stkInfo.PurchaseOrderLeadTime = stockInformation.PurchaseOrderLeadTime;
									stkInfo.ReorderLevelConfidenceFactor = stockInformation.ReorderLevelConfidenceFactor;
									stkInfo.ReorderLevel = stockInformation.ReorderLevel;
									stkInfo.ReorderQuantity = stockInformation.ReorderQuantity;
									stkInfo.MaximumQuantityOnHand = stockInformation.MaximumQuantityOnHand;
									stkInfo.CarryCost = stockInformation.CarryCost;
									stkInfo.EstimatedYearlyUsage = stockInformation.EstimatedYearlyUsage;
									stkInfo.SeasonalDemandExtraLevel = stockInformation.SeasonalDemandExtraLevel;
									stkInfo.SeasonalDemandExtraQty = stockInformation.SeasonalDemandExtraQty;
									stkInfo.SeasonalDemandFrom = stockInformation.SeasonalDemandFrom;
									stkInfo.SeasonalDemandTo = stockInformation.SeasonalDemandTo;
								}
							}
						}
					}
				}
			}

			return result;
		}

		private Result LoadComponents()
		{
			Result result = Result.Success;

			IPartCatalog parent = (IPartCatalog)this.CompList.GetByID(m_PARTCATALOG);

			// The current kit flag is saved before reloading. LoadPartCatalog saves it again after
			// loading, so this value remains only if the catalog's Clear fails.
			this.SaveStateValue("OriginalKitValue", parent.IsKit);

			result = LoadPartCatalog();
			if (result.IsSuccess)
			{
				if (this.CurrentUser.HasLicense("Materials Management"))
				{
					// Same license-gated load order as InitView(objKey); result is reassigned only
					// after the catalog load has succeeded.
					result = LoadRequisitionsGrid();
					result += LoadPurchaseOrdersGrid();
				}

				if (this.CurrentUser.HasLicense("Work Management"))
				{
					result += LoadWorkOrdersGrid();
				}

				result += LoadReservesGrid();
			}

			return result;
		}

		private Result LoadPurchaseOrdersGrid()
		{
			Result result = Result.Success;

			IPurchaseOrderLineItemCollection cc = base.CompList.GetById<IPurchaseOrderLineItemCollection>(m_PURCHASEORDERS);
			IPartCatalog atom = base.CompList.GetById<IPartCatalog>(m_PARTCATALOG);

			if ((cc != null) && (atom != null))
			{
				// The free-form subquery excludes line items of this part that have a PODELIVERY
				// row with DELIVERYSTATUS 'C'.
				StringBuilder qry1 = new StringBuilder();  
				qry1.Append(" AND POLINEITEM.POLINEITEMKEY NOT IN (");
				qry1.Append("SELECT PODELIVERY.POLINEITEMKEY FROM ");
				qry1.Append("INVENTORY_MATERIALSMANAGEMENT.PODELIVERY PODELIVERY,");
				qry1.Append("INVENTORY_MATERIALSMANAGEMENT.POLINEITEM LI");
				qry1.Append(" WHERE ");
				qry1.Append(" PODELIVERY.POLINEITEMKEY = LI.POLINEITEMKEY AND ");
				qry1.AppendFormat(" LI.PARTCAT = {0} AND ", atom.PartKey.ToString());
				qry1.AppendFormat(" PODELIVERY.DELIVERYSTATUS = '{0}')", "C");

				DBOperativeCollection dbRestrict = new DBOperativeCollection();
				// Lines are kept when less has been received than ordered or nothing is recorded
				// as received. Together with the subquery and the part filter, this lists this
				// part's open lines, newest PO reference first.
				dbRestrict.Add(new IDOpFreeForm("((POLINEITEM.QTYRECEIVED < POLINEITEM.QTYORDERED) OR POLINEITEM.QTYRECEIVED IS NULL)"));
				dbRestrict.Add(new IDOpFreeForm(qry1.ToString()));
				dbRestrict.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "PurchaseOrderLineItem.PartCatalog.PartKey", ComparisonOperator.EqualTo, atom.PartKey));

				DBOperativeCollection order = new DBOperativeCollection();
				order.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "PurchaseOrderLineItem.PurchaseOrder.ReferenceNumber", OrderByDirection.Descending));

				result = cc.Load(null, dbRestrict, order, false, true, MappingScope.AllKeyed);
			}

			return result;
		}

        private Result LoadReservesGrid()
        {
            Result result = Result.Success;

            IPartReserveTransactionCollection cc = base.CompList.GetById<IPartReserveTransactionCollection>(m_RESERVES);
            IPartCatalog atom = base.CompList.GetById<IPartCatalog>(m_PARTCATALOG);

            if ((atom != null) && (cc != null))
            {
                DBOperativeCollection dbRestrict = new DBOperativeCollection();
                // Keeps reserve rows for this part where issued plus returned is still below the
                // transaction quantity. For example, TRNQTY 10, QTYISS 6 and QTYRET 2 gives 8,
                // below 10, so the row is included.
                dbRestrict.Add(new IDOpFreeForm("PRTTRNV.QTYISS + PRTTRNV.QTYRET < PRTTRNV.TRNQTY AND PRTTRNV.PRTKEY = " + atom.PartKey.ToString()));

                DBOperativeCollection order = new DBOperativeCollection();
                // Rows are sorted by RESRVEMP and then by HISTKEY ascending.
                order.Add(new IDOpFreeForm("PRTTRNV.RESRVEMP,PRTTRNV.HISTKEY ASC"));
                result = cc.Load(null, dbRestrict, order);
            }

            return result;
        }

		private Result LoadWorkOrdersGrid()
		{
			Result result = Result.Success;

			IWorkOrderCollection cc = base.CompList.GetById<IWorkOrderCollection>(m_WORKORDERS);
			IPartCatalog atom = base.CompList.GetById<IPartCatalog>(m_PARTCATALOG);

			if ((atom != null) && (cc != null))
			{

				DBOperativeCollection dbRestrict = new DBOperativeCollection();
				// Lists HISTORY records whose key appears in any COSTPART row for this part, in
				// ascending key order.
				dbRestrict.Add(new IDOpFreeForm("HISTORY.HISTKEY IN (SELECT DISTINCT COSTPART.HISTKEY FROM WORKMANAGEMENT.COSTPART COSTPART WHERE COSTPART.PRTKEY = " + atom.PartKey.ToString() + ")"));

				DBOperativeCollection order = new DBOperativeCollection();
				order.Add(new IDOpFreeForm("HISTORY.HISTKEY ASC"));

				result = cc.Load(null, dbRestrict, order);
			}
			return result;
		}

		private Result LoadRequisitionsGrid()
		{
			Result result = Result.Success;

			IPurchaseOrderRequestCollection cc = base.CompList.GetById<IPurchaseOrderRequestCollection>(m_REQUISITIONS);
			IPartCatalog atom = base.CompList.GetById<IPartCatalog>(m_PARTCATALOG);

			if ((cc != null) && (atom != null))
			{
				DBOperativeCollection selectCollection = new DBOperativeCollection();
				// The select adds LINEITEMSINGLE.PRTKEY to every POREQUEST column.
				selectCollection.Add(new IDOpFreeForm("POREQUEST.*, LINEITEMSINGLE.PRTKEY"));

				DBOperativeCollection dbRestrict = new DBOperativeCollection();

				//"Create a sub-query to narrow down the information that only reqs without a PR go to the grid
				//"(red PR of 0, and the PODeliveryKey is null)
				DBOperativeCollection prFunction = new DBOperativeCollection();
				prFunction.Add(new IDOpFunction(FunctionType.Minimum, new object[] { new IDOperativeByCommonID("Inventory.MaterialsManagement", "PurchaseOrderRequest.PurchaseOrderDelivery") }));

				DBOperativeCollection prpodList = new DBOperativeCollection();
				prpodList.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "PurchaseOrderRequest.RequisitionLine"));

				DBSubQuery sqCollection = new DBSubQuery(prFunction, null, prpodList, null);

				// The delivery key must fall within the subquery built from the minimum delivery
				// function and the requisition line operand, matching the intent in the comment
				// above.
				dbRestrict.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "PurchaseOrderRequest.PurchaseOrderDelivery.PurchaseOrderDeliveryKey", ComparisonOperator.In, sqCollection));
				// Two separate NotEqualTo restrictions exclude requisition statuses 'C' and 'M'.
				dbRestrict.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "PurchaseOrderRequest.RequisitionLine.Requisition.RequisitionStatus", ComparisonOperator.NotEqualTo, 'C'));
				dbRestrict.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "PurchaseOrderRequest.RequisitionLine.Requisition.RequisitionStatus", ComparisonOperator.NotEqualTo, 'M'));
				dbRestrict.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "PurchaseOrderRequest.RequisitionLine.Part.PartKey", ComparisonOperator.EqualTo, atom.PartKey));

				DBOperativeCollection order = new DBOperativeCollection();
				order.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "PurchaseOrderRequest.RequisitionLine.LineItemSingleKey", OrderByDirection.Descending));

				// The load uses ReferenceOnly scope, unlike the AllKeyed scope of the purchase
				// order load, and is ordered by LineItemSingleKey descending.
				result = cc.Load(selectCollection, dbRestrict, order, false, true, MappingScope.ReferenceOnly);
			}

			return result;
		}

		private Result LoadPartCatalog()
		{
			Result result = Result.Success;

			try
			{
				IPartCatalog atom = (IPartCatalog)this.CompList.GetByID(m_PARTCATALOG);

				if (atom != null)
				{
					// The catalog is cleared before the key is set, so nothing from the previously
					// shown part survives the load.
					result = atom.Clear();
					if (result.IsSuccess)
					{
						// The unboxing cast needs an int PartKey in state, which InitView(objKey)
						// and the navigation handlers store.
						int partKey = (int)this.GetStateValue("PartKey");
						atom.PartKey = partKey;
						result = atom.LoadByKey();

						// The originals are saved even when LoadByKey fails. They become the
						// baseline for UpdateCatalog's rename check and for the kit-flag checks.
						this.SaveStateValue("OriginalKitValue", atom.IsKit);
						this.SaveStateValue("OriginalPartNumber", atom.PartNumber);
					}
				}
			}
			catch(Exception e)
			{
				this.OpenErrorBox(e);
			}


			return result;
		}

		public Result OpenStockAreaPopup()
		{
			IStockInformation atom = (IStockInformation)this.CompList.GetByID(m_STOCKINFORMATION);

			// The stock record must be registered, because its area name is read to seed the
			// popup; the true argument is passed through to the popup applet.
			return this.CallChildApplet("Welririx.Inventory.Setup.StockAreaPopupApplet", new EventDelegate(ReturnFromStockAreaPopup), true, atom.StockArea.StockArea);
		}

		public Result ReturnFromStockAreaPopup(params object[] parameters)
		{
			Result result = Result.Success;

			// A first parameter that is a bool is treated as no selection, so nothing changes; any
			// other value is taken as the chosen area name.
			if (parameters != null && parameters.Length > 0 && !(parameters[0] is bool))
			{
				string stockAreaName = parameters[0].ToString();

				string controlName = GetDecoratedName("ebStockArea");
				result += this.SetControlValue(controlName, stockAreaName);

				//We call the event after the Close as the window closed event does not persist the value of the control.
				result += OnAreaChanged();
			}

			return result;
		}

		/// <summary>
		/// Reloads the part's stock records and redraws the storage grid;
		/// DeletePartStockInformation uses it after a record-changed conflict.
		/// </summary>
		private Result RefreshStockInfoGrid()
		{
			Result result = Result.Success;

			string name = GetDecoratedName("gdStorage");
			GridState gsStorage = (GridState)GetControlValue(name);

			IPartCatalog atom = (IPartCatalog)this.CompList.GetByID(m_PARTCATALOG);

			if (gsStorage != null && atom != null)
			{
				atom.PartStockInformation.Load();

				//refresh the screen.
				result = gsStorage.Refresh(true);

			}

			return result;
		}

		public Result SwapAttachmentsRule(params object[] keys)
		{
			// keys[0] must be a string; it names the tab that is filled with the attachments
			// control for the current source ID.
			return FillTab(VContext.SourceID, (string)keys[0], PagePath + "/CatalogViewer_Attachments.ascx");
		}

		public Result OnOpenSerialAndLot()
		{
			Result result = Result.Success;

			IStockInformation atom = base.CompList.GetById<IStockInformation>(m_STOCKINFORMATION);

			if (atom != null)
			{
				// The lot and serial applet is opened with the stock record's key and no callback,
				// so nothing here runs when it closes.
				result += this.CallChildApplet("Welririx.Inventory.PartCatalogApplet.PartLotSerialApplet", null, atom.StockInformationKey);
			}

			return result;
		}
	}
}
