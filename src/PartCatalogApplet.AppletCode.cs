namespace Welririx.Inventory.PartCatalogApplet {
    using System;
    using System.Collections.Specialized;
    using Welririx.Core;
    using Welririx.UI.Web;
    
    /// <summary>
    /// The code behind class for this Web Applet, inherits from VisualApplet
    /// </summary>
    public class PartCatalogApplet : VisualApplet {

        // Key to store the list of pages visited by the user.
        public const String m_PAGE_LIST = "PageList";
        /// <summary>
        /// Key for the 1-based position of the current page in the page list; 0 means no page has
        /// been entered yet.
        /// </summary>
        public const String m_PAGE_INDEX = "PageIndex";
        
        #region Default constructor

        public PartCatalogApplet() {
            // Validation is switched off for the whole applet, so each page must check its own
            // input.
            this.PageValidationMode = Welririx.UI.Web.PageValidationMode.None;
        }

        #endregion

        #region Overridden Template Methods

        /// <summary>
        /// Sets the default values for this instance.
        /// </summary>
        /// <returns>Returns a success result typically.</returns>
        protected override Welririx.Core.Result SetDefaultValues() {
            Result res = Result.Success;
            // The base result overwrites the initial Success value, so a base failure is what gets
            // returned.
            res = base.SetDefaultValues();
            // Empty the PageList
            this.SaveStateValue(m_PAGE_LIST, null);
            // Index starts at 0; the first IncrementPageIndex makes the first page entry current.
            this.SaveStateValue(m_PAGE_INDEX, 0);
            // Add Default pages
            System.Collections.Specialized.StringCollection pageList = new System.Collections.Specialized.StringCollection();
            // Always true for a freshly created collection; the list is always saved empty.
            if (pageList != null) {
                this.SaveStateValue(m_PAGE_LIST, pageList);
            }
            return res;
        }

       
        /// <summary>
        /// Cleans up your state variables before your applet gets unloaded.
        /// </summary>
        protected override void CleanUpStateSettings() {
            base.CleanUpStateSettings();
            this.ClearStateValue(m_PAGE_LIST);
            this.ClearStateValue(m_PAGE_INDEX);
        }

        /// <summary>
        ///  Adds the current Page to the StringCollection and SaveState.
        /// </summary>
        protected void AddCurrentPage(String strPageUrl) {
            // Pages are appended in visiting order, and a URL already in the list is never added
            // twice.
            StringCollection pageList = (StringCollection)this.GetStateValue(m_PAGE_LIST);
            // Add the current page only if it is not previously added
            if (pageList != null && pageList.IndexOf(strPageUrl) == -1) {
                pageList.Add(strPageUrl);
            }
        }

        /// <summary>
        /// Inserts directly after the first two entries, so an optional page lands right after the
        /// additional-info page. Insert throws if the list has fewer than two entries.
        /// </summary>
        protected void AddCurrentPageAtIndexTwo(String strPageUrl) {
            StringCollection pageList = (StringCollection)this.GetStateValue(m_PAGE_LIST);
            // Add the current page only if it is not previously added
            if (pageList != null && pageList.IndexOf(strPageUrl) == -1) {
                pageList.Insert(2, strPageUrl);
            }
        }

        /// <summary>
        /// Returns the remaining page count, or 0 when there is no list. An entry at position 0 is
        /// never removed, which protects the first page.
        /// </summary>
        protected int RemoveCurrentPageAtIndexTwo(String strPageUrl) {
            int pageCount = 0; 
            StringCollection pageList = (StringCollection)this.GetStateValue(m_PAGE_LIST);
            // Remove the page only if it is in the list after the first entry
            if (pageList != null) {
                if (pageList.IndexOf(strPageUrl) > 0) {
                    pageList.Remove(strPageUrl);
                }
                pageCount = pageList.Count;
            }
            return pageCount;
        }
        
        /// <summary>
        /// Retrieves the previous page from the page list.
        /// </summary>
        protected String RetrievePrevPage() {
            String strPageUrl = "";
            StringCollection pageList = (StringCollection)this.GetStateValue(m_PAGE_LIST);
            if (pageList != null) {
                int iIndex = (int)this.GetStateValue(m_PAGE_INDEX);
                strPageUrl = pageList[iIndex - 2];
            }
            return strPageUrl;
        }

        /// <summary>
        /// Retrieves the current page from the page list.
        /// </summary>
        protected String RetrieveCurrentPage() {
            String strPageUrl = "";
            StringCollection pageList = (StringCollection)this.GetStateValue(m_PAGE_LIST);
            if (pageList != null && pageList.Count > 0) {
                int iIndex = (int)this.GetStateValue(m_PAGE_INDEX);
                strPageUrl = pageList[iIndex - 1];
                int iPos = strPageUrl.IndexOf("?");
                if (iPos > 0) {
                    strPageUrl = strPageUrl.Substring(0, iPos);
                }
            }
            return strPageUrl;
        }
     
        
        /// <summary>
        /// Retrieves the next page from the page list.
        /// </summary>
        protected String RetrieveNextPage() {
            string strPageUrl = "";
            StringCollection pageList = (StringCollection)this.GetStateValue(m_PAGE_LIST);
            if (pageList != null && pageList.Count > 0) {
                 int iIndex = (int)this.GetStateValue(m_PAGE_INDEX);
                strPageUrl=  pageList[iIndex];
                int iPos = strPageUrl.IndexOf("?");

                if (iPos > 0) {
                    strPageUrl = strPageUrl.Substring(0,iPos);
                }
            }
            return strPageUrl;
        }
        /// <summary>
        /// Increment Page Index.
        /// </summary>
        protected void IncrementPageIndex() {
            // The index is not checked against the list length; callers must keep it within range.
            int iIndex = (int)this.GetStateValue(m_PAGE_INDEX);

            iIndex++;
            this.SaveStateValue(m_PAGE_INDEX, iIndex);
        }

        /// <summary>
        /// Decrement Page Index
        /// </summary>
        protected void DecrementPageIndex() {
            int iIndex = (int)this.GetStateValue(m_PAGE_INDEX);
            iIndex--;
            this.SaveStateValue(m_PAGE_INDEX, iIndex);
        }
        
        /// <summary>
        /// Deletes after index 2. 
        /// </summary>
        protected void DeleteAfterIndexTwo() {
            // Rebuilds the list as the two fixed opening pages, plus the kit page if it was
            // already present, so pages after it are dropped. The index is left unchanged.
            StringCollection pageList = (StringCollection)this.GetStateValue(m_PAGE_LIST);
            // Empty the PageList after Index 2
            if (pageList != null && pageList.Count > 0) {
                bool bKit = false;
                if (pageList.IndexOf("AddToCatalogKitInfo.aspx") > 0) {
                    bKit = true;
                }
                // Clear runs after the kit check, because that check reads the old entries.
                pageList.Clear();
                AddCurrentPage("AddToCatalog.aspx");
                AddCurrentPage("AddToCatalogAdditionalInfo.aspx");
                if (bKit) {
                    AddCurrentPage("AddToCatalogKitInfo.aspx");
                }
            }
        }
        #endregion
    }
}
