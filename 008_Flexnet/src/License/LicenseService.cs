#pragma warning disable 1591

namespace Flexnet.License {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="LicenseServiceSoapBinding", Namespace="urn:com.macrovision:flexnet/operations")]
    public class LicenseService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback getFulfillmentCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback getFulfillmentsQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback getFulfillmentPropertiesQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback rehostLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback returnLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback repairLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback emergencyLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback publisherErrorLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback stopGapLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback getFulfillmentAttributesFromModelOperationCompleted;
        
        private System.Threading.SendOrPostCallback getHostAttributesFromLicenseTechnologyOperationCompleted;
        
        private System.Threading.SendOrPostCallback verifyCreateLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback createLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback activateShortCodeOperationCompleted;
        
        private System.Threading.SendOrPostCallback repairShortCodeOperationCompleted;
        
        private System.Threading.SendOrPostCallback returnShortCodeOperationCompleted;
        
        private System.Threading.SendOrPostCallback emailLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback consolidateFulfillmentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getConsolidatedFulfillmentCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback getConsolidatedFulfillmentsQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback getFulfillmentAttributesForBatchActivationOperationCompleted;
        
        private System.Threading.SendOrPostCallback createLicensesAsBatchOperationCompleted;
        
        private System.Threading.SendOrPostCallback createLicensesAsBatchAndConsolidateOperationCompleted;
        
        private System.Threading.SendOrPostCallback emailConsolidatedLicensesOperationCompleted;
        
        private System.Threading.SendOrPostCallback manualActivationOperationCompleted;
        
        private System.Threading.SendOrPostCallback manualRepairOperationCompleted;
        
        private System.Threading.SendOrPostCallback manualReturnOperationCompleted;
        
        private System.Threading.SendOrPostCallback getFulfillmentHistoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback createChildLineItemFulfillmentOperationCompleted;
        
        private System.Threading.SendOrPostCallback upgradeFulfillmentOperationCompleted;
        
        private System.Threading.SendOrPostCallback upsellFulfillmentOperationCompleted;
        
        private System.Threading.SendOrPostCallback renewFulfillmentOperationCompleted;
        
        private System.Threading.SendOrPostCallback setLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback deleteOnholdFulfillmentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback offlineFNPTrustedStorageActivationOperationCompleted;
        
        private System.Threading.SendOrPostCallback transferHostOperationCompleted;
        
        /// <remarks/>
        public LicenseService() {
            this.Url = "http://licensing.example/flexnet/services/LicenseService";
        }

		/// <remarks/>
        public event getFulfillmentCountCompletedEventHandler getFulfillmentCountCompleted;
        
        /// <remarks/>
        public event getFulfillmentsQueryCompletedEventHandler getFulfillmentsQueryCompleted;
        
        /// <remarks/>
        public event getFulfillmentPropertiesQueryCompletedEventHandler getFulfillmentPropertiesQueryCompleted;
        
        /// <remarks/>
        public event rehostLicenseCompletedEventHandler rehostLicenseCompleted;
        
        /// <remarks/>
        public event returnLicenseCompletedEventHandler returnLicenseCompleted;
        
        /// <remarks/>
        public event repairLicenseCompletedEventHandler repairLicenseCompleted;
        
        /// <remarks/>
        public event emergencyLicenseCompletedEventHandler emergencyLicenseCompleted;
        
        /// <remarks/>
        public event publisherErrorLicenseCompletedEventHandler publisherErrorLicenseCompleted;
        
        /// <remarks/>
        public event stopGapLicenseCompletedEventHandler stopGapLicenseCompleted;
        
        /// <remarks/>
        public event getFulfillmentAttributesFromModelCompletedEventHandler getFulfillmentAttributesFromModelCompleted;
        
        /// <remarks/>
        public event getHostAttributesFromLicenseTechnologyCompletedEventHandler getHostAttributesFromLicenseTechnologyCompleted;
        
        /// <remarks/>
        public event verifyCreateLicenseCompletedEventHandler verifyCreateLicenseCompleted;
        
        /// <remarks/>
        public event createLicenseCompletedEventHandler createLicenseCompleted;
        
        /// <remarks/>
        public event activateShortCodeCompletedEventHandler activateShortCodeCompleted;

        /// <remarks/>
        public event repairShortCodeCompletedEventHandler repairShortCodeCompleted;
        
        /// <remarks/>
        public event returnShortCodeCompletedEventHandler returnShortCodeCompleted;
        
        /// <remarks/>
        public event emailLicenseCompletedEventHandler emailLicenseCompleted;
        
        /// <remarks/>
        public event consolidateFulfillmentsCompletedEventHandler consolidateFulfillmentsCompleted;
        
        /// <remarks/>
        public event getConsolidatedFulfillmentCountCompletedEventHandler getConsolidatedFulfillmentCountCompleted;
        
        /// <remarks/>
        public event getConsolidatedFulfillmentsQueryCompletedEventHandler getConsolidatedFulfillmentsQueryCompleted;
        
        /// <remarks/>
        public event getFulfillmentAttributesForBatchActivationCompletedEventHandler getFulfillmentAttributesForBatchActivationCompleted;
        
        /// <remarks/>
        public event createLicensesAsBatchCompletedEventHandler createLicensesAsBatchCompleted;
        
        /// <remarks/>
        public event createLicensesAsBatchAndConsolidateCompletedEventHandler createLicensesAsBatchAndConsolidateCompleted;
        
        /// <remarks/>
        public event emailConsolidatedLicensesCompletedEventHandler emailConsolidatedLicensesCompleted;
        
        /// <remarks/>
        public event manualActivationCompletedEventHandler manualActivationCompleted;
        
        /// <remarks/>
        public event manualRepairCompletedEventHandler manualRepairCompleted;
        
        /// <remarks/>
        public event manualReturnCompletedEventHandler manualReturnCompleted;
        
        /// <remarks/>
        public event getFulfillmentHistoryCompletedEventHandler getFulfillmentHistoryCompleted;
        
        /// <remarks/>
        public event createChildLineItemFulfillmentCompletedEventHandler createChildLineItemFulfillmentCompleted;
        
        /// <remarks/>
        public event upgradeFulfillmentCompletedEventHandler upgradeFulfillmentCompleted;
        
        /// <remarks/>
        public event upsellFulfillmentCompletedEventHandler upsellFulfillmentCompleted;
        
        /// <remarks/>
        public event renewFulfillmentCompletedEventHandler renewFulfillmentCompleted;
        
        /// <remarks/>
        public event setLicenseCompletedEventHandler setLicenseCompleted;
        
        /// <remarks/>
        public event deleteOnholdFulfillmentsCompletedEventHandler deleteOnholdFulfillmentsCompleted;
        
        /// <remarks/>
        public event offlineFNPTrustedStorageActivationCompletedEventHandler offlineFNPTrustedStorageActivationCompleted;
        
        /// <remarks/>
        public event transferHostCompletedEventHandler transferHostCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getFulfillmentCountResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getFulfillmentCountResponseType getFulfillmentCount([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getFulfillmentCountRequestType getFulfillmentCountRequest) {
            object[] results = this.Invoke("getFulfillmentCount", new object[] {
                        getFulfillmentCountRequest});
            return ((getFulfillmentCountResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetFulfillmentCount(getFulfillmentCountRequestType getFulfillmentCountRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getFulfillmentCount", new object[] {
                        getFulfillmentCountRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getFulfillmentCountResponseType EndgetFulfillmentCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getFulfillmentCountResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getFulfillmentCountAsync(getFulfillmentCountRequestType getFulfillmentCountRequest) {
            this.getFulfillmentCountAsync(getFulfillmentCountRequest, null);
        }
        
        /// <remarks/>
        public void getFulfillmentCountAsync(getFulfillmentCountRequestType getFulfillmentCountRequest, object userState) {
            if ((this.getFulfillmentCountOperationCompleted == null)) {
                this.getFulfillmentCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetFulfillmentCountOperationCompleted);
            }
            this.InvokeAsync("getFulfillmentCount", new object[] {
                        getFulfillmentCountRequest}, this.getFulfillmentCountOperationCompleted, userState);
        }
        
        private void OngetFulfillmentCountOperationCompleted(object arg) {
            if ((this.getFulfillmentCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getFulfillmentCountCompleted(this, new getFulfillmentCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getFulfillmentsQueryResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getFulfillmentsQueryResponseType getFulfillmentsQuery([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getFulfillmentsQueryRequestType getFulfillmentsQueryRequest) {
            object[] results = this.Invoke("getFulfillmentsQuery", new object[] {
                        getFulfillmentsQueryRequest});
            return ((getFulfillmentsQueryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetFulfillmentsQuery(getFulfillmentsQueryRequestType getFulfillmentsQueryRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getFulfillmentsQuery", new object[] {
                        getFulfillmentsQueryRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getFulfillmentsQueryResponseType EndgetFulfillmentsQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getFulfillmentsQueryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getFulfillmentsQueryAsync(getFulfillmentsQueryRequestType getFulfillmentsQueryRequest) {
            this.getFulfillmentsQueryAsync(getFulfillmentsQueryRequest, null);
        }
        
        /// <remarks/>
        public void getFulfillmentsQueryAsync(getFulfillmentsQueryRequestType getFulfillmentsQueryRequest, object userState) {
            if ((this.getFulfillmentsQueryOperationCompleted == null)) {
                this.getFulfillmentsQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetFulfillmentsQueryOperationCompleted);
            }
            this.InvokeAsync("getFulfillmentsQuery", new object[] {
                        getFulfillmentsQueryRequest}, this.getFulfillmentsQueryOperationCompleted, userState);
        }
        
        private void OngetFulfillmentsQueryOperationCompleted(object arg) {
            if ((this.getFulfillmentsQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getFulfillmentsQueryCompleted(this, new getFulfillmentsQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getFulfillmentPropertiesResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getFulfillmentPropertiesResponseType getFulfillmentPropertiesQuery([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getFulfillmentPropertiesRequestType getFulfillmentPropertiesRequest) {
            object[] results = this.Invoke("getFulfillmentPropertiesQuery", new object[] {
                        getFulfillmentPropertiesRequest});
            return ((getFulfillmentPropertiesResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetFulfillmentPropertiesQuery(getFulfillmentPropertiesRequestType getFulfillmentPropertiesRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getFulfillmentPropertiesQuery", new object[] {
                        getFulfillmentPropertiesRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getFulfillmentPropertiesResponseType EndgetFulfillmentPropertiesQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getFulfillmentPropertiesResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getFulfillmentPropertiesQueryAsync(getFulfillmentPropertiesRequestType getFulfillmentPropertiesRequest) {
            this.getFulfillmentPropertiesQueryAsync(getFulfillmentPropertiesRequest, null);
        }
        
        /// <remarks/>
        public void getFulfillmentPropertiesQueryAsync(getFulfillmentPropertiesRequestType getFulfillmentPropertiesRequest, object userState) {
            if ((this.getFulfillmentPropertiesQueryOperationCompleted == null)) {
                this.getFulfillmentPropertiesQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetFulfillmentPropertiesQueryOperationCompleted);
            }
            this.InvokeAsync("getFulfillmentPropertiesQuery", new object[] {
                        getFulfillmentPropertiesRequest}, this.getFulfillmentPropertiesQueryOperationCompleted, userState);
        }
        
        private void OngetFulfillmentPropertiesQueryOperationCompleted(object arg) {
            if ((this.getFulfillmentPropertiesQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getFulfillmentPropertiesQueryCompleted(this, new getFulfillmentPropertiesQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("rehostLicenseResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public rehostFulfillmentResponseType rehostLicense([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("fulfillment", IsNullable=false)] rehostFulfillmentDataType[] rehostLicenseRequest) {
            object[] results = this.Invoke("rehostLicense", new object[] {
                        rehostLicenseRequest});
            return ((rehostFulfillmentResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginrehostLicense(rehostFulfillmentDataType[] rehostLicenseRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("rehostLicense", new object[] {
                        rehostLicenseRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public rehostFulfillmentResponseType EndrehostLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((rehostFulfillmentResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void rehostLicenseAsync(rehostFulfillmentDataType[] rehostLicenseRequest) {
            this.rehostLicenseAsync(rehostLicenseRequest, null);
        }
        
        /// <remarks/>
        public void rehostLicenseAsync(rehostFulfillmentDataType[] rehostLicenseRequest, object userState) {
            if ((this.rehostLicenseOperationCompleted == null)) {
                this.rehostLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnrehostLicenseOperationCompleted);
            }
            this.InvokeAsync("rehostLicense", new object[] {
                        rehostLicenseRequest}, this.rehostLicenseOperationCompleted, userState);
        }
        
        private void OnrehostLicenseOperationCompleted(object arg) {
            if ((this.rehostLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.rehostLicenseCompleted(this, new rehostLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("returnLicenseResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public returnFulfillmentResponseType returnLicense([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("fulfillment", IsNullable=false)] returnFulfillmentDataType[] returnLicenseRequest) {
            object[] results = this.Invoke("returnLicense", new object[] {
                        returnLicenseRequest});
            return ((returnFulfillmentResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginreturnLicense(returnFulfillmentDataType[] returnLicenseRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("returnLicense", new object[] {
                        returnLicenseRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public returnFulfillmentResponseType EndreturnLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((returnFulfillmentResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void returnLicenseAsync(returnFulfillmentDataType[] returnLicenseRequest) {
            this.returnLicenseAsync(returnLicenseRequest, null);
        }
        
        /// <remarks/>
        public void returnLicenseAsync(returnFulfillmentDataType[] returnLicenseRequest, object userState) {
            if ((this.returnLicenseOperationCompleted == null)) {
                this.returnLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnreturnLicenseOperationCompleted);
            }
            this.InvokeAsync("returnLicense", new object[] {
                        returnLicenseRequest}, this.returnLicenseOperationCompleted, userState);
        }
        
        private void OnreturnLicenseOperationCompleted(object arg) {
            if ((this.returnLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.returnLicenseCompleted(this, new returnLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("repairLicenseResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public repairFulfillmentResponseType repairLicense([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("fulfillment", IsNullable=false)] repairFulfillmentDataType[] repairLicenseRequest) {
            object[] results = this.Invoke("repairLicense", new object[] {
                        repairLicenseRequest});
            return ((repairFulfillmentResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginrepairLicense(repairFulfillmentDataType[] repairLicenseRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("repairLicense", new object[] {
                        repairLicenseRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public repairFulfillmentResponseType EndrepairLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((repairFulfillmentResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void repairLicenseAsync(repairFulfillmentDataType[] repairLicenseRequest) {
            this.repairLicenseAsync(repairLicenseRequest, null);
        }
        
        /// <remarks/>
        public void repairLicenseAsync(repairFulfillmentDataType[] repairLicenseRequest, object userState) {
            if ((this.repairLicenseOperationCompleted == null)) {
                this.repairLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnrepairLicenseOperationCompleted);
            }
            this.InvokeAsync("repairLicense", new object[] {
                        repairLicenseRequest}, this.repairLicenseOperationCompleted, userState);
        }
        
        private void OnrepairLicenseOperationCompleted(object arg) {
            if ((this.repairLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.repairLicenseCompleted(this, new repairLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("emergencyLicenseResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public emergencyFulfillmentResponseType emergencyLicense([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("fulfillment", IsNullable=false)] emergencyFulfillmentDataType[] emergencyLicenseRequest) {
            object[] results = this.Invoke("emergencyLicense", new object[] {
                        emergencyLicenseRequest});
            return ((emergencyFulfillmentResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginemergencyLicense(emergencyFulfillmentDataType[] emergencyLicenseRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("emergencyLicense", new object[] {
                        emergencyLicenseRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public emergencyFulfillmentResponseType EndemergencyLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((emergencyFulfillmentResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void emergencyLicenseAsync(emergencyFulfillmentDataType[] emergencyLicenseRequest) {
            this.emergencyLicenseAsync(emergencyLicenseRequest, null);
        }
        
        /// <remarks/>
        public void emergencyLicenseAsync(emergencyFulfillmentDataType[] emergencyLicenseRequest, object userState) {
            if ((this.emergencyLicenseOperationCompleted == null)) {
                this.emergencyLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnemergencyLicenseOperationCompleted);
            }
            this.InvokeAsync("emergencyLicense", new object[] {
                        emergencyLicenseRequest}, this.emergencyLicenseOperationCompleted, userState);
        }
        
        private void OnemergencyLicenseOperationCompleted(object arg) {
            if ((this.emergencyLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.emergencyLicenseCompleted(this, new emergencyLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("publisherErrorLicenseResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public publisherErrorFulfillmentResponseType publisherErrorLicense([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("fulfillment", IsNullable=false)] publisherErrorFulfillmentDataType[] publisherErrorLicenseRequest) {
            object[] results = this.Invoke("publisherErrorLicense", new object[] {
                        publisherErrorLicenseRequest});
            return ((publisherErrorFulfillmentResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginpublisherErrorLicense(publisherErrorFulfillmentDataType[] publisherErrorLicenseRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("publisherErrorLicense", new object[] {
                        publisherErrorLicenseRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public publisherErrorFulfillmentResponseType EndpublisherErrorLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((publisherErrorFulfillmentResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void publisherErrorLicenseAsync(publisherErrorFulfillmentDataType[] publisherErrorLicenseRequest) {
            this.publisherErrorLicenseAsync(publisherErrorLicenseRequest, null);
        }
        
        /// <remarks/>
        public void publisherErrorLicenseAsync(publisherErrorFulfillmentDataType[] publisherErrorLicenseRequest, object userState) {
            if ((this.publisherErrorLicenseOperationCompleted == null)) {
                this.publisherErrorLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnpublisherErrorLicenseOperationCompleted);
            }
            this.InvokeAsync("publisherErrorLicense", new object[] {
                        publisherErrorLicenseRequest}, this.publisherErrorLicenseOperationCompleted, userState);
        }
        
        private void OnpublisherErrorLicenseOperationCompleted(object arg) {
            if ((this.publisherErrorLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.publisherErrorLicenseCompleted(this, new publisherErrorLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("stopGapLicenseResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public stopGapFulfillmentResponseType stopGapLicense([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("fulfillment", IsNullable=false)] stopGapFulfillmentDataType[] stopGapLicenseRequest) {
            object[] results = this.Invoke("stopGapLicense", new object[] {
                        stopGapLicenseRequest});
            return ((stopGapFulfillmentResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginstopGapLicense(stopGapFulfillmentDataType[] stopGapLicenseRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("stopGapLicense", new object[] {
                        stopGapLicenseRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public stopGapFulfillmentResponseType EndstopGapLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((stopGapFulfillmentResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void stopGapLicenseAsync(stopGapFulfillmentDataType[] stopGapLicenseRequest) {
            this.stopGapLicenseAsync(stopGapLicenseRequest, null);
        }
        
        /// <remarks/>
        public void stopGapLicenseAsync(stopGapFulfillmentDataType[] stopGapLicenseRequest, object userState) {
            if ((this.stopGapLicenseOperationCompleted == null)) {
                this.stopGapLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnstopGapLicenseOperationCompleted);
            }
            this.InvokeAsync("stopGapLicense", new object[] {
                        stopGapLicenseRequest}, this.stopGapLicenseOperationCompleted, userState);
        }
        
        private void OnstopGapLicenseOperationCompleted(object arg) {
            if ((this.stopGapLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.stopGapLicenseCompleted(this, new stopGapLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getFulfillmentAttributesResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getFulfillmentAttributesResponseType getFulfillmentAttributesFromModel([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getFulfillmentAttributesRequestType getFulfillmentAttributesRequest) {
            object[] results = this.Invoke("getFulfillmentAttributesFromModel", new object[] {
                        getFulfillmentAttributesRequest});
            return ((getFulfillmentAttributesResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetFulfillmentAttributesFromModel(getFulfillmentAttributesRequestType getFulfillmentAttributesRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getFulfillmentAttributesFromModel", new object[] {
                        getFulfillmentAttributesRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getFulfillmentAttributesResponseType EndgetFulfillmentAttributesFromModel(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getFulfillmentAttributesResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getFulfillmentAttributesFromModelAsync(getFulfillmentAttributesRequestType getFulfillmentAttributesRequest) {
            this.getFulfillmentAttributesFromModelAsync(getFulfillmentAttributesRequest, null);
        }
        
        /// <remarks/>
        public void getFulfillmentAttributesFromModelAsync(getFulfillmentAttributesRequestType getFulfillmentAttributesRequest, object userState) {
            if ((this.getFulfillmentAttributesFromModelOperationCompleted == null)) {
                this.getFulfillmentAttributesFromModelOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetFulfillmentAttributesFromModelOperationCompleted);
            }
            this.InvokeAsync("getFulfillmentAttributesFromModel", new object[] {
                        getFulfillmentAttributesRequest}, this.getFulfillmentAttributesFromModelOperationCompleted, userState);
        }
        
        private void OngetFulfillmentAttributesFromModelOperationCompleted(object arg) {
            if ((this.getFulfillmentAttributesFromModelCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getFulfillmentAttributesFromModelCompleted(this, new getFulfillmentAttributesFromModelCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getHostAttributesResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getHostAttributesResponseType getHostAttributesFromLicenseTechnology([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getHostAttributesRequestType getHostAttributesRequest) {
            object[] results = this.Invoke("getHostAttributesFromLicenseTechnology", new object[] {
                        getHostAttributesRequest});
            return ((getHostAttributesResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetHostAttributesFromLicenseTechnology(getHostAttributesRequestType getHostAttributesRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getHostAttributesFromLicenseTechnology", new object[] {
                        getHostAttributesRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getHostAttributesResponseType EndgetHostAttributesFromLicenseTechnology(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getHostAttributesResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getHostAttributesFromLicenseTechnologyAsync(getHostAttributesRequestType getHostAttributesRequest) {
            this.getHostAttributesFromLicenseTechnologyAsync(getHostAttributesRequest, null);
        }
        
        /// <remarks/>
        public void getHostAttributesFromLicenseTechnologyAsync(getHostAttributesRequestType getHostAttributesRequest, object userState) {
            if ((this.getHostAttributesFromLicenseTechnologyOperationCompleted == null)) {
                this.getHostAttributesFromLicenseTechnologyOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetHostAttributesFromLicenseTechnologyOperationCompleted);
            }
            this.InvokeAsync("getHostAttributesFromLicenseTechnology", new object[] {
                        getHostAttributesRequest}, this.getHostAttributesFromLicenseTechnologyOperationCompleted, userState);
        }
        
        private void OngetHostAttributesFromLicenseTechnologyOperationCompleted(object arg) {
            if ((this.getHostAttributesFromLicenseTechnologyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getHostAttributesFromLicenseTechnologyCompleted(this, new getHostAttributesFromLicenseTechnologyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("verifyCreateLicenseResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public createFulfillmentResponseType verifyCreateLicense([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("fulfillment", IsNullable=false)] createFulfillmentDataType[] verifyCreateLicenseRequest) {
            object[] results = this.Invoke("verifyCreateLicense", new object[] {
                        verifyCreateLicenseRequest});
            return ((createFulfillmentResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginverifyCreateLicense(createFulfillmentDataType[] verifyCreateLicenseRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("verifyCreateLicense", new object[] {
                        verifyCreateLicenseRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public createFulfillmentResponseType EndverifyCreateLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((createFulfillmentResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void verifyCreateLicenseAsync(createFulfillmentDataType[] verifyCreateLicenseRequest) {
            this.verifyCreateLicenseAsync(verifyCreateLicenseRequest, null);
        }
        
        /// <remarks/>
        public void verifyCreateLicenseAsync(createFulfillmentDataType[] verifyCreateLicenseRequest, object userState) {
            if ((this.verifyCreateLicenseOperationCompleted == null)) {
                this.verifyCreateLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnverifyCreateLicenseOperationCompleted);
            }
            this.InvokeAsync("verifyCreateLicense", new object[] {
                        verifyCreateLicenseRequest}, this.verifyCreateLicenseOperationCompleted, userState);
        }
        
        private void OnverifyCreateLicenseOperationCompleted(object arg) {
            if ((this.verifyCreateLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.verifyCreateLicenseCompleted(this, new verifyCreateLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createLicenseResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public createFulfillmentResponseType createLicense([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("fulfillment", IsNullable=false)] createFulfillmentDataType[] createLicenseRequest) {
            object[] results = this.Invoke("createLicense", new object[] {
                        createLicenseRequest});
            return ((createFulfillmentResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegincreateLicense(createFulfillmentDataType[] createLicenseRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createLicense", new object[] {
                        createLicenseRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public createFulfillmentResponseType EndcreateLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((createFulfillmentResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void createLicenseAsync(createFulfillmentDataType[] createLicenseRequest) {
            this.createLicenseAsync(createLicenseRequest, null);
        }
        
        /// <remarks/>
        public void createLicenseAsync(createFulfillmentDataType[] createLicenseRequest, object userState) {
            if ((this.createLicenseOperationCompleted == null)) {
                this.createLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateLicenseOperationCompleted);
            }
            this.InvokeAsync("createLicense", new object[] {
                        createLicenseRequest}, this.createLicenseOperationCompleted, userState);
        }
        
        private void OncreateLicenseOperationCompleted(object arg) {
            if ((this.createLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createLicenseCompleted(this, new createLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("activateShortCodeResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public activateShortCodeResponseType activateShortCode([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] activateShortCodeRequestType activateShortCodeRequest) {
            object[] results = this.Invoke("activateShortCode", new object[] {
                        activateShortCodeRequest});
            return ((activateShortCodeResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginactivateShortCode(activateShortCodeRequestType activateShortCodeRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("activateShortCode", new object[] {
                        activateShortCodeRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public activateShortCodeResponseType EndactivateShortCode(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((activateShortCodeResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void activateShortCodeAsync(activateShortCodeRequestType activateShortCodeRequest) {
            this.activateShortCodeAsync(activateShortCodeRequest, null);
        }
        
        /// <remarks/>
        public void activateShortCodeAsync(activateShortCodeRequestType activateShortCodeRequest, object userState) {
            if ((this.activateShortCodeOperationCompleted == null)) {
                this.activateShortCodeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnactivateShortCodeOperationCompleted);
            }
            this.InvokeAsync("activateShortCode", new object[] {
                        activateShortCodeRequest}, this.activateShortCodeOperationCompleted, userState);
        }
        
        private void OnactivateShortCodeOperationCompleted(object arg) {
            if ((this.activateShortCodeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.activateShortCodeCompleted(this, new activateShortCodeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("repairShortCodeResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public repairShortCodeResponseType repairShortCode([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] repairShortCodeRequestType repairShortCodeRequest) {
            object[] results = this.Invoke("repairShortCode", new object[] {
                        repairShortCodeRequest});
            return ((repairShortCodeResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginrepairShortCode(repairShortCodeRequestType repairShortCodeRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("repairShortCode", new object[] {
                        repairShortCodeRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public repairShortCodeResponseType EndrepairShortCode(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((repairShortCodeResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void repairShortCodeAsync(repairShortCodeRequestType repairShortCodeRequest) {
            this.repairShortCodeAsync(repairShortCodeRequest, null);
        }
        
        /// <remarks/>
        public void repairShortCodeAsync(repairShortCodeRequestType repairShortCodeRequest, object userState) {
            if ((this.repairShortCodeOperationCompleted == null)) {
                this.repairShortCodeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnrepairShortCodeOperationCompleted);
            }
            this.InvokeAsync("repairShortCode", new object[] {
                        repairShortCodeRequest}, this.repairShortCodeOperationCompleted, userState);
        }
        
        private void OnrepairShortCodeOperationCompleted(object arg) {
            if ((this.repairShortCodeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.repairShortCodeCompleted(this, new repairShortCodeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("returnShortCodeResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public returnShortCodeResponseType returnShortCode([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] returnShortCodeRequestType returnShortCodeRequest) {
            object[] results = this.Invoke("returnShortCode", new object[] {
                        returnShortCodeRequest});
            return ((returnShortCodeResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginreturnShortCode(returnShortCodeRequestType returnShortCodeRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("returnShortCode", new object[] {
                        returnShortCodeRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public returnShortCodeResponseType EndreturnShortCode(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((returnShortCodeResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void returnShortCodeAsync(returnShortCodeRequestType returnShortCodeRequest) {
            this.returnShortCodeAsync(returnShortCodeRequest, null);
        }
        
        /// <remarks/>
        public void returnShortCodeAsync(returnShortCodeRequestType returnShortCodeRequest, object userState) {
            if ((this.returnShortCodeOperationCompleted == null)) {
                this.returnShortCodeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnreturnShortCodeOperationCompleted);
            }
            this.InvokeAsync("returnShortCode", new object[] {
                        returnShortCodeRequest}, this.returnShortCodeOperationCompleted, userState);
        }
        
        private void OnreturnShortCodeOperationCompleted(object arg) {
            if ((this.returnShortCodeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.returnShortCodeCompleted(this, new returnShortCodeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("emailLicenseResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public emailLicenseResponseType emailLicense([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] emailLicenseRequestType emailLicenseRequest) {
            object[] results = this.Invoke("emailLicense", new object[] {
                        emailLicenseRequest});
            return ((emailLicenseResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginemailLicense(emailLicenseRequestType emailLicenseRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("emailLicense", new object[] {
                        emailLicenseRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public emailLicenseResponseType EndemailLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((emailLicenseResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void emailLicenseAsync(emailLicenseRequestType emailLicenseRequest) {
            this.emailLicenseAsync(emailLicenseRequest, null);
        }
        
        /// <remarks/>
        public void emailLicenseAsync(emailLicenseRequestType emailLicenseRequest, object userState) {
            if ((this.emailLicenseOperationCompleted == null)) {
                this.emailLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnemailLicenseOperationCompleted);
            }
            this.InvokeAsync("emailLicense", new object[] {
                        emailLicenseRequest}, this.emailLicenseOperationCompleted, userState);
        }
        
        private void OnemailLicenseOperationCompleted(object arg) {
            if ((this.emailLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.emailLicenseCompleted(this, new emailLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("consolidateFulfillmentsResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public consolidateFulfillmentsResponseType consolidateFulfillments([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] consolidateFulfillmentsRequestType consolidateFulfillmentsRequest) {
            object[] results = this.Invoke("consolidateFulfillments", new object[] {
                        consolidateFulfillmentsRequest});
            return ((consolidateFulfillmentsResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginconsolidateFulfillments(consolidateFulfillmentsRequestType consolidateFulfillmentsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("consolidateFulfillments", new object[] {
                        consolidateFulfillmentsRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public consolidateFulfillmentsResponseType EndconsolidateFulfillments(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((consolidateFulfillmentsResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void consolidateFulfillmentsAsync(consolidateFulfillmentsRequestType consolidateFulfillmentsRequest) {
            this.consolidateFulfillmentsAsync(consolidateFulfillmentsRequest, null);
        }
        
        /// <remarks/>
        public void consolidateFulfillmentsAsync(consolidateFulfillmentsRequestType consolidateFulfillmentsRequest, object userState) {
            if ((this.consolidateFulfillmentsOperationCompleted == null)) {
                this.consolidateFulfillmentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnconsolidateFulfillmentsOperationCompleted);
            }
            this.InvokeAsync("consolidateFulfillments", new object[] {
                        consolidateFulfillmentsRequest}, this.consolidateFulfillmentsOperationCompleted, userState);
        }
        
        private void OnconsolidateFulfillmentsOperationCompleted(object arg) {
            if ((this.consolidateFulfillmentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.consolidateFulfillmentsCompleted(this, new consolidateFulfillmentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getConsolidatedFulfillmentCountResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getConsolidatedFulfillmentCountResponseType getConsolidatedFulfillmentCount([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getConsolidatedFulfillmentCountRequestType getConsolidatedFulfillmentCountRequest) {
            object[] results = this.Invoke("getConsolidatedFulfillmentCount", new object[] {
                        getConsolidatedFulfillmentCountRequest});
            return ((getConsolidatedFulfillmentCountResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetConsolidatedFulfillmentCount(getConsolidatedFulfillmentCountRequestType getConsolidatedFulfillmentCountRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getConsolidatedFulfillmentCount", new object[] {
                        getConsolidatedFulfillmentCountRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getConsolidatedFulfillmentCountResponseType EndgetConsolidatedFulfillmentCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getConsolidatedFulfillmentCountResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getConsolidatedFulfillmentCountAsync(getConsolidatedFulfillmentCountRequestType getConsolidatedFulfillmentCountRequest) {
            this.getConsolidatedFulfillmentCountAsync(getConsolidatedFulfillmentCountRequest, null);
        }
        
        /// <remarks/>
        public void getConsolidatedFulfillmentCountAsync(getConsolidatedFulfillmentCountRequestType getConsolidatedFulfillmentCountRequest, object userState) {
            if ((this.getConsolidatedFulfillmentCountOperationCompleted == null)) {
                this.getConsolidatedFulfillmentCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetConsolidatedFulfillmentCountOperationCompleted);
            }
            this.InvokeAsync("getConsolidatedFulfillmentCount", new object[] {
                        getConsolidatedFulfillmentCountRequest}, this.getConsolidatedFulfillmentCountOperationCompleted, userState);
        }
        
        private void OngetConsolidatedFulfillmentCountOperationCompleted(object arg) {
            if ((this.getConsolidatedFulfillmentCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getConsolidatedFulfillmentCountCompleted(this, new getConsolidatedFulfillmentCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getConsolidatedFulfillmentsQueryResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getConsolidatedFulfillmentsQueryResponseType getConsolidatedFulfillmentsQuery([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getConsolidatedFulfillmentsQueryRequestType getConsolidatedFulfillmentsQueryRequest) {
            object[] results = this.Invoke("getConsolidatedFulfillmentsQuery", new object[] {
                        getConsolidatedFulfillmentsQueryRequest});
            return ((getConsolidatedFulfillmentsQueryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetConsolidatedFulfillmentsQuery(getConsolidatedFulfillmentsQueryRequestType getConsolidatedFulfillmentsQueryRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getConsolidatedFulfillmentsQuery", new object[] {
                        getConsolidatedFulfillmentsQueryRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getConsolidatedFulfillmentsQueryResponseType EndgetConsolidatedFulfillmentsQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getConsolidatedFulfillmentsQueryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getConsolidatedFulfillmentsQueryAsync(getConsolidatedFulfillmentsQueryRequestType getConsolidatedFulfillmentsQueryRequest) {
            this.getConsolidatedFulfillmentsQueryAsync(getConsolidatedFulfillmentsQueryRequest, null);
        }
        
        /// <remarks/>
        public void getConsolidatedFulfillmentsQueryAsync(getConsolidatedFulfillmentsQueryRequestType getConsolidatedFulfillmentsQueryRequest, object userState) {
            if ((this.getConsolidatedFulfillmentsQueryOperationCompleted == null)) {
                this.getConsolidatedFulfillmentsQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetConsolidatedFulfillmentsQueryOperationCompleted);
            }
            this.InvokeAsync("getConsolidatedFulfillmentsQuery", new object[] {
                        getConsolidatedFulfillmentsQueryRequest}, this.getConsolidatedFulfillmentsQueryOperationCompleted, userState);
        }
        
        private void OngetConsolidatedFulfillmentsQueryOperationCompleted(object arg) {
            if ((this.getConsolidatedFulfillmentsQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getConsolidatedFulfillmentsQueryCompleted(this, new getConsolidatedFulfillmentsQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getFmtAttributesForBatchActivationResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getFmtAttributesForBatchActivationResponseType getFulfillmentAttributesForBatchActivation([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getFmtAttributesForBatchActivationRequestType getFmtAttributesForBatchActivationRequest) {
            object[] results = this.Invoke("getFulfillmentAttributesForBatchActivation", new object[] {
                        getFmtAttributesForBatchActivationRequest});
            return ((getFmtAttributesForBatchActivationResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetFulfillmentAttributesForBatchActivation(getFmtAttributesForBatchActivationRequestType getFmtAttributesForBatchActivationRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getFulfillmentAttributesForBatchActivation", new object[] {
                        getFmtAttributesForBatchActivationRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getFmtAttributesForBatchActivationResponseType EndgetFulfillmentAttributesForBatchActivation(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getFmtAttributesForBatchActivationResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getFulfillmentAttributesForBatchActivationAsync(getFmtAttributesForBatchActivationRequestType getFmtAttributesForBatchActivationRequest) {
            this.getFulfillmentAttributesForBatchActivationAsync(getFmtAttributesForBatchActivationRequest, null);
        }
        
        /// <remarks/>
        public void getFulfillmentAttributesForBatchActivationAsync(getFmtAttributesForBatchActivationRequestType getFmtAttributesForBatchActivationRequest, object userState) {
            if ((this.getFulfillmentAttributesForBatchActivationOperationCompleted == null)) {
                this.getFulfillmentAttributesForBatchActivationOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetFulfillmentAttributesForBatchActivationOperationCompleted);
            }
            this.InvokeAsync("getFulfillmentAttributesForBatchActivation", new object[] {
                        getFmtAttributesForBatchActivationRequest}, this.getFulfillmentAttributesForBatchActivationOperationCompleted, userState);
        }
        
        private void OngetFulfillmentAttributesForBatchActivationOperationCompleted(object arg) {
            if ((this.getFulfillmentAttributesForBatchActivationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getFulfillmentAttributesForBatchActivationCompleted(this, new getFulfillmentAttributesForBatchActivationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createLicensesAsBatchResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public createLicensesAsBatchResponseType createLicensesAsBatch([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] createLicensesAsBatchRequestType createLicensesAsBatchRequest) {
            object[] results = this.Invoke("createLicensesAsBatch", new object[] {
                        createLicensesAsBatchRequest});
            return ((createLicensesAsBatchResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegincreateLicensesAsBatch(createLicensesAsBatchRequestType createLicensesAsBatchRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createLicensesAsBatch", new object[] {
                        createLicensesAsBatchRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public createLicensesAsBatchResponseType EndcreateLicensesAsBatch(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((createLicensesAsBatchResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void createLicensesAsBatchAsync(createLicensesAsBatchRequestType createLicensesAsBatchRequest) {
            this.createLicensesAsBatchAsync(createLicensesAsBatchRequest, null);
        }
        
        /// <remarks/>
        public void createLicensesAsBatchAsync(createLicensesAsBatchRequestType createLicensesAsBatchRequest, object userState) {
            if ((this.createLicensesAsBatchOperationCompleted == null)) {
                this.createLicensesAsBatchOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateLicensesAsBatchOperationCompleted);
            }
            this.InvokeAsync("createLicensesAsBatch", new object[] {
                        createLicensesAsBatchRequest}, this.createLicensesAsBatchOperationCompleted, userState);
        }
        
        private void OncreateLicensesAsBatchOperationCompleted(object arg) {
            if ((this.createLicensesAsBatchCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createLicensesAsBatchCompleted(this, new createLicensesAsBatchCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createLicensesAsBatchAndConsolidateResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public consolidateFulfillmentsResponseType createLicensesAsBatchAndConsolidate([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] createLicensesAsBatchRequestType createLicensesAsBatchAndConsolidateRequest) {
            object[] results = this.Invoke("createLicensesAsBatchAndConsolidate", new object[] {
                        createLicensesAsBatchAndConsolidateRequest});
            return ((consolidateFulfillmentsResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegincreateLicensesAsBatchAndConsolidate(createLicensesAsBatchRequestType createLicensesAsBatchAndConsolidateRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createLicensesAsBatchAndConsolidate", new object[] {
                        createLicensesAsBatchAndConsolidateRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public consolidateFulfillmentsResponseType EndcreateLicensesAsBatchAndConsolidate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((consolidateFulfillmentsResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void createLicensesAsBatchAndConsolidateAsync(createLicensesAsBatchRequestType createLicensesAsBatchAndConsolidateRequest) {
            this.createLicensesAsBatchAndConsolidateAsync(createLicensesAsBatchAndConsolidateRequest, null);
        }
        
        /// <remarks/>
        public void createLicensesAsBatchAndConsolidateAsync(createLicensesAsBatchRequestType createLicensesAsBatchAndConsolidateRequest, object userState) {
            if ((this.createLicensesAsBatchAndConsolidateOperationCompleted == null)) {
                this.createLicensesAsBatchAndConsolidateOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateLicensesAsBatchAndConsolidateOperationCompleted);
            }
            this.InvokeAsync("createLicensesAsBatchAndConsolidate", new object[] {
                        createLicensesAsBatchAndConsolidateRequest}, this.createLicensesAsBatchAndConsolidateOperationCompleted, userState);
        }
        
        private void OncreateLicensesAsBatchAndConsolidateOperationCompleted(object arg) {
            if ((this.createLicensesAsBatchAndConsolidateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createLicensesAsBatchAndConsolidateCompleted(this, new createLicensesAsBatchAndConsolidateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("emailConsolidatedLicensesResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public emailConsolidatedLicensesResponseType emailConsolidatedLicenses([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] emailConsolidatedLicensesRequestType emailConsolidatedLicensesRequest) {
            object[] results = this.Invoke("emailConsolidatedLicenses", new object[] {
                        emailConsolidatedLicensesRequest});
            return ((emailConsolidatedLicensesResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginemailConsolidatedLicenses(emailConsolidatedLicensesRequestType emailConsolidatedLicensesRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("emailConsolidatedLicenses", new object[] {
                        emailConsolidatedLicensesRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public emailConsolidatedLicensesResponseType EndemailConsolidatedLicenses(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((emailConsolidatedLicensesResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void emailConsolidatedLicensesAsync(emailConsolidatedLicensesRequestType emailConsolidatedLicensesRequest) {
            this.emailConsolidatedLicensesAsync(emailConsolidatedLicensesRequest, null);
        }
        
        /// <remarks/>
        public void emailConsolidatedLicensesAsync(emailConsolidatedLicensesRequestType emailConsolidatedLicensesRequest, object userState) {
            if ((this.emailConsolidatedLicensesOperationCompleted == null)) {
                this.emailConsolidatedLicensesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnemailConsolidatedLicensesOperationCompleted);
            }
            this.InvokeAsync("emailConsolidatedLicenses", new object[] {
                        emailConsolidatedLicensesRequest}, this.emailConsolidatedLicensesOperationCompleted, userState);
        }
        
        private void OnemailConsolidatedLicensesOperationCompleted(object arg) {
            if ((this.emailConsolidatedLicensesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.emailConsolidatedLicensesCompleted(this, new emailConsolidatedLicensesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("manualActivationResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public trustedResponseType manualActivation([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] trustedRequestType manualActivationRequest) {
            object[] results = this.Invoke("manualActivation", new object[] {
                        manualActivationRequest});
            return ((trustedResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginmanualActivation(trustedRequestType manualActivationRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("manualActivation", new object[] {
                        manualActivationRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public trustedResponseType EndmanualActivation(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((trustedResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void manualActivationAsync(trustedRequestType manualActivationRequest) {
            this.manualActivationAsync(manualActivationRequest, null);
        }
        
        /// <remarks/>
        public void manualActivationAsync(trustedRequestType manualActivationRequest, object userState) {
            if ((this.manualActivationOperationCompleted == null)) {
                this.manualActivationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnmanualActivationOperationCompleted);
            }
            this.InvokeAsync("manualActivation", new object[] {
                        manualActivationRequest}, this.manualActivationOperationCompleted, userState);
        }
        
        private void OnmanualActivationOperationCompleted(object arg) {
            if ((this.manualActivationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.manualActivationCompleted(this, new manualActivationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("manualRepairResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public trustedResponseType manualRepair([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] trustedRequestType manualRepairRequest) {
            object[] results = this.Invoke("manualRepair", new object[] {
                        manualRepairRequest});
            return ((trustedResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginmanualRepair(trustedRequestType manualRepairRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("manualRepair", new object[] {
                        manualRepairRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public trustedResponseType EndmanualRepair(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((trustedResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void manualRepairAsync(trustedRequestType manualRepairRequest) {
            this.manualRepairAsync(manualRepairRequest, null);
        }
        
        /// <remarks/>
        public void manualRepairAsync(trustedRequestType manualRepairRequest, object userState) {
            if ((this.manualRepairOperationCompleted == null)) {
                this.manualRepairOperationCompleted = new System.Threading.SendOrPostCallback(this.OnmanualRepairOperationCompleted);
            }
            this.InvokeAsync("manualRepair", new object[] {
                        manualRepairRequest}, this.manualRepairOperationCompleted, userState);
        }
        
        private void OnmanualRepairOperationCompleted(object arg) {
            if ((this.manualRepairCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.manualRepairCompleted(this, new manualRepairCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("manualReturnResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public trustedResponseType manualReturn([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] trustedRequestType manualReturnRequest) {
            object[] results = this.Invoke("manualReturn", new object[] {
                        manualReturnRequest});
            return ((trustedResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginmanualReturn(trustedRequestType manualReturnRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("manualReturn", new object[] {
                        manualReturnRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public trustedResponseType EndmanualReturn(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((trustedResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void manualReturnAsync(trustedRequestType manualReturnRequest) {
            this.manualReturnAsync(manualReturnRequest, null);
        }
        
        /// <remarks/>
        public void manualReturnAsync(trustedRequestType manualReturnRequest, object userState) {
            if ((this.manualReturnOperationCompleted == null)) {
                this.manualReturnOperationCompleted = new System.Threading.SendOrPostCallback(this.OnmanualReturnOperationCompleted);
            }
            this.InvokeAsync("manualReturn", new object[] {
                        manualReturnRequest}, this.manualReturnOperationCompleted, userState);
        }
        
        private void OnmanualReturnOperationCompleted(object arg) {
            if ((this.manualReturnCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.manualReturnCompleted(this, new manualReturnCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getFulfillmentHistoryResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getFulfillmentHistoryResponseType getFulfillmentHistory([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getFulfillmentHistoryRequestType getFulfillmentHistoryRequest) {
            object[] results = this.Invoke("getFulfillmentHistory", new object[] {
                        getFulfillmentHistoryRequest});
            return ((getFulfillmentHistoryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetFulfillmentHistory(getFulfillmentHistoryRequestType getFulfillmentHistoryRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getFulfillmentHistory", new object[] {
                        getFulfillmentHistoryRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getFulfillmentHistoryResponseType EndgetFulfillmentHistory(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getFulfillmentHistoryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getFulfillmentHistoryAsync(getFulfillmentHistoryRequestType getFulfillmentHistoryRequest) {
            this.getFulfillmentHistoryAsync(getFulfillmentHistoryRequest, null);
        }
        
        /// <remarks/>
        public void getFulfillmentHistoryAsync(getFulfillmentHistoryRequestType getFulfillmentHistoryRequest, object userState) {
            if ((this.getFulfillmentHistoryOperationCompleted == null)) {
                this.getFulfillmentHistoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetFulfillmentHistoryOperationCompleted);
            }
            this.InvokeAsync("getFulfillmentHistory", new object[] {
                        getFulfillmentHistoryRequest}, this.getFulfillmentHistoryOperationCompleted, userState);
        }
        
        private void OngetFulfillmentHistoryOperationCompleted(object arg) {
            if ((this.getFulfillmentHistoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getFulfillmentHistoryCompleted(this, new getFulfillmentHistoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createChildLineItemFulfillmentResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public createChildLineItemFulfillmentResponseType createChildLineItemFulfillment([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("fulfillment", IsNullable=false)] createChildLineItemFulfillmentDataType[] createChildLineItemFulfillmentRequest) {
            object[] results = this.Invoke("createChildLineItemFulfillment", new object[] {
                        createChildLineItemFulfillmentRequest});
            return ((createChildLineItemFulfillmentResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegincreateChildLineItemFulfillment(createChildLineItemFulfillmentDataType[] createChildLineItemFulfillmentRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createChildLineItemFulfillment", new object[] {
                        createChildLineItemFulfillmentRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public createChildLineItemFulfillmentResponseType EndcreateChildLineItemFulfillment(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((createChildLineItemFulfillmentResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void createChildLineItemFulfillmentAsync(createChildLineItemFulfillmentDataType[] createChildLineItemFulfillmentRequest) {
            this.createChildLineItemFulfillmentAsync(createChildLineItemFulfillmentRequest, null);
        }
        
        /// <remarks/>
        public void createChildLineItemFulfillmentAsync(createChildLineItemFulfillmentDataType[] createChildLineItemFulfillmentRequest, object userState) {
            if ((this.createChildLineItemFulfillmentOperationCompleted == null)) {
                this.createChildLineItemFulfillmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateChildLineItemFulfillmentOperationCompleted);
            }
            this.InvokeAsync("createChildLineItemFulfillment", new object[] {
                        createChildLineItemFulfillmentRequest}, this.createChildLineItemFulfillmentOperationCompleted, userState);
        }
        
        private void OncreateChildLineItemFulfillmentOperationCompleted(object arg) {
            if ((this.createChildLineItemFulfillmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createChildLineItemFulfillmentCompleted(this, new createChildLineItemFulfillmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("upgradeFulfillmentResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public advancedFulfillmentLCResponseType upgradeFulfillment([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] advancedFulfillmentLCRequestType upgradeFulfillmentRequest) {
            object[] results = this.Invoke("upgradeFulfillment", new object[] {
                        upgradeFulfillmentRequest});
            return ((advancedFulfillmentLCResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginupgradeFulfillment(advancedFulfillmentLCRequestType upgradeFulfillmentRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("upgradeFulfillment", new object[] {
                        upgradeFulfillmentRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public advancedFulfillmentLCResponseType EndupgradeFulfillment(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((advancedFulfillmentLCResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void upgradeFulfillmentAsync(advancedFulfillmentLCRequestType upgradeFulfillmentRequest) {
            this.upgradeFulfillmentAsync(upgradeFulfillmentRequest, null);
        }
        
        /// <remarks/>
        public void upgradeFulfillmentAsync(advancedFulfillmentLCRequestType upgradeFulfillmentRequest, object userState) {
            if ((this.upgradeFulfillmentOperationCompleted == null)) {
                this.upgradeFulfillmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupgradeFulfillmentOperationCompleted);
            }
            this.InvokeAsync("upgradeFulfillment", new object[] {
                        upgradeFulfillmentRequest}, this.upgradeFulfillmentOperationCompleted, userState);
        }
        
        private void OnupgradeFulfillmentOperationCompleted(object arg) {
            if ((this.upgradeFulfillmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.upgradeFulfillmentCompleted(this, new upgradeFulfillmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("upsellFulfillmentResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public advancedFulfillmentLCResponseType upsellFulfillment([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] advancedFulfillmentLCRequestType upsellFulfillmentRequest) {
            object[] results = this.Invoke("upsellFulfillment", new object[] {
                        upsellFulfillmentRequest});
            return ((advancedFulfillmentLCResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginupsellFulfillment(advancedFulfillmentLCRequestType upsellFulfillmentRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("upsellFulfillment", new object[] {
                        upsellFulfillmentRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public advancedFulfillmentLCResponseType EndupsellFulfillment(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((advancedFulfillmentLCResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void upsellFulfillmentAsync(advancedFulfillmentLCRequestType upsellFulfillmentRequest) {
            this.upsellFulfillmentAsync(upsellFulfillmentRequest, null);
        }
        
        /// <remarks/>
        public void upsellFulfillmentAsync(advancedFulfillmentLCRequestType upsellFulfillmentRequest, object userState) {
            if ((this.upsellFulfillmentOperationCompleted == null)) {
                this.upsellFulfillmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupsellFulfillmentOperationCompleted);
            }
            this.InvokeAsync("upsellFulfillment", new object[] {
                        upsellFulfillmentRequest}, this.upsellFulfillmentOperationCompleted, userState);
        }
        
        private void OnupsellFulfillmentOperationCompleted(object arg) {
            if ((this.upsellFulfillmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.upsellFulfillmentCompleted(this, new upsellFulfillmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("renewFulfillmentResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public advancedFulfillmentLCResponseType renewFulfillment([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] advancedFulfillmentLCRequestType renewFulfillmentRequest) {
            object[] results = this.Invoke("renewFulfillment", new object[] {
                        renewFulfillmentRequest});
            return ((advancedFulfillmentLCResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginrenewFulfillment(advancedFulfillmentLCRequestType renewFulfillmentRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("renewFulfillment", new object[] {
                        renewFulfillmentRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public advancedFulfillmentLCResponseType EndrenewFulfillment(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((advancedFulfillmentLCResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void renewFulfillmentAsync(advancedFulfillmentLCRequestType renewFulfillmentRequest) {
            this.renewFulfillmentAsync(renewFulfillmentRequest, null);
        }
        
        /// <remarks/>
        public void renewFulfillmentAsync(advancedFulfillmentLCRequestType renewFulfillmentRequest, object userState) {
            if ((this.renewFulfillmentOperationCompleted == null)) {
                this.renewFulfillmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnrenewFulfillmentOperationCompleted);
            }
            this.InvokeAsync("renewFulfillment", new object[] {
                        renewFulfillmentRequest}, this.renewFulfillmentOperationCompleted, userState);
        }
        
        private void OnrenewFulfillmentOperationCompleted(object arg) {
            if ((this.renewFulfillmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.renewFulfillmentCompleted(this, new renewFulfillmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("setLicenseResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public setLicenseResponseType setLicense([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] setLicenseRequestType setLicenseRequest) {
            object[] results = this.Invoke("setLicense", new object[] {
                        setLicenseRequest});
            return ((setLicenseResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginsetLicense(setLicenseRequestType setLicenseRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("setLicense", new object[] {
                        setLicenseRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public setLicenseResponseType EndsetLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((setLicenseResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void setLicenseAsync(setLicenseRequestType setLicenseRequest) {
            this.setLicenseAsync(setLicenseRequest, null);
        }
        
        /// <remarks/>
        public void setLicenseAsync(setLicenseRequestType setLicenseRequest, object userState) {
            if ((this.setLicenseOperationCompleted == null)) {
                this.setLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetLicenseOperationCompleted);
            }
            this.InvokeAsync("setLicense", new object[] {
                        setLicenseRequest}, this.setLicenseOperationCompleted, userState);
        }
        
        private void OnsetLicenseOperationCompleted(object arg) {
            if ((this.setLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setLicenseCompleted(this, new setLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("deleteOnholdFulfillmentsResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public deleteOnholdFulfillmentsResponseType deleteOnholdFulfillments([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] deleteOnholdFulfillmentsRequestType deleteOnholdFulfillmentsRequest) {
            object[] results = this.Invoke("deleteOnholdFulfillments", new object[] {
                        deleteOnholdFulfillmentsRequest});
            return ((deleteOnholdFulfillmentsResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegindeleteOnholdFulfillments(deleteOnholdFulfillmentsRequestType deleteOnholdFulfillmentsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deleteOnholdFulfillments", new object[] {
                        deleteOnholdFulfillmentsRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public deleteOnholdFulfillmentsResponseType EnddeleteOnholdFulfillments(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((deleteOnholdFulfillmentsResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void deleteOnholdFulfillmentsAsync(deleteOnholdFulfillmentsRequestType deleteOnholdFulfillmentsRequest) {
            this.deleteOnholdFulfillmentsAsync(deleteOnholdFulfillmentsRequest, null);
        }
        
        /// <remarks/>
        public void deleteOnholdFulfillmentsAsync(deleteOnholdFulfillmentsRequestType deleteOnholdFulfillmentsRequest, object userState) {
            if ((this.deleteOnholdFulfillmentsOperationCompleted == null)) {
                this.deleteOnholdFulfillmentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteOnholdFulfillmentsOperationCompleted);
            }
            this.InvokeAsync("deleteOnholdFulfillments", new object[] {
                        deleteOnholdFulfillmentsRequest}, this.deleteOnholdFulfillmentsOperationCompleted, userState);
        }
        
        private void OndeleteOnholdFulfillmentsOperationCompleted(object arg) {
            if ((this.deleteOnholdFulfillmentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteOnholdFulfillmentsCompleted(this, new deleteOnholdFulfillmentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("activateLicensesResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public activateLicensesResponseType offlineFNPTrustedStorageActivation([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] activateLicensesRequestType activateLicensesRequest) {
            object[] results = this.Invoke("offlineFNPTrustedStorageActivation", new object[] {
                        activateLicensesRequest});
            return ((activateLicensesResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginofflineFNPTrustedStorageActivation(activateLicensesRequestType activateLicensesRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("offlineFNPTrustedStorageActivation", new object[] {
                        activateLicensesRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public activateLicensesResponseType EndofflineFNPTrustedStorageActivation(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((activateLicensesResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void offlineFNPTrustedStorageActivationAsync(activateLicensesRequestType activateLicensesRequest) {
            this.offlineFNPTrustedStorageActivationAsync(activateLicensesRequest, null);
        }
        
        /// <remarks/>
        public void offlineFNPTrustedStorageActivationAsync(activateLicensesRequestType activateLicensesRequest, object userState) {
            if ((this.offlineFNPTrustedStorageActivationOperationCompleted == null)) {
                this.offlineFNPTrustedStorageActivationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnofflineFNPTrustedStorageActivationOperationCompleted);
            }
            this.InvokeAsync("offlineFNPTrustedStorageActivation", new object[] {
                        activateLicensesRequest}, this.offlineFNPTrustedStorageActivationOperationCompleted, userState);
        }
        
        private void OnofflineFNPTrustedStorageActivationOperationCompleted(object arg) {
            if ((this.offlineFNPTrustedStorageActivationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.offlineFNPTrustedStorageActivationCompleted(this, new offlineFNPTrustedStorageActivationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("transferHostResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public transferHostResponseType transferHost([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] transferHostRequestType transferHostRequest) {
            object[] results = this.Invoke("transferHost", new object[] {
                        transferHostRequest});
            return ((transferHostResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegintransferHost(transferHostRequestType transferHostRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("transferHost", new object[] {
                        transferHostRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public transferHostResponseType EndtransferHost(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((transferHostResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void transferHostAsync(transferHostRequestType transferHostRequest) {
            this.transferHostAsync(transferHostRequest, null);
        }
        
        /// <remarks/>
        public void transferHostAsync(transferHostRequestType transferHostRequest, object userState) {
            if ((this.transferHostOperationCompleted == null)) {
                this.transferHostOperationCompleted = new System.Threading.SendOrPostCallback(this.OntransferHostOperationCompleted);
            }
            this.InvokeAsync("transferHost", new object[] {
                        transferHostRequest}, this.transferHostOperationCompleted, userState);
        }
        
        private void OntransferHostOperationCompleted(object arg) {
            if ((this.transferHostCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.transferHostCompleted(this, new transferHostCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        /// <remarks/>
        public string GetWRStr(System.Uri uri) {
            return GetWebRequest(uri).Headers.ToString();
        }
        
        /// <remarks/>
        public System.Net.WebRequest GetWR(System.Uri uri) {
            return GetWebRequest(uri);
        }
        
        /// <remarks/>
        protected override System.Net.WebRequest GetWebRequest(System.Uri uri) {
            System.Net.HttpWebRequest webRequest = ((System.Net.HttpWebRequest)(base.GetWebRequest(uri)));
            if (this.PreAuthenticate)
            {
                System.Net.NetworkCredential networkCredential = this.Credentials.GetCredential(uri, "Basic");
                if (networkCredential != null)
                {
                    byte[] credentialBytes = (new System.Text.UTF8Encoding()).GetBytes(networkCredential.UserName + ":" + networkCredential.Password);
                    webRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(credentialBytes);
                }
                else
                {
                    throw new System.ApplicationException("No network credentials");                    
                }
            }

            return webRequest;
        }
    }
}

#pragma warning restore 1591
