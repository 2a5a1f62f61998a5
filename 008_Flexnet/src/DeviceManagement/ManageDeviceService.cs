#pragma warning disable 1591

namespace Flexnet.DeviceManagement {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Data;
    

    /// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ManageDeviceServiceSoapBinding", Namespace="urn:com.macrovision:flexnet/opsembedded")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(cloneSuspect[]))]
    public class ManageDeviceService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback createBaseProductOperationCompleted;
        
        private System.Threading.SendOrPostCallback updateBaseProductOperationCompleted;
        
        private System.Threading.SendOrPostCallback deleteBaseProductOperationCompleted;
        
        private System.Threading.SendOrPostCallback createDeviceOperationCompleted;
        
        private System.Threading.SendOrPostCallback createTestDeviceOperationCompleted;
        
        private System.Threading.SendOrPostCallback deleteDeviceOperationCompleted;
        
        private System.Threading.SendOrPostCallback updateDeviceOperationCompleted;
        
        private System.Threading.SendOrPostCallback generatePrebuiltLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback getDevicesQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback getDeviceCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback linkAddonLineItemsOperationCompleted;
        
        private System.Threading.SendOrPostCallback deleteAddonLineItemsOperationCompleted;
        
        private System.Threading.SendOrPostCallback incrementAddonLineItemsOperationCompleted;
        
        private System.Threading.SendOrPostCallback decrementAddonLineItemsOperationCompleted;
        
        private System.Threading.SendOrPostCallback setDeviceStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback generateCapabilityResponseOperationCompleted;
        
        private System.Threading.SendOrPostCallback getUsageSummaryOperationCompleted;
        
        private System.Threading.SendOrPostCallback getUsageSummaryTimesOperationCompleted;
        
        private System.Threading.SendOrPostCallback getUsageHistoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback deleteUsageHistoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback moveDeviceOperationCompleted;
        
        private System.Threading.SendOrPostCallback returnHostOperationCompleted;
        
        private System.Threading.SendOrPostCallback obsoleteHostOperationCompleted;
        
		private System.Threading.SendOrPostCallback getDeletedSyncOperationCompleted;

		private System.Threading.SendOrPostCallback restoreServedClientOperationCompleted;

		private System.Threading.SendOrPostCallback getAutoProvisionedServerOperationCompleted;

		private System.Threading.SendOrPostCallback generateCloneDetectionReportOperationCompleted;
        
        /// <remarks/>
        public ManageDeviceService() {
            this.Url = "http://licensing-server.example:8888/flexnet/services/ManageDeviceService";
        }
        
        /// <remarks/>
        public event createBaseProductCompletedEventHandler createBaseProductCompleted;
        
        /// <remarks/>
        public event updateBaseProductCompletedEventHandler updateBaseProductCompleted;
        
        /// <remarks/>
        public event deleteBaseProductCompletedEventHandler deleteBaseProductCompleted;
        
        /// <remarks/>
        public event createDeviceCompletedEventHandler createDeviceCompleted;
        
        /// <remarks/>
        public event createTestDeviceCompletedEventHandler createTestDeviceCompleted;
        
        /// <remarks/>
        public event deleteDeviceCompletedEventHandler deleteDeviceCompleted;
        
        /// <remarks/>
        public event updateDeviceCompletedEventHandler updateDeviceCompleted;
        
        /// <remarks/>
        public event generatePrebuiltLicenseCompletedEventHandler generatePrebuiltLicenseCompleted;
        
        /// <remarks/>
        public event getDevicesQueryCompletedEventHandler getDevicesQueryCompleted;
        
        /// <remarks/>
        public event getDeviceCountCompletedEventHandler getDeviceCountCompleted;
        
        /// <remarks/>
        public event linkAddonLineItemsCompletedEventHandler linkAddonLineItemsCompleted;
        
        /// <remarks/>
        public event deleteAddonLineItemsCompletedEventHandler deleteAddonLineItemsCompleted;
        
        /// <remarks/>
        public event incrementAddonLineItemsCompletedEventHandler incrementAddonLineItemsCompleted;
        
        /// <remarks/>
        public event decrementAddonLineItemsCompletedEventHandler decrementAddonLineItemsCompleted;
        
        /// <remarks/>
        public event setDeviceStatusCompletedEventHandler setDeviceStatusCompleted;
        
        /// <remarks/>
        public event generateCapabilityResponseCompletedEventHandler generateCapabilityResponseCompleted;
        
        /// <remarks/>
        public event getUsageSummaryCompletedEventHandler getUsageSummaryCompleted;
        
        /// <remarks/>
        public event getUsageSummaryTimesCompletedEventHandler getUsageSummaryTimesCompleted;
        
        /// <remarks/>
        public event getUsageHistoryCompletedEventHandler getUsageHistoryCompleted;
        
        /// <remarks/>
        public event deleteUsageHistoryCompletedEventHandler deleteUsageHistoryCompleted;
        
        /// <remarks/>
        public event moveDeviceCompletedEventHandler moveDeviceCompleted;
        
        /// <remarks/>
        public event returnHostCompletedEventHandler returnHostCompleted;
        
        /// <remarks/>
        public event obsoleteHostCompletedEventHandler obsoleteHostCompleted;
        
        /// <remarks/>
        public event getDeletedSyncCompletedEventHandler getDeletedSyncCompleted;

		/// <remarks/>
		public event restoreServedClientCompletedEventHandler restoreServedClientCompleted;

		/// <remarks/>
		public event getAutoProvisionedServerCompletedEventHandler getAutoProvisionedServerCompleted;

		/// <remarks/>
		public event generateCloneDetectionReportCompletedEventHandler generateCloneDetectionReportCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createBaseProductResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public baseProductResponseType createBaseProduct([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] [System.Xml.Serialization.XmlArrayItemAttribute("baseProduct", IsNullable=false)] baseProductDataType[] createBaseProductRequest) {
            object[] results = this.Invoke("createBaseProduct", new object[] {
                        createBaseProductRequest});
            return ((baseProductResponseType)(results[0]));
        }

        #region CreateBaseProduct Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BegincreateBaseProduct(baseProductDataType[] createBaseProductRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createBaseProduct", new object[] {
                        createBaseProductRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public baseProductResponseType EndcreateBaseProduct(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((baseProductResponseType)(results[0]));
        }
        #endregion
        #region CreateBaseProduct Non-Blocking Calls
        /// <remarks/>
        public void createBaseProductAsync(baseProductDataType[] createBaseProductRequest) {
            this.createBaseProductAsync(createBaseProductRequest, null);
        }
        
        /// <remarks/>
        public void createBaseProductAsync(baseProductDataType[] createBaseProductRequest, object userState) {
            if ((this.createBaseProductOperationCompleted == null)) {
                this.createBaseProductOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateBaseProductOperationCompleted);
            }
            this.InvokeAsync("createBaseProduct", new object[] {
                        createBaseProductRequest}, this.createBaseProductOperationCompleted, userState);
        }
        
        private void OncreateBaseProductOperationCompleted(object arg) {
            if ((this.createBaseProductCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createBaseProductCompleted(this, new createBaseProductCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("updateBaseProductResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public baseProductResponseType updateBaseProduct([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] [System.Xml.Serialization.XmlArrayItemAttribute("baseProduct", IsNullable=false)] baseProductDataType[] updateBaseProductRequest) {
            object[] results = this.Invoke("updateBaseProduct", new object[] {
                        updateBaseProductRequest});
            return ((baseProductResponseType)(results[0]));
        }
        
        #region UpdateBaseProduct Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BeginupdateBaseProduct(baseProductDataType[] updateBaseProductRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("updateBaseProduct", new object[] {
                        updateBaseProductRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public baseProductResponseType EndupdateBaseProduct(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((baseProductResponseType)(results[0]));
        }
        #endregion

        #region UpdateBaseProduct Non-Blocking Calls
        /// <remarks/>
        public void updateBaseProductAsync(baseProductDataType[] updateBaseProductRequest) {
            this.updateBaseProductAsync(updateBaseProductRequest, null);
        }
        
        /// <remarks/>
        public void updateBaseProductAsync(baseProductDataType[] updateBaseProductRequest, object userState) {
            if ((this.updateBaseProductOperationCompleted == null)) {
                this.updateBaseProductOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateBaseProductOperationCompleted);
            }
            this.InvokeAsync("updateBaseProduct", new object[] {
                        updateBaseProductRequest}, this.updateBaseProductOperationCompleted, userState);
        }
        
        private void OnupdateBaseProductOperationCompleted(object arg) {
            if ((this.updateBaseProductCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateBaseProductCompleted(this, new updateBaseProductCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("deleteBaseProductResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public baseProductResponseType deleteBaseProduct([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] [System.Xml.Serialization.XmlArrayItemAttribute("uniqueId", IsNullable=false)] string[] deleteBaseProductRequest) {
            object[] results = this.Invoke("deleteBaseProduct", new object[] {
                        deleteBaseProductRequest});
            return ((baseProductResponseType)(results[0]));
        }
        
        #region DeleteBaseProduct Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BegindeleteBaseProduct(string[] deleteBaseProductRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deleteBaseProduct", new object[] {
                        deleteBaseProductRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public baseProductResponseType EnddeleteBaseProduct(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((baseProductResponseType)(results[0]));
        }
        #endregion
        #region DeleteBaseProduct  Non-Blocking Calls
        /// <remarks/>
        public void deleteBaseProductAsync(string[] deleteBaseProductRequest) {
            this.deleteBaseProductAsync(deleteBaseProductRequest, null);
        }
        
        /// <remarks/>
        public void deleteBaseProductAsync(string[] deleteBaseProductRequest, object userState) {
            if ((this.deleteBaseProductOperationCompleted == null)) {
                this.deleteBaseProductOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteBaseProductOperationCompleted);
            }
            this.InvokeAsync("deleteBaseProduct", new object[] {
                        deleteBaseProductRequest}, this.deleteBaseProductOperationCompleted, userState);
        }
        
        private void OndeleteBaseProductOperationCompleted(object arg) {
            if ((this.deleteBaseProductCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteBaseProductCompleted(this, new deleteBaseProductCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createDeviceResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public createDevResponseType createDevice([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] [System.Xml.Serialization.XmlArrayItemAttribute("device", IsNullable=false)] deviceDataType[] createDeviceRequest) {
            object[] results = this.Invoke("createDevice", new object[] {
                        createDeviceRequest});
            return ((createDevResponseType)(results[0]));
        }
        
        #region CreateDevice Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BegincreateDevice(deviceDataType[] createDeviceRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createDevice", new object[] {
                        createDeviceRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public createDevResponseType EndcreateDevice(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((createDevResponseType)(results[0]));
        }
        #endregion
        #region CreateDevice Non-Blocking Calls
        /// <remarks/>
        public void createDeviceAsync(deviceDataType[] createDeviceRequest) {
            this.createDeviceAsync(createDeviceRequest, null);
        }
        
        /// <remarks/>
        public void createDeviceAsync(deviceDataType[] createDeviceRequest, object userState) {
            if ((this.createDeviceOperationCompleted == null)) {
                this.createDeviceOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateDeviceOperationCompleted);
            }
            this.InvokeAsync("createDevice", new object[] {
                        createDeviceRequest}, this.createDeviceOperationCompleted, userState);
        }
        
        private void OncreateDeviceOperationCompleted(object arg) {
            if ((this.createDeviceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createDeviceCompleted(this, new createDeviceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createTestDeviceResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public createDevResponseType createTestDevice([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] [System.Xml.Serialization.XmlArrayItemAttribute("device", IsNullable=false)] deviceDataType[] createTestDeviceRequest) {
            object[] results = this.Invoke("createTestDevice", new object[] {
                        createTestDeviceRequest});
            return ((createDevResponseType)(results[0]));
        }
        
        #region CreateTestDevice Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BegincreateTestDevice(deviceDataType[] createTestDeviceRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createTestDevice", new object[] {
                        createTestDeviceRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public createDevResponseType EndcreateTestDevice(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((createDevResponseType)(results[0]));
        }
        #endregion
        #region CreateTestDevice Non-Blocking Calls
        /// <remarks/>
        public void createTestDeviceAsync(deviceDataType[] createTestDeviceRequest) {
            this.createTestDeviceAsync(createTestDeviceRequest, null);
        }
        
        /// <remarks/>
        public void createTestDeviceAsync(deviceDataType[] createTestDeviceRequest, object userState) {
            if ((this.createTestDeviceOperationCompleted == null)) {
                this.createTestDeviceOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateTestDeviceOperationCompleted);
            }
            this.InvokeAsync("createTestDevice", new object[] {
                        createTestDeviceRequest}, this.createTestDeviceOperationCompleted, userState);
        }
        
        private void OncreateTestDeviceOperationCompleted(object arg) {
            if ((this.createTestDeviceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createTestDeviceCompleted(this, new createTestDeviceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("deleteDeviceResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public deleteDeviceResponseType deleteDevice([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)] deviceIdentifier[] deleteDeviceRequest) {
            object[] results = this.Invoke("deleteDevice", new object[] {
                        deleteDeviceRequest});
            return ((deleteDeviceResponseType)(results[0]));
        }
        
        #region DeleteDevice Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BegindeleteDevice(deviceIdentifier[] deleteDeviceRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deleteDevice", new object[] {
                        deleteDeviceRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public deleteDeviceResponseType EnddeleteDevice(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((deleteDeviceResponseType)(results[0]));
        }
        #endregion
        #region DeleteDevice Non-Blocking Calls
        /// <remarks/>
        public void deleteDeviceAsync(deviceIdentifier[] deleteDeviceRequest) {
            this.deleteDeviceAsync(deleteDeviceRequest, null);
        }
        
        /// <remarks/>
        public void deleteDeviceAsync(deviceIdentifier[] deleteDeviceRequest, object userState) {
            if ((this.deleteDeviceOperationCompleted == null)) {
                this.deleteDeviceOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteDeviceOperationCompleted);
            }
            this.InvokeAsync("deleteDevice", new object[] {
                        deleteDeviceRequest}, this.deleteDeviceOperationCompleted, userState);
        }
        
        private void OndeleteDeviceOperationCompleted(object arg) {
            if ((this.deleteDeviceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteDeviceCompleted(this, new deleteDeviceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("updateDeviceResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public updateDevResponseType updateDevice([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] [System.Xml.Serialization.XmlArrayItemAttribute("device", IsNullable=false)] updateDevDataType[] updateDeviceRequest) {
            object[] results = this.Invoke("updateDevice", new object[] {
                        updateDeviceRequest});
            return ((updateDevResponseType)(results[0]));
        }
        
        #region UpdateDevice Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BeginupdateDevice(updateDevDataType[] updateDeviceRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("updateDevice", new object[] {
                        updateDeviceRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public updateDevResponseType EndupdateDevice(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((updateDevResponseType)(results[0]));
        }
        #endregion
        #region UpdateDevice Non-Blocking Calls
        /// <remarks/>
        public void updateDeviceAsync(updateDevDataType[] updateDeviceRequest) {
            this.updateDeviceAsync(updateDeviceRequest, null);
        }
        
        /// <remarks/>
        public void updateDeviceAsync(updateDevDataType[] updateDeviceRequest, object userState) {
            if ((this.updateDeviceOperationCompleted == null)) {
                this.updateDeviceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateDeviceOperationCompleted);
            }
            this.InvokeAsync("updateDevice", new object[] {
                        updateDeviceRequest}, this.updateDeviceOperationCompleted, userState);
        }
        
        private void OnupdateDeviceOperationCompleted(object arg) {
            if ((this.updateDeviceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateDeviceCompleted(this, new updateDeviceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("generatePrebuiltLicenseResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public generatePrebuiltLicenseResponseType generatePrebuiltLicense([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] [System.Xml.Serialization.XmlArrayItemAttribute("requestDataList", IsNullable=false)] generatePrebuiltLicenseDataType[] generatePrebuiltLicenseRequest) {
            object[] results = this.Invoke("generatePrebuiltLicense", new object[] {
                        generatePrebuiltLicenseRequest});
            return ((generatePrebuiltLicenseResponseType)(results[0]));
        }
        
        #region GeneratePrebuiltLicense Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BegingeneratePrebuiltLicense(generatePrebuiltLicenseDataType[] generatePrebuiltLicenseRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("generatePrebuiltLicense", new object[] {
                        generatePrebuiltLicenseRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public generatePrebuiltLicenseResponseType EndgeneratePrebuiltLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((generatePrebuiltLicenseResponseType)(results[0]));
        }
        #endregion
        #region GeneratePrebuiltLicense Non-Blocking Calls
        /// <remarks/>
        public void generatePrebuiltLicenseAsync(generatePrebuiltLicenseDataType[] generatePrebuiltLicenseRequest) {
            this.generatePrebuiltLicenseAsync(generatePrebuiltLicenseRequest, null);
        }
        
        /// <remarks/>
        public void generatePrebuiltLicenseAsync(generatePrebuiltLicenseDataType[] generatePrebuiltLicenseRequest, object userState) {
            if ((this.generatePrebuiltLicenseOperationCompleted == null)) {
                this.generatePrebuiltLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OngeneratePrebuiltLicenseOperationCompleted);
            }
            this.InvokeAsync("generatePrebuiltLicense", new object[] {
                        generatePrebuiltLicenseRequest}, this.generatePrebuiltLicenseOperationCompleted, userState);
        }
        
        private void OngeneratePrebuiltLicenseOperationCompleted(object arg) {
            if ((this.generatePrebuiltLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.generatePrebuiltLicenseCompleted(this, new generatePrebuiltLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getDevicesResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public getDevicesResponseType getDevicesQuery([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] getDevicesRequestType getDevicesRequest) {
            object[] results = this.Invoke("getDevicesQuery", new object[] {
                        getDevicesRequest});
            return ((getDevicesResponseType)(results[0]));
        }
        
        #region GetDevicesQuery Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BegingetDevicesQuery(getDevicesRequestType getDevicesRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getDevicesQuery", new object[] {
                        getDevicesRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getDevicesResponseType EndgetDevicesQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getDevicesResponseType)(results[0]));
        }
        #endregion
        #region GetDevicesQuery Non-Blocking Calls
        /// <remarks/>
        public void getDevicesQueryAsync(getDevicesRequestType getDevicesRequest) {
            this.getDevicesQueryAsync(getDevicesRequest, null);
        }
        
        /// <remarks/>
        public void getDevicesQueryAsync(getDevicesRequestType getDevicesRequest, object userState) {
            if ((this.getDevicesQueryOperationCompleted == null)) {
                this.getDevicesQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDevicesQueryOperationCompleted);
            }
            this.InvokeAsync("getDevicesQuery", new object[] {
                        getDevicesRequest}, this.getDevicesQueryOperationCompleted, userState);
        }
        
        private void OngetDevicesQueryOperationCompleted(object arg) {
            if ((this.getDevicesQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDevicesQueryCompleted(this, new getDevicesQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getDeviceCountResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public getDeviceCountResponseType getDeviceCount([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] getDevicesCountRequestType getDeviceCountRequest) {
            object[] results = this.Invoke("getDeviceCount", new object[] {
                        getDeviceCountRequest});
            return ((getDeviceCountResponseType)(results[0]));
        }
        
        #region GetDeviceCount Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BegingetDeviceCount(getDevicesCountRequestType getDeviceCountRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getDeviceCount", new object[] {
                        getDeviceCountRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getDeviceCountResponseType EndgetDeviceCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getDeviceCountResponseType)(results[0]));
        }
        #endregion
        #region GetDeviceCount Non-Blocking Calls
        /// <remarks/>
        public void getDeviceCountAsync(getDevicesCountRequestType getDeviceCountRequest) {
            this.getDeviceCountAsync(getDeviceCountRequest, null);
        }
        
        /// <remarks/>
        public void getDeviceCountAsync(getDevicesCountRequestType getDeviceCountRequest, object userState) {
            if ((this.getDeviceCountOperationCompleted == null)) {
                this.getDeviceCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDeviceCountOperationCompleted);
            }
            this.InvokeAsync("getDeviceCount", new object[] {
                        getDeviceCountRequest}, this.getDeviceCountOperationCompleted, userState);
        }
        
        private void OngetDeviceCountOperationCompleted(object arg) {
            if ((this.getDeviceCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDeviceCountCompleted(this, new getDeviceCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("linkAddonLineItemsResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public linkAddonLineItemsResponseType linkAddonLineItems([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] [System.Xml.Serialization.XmlArrayItemAttribute("requestList", IsNullable=false)] linkAddonLineItemDataType[] linkAddonLineItemsRequest) {
            object[] results = this.Invoke("linkAddonLineItems", new object[] {
                        linkAddonLineItemsRequest});
            return ((linkAddonLineItemsResponseType)(results[0]));
        }
        
        #region LinkAddonLineItems Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BeginlinkAddonLineItems(linkAddonLineItemDataType[] linkAddonLineItemsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("linkAddonLineItems", new object[] {
                        linkAddonLineItemsRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public linkAddonLineItemsResponseType EndlinkAddonLineItems(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((linkAddonLineItemsResponseType)(results[0]));
        }
        #endregion
        #region LinkAddonLineItems Non-Blocking Calls
        /// <remarks/>
        public void linkAddonLineItemsAsync(linkAddonLineItemDataType[] linkAddonLineItemsRequest) {
            this.linkAddonLineItemsAsync(linkAddonLineItemsRequest, null);
        }
        
        /// <remarks/>
        public void linkAddonLineItemsAsync(linkAddonLineItemDataType[] linkAddonLineItemsRequest, object userState) {
            if ((this.linkAddonLineItemsOperationCompleted == null)) {
                this.linkAddonLineItemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnlinkAddonLineItemsOperationCompleted);
            }
            this.InvokeAsync("linkAddonLineItems", new object[] {
                        linkAddonLineItemsRequest}, this.linkAddonLineItemsOperationCompleted, userState);
        }
        
        private void OnlinkAddonLineItemsOperationCompleted(object arg) {
            if ((this.linkAddonLineItemsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.linkAddonLineItemsCompleted(this, new linkAddonLineItemsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("deleteAddonLineItemsResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public deleteAddonLineItemsResponseType deleteAddonLineItems([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] [System.Xml.Serialization.XmlArrayItemAttribute("requestList", IsNullable=false)] deleteAddonLineItemDataType[] deleteAddonLineItemsRequest) {
            object[] results = this.Invoke("deleteAddonLineItems", new object[] {
                        deleteAddonLineItemsRequest});
            return ((deleteAddonLineItemsResponseType)(results[0]));
        }
        
        #region DeleteAddonLineItems Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BegindeleteAddonLineItems(deleteAddonLineItemDataType[] deleteAddonLineItemsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deleteAddonLineItems", new object[] {
                        deleteAddonLineItemsRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public deleteAddonLineItemsResponseType EnddeleteAddonLineItems(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((deleteAddonLineItemsResponseType)(results[0]));
        }
        #endregion
        #region DeleteAddonLineItems Non-Blocking Calls
        /// <remarks/>
        public void deleteAddonLineItemsAsync(deleteAddonLineItemDataType[] deleteAddonLineItemsRequest) {
            this.deleteAddonLineItemsAsync(deleteAddonLineItemsRequest, null);
        }
        
        /// <remarks/>
        public void deleteAddonLineItemsAsync(deleteAddonLineItemDataType[] deleteAddonLineItemsRequest, object userState) {
            if ((this.deleteAddonLineItemsOperationCompleted == null)) {
                this.deleteAddonLineItemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteAddonLineItemsOperationCompleted);
            }
            this.InvokeAsync("deleteAddonLineItems", new object[] {
                        deleteAddonLineItemsRequest}, this.deleteAddonLineItemsOperationCompleted, userState);
        }
        
        private void OndeleteAddonLineItemsOperationCompleted(object arg) {
            if ((this.deleteAddonLineItemsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteAddonLineItemsCompleted(this, new deleteAddonLineItemsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("incrementAddonLineItemsResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public linkAddonLineItemsResponseType incrementAddonLineItems([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] [System.Xml.Serialization.XmlArrayItemAttribute("requestList", IsNullable=false)] linkAddonLineItemDataType[] incrementAddonLineItemsRequest) {
            object[] results = this.Invoke("incrementAddonLineItems", new object[] {
                        incrementAddonLineItemsRequest});
            return ((linkAddonLineItemsResponseType)(results[0]));
        }
        
        #region IncrementAddonLineItems Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BeginincrementAddonLineItems(linkAddonLineItemDataType[] incrementAddonLineItemsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("incrementAddonLineItems", new object[] {
                        incrementAddonLineItemsRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public linkAddonLineItemsResponseType EndincrementAddonLineItems(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((linkAddonLineItemsResponseType)(results[0]));
        }
        #endregion
        #region IncrementAddonLineItems Non-Blocking Calls
        /// <remarks/>
        public void incrementAddonLineItemsAsync(linkAddonLineItemDataType[] incrementAddonLineItemsRequest) {
            this.incrementAddonLineItemsAsync(incrementAddonLineItemsRequest, null);
        }
        
        /// <remarks/>
        public void incrementAddonLineItemsAsync(linkAddonLineItemDataType[] incrementAddonLineItemsRequest, object userState) {
            if ((this.incrementAddonLineItemsOperationCompleted == null)) {
                this.incrementAddonLineItemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnincrementAddonLineItemsOperationCompleted);
            }
            this.InvokeAsync("incrementAddonLineItems", new object[] {
                        incrementAddonLineItemsRequest}, this.incrementAddonLineItemsOperationCompleted, userState);
        }
        
        private void OnincrementAddonLineItemsOperationCompleted(object arg) {
            if ((this.incrementAddonLineItemsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.incrementAddonLineItemsCompleted(this, new incrementAddonLineItemsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("decrementAddonLineItemsResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public linkAddonLineItemsResponseType decrementAddonLineItems([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] [System.Xml.Serialization.XmlArrayItemAttribute("requestList", IsNullable=false)] linkAddonLineItemDataType[] decrementAddonLineItemsRequest) {
            object[] results = this.Invoke("decrementAddonLineItems", new object[] {
                        decrementAddonLineItemsRequest});
            return ((linkAddonLineItemsResponseType)(results[0]));
        }
        
        #region DecrementAddonLineItems Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BegindecrementAddonLineItems(linkAddonLineItemDataType[] decrementAddonLineItemsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("decrementAddonLineItems", new object[] {
                        decrementAddonLineItemsRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public linkAddonLineItemsResponseType EnddecrementAddonLineItems(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((linkAddonLineItemsResponseType)(results[0]));
        }
        #endregion
        #region DecrementAddonLineItems Non-Blocking Calls
        /// <remarks/>
        public void decrementAddonLineItemsAsync(linkAddonLineItemDataType[] decrementAddonLineItemsRequest) {
            this.decrementAddonLineItemsAsync(decrementAddonLineItemsRequest, null);
        }
        
        /// <remarks/>
        public void decrementAddonLineItemsAsync(linkAddonLineItemDataType[] decrementAddonLineItemsRequest, object userState) {
            if ((this.decrementAddonLineItemsOperationCompleted == null)) {
                this.decrementAddonLineItemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OndecrementAddonLineItemsOperationCompleted);
            }
            this.InvokeAsync("decrementAddonLineItems", new object[] {
                        decrementAddonLineItemsRequest}, this.decrementAddonLineItemsOperationCompleted, userState);
        }
        
        private void OndecrementAddonLineItemsOperationCompleted(object arg) {
            if ((this.decrementAddonLineItemsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.decrementAddonLineItemsCompleted(this, new decrementAddonLineItemsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("setDeviceStatusResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public setDeviceStatusResponseType setDeviceStatus([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] [System.Xml.Serialization.XmlArrayItemAttribute("devices", IsNullable=false)] setDeviceStatusType[] setDeviceStatusRequest) {
            object[] results = this.Invoke("setDeviceStatus", new object[] {
                        setDeviceStatusRequest});
            return ((setDeviceStatusResponseType)(results[0]));
        }
        
        #region SetDeviceStatus Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BeginsetDeviceStatus(setDeviceStatusType[] setDeviceStatusRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("setDeviceStatus", new object[] {
                        setDeviceStatusRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public setDeviceStatusResponseType EndsetDeviceStatus(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((setDeviceStatusResponseType)(results[0]));
        }
        #endregion
        #region SetDeviceStatus Non-Blocking Calls
        /// <remarks/>
        public void setDeviceStatusAsync(setDeviceStatusType[] setDeviceStatusRequest) {
            this.setDeviceStatusAsync(setDeviceStatusRequest, null);
        }
        
        /// <remarks/>
        public void setDeviceStatusAsync(setDeviceStatusType[] setDeviceStatusRequest, object userState) {
            if ((this.setDeviceStatusOperationCompleted == null)) {
                this.setDeviceStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetDeviceStatusOperationCompleted);
            }
            this.InvokeAsync("setDeviceStatus", new object[] {
                        setDeviceStatusRequest}, this.setDeviceStatusOperationCompleted, userState);
        }
        
        private void OnsetDeviceStatusOperationCompleted(object arg) {
            if ((this.setDeviceStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setDeviceStatusCompleted(this, new setDeviceStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("generateCapabilityResponseResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public generateCapabilityResponseResponseType generateCapabilityResponse([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] generateCapabilityResponseRequestType generateCapabilityResponseRequest) {
            object[] results = this.Invoke("generateCapabilityResponse", new object[] {
                        generateCapabilityResponseRequest});
            return ((generateCapabilityResponseResponseType)(results[0]));
        }
        
        #region GenerateCapabilityResponse Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BegingenerateCapabilityResponse(generateCapabilityResponseRequestType generateCapabilityResponseRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("generateCapabilityResponse", new object[] {
                        generateCapabilityResponseRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public generateCapabilityResponseResponseType EndgenerateCapabilityResponse(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((generateCapabilityResponseResponseType)(results[0]));
        }
        #endregion
        #region GenerateCapabilityResponse Non-Blocking Calls
        /// <remarks/>
        public void generateCapabilityResponseAsync(generateCapabilityResponseRequestType generateCapabilityResponseRequest) {
            this.generateCapabilityResponseAsync(generateCapabilityResponseRequest, null);
        }
        
        /// <remarks/>
        public void generateCapabilityResponseAsync(generateCapabilityResponseRequestType generateCapabilityResponseRequest, object userState) {
            if ((this.generateCapabilityResponseOperationCompleted == null)) {
                this.generateCapabilityResponseOperationCompleted = new System.Threading.SendOrPostCallback(this.OngenerateCapabilityResponseOperationCompleted);
            }
            this.InvokeAsync("generateCapabilityResponse", new object[] {
                        generateCapabilityResponseRequest}, this.generateCapabilityResponseOperationCompleted, userState);
        }
        
        private void OngenerateCapabilityResponseOperationCompleted(object arg) {
            if ((this.generateCapabilityResponseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.generateCapabilityResponseCompleted(this, new generateCapabilityResponseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getUsageSummaryResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public getUsageSummaryResponseType getUsageSummary([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] getUsageSummaryRequestType getUsageSummaryRequest) {
            object[] results = this.Invoke("getUsageSummary", new object[] {
                        getUsageSummaryRequest});
            return ((getUsageSummaryResponseType)(results[0]));
        }
        
        #region GetUsageSummary Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BegingetUsageSummary(getUsageSummaryRequestType getUsageSummaryRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getUsageSummary", new object[] {
                        getUsageSummaryRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getUsageSummaryResponseType EndgetUsageSummary(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getUsageSummaryResponseType)(results[0]));
        }
        #endregion
        #region GetUsageSummary Non-Blocking Calls
        /// <remarks/>
        public void getUsageSummaryAsync(getUsageSummaryRequestType getUsageSummaryRequest) {
            this.getUsageSummaryAsync(getUsageSummaryRequest, null);
        }
        
        /// <remarks/>
        public void getUsageSummaryAsync(getUsageSummaryRequestType getUsageSummaryRequest, object userState) {
            if ((this.getUsageSummaryOperationCompleted == null)) {
                this.getUsageSummaryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetUsageSummaryOperationCompleted);
            }
            this.InvokeAsync("getUsageSummary", new object[] {
                        getUsageSummaryRequest}, this.getUsageSummaryOperationCompleted, userState);
        }
        
        private void OngetUsageSummaryOperationCompleted(object arg) {
            if ((this.getUsageSummaryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getUsageSummaryCompleted(this, new getUsageSummaryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getUsageSummaryTimesResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public getUsageSummaryTimesResponseType getUsageSummaryTimes([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] getUsageSummaryTimesRequestType getUsageSummaryTimesRequest) {
            object[] results = this.Invoke("getUsageSummaryTimes", new object[] {
                        getUsageSummaryTimesRequest});
            return ((getUsageSummaryTimesResponseType)(results[0]));
        }
        #region GetUsageSummaryTimes Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BegingetUsageSummaryTimes(getUsageSummaryTimesRequestType getUsageSummaryTimesRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getUsageSummaryTimes", new object[] {
                        getUsageSummaryTimesRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getUsageSummaryTimesResponseType EndgetUsageSummaryTimes(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getUsageSummaryTimesResponseType)(results[0]));
        }
        #endregion

        #region GetUsageSummaryTimes Non-Blocking Calls
        /// <remarks/>
        public void getUsageSummaryTimesAsync(getUsageSummaryTimesRequestType getUsageSummaryTimesRequest) {
            this.getUsageSummaryTimesAsync(getUsageSummaryTimesRequest, null);
        }
        
        /// <remarks/>
        public void getUsageSummaryTimesAsync(getUsageSummaryTimesRequestType getUsageSummaryTimesRequest, object userState) {
            if ((this.getUsageSummaryTimesOperationCompleted == null)) {
                this.getUsageSummaryTimesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetUsageSummaryTimesOperationCompleted);
            }
            this.InvokeAsync("getUsageSummaryTimes", new object[] {
                        getUsageSummaryTimesRequest}, this.getUsageSummaryTimesOperationCompleted, userState);
        }
        
        private void OngetUsageSummaryTimesOperationCompleted(object arg) {
            if ((this.getUsageSummaryTimesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getUsageSummaryTimesCompleted(this, new getUsageSummaryTimesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getUsageHistoryResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public getUsageHistoryResponseType getUsageHistory([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] getUsageHistoryRequestType getUsageHistoryRequest) {
            object[] results = this.Invoke("getUsageHistory", new object[] {
                        getUsageHistoryRequest});
            return ((getUsageHistoryResponseType)(results[0]));
        }
        
        #region GetUsageHistory Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BegingetUsageHistory(getUsageHistoryRequestType getUsageHistoryRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getUsageHistory", new object[] {
                        getUsageHistoryRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getUsageHistoryResponseType EndgetUsageHistory(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getUsageHistoryResponseType)(results[0]));
        }
        #endregion
        #region GetUsageHistory Non-Blocking Calls
        /// <remarks/>
        public void getUsageHistoryAsync(getUsageHistoryRequestType getUsageHistoryRequest) {
            this.getUsageHistoryAsync(getUsageHistoryRequest, null);
        }
        
        /// <remarks/>
        public void getUsageHistoryAsync(getUsageHistoryRequestType getUsageHistoryRequest, object userState) {
            if ((this.getUsageHistoryOperationCompleted == null)) {
                this.getUsageHistoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetUsageHistoryOperationCompleted);
            }
            this.InvokeAsync("getUsageHistory", new object[] {
                        getUsageHistoryRequest}, this.getUsageHistoryOperationCompleted, userState);
        }
        
        private void OngetUsageHistoryOperationCompleted(object arg) {
            if ((this.getUsageHistoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getUsageHistoryCompleted(this, new getUsageHistoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("deleteUsageHistoryResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public deleteUsageHistoryResponseType deleteUsageHistory([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] deleteUsageHistoryRequestType deleteUsageHistoryRequest) {
            object[] results = this.Invoke("deleteUsageHistory", new object[] {
                        deleteUsageHistoryRequest});
            return ((deleteUsageHistoryResponseType)(results[0]));
        }
        
        #region DeleteUsageHistory Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BegindeleteUsageHistory(deleteUsageHistoryRequestType deleteUsageHistoryRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deleteUsageHistory", new object[] {
                        deleteUsageHistoryRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public deleteUsageHistoryResponseType EnddeleteUsageHistory(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((deleteUsageHistoryResponseType)(results[0]));
        }
        #endregion
        #region DeleteUsageHistory Non-Blocking Calls
        /// <remarks/>
        public void deleteUsageHistoryAsync(deleteUsageHistoryRequestType deleteUsageHistoryRequest) {
            this.deleteUsageHistoryAsync(deleteUsageHistoryRequest, null);
        }
        
        /// <remarks/>
        public void deleteUsageHistoryAsync(deleteUsageHistoryRequestType deleteUsageHistoryRequest, object userState) {
            if ((this.deleteUsageHistoryOperationCompleted == null)) {
                this.deleteUsageHistoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteUsageHistoryOperationCompleted);
            }
            this.InvokeAsync("deleteUsageHistory", new object[] {
                        deleteUsageHistoryRequest}, this.deleteUsageHistoryOperationCompleted, userState);
        }
        
        private void OndeleteUsageHistoryOperationCompleted(object arg) {
            if ((this.deleteUsageHistoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteUsageHistoryCompleted(this, new deleteUsageHistoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("moveDeviceResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public moveDeviceResponseType moveDevice([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] moveDeviceRequestType moveDeviceRequest) {
            object[] results = this.Invoke("moveDevice", new object[] {
                        moveDeviceRequest});
            return ((moveDeviceResponseType)(results[0]));
        }
        
        #region MoveDevice Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BeginmoveDevice(moveDeviceRequestType moveDeviceRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("moveDevice", new object[] {
                        moveDeviceRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public moveDeviceResponseType EndmoveDevice(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((moveDeviceResponseType)(results[0]));
        }
        #endregion
        #region MoveDevice Non-Blocking Calls
        /// <remarks/>
        public void moveDeviceAsync(moveDeviceRequestType moveDeviceRequest) {
            this.moveDeviceAsync(moveDeviceRequest, null);
        }
        
        /// <remarks/>
        public void moveDeviceAsync(moveDeviceRequestType moveDeviceRequest, object userState) {
            if ((this.moveDeviceOperationCompleted == null)) {
                this.moveDeviceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnmoveDeviceOperationCompleted);
            }
            this.InvokeAsync("moveDevice", new object[] {
                        moveDeviceRequest}, this.moveDeviceOperationCompleted, userState);
        }
        
        private void OnmoveDeviceOperationCompleted(object arg) {
            if ((this.moveDeviceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.moveDeviceCompleted(this, new moveDeviceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("returnHostResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public returnHostResponseType returnHost([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] [System.Xml.Serialization.XmlArrayItemAttribute("returnHosts", IsNullable=false)] returnHostType[] returnHostRequest) {
            object[] results = this.Invoke("returnHost", new object[] {
                        returnHostRequest});
            return ((returnHostResponseType)(results[0]));
        }
        
        #region ReturnHost Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BeginreturnHost(returnHostType[] returnHostRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("returnHost", new object[] {
                        returnHostRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public returnHostResponseType EndreturnHost(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((returnHostResponseType)(results[0]));
        }
        #endregion

        #region ReturnHost Non-Blocking Calls
        /// <remarks/>
        public void returnHostAsync(returnHostType[] returnHostRequest) {
            this.returnHostAsync(returnHostRequest, null);
        }
        
        /// <remarks/>
        public void returnHostAsync(returnHostType[] returnHostRequest, object userState) {
            if ((this.returnHostOperationCompleted == null)) {
                this.returnHostOperationCompleted = new System.Threading.SendOrPostCallback(this.OnreturnHostOperationCompleted);
            }
            this.InvokeAsync("returnHost", new object[] {
                        returnHostRequest}, this.returnHostOperationCompleted, userState);
        }
        
        private void OnreturnHostOperationCompleted(object arg) {
            if ((this.returnHostCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.returnHostCompleted(this, new returnHostCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("obsoleteHostResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public obsoleteHostResponseType obsoleteHost([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] [System.Xml.Serialization.XmlArrayItemAttribute("host", IsNullable=false)] obsoleteHostType[] obsoleteHostRequest) {
            object[] results = this.Invoke("obsoleteHost", new object[] {
                        obsoleteHostRequest});
            return ((obsoleteHostResponseType)(results[0]));
        }
        
        #region ObsoleteHost Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BeginobsoleteHost(obsoleteHostType[] obsoleteHostRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("obsoleteHost", new object[] {
                        obsoleteHostRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public obsoleteHostResponseType EndobsoleteHost(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((obsoleteHostResponseType)(results[0]));
        }
        #endregion
        #region ObsoleteHost Non-Blocking Calls
        /// <remarks/>
        public void obsoleteHostAsync(obsoleteHostType[] obsoleteHostRequest) {
            this.obsoleteHostAsync(obsoleteHostRequest, null);
        }
        
        /// <remarks/>
        public void obsoleteHostAsync(obsoleteHostType[] obsoleteHostRequest, object userState) {
            if ((this.obsoleteHostOperationCompleted == null)) {
                this.obsoleteHostOperationCompleted = new System.Threading.SendOrPostCallback(this.OnobsoleteHostOperationCompleted);
            }
            this.InvokeAsync("obsoleteHost", new object[] {
                        obsoleteHostRequest}, this.obsoleteHostOperationCompleted, userState);
        }
        
        private void OnobsoleteHostOperationCompleted(object arg) {
            if ((this.obsoleteHostCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.obsoleteHostCompleted(this, new obsoleteHostCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getDeletedSyncResponse", Namespace="urn:com.macrovision:flexnet/opsembedded")]
        public getDeletedSyncResponseType getDeletedSync([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/opsembedded")] getDeletedSyncRequestType getDeletedSyncRequest) {
            object[] results = this.Invoke("getDeletedSync", new object[] {
                        getDeletedSyncRequest});
            return ((getDeletedSyncResponseType)(results[0]));
        }
        
        #region GetDeletedSync Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BegingetDeletedSync(getDeletedSyncRequestType getDeletedSyncRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getDeletedSync", new object[] {
                        getDeletedSyncRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getDeletedSyncResponseType EndgetDeletedSync(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getDeletedSyncResponseType)(results[0]));
        }
        #endregion
        #region GetDeletedSync Non-Blocking Calls
        /// <remarks/>
        public void getDeletedSyncAsync(getDeletedSyncRequestType getDeletedSyncRequest) {
            this.getDeletedSyncAsync(getDeletedSyncRequest, null);
        }
        
        /// <remarks/>
        public void getDeletedSyncAsync(getDeletedSyncRequestType getDeletedSyncRequest, object userState) {
            if ((this.getDeletedSyncOperationCompleted == null)) {
                this.getDeletedSyncOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDeletedSyncOperationCompleted);
            }
            this.InvokeAsync("getDeletedSync", new object[] {
                        getDeletedSyncRequest}, this.getDeletedSyncOperationCompleted, userState);
        }
        
        private void OngetDeletedSyncOperationCompleted(object arg) {
            if ((this.getDeletedSyncCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDeletedSyncCompleted(this, new getDeletedSyncCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
		}
		#endregion
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElementAttribute("restoreServedClientResponse", Namespace = "urn:com.macrovision:flexnet/opsembedded")]
		public restoreServedClientResponseType restoreServedClient([System.Xml.Serialization.XmlElementAttribute(Namespace = "urn:com.macrovision:flexnet/opsembedded")] restoreServedClientRequestType restoreServedClientRequest) {
			object[] results = this.Invoke("restoreServedClient", new object[] {
						restoreServedClientRequest});
			return ((restoreServedClientResponseType)(results[0]));
        }
        
        #region RestoreServedClient Blocking Calls
        /// <remarks/>
        public System.IAsyncResult BeginrestoreServedClient(restoreServedClientRequestType restoreServedClientRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("restoreServedClient", new object[] {
                        restoreServedClientRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public restoreServedClientResponseType EndrestoreServedClient(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((restoreServedClientResponseType)(results[0]));
        }
        #endregion
        #region RestoreServedClient Non-Blocking Calls
        /// <remarks/>
        public void restoreServedClientAsync(restoreServedClientRequestType restoreServedClientRequest) {
            this.restoreServedClientAsync(restoreServedClientRequest, null);
        }
        
        /// <remarks/>
        public void restoreServedClientAsync(restoreServedClientRequestType restoreServedClientRequest, object userState) {
            if ((this.restoreServedClientOperationCompleted == null)) {
                this.restoreServedClientOperationCompleted = new System.Threading.SendOrPostCallback(this.OnrestoreServedClientOperationCompleted);
            }
            this.InvokeAsync("restoreServedClient", new object[] {
                        restoreServedClientRequest}, this.restoreServedClientOperationCompleted, userState);
        }
        
        private void OnrestoreServedClientOperationCompleted(object arg) {
            if ((this.restoreServedClientCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.restoreServedClientCompleted(this, new restoreServedClientCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElementAttribute("getAutoProvisionedServerResponse", Namespace = "urn:com.macrovision:flexnet/opsembedded")]
		public getAutoProvisionedServerResponse getAutoProvisionedServer([System.Xml.Serialization.XmlElementAttribute(Namespace = "urn:com.macrovision:flexnet/opsembedded")] getAutoProvisionedServerRequest getAutoProvisionedServerRequest) {
			object[] results = this.Invoke("getAutoProvisionedServer", new object[] {
						getAutoProvisionedServerRequest});
			return ((getAutoProvisionedServerResponse)(results[0]));
		}

		#region GetAutoProvisionedServer Blocking Calls
		/// <remarks/>
		public System.IAsyncResult BegingetAutoProvisionedServer(getAutoProvisionedServerRequest getAutoProvisionedServerRequest, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("getAutoProvisionedServer", new object[] {
						getAutoProvisionedServerRequest}, callback, asyncState);
		}

		/// <remarks/>
		public getAutoProvisionedServerResponse EndgetAutoProvisionedServer(System.IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return ((getAutoProvisionedServerResponse)(results[0]));
		}
		#endregion
		#region GetAutoProvisionedServer Non-Blocking Calls
		/// <remarks/>
		public void getAutoProvisionedServerAsync(getAutoProvisionedServerRequest getAutoProvisionedServerRequest) {
			this.getAutoProvisionedServerAsync(getAutoProvisionedServerRequest, null);
		}

		/// <remarks/>
		public void getAutoProvisionedServerAsync(getAutoProvisionedServerRequest getAutoProvisionedServerRequest, object userState) {
			if ((this.getAutoProvisionedServerOperationCompleted == null))
			{
				this.getAutoProvisionedServerOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetAutoProvisionedServerOperationCompleted);
			}
			this.InvokeAsync("getAutoProvisionedServer", new object[] {
						getAutoProvisionedServerRequest}, this.getAutoProvisionedServerOperationCompleted, userState);
		}

		private void OngetAutoProvisionedServerOperationCompleted(object arg) {
			if ((this.getAutoProvisionedServerCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.getAutoProvisionedServerCompleted(this, new getAutoProvisionedServerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		#endregion

		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Bare)]
		[return: System.Xml.Serialization.XmlElementAttribute("generateCloneDetectionReportResponse", Namespace = "urn:com.macrovision:flexnet/opsembedded")]
		public generateCloneDetectionReportResponse generateCloneDetectionReport([System.Xml.Serialization.XmlElementAttribute(Namespace = "urn:com.macrovision:flexnet/opsembedded")] generateCloneDetectionReportRequest generateCloneDetectionReportRequest) {
			object[] results = this.Invoke("generateCloneDetectionReport", new object[] {
						generateCloneDetectionReportRequest});
			return ((generateCloneDetectionReportResponse)(results[0]));
		}

		#region GenerateCloneDetectionReport Blocking Calls
		/// <remarks/>
		public System.IAsyncResult BegingenerateCloneDetectionReport(generateCloneDetectionReportRequest generateCloneDetectionReportRequest, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("generateCloneDetectionReport", new object[] {
						generateCloneDetectionReportRequest}, callback, asyncState);
		}

		/// <remarks/>
		public generateCloneDetectionReportResponse EndgenerateCloneDetectionReport(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((generateCloneDetectionReportResponse)(results[0]));
		}
		#endregion
        #region GenerateCloneDetectionReport Non-Blocking Calls
        /// <remarks/>
        public void generateCloneDetectionReportAsync(generateCloneDetectionReportRequest generateCloneDetectionReportRequest) {
            this.generateCloneDetectionReportAsync(generateCloneDetectionReportRequest, null);
        }
        
        /// <remarks/>
		public void generateCloneDetectionReportAsync(generateCloneDetectionReportRequest generateCloneDetectionReportRequest, object userState) {
			if ((this.generateCloneDetectionReportOperationCompleted == null)) {
				this.generateCloneDetectionReportOperationCompleted = new System.Threading.SendOrPostCallback(this.OngenerateCloneDetectionReportOperationCompleted);
			}
			this.InvokeAsync("generateCloneDetectionReport", new object[] {
						generateCloneDetectionReportRequest}, this.generateCloneDetectionReportOperationCompleted, userState);
		}

		private void OngenerateCloneDetectionReportOperationCompleted(object arg) {
			if ((this.generateCloneDetectionReportCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.generateCloneDetectionReportCompleted(this, new generateCloneDetectionReportCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		#endregion
		public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }

        public string GetWRStr(System.Uri uri)
        {
            return GetWebRequest(uri).Headers.ToString();
        }

        public System.Net.WebRequest GetWR(System.Uri uri)
        {
            return GetWebRequest(uri);
        }

        protected override System.Net.WebRequest GetWebRequest(Uri uri)
        {
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest) base.GetWebRequest(uri);
            
            if (this.PreAuthenticate)
            {
                System.Net.NetworkCredential nc = this.Credentials.GetCredential(uri, "Basic");

                if (nc != null)
                {
                    System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();

                    byte[] toEncodeAsBytes
                          = encoding.GetBytes(nc.UserName + ":" + nc.Password);
                    request.Headers["Authorization"] = "Basic " + System.Convert.ToBase64String(toEncodeAsBytes);

                }
                else
                {
                    throw new System.ApplicationException("No network credentials");
                }

            }
            return request;        
        }
    }
}

#pragma warning restore 1591
