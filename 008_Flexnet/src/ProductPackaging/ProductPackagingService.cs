namespace Flexnet.ProductPackaging {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ProductPackagingServiceSoapBinding", Namespace="urn:com.macrovision:flexnet/operations")]
    public class ProductPackagingService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback createFeatureOperationCompleted;
        
        private System.Threading.SendOrPostCallback updateFeatureOperationCompleted;
        
        private System.Threading.SendOrPostCallback deleteFeatureOperationCompleted;
        
        private System.Threading.SendOrPostCallback getFeatureCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback getFeaturesQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback setFeatureStateOperationCompleted;
        
        private System.Threading.SendOrPostCallback createFeatureBundleOperationCompleted;
        
        private System.Threading.SendOrPostCallback updateFeatureBundleOperationCompleted;
        
        private System.Threading.SendOrPostCallback deleteFeatureBundleOperationCompleted;
        
        private System.Threading.SendOrPostCallback getFeatureBundleCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback getFeatureBundlesQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback setFeatureBundleStateOperationCompleted;
        
        private System.Threading.SendOrPostCallback createProductOperationCompleted;
        
        private System.Threading.SendOrPostCallback updateProductOperationCompleted;
        
        private System.Threading.SendOrPostCallback deleteProductOperationCompleted;
        
        private System.Threading.SendOrPostCallback getProductCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback getProductsQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback createProductCategoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback getProductCategoriesOperationCompleted;
        
        private System.Threading.SendOrPostCallback assignProductCategoriesToUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback removeProductCategoriesFromUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback getUsersForProductCategoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback assignProductCategoriesToOrgOperationCompleted;
        
        private System.Threading.SendOrPostCallback removeProductCategoriesFromOrgOperationCompleted;
        
        private System.Threading.SendOrPostCallback isEntitlementVisibleInTargetOrgOperationCompleted;
        
        private System.Threading.SendOrPostCallback isFulfillmentVisibleInTargetOrgOperationCompleted;
        
        private System.Threading.SendOrPostCallback setProductStateOperationCompleted;
        
        private System.Threading.SendOrPostCallback createMaintenanceOperationCompleted;
        
        private System.Threading.SendOrPostCallback updateMaintenanceOperationCompleted;
        
        private System.Threading.SendOrPostCallback deleteMaintenanceOperationCompleted;
        
        private System.Threading.SendOrPostCallback getMaintenanceCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback getMaintenanceQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback setMaintenanceStateOperationCompleted;
        
        private System.Threading.SendOrPostCallback createUniformSuiteOperationCompleted;
        
        private System.Threading.SendOrPostCallback updateUniformSuiteOperationCompleted;
        
        private System.Threading.SendOrPostCallback deleteUniformSuiteOperationCompleted;
        
        private System.Threading.SendOrPostCallback getUniformSuiteCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback getUniformSuiteQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback setUniformSuiteStateOperationCompleted;
        
        private System.Threading.SendOrPostCallback createPartNumberOperationCompleted;
        
        private System.Threading.SendOrPostCallback deletePartNumberOperationCompleted;
        
        private System.Threading.SendOrPostCallback getPartNumberCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback getPartNumbersQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback createProductRelationshipOperationCompleted;
        
        private System.Threading.SendOrPostCallback updateProductRelationshipOperationCompleted;
        
        private System.Threading.SendOrPostCallback deleteProductRelationshipOperationCompleted;
        
        private System.Threading.SendOrPostCallback getProductRelationshipsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getLicenseModelIdentifiersOperationCompleted;
        
        private System.Threading.SendOrPostCallback getTransactionKeyIdentifiersOperationCompleted;
        
        private System.Threading.SendOrPostCallback createOrganizationOperationCompleted;
        
        private System.Threading.SendOrPostCallback getLicenseTechnologiesQueryOperationCompleted;
        
        /// <remarks/>
        public ProductPackagingService() {
            this.Url = "http://operations.example/flexnet/services/ProductPackagingService";
        }
        
        /// <remarks/>
        public event createFeatureCompletedEventHandler createFeatureCompleted;
        
        /// <remarks/>
        public event updateFeatureCompletedEventHandler updateFeatureCompleted;
        
        /// <remarks/>
        public event deleteFeatureCompletedEventHandler deleteFeatureCompleted;
        
        /// <remarks/>
        public event getFeatureCountCompletedEventHandler getFeatureCountCompleted;
        
        /// <remarks/>
        public event getFeaturesQueryCompletedEventHandler getFeaturesQueryCompleted;
        
        /// <remarks/>
        public event setFeatureStateCompletedEventHandler setFeatureStateCompleted;
        
        /// <remarks/>
        public event createFeatureBundleCompletedEventHandler createFeatureBundleCompleted;
        
        /// <remarks/>
        public event updateFeatureBundleCompletedEventHandler updateFeatureBundleCompleted;
        
        /// <remarks/>
        public event deleteFeatureBundleCompletedEventHandler deleteFeatureBundleCompleted;
        
        /// <remarks/>
        public event getFeatureBundleCountCompletedEventHandler getFeatureBundleCountCompleted;
        
        /// <remarks/>
        public event getFeatureBundlesQueryCompletedEventHandler getFeatureBundlesQueryCompleted;
        
        /// <remarks/>
        public event setFeatureBundleStateCompletedEventHandler setFeatureBundleStateCompleted;
        
        /// <remarks/>
        public event createProductCompletedEventHandler createProductCompleted;
        
        /// <remarks/>
        public event updateProductCompletedEventHandler updateProductCompleted;
        
        /// <remarks/>
        public event deleteProductCompletedEventHandler deleteProductCompleted;
        
        /// <remarks/>
        public event getProductCountCompletedEventHandler getProductCountCompleted;
        
        /// <remarks/>
        public event getProductsQueryCompletedEventHandler getProductsQueryCompleted;
        
        /// <remarks/>
        public event createProductCategoryCompletedEventHandler createProductCategoryCompleted;
        
        /// <remarks/>
        public event getProductCategoriesCompletedEventHandler getProductCategoriesCompleted;
        
        /// <remarks/>
        public event assignProductCategoriesToUserCompletedEventHandler assignProductCategoriesToUserCompleted;
        
        /// <remarks/>
        public event removeProductCategoriesFromUserCompletedEventHandler removeProductCategoriesFromUserCompleted;
        
        /// <remarks/>
        public event getUsersForProductCategoryCompletedEventHandler getUsersForProductCategoryCompleted;
        
        /// <remarks/>
        public event assignProductCategoriesToOrgCompletedEventHandler assignProductCategoriesToOrgCompleted;
        
        /// <remarks/>
        public event removeProductCategoriesFromOrgCompletedEventHandler removeProductCategoriesFromOrgCompleted;
        
        /// <remarks/>
        public event isEntitlementVisibleInTargetOrgCompletedEventHandler isEntitlementVisibleInTargetOrgCompleted;
        
        /// <remarks/>
        public event isFulfillmentVisibleInTargetOrgCompletedEventHandler isFulfillmentVisibleInTargetOrgCompleted;
        
        /// <remarks/>
        public event setProductStateCompletedEventHandler setProductStateCompleted;
        
        /// <remarks/>
        public event createMaintenanceCompletedEventHandler createMaintenanceCompleted;
        
        /// <remarks/>
        public event updateMaintenanceCompletedEventHandler updateMaintenanceCompleted;
        
        /// <remarks/>
        public event deleteMaintenanceCompletedEventHandler deleteMaintenanceCompleted;
        
        /// <remarks/>
        public event getMaintenanceCountCompletedEventHandler getMaintenanceCountCompleted;
        
        /// <remarks/>
        public event getMaintenanceQueryCompletedEventHandler getMaintenanceQueryCompleted;
        
        /// <remarks/>
        public event setMaintenanceStateCompletedEventHandler setMaintenanceStateCompleted;
        
        /// <remarks/>
        public event createUniformSuiteCompletedEventHandler createUniformSuiteCompleted;
        
        /// <remarks/>
        public event updateUniformSuiteCompletedEventHandler updateUniformSuiteCompleted;
        
        /// <remarks/>
        public event deleteUniformSuiteCompletedEventHandler deleteUniformSuiteCompleted;
        
        /// <remarks/>
        public event getUniformSuiteCountCompletedEventHandler getUniformSuiteCountCompleted;
        
        /// <remarks/>
        public event getUniformSuiteQueryCompletedEventHandler getUniformSuiteQueryCompleted;
        
        /// <remarks/>
        public event setUniformSuiteStateCompletedEventHandler setUniformSuiteStateCompleted;
        
        /// <remarks/>
        public event createPartNumberCompletedEventHandler createPartNumberCompleted;
        
        /// <remarks/>
        public event deletePartNumberCompletedEventHandler deletePartNumberCompleted;
        
        /// <remarks/>
        public event getPartNumberCountCompletedEventHandler getPartNumberCountCompleted;
        
        /// <remarks/>
        public event getPartNumbersQueryCompletedEventHandler getPartNumbersQueryCompleted;
        
        /// <remarks/>
        public event createProductRelationshipCompletedEventHandler createProductRelationshipCompleted;
        
        /// <remarks/>
        public event updateProductRelationshipCompletedEventHandler updateProductRelationshipCompleted;
        
        /// <remarks/>
        public event deleteProductRelationshipCompletedEventHandler deleteProductRelationshipCompleted;
        
        /// <remarks/>
        public event getProductRelationshipsCompletedEventHandler getProductRelationshipsCompleted;
        
        /// <remarks/>
        public event getLicenseModelIdentifiersCompletedEventHandler getLicenseModelIdentifiersCompleted;
        
        /// <remarks/>
        public event getTransactionKeyIdentifiersCompletedEventHandler getTransactionKeyIdentifiersCompleted;
        
        /// <remarks/>
        public event createOrganizationCompletedEventHandler createOrganizationCompleted;
        
        /// <remarks/>
        public event getLicenseTechnologiesQueryCompletedEventHandler getLicenseTechnologiesQueryCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createFeatureResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public createFeatureResponseType createFeature([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("feature", IsNullable=false)] featureDataType[] createFeatureRequest) {
            object[] results = this.Invoke("createFeature", new object[] {
                        createFeatureRequest});
            return ((createFeatureResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegincreateFeature(featureDataType[] createFeatureRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createFeature", new object[] {
                        createFeatureRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public createFeatureResponseType EndcreateFeature(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((createFeatureResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void createFeatureAsync(featureDataType[] createFeatureRequest) {
            this.createFeatureAsync(createFeatureRequest, null);
        }
        
        /// <remarks/>
        public void createFeatureAsync(featureDataType[] createFeatureRequest, object userState) {
            if ((this.createFeatureOperationCompleted == null)) {
                this.createFeatureOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateFeatureOperationCompleted);
            }
            this.InvokeAsync("createFeature", new object[] {
                        createFeatureRequest}, this.createFeatureOperationCompleted, userState);
        }
        
        private void OncreateFeatureOperationCompleted(object arg) {
            if ((this.createFeatureCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createFeatureCompleted(this, new createFeatureCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("updateFeatureResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public updateFeatureResponseType updateFeature([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("feature", IsNullable=false)] updateFeatureDataType[] updateFeatureRequest) {
            object[] results = this.Invoke("updateFeature", new object[] {
                        updateFeatureRequest});
            return ((updateFeatureResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginupdateFeature(updateFeatureDataType[] updateFeatureRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("updateFeature", new object[] {
                        updateFeatureRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public updateFeatureResponseType EndupdateFeature(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((updateFeatureResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void updateFeatureAsync(updateFeatureDataType[] updateFeatureRequest) {
            this.updateFeatureAsync(updateFeatureRequest, null);
        }
        
        /// <remarks/>
        public void updateFeatureAsync(updateFeatureDataType[] updateFeatureRequest, object userState) {
            if ((this.updateFeatureOperationCompleted == null)) {
                this.updateFeatureOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateFeatureOperationCompleted);
            }
            this.InvokeAsync("updateFeature", new object[] {
                        updateFeatureRequest}, this.updateFeatureOperationCompleted, userState);
        }
        
        private void OnupdateFeatureOperationCompleted(object arg) {
            if ((this.updateFeatureCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateFeatureCompleted(this, new updateFeatureCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("deleteFeatureResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public deleteFeatureResponseType deleteFeature([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("feature", IsNullable=false)] deleteFeatureDataType[] deleteFeatureRequest) {
            object[] results = this.Invoke("deleteFeature", new object[] {
                        deleteFeatureRequest});
            return ((deleteFeatureResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegindeleteFeature(deleteFeatureDataType[] deleteFeatureRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deleteFeature", new object[] {
                        deleteFeatureRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public deleteFeatureResponseType EnddeleteFeature(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((deleteFeatureResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void deleteFeatureAsync(deleteFeatureDataType[] deleteFeatureRequest) {
            this.deleteFeatureAsync(deleteFeatureRequest, null);
        }
        
        /// <remarks/>
        public void deleteFeatureAsync(deleteFeatureDataType[] deleteFeatureRequest, object userState) {
            if ((this.deleteFeatureOperationCompleted == null)) {
                this.deleteFeatureOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteFeatureOperationCompleted);
            }
            this.InvokeAsync("deleteFeature", new object[] {
                        deleteFeatureRequest}, this.deleteFeatureOperationCompleted, userState);
        }
        
        private void OndeleteFeatureOperationCompleted(object arg) {
            if ((this.deleteFeatureCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteFeatureCompleted(this, new deleteFeatureCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getFeatureCountResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getFeatureCountResponseType getFeatureCount([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getFeatureCountRequestType getFeatureCountRequest) {
            object[] results = this.Invoke("getFeatureCount", new object[] {
                        getFeatureCountRequest});
            return ((getFeatureCountResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetFeatureCount(getFeatureCountRequestType getFeatureCountRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getFeatureCount", new object[] {
                        getFeatureCountRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getFeatureCountResponseType EndgetFeatureCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getFeatureCountResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getFeatureCountAsync(getFeatureCountRequestType getFeatureCountRequest) {
            this.getFeatureCountAsync(getFeatureCountRequest, null);
        }
        
        /// <remarks/>
        public void getFeatureCountAsync(getFeatureCountRequestType getFeatureCountRequest, object userState) {
            if ((this.getFeatureCountOperationCompleted == null)) {
                this.getFeatureCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetFeatureCountOperationCompleted);
            }
            this.InvokeAsync("getFeatureCount", new object[] {
                        getFeatureCountRequest}, this.getFeatureCountOperationCompleted, userState);
        }
        
        private void OngetFeatureCountOperationCompleted(object arg) {
            if ((this.getFeatureCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getFeatureCountCompleted(this, new getFeatureCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getFeaturesQueryResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getFeaturesQueryResponseType getFeaturesQuery([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getFeaturesQueryRequestType getFeaturesQueryRequest) {
            object[] results = this.Invoke("getFeaturesQuery", new object[] {
                        getFeaturesQueryRequest});
            return ((getFeaturesQueryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetFeaturesQuery(getFeaturesQueryRequestType getFeaturesQueryRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getFeaturesQuery", new object[] {
                        getFeaturesQueryRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getFeaturesQueryResponseType EndgetFeaturesQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getFeaturesQueryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getFeaturesQueryAsync(getFeaturesQueryRequestType getFeaturesQueryRequest) {
            this.getFeaturesQueryAsync(getFeaturesQueryRequest, null);
        }
        
        /// <remarks/>
        public void getFeaturesQueryAsync(getFeaturesQueryRequestType getFeaturesQueryRequest, object userState) {
            if ((this.getFeaturesQueryOperationCompleted == null)) {
                this.getFeaturesQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetFeaturesQueryOperationCompleted);
            }
            this.InvokeAsync("getFeaturesQuery", new object[] {
                        getFeaturesQueryRequest}, this.getFeaturesQueryOperationCompleted, userState);
        }
        
        private void OngetFeaturesQueryOperationCompleted(object arg) {
            if ((this.getFeaturesQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getFeaturesQueryCompleted(this, new getFeaturesQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("setFeatureStateResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public setFeatureStateResponseType setFeatureState([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("feature", IsNullable=false)] featureStateDataType[] setFeatureStateRequest) {
            object[] results = this.Invoke("setFeatureState", new object[] {
                        setFeatureStateRequest});
            return ((setFeatureStateResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginsetFeatureState(featureStateDataType[] setFeatureStateRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("setFeatureState", new object[] {
                        setFeatureStateRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public setFeatureStateResponseType EndsetFeatureState(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((setFeatureStateResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void setFeatureStateAsync(featureStateDataType[] setFeatureStateRequest) {
            this.setFeatureStateAsync(setFeatureStateRequest, null);
        }
        
        /// <remarks/>
        public void setFeatureStateAsync(featureStateDataType[] setFeatureStateRequest, object userState) {
            if ((this.setFeatureStateOperationCompleted == null)) {
                this.setFeatureStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetFeatureStateOperationCompleted);
            }
            this.InvokeAsync("setFeatureState", new object[] {
                        setFeatureStateRequest}, this.setFeatureStateOperationCompleted, userState);
        }
        
        private void OnsetFeatureStateOperationCompleted(object arg) {
            if ((this.setFeatureStateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setFeatureStateCompleted(this, new setFeatureStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createFeatureBundleResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public createFeatureBundleResponseType createFeatureBundle([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("featureBundle", IsNullable=false)] createFeatureBundleDataType[] createFeatureBundleRequest) {
            object[] results = this.Invoke("createFeatureBundle", new object[] {
                        createFeatureBundleRequest});
            return ((createFeatureBundleResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegincreateFeatureBundle(createFeatureBundleDataType[] createFeatureBundleRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createFeatureBundle", new object[] {
                        createFeatureBundleRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public createFeatureBundleResponseType EndcreateFeatureBundle(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((createFeatureBundleResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void createFeatureBundleAsync(createFeatureBundleDataType[] createFeatureBundleRequest) {
            this.createFeatureBundleAsync(createFeatureBundleRequest, null);
        }
        
        /// <remarks/>
        public void createFeatureBundleAsync(createFeatureBundleDataType[] createFeatureBundleRequest, object userState) {
            if ((this.createFeatureBundleOperationCompleted == null)) {
                this.createFeatureBundleOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateFeatureBundleOperationCompleted);
            }
            this.InvokeAsync("createFeatureBundle", new object[] {
                        createFeatureBundleRequest}, this.createFeatureBundleOperationCompleted, userState);
        }
        
        private void OncreateFeatureBundleOperationCompleted(object arg) {
            if ((this.createFeatureBundleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createFeatureBundleCompleted(this, new createFeatureBundleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("updateFeatureBundleResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public updateFeatureBundleResponseType updateFeatureBundle([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("featureBundle", IsNullable=false)] updateFeatureBundleDataType[] updateFeatureBundleRequest) {
            object[] results = this.Invoke("updateFeatureBundle", new object[] {
                        updateFeatureBundleRequest});
            return ((updateFeatureBundleResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginupdateFeatureBundle(updateFeatureBundleDataType[] updateFeatureBundleRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("updateFeatureBundle", new object[] {
                        updateFeatureBundleRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public updateFeatureBundleResponseType EndupdateFeatureBundle(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((updateFeatureBundleResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void updateFeatureBundleAsync(updateFeatureBundleDataType[] updateFeatureBundleRequest) {
            this.updateFeatureBundleAsync(updateFeatureBundleRequest, null);
        }
        
        /// <remarks/>
        public void updateFeatureBundleAsync(updateFeatureBundleDataType[] updateFeatureBundleRequest, object userState) {
            if ((this.updateFeatureBundleOperationCompleted == null)) {
                this.updateFeatureBundleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateFeatureBundleOperationCompleted);
            }
            this.InvokeAsync("updateFeatureBundle", new object[] {
                        updateFeatureBundleRequest}, this.updateFeatureBundleOperationCompleted, userState);
        }
        
        private void OnupdateFeatureBundleOperationCompleted(object arg) {
            if ((this.updateFeatureBundleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateFeatureBundleCompleted(this, new updateFeatureBundleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("deleteFeatureBundleResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public deleteFeatureBundleResponseType deleteFeatureBundle([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("featureBundle", IsNullable=false)] deleteFeatureBundleDataType[] deleteFeatureBundleRequest) {
            object[] results = this.Invoke("deleteFeatureBundle", new object[] {
                        deleteFeatureBundleRequest});
            return ((deleteFeatureBundleResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegindeleteFeatureBundle(deleteFeatureBundleDataType[] deleteFeatureBundleRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deleteFeatureBundle", new object[] {
                        deleteFeatureBundleRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public deleteFeatureBundleResponseType EnddeleteFeatureBundle(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((deleteFeatureBundleResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void deleteFeatureBundleAsync(deleteFeatureBundleDataType[] deleteFeatureBundleRequest) {
            this.deleteFeatureBundleAsync(deleteFeatureBundleRequest, null);
        }
        
        /// <remarks/>
        public void deleteFeatureBundleAsync(deleteFeatureBundleDataType[] deleteFeatureBundleRequest, object userState) {
            if ((this.deleteFeatureBundleOperationCompleted == null)) {
                this.deleteFeatureBundleOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteFeatureBundleOperationCompleted);
            }
            this.InvokeAsync("deleteFeatureBundle", new object[] {
                        deleteFeatureBundleRequest}, this.deleteFeatureBundleOperationCompleted, userState);
        }
        
        private void OndeleteFeatureBundleOperationCompleted(object arg) {
            if ((this.deleteFeatureBundleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteFeatureBundleCompleted(this, new deleteFeatureBundleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getFeatureBundleCountResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getFeatureBundleCountResponseType getFeatureBundleCount([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getFeatureBundleCountRequestType getFeatureBundleCountRequest) {
            object[] results = this.Invoke("getFeatureBundleCount", new object[] {
                        getFeatureBundleCountRequest});
            return ((getFeatureBundleCountResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetFeatureBundleCount(getFeatureBundleCountRequestType getFeatureBundleCountRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getFeatureBundleCount", new object[] {
                        getFeatureBundleCountRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getFeatureBundleCountResponseType EndgetFeatureBundleCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getFeatureBundleCountResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getFeatureBundleCountAsync(getFeatureBundleCountRequestType getFeatureBundleCountRequest) {
            this.getFeatureBundleCountAsync(getFeatureBundleCountRequest, null);
        }
        
        /// <remarks/>
        public void getFeatureBundleCountAsync(getFeatureBundleCountRequestType getFeatureBundleCountRequest, object userState) {
            if ((this.getFeatureBundleCountOperationCompleted == null)) {
                this.getFeatureBundleCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetFeatureBundleCountOperationCompleted);
            }
            this.InvokeAsync("getFeatureBundleCount", new object[] {
                        getFeatureBundleCountRequest}, this.getFeatureBundleCountOperationCompleted, userState);
        }
        
        private void OngetFeatureBundleCountOperationCompleted(object arg) {
            if ((this.getFeatureBundleCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getFeatureBundleCountCompleted(this, new getFeatureBundleCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getFeatureBundlesQueryResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getFeatureBundlesQueryResponseType getFeatureBundlesQuery([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getFeatureBundlesQueryRequestType getFeatureBundlesQueryRequest) {
            object[] results = this.Invoke("getFeatureBundlesQuery", new object[] {
                        getFeatureBundlesQueryRequest});
            return ((getFeatureBundlesQueryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetFeatureBundlesQuery(getFeatureBundlesQueryRequestType getFeatureBundlesQueryRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getFeatureBundlesQuery", new object[] {
                        getFeatureBundlesQueryRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getFeatureBundlesQueryResponseType EndgetFeatureBundlesQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getFeatureBundlesQueryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getFeatureBundlesQueryAsync(getFeatureBundlesQueryRequestType getFeatureBundlesQueryRequest) {
            this.getFeatureBundlesQueryAsync(getFeatureBundlesQueryRequest, null);
        }
        
        /// <remarks/>
        public void getFeatureBundlesQueryAsync(getFeatureBundlesQueryRequestType getFeatureBundlesQueryRequest, object userState) {
            if ((this.getFeatureBundlesQueryOperationCompleted == null)) {
                this.getFeatureBundlesQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetFeatureBundlesQueryOperationCompleted);
            }
            this.InvokeAsync("getFeatureBundlesQuery", new object[] {
                        getFeatureBundlesQueryRequest}, this.getFeatureBundlesQueryOperationCompleted, userState);
        }
        
        private void OngetFeatureBundlesQueryOperationCompleted(object arg) {
            if ((this.getFeatureBundlesQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getFeatureBundlesQueryCompleted(this, new getFeatureBundlesQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("setFeatureBundleStateResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public setFeatureBundleStateResponseType setFeatureBundleState([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("featureBundle", IsNullable=false)] featureBundleStateDataType[] setFeatureBundleStateRequest) {
            object[] results = this.Invoke("setFeatureBundleState", new object[] {
                        setFeatureBundleStateRequest});
            return ((setFeatureBundleStateResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginsetFeatureBundleState(featureBundleStateDataType[] setFeatureBundleStateRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("setFeatureBundleState", new object[] {
                        setFeatureBundleStateRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public setFeatureBundleStateResponseType EndsetFeatureBundleState(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((setFeatureBundleStateResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void setFeatureBundleStateAsync(featureBundleStateDataType[] setFeatureBundleStateRequest) {
            this.setFeatureBundleStateAsync(setFeatureBundleStateRequest, null);
        }
        
        /// <remarks/>
        public void setFeatureBundleStateAsync(featureBundleStateDataType[] setFeatureBundleStateRequest, object userState) {
            if ((this.setFeatureBundleStateOperationCompleted == null)) {
                this.setFeatureBundleStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetFeatureBundleStateOperationCompleted);
            }
            this.InvokeAsync("setFeatureBundleState", new object[] {
                        setFeatureBundleStateRequest}, this.setFeatureBundleStateOperationCompleted, userState);
        }
        
        private void OnsetFeatureBundleStateOperationCompleted(object arg) {
            if ((this.setFeatureBundleStateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setFeatureBundleStateCompleted(this, new setFeatureBundleStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createProductResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public createProductResponseType createProduct([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("product", IsNullable=false)] createProductDataType[] createProductRequest) {
            object[] results = this.Invoke("createProduct", new object[] {
                        createProductRequest});
            return ((createProductResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegincreateProduct(createProductDataType[] createProductRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createProduct", new object[] {
                        createProductRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public createProductResponseType EndcreateProduct(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((createProductResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void createProductAsync(createProductDataType[] createProductRequest) {
            this.createProductAsync(createProductRequest, null);
        }
        
        /// <remarks/>
        public void createProductAsync(createProductDataType[] createProductRequest, object userState) {
            if ((this.createProductOperationCompleted == null)) {
                this.createProductOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateProductOperationCompleted);
            }
            this.InvokeAsync("createProduct", new object[] {
                        createProductRequest}, this.createProductOperationCompleted, userState);
        }
        
        private void OncreateProductOperationCompleted(object arg) {
            if ((this.createProductCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createProductCompleted(this, new createProductCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("updateProductResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public updateProductResponseType updateProduct([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("product", IsNullable=false)] updateProductDataType[] updateProductRequest) {
            object[] results = this.Invoke("updateProduct", new object[] {
                        updateProductRequest});
            return ((updateProductResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginupdateProduct(updateProductDataType[] updateProductRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("updateProduct", new object[] {
                        updateProductRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public updateProductResponseType EndupdateProduct(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((updateProductResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void updateProductAsync(updateProductDataType[] updateProductRequest) {
            this.updateProductAsync(updateProductRequest, null);
        }
        
        /// <remarks/>
        public void updateProductAsync(updateProductDataType[] updateProductRequest, object userState) {
            if ((this.updateProductOperationCompleted == null)) {
                this.updateProductOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateProductOperationCompleted);
            }
            this.InvokeAsync("updateProduct", new object[] {
                        updateProductRequest}, this.updateProductOperationCompleted, userState);
        }
        
        private void OnupdateProductOperationCompleted(object arg) {
            if ((this.updateProductCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateProductCompleted(this, new updateProductCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("deleteProductResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public deleteProductResponseType deleteProduct([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("product", IsNullable=false)] deleteProductDataType[] deleteProductRequest) {
            object[] results = this.Invoke("deleteProduct", new object[] {
                        deleteProductRequest});
            return ((deleteProductResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegindeleteProduct(deleteProductDataType[] deleteProductRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deleteProduct", new object[] {
                        deleteProductRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public deleteProductResponseType EnddeleteProduct(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((deleteProductResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void deleteProductAsync(deleteProductDataType[] deleteProductRequest) {
            this.deleteProductAsync(deleteProductRequest, null);
        }
        
        /// <remarks/>
        public void deleteProductAsync(deleteProductDataType[] deleteProductRequest, object userState) {
            if ((this.deleteProductOperationCompleted == null)) {
                this.deleteProductOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteProductOperationCompleted);
            }
            this.InvokeAsync("deleteProduct", new object[] {
                        deleteProductRequest}, this.deleteProductOperationCompleted, userState);
        }
        
        private void OndeleteProductOperationCompleted(object arg) {
            if ((this.deleteProductCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteProductCompleted(this, new deleteProductCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getProductCountResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getProductCountResponseType getProductCount([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getProductCountRequestType getProductCountRequest) {
            object[] results = this.Invoke("getProductCount", new object[] {
                        getProductCountRequest});
            return ((getProductCountResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetProductCount(getProductCountRequestType getProductCountRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getProductCount", new object[] {
                        getProductCountRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getProductCountResponseType EndgetProductCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getProductCountResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getProductCountAsync(getProductCountRequestType getProductCountRequest) {
            this.getProductCountAsync(getProductCountRequest, null);
        }
        
        /// <remarks/>
        public void getProductCountAsync(getProductCountRequestType getProductCountRequest, object userState) {
            if ((this.getProductCountOperationCompleted == null)) {
                this.getProductCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetProductCountOperationCompleted);
            }
            this.InvokeAsync("getProductCount", new object[] {
                        getProductCountRequest}, this.getProductCountOperationCompleted, userState);
        }
        
        private void OngetProductCountOperationCompleted(object arg) {
            if ((this.getProductCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getProductCountCompleted(this, new getProductCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getProductsQueryResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getProductsQueryResponseType getProductsQuery([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getProductsQueryRequestType getProductsQueryRequest) {
            object[] results = this.Invoke("getProductsQuery", new object[] {
                        getProductsQueryRequest});
            return ((getProductsQueryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetProductsQuery(getProductsQueryRequestType getProductsQueryRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getProductsQuery", new object[] {
                        getProductsQueryRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getProductsQueryResponseType EndgetProductsQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getProductsQueryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getProductsQueryAsync(getProductsQueryRequestType getProductsQueryRequest) {
            this.getProductsQueryAsync(getProductsQueryRequest, null);
        }
        
        /// <remarks/>
        public void getProductsQueryAsync(getProductsQueryRequestType getProductsQueryRequest, object userState) {
            if ((this.getProductsQueryOperationCompleted == null)) {
                this.getProductsQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetProductsQueryOperationCompleted);
            }
            this.InvokeAsync("getProductsQuery", new object[] {
                        getProductsQueryRequest}, this.getProductsQueryOperationCompleted, userState);
        }
        
        private void OngetProductsQueryOperationCompleted(object arg) {
            if ((this.getProductsQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getProductsQueryCompleted(this, new getProductsQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createProductCategoryResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public createProductCategoryResponseType createProductCategory([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("productCategory", IsNullable=false)] createProductCategoryDataType[] createProductCategoryRequest) {
            object[] results = this.Invoke("createProductCategory", new object[] {
                        createProductCategoryRequest});
            return ((createProductCategoryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegincreateProductCategory(createProductCategoryDataType[] createProductCategoryRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createProductCategory", new object[] {
                        createProductCategoryRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public createProductCategoryResponseType EndcreateProductCategory(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((createProductCategoryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void createProductCategoryAsync(createProductCategoryDataType[] createProductCategoryRequest) {
            this.createProductCategoryAsync(createProductCategoryRequest, null);
        }
        
        /// <remarks/>
        public void createProductCategoryAsync(createProductCategoryDataType[] createProductCategoryRequest, object userState) {
            if ((this.createProductCategoryOperationCompleted == null)) {
                this.createProductCategoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateProductCategoryOperationCompleted);
            }
            this.InvokeAsync("createProductCategory", new object[] {
                        createProductCategoryRequest}, this.createProductCategoryOperationCompleted, userState);
        }
        
        private void OncreateProductCategoryOperationCompleted(object arg) {
            if ((this.createProductCategoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createProductCategoryCompleted(this, new createProductCategoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getProductCategoriesResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getProductCategoriesResponseType getProductCategories([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getProductCategoriesRequestType getProductCategoriesRequest) {
            object[] results = this.Invoke("getProductCategories", new object[] {
                        getProductCategoriesRequest});
            return ((getProductCategoriesResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetProductCategories(getProductCategoriesRequestType getProductCategoriesRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getProductCategories", new object[] {
                        getProductCategoriesRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getProductCategoriesResponseType EndgetProductCategories(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getProductCategoriesResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getProductCategoriesAsync(getProductCategoriesRequestType getProductCategoriesRequest) {
            this.getProductCategoriesAsync(getProductCategoriesRequest, null);
        }
        
        /// <remarks/>
        public void getProductCategoriesAsync(getProductCategoriesRequestType getProductCategoriesRequest, object userState) {
            if ((this.getProductCategoriesOperationCompleted == null)) {
                this.getProductCategoriesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetProductCategoriesOperationCompleted);
            }
            this.InvokeAsync("getProductCategories", new object[] {
                        getProductCategoriesRequest}, this.getProductCategoriesOperationCompleted, userState);
        }
        
        private void OngetProductCategoriesOperationCompleted(object arg) {
            if ((this.getProductCategoriesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getProductCategoriesCompleted(this, new getProductCategoriesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("assignProductCategoriesToUserResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public handleProductCategoriesToUserResponseType assignProductCategoriesToUser([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] handleProductCategoriesToUserRequestType assignProductCategoriesToUserRequest) {
            object[] results = this.Invoke("assignProductCategoriesToUser", new object[] {
                        assignProductCategoriesToUserRequest});
            return ((handleProductCategoriesToUserResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginassignProductCategoriesToUser(handleProductCategoriesToUserRequestType assignProductCategoriesToUserRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("assignProductCategoriesToUser", new object[] {
                        assignProductCategoriesToUserRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public handleProductCategoriesToUserResponseType EndassignProductCategoriesToUser(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((handleProductCategoriesToUserResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void assignProductCategoriesToUserAsync(handleProductCategoriesToUserRequestType assignProductCategoriesToUserRequest) {
            this.assignProductCategoriesToUserAsync(assignProductCategoriesToUserRequest, null);
        }
        
        /// <remarks/>
        public void assignProductCategoriesToUserAsync(handleProductCategoriesToUserRequestType assignProductCategoriesToUserRequest, object userState) {
            if ((this.assignProductCategoriesToUserOperationCompleted == null)) {
                this.assignProductCategoriesToUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnassignProductCategoriesToUserOperationCompleted);
            }
            this.InvokeAsync("assignProductCategoriesToUser", new object[] {
                        assignProductCategoriesToUserRequest}, this.assignProductCategoriesToUserOperationCompleted, userState);
        }
        
        private void OnassignProductCategoriesToUserOperationCompleted(object arg) {
            if ((this.assignProductCategoriesToUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.assignProductCategoriesToUserCompleted(this, new assignProductCategoriesToUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("removeProductCategoriesFromUserResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public handleProductCategoriesToUserResponseType removeProductCategoriesFromUser([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] handleProductCategoriesToUserRequestType removeProductCategoriesFromUserRequest) {
            object[] results = this.Invoke("removeProductCategoriesFromUser", new object[] {
                        removeProductCategoriesFromUserRequest});
            return ((handleProductCategoriesToUserResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginremoveProductCategoriesFromUser(handleProductCategoriesToUserRequestType removeProductCategoriesFromUserRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("removeProductCategoriesFromUser", new object[] {
                        removeProductCategoriesFromUserRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public handleProductCategoriesToUserResponseType EndremoveProductCategoriesFromUser(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((handleProductCategoriesToUserResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void removeProductCategoriesFromUserAsync(handleProductCategoriesToUserRequestType removeProductCategoriesFromUserRequest) {
            this.removeProductCategoriesFromUserAsync(removeProductCategoriesFromUserRequest, null);
        }
        
        /// <remarks/>
        public void removeProductCategoriesFromUserAsync(handleProductCategoriesToUserRequestType removeProductCategoriesFromUserRequest, object userState) {
            if ((this.removeProductCategoriesFromUserOperationCompleted == null)) {
                this.removeProductCategoriesFromUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveProductCategoriesFromUserOperationCompleted);
            }
            this.InvokeAsync("removeProductCategoriesFromUser", new object[] {
                        removeProductCategoriesFromUserRequest}, this.removeProductCategoriesFromUserOperationCompleted, userState);
        }
        
        private void OnremoveProductCategoriesFromUserOperationCompleted(object arg) {
            if ((this.removeProductCategoriesFromUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeProductCategoriesFromUserCompleted(this, new removeProductCategoriesFromUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getUsersForProductCategoryResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getUsersForProductCategoryResponseType getUsersForProductCategory([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getUsersForProductCategoryRequestType getUsersForProductCategoryRequest) {
            object[] results = this.Invoke("getUsersForProductCategory", new object[] {
                        getUsersForProductCategoryRequest});
            return ((getUsersForProductCategoryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetUsersForProductCategory(getUsersForProductCategoryRequestType getUsersForProductCategoryRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getUsersForProductCategory", new object[] {
                        getUsersForProductCategoryRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getUsersForProductCategoryResponseType EndgetUsersForProductCategory(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getUsersForProductCategoryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getUsersForProductCategoryAsync(getUsersForProductCategoryRequestType getUsersForProductCategoryRequest) {
            this.getUsersForProductCategoryAsync(getUsersForProductCategoryRequest, null);
        }
        
        /// <remarks/>
        public void getUsersForProductCategoryAsync(getUsersForProductCategoryRequestType getUsersForProductCategoryRequest, object userState) {
            if ((this.getUsersForProductCategoryOperationCompleted == null)) {
                this.getUsersForProductCategoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetUsersForProductCategoryOperationCompleted);
            }
            this.InvokeAsync("getUsersForProductCategory", new object[] {
                        getUsersForProductCategoryRequest}, this.getUsersForProductCategoryOperationCompleted, userState);
        }
        
        private void OngetUsersForProductCategoryOperationCompleted(object arg) {
            if ((this.getUsersForProductCategoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getUsersForProductCategoryCompleted(this, new getUsersForProductCategoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("assignProductCategoriesToOrgResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public handleProductCategoryToOrgResponseType assignProductCategoriesToOrg([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] handleProductCategoryToOrgRequestType assignProductCategoriesToOrgRequest) {
            object[] results = this.Invoke("assignProductCategoriesToOrg", new object[] {
                        assignProductCategoriesToOrgRequest});
            return ((handleProductCategoryToOrgResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginassignProductCategoriesToOrg(handleProductCategoryToOrgRequestType assignProductCategoriesToOrgRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("assignProductCategoriesToOrg", new object[] {
                        assignProductCategoriesToOrgRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public handleProductCategoryToOrgResponseType EndassignProductCategoriesToOrg(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((handleProductCategoryToOrgResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void assignProductCategoriesToOrgAsync(handleProductCategoryToOrgRequestType assignProductCategoriesToOrgRequest) {
            this.assignProductCategoriesToOrgAsync(assignProductCategoriesToOrgRequest, null);
        }
        
        /// <remarks/>
        public void assignProductCategoriesToOrgAsync(handleProductCategoryToOrgRequestType assignProductCategoriesToOrgRequest, object userState) {
            if ((this.assignProductCategoriesToOrgOperationCompleted == null)) {
                this.assignProductCategoriesToOrgOperationCompleted = new System.Threading.SendOrPostCallback(this.OnassignProductCategoriesToOrgOperationCompleted);
            }
            this.InvokeAsync("assignProductCategoriesToOrg", new object[] {
                        assignProductCategoriesToOrgRequest}, this.assignProductCategoriesToOrgOperationCompleted, userState);
        }
        
        private void OnassignProductCategoriesToOrgOperationCompleted(object arg) {
            if ((this.assignProductCategoriesToOrgCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.assignProductCategoriesToOrgCompleted(this, new assignProductCategoriesToOrgCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("removeProductCategoriesFromOrgResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public handleProductCategoryToOrgResponseType removeProductCategoriesFromOrg([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] handleProductCategoryToOrgRequestType removeProductCategoriesFromOrgRequest) {
            object[] results = this.Invoke("removeProductCategoriesFromOrg", new object[] {
                        removeProductCategoriesFromOrgRequest});
            return ((handleProductCategoryToOrgResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginremoveProductCategoriesFromOrg(handleProductCategoryToOrgRequestType removeProductCategoriesFromOrgRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("removeProductCategoriesFromOrg", new object[] {
                        removeProductCategoriesFromOrgRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public handleProductCategoryToOrgResponseType EndremoveProductCategoriesFromOrg(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((handleProductCategoryToOrgResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void removeProductCategoriesFromOrgAsync(handleProductCategoryToOrgRequestType removeProductCategoriesFromOrgRequest) {
            this.removeProductCategoriesFromOrgAsync(removeProductCategoriesFromOrgRequest, null);
        }
        
        /// <remarks/>
        public void removeProductCategoriesFromOrgAsync(handleProductCategoryToOrgRequestType removeProductCategoriesFromOrgRequest, object userState) {
            if ((this.removeProductCategoriesFromOrgOperationCompleted == null)) {
                this.removeProductCategoriesFromOrgOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveProductCategoriesFromOrgOperationCompleted);
            }
            this.InvokeAsync("removeProductCategoriesFromOrg", new object[] {
                        removeProductCategoriesFromOrgRequest}, this.removeProductCategoriesFromOrgOperationCompleted, userState);
        }
        
        private void OnremoveProductCategoriesFromOrgOperationCompleted(object arg) {
            if ((this.removeProductCategoriesFromOrgCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeProductCategoriesFromOrgCompleted(this, new removeProductCategoriesFromOrgCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("isEntitlementVisibleInTargetOrgResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public isEntitlementVisibleInTargetOrgResponseType isEntitlementVisibleInTargetOrg([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] isEntitlementVisibleInTargetOrgRequestType isEntitlementVisibleInTargetOrgRequest) {
            object[] results = this.Invoke("isEntitlementVisibleInTargetOrg", new object[] {
                        isEntitlementVisibleInTargetOrgRequest});
            return ((isEntitlementVisibleInTargetOrgResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginisEntitlementVisibleInTargetOrg(isEntitlementVisibleInTargetOrgRequestType isEntitlementVisibleInTargetOrgRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("isEntitlementVisibleInTargetOrg", new object[] {
                        isEntitlementVisibleInTargetOrgRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public isEntitlementVisibleInTargetOrgResponseType EndisEntitlementVisibleInTargetOrg(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((isEntitlementVisibleInTargetOrgResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void isEntitlementVisibleInTargetOrgAsync(isEntitlementVisibleInTargetOrgRequestType isEntitlementVisibleInTargetOrgRequest) {
            this.isEntitlementVisibleInTargetOrgAsync(isEntitlementVisibleInTargetOrgRequest, null);
        }
        
        /// <remarks/>
        public void isEntitlementVisibleInTargetOrgAsync(isEntitlementVisibleInTargetOrgRequestType isEntitlementVisibleInTargetOrgRequest, object userState) {
            if ((this.isEntitlementVisibleInTargetOrgOperationCompleted == null)) {
                this.isEntitlementVisibleInTargetOrgOperationCompleted = new System.Threading.SendOrPostCallback(this.OnisEntitlementVisibleInTargetOrgOperationCompleted);
            }
            this.InvokeAsync("isEntitlementVisibleInTargetOrg", new object[] {
                        isEntitlementVisibleInTargetOrgRequest}, this.isEntitlementVisibleInTargetOrgOperationCompleted, userState);
        }
        
        private void OnisEntitlementVisibleInTargetOrgOperationCompleted(object arg) {
            if ((this.isEntitlementVisibleInTargetOrgCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.isEntitlementVisibleInTargetOrgCompleted(this, new isEntitlementVisibleInTargetOrgCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("isFulfillmentVisibleInTargetOrgResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public isFulfillmentVisibleInTargetOrgResponseType isFulfillmentVisibleInTargetOrg([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] isFulfillmentVisibleInTargetOrgRequestType isFulfillmentVisibleInTargetOrgRequest) {
            object[] results = this.Invoke("isFulfillmentVisibleInTargetOrg", new object[] {
                        isFulfillmentVisibleInTargetOrgRequest});
            return ((isFulfillmentVisibleInTargetOrgResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginisFulfillmentVisibleInTargetOrg(isFulfillmentVisibleInTargetOrgRequestType isFulfillmentVisibleInTargetOrgRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("isFulfillmentVisibleInTargetOrg", new object[] {
                        isFulfillmentVisibleInTargetOrgRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public isFulfillmentVisibleInTargetOrgResponseType EndisFulfillmentVisibleInTargetOrg(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((isFulfillmentVisibleInTargetOrgResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void isFulfillmentVisibleInTargetOrgAsync(isFulfillmentVisibleInTargetOrgRequestType isFulfillmentVisibleInTargetOrgRequest) {
            this.isFulfillmentVisibleInTargetOrgAsync(isFulfillmentVisibleInTargetOrgRequest, null);
        }
        
        /// <remarks/>
        public void isFulfillmentVisibleInTargetOrgAsync(isFulfillmentVisibleInTargetOrgRequestType isFulfillmentVisibleInTargetOrgRequest, object userState) {
            if ((this.isFulfillmentVisibleInTargetOrgOperationCompleted == null)) {
                this.isFulfillmentVisibleInTargetOrgOperationCompleted = new System.Threading.SendOrPostCallback(this.OnisFulfillmentVisibleInTargetOrgOperationCompleted);
            }
            this.InvokeAsync("isFulfillmentVisibleInTargetOrg", new object[] {
                        isFulfillmentVisibleInTargetOrgRequest}, this.isFulfillmentVisibleInTargetOrgOperationCompleted, userState);
        }
        
        private void OnisFulfillmentVisibleInTargetOrgOperationCompleted(object arg) {
            if ((this.isFulfillmentVisibleInTargetOrgCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.isFulfillmentVisibleInTargetOrgCompleted(this, new isFulfillmentVisibleInTargetOrgCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("setProductStateResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public setProductStateResponseType setProductState([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("product", IsNullable=false)] productStateDataType[] setProductStateRequest) {
            object[] results = this.Invoke("setProductState", new object[] {
                        setProductStateRequest});
            return ((setProductStateResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginsetProductState(productStateDataType[] setProductStateRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("setProductState", new object[] {
                        setProductStateRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public setProductStateResponseType EndsetProductState(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((setProductStateResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void setProductStateAsync(productStateDataType[] setProductStateRequest) {
            this.setProductStateAsync(setProductStateRequest, null);
        }
        
        /// <remarks/>
        public void setProductStateAsync(productStateDataType[] setProductStateRequest, object userState) {
            if ((this.setProductStateOperationCompleted == null)) {
                this.setProductStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetProductStateOperationCompleted);
            }
            this.InvokeAsync("setProductState", new object[] {
                        setProductStateRequest}, this.setProductStateOperationCompleted, userState);
        }
        
        private void OnsetProductStateOperationCompleted(object arg) {
            if ((this.setProductStateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setProductStateCompleted(this, new setProductStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createMaintenanceResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public createMaintenanceResponseType createMaintenance([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("maintenance", IsNullable=false)] createMaintenanceDataType[] createMaintenanceRequest) {
            object[] results = this.Invoke("createMaintenance", new object[] {
                        createMaintenanceRequest});
            return ((createMaintenanceResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegincreateMaintenance(createMaintenanceDataType[] createMaintenanceRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createMaintenance", new object[] {
                        createMaintenanceRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public createMaintenanceResponseType EndcreateMaintenance(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((createMaintenanceResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void createMaintenanceAsync(createMaintenanceDataType[] createMaintenanceRequest) {
            this.createMaintenanceAsync(createMaintenanceRequest, null);
        }
        
        /// <remarks/>
        public void createMaintenanceAsync(createMaintenanceDataType[] createMaintenanceRequest, object userState) {
            if ((this.createMaintenanceOperationCompleted == null)) {
                this.createMaintenanceOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateMaintenanceOperationCompleted);
            }
            this.InvokeAsync("createMaintenance", new object[] {
                        createMaintenanceRequest}, this.createMaintenanceOperationCompleted, userState);
        }
        
        private void OncreateMaintenanceOperationCompleted(object arg) {
            if ((this.createMaintenanceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createMaintenanceCompleted(this, new createMaintenanceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("updateMaintenanceResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public updateMaintenanceResponseType updateMaintenance([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("maintenance", IsNullable=false)] updateMaintenanceDataType[] updateMaintenanceRequest) {
            object[] results = this.Invoke("updateMaintenance", new object[] {
                        updateMaintenanceRequest});
            return ((updateMaintenanceResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginupdateMaintenance(updateMaintenanceDataType[] updateMaintenanceRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("updateMaintenance", new object[] {
                        updateMaintenanceRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public updateMaintenanceResponseType EndupdateMaintenance(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((updateMaintenanceResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void updateMaintenanceAsync(updateMaintenanceDataType[] updateMaintenanceRequest) {
            this.updateMaintenanceAsync(updateMaintenanceRequest, null);
        }
        
        /// <remarks/>
        public void updateMaintenanceAsync(updateMaintenanceDataType[] updateMaintenanceRequest, object userState) {
            if ((this.updateMaintenanceOperationCompleted == null)) {
                this.updateMaintenanceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateMaintenanceOperationCompleted);
            }
            this.InvokeAsync("updateMaintenance", new object[] {
                        updateMaintenanceRequest}, this.updateMaintenanceOperationCompleted, userState);
        }
        
        private void OnupdateMaintenanceOperationCompleted(object arg) {
            if ((this.updateMaintenanceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateMaintenanceCompleted(this, new updateMaintenanceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("deleteMaintenanceResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public deleteMaintenanceResponseType deleteMaintenance([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("maintenance", IsNullable=false)] deleteMaintenanceDataType[] deleteMaintenanceRequest) {
            object[] results = this.Invoke("deleteMaintenance", new object[] {
                        deleteMaintenanceRequest});
            return ((deleteMaintenanceResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegindeleteMaintenance(deleteMaintenanceDataType[] deleteMaintenanceRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deleteMaintenance", new object[] {
                        deleteMaintenanceRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public deleteMaintenanceResponseType EnddeleteMaintenance(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((deleteMaintenanceResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void deleteMaintenanceAsync(deleteMaintenanceDataType[] deleteMaintenanceRequest) {
            this.deleteMaintenanceAsync(deleteMaintenanceRequest, null);
        }
        
        /// <remarks/>
        public void deleteMaintenanceAsync(deleteMaintenanceDataType[] deleteMaintenanceRequest, object userState) {
            if ((this.deleteMaintenanceOperationCompleted == null)) {
                this.deleteMaintenanceOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteMaintenanceOperationCompleted);
            }
            this.InvokeAsync("deleteMaintenance", new object[] {
                        deleteMaintenanceRequest}, this.deleteMaintenanceOperationCompleted, userState);
        }
        
        private void OndeleteMaintenanceOperationCompleted(object arg) {
            if ((this.deleteMaintenanceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteMaintenanceCompleted(this, new deleteMaintenanceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getMaintenanceCountResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getMaintenanceCountResponseType getMaintenanceCount([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getMaintenanceCountRequestType getMaintenanceCountRequest) {
            object[] results = this.Invoke("getMaintenanceCount", new object[] {
                        getMaintenanceCountRequest});
            return ((getMaintenanceCountResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetMaintenanceCount(getMaintenanceCountRequestType getMaintenanceCountRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getMaintenanceCount", new object[] {
                        getMaintenanceCountRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getMaintenanceCountResponseType EndgetMaintenanceCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getMaintenanceCountResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getMaintenanceCountAsync(getMaintenanceCountRequestType getMaintenanceCountRequest) {
            this.getMaintenanceCountAsync(getMaintenanceCountRequest, null);
        }
        
        /// <remarks/>
        public void getMaintenanceCountAsync(getMaintenanceCountRequestType getMaintenanceCountRequest, object userState) {
            if ((this.getMaintenanceCountOperationCompleted == null)) {
                this.getMaintenanceCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetMaintenanceCountOperationCompleted);
            }
            this.InvokeAsync("getMaintenanceCount", new object[] {
                        getMaintenanceCountRequest}, this.getMaintenanceCountOperationCompleted, userState);
        }
        
        private void OngetMaintenanceCountOperationCompleted(object arg) {
            if ((this.getMaintenanceCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getMaintenanceCountCompleted(this, new getMaintenanceCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getMaintenanceQueryResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getMaintenanceQueryResponseType getMaintenanceQuery([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getMaintenanceQueryRequestType getMaintenanceQueryRequest) {
            object[] results = this.Invoke("getMaintenanceQuery", new object[] {
                        getMaintenanceQueryRequest});
            return ((getMaintenanceQueryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetMaintenanceQuery(getMaintenanceQueryRequestType getMaintenanceQueryRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getMaintenanceQuery", new object[] {
                        getMaintenanceQueryRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getMaintenanceQueryResponseType EndgetMaintenanceQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getMaintenanceQueryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getMaintenanceQueryAsync(getMaintenanceQueryRequestType getMaintenanceQueryRequest) {
            this.getMaintenanceQueryAsync(getMaintenanceQueryRequest, null);
        }
        
        /// <remarks/>
        public void getMaintenanceQueryAsync(getMaintenanceQueryRequestType getMaintenanceQueryRequest, object userState) {
            if ((this.getMaintenanceQueryOperationCompleted == null)) {
                this.getMaintenanceQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetMaintenanceQueryOperationCompleted);
            }
            this.InvokeAsync("getMaintenanceQuery", new object[] {
                        getMaintenanceQueryRequest}, this.getMaintenanceQueryOperationCompleted, userState);
        }
        
        private void OngetMaintenanceQueryOperationCompleted(object arg) {
            if ((this.getMaintenanceQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getMaintenanceQueryCompleted(this, new getMaintenanceQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("setMaintenanceStateResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public setMaintenanceStateResponseType setMaintenanceState([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("maintenance", IsNullable=false)] maintenanceStateDataType[] setMaintenanceStateRequest) {
            object[] results = this.Invoke("setMaintenanceState", new object[] {
                        setMaintenanceStateRequest});
            return ((setMaintenanceStateResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginsetMaintenanceState(maintenanceStateDataType[] setMaintenanceStateRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("setMaintenanceState", new object[] {
                        setMaintenanceStateRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public setMaintenanceStateResponseType EndsetMaintenanceState(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((setMaintenanceStateResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void setMaintenanceStateAsync(maintenanceStateDataType[] setMaintenanceStateRequest) {
            this.setMaintenanceStateAsync(setMaintenanceStateRequest, null);
        }
        
        /// <remarks/>
        public void setMaintenanceStateAsync(maintenanceStateDataType[] setMaintenanceStateRequest, object userState) {
            if ((this.setMaintenanceStateOperationCompleted == null)) {
                this.setMaintenanceStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetMaintenanceStateOperationCompleted);
            }
            this.InvokeAsync("setMaintenanceState", new object[] {
                        setMaintenanceStateRequest}, this.setMaintenanceStateOperationCompleted, userState);
        }
        
        private void OnsetMaintenanceStateOperationCompleted(object arg) {
            if ((this.setMaintenanceStateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setMaintenanceStateCompleted(this, new setMaintenanceStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createUniformSuiteResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public createUniformSuiteResponseType createUniformSuite([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("uniformSuite", IsNullable=false)] createUniformSuiteDataType[] createUniformSuiteRequest) {
            object[] results = this.Invoke("createUniformSuite", new object[] {
                        createUniformSuiteRequest});
            return ((createUniformSuiteResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegincreateUniformSuite(createUniformSuiteDataType[] createUniformSuiteRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createUniformSuite", new object[] {
                        createUniformSuiteRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public createUniformSuiteResponseType EndcreateUniformSuite(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((createUniformSuiteResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void createUniformSuiteAsync(createUniformSuiteDataType[] createUniformSuiteRequest) {
            this.createUniformSuiteAsync(createUniformSuiteRequest, null);
        }
        
        /// <remarks/>
        public void createUniformSuiteAsync(createUniformSuiteDataType[] createUniformSuiteRequest, object userState) {
            if ((this.createUniformSuiteOperationCompleted == null)) {
                this.createUniformSuiteOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateUniformSuiteOperationCompleted);
            }
            this.InvokeAsync("createUniformSuite", new object[] {
                        createUniformSuiteRequest}, this.createUniformSuiteOperationCompleted, userState);
        }
        
        private void OncreateUniformSuiteOperationCompleted(object arg) {
            if ((this.createUniformSuiteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createUniformSuiteCompleted(this, new createUniformSuiteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("updateUniformSuiteResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public updateUniformSuiteResponseType updateUniformSuite([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("uniformSuite", IsNullable=false)] updateUniformSuiteDataType[] updateUniformSuiteRequest) {
            object[] results = this.Invoke("updateUniformSuite", new object[] {
                        updateUniformSuiteRequest});
            return ((updateUniformSuiteResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginupdateUniformSuite(updateUniformSuiteDataType[] updateUniformSuiteRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("updateUniformSuite", new object[] {
                        updateUniformSuiteRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public updateUniformSuiteResponseType EndupdateUniformSuite(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((updateUniformSuiteResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void updateUniformSuiteAsync(updateUniformSuiteDataType[] updateUniformSuiteRequest) {
            this.updateUniformSuiteAsync(updateUniformSuiteRequest, null);
        }
        
        /// <remarks/>
        public void updateUniformSuiteAsync(updateUniformSuiteDataType[] updateUniformSuiteRequest, object userState) {
            if ((this.updateUniformSuiteOperationCompleted == null)) {
                this.updateUniformSuiteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateUniformSuiteOperationCompleted);
            }
            this.InvokeAsync("updateUniformSuite", new object[] {
                        updateUniformSuiteRequest}, this.updateUniformSuiteOperationCompleted, userState);
        }
        
        private void OnupdateUniformSuiteOperationCompleted(object arg) {
            if ((this.updateUniformSuiteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateUniformSuiteCompleted(this, new updateUniformSuiteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("deleteUniformSuiteResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public deleteUniformSuiteResponseType deleteUniformSuite([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("uniformSuite", IsNullable=false)] deleteUniformSuiteDataType[] deleteUniformSuiteRequest) {
            object[] results = this.Invoke("deleteUniformSuite", new object[] {
                        deleteUniformSuiteRequest});
            return ((deleteUniformSuiteResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegindeleteUniformSuite(deleteUniformSuiteDataType[] deleteUniformSuiteRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deleteUniformSuite", new object[] {
                        deleteUniformSuiteRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public deleteUniformSuiteResponseType EnddeleteUniformSuite(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((deleteUniformSuiteResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void deleteUniformSuiteAsync(deleteUniformSuiteDataType[] deleteUniformSuiteRequest) {
            this.deleteUniformSuiteAsync(deleteUniformSuiteRequest, null);
        }
        
        /// <remarks/>
        public void deleteUniformSuiteAsync(deleteUniformSuiteDataType[] deleteUniformSuiteRequest, object userState) {
            if ((this.deleteUniformSuiteOperationCompleted == null)) {
                this.deleteUniformSuiteOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteUniformSuiteOperationCompleted);
            }
            this.InvokeAsync("deleteUniformSuite", new object[] {
                        deleteUniformSuiteRequest}, this.deleteUniformSuiteOperationCompleted, userState);
        }
        
        private void OndeleteUniformSuiteOperationCompleted(object arg) {
            if ((this.deleteUniformSuiteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteUniformSuiteCompleted(this, new deleteUniformSuiteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getUniformSuiteCountResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getUniformSuiteCountResponseType getUniformSuiteCount([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getUniformSuiteCountRequestType getUniformSuiteCountRequest) {
            object[] results = this.Invoke("getUniformSuiteCount", new object[] {
                        getUniformSuiteCountRequest});
            return ((getUniformSuiteCountResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetUniformSuiteCount(getUniformSuiteCountRequestType getUniformSuiteCountRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getUniformSuiteCount", new object[] {
                        getUniformSuiteCountRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getUniformSuiteCountResponseType EndgetUniformSuiteCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getUniformSuiteCountResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getUniformSuiteCountAsync(getUniformSuiteCountRequestType getUniformSuiteCountRequest) {
            this.getUniformSuiteCountAsync(getUniformSuiteCountRequest, null);
        }
        
        /// <remarks/>
        public void getUniformSuiteCountAsync(getUniformSuiteCountRequestType getUniformSuiteCountRequest, object userState) {
            if ((this.getUniformSuiteCountOperationCompleted == null)) {
                this.getUniformSuiteCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetUniformSuiteCountOperationCompleted);
            }
            this.InvokeAsync("getUniformSuiteCount", new object[] {
                        getUniformSuiteCountRequest}, this.getUniformSuiteCountOperationCompleted, userState);
        }
        
        private void OngetUniformSuiteCountOperationCompleted(object arg) {
            if ((this.getUniformSuiteCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getUniformSuiteCountCompleted(this, new getUniformSuiteCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getUniformSuitesQueryResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getUniformSuitesQueryResponseType getUniformSuiteQuery([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getUniformSuitesQueryRequestType getUniformSuitesQueryRequest) {
            object[] results = this.Invoke("getUniformSuiteQuery", new object[] {
                        getUniformSuitesQueryRequest});
            return ((getUniformSuitesQueryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetUniformSuiteQuery(getUniformSuitesQueryRequestType getUniformSuitesQueryRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getUniformSuiteQuery", new object[] {
                        getUniformSuitesQueryRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getUniformSuitesQueryResponseType EndgetUniformSuiteQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getUniformSuitesQueryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getUniformSuiteQueryAsync(getUniformSuitesQueryRequestType getUniformSuitesQueryRequest) {
            this.getUniformSuiteQueryAsync(getUniformSuitesQueryRequest, null);
        }
        
        /// <remarks/>
        public void getUniformSuiteQueryAsync(getUniformSuitesQueryRequestType getUniformSuitesQueryRequest, object userState) {
            if ((this.getUniformSuiteQueryOperationCompleted == null)) {
                this.getUniformSuiteQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetUniformSuiteQueryOperationCompleted);
            }
            this.InvokeAsync("getUniformSuiteQuery", new object[] {
                        getUniformSuitesQueryRequest}, this.getUniformSuiteQueryOperationCompleted, userState);
        }
        
        private void OngetUniformSuiteQueryOperationCompleted(object arg) {
            if ((this.getUniformSuiteQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getUniformSuiteQueryCompleted(this, new getUniformSuiteQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("setUniformSuiteStateResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public setUniformSuiteStateResponseType setUniformSuiteState([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("suite", IsNullable=false)] uniformSuiteStateDataType[] setUniformSuiteStateRequest) {
            object[] results = this.Invoke("setUniformSuiteState", new object[] {
                        setUniformSuiteStateRequest});
            return ((setUniformSuiteStateResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginsetUniformSuiteState(uniformSuiteStateDataType[] setUniformSuiteStateRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("setUniformSuiteState", new object[] {
                        setUniformSuiteStateRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public setUniformSuiteStateResponseType EndsetUniformSuiteState(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((setUniformSuiteStateResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void setUniformSuiteStateAsync(uniformSuiteStateDataType[] setUniformSuiteStateRequest) {
            this.setUniformSuiteStateAsync(setUniformSuiteStateRequest, null);
        }
        
        /// <remarks/>
        public void setUniformSuiteStateAsync(uniformSuiteStateDataType[] setUniformSuiteStateRequest, object userState) {
            if ((this.setUniformSuiteStateOperationCompleted == null)) {
                this.setUniformSuiteStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetUniformSuiteStateOperationCompleted);
            }
            this.InvokeAsync("setUniformSuiteState", new object[] {
                        setUniformSuiteStateRequest}, this.setUniformSuiteStateOperationCompleted, userState);
        }
        
        private void OnsetUniformSuiteStateOperationCompleted(object arg) {
            if ((this.setUniformSuiteStateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setUniformSuiteStateCompleted(this, new setUniformSuiteStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createPartNumberResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public createPartNumberResponseType createPartNumber([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] createPartNumberRequestType createPartNumberRequest) {
            object[] results = this.Invoke("createPartNumber", new object[] {
                        createPartNumberRequest});
            return ((createPartNumberResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegincreatePartNumber(createPartNumberRequestType createPartNumberRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createPartNumber", new object[] {
                        createPartNumberRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public createPartNumberResponseType EndcreatePartNumber(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((createPartNumberResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void createPartNumberAsync(createPartNumberRequestType createPartNumberRequest) {
            this.createPartNumberAsync(createPartNumberRequest, null);
        }
        
        /// <remarks/>
        public void createPartNumberAsync(createPartNumberRequestType createPartNumberRequest, object userState) {
            if ((this.createPartNumberOperationCompleted == null)) {
                this.createPartNumberOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreatePartNumberOperationCompleted);
            }
            this.InvokeAsync("createPartNumber", new object[] {
                        createPartNumberRequest}, this.createPartNumberOperationCompleted, userState);
        }
        
        private void OncreatePartNumberOperationCompleted(object arg) {
            if ((this.createPartNumberCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createPartNumberCompleted(this, new createPartNumberCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("deletePartNumberResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public deletePartNumberResponseType deletePartNumber([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("partNumber", IsNullable=false)] deletePartNumberDataType[] deletePartNumberRequest) {
            object[] results = this.Invoke("deletePartNumber", new object[] {
                        deletePartNumberRequest});
            return ((deletePartNumberResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegindeletePartNumber(deletePartNumberDataType[] deletePartNumberRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deletePartNumber", new object[] {
                        deletePartNumberRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public deletePartNumberResponseType EnddeletePartNumber(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((deletePartNumberResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void deletePartNumberAsync(deletePartNumberDataType[] deletePartNumberRequest) {
            this.deletePartNumberAsync(deletePartNumberRequest, null);
        }
        
        /// <remarks/>
        public void deletePartNumberAsync(deletePartNumberDataType[] deletePartNumberRequest, object userState) {
            if ((this.deletePartNumberOperationCompleted == null)) {
                this.deletePartNumberOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeletePartNumberOperationCompleted);
            }
            this.InvokeAsync("deletePartNumber", new object[] {
                        deletePartNumberRequest}, this.deletePartNumberOperationCompleted, userState);
        }
        
        private void OndeletePartNumberOperationCompleted(object arg) {
            if ((this.deletePartNumberCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deletePartNumberCompleted(this, new deletePartNumberCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getPartNumberCountResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getPartNumberCountResponseType getPartNumberCount([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getPartNumberCountRequestType getPartNumberCountRequest) {
            object[] results = this.Invoke("getPartNumberCount", new object[] {
                        getPartNumberCountRequest});
            return ((getPartNumberCountResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetPartNumberCount(getPartNumberCountRequestType getPartNumberCountRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getPartNumberCount", new object[] {
                        getPartNumberCountRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getPartNumberCountResponseType EndgetPartNumberCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getPartNumberCountResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getPartNumberCountAsync(getPartNumberCountRequestType getPartNumberCountRequest) {
            this.getPartNumberCountAsync(getPartNumberCountRequest, null);
        }
        
        /// <remarks/>
        public void getPartNumberCountAsync(getPartNumberCountRequestType getPartNumberCountRequest, object userState) {
            if ((this.getPartNumberCountOperationCompleted == null)) {
                this.getPartNumberCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetPartNumberCountOperationCompleted);
            }
            this.InvokeAsync("getPartNumberCount", new object[] {
                        getPartNumberCountRequest}, this.getPartNumberCountOperationCompleted, userState);
        }
        
        private void OngetPartNumberCountOperationCompleted(object arg) {
            if ((this.getPartNumberCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getPartNumberCountCompleted(this, new getPartNumberCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getPartNumbersQueryResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getPartNumbersQueryResponseType getPartNumbersQuery([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getPartNumbersQueryRequestType getPartNumbersQueryRequest) {
            object[] results = this.Invoke("getPartNumbersQuery", new object[] {
                        getPartNumbersQueryRequest});
            return ((getPartNumbersQueryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetPartNumbersQuery(getPartNumbersQueryRequestType getPartNumbersQueryRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getPartNumbersQuery", new object[] {
                        getPartNumbersQueryRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getPartNumbersQueryResponseType EndgetPartNumbersQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getPartNumbersQueryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getPartNumbersQueryAsync(getPartNumbersQueryRequestType getPartNumbersQueryRequest) {
            this.getPartNumbersQueryAsync(getPartNumbersQueryRequest, null);
        }
        
        /// <remarks/>
        public void getPartNumbersQueryAsync(getPartNumbersQueryRequestType getPartNumbersQueryRequest, object userState) {
            if ((this.getPartNumbersQueryOperationCompleted == null)) {
                this.getPartNumbersQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetPartNumbersQueryOperationCompleted);
            }
            this.InvokeAsync("getPartNumbersQuery", new object[] {
                        getPartNumbersQueryRequest}, this.getPartNumbersQueryOperationCompleted, userState);
        }
        
        private void OngetPartNumbersQueryOperationCompleted(object arg) {
            if ((this.getPartNumbersQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getPartNumbersQueryCompleted(this, new getPartNumbersQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createProductRelationshipResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public createProductRelationshipResponseType createProductRelationship([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("relationship", IsNullable=false)] productRelationshipDataType[] createProductRelationshipRequest) {
            object[] results = this.Invoke("createProductRelationship", new object[] {
                        createProductRelationshipRequest});
            return ((createProductRelationshipResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegincreateProductRelationship(productRelationshipDataType[] createProductRelationshipRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createProductRelationship", new object[] {
                        createProductRelationshipRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public createProductRelationshipResponseType EndcreateProductRelationship(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((createProductRelationshipResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void createProductRelationshipAsync(productRelationshipDataType[] createProductRelationshipRequest) {
            this.createProductRelationshipAsync(createProductRelationshipRequest, null);
        }
        
        /// <remarks/>
        public void createProductRelationshipAsync(productRelationshipDataType[] createProductRelationshipRequest, object userState) {
            if ((this.createProductRelationshipOperationCompleted == null)) {
                this.createProductRelationshipOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateProductRelationshipOperationCompleted);
            }
            this.InvokeAsync("createProductRelationship", new object[] {
                        createProductRelationshipRequest}, this.createProductRelationshipOperationCompleted, userState);
        }
        
        private void OncreateProductRelationshipOperationCompleted(object arg) {
            if ((this.createProductRelationshipCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createProductRelationshipCompleted(this, new createProductRelationshipCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("updateProductRelationshipResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public updateProductRelationshipResponseType updateProductRelationship([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("relationship", IsNullable=false)] updateProductRelationshipDataType[] updateProductRelationshipRequest) {
            object[] results = this.Invoke("updateProductRelationship", new object[] {
                        updateProductRelationshipRequest});
            return ((updateProductRelationshipResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginupdateProductRelationship(updateProductRelationshipDataType[] updateProductRelationshipRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("updateProductRelationship", new object[] {
                        updateProductRelationshipRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public updateProductRelationshipResponseType EndupdateProductRelationship(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((updateProductRelationshipResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void updateProductRelationshipAsync(updateProductRelationshipDataType[] updateProductRelationshipRequest) {
            this.updateProductRelationshipAsync(updateProductRelationshipRequest, null);
        }
        
        /// <remarks/>
        public void updateProductRelationshipAsync(updateProductRelationshipDataType[] updateProductRelationshipRequest, object userState) {
            if ((this.updateProductRelationshipOperationCompleted == null)) {
                this.updateProductRelationshipOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateProductRelationshipOperationCompleted);
            }
            this.InvokeAsync("updateProductRelationship", new object[] {
                        updateProductRelationshipRequest}, this.updateProductRelationshipOperationCompleted, userState);
        }
        
        private void OnupdateProductRelationshipOperationCompleted(object arg) {
            if ((this.updateProductRelationshipCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateProductRelationshipCompleted(this, new updateProductRelationshipCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("deleteProductRelationshipResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public deleteProductRelationshipResponseType deleteProductRelationship([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("relationship", IsNullable=false)] productRelationshipDataType[] deleteProductRelationshipRequest) {
            object[] results = this.Invoke("deleteProductRelationship", new object[] {
                        deleteProductRelationshipRequest});
            return ((deleteProductRelationshipResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegindeleteProductRelationship(productRelationshipDataType[] deleteProductRelationshipRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deleteProductRelationship", new object[] {
                        deleteProductRelationshipRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public deleteProductRelationshipResponseType EnddeleteProductRelationship(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((deleteProductRelationshipResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void deleteProductRelationshipAsync(productRelationshipDataType[] deleteProductRelationshipRequest) {
            this.deleteProductRelationshipAsync(deleteProductRelationshipRequest, null);
        }
        
        /// <remarks/>
        public void deleteProductRelationshipAsync(productRelationshipDataType[] deleteProductRelationshipRequest, object userState) {
            if ((this.deleteProductRelationshipOperationCompleted == null)) {
                this.deleteProductRelationshipOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteProductRelationshipOperationCompleted);
            }
            this.InvokeAsync("deleteProductRelationship", new object[] {
                        deleteProductRelationshipRequest}, this.deleteProductRelationshipOperationCompleted, userState);
        }
        
        private void OndeleteProductRelationshipOperationCompleted(object arg) {
            if ((this.deleteProductRelationshipCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteProductRelationshipCompleted(this, new deleteProductRelationshipCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getProductRelationshipsResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getProductRelationshipsResponseType getProductRelationships([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getProductRelationshipsRequestType getProductRelationshipsRequest) {
            object[] results = this.Invoke("getProductRelationships", new object[] {
                        getProductRelationshipsRequest});
            return ((getProductRelationshipsResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetProductRelationships(getProductRelationshipsRequestType getProductRelationshipsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getProductRelationships", new object[] {
                        getProductRelationshipsRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getProductRelationshipsResponseType EndgetProductRelationships(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getProductRelationshipsResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getProductRelationshipsAsync(getProductRelationshipsRequestType getProductRelationshipsRequest) {
            this.getProductRelationshipsAsync(getProductRelationshipsRequest, null);
        }
        
        /// <remarks/>
        public void getProductRelationshipsAsync(getProductRelationshipsRequestType getProductRelationshipsRequest, object userState) {
            if ((this.getProductRelationshipsOperationCompleted == null)) {
                this.getProductRelationshipsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetProductRelationshipsOperationCompleted);
            }
            this.InvokeAsync("getProductRelationships", new object[] {
                        getProductRelationshipsRequest}, this.getProductRelationshipsOperationCompleted, userState);
        }
        
        private void OngetProductRelationshipsOperationCompleted(object arg) {
            if ((this.getProductRelationshipsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getProductRelationshipsCompleted(this, new getProductRelationshipsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getModelIdentifiersResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getModelIdentifiersResponseType getLicenseModelIdentifiers([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getModelIdentifiersRequestType getModelIdentifiersRequest) {
            object[] results = this.Invoke("getLicenseModelIdentifiers", new object[] {
                        getModelIdentifiersRequest});
            return ((getModelIdentifiersResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetLicenseModelIdentifiers(getModelIdentifiersRequestType getModelIdentifiersRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getLicenseModelIdentifiers", new object[] {
                        getModelIdentifiersRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getModelIdentifiersResponseType EndgetLicenseModelIdentifiers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getModelIdentifiersResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getLicenseModelIdentifiersAsync(getModelIdentifiersRequestType getModelIdentifiersRequest) {
            this.getLicenseModelIdentifiersAsync(getModelIdentifiersRequest, null);
        }
        
        /// <remarks/>
        public void getLicenseModelIdentifiersAsync(getModelIdentifiersRequestType getModelIdentifiersRequest, object userState) {
            if ((this.getLicenseModelIdentifiersOperationCompleted == null)) {
                this.getLicenseModelIdentifiersOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetLicenseModelIdentifiersOperationCompleted);
            }
            this.InvokeAsync("getLicenseModelIdentifiers", new object[] {
                        getModelIdentifiersRequest}, this.getLicenseModelIdentifiersOperationCompleted, userState);
        }
        
        private void OngetLicenseModelIdentifiersOperationCompleted(object arg) {
            if ((this.getLicenseModelIdentifiersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getLicenseModelIdentifiersCompleted(this, new getLicenseModelIdentifiersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getTransactionKeyIdentifiersResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getTransactionKeyIdentifiersResponseType getTransactionKeyIdentifiers([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getTransactionKeyIdentifiersRequestType getTransactionKeyIdentifiersRequest) {
            object[] results = this.Invoke("getTransactionKeyIdentifiers", new object[] {
                        getTransactionKeyIdentifiersRequest});
            return ((getTransactionKeyIdentifiersResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetTransactionKeyIdentifiers(getTransactionKeyIdentifiersRequestType getTransactionKeyIdentifiersRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getTransactionKeyIdentifiers", new object[] {
                        getTransactionKeyIdentifiersRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getTransactionKeyIdentifiersResponseType EndgetTransactionKeyIdentifiers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getTransactionKeyIdentifiersResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getTransactionKeyIdentifiersAsync(getTransactionKeyIdentifiersRequestType getTransactionKeyIdentifiersRequest) {
            this.getTransactionKeyIdentifiersAsync(getTransactionKeyIdentifiersRequest, null);
        }
        
        /// <remarks/>
        public void getTransactionKeyIdentifiersAsync(getTransactionKeyIdentifiersRequestType getTransactionKeyIdentifiersRequest, object userState) {
            if ((this.getTransactionKeyIdentifiersOperationCompleted == null)) {
                this.getTransactionKeyIdentifiersOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetTransactionKeyIdentifiersOperationCompleted);
            }
            this.InvokeAsync("getTransactionKeyIdentifiers", new object[] {
                        getTransactionKeyIdentifiersRequest}, this.getTransactionKeyIdentifiersOperationCompleted, userState);
        }
        
        private void OngetTransactionKeyIdentifiersOperationCompleted(object arg) {
            if ((this.getTransactionKeyIdentifiersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getTransactionKeyIdentifiersCompleted(this, new getTransactionKeyIdentifiersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createOrganizationResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public createOrganizationResponseType createOrganization([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("organization", IsNullable=false)] organizationBasicDataType[] createOrganizationRequest) {
            object[] results = this.Invoke("createOrganization", new object[] {
                        createOrganizationRequest});
            return ((createOrganizationResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegincreateOrganization(organizationBasicDataType[] createOrganizationRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createOrganization", new object[] {
                        createOrganizationRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public createOrganizationResponseType EndcreateOrganization(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((createOrganizationResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void createOrganizationAsync(organizationBasicDataType[] createOrganizationRequest) {
            this.createOrganizationAsync(createOrganizationRequest, null);
        }
        
        /// <remarks/>
        public void createOrganizationAsync(organizationBasicDataType[] createOrganizationRequest, object userState) {
            if ((this.createOrganizationOperationCompleted == null)) {
                this.createOrganizationOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateOrganizationOperationCompleted);
            }
            this.InvokeAsync("createOrganization", new object[] {
                        createOrganizationRequest}, this.createOrganizationOperationCompleted, userState);
        }
        
        private void OncreateOrganizationOperationCompleted(object arg) {
            if ((this.createOrganizationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createOrganizationCompleted(this, new createOrganizationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getLicenseTechnologyQueryResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getLicenseTechnologyQueryResponseType getLicenseTechnologiesQuery([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getLicenseTechnologyQueryRequestType getLicenseTechnologyQueryRequest) {
            object[] results = this.Invoke("getLicenseTechnologiesQuery", new object[] {
                        getLicenseTechnologyQueryRequest});
            return ((getLicenseTechnologyQueryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetLicenseTechnologiesQuery(getLicenseTechnologyQueryRequestType getLicenseTechnologyQueryRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getLicenseTechnologiesQuery", new object[] {
                        getLicenseTechnologyQueryRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public getLicenseTechnologyQueryResponseType EndgetLicenseTechnologiesQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getLicenseTechnologyQueryResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void getLicenseTechnologiesQueryAsync(getLicenseTechnologyQueryRequestType getLicenseTechnologyQueryRequest) {
            this.getLicenseTechnologiesQueryAsync(getLicenseTechnologyQueryRequest, null);
        }
        
        /// <remarks/>
        public void getLicenseTechnologiesQueryAsync(getLicenseTechnologyQueryRequestType getLicenseTechnologyQueryRequest, object userState) {
            if ((this.getLicenseTechnologiesQueryOperationCompleted == null)) {
                this.getLicenseTechnologiesQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetLicenseTechnologiesQueryOperationCompleted);
            }
            this.InvokeAsync("getLicenseTechnologiesQuery", new object[] {
                        getLicenseTechnologyQueryRequest}, this.getLicenseTechnologiesQueryOperationCompleted, userState);
        }
        
        private void OngetLicenseTechnologiesQueryOperationCompleted(object arg) {
            if ((this.getLicenseTechnologiesQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getLicenseTechnologiesQueryCompleted(this, new getLicenseTechnologiesQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        /// <remarks/>   
        public string GetWRStr(System.Uri uri)        {
            return GetWebRequest(uri).Headers.ToString();
        }

        /// <remarks/>   
        public System.Net.WebRequest GetWR(System.Uri uri)        {
            return GetWebRequest(uri);
        }

        protected override System.Net.WebRequest GetWebRequest(System.Uri uri)
        {
            System.Net.HttpWebRequest webRequest = (System.Net.HttpWebRequest)base.GetWebRequest(uri);
            if (PreAuthenticate)
            {
                System.Net.NetworkCredential networkCredential = Credentials.GetCredential(uri, "Basic");
                if (networkCredential != null)
                {
                    byte[] credentialBytes = new System.Text.UTF8Encoding().GetBytes(networkCredential.UserName + ":" + networkCredential.Password);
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
