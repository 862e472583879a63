<%@ Page Language="C#" Inherits="Welririx.Inventory.PartCatalogApplet.PartStockInformation" %>
<wx:GroupBox ID="gbAssociated" Text="Location" runat="server">
  <wx:EditBox ID="ebStockArea" Text="Stock Area" Bind="StockInformation.StockArea.StockArea" Method="OnAreaChanged" Required="true" runat="server" />
  <wx:EditBox ID="ebLocationName" Text="Location" Bind="StockInformation.StockLocation.LocationName" runat="server" />
  <wx:CheckBox ID="cbPrimaryLocation" Text="Primary Location" Bind="StockInformation.PrimaryLocation" runat="server" />
  <wx:Label ID="lblSerialPart" Text="This part is lot tracked or serialized." Visible="false" runat="server" />
  <wx:EditBox ID="ebOnHand" Text="On Hand" runat="server" />
  <wx:EditBox ID="ebAvailable" Text="Available" runat="server" />
  <wx:EditBox ID="ebReserved" Text="Reserved" runat="server" />
  <wx:EditBox ID="ebUnitOfIssue" Text="Unit of Issue" runat="server" />
  <wx:EditBox ID="ebQtyperUnitofIssue" Text="Qty per Unit of Issue" runat="server" />
  <wx:EditBox ID="ebHeightMeasurement" Text="Height Measurement" runat="server" />
  <wx:EditBox ID="ebQtyperHeight" Text="Qty per Height" runat="server" />
  <wx:EditBox ID="ebLedgerCode" Text="Ledger Code" runat="server" />
  <wx:DropDownBox ID="DDBCostingMethod" Text="Costing Method" Bind="StockInformation.CostingMethod" runat="server" />
  <wx:EditBox ID="ebAreaAverageCost" Text="Area Average Cost" runat="server" />
  <wx:EditBox ID="ebAveragePartCost" Text="Average Part Cost" runat="server" />
</wx:GroupBox>
<wx:GroupBox ID="gbOrderInformation" Text="Ordering" runat="server">
  <wx:CheckBox ID="cbAllowOrdering" Text="Allow Ordering" Bind="StockInformation.CanBeOrdered" runat="server" />
  <wx:CheckBox ID="cbAutomaticRequisition" Text="Automatic Requisition" Bind="StockInformation.AutoRequisitioned" runat="server" />
  <wx:EditBox ID="ebNormalBidPeriod" Text="Bid Period" Bind="StockInformation.BidPeriod" runat="server" />
  <wx:EditBox ID="ebNormalPOLeadTime" Text="PO Lead Time" Bind="StockInformation.PurchaseOrderLeadTime" runat="server" />
  <wx:EditBox ID="ebReorderLevelConfidenceFactor" Text="Confidence Factor" Bind="StockInformation.ReorderLevelConfidenceFactor" runat="server" />
  <wx:EditBox ID="ebReorderLevel" Text="Reorder Level" Bind="StockInformation.ReorderLevel" runat="server" />
  <wx:EditBox ID="ebReorderQuantity" Text="Reorder Quantity" Bind="StockInformation.ReorderQuantity" runat="server" />
  <wx:EditBox ID="ebMaxOnHandQty" Text="Maximum On Hand" Bind="StockInformation.MaximumQuantityOnHand" runat="server" />
  <wx:EditBox ID="ebCarryingCost" Text="Carrying Cost" Bind="StockInformation.CarryCost" runat="server" />
  <wx:EditBox ID="ebEstYearlyUsage" Text="Yearly Usage" Bind="StockInformation.EstimatedYearlyUsage" runat="server" />
</wx:GroupBox>
<wx:GroupBox ID="gbSeasonalDemand" Text="Seasonal Demand" runat="server">
  <wx:EditBox ID="ebFrom" Text="From" Bind="StockInformation.SeasonalDemandFrom" runat="server" />
  <wx:EditBox ID="ebTo" Text="To" Bind="StockInformation.SeasonalDemandTo" runat="server" />
  <wx:EditBox ID="ebExtraLevel" Text="Extra Level" Bind="StockInformation.SeasonalDemandExtraLevel" runat="server" />
  <wx:EditBox ID="ebExtraQty" Text="Extra Quantity" Bind="StockInformation.SeasonalDemandExtraQty" runat="server" />
</wx:GroupBox>
<wx:GroupBox ID="gbAudits" Text="Audits" runat="server">
  <wx:EditBox ID="ebCode" Text="Audit Code" Bind="StockInformation.AuditDefinition.AuditCode" runat="server" />
  <wx:EditBox ID="ebLastCount" Text="Last Count" runat="server" />
</wx:GroupBox>
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:Button ID="button1" Text="Save" Method="SavePartStockInformation" runat="server" />
  <wx:Button ID="button2" Text="Cancel" Method="ClosePartStockInformation" runat="server" />
  <wx:Button ID="button3" Text="Locations" Method="ShowAreaLocations" runat="server" />
  <wx:Button ID="button4" Text="Stock Areas" Method="OpenStockAreaPopup" runat="server" />
  <wx:Button ID="btnLots" Text="Lots and Serials" Method="OnOpenSerialAndLot" runat="server" />
</wx:NavigationBar>
