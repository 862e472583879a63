/*
 * Drives the part catalog search page and a delete flow that removes only parts holding no stock.
 * SetDefaultValues places one empty part component in the component list under the "PartCatalog"
 * key, and GetPartWithStock and DoPartDelete both reuse it by setting PartKey and reloading.
 * Deleting runs in order: OnPartDelete stores the selected keys in state and opens the confirm
 * window, OnDeleteConfirmOK closes that window naming DeletePart, and DeletePart reads the stored
 * keys back. CleanUpStateSettings clears both state values the flow writes.
 */
using System;
using System.Collections;
using System.Web;
using Welririx.Core;
using Welririx.Core.ComponentRepository;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.UI.Web.Controls;


namespace Welririx.Inventory.PartCatalogApplet
{
	/// <summary>
	///		Applet for the part catalog lookup page.
	/// </summary>
    public class CatalogLookupApplet : SearchApplet
	{
		/// <summary>
		/// default constructor.
		/// </summary>
		public CatalogLookupApplet() {}
		
		public override Result InitView()
		{
			Result result = Result.Success;
			
			result = base.InitView(false, this.PagePath + "/CatalogLookup.ascx");

			return result;
		}


		/// <summary>
		/// Key under which the shared part component is stored in the component list;
		/// SetDefaultValues, DoPartDelete and GetPartWithStock must all use this same key.
		/// </summary>
		const string m_PARTCATALOG = "PartCatalog";

		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			try 
			{
				result = base.InitialLoad();

				if(result.IsSuccess)
				{
					string currentPage = (string)GetStateValue("CurrentPage");
				}
			}
			catch (Exception err)
			{
				OpenErrorBox(err);
			}

			return result;
		}

		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			try 
			{
				result = base.SetDefaultValues();

				// The part component is created only when no entry exists under the key, so a
				// component already in the list is reused as it is.
				if (result.IsSuccess && CompList.GetByID(m_PARTCATALOG) == null)
				{
					//Add an empty part to a component list.
					IPartCatalog PartCatalog = (IPartCatalog) ServerApplication.NewComponent("Welririx.Inventory.PartCatalog", null, CurrentUser);
					if (PartCatalog != null)
					{
						CompList.Add(PartCatalog, m_PARTCATALOG);

						// AddedBy takes the employee's string form and AddedDateTime the server's
						// local time.
						PartCatalog.AddedBy = CurrentUser.Employee.ToString();
						PartCatalog.AddedDateTime = DateTime.Now;
					}
				}
			}
			catch(Exception err)
			{
				// Any exception becomes warning 30107 carrying the exception, replacing whatever
				// result the base call returned.
				result = new Result(30107, ResultSeverity.Warning,  "Error Initializing view in catalog lookup applet", err);
			}
			return result;
		}


		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings ();
			// Both keys are written by OnPartDelete, and clearing them keeps a stored selection or
			// page name from carrying into a later view.
			ClearStateValue("DeletedKey");
			ClearStateValue("CurrentPage");
		}

        public Result OnPartDelete()
        {
            Result result = Result.Success;

            ArrayList selectedKeys;
            result = GetPartKeys(out selectedKeys);
            // GetPartKeys always returns a list, which is empty when the grid state is missing or
            // nothing is selected, so no confirm window opens in those cases.
            if (selectedKeys.Count > 0)
            {
                SaveStateValue("DeletedKey", selectedKeys);

                // Launch the Delete Confirm Window
                SaveStateValue("CurrentPage", "PartDeleteConfirm.aspx");
                // Opens the 400 by 236 confirm window; the keys saved above are what DeletePart
                // later processes.
                result = OpenModalWindow(this.PagePath + "/PartDeleteConfirm.aspx", 400, 236, "Part Delete Confirm");
            }

            return result;
        }

        public Result OnDeleteConfirmCancel()
        {
            return CloseView(false);
        }
		
		public Result OnDeleteConfirmOK()
		{
			// Passes the name of the DeletePart method below as it closes the confirm window.
			return CloseModalView("DeletePart");
		}

		public Result DeletePart()
		{
			Result result = Result.Success; 
			
			try
			{

                // Parts are split in one pass: those with a summed stock of zero or less are
                // deleted at once, and the others have their part numbers gathered for a single
                // message.
                ArrayList partsWithStock = new ArrayList();
				// Get key from state (get the Selected Keys)
				ArrayList selectedParts = (ArrayList) GetStateValue("DeletedKey");

				if (selectedParts.Count > 0)
				{
					// Each key in state is a boxed int added by GetPartKeys, and the foreach
					// unboxes it back to int.
					foreach (int nKey in selectedParts) 
					{
						string sPartNumber = GetPartWithStock(nKey);

						if (sPartNumber == null)
						{
							// Delete the Selected part if zero stock
							result = DoPartDelete(nKey);
						}
                        else
                        {
                            // Parts that still have stock are kept and listed.
                            partsWithStock.Add(sPartNumber);
                        }
					}

					if (partsWithStock.Count > 0)
					{
                        string partList = "";
                        bool partListed = false;
                        // Joins the part numbers into a quoted, comma-separated list; for parts A
                        // and B the result is 'A', 'B'.
                        for (int i = 0; i < partsWithStock.Count; i++)
                        {
                            if (partListed)
                            {
                                partList += ", '" + partsWithStock[i] + "'";
                            }
                            else
                            {
                                partList += "'" + partsWithStock[i] + "'";
                                partListed = true;
                            }
                        }

						// msg starts as the key and is passed by ref to LoadLocalString, and
						// string.Format then fills any {0} in the resulting text with the list.
						string msg = "DeletePart";
						result += LoadLocalString(ref msg, "DeletePart");
						msg = string.Format(msg, partList);
						OpenMessageBox(msg);
					}


					// result is reassigned by each DoPartDelete call, so this check sees the last
					// delete plus any message load; the search is then rerun and Refresh(true) is
					// called on the grid state.
					if (result.IsSuccess)
					{
						PerformSearch();

						// Deselect rows in the list
						string gridName = GetDecoratedName("gdPartCatalogLookup");
						GridState gridDetail = (GridState)GetControlValue(gridName);
						gridDetail.Refresh(true);
					}
				}
			}
			catch (Exception err)
			{
				OpenErrorBox(err);
			}

			return result;
		}

        // Load the part by its key and delete it
        private Result DoPartDelete(int partKey)
        {
            Result result = Result.Success;
            
            // Reuses the shared component; if SetDefaultValues never added it, nothing is deleted
            // and Success is returned.
            IPartCatalog part = CompList.GetById<IPartCatalog>(m_PARTCATALOG);

            if (part != null)
            {
                part.PartKey = partKey;
                result = part.LoadByKey();

                // Delete part, load successful
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    // Delete runs only when LoadByKey succeeded and found the row, so an unknown
                    // key is skipped without a message.
                    result += part.Delete();
                }
            }

            return result;
        }

		
		private Result GetPartKeys(out ArrayList RetKeys)
		{
			Result result = Result.Success; 
			ArrayList selectedDetails = new ArrayList();
			
			// get the part keys from the part catalog grid
			string gridName = GetDecoratedName("gdPartCatalogLookup");
			// A missing grid state yields an empty list and no message.
			GridState gridPartCatalog = (GridState)GetControlValue(gridName);
			int nPartKey = 0;
			if (gridPartCatalog != null) 
			{
				if (gridPartCatalog.SelectedRows.Count > 0)
				{
					// Get selected ID keys 
					foreach (GridState.GridRow row in gridPartCatalog.SelectedRows) 
					{
						// The PartKey cell must hold an integer; int.Parse throws otherwise, and
						// this method does not catch it.
						nPartKey = int.Parse(row.Cells["PartKey"].Value.ToString());
						selectedDetails.Add(nPartKey);
					}
				}
				else
				{
					//You must select an item to continue
                    string msg = "SelectItem";
                    result += LoadLocalString(ref msg, "SelectItem");
                    OpenMessageBox(msg);
				}
			}
			
			RetKeys = selectedDetails;
			return result;
		}
		

        // If the part has stock in a D&M Zone, We cant delete the part.
        // We check the part stock in all the zones.
        // If the nSelectedKey(Part) has some stock we return the part number. Else we return null.
        private string GetPartWithStock(int nSelectedKey)
        {
            Result result = Result.Success;
            double dQty = 0.0;

            // Uses the same shared component as DoPartDelete, so each call overwrites the part
            // loaded before it.
            IPartCatalog partCatalog = (IPartCatalog)CompList.GetByID(m_PARTCATALOG);

            if (partCatalog != null)
            {
                partCatalog.PartKey = nSelectedKey;
                // A part that does not load is taken as one without stock.
                result = partCatalog.LoadByKey();
                if (result.HasFailed || result.IsNoDataFound)
                    return null;

                // Quantities are summed over every lot of every stock record; lots of 5 and -5
                // give 0, which counts as no stock.
                foreach (IStockInformation stockInfo in partCatalog.PartStockInformation)
                {
                    foreach (IStockLotInfo locationLotStock in stockInfo.LocationLotStockInformation)
                    {
                        double lotStockQty = locationLotStock.Quantity;
                        dQty = dQty + lotStockQty;
                    }
                }
            } //PartCatalog != null

            // Only a positive total returns the part number; a missing component leaves the total
            // at 0 and the method returns null.
            if (dQty > 0)
                return partCatalog.PartNumber;

            return null;
        }

		protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			Result result = Result.Success;

			try
			{
				// Any criteria passed in are replaced, so the base search receives only the filter
				// IsDeleted equal to 0.
				wheres = new DBOperativeCollection();  
				wheres.Add(new IDOperativeByCommonID("Inventory", "PartCatalog.IsDeleted", ComparisonOperator.Equal, 0));
				result = base.PerformSearch(wheres, substitute);
			}
			catch(Exception e)
			{
				OpenErrorBox(e);
			}

			return result;
		}
    }
}
