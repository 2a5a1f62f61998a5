// The data types, delegates and event args that the ProductPackagingService proxy uses (the generator's other output):
// the data types are passed through as the proxy hands them on and carry no members of their own.
namespace Flexnet.ProductPackaging {
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createFeatureBundleDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createFeatureBundleResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createFeatureResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createMaintenanceDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createMaintenanceResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createOrganizationResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createPartNumberRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createPartNumberResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createProductCategoryDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createProductCategoryResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createProductDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createProductRelationshipResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createProductResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createUniformSuiteDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createUniformSuiteResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteFeatureBundleDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteFeatureBundleResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteFeatureDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteFeatureResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteMaintenanceDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteMaintenanceResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deletePartNumberDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deletePartNumberResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteProductDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteProductRelationshipResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteProductResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteUniformSuiteDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteUniformSuiteResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class featureBundleStateDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class featureDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class featureStateDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getFeatureBundleCountRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getFeatureBundleCountResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getFeatureBundlesQueryRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getFeatureBundlesQueryResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getFeatureCountRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getFeatureCountResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getFeaturesQueryRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getFeaturesQueryResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getLicenseTechnologyQueryRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getLicenseTechnologyQueryResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getMaintenanceCountRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getMaintenanceCountResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getMaintenanceQueryRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getMaintenanceQueryResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getModelIdentifiersRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getModelIdentifiersResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getPartNumberCountRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getPartNumberCountResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getPartNumbersQueryRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getPartNumbersQueryResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getProductCategoriesRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getProductCategoriesResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getProductCountRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getProductCountResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getProductRelationshipsRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getProductRelationshipsResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getProductsQueryRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getProductsQueryResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getTransactionKeyIdentifiersRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getTransactionKeyIdentifiersResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getUniformSuiteCountRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getUniformSuiteCountResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getUniformSuitesQueryRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getUniformSuitesQueryResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getUsersForProductCategoryRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getUsersForProductCategoryResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class handleProductCategoriesToUserRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class handleProductCategoriesToUserResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class handleProductCategoryToOrgRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class handleProductCategoryToOrgResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class isEntitlementVisibleInTargetOrgRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class isEntitlementVisibleInTargetOrgResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class isFulfillmentVisibleInTargetOrgRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class isFulfillmentVisibleInTargetOrgResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class maintenanceStateDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class organizationBasicDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class productRelationshipDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class productStateDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class setFeatureBundleStateResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class setFeatureStateResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class setMaintenanceStateResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class setProductStateResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class setUniformSuiteStateResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class uniformSuiteStateDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateFeatureBundleDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateFeatureBundleResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateFeatureDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateFeatureResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateMaintenanceDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateMaintenanceResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateProductDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateProductRelationshipDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateProductRelationshipResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateProductResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateUniformSuiteDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateUniformSuiteResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void createFeatureCompletedEventHandler(object sender, createFeatureCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class createFeatureCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createFeatureCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public createFeatureResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((createFeatureResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void updateFeatureCompletedEventHandler(object sender, updateFeatureCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class updateFeatureCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal updateFeatureCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public updateFeatureResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((updateFeatureResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void deleteFeatureCompletedEventHandler(object sender, deleteFeatureCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class deleteFeatureCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal deleteFeatureCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public deleteFeatureResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((deleteFeatureResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getFeatureCountCompletedEventHandler(object sender, getFeatureCountCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getFeatureCountCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getFeatureCountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getFeatureCountResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getFeatureCountResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getFeaturesQueryCompletedEventHandler(object sender, getFeaturesQueryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getFeaturesQueryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getFeaturesQueryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getFeaturesQueryResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getFeaturesQueryResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void setFeatureStateCompletedEventHandler(object sender, setFeatureStateCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class setFeatureStateCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal setFeatureStateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public setFeatureStateResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((setFeatureStateResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void createFeatureBundleCompletedEventHandler(object sender, createFeatureBundleCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class createFeatureBundleCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createFeatureBundleCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public createFeatureBundleResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((createFeatureBundleResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void updateFeatureBundleCompletedEventHandler(object sender, updateFeatureBundleCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class updateFeatureBundleCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal updateFeatureBundleCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public updateFeatureBundleResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((updateFeatureBundleResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void deleteFeatureBundleCompletedEventHandler(object sender, deleteFeatureBundleCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class deleteFeatureBundleCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal deleteFeatureBundleCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public deleteFeatureBundleResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((deleteFeatureBundleResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getFeatureBundleCountCompletedEventHandler(object sender, getFeatureBundleCountCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getFeatureBundleCountCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getFeatureBundleCountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getFeatureBundleCountResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getFeatureBundleCountResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getFeatureBundlesQueryCompletedEventHandler(object sender, getFeatureBundlesQueryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getFeatureBundlesQueryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getFeatureBundlesQueryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getFeatureBundlesQueryResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getFeatureBundlesQueryResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void setFeatureBundleStateCompletedEventHandler(object sender, setFeatureBundleStateCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class setFeatureBundleStateCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal setFeatureBundleStateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public setFeatureBundleStateResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((setFeatureBundleStateResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void createProductCompletedEventHandler(object sender, createProductCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class createProductCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createProductCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public createProductResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((createProductResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void updateProductCompletedEventHandler(object sender, updateProductCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class updateProductCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal updateProductCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public updateProductResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((updateProductResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void deleteProductCompletedEventHandler(object sender, deleteProductCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class deleteProductCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal deleteProductCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public deleteProductResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((deleteProductResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getProductCountCompletedEventHandler(object sender, getProductCountCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getProductCountCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getProductCountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getProductCountResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getProductCountResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getProductsQueryCompletedEventHandler(object sender, getProductsQueryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getProductsQueryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getProductsQueryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getProductsQueryResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getProductsQueryResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void createProductCategoryCompletedEventHandler(object sender, createProductCategoryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class createProductCategoryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createProductCategoryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public createProductCategoryResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((createProductCategoryResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getProductCategoriesCompletedEventHandler(object sender, getProductCategoriesCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getProductCategoriesCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getProductCategoriesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getProductCategoriesResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getProductCategoriesResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void assignProductCategoriesToUserCompletedEventHandler(object sender, assignProductCategoriesToUserCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class assignProductCategoriesToUserCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal assignProductCategoriesToUserCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public handleProductCategoriesToUserResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((handleProductCategoriesToUserResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void removeProductCategoriesFromUserCompletedEventHandler(object sender, removeProductCategoriesFromUserCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class removeProductCategoriesFromUserCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal removeProductCategoriesFromUserCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public handleProductCategoriesToUserResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((handleProductCategoriesToUserResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getUsersForProductCategoryCompletedEventHandler(object sender, getUsersForProductCategoryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getUsersForProductCategoryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getUsersForProductCategoryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getUsersForProductCategoryResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getUsersForProductCategoryResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void assignProductCategoriesToOrgCompletedEventHandler(object sender, assignProductCategoriesToOrgCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class assignProductCategoriesToOrgCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal assignProductCategoriesToOrgCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public handleProductCategoryToOrgResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((handleProductCategoryToOrgResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void removeProductCategoriesFromOrgCompletedEventHandler(object sender, removeProductCategoriesFromOrgCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class removeProductCategoriesFromOrgCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal removeProductCategoriesFromOrgCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public handleProductCategoryToOrgResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((handleProductCategoryToOrgResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void isEntitlementVisibleInTargetOrgCompletedEventHandler(object sender, isEntitlementVisibleInTargetOrgCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class isEntitlementVisibleInTargetOrgCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal isEntitlementVisibleInTargetOrgCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public isEntitlementVisibleInTargetOrgResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((isEntitlementVisibleInTargetOrgResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void isFulfillmentVisibleInTargetOrgCompletedEventHandler(object sender, isFulfillmentVisibleInTargetOrgCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class isFulfillmentVisibleInTargetOrgCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal isFulfillmentVisibleInTargetOrgCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public isFulfillmentVisibleInTargetOrgResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((isFulfillmentVisibleInTargetOrgResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void setProductStateCompletedEventHandler(object sender, setProductStateCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class setProductStateCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal setProductStateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public setProductStateResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((setProductStateResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void createMaintenanceCompletedEventHandler(object sender, createMaintenanceCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class createMaintenanceCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createMaintenanceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public createMaintenanceResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((createMaintenanceResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void updateMaintenanceCompletedEventHandler(object sender, updateMaintenanceCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class updateMaintenanceCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal updateMaintenanceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public updateMaintenanceResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((updateMaintenanceResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void deleteMaintenanceCompletedEventHandler(object sender, deleteMaintenanceCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class deleteMaintenanceCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal deleteMaintenanceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public deleteMaintenanceResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((deleteMaintenanceResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getMaintenanceCountCompletedEventHandler(object sender, getMaintenanceCountCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getMaintenanceCountCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getMaintenanceCountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getMaintenanceCountResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getMaintenanceCountResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getMaintenanceQueryCompletedEventHandler(object sender, getMaintenanceQueryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getMaintenanceQueryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getMaintenanceQueryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getMaintenanceQueryResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getMaintenanceQueryResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void setMaintenanceStateCompletedEventHandler(object sender, setMaintenanceStateCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class setMaintenanceStateCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal setMaintenanceStateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public setMaintenanceStateResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((setMaintenanceStateResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void createUniformSuiteCompletedEventHandler(object sender, createUniformSuiteCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class createUniformSuiteCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createUniformSuiteCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public createUniformSuiteResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((createUniformSuiteResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void updateUniformSuiteCompletedEventHandler(object sender, updateUniformSuiteCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class updateUniformSuiteCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal updateUniformSuiteCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public updateUniformSuiteResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((updateUniformSuiteResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void deleteUniformSuiteCompletedEventHandler(object sender, deleteUniformSuiteCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class deleteUniformSuiteCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal deleteUniformSuiteCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public deleteUniformSuiteResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((deleteUniformSuiteResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getUniformSuiteCountCompletedEventHandler(object sender, getUniformSuiteCountCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getUniformSuiteCountCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getUniformSuiteCountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getUniformSuiteCountResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getUniformSuiteCountResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getUniformSuiteQueryCompletedEventHandler(object sender, getUniformSuiteQueryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getUniformSuiteQueryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getUniformSuiteQueryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getUniformSuitesQueryResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getUniformSuitesQueryResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void setUniformSuiteStateCompletedEventHandler(object sender, setUniformSuiteStateCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class setUniformSuiteStateCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal setUniformSuiteStateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public setUniformSuiteStateResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((setUniformSuiteStateResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void createPartNumberCompletedEventHandler(object sender, createPartNumberCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class createPartNumberCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createPartNumberCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public createPartNumberResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((createPartNumberResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void deletePartNumberCompletedEventHandler(object sender, deletePartNumberCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class deletePartNumberCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal deletePartNumberCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public deletePartNumberResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((deletePartNumberResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getPartNumberCountCompletedEventHandler(object sender, getPartNumberCountCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getPartNumberCountCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getPartNumberCountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getPartNumberCountResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getPartNumberCountResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getPartNumbersQueryCompletedEventHandler(object sender, getPartNumbersQueryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getPartNumbersQueryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getPartNumbersQueryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getPartNumbersQueryResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getPartNumbersQueryResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void createProductRelationshipCompletedEventHandler(object sender, createProductRelationshipCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class createProductRelationshipCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createProductRelationshipCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public createProductRelationshipResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((createProductRelationshipResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void updateProductRelationshipCompletedEventHandler(object sender, updateProductRelationshipCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class updateProductRelationshipCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal updateProductRelationshipCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public updateProductRelationshipResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((updateProductRelationshipResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void deleteProductRelationshipCompletedEventHandler(object sender, deleteProductRelationshipCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class deleteProductRelationshipCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal deleteProductRelationshipCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public deleteProductRelationshipResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((deleteProductRelationshipResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getProductRelationshipsCompletedEventHandler(object sender, getProductRelationshipsCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getProductRelationshipsCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getProductRelationshipsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getProductRelationshipsResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getProductRelationshipsResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getLicenseModelIdentifiersCompletedEventHandler(object sender, getLicenseModelIdentifiersCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getLicenseModelIdentifiersCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getLicenseModelIdentifiersCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getModelIdentifiersResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getModelIdentifiersResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getTransactionKeyIdentifiersCompletedEventHandler(object sender, getTransactionKeyIdentifiersCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getTransactionKeyIdentifiersCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getTransactionKeyIdentifiersCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getTransactionKeyIdentifiersResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getTransactionKeyIdentifiersResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void createOrganizationCompletedEventHandler(object sender, createOrganizationCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class createOrganizationCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createOrganizationCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public createOrganizationResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((createOrganizationResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getLicenseTechnologiesQueryCompletedEventHandler(object sender, getLicenseTechnologiesQueryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getLicenseTechnologiesQueryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getLicenseTechnologiesQueryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getLicenseTechnologyQueryResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getLicenseTechnologyQueryResponseType)(this.results[0]));
            }
        }
    }
}
