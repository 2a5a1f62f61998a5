namespace Flexnet.Entitlement {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="EntitlementOrderServiceSoapBinding", Namespace="urn:com.macrovision:flexnet/operations")]
    public class EntitlementOrderService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        private System.Threading.SendOrPostCallback createBulkEntitlementOperationCompleted;

        private System.Threading.SendOrPostCallback createSimpleEntitlementOperationCompleted;

        private System.Threading.SendOrPostCallback deleteEntitlementOperationCompleted;

        private System.Threading.SendOrPostCallback createWebRegKeyOperationCompleted;

        private System.Threading.SendOrPostCallback updateBulkEntitlementOperationCompleted;

        private System.Threading.SendOrPostCallback updateSimpleEntitlementOperationCompleted;

        private System.Threading.SendOrPostCallback createEntitlementLineItemOperationCompleted;

        private System.Threading.SendOrPostCallback replaceEntitlementLineItemOperationCompleted;

        private System.Threading.SendOrPostCallback deleteEntitlementLineItemOperationCompleted;

        private System.Threading.SendOrPostCallback updateEntitlementLineItemOperationCompleted;

        private System.Threading.SendOrPostCallback getEntitlementsQueryOperationCompleted;

        private System.Threading.SendOrPostCallback getBulkEntitlementPropertiesQueryOperationCompleted;

        private System.Threading.SendOrPostCallback getBulkEntitlementCountOperationCompleted;

        private System.Threading.SendOrPostCallback getActivatableItemsQueryOperationCompleted;

        private System.Threading.SendOrPostCallback getEntitlementLineItemPropertiesQueryOperationCompleted;

        private System.Threading.SendOrPostCallback getEntitlementCountOperationCompleted;

        private System.Threading.SendOrPostCallback getActivatableItemCountOperationCompleted;

        private System.Threading.SendOrPostCallback getExactAvailableCountOperationCompleted;

        private System.Threading.SendOrPostCallback setEntitlementStateOperationCompleted;

        private System.Threading.SendOrPostCallback getWebRegKeyCountOperationCompleted;

        private System.Threading.SendOrPostCallback getWebRegKeysQueryOperationCompleted;

        private System.Threading.SendOrPostCallback getEntitlementAttributesFromModelOperationCompleted;

        private System.Threading.SendOrPostCallback renewLicenseOperationCompleted;

        private System.Threading.SendOrPostCallback upgradeLicenseOperationCompleted;

        private System.Threading.SendOrPostCallback upsellLicenseOperationCompleted;

        private System.Threading.SendOrPostCallback mapEntitlementsToUserOperationCompleted;

        private System.Threading.SendOrPostCallback emailEntitlementOperationCompleted;

        private System.Threading.SendOrPostCallback emailActivatableItemOperationCompleted;

        private System.Threading.SendOrPostCallback setLineItemStateOperationCompleted;

        private System.Threading.SendOrPostCallback setMaintenanceLineItemStateOperationCompleted;

        private System.Threading.SendOrPostCallback deleteWebRegKeyOperationCompleted;

        private System.Threading.SendOrPostCallback mergeEntitlementsOperationCompleted;

        private System.Threading.SendOrPostCallback transferEntitlementOperationCompleted;

        private System.Threading.SendOrPostCallback transferLineItemOperationCompleted;

        private System.Threading.SendOrPostCallback getStateChangeHistoryOperationCompleted;

        private System.Threading.SendOrPostCallback linkMaintenanceLineItemOperationCompleted;

        private System.Threading.SendOrPostCallback splitLineItemOperationCompleted;

        private System.Threading.SendOrPostCallback splitBulkEntitlementOperationCompleted;

        private System.Threading.SendOrPostCallback getMatchingLineItemsOperationCompleted;

        private System.Threading.SendOrPostCallback getMatchingBulkEntsOperationCompleted;

        private System.Threading.SendOrPostCallback deleteMaintenanceLineItemOperationCompleted;

        private System.Threading.SendOrPostCallback unlinkMaintenanceLineItemOperationCompleted;

        public EntitlementOrderService() {
            this.Url = "http://licensing-server.example/flexnet/services/EntitlementOrderService";
        }

        public event createBulkEntitlementCompletedEventHandler createBulkEntitlementCompleted;

        public event createSimpleEntitlementCompletedEventHandler createSimpleEntitlementCompleted;

        public event deleteEntitlementCompletedEventHandler deleteEntitlementCompleted;

        public event createWebRegKeyCompletedEventHandler createWebRegKeyCompleted;

        public event updateBulkEntitlementCompletedEventHandler updateBulkEntitlementCompleted;

        public event updateSimpleEntitlementCompletedEventHandler updateSimpleEntitlementCompleted;

        public event createEntitlementLineItemCompletedEventHandler createEntitlementLineItemCompleted;

        public event replaceEntitlementLineItemCompletedEventHandler replaceEntitlementLineItemCompleted;

        public event deleteEntitlementLineItemCompletedEventHandler deleteEntitlementLineItemCompleted;

        public event updateEntitlementLineItemCompletedEventHandler updateEntitlementLineItemCompleted;

        public event getEntitlementsQueryCompletedEventHandler getEntitlementsQueryCompleted;

        public event getBulkEntitlementPropertiesQueryCompletedEventHandler getBulkEntitlementPropertiesQueryCompleted;

        public event getBulkEntitlementCountCompletedEventHandler getBulkEntitlementCountCompleted;

        public event getActivatableItemsQueryCompletedEventHandler getActivatableItemsQueryCompleted;

        public event getEntitlementLineItemPropertiesQueryCompletedEventHandler getEntitlementLineItemPropertiesQueryCompleted;

        public event getEntitlementCountCompletedEventHandler getEntitlementCountCompleted;

        public event getActivatableItemCountCompletedEventHandler getActivatableItemCountCompleted;

        public event getExactAvailableCountCompletedEventHandler getExactAvailableCountCompleted;

        public event setEntitlementStateCompletedEventHandler setEntitlementStateCompleted;

        public event getWebRegKeyCountCompletedEventHandler getWebRegKeyCountCompleted;

        public event getWebRegKeysQueryCompletedEventHandler getWebRegKeysQueryCompleted;

        public event getEntitlementAttributesFromModelCompletedEventHandler getEntitlementAttributesFromModelCompleted;

        public event renewLicenseCompletedEventHandler renewLicenseCompleted;

        public event upgradeLicenseCompletedEventHandler upgradeLicenseCompleted;

        public event upsellLicenseCompletedEventHandler upsellLicenseCompleted;

        public event mapEntitlementsToUserCompletedEventHandler mapEntitlementsToUserCompleted;

        public event emailEntitlementCompletedEventHandler emailEntitlementCompleted;

        public event emailActivatableItemCompletedEventHandler emailActivatableItemCompleted;

        public event setLineItemStateCompletedEventHandler setLineItemStateCompleted;

        public event setMaintenanceLineItemStateCompletedEventHandler setMaintenanceLineItemStateCompleted;

        public event deleteWebRegKeyCompletedEventHandler deleteWebRegKeyCompleted;

        public event mergeEntitlementsCompletedEventHandler mergeEntitlementsCompleted;

        public event transferEntitlementCompletedEventHandler transferEntitlementCompleted;

        public event transferLineItemCompletedEventHandler transferLineItemCompleted;

        public event getStateChangeHistoryCompletedEventHandler getStateChangeHistoryCompleted;

        public event linkMaintenanceLineItemCompletedEventHandler linkMaintenanceLineItemCompleted;

        public event splitLineItemCompletedEventHandler splitLineItemCompleted;

        public event splitBulkEntitlementCompletedEventHandler splitBulkEntitlementCompleted;

        public event getMatchingLineItemsCompletedEventHandler getMatchingLineItemsCompleted;

        public event getMatchingBulkEntsCompletedEventHandler getMatchingBulkEntsCompleted;

        public event deleteMaintenanceLineItemCompletedEventHandler deleteMaintenanceLineItemCompleted;

        public event unlinkMaintenanceLineItemCompletedEventHandler unlinkMaintenanceLineItemCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createBulkEntitlementResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public createBulkEntitlementResponseType createBulkEntitlement([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("bulkEntitlement", IsNullable=false)] createBulkEntitlementDataType[] createBulkEntitlementRequest) {
            object[] results = this.Invoke("createBulkEntitlement", new object[] {
                        createBulkEntitlementRequest});
            return ((createBulkEntitlementResponseType)(results[0]));
        }

        public System.IAsyncResult BegincreateBulkEntitlement(createBulkEntitlementDataType[] createBulkEntitlementRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createBulkEntitlement", new object[] {
                        createBulkEntitlementRequest}, callback, asyncState);
        }

        public createBulkEntitlementResponseType EndcreateBulkEntitlement(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((createBulkEntitlementResponseType)(results[0]));
        }

        public void createBulkEntitlementAsync(createBulkEntitlementDataType[] createBulkEntitlementRequest) {
            this.createBulkEntitlementAsync(createBulkEntitlementRequest, null);
        }

        public void createBulkEntitlementAsync(createBulkEntitlementDataType[] createBulkEntitlementRequest, object userState) {
            if ((this.createBulkEntitlementOperationCompleted == null)) {
                this.createBulkEntitlementOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateBulkEntitlementOperationCompleted);
            }
            this.InvokeAsync("createBulkEntitlement", new object[] {
                        createBulkEntitlementRequest}, this.createBulkEntitlementOperationCompleted, userState);
        }

        private void OncreateBulkEntitlementOperationCompleted(object arg) {
            if ((this.createBulkEntitlementCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createBulkEntitlementCompleted(this, new createBulkEntitlementCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createSimpleEntitlementResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public createSimpleEntitlementResponseType createSimpleEntitlement([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("simpleEntitlement", IsNullable=false)] createSimpleEntitlementDataType[] createSimpleEntitlementRequest) {
            object[] results = this.Invoke("createSimpleEntitlement", new object[] {
                        createSimpleEntitlementRequest});
            return ((createSimpleEntitlementResponseType)(results[0]));
        }

        public System.IAsyncResult BegincreateSimpleEntitlement(createSimpleEntitlementDataType[] createSimpleEntitlementRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createSimpleEntitlement", new object[] {
                        createSimpleEntitlementRequest}, callback, asyncState);
        }

        public createSimpleEntitlementResponseType EndcreateSimpleEntitlement(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((createSimpleEntitlementResponseType)(results[0]));
        }

        public void createSimpleEntitlementAsync(createSimpleEntitlementDataType[] createSimpleEntitlementRequest) {
            this.createSimpleEntitlementAsync(createSimpleEntitlementRequest, null);
        }

        public void createSimpleEntitlementAsync(createSimpleEntitlementDataType[] createSimpleEntitlementRequest, object userState) {
            if ((this.createSimpleEntitlementOperationCompleted == null)) {
                this.createSimpleEntitlementOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateSimpleEntitlementOperationCompleted);
            }
            this.InvokeAsync("createSimpleEntitlement", new object[] {
                        createSimpleEntitlementRequest}, this.createSimpleEntitlementOperationCompleted, userState);
        }

        private void OncreateSimpleEntitlementOperationCompleted(object arg) {
            if ((this.createSimpleEntitlementCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createSimpleEntitlementCompleted(this, new createSimpleEntitlementCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("deleteEntitlementResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public deleteEntitlementResponseType deleteEntitlement([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("entitlement", IsNullable=false)] deleteEntitlementDataType[] deleteEntitlementRequest) {
            object[] results = this.Invoke("deleteEntitlement", new object[] {
                        deleteEntitlementRequest});
            return ((deleteEntitlementResponseType)(results[0]));
        }

        public System.IAsyncResult BegindeleteEntitlement(deleteEntitlementDataType[] deleteEntitlementRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deleteEntitlement", new object[] {
                        deleteEntitlementRequest}, callback, asyncState);
        }

        public deleteEntitlementResponseType EnddeleteEntitlement(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((deleteEntitlementResponseType)(results[0]));
        }

        public void deleteEntitlementAsync(deleteEntitlementDataType[] deleteEntitlementRequest) {
            this.deleteEntitlementAsync(deleteEntitlementRequest, null);
        }

        public void deleteEntitlementAsync(deleteEntitlementDataType[] deleteEntitlementRequest, object userState) {
            if ((this.deleteEntitlementOperationCompleted == null)) {
                this.deleteEntitlementOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteEntitlementOperationCompleted);
            }
            this.InvokeAsync("deleteEntitlement", new object[] {
                        deleteEntitlementRequest}, this.deleteEntitlementOperationCompleted, userState);
        }

        private void OndeleteEntitlementOperationCompleted(object arg) {
            if ((this.deleteEntitlementCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteEntitlementCompleted(this, new deleteEntitlementCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("addWebRegKeyResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public addWebRegKeyResponseType createWebRegKey([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] addWebRegKeyRequestType addWebRegKeyRequest) {
            object[] results = this.Invoke("createWebRegKey", new object[] {
                        addWebRegKeyRequest});
            return ((addWebRegKeyResponseType)(results[0]));
        }

        public System.IAsyncResult BegincreateWebRegKey(addWebRegKeyRequestType addWebRegKeyRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createWebRegKey", new object[] {
                        addWebRegKeyRequest}, callback, asyncState);
        }

        public addWebRegKeyResponseType EndcreateWebRegKey(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((addWebRegKeyResponseType)(results[0]));
        }

        public void createWebRegKeyAsync(addWebRegKeyRequestType addWebRegKeyRequest) {
            this.createWebRegKeyAsync(addWebRegKeyRequest, null);
        }

        public void createWebRegKeyAsync(addWebRegKeyRequestType addWebRegKeyRequest, object userState) {
            if ((this.createWebRegKeyOperationCompleted == null)) {
                this.createWebRegKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateWebRegKeyOperationCompleted);
            }
            this.InvokeAsync("createWebRegKey", new object[] {
                        addWebRegKeyRequest}, this.createWebRegKeyOperationCompleted, userState);
        }

        private void OncreateWebRegKeyOperationCompleted(object arg) {
            if ((this.createWebRegKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createWebRegKeyCompleted(this, new createWebRegKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("updateBulkEntitlementResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public updateBulkEntitlementResponseType updateBulkEntitlement([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("bulkEntitlement", IsNullable=false)] updateBulkEntitlementDataType[] updateBulkEntitlementRequest) {
            object[] results = this.Invoke("updateBulkEntitlement", new object[] {
                        updateBulkEntitlementRequest});
            return ((updateBulkEntitlementResponseType)(results[0]));
        }

        public System.IAsyncResult BeginupdateBulkEntitlement(updateBulkEntitlementDataType[] updateBulkEntitlementRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("updateBulkEntitlement", new object[] {
                        updateBulkEntitlementRequest}, callback, asyncState);
        }

        public updateBulkEntitlementResponseType EndupdateBulkEntitlement(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((updateBulkEntitlementResponseType)(results[0]));
        }

        public void updateBulkEntitlementAsync(updateBulkEntitlementDataType[] updateBulkEntitlementRequest) {
            this.updateBulkEntitlementAsync(updateBulkEntitlementRequest, null);
        }

        public void updateBulkEntitlementAsync(updateBulkEntitlementDataType[] updateBulkEntitlementRequest, object userState) {
            if ((this.updateBulkEntitlementOperationCompleted == null)) {
                this.updateBulkEntitlementOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateBulkEntitlementOperationCompleted);
            }
            this.InvokeAsync("updateBulkEntitlement", new object[] {
                        updateBulkEntitlementRequest}, this.updateBulkEntitlementOperationCompleted, userState);
        }

        private void OnupdateBulkEntitlementOperationCompleted(object arg) {
            if ((this.updateBulkEntitlementCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateBulkEntitlementCompleted(this, new updateBulkEntitlementCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("updateSimpleEntitlementResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public updateSimpleEntitlementResponseType updateSimpleEntitlement([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("simpleEntitlement", IsNullable=false)] updateSimpleEntitlementDataType[] updateSimpleEntitlementRequest) {
            object[] results = this.Invoke("updateSimpleEntitlement", new object[] {
                        updateSimpleEntitlementRequest});
            return ((updateSimpleEntitlementResponseType)(results[0]));
        }

        public System.IAsyncResult BeginupdateSimpleEntitlement(updateSimpleEntitlementDataType[] updateSimpleEntitlementRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("updateSimpleEntitlement", new object[] {
                        updateSimpleEntitlementRequest}, callback, asyncState);
        }

        public updateSimpleEntitlementResponseType EndupdateSimpleEntitlement(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((updateSimpleEntitlementResponseType)(results[0]));
        }

        public void updateSimpleEntitlementAsync(updateSimpleEntitlementDataType[] updateSimpleEntitlementRequest) {
            this.updateSimpleEntitlementAsync(updateSimpleEntitlementRequest, null);
        }

        public void updateSimpleEntitlementAsync(updateSimpleEntitlementDataType[] updateSimpleEntitlementRequest, object userState) {
            if ((this.updateSimpleEntitlementOperationCompleted == null)) {
                this.updateSimpleEntitlementOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateSimpleEntitlementOperationCompleted);
            }
            this.InvokeAsync("updateSimpleEntitlement", new object[] {
                        updateSimpleEntitlementRequest}, this.updateSimpleEntitlementOperationCompleted, userState);
        }

        private void OnupdateSimpleEntitlementOperationCompleted(object arg) {
            if ((this.updateSimpleEntitlementCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateSimpleEntitlementCompleted(this, new updateSimpleEntitlementCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createEntitlementLineItemResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public addOrReplaceEntitlementLineItemResponseType createEntitlementLineItem([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("lineItem", IsNullable=false)] addEntitlementLineItemDataType[] createEntitlementLineItemRequest) {
            object[] results = this.Invoke("createEntitlementLineItem", new object[] {
                        createEntitlementLineItemRequest});
            return ((addOrReplaceEntitlementLineItemResponseType)(results[0]));
        }

        public System.IAsyncResult BegincreateEntitlementLineItem(addEntitlementLineItemDataType[] createEntitlementLineItemRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createEntitlementLineItem", new object[] {
                        createEntitlementLineItemRequest}, callback, asyncState);
        }

        public addOrReplaceEntitlementLineItemResponseType EndcreateEntitlementLineItem(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((addOrReplaceEntitlementLineItemResponseType)(results[0]));
        }

        public void createEntitlementLineItemAsync(addEntitlementLineItemDataType[] createEntitlementLineItemRequest) {
            this.createEntitlementLineItemAsync(createEntitlementLineItemRequest, null);
        }

        public void createEntitlementLineItemAsync(addEntitlementLineItemDataType[] createEntitlementLineItemRequest, object userState) {
            if ((this.createEntitlementLineItemOperationCompleted == null)) {
                this.createEntitlementLineItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateEntitlementLineItemOperationCompleted);
            }
            this.InvokeAsync("createEntitlementLineItem", new object[] {
                        createEntitlementLineItemRequest}, this.createEntitlementLineItemOperationCompleted, userState);
        }

        private void OncreateEntitlementLineItemOperationCompleted(object arg) {
            if ((this.createEntitlementLineItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createEntitlementLineItemCompleted(this, new createEntitlementLineItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("replaceEntitlementLineItemResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public addOrReplaceEntitlementLineItemResponseType replaceEntitlementLineItem([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("lineItem", IsNullable=false)] addEntitlementLineItemDataType[] replaceEntitlementLineItemRequest) {
            object[] results = this.Invoke("replaceEntitlementLineItem", new object[] {
                        replaceEntitlementLineItemRequest});
            return ((addOrReplaceEntitlementLineItemResponseType)(results[0]));
        }

        public System.IAsyncResult BeginreplaceEntitlementLineItem(addEntitlementLineItemDataType[] replaceEntitlementLineItemRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("replaceEntitlementLineItem", new object[] {
                        replaceEntitlementLineItemRequest}, callback, asyncState);
        }

        public addOrReplaceEntitlementLineItemResponseType EndreplaceEntitlementLineItem(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((addOrReplaceEntitlementLineItemResponseType)(results[0]));
        }

        public void replaceEntitlementLineItemAsync(addEntitlementLineItemDataType[] replaceEntitlementLineItemRequest) {
            this.replaceEntitlementLineItemAsync(replaceEntitlementLineItemRequest, null);
        }

        public void replaceEntitlementLineItemAsync(addEntitlementLineItemDataType[] replaceEntitlementLineItemRequest, object userState) {
            if ((this.replaceEntitlementLineItemOperationCompleted == null)) {
                this.replaceEntitlementLineItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnreplaceEntitlementLineItemOperationCompleted);
            }
            this.InvokeAsync("replaceEntitlementLineItem", new object[] {
                        replaceEntitlementLineItemRequest}, this.replaceEntitlementLineItemOperationCompleted, userState);
        }

        private void OnreplaceEntitlementLineItemOperationCompleted(object arg) {
            if ((this.replaceEntitlementLineItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.replaceEntitlementLineItemCompleted(this, new replaceEntitlementLineItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("removeEntitlementLineItemResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public removeEntitlementLineItemResponseType deleteEntitlementLineItem([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("lineItemData", IsNullable=false)] removeEntitlementLineItemDataType[] removeEntitlementLineItemRequest) {
            object[] results = this.Invoke("deleteEntitlementLineItem", new object[] {
                        removeEntitlementLineItemRequest});
            return ((removeEntitlementLineItemResponseType)(results[0]));
        }

        public System.IAsyncResult BegindeleteEntitlementLineItem(removeEntitlementLineItemDataType[] removeEntitlementLineItemRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deleteEntitlementLineItem", new object[] {
                        removeEntitlementLineItemRequest}, callback, asyncState);
        }

        public removeEntitlementLineItemResponseType EnddeleteEntitlementLineItem(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((removeEntitlementLineItemResponseType)(results[0]));
        }

        public void deleteEntitlementLineItemAsync(removeEntitlementLineItemDataType[] removeEntitlementLineItemRequest) {
            this.deleteEntitlementLineItemAsync(removeEntitlementLineItemRequest, null);
        }

        public void deleteEntitlementLineItemAsync(removeEntitlementLineItemDataType[] removeEntitlementLineItemRequest, object userState) {
            if ((this.deleteEntitlementLineItemOperationCompleted == null)) {
                this.deleteEntitlementLineItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteEntitlementLineItemOperationCompleted);
            }
            this.InvokeAsync("deleteEntitlementLineItem", new object[] {
                        removeEntitlementLineItemRequest}, this.deleteEntitlementLineItemOperationCompleted, userState);
        }

        private void OndeleteEntitlementLineItemOperationCompleted(object arg) {
            if ((this.deleteEntitlementLineItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteEntitlementLineItemCompleted(this, new deleteEntitlementLineItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("updateEntitlementLineItemResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public updateEntitlementLineItemResponseType updateEntitlementLineItem([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("lineItemData", IsNullable=false)] updateEntitlementLineItemDataType[] updateEntitlementLineItemRequest) {
            object[] results = this.Invoke("updateEntitlementLineItem", new object[] {
                        updateEntitlementLineItemRequest});
            return ((updateEntitlementLineItemResponseType)(results[0]));
        }

        public System.IAsyncResult BeginupdateEntitlementLineItem(updateEntitlementLineItemDataType[] updateEntitlementLineItemRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("updateEntitlementLineItem", new object[] {
                        updateEntitlementLineItemRequest}, callback, asyncState);
        }

        public updateEntitlementLineItemResponseType EndupdateEntitlementLineItem(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((updateEntitlementLineItemResponseType)(results[0]));
        }

        public void updateEntitlementLineItemAsync(updateEntitlementLineItemDataType[] updateEntitlementLineItemRequest) {
            this.updateEntitlementLineItemAsync(updateEntitlementLineItemRequest, null);
        }

        public void updateEntitlementLineItemAsync(updateEntitlementLineItemDataType[] updateEntitlementLineItemRequest, object userState) {
            if ((this.updateEntitlementLineItemOperationCompleted == null)) {
                this.updateEntitlementLineItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateEntitlementLineItemOperationCompleted);
            }
            this.InvokeAsync("updateEntitlementLineItem", new object[] {
                        updateEntitlementLineItemRequest}, this.updateEntitlementLineItemOperationCompleted, userState);
        }

        private void OnupdateEntitlementLineItemOperationCompleted(object arg) {
            if ((this.updateEntitlementLineItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateEntitlementLineItemCompleted(this, new updateEntitlementLineItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("searchEntitlementResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public searchEntitlementResponseType getEntitlementsQuery([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] searchEntitlementRequestType searchEntitlementRequest) {
            object[] results = this.Invoke("getEntitlementsQuery", new object[] {
                        searchEntitlementRequest});
            return ((searchEntitlementResponseType)(results[0]));
        }

        public System.IAsyncResult BegingetEntitlementsQuery(searchEntitlementRequestType searchEntitlementRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getEntitlementsQuery", new object[] {
                        searchEntitlementRequest}, callback, asyncState);
        }

        public searchEntitlementResponseType EndgetEntitlementsQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((searchEntitlementResponseType)(results[0]));
        }

        public void getEntitlementsQueryAsync(searchEntitlementRequestType searchEntitlementRequest) {
            this.getEntitlementsQueryAsync(searchEntitlementRequest, null);
        }

        public void getEntitlementsQueryAsync(searchEntitlementRequestType searchEntitlementRequest, object userState) {
            if ((this.getEntitlementsQueryOperationCompleted == null)) {
                this.getEntitlementsQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetEntitlementsQueryOperationCompleted);
            }
            this.InvokeAsync("getEntitlementsQuery", new object[] {
                        searchEntitlementRequest}, this.getEntitlementsQueryOperationCompleted, userState);
        }

        private void OngetEntitlementsQueryOperationCompleted(object arg) {
            if ((this.getEntitlementsQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getEntitlementsQueryCompleted(this, new getEntitlementsQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getBulkEntitlementPropertiesResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getBulkEntitlementPropertiesResponseType getBulkEntitlementPropertiesQuery([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getBulkEntitlementPropertiesRequestType getBulkEntitlementPropertiesRequest) {
            object[] results = this.Invoke("getBulkEntitlementPropertiesQuery", new object[] {
                        getBulkEntitlementPropertiesRequest});
            return ((getBulkEntitlementPropertiesResponseType)(results[0]));
        }

        public System.IAsyncResult BegingetBulkEntitlementPropertiesQuery(getBulkEntitlementPropertiesRequestType getBulkEntitlementPropertiesRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getBulkEntitlementPropertiesQuery", new object[] {
                        getBulkEntitlementPropertiesRequest}, callback, asyncState);
        }

        public getBulkEntitlementPropertiesResponseType EndgetBulkEntitlementPropertiesQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getBulkEntitlementPropertiesResponseType)(results[0]));
        }

        public void getBulkEntitlementPropertiesQueryAsync(getBulkEntitlementPropertiesRequestType getBulkEntitlementPropertiesRequest) {
            this.getBulkEntitlementPropertiesQueryAsync(getBulkEntitlementPropertiesRequest, null);
        }

        public void getBulkEntitlementPropertiesQueryAsync(getBulkEntitlementPropertiesRequestType getBulkEntitlementPropertiesRequest, object userState) {
            if ((this.getBulkEntitlementPropertiesQueryOperationCompleted == null)) {
                this.getBulkEntitlementPropertiesQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetBulkEntitlementPropertiesQueryOperationCompleted);
            }
            this.InvokeAsync("getBulkEntitlementPropertiesQuery", new object[] {
                        getBulkEntitlementPropertiesRequest}, this.getBulkEntitlementPropertiesQueryOperationCompleted, userState);
        }

        private void OngetBulkEntitlementPropertiesQueryOperationCompleted(object arg) {
            if ((this.getBulkEntitlementPropertiesQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getBulkEntitlementPropertiesQueryCompleted(this, new getBulkEntitlementPropertiesQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getBulkEntitlementCountResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getBulkEntitlementCountResponseType getBulkEntitlementCount([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getBulkEntitlementCountRequestType getBulkEntitlementCountRequest) {
            object[] results = this.Invoke("getBulkEntitlementCount", new object[] {
                        getBulkEntitlementCountRequest});
            return ((getBulkEntitlementCountResponseType)(results[0]));
        }

        public System.IAsyncResult BegingetBulkEntitlementCount(getBulkEntitlementCountRequestType getBulkEntitlementCountRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getBulkEntitlementCount", new object[] {
                        getBulkEntitlementCountRequest}, callback, asyncState);
        }

        public getBulkEntitlementCountResponseType EndgetBulkEntitlementCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getBulkEntitlementCountResponseType)(results[0]));
        }

        public void getBulkEntitlementCountAsync(getBulkEntitlementCountRequestType getBulkEntitlementCountRequest) {
            this.getBulkEntitlementCountAsync(getBulkEntitlementCountRequest, null);
        }

        public void getBulkEntitlementCountAsync(getBulkEntitlementCountRequestType getBulkEntitlementCountRequest, object userState) {
            if ((this.getBulkEntitlementCountOperationCompleted == null)) {
                this.getBulkEntitlementCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetBulkEntitlementCountOperationCompleted);
            }
            this.InvokeAsync("getBulkEntitlementCount", new object[] {
                        getBulkEntitlementCountRequest}, this.getBulkEntitlementCountOperationCompleted, userState);
        }

        private void OngetBulkEntitlementCountOperationCompleted(object arg) {
            if ((this.getBulkEntitlementCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getBulkEntitlementCountCompleted(this, new getBulkEntitlementCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("searchActivatableItemResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public searchActivatableItemResponseType getActivatableItemsQuery([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] searchActivatableItemRequestType searchActivatableItemRequest) {
            object[] results = this.Invoke("getActivatableItemsQuery", new object[] {
                        searchActivatableItemRequest});
            return ((searchActivatableItemResponseType)(results[0]));
        }

        public System.IAsyncResult BegingetActivatableItemsQuery(searchActivatableItemRequestType searchActivatableItemRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getActivatableItemsQuery", new object[] {
                        searchActivatableItemRequest}, callback, asyncState);
        }

        public searchActivatableItemResponseType EndgetActivatableItemsQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((searchActivatableItemResponseType)(results[0]));
        }

        public void getActivatableItemsQueryAsync(searchActivatableItemRequestType searchActivatableItemRequest) {
            this.getActivatableItemsQueryAsync(searchActivatableItemRequest, null);
        }

        public void getActivatableItemsQueryAsync(searchActivatableItemRequestType searchActivatableItemRequest, object userState) {
            if ((this.getActivatableItemsQueryOperationCompleted == null)) {
                this.getActivatableItemsQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetActivatableItemsQueryOperationCompleted);
            }
            this.InvokeAsync("getActivatableItemsQuery", new object[] {
                        searchActivatableItemRequest}, this.getActivatableItemsQueryOperationCompleted, userState);
        }

        private void OngetActivatableItemsQueryOperationCompleted(object arg) {
            if ((this.getActivatableItemsQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getActivatableItemsQueryCompleted(this, new getActivatableItemsQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("searchEntitlementLineItemPropertiesResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public searchEntitlementLineItemPropertiesResponseType getEntitlementLineItemPropertiesQuery([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] searchEntitlementLineItemPropertiesRequestType searchEntitlementLineItemPropertiesRequest) {
            object[] results = this.Invoke("getEntitlementLineItemPropertiesQuery", new object[] {
                        searchEntitlementLineItemPropertiesRequest});
            return ((searchEntitlementLineItemPropertiesResponseType)(results[0]));
        }

        public System.IAsyncResult BegingetEntitlementLineItemPropertiesQuery(searchEntitlementLineItemPropertiesRequestType searchEntitlementLineItemPropertiesRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getEntitlementLineItemPropertiesQuery", new object[] {
                        searchEntitlementLineItemPropertiesRequest}, callback, asyncState);
        }

        public searchEntitlementLineItemPropertiesResponseType EndgetEntitlementLineItemPropertiesQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((searchEntitlementLineItemPropertiesResponseType)(results[0]));
        }

        public void getEntitlementLineItemPropertiesQueryAsync(searchEntitlementLineItemPropertiesRequestType searchEntitlementLineItemPropertiesRequest) {
            this.getEntitlementLineItemPropertiesQueryAsync(searchEntitlementLineItemPropertiesRequest, null);
        }

        public void getEntitlementLineItemPropertiesQueryAsync(searchEntitlementLineItemPropertiesRequestType searchEntitlementLineItemPropertiesRequest, object userState) {
            if ((this.getEntitlementLineItemPropertiesQueryOperationCompleted == null)) {
                this.getEntitlementLineItemPropertiesQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetEntitlementLineItemPropertiesQueryOperationCompleted);
            }
            this.InvokeAsync("getEntitlementLineItemPropertiesQuery", new object[] {
                        searchEntitlementLineItemPropertiesRequest}, this.getEntitlementLineItemPropertiesQueryOperationCompleted, userState);
        }

        private void OngetEntitlementLineItemPropertiesQueryOperationCompleted(object arg) {
            if ((this.getEntitlementLineItemPropertiesQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getEntitlementLineItemPropertiesQueryCompleted(this, new getEntitlementLineItemPropertiesQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getEntitlementCountResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getEntitlementCountResponseType getEntitlementCount([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getEntitlementCountRequestType getEntitlementCountRequest) {
            object[] results = this.Invoke("getEntitlementCount", new object[] {
                        getEntitlementCountRequest});
            return ((getEntitlementCountResponseType)(results[0]));
        }

        public System.IAsyncResult BegingetEntitlementCount(getEntitlementCountRequestType getEntitlementCountRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getEntitlementCount", new object[] {
                        getEntitlementCountRequest}, callback, asyncState);
        }

        public getEntitlementCountResponseType EndgetEntitlementCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getEntitlementCountResponseType)(results[0]));
        }

        public void getEntitlementCountAsync(getEntitlementCountRequestType getEntitlementCountRequest) {
            this.getEntitlementCountAsync(getEntitlementCountRequest, null);
        }

        public void getEntitlementCountAsync(getEntitlementCountRequestType getEntitlementCountRequest, object userState) {
            if ((this.getEntitlementCountOperationCompleted == null)) {
                this.getEntitlementCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetEntitlementCountOperationCompleted);
            }
            this.InvokeAsync("getEntitlementCount", new object[] {
                        getEntitlementCountRequest}, this.getEntitlementCountOperationCompleted, userState);
        }

        private void OngetEntitlementCountOperationCompleted(object arg) {
            if ((this.getEntitlementCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getEntitlementCountCompleted(this, new getEntitlementCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getActivatableItemCountResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getActivatableItemCountResponseType getActivatableItemCount([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getActivatableItemCountRequestType getActivatableItemCountRequest) {
            object[] results = this.Invoke("getActivatableItemCount", new object[] {
                        getActivatableItemCountRequest});
            return ((getActivatableItemCountResponseType)(results[0]));
        }

        public System.IAsyncResult BegingetActivatableItemCount(getActivatableItemCountRequestType getActivatableItemCountRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getActivatableItemCount", new object[] {
                        getActivatableItemCountRequest}, callback, asyncState);
        }

        public getActivatableItemCountResponseType EndgetActivatableItemCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getActivatableItemCountResponseType)(results[0]));
        }

        public void getActivatableItemCountAsync(getActivatableItemCountRequestType getActivatableItemCountRequest) {
            this.getActivatableItemCountAsync(getActivatableItemCountRequest, null);
        }

        public void getActivatableItemCountAsync(getActivatableItemCountRequestType getActivatableItemCountRequest, object userState) {
            if ((this.getActivatableItemCountOperationCompleted == null)) {
                this.getActivatableItemCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetActivatableItemCountOperationCompleted);
            }
            this.InvokeAsync("getActivatableItemCount", new object[] {
                        getActivatableItemCountRequest}, this.getActivatableItemCountOperationCompleted, userState);
        }

        private void OngetActivatableItemCountOperationCompleted(object arg) {
            if ((this.getActivatableItemCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getActivatableItemCountCompleted(this, new getActivatableItemCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getExactAvailableCountResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getExactAvailableCountResponseType getExactAvailableCount([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getExactAvailableCountRequestType getExactAvailableCountRequest) {
            object[] results = this.Invoke("getExactAvailableCount", new object[] {
                        getExactAvailableCountRequest});
            return ((getExactAvailableCountResponseType)(results[0]));
        }

        public System.IAsyncResult BegingetExactAvailableCount(getExactAvailableCountRequestType getExactAvailableCountRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getExactAvailableCount", new object[] {
                        getExactAvailableCountRequest}, callback, asyncState);
        }

        public getExactAvailableCountResponseType EndgetExactAvailableCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getExactAvailableCountResponseType)(results[0]));
        }

        public void getExactAvailableCountAsync(getExactAvailableCountRequestType getExactAvailableCountRequest) {
            this.getExactAvailableCountAsync(getExactAvailableCountRequest, null);
        }

        public void getExactAvailableCountAsync(getExactAvailableCountRequestType getExactAvailableCountRequest, object userState) {
            if ((this.getExactAvailableCountOperationCompleted == null)) {
                this.getExactAvailableCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetExactAvailableCountOperationCompleted);
            }
            this.InvokeAsync("getExactAvailableCount", new object[] {
                        getExactAvailableCountRequest}, this.getExactAvailableCountOperationCompleted, userState);
        }

        private void OngetExactAvailableCountOperationCompleted(object arg) {
            if ((this.getExactAvailableCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getExactAvailableCountCompleted(this, new getExactAvailableCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("setEntitlementStateResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public setEntitlementStateResponseType setEntitlementState([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("entitlement", IsNullable=false)] entitlementStateDataType[] setEntitlementStateRequest) {
            object[] results = this.Invoke("setEntitlementState", new object[] {
                        setEntitlementStateRequest});
            return ((setEntitlementStateResponseType)(results[0]));
        }

        public System.IAsyncResult BeginsetEntitlementState(entitlementStateDataType[] setEntitlementStateRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("setEntitlementState", new object[] {
                        setEntitlementStateRequest}, callback, asyncState);
        }

        public setEntitlementStateResponseType EndsetEntitlementState(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((setEntitlementStateResponseType)(results[0]));
        }

        public void setEntitlementStateAsync(entitlementStateDataType[] setEntitlementStateRequest) {
            this.setEntitlementStateAsync(setEntitlementStateRequest, null);
        }

        public void setEntitlementStateAsync(entitlementStateDataType[] setEntitlementStateRequest, object userState) {
            if ((this.setEntitlementStateOperationCompleted == null)) {
                this.setEntitlementStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetEntitlementStateOperationCompleted);
            }
            this.InvokeAsync("setEntitlementState", new object[] {
                        setEntitlementStateRequest}, this.setEntitlementStateOperationCompleted, userState);
        }

        private void OnsetEntitlementStateOperationCompleted(object arg) {
            if ((this.setEntitlementStateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setEntitlementStateCompleted(this, new setEntitlementStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getWebRegKeyCountResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getWebRegKeyCountResponseType getWebRegKeyCount([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getWebRegKeyCountRequestType getWebRegKeyCountRequest) {
            object[] results = this.Invoke("getWebRegKeyCount", new object[] {
                        getWebRegKeyCountRequest});
            return ((getWebRegKeyCountResponseType)(results[0]));
        }

        public System.IAsyncResult BegingetWebRegKeyCount(getWebRegKeyCountRequestType getWebRegKeyCountRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getWebRegKeyCount", new object[] {
                        getWebRegKeyCountRequest}, callback, asyncState);
        }

        public getWebRegKeyCountResponseType EndgetWebRegKeyCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getWebRegKeyCountResponseType)(results[0]));
        }

        public void getWebRegKeyCountAsync(getWebRegKeyCountRequestType getWebRegKeyCountRequest) {
            this.getWebRegKeyCountAsync(getWebRegKeyCountRequest, null);
        }

        public void getWebRegKeyCountAsync(getWebRegKeyCountRequestType getWebRegKeyCountRequest, object userState) {
            if ((this.getWebRegKeyCountOperationCompleted == null)) {
                this.getWebRegKeyCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetWebRegKeyCountOperationCompleted);
            }
            this.InvokeAsync("getWebRegKeyCount", new object[] {
                        getWebRegKeyCountRequest}, this.getWebRegKeyCountOperationCompleted, userState);
        }

        private void OngetWebRegKeyCountOperationCompleted(object arg) {
            if ((this.getWebRegKeyCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getWebRegKeyCountCompleted(this, new getWebRegKeyCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getWebRegKeysQueryResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getWebRegKeysQueryResponseType getWebRegKeysQuery([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getWebRegKeysQueryRequestType getWebRegKeysQueryRequest) {
            object[] results = this.Invoke("getWebRegKeysQuery", new object[] {
                        getWebRegKeysQueryRequest});
            return ((getWebRegKeysQueryResponseType)(results[0]));
        }

        public System.IAsyncResult BegingetWebRegKeysQuery(getWebRegKeysQueryRequestType getWebRegKeysQueryRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getWebRegKeysQuery", new object[] {
                        getWebRegKeysQueryRequest}, callback, asyncState);
        }

        public getWebRegKeysQueryResponseType EndgetWebRegKeysQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getWebRegKeysQueryResponseType)(results[0]));
        }

        public void getWebRegKeysQueryAsync(getWebRegKeysQueryRequestType getWebRegKeysQueryRequest) {
            this.getWebRegKeysQueryAsync(getWebRegKeysQueryRequest, null);
        }

        public void getWebRegKeysQueryAsync(getWebRegKeysQueryRequestType getWebRegKeysQueryRequest, object userState) {
            if ((this.getWebRegKeysQueryOperationCompleted == null)) {
                this.getWebRegKeysQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetWebRegKeysQueryOperationCompleted);
            }
            this.InvokeAsync("getWebRegKeysQuery", new object[] {
                        getWebRegKeysQueryRequest}, this.getWebRegKeysQueryOperationCompleted, userState);
        }

        private void OngetWebRegKeysQueryOperationCompleted(object arg) {
            if ((this.getWebRegKeysQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getWebRegKeysQueryCompleted(this, new getWebRegKeysQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getEntitlementAttributesResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getEntitlementAttributesResponseType getEntitlementAttributesFromModel([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getEntitlementAttributesRequestType getEntitlementAttributesRequest) {
            object[] results = this.Invoke("getEntitlementAttributesFromModel", new object[] {
                        getEntitlementAttributesRequest});
            return ((getEntitlementAttributesResponseType)(results[0]));
        }

        public System.IAsyncResult BegingetEntitlementAttributesFromModel(getEntitlementAttributesRequestType getEntitlementAttributesRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getEntitlementAttributesFromModel", new object[] {
                        getEntitlementAttributesRequest}, callback, asyncState);
        }

        public getEntitlementAttributesResponseType EndgetEntitlementAttributesFromModel(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getEntitlementAttributesResponseType)(results[0]));
        }

        public void getEntitlementAttributesFromModelAsync(getEntitlementAttributesRequestType getEntitlementAttributesRequest) {
            this.getEntitlementAttributesFromModelAsync(getEntitlementAttributesRequest, null);
        }

        public void getEntitlementAttributesFromModelAsync(getEntitlementAttributesRequestType getEntitlementAttributesRequest, object userState) {
            if ((this.getEntitlementAttributesFromModelOperationCompleted == null)) {
                this.getEntitlementAttributesFromModelOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetEntitlementAttributesFromModelOperationCompleted);
            }
            this.InvokeAsync("getEntitlementAttributesFromModel", new object[] {
                        getEntitlementAttributesRequest}, this.getEntitlementAttributesFromModelOperationCompleted, userState);
        }

        private void OngetEntitlementAttributesFromModelOperationCompleted(object arg) {
            if ((this.getEntitlementAttributesFromModelCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getEntitlementAttributesFromModelCompleted(this, new getEntitlementAttributesFromModelCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("renewLicenseResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public renewEntitlementResponseType renewLicense([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("entitlementData", IsNullable=false)] renewEntitlementDataType[] renewLicenseRequest) {
            object[] results = this.Invoke("renewLicense", new object[] {
                        renewLicenseRequest});
            return ((renewEntitlementResponseType)(results[0]));
        }

        public System.IAsyncResult BeginrenewLicense(renewEntitlementDataType[] renewLicenseRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("renewLicense", new object[] {
                        renewLicenseRequest}, callback, asyncState);
        }

        public renewEntitlementResponseType EndrenewLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((renewEntitlementResponseType)(results[0]));
        }

        public void renewLicenseAsync(renewEntitlementDataType[] renewLicenseRequest) {
            this.renewLicenseAsync(renewLicenseRequest, null);
        }

        public void renewLicenseAsync(renewEntitlementDataType[] renewLicenseRequest, object userState) {
            if ((this.renewLicenseOperationCompleted == null)) {
                this.renewLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnrenewLicenseOperationCompleted);
            }
            this.InvokeAsync("renewLicense", new object[] {
                        renewLicenseRequest}, this.renewLicenseOperationCompleted, userState);
        }

        private void OnrenewLicenseOperationCompleted(object arg) {
            if ((this.renewLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.renewLicenseCompleted(this, new renewLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("upgradeLicenseResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public EntitlementLifeCycleResponseType upgradeLicense([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("entitlementData", IsNullable=false)] entitlementLifeCycleDataType[] upgradeLicenseRequest) {
            object[] results = this.Invoke("upgradeLicense", new object[] {
                        upgradeLicenseRequest});
            return ((EntitlementLifeCycleResponseType)(results[0]));
        }

        public System.IAsyncResult BeginupgradeLicense(entitlementLifeCycleDataType[] upgradeLicenseRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("upgradeLicense", new object[] {
                        upgradeLicenseRequest}, callback, asyncState);
        }

        public EntitlementLifeCycleResponseType EndupgradeLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((EntitlementLifeCycleResponseType)(results[0]));
        }

        public void upgradeLicenseAsync(entitlementLifeCycleDataType[] upgradeLicenseRequest) {
            this.upgradeLicenseAsync(upgradeLicenseRequest, null);
        }

        public void upgradeLicenseAsync(entitlementLifeCycleDataType[] upgradeLicenseRequest, object userState) {
            if ((this.upgradeLicenseOperationCompleted == null)) {
                this.upgradeLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupgradeLicenseOperationCompleted);
            }
            this.InvokeAsync("upgradeLicense", new object[] {
                        upgradeLicenseRequest}, this.upgradeLicenseOperationCompleted, userState);
        }

        private void OnupgradeLicenseOperationCompleted(object arg) {
            if ((this.upgradeLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.upgradeLicenseCompleted(this, new upgradeLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("upsellLicenseResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public EntitlementLifeCycleResponseType upsellLicense([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("entitlementData", IsNullable=false)] entitlementLifeCycleDataType[] upsellLicenseRequest) {
            object[] results = this.Invoke("upsellLicense", new object[] {
                        upsellLicenseRequest});
            return ((EntitlementLifeCycleResponseType)(results[0]));
        }

        public System.IAsyncResult BeginupsellLicense(entitlementLifeCycleDataType[] upsellLicenseRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("upsellLicense", new object[] {
                        upsellLicenseRequest}, callback, asyncState);
        }

        public EntitlementLifeCycleResponseType EndupsellLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((EntitlementLifeCycleResponseType)(results[0]));
        }

        public void upsellLicenseAsync(entitlementLifeCycleDataType[] upsellLicenseRequest) {
            this.upsellLicenseAsync(upsellLicenseRequest, null);
        }

        public void upsellLicenseAsync(entitlementLifeCycleDataType[] upsellLicenseRequest, object userState) {
            if ((this.upsellLicenseOperationCompleted == null)) {
                this.upsellLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupsellLicenseOperationCompleted);
            }
            this.InvokeAsync("upsellLicense", new object[] {
                        upsellLicenseRequest}, this.upsellLicenseOperationCompleted, userState);
        }

        private void OnupsellLicenseOperationCompleted(object arg) {
            if ((this.upsellLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.upsellLicenseCompleted(this, new upsellLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("mapEntitlementsToUserResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public mapEntitlementsToUserResponseType mapEntitlementsToUser([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] mapEntitlementsToUserRequestType mapEntitlementsToUserRequest) {
            object[] results = this.Invoke("mapEntitlementsToUser", new object[] {
                        mapEntitlementsToUserRequest});
            return ((mapEntitlementsToUserResponseType)(results[0]));
        }

        public System.IAsyncResult BeginmapEntitlementsToUser(mapEntitlementsToUserRequestType mapEntitlementsToUserRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("mapEntitlementsToUser", new object[] {
                        mapEntitlementsToUserRequest}, callback, asyncState);
        }

        public mapEntitlementsToUserResponseType EndmapEntitlementsToUser(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((mapEntitlementsToUserResponseType)(results[0]));
        }

        public void mapEntitlementsToUserAsync(mapEntitlementsToUserRequestType mapEntitlementsToUserRequest) {
            this.mapEntitlementsToUserAsync(mapEntitlementsToUserRequest, null);
        }

        public void mapEntitlementsToUserAsync(mapEntitlementsToUserRequestType mapEntitlementsToUserRequest, object userState) {
            if ((this.mapEntitlementsToUserOperationCompleted == null)) {
                this.mapEntitlementsToUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnmapEntitlementsToUserOperationCompleted);
            }
            this.InvokeAsync("mapEntitlementsToUser", new object[] {
                        mapEntitlementsToUserRequest}, this.mapEntitlementsToUserOperationCompleted, userState);
        }

        private void OnmapEntitlementsToUserOperationCompleted(object arg) {
            if ((this.mapEntitlementsToUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.mapEntitlementsToUserCompleted(this, new mapEntitlementsToUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("emailEntitlementResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public emailEntitlementResponseType emailEntitlement([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] emailEntitlementRequestType emailEntitlementRequest) {
            object[] results = this.Invoke("emailEntitlement", new object[] {
                        emailEntitlementRequest});
            return ((emailEntitlementResponseType)(results[0]));
        }

        public System.IAsyncResult BeginemailEntitlement(emailEntitlementRequestType emailEntitlementRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("emailEntitlement", new object[] {
                        emailEntitlementRequest}, callback, asyncState);
        }

        public emailEntitlementResponseType EndemailEntitlement(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((emailEntitlementResponseType)(results[0]));
        }

        public void emailEntitlementAsync(emailEntitlementRequestType emailEntitlementRequest) {
            this.emailEntitlementAsync(emailEntitlementRequest, null);
        }

        public void emailEntitlementAsync(emailEntitlementRequestType emailEntitlementRequest, object userState) {
            if ((this.emailEntitlementOperationCompleted == null)) {
                this.emailEntitlementOperationCompleted = new System.Threading.SendOrPostCallback(this.OnemailEntitlementOperationCompleted);
            }
            this.InvokeAsync("emailEntitlement", new object[] {
                        emailEntitlementRequest}, this.emailEntitlementOperationCompleted, userState);
        }

        private void OnemailEntitlementOperationCompleted(object arg) {
            if ((this.emailEntitlementCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.emailEntitlementCompleted(this, new emailEntitlementCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("emailActivatableItemResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public emailActivatableItemResponseType emailActivatableItem([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] emailActivatableItemRequestType emailActivatableItemRequest) {
            object[] results = this.Invoke("emailActivatableItem", new object[] {
                        emailActivatableItemRequest});
            return ((emailActivatableItemResponseType)(results[0]));
        }

        public System.IAsyncResult BeginemailActivatableItem(emailActivatableItemRequestType emailActivatableItemRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("emailActivatableItem", new object[] {
                        emailActivatableItemRequest}, callback, asyncState);
        }

        public emailActivatableItemResponseType EndemailActivatableItem(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((emailActivatableItemResponseType)(results[0]));
        }

        public void emailActivatableItemAsync(emailActivatableItemRequestType emailActivatableItemRequest) {
            this.emailActivatableItemAsync(emailActivatableItemRequest, null);
        }

        public void emailActivatableItemAsync(emailActivatableItemRequestType emailActivatableItemRequest, object userState) {
            if ((this.emailActivatableItemOperationCompleted == null)) {
                this.emailActivatableItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnemailActivatableItemOperationCompleted);
            }
            this.InvokeAsync("emailActivatableItem", new object[] {
                        emailActivatableItemRequest}, this.emailActivatableItemOperationCompleted, userState);
        }

        private void OnemailActivatableItemOperationCompleted(object arg) {
            if ((this.emailActivatableItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.emailActivatableItemCompleted(this, new emailActivatableItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("setLineItemStateResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public setLineItemStateResponseType setLineItemState([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("lineItem", IsNullable=false)] lineItemStateDataType[] setLineItemStateRequest) {
            object[] results = this.Invoke("setLineItemState", new object[] {
                        setLineItemStateRequest});
            return ((setLineItemStateResponseType)(results[0]));
        }

        public System.IAsyncResult BeginsetLineItemState(lineItemStateDataType[] setLineItemStateRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("setLineItemState", new object[] {
                        setLineItemStateRequest}, callback, asyncState);
        }

        public setLineItemStateResponseType EndsetLineItemState(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((setLineItemStateResponseType)(results[0]));
        }

        public void setLineItemStateAsync(lineItemStateDataType[] setLineItemStateRequest) {
            this.setLineItemStateAsync(setLineItemStateRequest, null);
        }

        public void setLineItemStateAsync(lineItemStateDataType[] setLineItemStateRequest, object userState) {
            if ((this.setLineItemStateOperationCompleted == null)) {
                this.setLineItemStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetLineItemStateOperationCompleted);
            }
            this.InvokeAsync("setLineItemState", new object[] {
                        setLineItemStateRequest}, this.setLineItemStateOperationCompleted, userState);
        }

        private void OnsetLineItemStateOperationCompleted(object arg) {
            if ((this.setLineItemStateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setLineItemStateCompleted(this, new setLineItemStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("setMaintenanceLineItemStateResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public setMaintenanceLineItemStateResponseType setMaintenanceLineItemState([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("maintenanceLineItem", IsNullable=false)] maintenanceLineItemStateDataType[] setMaintenanceLineItemStateRequest) {
            object[] results = this.Invoke("setMaintenanceLineItemState", new object[] {
                        setMaintenanceLineItemStateRequest});
            return ((setMaintenanceLineItemStateResponseType)(results[0]));
        }

        public System.IAsyncResult BeginsetMaintenanceLineItemState(maintenanceLineItemStateDataType[] setMaintenanceLineItemStateRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("setMaintenanceLineItemState", new object[] {
                        setMaintenanceLineItemStateRequest}, callback, asyncState);
        }

        public setMaintenanceLineItemStateResponseType EndsetMaintenanceLineItemState(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((setMaintenanceLineItemStateResponseType)(results[0]));
        }

        public void setMaintenanceLineItemStateAsync(maintenanceLineItemStateDataType[] setMaintenanceLineItemStateRequest) {
            this.setMaintenanceLineItemStateAsync(setMaintenanceLineItemStateRequest, null);
        }

        public void setMaintenanceLineItemStateAsync(maintenanceLineItemStateDataType[] setMaintenanceLineItemStateRequest, object userState) {
            if ((this.setMaintenanceLineItemStateOperationCompleted == null)) {
                this.setMaintenanceLineItemStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetMaintenanceLineItemStateOperationCompleted);
            }
            this.InvokeAsync("setMaintenanceLineItemState", new object[] {
                        setMaintenanceLineItemStateRequest}, this.setMaintenanceLineItemStateOperationCompleted, userState);
        }

        private void OnsetMaintenanceLineItemStateOperationCompleted(object arg) {
            if ((this.setMaintenanceLineItemStateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setMaintenanceLineItemStateCompleted(this, new setMaintenanceLineItemStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("deleteWebRegKeyResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public deleteWebRegKeyResponseType deleteWebRegKey([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] deleteWebRegKeyRequestType deleteWebRegKeyRequest) {
            object[] results = this.Invoke("deleteWebRegKey", new object[] {
                        deleteWebRegKeyRequest});
            return ((deleteWebRegKeyResponseType)(results[0]));
        }

        public System.IAsyncResult BegindeleteWebRegKey(deleteWebRegKeyRequestType deleteWebRegKeyRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deleteWebRegKey", new object[] {
                        deleteWebRegKeyRequest}, callback, asyncState);
        }

        public deleteWebRegKeyResponseType EnddeleteWebRegKey(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((deleteWebRegKeyResponseType)(results[0]));
        }

        public void deleteWebRegKeyAsync(deleteWebRegKeyRequestType deleteWebRegKeyRequest) {
            this.deleteWebRegKeyAsync(deleteWebRegKeyRequest, null);
        }

        public void deleteWebRegKeyAsync(deleteWebRegKeyRequestType deleteWebRegKeyRequest, object userState) {
            if ((this.deleteWebRegKeyOperationCompleted == null)) {
                this.deleteWebRegKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteWebRegKeyOperationCompleted);
            }
            this.InvokeAsync("deleteWebRegKey", new object[] {
                        deleteWebRegKeyRequest}, this.deleteWebRegKeyOperationCompleted, userState);
        }

        private void OndeleteWebRegKeyOperationCompleted(object arg) {
            if ((this.deleteWebRegKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteWebRegKeyCompleted(this, new deleteWebRegKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("mergeEntitlementsResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public mergeEntitlementsResponseType mergeEntitlements([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] mergeEntitlementsRequestType mergeEntitlementsRequest) {
            object[] results = this.Invoke("mergeEntitlements", new object[] {
                        mergeEntitlementsRequest});
            return ((mergeEntitlementsResponseType)(results[0]));
        }

        public System.IAsyncResult BeginmergeEntitlements(mergeEntitlementsRequestType mergeEntitlementsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("mergeEntitlements", new object[] {
                        mergeEntitlementsRequest}, callback, asyncState);
        }

        public mergeEntitlementsResponseType EndmergeEntitlements(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((mergeEntitlementsResponseType)(results[0]));
        }

        public void mergeEntitlementsAsync(mergeEntitlementsRequestType mergeEntitlementsRequest) {
            this.mergeEntitlementsAsync(mergeEntitlementsRequest, null);
        }

        public void mergeEntitlementsAsync(mergeEntitlementsRequestType mergeEntitlementsRequest, object userState) {
            if ((this.mergeEntitlementsOperationCompleted == null)) {
                this.mergeEntitlementsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnmergeEntitlementsOperationCompleted);
            }
            this.InvokeAsync("mergeEntitlements", new object[] {
                        mergeEntitlementsRequest}, this.mergeEntitlementsOperationCompleted, userState);
        }

        private void OnmergeEntitlementsOperationCompleted(object arg) {
            if ((this.mergeEntitlementsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.mergeEntitlementsCompleted(this, new mergeEntitlementsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("transferEntitlementsResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public transferEntitlementsResponseType transferEntitlement([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] transferEntitlementsRequestType transferEntitlementsRequest) {
            object[] results = this.Invoke("transferEntitlement", new object[] {
                        transferEntitlementsRequest});
            return ((transferEntitlementsResponseType)(results[0]));
        }

        public System.IAsyncResult BegintransferEntitlement(transferEntitlementsRequestType transferEntitlementsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("transferEntitlement", new object[] {
                        transferEntitlementsRequest}, callback, asyncState);
        }

        public transferEntitlementsResponseType EndtransferEntitlement(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((transferEntitlementsResponseType)(results[0]));
        }

        public void transferEntitlementAsync(transferEntitlementsRequestType transferEntitlementsRequest) {
            this.transferEntitlementAsync(transferEntitlementsRequest, null);
        }

        public void transferEntitlementAsync(transferEntitlementsRequestType transferEntitlementsRequest, object userState) {
            if ((this.transferEntitlementOperationCompleted == null)) {
                this.transferEntitlementOperationCompleted = new System.Threading.SendOrPostCallback(this.OntransferEntitlementOperationCompleted);
            }
            this.InvokeAsync("transferEntitlement", new object[] {
                        transferEntitlementsRequest}, this.transferEntitlementOperationCompleted, userState);
        }

        private void OntransferEntitlementOperationCompleted(object arg) {
            if ((this.transferEntitlementCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.transferEntitlementCompleted(this, new transferEntitlementCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("transferLineItemsResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public transferLineItemsResponseType transferLineItem([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] transferLineItemsRequestType transferLineItemsRequest) {
            object[] results = this.Invoke("transferLineItem", new object[] {
                        transferLineItemsRequest});
            return ((transferLineItemsResponseType)(results[0]));
        }

        public System.IAsyncResult BegintransferLineItem(transferLineItemsRequestType transferLineItemsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("transferLineItem", new object[] {
                        transferLineItemsRequest}, callback, asyncState);
        }

        public transferLineItemsResponseType EndtransferLineItem(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((transferLineItemsResponseType)(results[0]));
        }

        public void transferLineItemAsync(transferLineItemsRequestType transferLineItemsRequest) {
            this.transferLineItemAsync(transferLineItemsRequest, null);
        }

        public void transferLineItemAsync(transferLineItemsRequestType transferLineItemsRequest, object userState) {
            if ((this.transferLineItemOperationCompleted == null)) {
                this.transferLineItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OntransferLineItemOperationCompleted);
            }
            this.InvokeAsync("transferLineItem", new object[] {
                        transferLineItemsRequest}, this.transferLineItemOperationCompleted, userState);
        }

        private void OntransferLineItemOperationCompleted(object arg) {
            if ((this.transferLineItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.transferLineItemCompleted(this, new transferLineItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getStateChangeHistoryResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getStateChangeHistoryResponseType getStateChangeHistory([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getStateChangeHistoryRequestType getStateChangeHistoryRequest) {
            object[] results = this.Invoke("getStateChangeHistory", new object[] {
                        getStateChangeHistoryRequest});
            return ((getStateChangeHistoryResponseType)(results[0]));
        }

        public System.IAsyncResult BegingetStateChangeHistory(getStateChangeHistoryRequestType getStateChangeHistoryRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getStateChangeHistory", new object[] {
                        getStateChangeHistoryRequest}, callback, asyncState);
        }

        public getStateChangeHistoryResponseType EndgetStateChangeHistory(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getStateChangeHistoryResponseType)(results[0]));
        }

        public void getStateChangeHistoryAsync(getStateChangeHistoryRequestType getStateChangeHistoryRequest) {
            this.getStateChangeHistoryAsync(getStateChangeHistoryRequest, null);
        }

        public void getStateChangeHistoryAsync(getStateChangeHistoryRequestType getStateChangeHistoryRequest, object userState) {
            if ((this.getStateChangeHistoryOperationCompleted == null)) {
                this.getStateChangeHistoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetStateChangeHistoryOperationCompleted);
            }
            this.InvokeAsync("getStateChangeHistory", new object[] {
                        getStateChangeHistoryRequest}, this.getStateChangeHistoryOperationCompleted, userState);
        }

        private void OngetStateChangeHistoryOperationCompleted(object arg) {
            if ((this.getStateChangeHistoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getStateChangeHistoryCompleted(this, new getStateChangeHistoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("linkMaintenanceLineItemResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public linkMaintenanceLineItemResponseType linkMaintenanceLineItem([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] linkMaintenanceLineItemRequestType linkMaintenanceLineItemRequest) {
            object[] results = this.Invoke("linkMaintenanceLineItem", new object[] {
                        linkMaintenanceLineItemRequest});
            return ((linkMaintenanceLineItemResponseType)(results[0]));
        }

        public System.IAsyncResult BeginlinkMaintenanceLineItem(linkMaintenanceLineItemRequestType linkMaintenanceLineItemRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("linkMaintenanceLineItem", new object[] {
                        linkMaintenanceLineItemRequest}, callback, asyncState);
        }

        public linkMaintenanceLineItemResponseType EndlinkMaintenanceLineItem(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((linkMaintenanceLineItemResponseType)(results[0]));
        }

        public void linkMaintenanceLineItemAsync(linkMaintenanceLineItemRequestType linkMaintenanceLineItemRequest) {
            this.linkMaintenanceLineItemAsync(linkMaintenanceLineItemRequest, null);
        }

        public void linkMaintenanceLineItemAsync(linkMaintenanceLineItemRequestType linkMaintenanceLineItemRequest, object userState) {
            if ((this.linkMaintenanceLineItemOperationCompleted == null)) {
                this.linkMaintenanceLineItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnlinkMaintenanceLineItemOperationCompleted);
            }
            this.InvokeAsync("linkMaintenanceLineItem", new object[] {
                        linkMaintenanceLineItemRequest}, this.linkMaintenanceLineItemOperationCompleted, userState);
        }

        private void OnlinkMaintenanceLineItemOperationCompleted(object arg) {
            if ((this.linkMaintenanceLineItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.linkMaintenanceLineItemCompleted(this, new linkMaintenanceLineItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("splitLineItemResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public splitLineItemResponseType splitLineItem([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] splitLineItemRequestType splitLineItemRequest) {
            object[] results = this.Invoke("splitLineItem", new object[] {
                        splitLineItemRequest});
            return ((splitLineItemResponseType)(results[0]));
        }

        public System.IAsyncResult BeginsplitLineItem(splitLineItemRequestType splitLineItemRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("splitLineItem", new object[] {
                        splitLineItemRequest}, callback, asyncState);
        }

        public splitLineItemResponseType EndsplitLineItem(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((splitLineItemResponseType)(results[0]));
        }

        public void splitLineItemAsync(splitLineItemRequestType splitLineItemRequest) {
            this.splitLineItemAsync(splitLineItemRequest, null);
        }

        public void splitLineItemAsync(splitLineItemRequestType splitLineItemRequest, object userState) {
            if ((this.splitLineItemOperationCompleted == null)) {
                this.splitLineItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsplitLineItemOperationCompleted);
            }
            this.InvokeAsync("splitLineItem", new object[] {
                        splitLineItemRequest}, this.splitLineItemOperationCompleted, userState);
        }

        private void OnsplitLineItemOperationCompleted(object arg) {
            if ((this.splitLineItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.splitLineItemCompleted(this, new splitLineItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("splitBulkEntitlementResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public splitBulkEntitlementResponseType splitBulkEntitlement([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] splitBulkEntitlementRequestType splitBulkEntitlementRequest) {
            object[] results = this.Invoke("splitBulkEntitlement", new object[] {
                        splitBulkEntitlementRequest});
            return ((splitBulkEntitlementResponseType)(results[0]));
        }

        public System.IAsyncResult BeginsplitBulkEntitlement(splitBulkEntitlementRequestType splitBulkEntitlementRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("splitBulkEntitlement", new object[] {
                        splitBulkEntitlementRequest}, callback, asyncState);
        }

        public splitBulkEntitlementResponseType EndsplitBulkEntitlement(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((splitBulkEntitlementResponseType)(results[0]));
        }

        public void splitBulkEntitlementAsync(splitBulkEntitlementRequestType splitBulkEntitlementRequest) {
            this.splitBulkEntitlementAsync(splitBulkEntitlementRequest, null);
        }

        public void splitBulkEntitlementAsync(splitBulkEntitlementRequestType splitBulkEntitlementRequest, object userState) {
            if ((this.splitBulkEntitlementOperationCompleted == null)) {
                this.splitBulkEntitlementOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsplitBulkEntitlementOperationCompleted);
            }
            this.InvokeAsync("splitBulkEntitlement", new object[] {
                        splitBulkEntitlementRequest}, this.splitBulkEntitlementOperationCompleted, userState);
        }

        private void OnsplitBulkEntitlementOperationCompleted(object arg) {
            if ((this.splitBulkEntitlementCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.splitBulkEntitlementCompleted(this, new splitBulkEntitlementCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getMatchingLineItemsResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getMatchingLineItemsResponseType getMatchingLineItems([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getMatchingLineItemsRequestType getMatchingLineItemsRequest) {
            object[] results = this.Invoke("getMatchingLineItems", new object[] {
                        getMatchingLineItemsRequest});
            return ((getMatchingLineItemsResponseType)(results[0]));
        }

        public System.IAsyncResult BegingetMatchingLineItems(getMatchingLineItemsRequestType getMatchingLineItemsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getMatchingLineItems", new object[] {
                        getMatchingLineItemsRequest}, callback, asyncState);
        }

        public getMatchingLineItemsResponseType EndgetMatchingLineItems(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getMatchingLineItemsResponseType)(results[0]));
        }

        public void getMatchingLineItemsAsync(getMatchingLineItemsRequestType getMatchingLineItemsRequest) {
            this.getMatchingLineItemsAsync(getMatchingLineItemsRequest, null);
        }

        public void getMatchingLineItemsAsync(getMatchingLineItemsRequestType getMatchingLineItemsRequest, object userState) {
            if ((this.getMatchingLineItemsOperationCompleted == null)) {
                this.getMatchingLineItemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetMatchingLineItemsOperationCompleted);
            }
            this.InvokeAsync("getMatchingLineItems", new object[] {
                        getMatchingLineItemsRequest}, this.getMatchingLineItemsOperationCompleted, userState);
        }

        private void OngetMatchingLineItemsOperationCompleted(object arg) {
            if ((this.getMatchingLineItemsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getMatchingLineItemsCompleted(this, new getMatchingLineItemsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getMatchingBulkEntsResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getMatchingBulkEntsResponseType getMatchingBulkEnts([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getMatchingBulkEntsRequestType getMatchingBulkEntsRequest) {
            object[] results = this.Invoke("getMatchingBulkEnts", new object[] {
                        getMatchingBulkEntsRequest});
            return ((getMatchingBulkEntsResponseType)(results[0]));
        }

        public System.IAsyncResult BegingetMatchingBulkEnts(getMatchingBulkEntsRequestType getMatchingBulkEntsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getMatchingBulkEnts", new object[] {
                        getMatchingBulkEntsRequest}, callback, asyncState);
        }

        public getMatchingBulkEntsResponseType EndgetMatchingBulkEnts(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getMatchingBulkEntsResponseType)(results[0]));
        }

        public void getMatchingBulkEntsAsync(getMatchingBulkEntsRequestType getMatchingBulkEntsRequest) {
            this.getMatchingBulkEntsAsync(getMatchingBulkEntsRequest, null);
        }

        public void getMatchingBulkEntsAsync(getMatchingBulkEntsRequestType getMatchingBulkEntsRequest, object userState) {
            if ((this.getMatchingBulkEntsOperationCompleted == null)) {
                this.getMatchingBulkEntsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetMatchingBulkEntsOperationCompleted);
            }
            this.InvokeAsync("getMatchingBulkEnts", new object[] {
                        getMatchingBulkEntsRequest}, this.getMatchingBulkEntsOperationCompleted, userState);
        }

        private void OngetMatchingBulkEntsOperationCompleted(object arg) {
            if ((this.getMatchingBulkEntsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getMatchingBulkEntsCompleted(this, new getMatchingBulkEntsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("deleteMaintenanceLineItemResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public deleteMaintenanceLineItemResponseType deleteMaintenanceLineItem([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("maintenanceLineItemData", IsNullable=false)] deleteMaintenanceLineItemDataType[] deleteMaintenanceLineItemRequest) {
            object[] results = this.Invoke("deleteMaintenanceLineItem", new object[] {
                        deleteMaintenanceLineItemRequest});
            return ((deleteMaintenanceLineItemResponseType)(results[0]));
        }

        public System.IAsyncResult BegindeleteMaintenanceLineItem(deleteMaintenanceLineItemDataType[] deleteMaintenanceLineItemRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deleteMaintenanceLineItem", new object[] {
                        deleteMaintenanceLineItemRequest}, callback, asyncState);
        }

        public deleteMaintenanceLineItemResponseType EnddeleteMaintenanceLineItem(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((deleteMaintenanceLineItemResponseType)(results[0]));
        }

        public void deleteMaintenanceLineItemAsync(deleteMaintenanceLineItemDataType[] deleteMaintenanceLineItemRequest) {
            this.deleteMaintenanceLineItemAsync(deleteMaintenanceLineItemRequest, null);
        }

        public void deleteMaintenanceLineItemAsync(deleteMaintenanceLineItemDataType[] deleteMaintenanceLineItemRequest, object userState) {
            if ((this.deleteMaintenanceLineItemOperationCompleted == null)) {
                this.deleteMaintenanceLineItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteMaintenanceLineItemOperationCompleted);
            }
            this.InvokeAsync("deleteMaintenanceLineItem", new object[] {
                        deleteMaintenanceLineItemRequest}, this.deleteMaintenanceLineItemOperationCompleted, userState);
        }

        private void OndeleteMaintenanceLineItemOperationCompleted(object arg) {
            if ((this.deleteMaintenanceLineItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteMaintenanceLineItemCompleted(this, new deleteMaintenanceLineItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("unlinkMaintenanceLineItemResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public unlinkMaintenanceLineItemResponseType unlinkMaintenanceLineItem([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] unlinkMaintenanceLineItemRequestType unlinkMaintenanceLineItemRequest) {
            object[] results = this.Invoke("unlinkMaintenanceLineItem", new object[] {
                        unlinkMaintenanceLineItemRequest});
            return ((unlinkMaintenanceLineItemResponseType)(results[0]));
        }

        public System.IAsyncResult BeginunlinkMaintenanceLineItem(unlinkMaintenanceLineItemRequestType unlinkMaintenanceLineItemRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("unlinkMaintenanceLineItem", new object[] {
                        unlinkMaintenanceLineItemRequest}, callback, asyncState);
        }

        public unlinkMaintenanceLineItemResponseType EndunlinkMaintenanceLineItem(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((unlinkMaintenanceLineItemResponseType)(results[0]));
        }

        public void unlinkMaintenanceLineItemAsync(unlinkMaintenanceLineItemRequestType unlinkMaintenanceLineItemRequest) {
            this.unlinkMaintenanceLineItemAsync(unlinkMaintenanceLineItemRequest, null);
        }

        public void unlinkMaintenanceLineItemAsync(unlinkMaintenanceLineItemRequestType unlinkMaintenanceLineItemRequest, object userState) {
            if ((this.unlinkMaintenanceLineItemOperationCompleted == null)) {
                this.unlinkMaintenanceLineItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunlinkMaintenanceLineItemOperationCompleted);
            }
            this.InvokeAsync("unlinkMaintenanceLineItem", new object[] {
                        unlinkMaintenanceLineItemRequest}, this.unlinkMaintenanceLineItemOperationCompleted, userState);
        }

        private void OnunlinkMaintenanceLineItemOperationCompleted(object arg) {
            if ((this.unlinkMaintenanceLineItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unlinkMaintenanceLineItemCompleted(this, new unlinkMaintenanceLineItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }

        public string GetWRStr(Uri uri)
        {
            return GetWebRequest(uri).Headers.ToString();
        }

        public System.Net.WebRequest GetWR(Uri uri)
        {
            return GetWebRequest(uri);
        }

        protected override System.Net.WebRequest GetWebRequest(Uri uri)
        {
            System.Net.HttpWebRequest request = ((System.Net.HttpWebRequest)(base.GetWebRequest(uri)));
            if (this.PreAuthenticate ) {
                System.Net.NetworkCredential creds = this.Credentials.GetCredential(uri, "Basic");
                if (creds != null) {
                    byte[] bCreds = new System.Text.UTF8Encoding().GetBytes(creds.UserName + ":" + creds.Password);
                    request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(bCreds);
                }
                else {
                    throw new ApplicationException("No network credentials");
                }
            }         
            return request;
        }
    
    }
}
