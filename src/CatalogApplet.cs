using System;
using System.Collections;
using System.Collections.Specialized;
using System.Xml;
using ServerControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Configuration;
using Welririx.Core.AccessControl;
using Welririx.Resources;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.AssetManagement;

namespace Welririx.Inventory.PartCatalogApplet
{
	/// <summary>
	/// Wizard applet that adds a new part to the part catalog.
	/// </summary>
	public class CatalogApplet : PartCatalogApplet
	{
		private const string m_PARTCATALOG		= "PartCatalog";
		private const string m_STOCKINFORMATION	= "StockInformation";

		private static int m_GRIDCOUNTER = -1;
		private static DropdownSource m_DROPDOWNSOURCE = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public CatalogApplet()
		{
		}

		#region Overidable Members

		/// <summary>
		/// This is the url of the page to load when loading the View.
		/// </summary>
		protected override string PageUrl
		{
			get{ return this.PagePath + "/AddToCatalog.aspx"; }
		}

		/// <summary>
		/// The session variable that stores the source window popup parameter.
		/// </summary>
		protected string SessionPopupSource
		{
			get{ return VContext.InstanceId + "_SOURCE"; }
		}

		public override Result InitView()
		{
			Result result = Core.Result.Success;

			
			this.AddCurrentPage( "AddToCatalog.aspx" );
			result = GetNextPage();

			return result;
		}


		/// <summary>
		/// This function performs client and server side initial loading of a page
		/// </summary>
		/// <returns></returns>
		protected override Result InitialLoad()
		{
			Result result = Core.Result.Success;
			
			try
			{
				result = base.InitialLoad();

				// Only continue if no error has occurred
				if( result.IsSuccess )
				{
					string pageURL = this.RetrieveCurrentPage();

					if( pageURL.CompareTo( "AddToCatalog.aspx" ) == 0 )
					{
						if( this.Preferences[ "cbSubstituteView" ] != null )
							this.SetControlValue( "cbSubstituteView", this.Preferences[ "cbSubstituteView" ] );
			
						if( this.Preferences[ "cbSubstitutedForView" ] != null )
							this.SetControlValue( "cbSubstitutedForView", this.Preferences[ "cbSubstitutedForView" ] );

						if( this.Preferences[ "cbAssetsView" ] != null )
							this.SetControlValue( "cbAssetsView", this.Preferences[ "cbAssetsView" ] );

						// The storage option exists only with the Inventory Control server
						// license; without it the checkbox is hidden.
						if( this.CurrentUser.HasPurchasedServerLicense( "Inventory Control" ) )
						{
							if( this.Preferences[ "cbStorageView" ] != null )
								this.SetControlValue( "cbStorageView", this.Preferences[ "cbStorageView" ] );
						}
						else
						{
							CheckBox oCB = (CheckBox) this.FindControl("cbStorageView");

							if (oCB!= null)
								oCB.Visible = false;
						}
					}
							
					// On any page after the first, Next is disabled once the page index equals the
					// page list count, which marks the last page.
					if( pageURL.CompareTo( "AddToCatalog.aspx" ) != 0 )
					{
						int index = (int) this.GetStateValue( m_PAGE_INDEX );
						
						StringCollection pageList = (StringCollection) this.GetStateValue( m_PAGE_LIST );
					
						if( index == pageList.Count )
							this.EnableControl( "btnInfoNext", false );

						Page.IsClean = false;
					}

					// Populate the values for the Stock Information page
					if( VContext.Page.ViewPage == "PartStockInformation.aspx" )
					{
						// With no stock information component in the list, the boxes are left
						// as they are.
						IStockInformation oInfo = (IStockInformation) CompList.GetByID( m_STOCKINFORMATION );

						if( oInfo != null )
						{
							if( oInfo.PrimaryLocation )
							{
								CheckBox oPLCB = (CheckBox) this.GetByID( "cbPrimaryLocation" );
								oPLCB.ToolTip = "Primary Location cannot be unchecked. You may choose some other location as primary location.";
								oPLCB.Enabled = false;
							}

							EditBox ebOH = (EditBox) this.GetByID( "ebOnHand" );
							ebOH.Value = oInfo.QuantityOnHand;

							EditBox ebA = (EditBox) this.GetByID( "ebAvailable" );
							ebA.Value = oInfo.QuantityAvailable;

							EditBox ebR = (EditBox) this.GetByID( "ebReserved" );
							ebR.Value = oInfo.QuantityReserved;

							// Only keys above 1 lock the area and location boxes, so rows added in
							// this wizard, which carry negative keys from m_GRIDCOUNTER, stay
							// editable.
							if( oInfo.StockInformationKey > 1 )
							{
								EditBox ebSAArea = (EditBox) this.GetByID("ebStockArea");
						
								if( ebSAArea != null )
								{
									ebSAArea.Enabled = false;
								}

								EditBox ebSLArea = (EditBox) this.GetByID("ebLocationName");
						
								if( ebSLArea != null )
								{
									ebSLArea.Enabled = false;
								}
							}
						}

						// The dropdown source is static and built once, then reused by every later
						// load of the stock information page.
						if( m_DROPDOWNSOURCE == null )
						{
							m_DROPDOWNSOURCE = new DropdownSource();
							m_DROPDOWNSOURCE.FileName = ServerApplication.Path + "\\CostingMethod.config";
						}

						if( m_DROPDOWNSOURCE != null )
						{
							DropDownBox ddbCM = (DropDownBox) this.GetByID("DDBCostingMethod");

							XmlTextReader reader = null;
							
							// get data
							result = m_DROPDOWNSOURCE.GetData(out reader);
							if (result.IsSuccess)
							{
								// Reads sibling elements until the first end element; each element
								// adds one dropdown item, and one marked default="True" becomes
								// the default value.
								while (!reader.EOF && reader.NodeType != XmlNodeType.EndElement)
								{
									ddbCM.Items.Add(new DropDownItem(reader.GetAttribute("display"),
										reader.GetAttribute("val"), null));
									if (reader.GetAttribute("default") == "True")
									{
										ddbCM.DefaultValue = reader.GetAttribute("val");
									}
									reader.Read();
								}
							}
						}
					}
				}
			}
			catch(Exception e)
			{
				this.OpenErrorBox( e );
			}
			
			return result;
		}


		/// <summary>
		/// This function performs initialization of the view inside template during initial page load.
		/// </summary>
		protected override Result SetDefaultValues()
		{	
			Result result = Core.Result.Success;

			try
			{
				result = base.SetDefaultValues();
				
				// Only continue if no error has occurred
				if( result.IsSuccess )
				{
					// The part component is created only once, so it survives postbacks and wizard
					// steps.
					if (CompList.GetByID( m_PARTCATALOG) == null)
					{
						// Create the Part Catalog component
						IPartCatalog part = (IPartCatalog)ServerApplication.NewComponent("Welririx.Inventory.PartCatalog", null, CurrentUser);

						if( part != null )
						{
							CompList.Add( part, m_PARTCATALOG );
							part.AddedBy = CurrentUser.Employee.ToString();
							part.AddedDateTime = System.DateTime.Now;
						}
					}
				}

			}
			catch( Exception e )
			{
				result = new Result( 30107, ResultSeverity.Error, "Error Initializing view in catalog applet", e );
			}

			return result;
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings ();

			ClearStateValue("CostingMethod_Load");
			ClearStateValue("PartStockInformation_Add");
			ClearStateValue("ComponentIndex");
		}

		#endregion
		#region Save/Clear

		/// <summary>
		/// This method validates the controls on the Add To Catalog Wizard and
		/// save the data.
		/// </summary>
		/// <returns>Result</returns>
		public Result SaveCatalog()
		{
			Result result = Core.Result.Success;

			if( this.ValidatePageControls() )
			{
				IPartCatalog part = (IPartCatalog) CompList.GetByID( m_PARTCATALOG );

				if( part != null )
				{
					try
					{
						//Check if catalog with this part number already exists
						IPartCatalog catalog  = NewComponent<IPartCatalog>();
						catalog.IsDeleted = 0;
						catalog.PartNumber = part.PartNumber;
						result = catalog.LoadByID();

						// The part number is checked again at save time, because another user may
						// have added it after the first wizard page was checked.
						if( result.IsSuccess && (result.IsNoDataFound==false) )
						{
							string sError = "PartExists";
							LoadLocalString( ref sError, sError);
							this.SetValidationMessage( "ebPartNumber",  sError );
						}

						else
						{

							// The transaction is named SaveCatalog; commit and both rollback paths
							// use the same name.
							part.BeginTransaction("SaveCatalog");
							part.IsDeleted = 0;
							part.ProcessCollectionsRecursively = true;
				
							// A part is marked as stocked only when it has at least one stock
							// location.
							if( part.PartStockInformation.Count > 0 )
								part.IsStocked = true;

							((ComponentCollection)part.KitParts).UseParentLineage = true;
							((ComponentCollection)part.PartsSubstitutedFor).UseParentLineage = true;
							((ComponentCollection)part.SubstituteParts).UseParentLineage = true;
						
							result += part.Add();

							if( result.IsSuccess )
							{	
								result += part.CommitTransaction( "SaveCatalog" );
								if( result.IsSuccess )
								{
									this.IsClean = true;

									string msg = " was successfully created. To create another Part, press the New Part button.";


									// The message passed in the query string is the suffix shown
									// on the post-add page.
									result += this.SetViewPage(PagePath + "/PostAddPart.aspx" + "?Msg=" + msg);
									
									string sTitle = "CreatePartCatalogTabTitle";		// "Create Catalog";
									this.LoadLocalString( ref sTitle, sTitle);
							
									this.SetViewTabTitle( sTitle );
								}
							}
							else
							{
								part.RollBackTransaction("SaveCatalog");

								// Code 6011 is handled as a duplicate key and reported as
								// PartExists.
								if( result.Code == 6011 )	// duplicate key
								{
									string sError = "PartExists";
									LoadLocalString( ref sError, sError);
									this.OpenMessageBox( sError );
								}
							}
						}
					}
					catch (ResultException re)
					{
						// Code 6007 thrown during the save is reported as PartExists; every
						// ResultException rolls the transaction back and is returned.
						result = re.Result;
						if (re.Result.Code == 6007)
						{
							string sError = "PartExists";
							LoadLocalString(ref sError, sError);
							OpenMessageBox(sError);
						}
						part.RollBackTransaction("SaveCatalog");
					}

				}
			}

			return result;
		}

		/// <summary>
		/// This method clears all edit boxes on the current page.
		/// </summary>
		/// <returns>Result</returns>
		public Result ClearForm()
		{
			Result result = Core.Result.Success;

			IDictionaryEnumerator enumerator = VContext.ControlValues.GetEnumerator();
			ArrayList alControls = new ArrayList();

			while (enumerator.MoveNext())
			{
				// Every control whose key contains "eb" anywhere is cleared, not only those that
				// start with it; only the last SetControlValue result is returned.
				if (enumerator.Key.ToString().IndexOf("eb") != -1)
				{
					alControls.Add(enumerator.Key.ToString());
				}
			}

			foreach (object o in alControls)
			{
				result = this.SetControlValue(o.ToString(), "");
			}

			return result;
		}

		#endregion
		#region Wizard Logic

		/// <summary>
		/// This method validates that a part with the entered part number does not exist.
		/// This is a requirement to move to the next page.
		/// </summary>
		/// <returns>Result</returns>
		public Result OpenAdditionalInfo()
		{
			Result result = Result.Success;

			if( this.ValidatePageControls() )
			{

				//Check if catalog with this part number already exists
				IPartCatalog catalog	= (IPartCatalog)ServerApplication.NewComponent("Welririx.Inventory.PartCatalog", null, CurrentUser);
				
				if (catalog!=null)
				{
					catalog.PartNumber	= GetControlValue("ebPartNumber").ToString (); 
					catalog.IsDeleted	= 0;
					result				= catalog.LoadByID ();
				}

				if( result.IsSuccess && (result.IsNoDataFound == false) )
				{
					string sError = "PartExists";
					LoadLocalString( ref sError, sError );
					this.SetValidationMessage( "ebPartNumber",  sError );
				}
				else
				{
					try
					{
						this.Preferences["cbSubstituteView"]		= this.GetControlValue("cbSubstituteView");
						this.Preferences["cbSubstitutedForView"]	= this.GetControlValue("cbSubstitutedForView");
						this.Preferences["cbAssetsView"]			= this.GetControlValue("cbAssetsView");

						if( CurrentUser.HasPurchasedServerLicense("Inventory Control") )
							this.Preferences["cbStorageView"]		= this.GetControlValue("cbStorageView");

						// Pages after index two are rebuilt from the current checkboxes, so
						// returning to this page and unticking one drops its page.
						DeleteAfterIndexTwo ();

						// Pages are appended in a fixed order: substitutes, substituted for,
						// assets, storage.
						if( (bool) this.Preferences["cbSubstituteView"] )
						{
							AddCurrentPage( "AddToCatalogSubstituteInfo.aspx" );
						}

						if( (bool) this.Preferences["cbSubstitutedForView"] )
						{
							AddCurrentPage( "AddToCatalogSubstitutedForInfo.aspx" );
						}

						if( (bool) this.Preferences["cbAssetsView"] )
						{
							AddCurrentPage( "AddToCatalogAssetInfo.aspx" );
						}

						if( CurrentUser.HasPurchasedServerLicense("Inventory Control") )
						{
							if( (bool) this.Preferences["cbStorageView"] )
								AddCurrentPage( "AddToCatalogStorageInfo.aspx" );
						}
					
						result += this.GetNextPage();
					}
					catch(Exception e)
					{
						this.OpenErrorBox( e );
					}
				}
			}
			
			return result;
		}


		/// <summary>
		/// This method navigates to the previous page.  This should only be
		/// called when the back button is clicked on a page.
		/// </summary>
		/// <returns>Result</returns>
		public Result GetPreviousPage()
		{
			Result result = Result.Success;
			
			try
			{

				string prevPageURL = this.RetrievePrevPage();
			
				// Moves the index back after reading the previous page's URL.
				this.DecrementPageIndex();

				result = this.SetViewPage( this.PagePath + "/" + prevPageURL );
			}
			catch(Exception e)
			{
				this.OpenErrorBox( e );
			}
			return result;
		}


		/// <summary>
		/// This method navigates to the next page.  This should only be
		/// called when the next button is clicked on any page other than the
		/// first page.
		/// </summary>
		/// <returns>Result</returns>
		public Result GetNextPage()
		{
			Result result = Result.Success;
			
			try
			{
				return GetNextPage(null);
			}
			catch(Exception e)
			{
				this.OpenErrorBox( e );
			}
			
			return result;
		}


		/// <summary>
		/// This method navigates to the next page.  This should only be
		/// called when the next button is clicked on any page other than the
		/// first page. 
		/// </summary>
		/// <returns>Result</returns>
		public Result GetNextPage(String sMsg)
		{
			Result result = Result.Success;
			
			try
			{
				string nextPageURL = this.RetrieveNextPage();
			
				// Moves the index forward after reading the next page's URL.
				this.IncrementPageIndex();

				if (sMsg != null)
				{
					result = this.SetViewPage( this.PagePath + "/" + nextPageURL + "?Msg="+ sMsg );
				}
				else
				{
					result = this.SetViewPage( this.PagePath + "/" + nextPageURL );
				}
			}
			catch(Exception e)
			{
				this.OpenErrorBox( e );
			}
			
			return result;
		}


		/// <summary>
		/// This method checks to see if Kit is selected or not.
		/// </summary>
		/// <returns></returns>
		public Result OpenNextPage()
		{
			Result result = Core.Result.Success;

			if( this.ValidatePageControls() )
			{
				try
				{
					IPartCatalog part = (IPartCatalog) CompList.GetByID( m_PARTCATALOG );
			
					if( part!=null )
					{
						// The kit page is inserted at index two, ahead of the optional pages.
						if( (bool) this.GetControlValue( "cbKit" ) == true )
						{
							this.AddCurrentPageAtIndexTwo( "AddToCatalogKitInfo.aspx" );
						}

						result = this.GetNextPage();
					}
				}
				catch( Exception e )
				{
					this.OpenErrorBox( e );
				}
			}
			
			return result;
		}


		#endregion
		#region View Logic

		/// <summary>
		/// This method checks to see if the Kit has parts, before performing the check for removing pages.
		/// </summary>
		/// <returns></returns>
		public Result OnKitChange()
		{
			Result result = Core.Result.Success;

			if ((bool) GetControlValue("cbKit"))
			{
				result += Page.AddCommand(new CmdSetInternalButtonDisabled("btnInfoNext", false ));
			}
			else
			{
				IPartCatalog part = (IPartCatalog)CompList.GetByID( m_PARTCATALOG );
				
				if( part != null )
				{
					// Unticking Kit asks for confirmation when kit parts already exist; when none
					// exist, the kit page is removed at once.
					if( part.KitParts.Count > 0 )
					{	
						result = this.OpenModalWindow( this.PagePath + "/KitDeleteConfirm.aspx", 400, 236, "Kit Delete Confirm" );
					}
					else
					{
						int pageCount = this.RemoveCurrentPageAtIndexTwo ("AddToCatalogKitInfo.aspx");
						// Next is disabled only when the two opening pages are all that is left.
						if (pageCount == 2)
						{
							result += Page.AddCommand(new CmdSetInternalButtonDisabled("btnInfoNext", true ));
						}
					}
				}
			}
			
			return result;
		}

		/// <summary>
		/// This method is called when the user wishes the view the CatalogInfoViewer Applet
		/// </summary>
		/// <returns></returns>
		public Result OpenInfoviewer ()
		{
			Result result = Core.Result.Success;
			try
			{
				IPartCatalog catalog = (IPartCatalog)CompList.GetByID( m_PARTCATALOG );

				if (catalog==null)
				{
					return result;
				}

				result = CallChildApplet(
					"Welririx.Inventory.PartCatalogApplet.CatalogInfoViewerApplet", 
					null, 
					new object[]{ catalog.PartKey }
					);

			}
			catch (Exception e)
			{
				this.OpenErrorBox( e );
			}

			return result;
		}

		/// <summary>
		/// This method is called from the Kit Delete Confirm modal window, if the user
		/// clicks Cancel.
		/// </summary>
		/// <returns>Result</returns>
		public Result OnKitDeleteConfirmCancel()
		{
			// Closing the modal calls SetControlBack, which ticks Kit again.
			return this.CloseModalView( "SetControlBack" );
		}


		/// <summary>
		/// This method is called from OnKitDeleteConfirmCancel to set the kit checkbox back to
		/// checked, since the user wishes to keep the kit parts they added.
		/// </summary>
		public Result SetControlBack()
		{
			Result result = Result.Success;

			result = this.SetControlValue( "cbKit", true );
			
			return result;
		}

		/// <summary>
		/// This method is called from the Kit Delete Confirm modal window, if the user
		/// clicks OK and thus deleting all previously added kit parts.
		/// </summary>
		/// <returns>Result</returns>
		public Result OnKitDeleteConfirmOK()
		{
			return this.CloseModalView( "DeleteKit" );
		}

		/// <summary>
		/// This method is called from OnKitDeleteConfirmOK, to delete the kit parts, and
		/// remove a page from the page list, such that the kit info page is removed.
		/// </summary>
		public Result DeleteKit()
		{
			Result result = Core.Result.Success;

			try
			{
				IPartCatalog part = (IPartCatalog)CompList.GetByID( m_PARTCATALOG );

				if( part != null )
				{
					result = part.KitParts.Clear();
				}

				int pageCount = this.RemoveCurrentPageAtIndexTwo ("AddToCatalogKitInfo.aspx");
				if (pageCount == 2)
				{
					this.EnableControl( "btnInfoNext", false );
				}
			}
			catch( Exception e )
			{
				this.OpenErrorBox( e );
			}

			return result;
		}

		/// <summary>
		/// This method checks to see if the Substitute checkbox is still checked, else
		/// it open a Delete Confirm to check whether to delete all substitute and remaining
		/// pages.
		/// </summary>
		/// <returns></returns>
		public Result OnSubstituteChange()
		{
			Result result = Core.Result.Success;

			if( (bool) this.GetControlValue("cbSubstituteView") == false )
			{
				IPartCatalog part = (IPartCatalog)CompList.GetByID( m_PARTCATALOG );
				
				if( part != null )
				{
					if( part.SubstituteParts.Count > 0 )
					{	
						result = this.OpenModalWindow( this.PagePath + "/SubstituteDeleteConfirm.aspx", 
							400, 236, "Substitute Delete Confirm" );
					}
				}
			}

			return result;
		}

		/// <summary>
		/// This method is called from the Substitute Delete Confirm modal window, if the user
		/// clicks Cancel.
		/// </summary>
		/// <returns>Result</returns>
		public Result OnSubDeleteConfirmCancel()
		{
			return this.CloseModalView( "SetSubstituteControlBack" );
		}


		/// <summary>
		/// This method is called from OnSubDeleteConfirmCancel to set the substitute checkbox back to
		/// checked, since the user wishes to keep the substitute parts they added.
		/// </summary>
		public Result SetSubstituteControlBack()
		{
			Result result = Result.Success;

			result = this.SetControlValue( "cbSubstituteView", true );
			
			return result;
		}

		/// <summary>
		/// This method is called from the Substitute Delete Confirm modal window, if the user
		/// clicks OK and thus deleting all previously added substitute parts.
		/// </summary>
		/// <returns>Result</returns>
		public Result OnSubDeleteConfirmOK()
		{
			return this.CloseModalView( "DeleteSubstitute" );
		}

		/// <summary>
		/// This method is called from OnSubDeleteConfirmOK, to delete the substitute parts.
		/// </summary>
		public Result DeleteSubstitute()
		{
			Result result = Core.Result.Success;

			try
			{
				IPartCatalog part = (IPartCatalog)CompList.GetByID( m_PARTCATALOG );

				if( part != null )
				{
					result = part.SubstituteParts.Clear();
				}
			}
			catch( Exception e )
			{
				this.OpenErrorBox( e );
			}

			return result;
		}


		/// <summary>
		/// This method checks to see if the SubstitutedFor checkbox is still checked, else
		/// it open a Delete Confirm to check whether to delete all substitutedFor and remaining
		/// pages.
		/// </summary>
		/// <returns></returns>
		public Result OnSubstitutedForChange()
		{
			Result result = Core.Result.Success;

			if( (bool) this.GetControlValue("cbSubstitutedForView") == false )
			{
				IPartCatalog part = (IPartCatalog)CompList.GetByID( m_PARTCATALOG );
				
				if( part != null )
				{
					if( part.PartsSubstitutedFor.Count > 0 )
					{	
						result = this.OpenModalWindow( this.PagePath + "/SubstitutedForDeleteConfirm.aspx", 
							400, 236, "Substituted For Delete Confirm" );
					}
				}
			}

			return result;
		}

		/// <summary>
		/// This method is called from the Substituted For Delete Confirm modal window, if the user
		/// clicks Cancel.
		/// </summary>
		/// <returns>Result</returns>
		public Result OnSubForDeleteConfirmCancel()
		{
			return this.CloseModalView( "SetSubstituteForControlBack" );
		}


		/// <summary>
		/// This method is called from OnSubForDeleteConfirmCancel to set the subsituted for checkbox back to
		/// checked, since the user wishes to keep the substituted for parts they added.
		/// </summary>
		public Result SetSubstituteForControlBack()
		{
			Result result = Result.Success;

			result = this.SetControlValue( "cbSubstitutedForView", true );
			
			return result;
		}


		/// <summary>
		/// This method is called from the Substituted For Delete Confirm modal window, if the user
		/// clicks OK and thus deleting all previously added substituted for parts.
		/// </summary>
		/// <returns>Result</returns>
		public Result OnSubForDeleteConfirmOK()
		{
			return this.CloseModalView( "DeleteSubstitutedFor" );
		}

		/// <summary>
		/// This method is called from OnSubForDeleteConfirmOK, to delete the substituted for parts.
		/// </summary>
		public Result DeleteSubstitutedFor()
		{
			Result result = Core.Result.Success;

			try
			{
				IPartCatalog part = (IPartCatalog)CompList.GetByID( m_PARTCATALOG );

				if( part != null )
				{
					result = part.PartsSubstitutedFor.Clear();
				}
			}
			catch( Exception e )
			{
				this.OpenErrorBox( e );
			}

			return result;
		}


		/// <summary>
		/// This method checks to see if the Storage checkbox is still checked, else
		/// it open a Delete Confirm to check whether to delete all storages and associated pages.
		/// </summary>
		/// <returns></returns>
		public Result OnStorageChange()
		{
			Result result = Core.Result.Success;

			if( (bool) this.GetControlValue("cbStorageView") == false )
			{
				IPartCatalog part = (IPartCatalog)CompList.GetByID( m_PARTCATALOG );
				
				if( part != null )
				{
					if( part.PartStockInformation.Count > 0 )
					{	
						result = this.OpenModalWindow( this.PagePath + "/StorageDeleteConfirm.aspx", 
							400, 236, "Storage Delete Confirm" );
					}
				}
			}

			return result;
		}

		/// <summary>
		/// This method is called from the Stock Information Delete Confirm modal window, if the user
		/// clicks Cancel.
		/// </summary>
		/// <returns>Result</returns>
		public Result OnStorageDeleteConfirmCancel()
		{
			return this.CloseModalView( "SetStorageControlBack" );
		}


		/// <summary>
		/// This method is called from OnStorageDeleteConfirmCancel to set the storage checkbox back to
		/// checked, since the user wishes to keep the storage data they added.
		/// </summary>
		public Result SetStorageControlBack()
		{
			Result result = Result.Success;
	
			result = this.SetControlValue( "cbStorageView", true );
			
			return result;
		}

		/// <summary>
		/// This method is called from the Stock Information Delete Confirm modal window, if the user
		/// clicks OK and thus deleting all previously added data.
		/// </summary>
		/// <returns>Result</returns>
		public Result OnStorageDeleteConfirmOK()
		{
			return this.CloseModalView( "DeleteStorage" );
		}

		
		/// <summary>
		/// This method is called from OnStorageDeleteConfirmOK, to delete the storage information.
		/// </summary>
		public Result DeleteStorage()
		{
			Result result = Core.Result.Success;

			try
			{
				IPartCatalog part = (IPartCatalog)CompList.GetByID( m_PARTCATALOG );

				if( part != null )
				{
					result = part.PartStockInformation.Clear();
				}
			}
			catch( Exception e )
			{
				this.OpenErrorBox( e );
			}

			return result;
		}


		#endregion
		#region K/S/S/A/S

	
		/// <summary>
		/// This method opens the kit lookup applet.
		/// </summary>
		/// <returns></returns>
		public Result OpenKitPartLookupWin()
		{
			Result result = Core.Result.Success;
			
			try
			{
				string sMode = "Kit";

				result = this.CallChildApplet( "Welririx.Inventory.PartCatalogApplet.KitPartLookupApplet", 
					new EventDelegate(OnSelectKitPart), new object[] { sMode } );
			}
			catch( Exception e )
			{
				this.OpenErrorBox( e );
			}

			return result;
		}

		/// <summary>
		/// This method gets all selected records, from the Select Window, and attaches
		/// it to the Kit Part Collection, before refreshing the grid.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public Result OnSelectKitPart(params object[] obj)
		{
			Result result = Core.Result.Success;

			if( obj != null )
			{
				if( obj.Length > 0 )
				{
					if( obj[0] is GridState )
					{
						GridState gs = (GridState)obj[0];

						if( gs != null )
						{
							// Each selected row becomes one kit part; only the result of the last
							// ValidateAndAdd decides whether the grid is refreshed.
							if( gs.SelectedRows.Count > 0 )
							{
								// Save the select part# to kitPart.Kit
								IPartCatalog part = (IPartCatalog) CompList.GetByID( m_PARTCATALOG );
								if( part != null )
								{
									try
									{
										foreach( GridState.GridRow row in gs.SelectedRows )
										{
											IKitPart kitpart = (IKitPart) ServerApplication.NewComponent("Welririx.Inventory.KitPart", null, CurrentUser);
											
											if( kitpart != null )
											{
												// Cell values are parsed with int.Parse and
												// double.Parse, so a blank or non-numeric cell
												// throws and is reported through OpenErrorBox.
												kitpart.Kit.PartKey = int.Parse( row.Cells["PartKey"].Value.ToString() );

												kitpart.Quantity = double.Parse( row.Cells["QUANTITY"].Value.ToString() );

												kitpart.Kit.PartNumber = row.Cells["PartNumber"].Value.ToString();

												kitpart.Kit.PartClassification.Code = row.Cells["PartClassification.Code"].Value.ToString();

												kitpart.Kit.Description = row.Cells["Description"].Value.ToString();

												kitpart.AddedBy = CurrentUser.Employee.ToString();
												kitpart.AddedDateTime = System.DateTime.Now;
											}

											result = part.KitParts.ValidateAndAdd( kitpart );
										}

										if( result.IsSuccess )
										{
											GridState gsAfter= (GridState)this.GetControlValue( "gdKitPart" );
											gsAfter.Refresh( true );
										}
									}
									catch( Exception e )
									{
										this.OpenErrorBox( e );
									}
								}
							}
						}
					}
				}
			}
			return result;
		}


		/// <summary>
		/// This method opens Kit w/Parts lookup applet window to add substitute parts.
		/// </summary>
		/// <returns></returns>
		public Result OpenSubstitutePartLookupWin()
		{
			Result result = Core.Result.Success;
			
			try
			{
				string sMode = "Substitute";

				result = this.CallChildApplet( "Welririx.Inventory.PartCatalogApplet.KitPartLookupApplet", 
					new EventDelegate(OnSelectSubstitutePart), new object[] { sMode } );
			}
			catch( Exception e )
			{
				this.OpenErrorBox( e );
			}

			return result;
		}

		/// <summary>
		/// This method gets all selected records, from the Select Window, and attaches
		/// it to the Substitute Part Collection, before refreshing the grid.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public Result OnSelectSubstitutePart(params object[] obj)
		{
			Result result = Core.Result.Success;

			if( obj != null )
			{
				if( obj.Length > 0 )
				{
					if( obj[0] is GridState )
					{
						GridState gs = (GridState) obj[0];

						if( gs != null )
						{
							if( gs.SelectedRows.Count > 0 )
							{
								IPartCatalog part = (IPartCatalog) this.CompList.GetByID( m_PARTCATALOG );

								if( part != null )
								{
									try
									{
										foreach( GridState.GridRow row in gs.SelectedRows )
										{
											IPartSubstitute subs = (IPartSubstitute) ServerApplication.NewComponent("Welririx.Inventory.PartSubstitute", null, CurrentUser);

											if( subs != null )
											{
												subs.Substitute.PartKey = int.Parse( row.Cells["PartKey"].Value.ToString() );

												subs.Substitute.PartNumber = row.Cells["PartNumber"].Value.ToString();

												subs.Substitute.PartClassification.Code = row.Cells["PartClassification.Code"].Value.ToString();

												subs.Substitute.Description = row.Cells["Description"].Value.ToString();

												subs.AddedBy = CurrentUser.Employee.ToString();
												subs.AddedDateTime = System.DateTime.Now;
											}

											result = part.SubstituteParts.ValidateAndAdd( subs, "sub" );
										}

										if( result.IsSuccess )
										{
											GridState gsAfter= (GridState)this.GetControlValue( "gdSubstitutePart" );
											gsAfter.Refresh( true );
										}
									}
									catch( Exception e )
									{
										this.OpenErrorBox( e );
									}
								}
							}
						}
					}
				}
			}
			return result;
		}


		/// <summary>
		/// This method opens Kit w/Parts lookup applet window to add part substituted for.
		/// </summary>
		/// <returns></returns>
		public Result OpenSubstitutedForPartLookupWin()
		{
			Result result = Core.Result.Success;
			
			try
			{
				string sMode = "SubstitutedFor";

				result = this.CallChildApplet( "Welririx.Inventory.PartCatalogApplet.KitPartLookupApplet", 
					new EventDelegate(OnSelectSubstitutedForPart), new object[] { sMode } );
			}
			catch( Exception e )
			{
				this.OpenErrorBox( e );
			}

			return result;
		}


		/// <summary>
		/// This method gets all selected records, from the Select Window, and attaches
		/// it to the PartsSubstitutedFor Collection, before refreshing the grid.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public Result OnSelectSubstitutedForPart(params object[] obj)
		{
			Result result = Core.Result.Success;

			if( obj != null )
			{
				if( obj.Length > 0 )
				{
					if( obj[0] is GridState )
					{
						GridState gs = (GridState)obj[0];

						if( gs != null )
						{
							if( gs.SelectedRows.Count > 0 )
							{
								IPartCatalog part = (IPartCatalog) CompList.GetByID( m_PARTCATALOG );
								if( part != null )
								{
									try
									{
										foreach( GridState.GridRow row in gs.SelectedRows )
										{
											IPartSubstitute subs = (IPartSubstitute) ServerApplication.NewComponent("Welririx.Inventory.PartSubstitute", null, CurrentUser);

											if( subs != null )
											{
												subs.Part.PartKey = int.Parse( row.Cells["PartKey"].Value.ToString() );

												subs.Part.PartNumber = row.Cells["PartNumber"].Value.ToString();

												subs.Part.PartClassification.Code = row.Cells["PartClassification.Code"].Value.ToString();

												subs.Part.Description = row.Cells["Description"].Value.ToString();

												subs.AddedBy = CurrentUser.Employee.ToString();
												subs.AddedDateTime = System.DateTime.Now;
											}

											result = part.PartsSubstitutedFor.ValidateAndAdd( subs, "subfor" );
										}

										if( result.IsSuccess )
										{
											GridState gsAfter= (GridState)this.GetControlValue( "gdSubstitutedForPart" );
											gsAfter.Refresh( true );
										}
									}
									catch( Exception e )
									{
										this.OpenErrorBox( e );
									}
								}
							}
						}
					}
				}
			}
			return result;
		}


		/// <summary>
		/// This method will fire the PartCatalog applet to search for assets.
		/// </summary>
		/// <returns></returns>
		public Result OnAssetsAdd()
		{
			Result result = Core.Result.Success;
			
			try
			{
				string sMode = "Assets";

				result = this.CallChildApplet( "Welririx.Inventory.PartCatalogApplet.KitPartLookupApplet", 
					new EventDelegate(OnSelectAssets), new object[] { sMode } );
			}
			catch( Exception e )
			{
				this.OpenErrorBox( e );
			}

			return result;
		}


		/// <summary>
		/// This method adds the Part Catalog / Asset association within the Part Catalog
		/// and then refreshes the Catalog's AssociatedAssets grid.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public Result OnSelectAssets(params object[] obj)
		{
			Result result = Core.Result.Success;

			bool bAssetNoAssocPart = false;

			GridState gs = this.GetControlValue("gdAssets") as GridState;

			if( obj != null )
			{
				if( obj.Length > 0 )
				{
					if( obj[0] is GridState )
					{
						GridState gs1 = (GridState)obj[0];

						if( gs1 != null )
						{
							if( gs1.SelectedRows.Count > 0 && gs != null )
							{
								// Save the select part# to catalog.asset
								IPartCatalog part = (IPartCatalog) CompList.GetByID( m_PARTCATALOG );
								if( part != null )
								{
									foreach( GridState.GridRow row in gs1.SelectedRows )
									{
										IAssociatedPart oAssocPart = (IAssociatedPart) ServerApplication.NewComponent("Welririx.AssetManagement.AssociatedPart", null, CurrentUser);

										if( oAssocPart != null )
										{
											oAssocPart.Asset.AssetKey = int.Parse( row.Cells["AssetKey"].Value.ToString() );

											// The quantity and description come from obj[1] and
											// obj[2], so the lookup applet must return at least
											// three values when it returns a grid selection.
											oAssocPart.Quantity = double.Parse( obj[1].ToString() );

											oAssocPart.Description = obj[2].ToString();
										}

										
										// determine if you need to issue a warning...
										IAsset oAsset = NewComponent<IAsset>();
										oAsset.AssetKey = row.Cells["AssetKey"].Value.CastToInt();
										// Each asset is linked on its own load; the results are
										// accumulated with +=.
										Result loaded = oAsset.LoadByKey();
										result += loaded;

										// An asset that is not a system type is linked only if its
										// type has the AssocParts attribute; otherwise a single
										// message is shown after the loop.
										if( loaded.IsSuccess && (loaded.IsNoDataFound == false) )
										{
											if( oAsset.AssetType.IsSystemType() == false )
											{
												if( oAsset.AssetType.HasAttribute("AssocParts") == false )
												{
													bAssetNoAssocPart = true;
												}
												else
												{
													part.AssociatedAssets.Add( oAssocPart );
												}
											}
											else
											{
												part.AssociatedAssets.Add( oAssocPart );
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// Refreshes the assets grid even when nothing was selected.
			result += gs.Refresh( true );

			if( bAssetNoAssocPart )
			{
				string sMsg = "";
				result += Core.ServerApplication.Strings.LoadLocalString( ref sMsg, this, "AssetDoesNotSupportParts" );
				result += this.OpenMessageBox( sMsg );
			}

			return result;
		}


		#endregion
		#region StorageInfo
		/// <summary>
		/// This method will fire the StockAreaLocation applet to search for pre-existing area/locations.
		/// </summary>
		/// <returns></returns>
		public Result ShowAreaLocations()
		{
			Result result = Core.Result.Success;
			
			try
			{
				string sAreaName		= GetControlValue("ebStockArea") as string;
				string sLocationName	= GetControlValue("ebLocationName") as string;

				result = this.CallChildApplet( "Welririx.Inventory.PartCatalogApplet.ShowAreaLocationsApplet", 
					new EventDelegate(OnSelectAreaLocation), new object[] { sAreaName, sLocationName } );
			}
			catch( Exception e )
			{
				this.OpenErrorBox( e );
			}

			return result;
		}


		/// <summary>
		/// This method sets the user selected area/location to the Stock Information Child applet.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public Result OnSelectAreaLocation(params object[] obj)
		{
			Result result = Core.Result.Success;

			IStockInformation oInfo = (IStockInformation) CompList.GetByID( m_STOCKINFORMATION );
			if( oInfo != null )
			{
				if( obj != null )
				{
					if( obj.Length > 0 )
					{
						if( obj[0] is GridState )
						{
							GridState gs = obj[0] as GridState;

							if( gs != null )
							{
								if( gs.SelectedRows.Count > 0 )
								{
									string sLocationName	= null;
									string sAreaName		= null;

									foreach( GridState.GridRow row in gs.SelectedRows )
									{
										// With several rows selected, the last one is the one
										// kept.
										sLocationName	= row.Cells["StockLocation"].Value.ToString();
										sAreaName		= row.Cells["StockArea"].Value.ToString();

										oInfo.StockArea.StockArea			= sAreaName;
										oInfo.StockLocation.LocationName	= sLocationName;
	
									}
								}
							}
						}
					}
				}
			}


			return result;
		}

		/// <summary>
		/// This method checks if user wishes to add new stock information, or edit current stock info.
		/// </summary>
		/// <returns></returns>
		public Result OpenStockInformationWin()
		{
			Result result = Core.Result.Success;
			
			try
			{
				// Tells SavePartLocationInformation to add a new row instead of replacing one.
				this.SaveStateValue( "PartStockInformation_Add", true ); // set flag to indicate user wants to add new stock info

				this.AddStockInformationToCompList();

				result = this.OpenModalWindow( this.PagePath + "/PartStockInformation.aspx", 800, 656, "Stock Information" );
			}
			catch( Exception e )
			{
				this.OpenErrorBox( e );
			}

			return result;
		}


		/// <summary>
		/// This method adds a StockInformation component to the component list.
		/// </summary>
		public void AddStockInformationToCompList()
		{
			IStockInformation oInfo = (IStockInformation) ServerApplication.NewComponent("Welririx.Inventory.StockInformation", null, CurrentUser);
								
			if( oInfo != null )
			{
				CompList.Add( oInfo, m_STOCKINFORMATION );
				oInfo.AddedBy = CurrentUser.Employee.ToString();
				oInfo.AddedDateTime = System.DateTime.Now;
			}
		}

		public void RemoveStockInformationFromCompList()
		{
			if (CompList.GetByID( m_STOCKINFORMATION) != null)
				CompList.RemoveByID(m_STOCKINFORMATION);
		}


		/// <summary>
		/// This method saves the Stock Information Object to the Part Catalog Object
		/// </summary>
		/// <returns></returns>
		public Result SavePartStockInformation()
		{
			Result result = Core.Result.Success;
			
			IStockInformation oInfo = (IStockInformation) CompList.GetByID( m_STOCKINFORMATION );

			string sAreaName = GetControlValue("ebStockArea").ToString();
			string sLocName = GetControlValue("ebLocationName").ToString();
		
			if (oInfo != null)
			{
				oInfo.StockArea.IsDeleted = 0;
				result = oInfo.StockArea.LoadByID();

				oInfo.StockLocation.IsDeleted = 0;
				oInfo.StockLocation.StockArea = oInfo.StockArea;

				result += oInfo.StockLocation.LoadByID();

				// The audit definition takes the stock area key only when an audit code is set.
				if( oInfo.AuditDefinition.AuditCode.Length > 0 )
				{
					oInfo.AuditDefinition.StockArea.StockAreaKey = oInfo.StockArea.StockAreaKey;
				}
			}
			
			if( oInfo != null )
			{
				if( this.ValidatePageControls() )
				{ 
					bool okToProceed = true;
				
					// A stock area may require a stock location

					#region Stock Area requires Location validation
					IStockArea area = (IStockArea)NewComponent("Welririx.Inventory.StockArea");
				
					if (area != null)
					{
						area.StockArea	= sAreaName;
						result			+= area.LoadByID ();
				
						if( result.IsSuccess && (result.IsNoDataFound == false) )
						{	

							if (area.LocationsRequired) 
							{
								if( sLocName	 == null || sLocName.Trim().Length==0)
								{
						
									string sError = "LocationRequired";
									LoadLocalString(ref sError, sError);
									this.SetValidationMessage( "ebLocationName", sError );
									okToProceed = false;
								}
							}
						}
					}
				
					#endregion

					// An automatically requisitioned part requires the stock area to have an administrator.

					if (okToProceed && oInfo.AutoRequisitioned && area.StockAreaAdministrator.EmployeeID.Trim().Length <= 0) 
					{
						okToProceed = false;
						string sMsg = "AdminReqdForAutoReq";
						LoadLocalString( ref sMsg, sMsg );
						this.OpenMessageBox(sMsg);				
					}

					// The multiples check runs only when the area forbids more than one part per
					// location and a location name was entered.
					if (okToProceed && !oInfo.StockArea.AreMultiplesPerLocationAllowed && (sLocName !=null && sLocName.Length > 0))
					{
						#region Check if area prohibits multiples per stock location:
						IStockLocation oLocation = NewComponent<IStockLocation>();
						result				= result + oLocation.Load(location =>	location.StockArea.StockAreaKey == oInfo.StockArea.StockAreaKey
																				&& location.LocationName == sLocName
																				&& location.IsDeleted == 0);

 						IStockInformationCollection collection = (IStockInformationCollection) NewComponent("Welririx.Inventory.StockInformationCollection");
						// Any existing stock information at this area and location blocks the
						// save, whatever part it belongs to.
						result				= result + collection.Load(info =>	info.StockArea == area.StockAreaKey
																				&& info.StockLocation == oLocation.StockLocationKey);

      					if (collection.Count > 0)
						{
							okToProceed = false;
							string sMsg = "MultiplesPartsPerLocation";
							LoadLocalString( ref sMsg, sMsg );
							this.OpenMessageBox(sMsg);				
						}
						#endregion
					}

					// The page controls are validated a second time before the modal closes and
					// SavePartLocationInformation runs.
					if (okToProceed && this.ValidatePageControls())
					{
						result = this.CloseModalView( "SavePartLocationInformation" );
					}

				}
			}

			return result;
		}

		/// <summary>
		/// This method completes saving the Stock Information Object to the Part Catalog Object
		/// </summary>
		/// <returns></returns>
		public Result SavePartLocationInformation()
		{
			Result result = Core.Result.Success;
	
			try
			{
				// save the StockInformation component to the part catalog
				IPartCatalog part = (IPartCatalog)CompList.GetByID( m_PARTCATALOG );

				if( part != null )
				{
					// The flag is set to true by OpenStockInformationWin and to false by
					// UpdatePartStockInformation, so it tells which of those two opened the
					// window.
					if( (bool) this.GetStateValue( "PartStockInformation_Add" ) == true )	// case I: user wants to add new stock info
					{
						IStockInformation info = (IStockInformation) CompList.GetByID( m_STOCKINFORMATION );

						if( info != null )
						{
							// New rows get descending negative keys (-2, -3, ...) so they never
							// clash with saved keys; the counter is static, so it is shared by
							// every instance of the applet and keeps falling for as long as the
							// process runs.
							info.StockInformationKey = --m_GRIDCOUNTER;

							info.StockLocation.StockArea.StockArea = info.StockArea.StockArea;

							info.StockLocation.IsDeleted = 0;
							info.StockLocation.StockArea.IsDeleted = 0;
							result = info.StockLocation.StockArea.LoadByID();

							//Performs It Own Validation and Setting In Place
							info.Part.PartNumber = part.PartNumber;
							result += part.PartStockInformation.ValidateAndAdd( info, true );

							if( result.IsSuccess )
							{
								this.IsClean = true;
								this.RemoveStockInformationFromCompList();
								GridState gs = (GridState)this.GetControlValue( "gdStorage" );
								gs.Refresh( true );
							}
						}
					}
					else	// case II: user wishes to edit stock info
					{
						IStockInformation info = (IStockInformation) CompList.GetByID( m_STOCKINFORMATION );

						if( info != null )
						{
							// remove the current unedited info
							int index = int.Parse( this.GetStateValue("ComponentIndex").ToString() );
							IStockInformation original = (IStockInformation)((ComponentCollection)part.PartStockInformation)[index];
							((ComponentCollection)part.PartStockInformation).RemoveAt( index );

							// save the modified data; a refused copy puts the unedited info back
							info.Part.PartNumber = part.PartNumber;
							result += part.PartStockInformation.ValidateAndAdd( info, true );
							if( result.HasFailed )
								part.PartStockInformation.ValidateAndAdd( original, false );
							
							this.IsClean = true;

							this.RemoveStockInformationFromCompList();

							GridState gs = (GridState)this.GetControlValue( "gdStorage" );
							gs.Refresh( true );
						}
					}
				}
			}
			catch( Exception e )
			{
				this.OpenErrorBox( e );
			}

			return result;
		}

		/// <summary>
		/// This method copies the selected stock information for editing and opens the
		/// stock information window.
		/// </summary>
		/// <returns>Result</returns>
		public Result UpdatePartStockInformation(object objKey)
		{
			Result result = Core.Result.Success;
			int iItem = 0;

			GridState gs = (GridState)this.GetControlValue( "gdStorage" );

			ComponentCollection storage = (ComponentCollection) this.GetComponentProperty( gs.Bind );
			foreach( IStockInformation si in storage )
			{
				// if id found we save value for later use
				if( si.StockInformationKey == Convert.ToInt32( objKey ) )
				{
					// copy the current saved data so that we can edit a copy, which would be added
					// to the Part Catalog StockInformation component later in SavePartLocationInformation
					IStockInformation oInfo = (IStockInformation) ServerApplication.NewComponent("Welririx.Inventory.StockInformation", null, CurrentUser);
					if( oInfo != null )
					{
						oInfo.CopyFrom( si );
						oInfo.StockArea.StockArea = si.StockArea.StockArea;
						oInfo.StockLocation.LocationName = si.StockLocation.LocationName;

						CompList.Add( oInfo, m_STOCKINFORMATION );
					}

					// Stored as a string; SavePartLocationInformation parses it back with
					// int.Parse.
					this.SaveStateValue( "ComponentIndex", iItem.ToString() ); // save current index
					break;
				}

				iItem++;
			}

			// This runs even when no key matched; the window then opens with whatever stock
			// information component is already in the list.
			this.SaveStateValue( "PartStockInformation_Add", false );	// set flag to indicate that
																		// the part stock info must be
																		// edited, not added

			result = this.OpenModalWindow( this.PagePath + "/PartStockInformation.aspx", 800, 656, "Stock Information" );

			return result;
		}

		/// <summary>
		/// This method checks the to see if stock has been issued from this location, 
		/// towards potentially deleting it.
		/// </summary>
		/// <returns>Result</returns>
		public Result DeletePartStockInformation()
		{
			Result result = Core.Result.Success;
			
			GridState gs = (GridState)this.GetControlValue( "gdStorage" );

			ComponentCollection storage = (ComponentCollection) this.GetComponentProperty( gs.Bind );

			// Get deleted stock info key
			int iStockInfoKey = 0;
			// The break leaves only the inner search, so each deleted key removes at most one
			// matching row.
			foreach( object key in gs.DeletedKeys )
			{
				iStockInfoKey = Convert.ToInt32( key );

				// find the matching StockInfoKey
				foreach( IStockInformation si in storage )
				{
					if( si.StockInformationKey == iStockInfoKey )
					{
						result = ((IStockInformationCollection)storage).DeleteAndValidate( si, false );
						break;
					}
				}
			}

			if( result.IsSuccess )
			{
				// Code 87890 still counts as success, but its description is shown to the user.
				if( result.Code == 87890 )
				{
					this.OpenMessageBox( result.Description );
				}
			
				gs.Refresh( true );
			}

			return result;
		}


		#endregion
		#region GridState (Kit, Substitute, Substituted For)


		/// <summary>
		/// Called from base.	Deletes kits, substitutes and SubstitutedFor Part records depending on the Bind property of the GridState
		/// </summary>
		/// <returns>Result</returns>
		protected override Result DeleteGridRows( GridState gs )
		{
			Result result = Core.Result.Success;

			ComponentCollection cCollection = (ComponentCollection) this.GetComponentProperty( gs.Bind );

			string bindProperty = gs.Bind;
		
			int partKey = 0;
			foreach( object key in gs.DeletedKeys )
			{
				// DeletedKeys holds part keys, so rows are matched by key and not by row number.
				partKey = int.Parse( key.ToString() );

				// Which key is compared depends on the suffix of the grid's Bind path; a bind
				// matching none of the three suffixes deletes nothing.
				if( bindProperty.EndsWith(".KitParts") )
				{
					// Find to-be-deleted record via the PartKey, since recNo will vary after row has been deleted
					foreach( IKitPart part in cCollection )
					{
						if( part.Kit.PartKey == partKey )
						{
							result = cCollection.Remove( part );
							break;
						}
					}
				}
				else if( bindProperty.EndsWith(".SubstituteParts") )
				{
					foreach( IPartSubstitute part in cCollection )
					{
						if( part.Substitute.PartKey == partKey )
						{
							result = cCollection.Remove( part );
							break;
						}
					}
				}
				else if( bindProperty.EndsWith(".PartsSubstitutedFor") )
				{
					foreach( IPartSubstitute part in cCollection )
					{
						if( part.Part.PartKey == partKey )
						{
							result = cCollection.Remove( part );
							break;
						}
					}
				}
			}

			if( result.IsSuccess )
			{
				gs.Refresh( true );
			}
			
			return result;
		}


		/// <summary>
		/// Called from base.	Used to update Quantity column from GridState.	The updated rows will update
		/// the corresponding collection in memory, which is used only on "Add" action 
		/// ("Add" here refers to the modal window, not the PartCatalog "Add")
		/// </summary>
		/// <param name="gs">The gridState that stores the edited rows</param>
		/// <returns>Result</returns>
		protected override Result UpdateGridRows( GridState gs )
		{
			Result result = Core.Result.Success;
			
			ComponentCollection cCollection = (ComponentCollection) this.GetComponentProperty( gs.Bind );

			int partKey = 0;
			double dQuantity = 0;

			// Only kit part quantities are updated; the gcKitPartKey and gcQuantity columns must
			// be present on the grid.
			foreach( GridState.GridRow row in gs.UpdatedRows )
			{
				// Find updated record via the PartKey, since recNo will vary after row has been updated
			
				partKey = int.Parse( row.Cells["gcKitPartKey"].Value.ToString() );
				dQuantity = double.Parse( row.Cells["gcQuantity"].Value.ToString() );

				foreach( IKitPart part in cCollection )
				{
					if( part.Kit.PartKey == partKey )
					{
						part.Quantity = dQuantity;
						break;
					}
				}
			}

			if( result.IsSuccess )
			{
				gs.AcceptEdits();
				gs.Refresh( true );
			}

			return result;
		}

		#endregion
		#region Miscellaneous
		public Result RestartProcess()
		{
			Result result = Result.Success;

			try
			{
				// Marks the view clean before the wizard restarts from the first page.
				this.IsClean = true;
				result = base.SetDefaultValues();
				if (result.IsSuccess) result = InitView();
			}
			catch(Exception e)
			{
				this.OpenErrorBox( e );
			}

			return result;
		}

		#endregion

		/// <summary>
		/// This method is called when the user wish to see all the stock area's
		/// lookup list
		/// </summary>
		/// <returns></returns>
		public Result OpenStockAreaPopup()
		{
			Result result = Core.Result.Success;

			// Pass in the AreaName value of "AreaName" control to the popup
			string areaName = GetControlValueContaining("ebStockArea").ToString();

			result = CallChildApplet(
				"Welririx.Inventory.Setup.StockAreaPopupApplet",
				new EventDelegate(ReturnFromStockAreaPopup), 
				new object[]{ true , areaName});
			return result;
		}

		/// <summary>
		/// This method is called when closing the stock area popup applet
		/// </summary>
		/// <param name="parameters"></param>
		/// <returns></returns>
		public Result ReturnFromStockAreaPopup(params object[] parameters)
		{
			Result result = Core.Result.Success;

			// A bool first value means nothing was picked, so the area box is left unchanged.
			if (parameters != null && parameters.Length > 0 && !(parameters[0] is bool))
			{
				string areaName = parameters[0].ToString();

				string controlName = GetDecoratedName("ebStockArea");
				
				// Fill in the value with "areaName"
				result += SetControlValue(
					controlName,
					areaName);
			}
			
			return result;
		}

		public Result OnAreaChanged()
		{
			return Result.Success;
		}
	}
}
