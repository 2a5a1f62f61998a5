// The data types, delegates and event args that the EntitlementOrderService proxy uses (the generator's other output):
// the data types are passed through as the proxy hands them on and carry no members of their own.
namespace Flexnet.Entitlement {
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class EntitlementLifeCycleResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class addEntitlementLineItemDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class addOrReplaceEntitlementLineItemResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class addWebRegKeyRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class addWebRegKeyResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createBulkEntitlementDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createBulkEntitlementResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createSimpleEntitlementDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createSimpleEntitlementResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteEntitlementDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteEntitlementResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteMaintenanceLineItemDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteMaintenanceLineItemResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteWebRegKeyRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteWebRegKeyResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class emailActivatableItemRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class emailActivatableItemResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class emailEntitlementRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class emailEntitlementResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class entitlementLifeCycleDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class entitlementStateDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getActivatableItemCountRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getActivatableItemCountResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getBulkEntitlementCountRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getBulkEntitlementCountResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getBulkEntitlementPropertiesRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getBulkEntitlementPropertiesResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getEntitlementAttributesRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getEntitlementAttributesResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getEntitlementCountRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getEntitlementCountResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getExactAvailableCountRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getExactAvailableCountResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getMatchingBulkEntsRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getMatchingBulkEntsResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getMatchingLineItemsRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getMatchingLineItemsResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getStateChangeHistoryRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getStateChangeHistoryResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getWebRegKeyCountRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getWebRegKeyCountResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getWebRegKeysQueryRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getWebRegKeysQueryResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class lineItemStateDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class linkMaintenanceLineItemRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class linkMaintenanceLineItemResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class maintenanceLineItemStateDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class mapEntitlementsToUserRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class mapEntitlementsToUserResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class mergeEntitlementsRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class mergeEntitlementsResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class removeEntitlementLineItemDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class removeEntitlementLineItemResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class renewEntitlementDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class renewEntitlementResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class searchActivatableItemRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class searchActivatableItemResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class searchEntitlementLineItemPropertiesRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class searchEntitlementLineItemPropertiesResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class searchEntitlementRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class searchEntitlementResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class setEntitlementStateResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class setLineItemStateResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class setMaintenanceLineItemStateResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class splitBulkEntitlementRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class splitBulkEntitlementResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class splitLineItemRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class splitLineItemResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class transferEntitlementsRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class transferEntitlementsResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class transferLineItemsRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class transferLineItemsResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class unlinkMaintenanceLineItemRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class unlinkMaintenanceLineItemResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateBulkEntitlementDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateBulkEntitlementResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateEntitlementLineItemDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateEntitlementLineItemResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateSimpleEntitlementDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateSimpleEntitlementResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void createBulkEntitlementCompletedEventHandler(object sender, createBulkEntitlementCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class createBulkEntitlementCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createBulkEntitlementCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public createBulkEntitlementResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((createBulkEntitlementResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void createSimpleEntitlementCompletedEventHandler(object sender, createSimpleEntitlementCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class createSimpleEntitlementCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createSimpleEntitlementCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public createSimpleEntitlementResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((createSimpleEntitlementResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void deleteEntitlementCompletedEventHandler(object sender, deleteEntitlementCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class deleteEntitlementCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal deleteEntitlementCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public deleteEntitlementResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((deleteEntitlementResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void createWebRegKeyCompletedEventHandler(object sender, createWebRegKeyCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class createWebRegKeyCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createWebRegKeyCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public addWebRegKeyResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((addWebRegKeyResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void updateBulkEntitlementCompletedEventHandler(object sender, updateBulkEntitlementCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class updateBulkEntitlementCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal updateBulkEntitlementCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public updateBulkEntitlementResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((updateBulkEntitlementResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void updateSimpleEntitlementCompletedEventHandler(object sender, updateSimpleEntitlementCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class updateSimpleEntitlementCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal updateSimpleEntitlementCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public updateSimpleEntitlementResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((updateSimpleEntitlementResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void createEntitlementLineItemCompletedEventHandler(object sender, createEntitlementLineItemCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class createEntitlementLineItemCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createEntitlementLineItemCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public addOrReplaceEntitlementLineItemResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((addOrReplaceEntitlementLineItemResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void replaceEntitlementLineItemCompletedEventHandler(object sender, replaceEntitlementLineItemCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class replaceEntitlementLineItemCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal replaceEntitlementLineItemCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public addOrReplaceEntitlementLineItemResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((addOrReplaceEntitlementLineItemResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void deleteEntitlementLineItemCompletedEventHandler(object sender, deleteEntitlementLineItemCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class deleteEntitlementLineItemCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal deleteEntitlementLineItemCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public removeEntitlementLineItemResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((removeEntitlementLineItemResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void updateEntitlementLineItemCompletedEventHandler(object sender, updateEntitlementLineItemCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class updateEntitlementLineItemCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal updateEntitlementLineItemCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public updateEntitlementLineItemResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((updateEntitlementLineItemResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getEntitlementsQueryCompletedEventHandler(object sender, getEntitlementsQueryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getEntitlementsQueryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getEntitlementsQueryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public searchEntitlementResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((searchEntitlementResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getBulkEntitlementPropertiesQueryCompletedEventHandler(object sender, getBulkEntitlementPropertiesQueryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getBulkEntitlementPropertiesQueryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getBulkEntitlementPropertiesQueryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getBulkEntitlementPropertiesResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getBulkEntitlementPropertiesResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getBulkEntitlementCountCompletedEventHandler(object sender, getBulkEntitlementCountCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getBulkEntitlementCountCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getBulkEntitlementCountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getBulkEntitlementCountResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getBulkEntitlementCountResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getActivatableItemsQueryCompletedEventHandler(object sender, getActivatableItemsQueryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getActivatableItemsQueryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getActivatableItemsQueryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public searchActivatableItemResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((searchActivatableItemResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getEntitlementLineItemPropertiesQueryCompletedEventHandler(object sender, getEntitlementLineItemPropertiesQueryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getEntitlementLineItemPropertiesQueryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getEntitlementLineItemPropertiesQueryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public searchEntitlementLineItemPropertiesResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((searchEntitlementLineItemPropertiesResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getEntitlementCountCompletedEventHandler(object sender, getEntitlementCountCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getEntitlementCountCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getEntitlementCountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getEntitlementCountResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getEntitlementCountResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getActivatableItemCountCompletedEventHandler(object sender, getActivatableItemCountCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getActivatableItemCountCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getActivatableItemCountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getActivatableItemCountResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getActivatableItemCountResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getExactAvailableCountCompletedEventHandler(object sender, getExactAvailableCountCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getExactAvailableCountCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getExactAvailableCountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getExactAvailableCountResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getExactAvailableCountResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void setEntitlementStateCompletedEventHandler(object sender, setEntitlementStateCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class setEntitlementStateCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal setEntitlementStateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public setEntitlementStateResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((setEntitlementStateResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getWebRegKeyCountCompletedEventHandler(object sender, getWebRegKeyCountCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getWebRegKeyCountCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getWebRegKeyCountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getWebRegKeyCountResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getWebRegKeyCountResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getWebRegKeysQueryCompletedEventHandler(object sender, getWebRegKeysQueryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getWebRegKeysQueryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getWebRegKeysQueryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getWebRegKeysQueryResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getWebRegKeysQueryResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getEntitlementAttributesFromModelCompletedEventHandler(object sender, getEntitlementAttributesFromModelCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getEntitlementAttributesFromModelCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getEntitlementAttributesFromModelCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getEntitlementAttributesResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getEntitlementAttributesResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void renewLicenseCompletedEventHandler(object sender, renewLicenseCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class renewLicenseCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal renewLicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public renewEntitlementResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((renewEntitlementResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void upgradeLicenseCompletedEventHandler(object sender, upgradeLicenseCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class upgradeLicenseCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal upgradeLicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public EntitlementLifeCycleResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((EntitlementLifeCycleResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void upsellLicenseCompletedEventHandler(object sender, upsellLicenseCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class upsellLicenseCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal upsellLicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public EntitlementLifeCycleResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((EntitlementLifeCycleResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void mapEntitlementsToUserCompletedEventHandler(object sender, mapEntitlementsToUserCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class mapEntitlementsToUserCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal mapEntitlementsToUserCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public mapEntitlementsToUserResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((mapEntitlementsToUserResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void emailEntitlementCompletedEventHandler(object sender, emailEntitlementCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class emailEntitlementCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal emailEntitlementCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public emailEntitlementResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((emailEntitlementResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void emailActivatableItemCompletedEventHandler(object sender, emailActivatableItemCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class emailActivatableItemCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal emailActivatableItemCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public emailActivatableItemResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((emailActivatableItemResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void setLineItemStateCompletedEventHandler(object sender, setLineItemStateCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class setLineItemStateCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal setLineItemStateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public setLineItemStateResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((setLineItemStateResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void setMaintenanceLineItemStateCompletedEventHandler(object sender, setMaintenanceLineItemStateCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class setMaintenanceLineItemStateCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal setMaintenanceLineItemStateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public setMaintenanceLineItemStateResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((setMaintenanceLineItemStateResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void deleteWebRegKeyCompletedEventHandler(object sender, deleteWebRegKeyCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class deleteWebRegKeyCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal deleteWebRegKeyCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public deleteWebRegKeyResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((deleteWebRegKeyResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void mergeEntitlementsCompletedEventHandler(object sender, mergeEntitlementsCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class mergeEntitlementsCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal mergeEntitlementsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public mergeEntitlementsResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((mergeEntitlementsResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void transferEntitlementCompletedEventHandler(object sender, transferEntitlementCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class transferEntitlementCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal transferEntitlementCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public transferEntitlementsResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((transferEntitlementsResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void transferLineItemCompletedEventHandler(object sender, transferLineItemCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class transferLineItemCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal transferLineItemCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public transferLineItemsResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((transferLineItemsResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getStateChangeHistoryCompletedEventHandler(object sender, getStateChangeHistoryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getStateChangeHistoryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getStateChangeHistoryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getStateChangeHistoryResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getStateChangeHistoryResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void linkMaintenanceLineItemCompletedEventHandler(object sender, linkMaintenanceLineItemCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class linkMaintenanceLineItemCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal linkMaintenanceLineItemCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public linkMaintenanceLineItemResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((linkMaintenanceLineItemResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void splitLineItemCompletedEventHandler(object sender, splitLineItemCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class splitLineItemCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal splitLineItemCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public splitLineItemResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((splitLineItemResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void splitBulkEntitlementCompletedEventHandler(object sender, splitBulkEntitlementCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class splitBulkEntitlementCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal splitBulkEntitlementCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public splitBulkEntitlementResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((splitBulkEntitlementResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getMatchingLineItemsCompletedEventHandler(object sender, getMatchingLineItemsCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getMatchingLineItemsCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getMatchingLineItemsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getMatchingLineItemsResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getMatchingLineItemsResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getMatchingBulkEntsCompletedEventHandler(object sender, getMatchingBulkEntsCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getMatchingBulkEntsCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getMatchingBulkEntsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getMatchingBulkEntsResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getMatchingBulkEntsResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void deleteMaintenanceLineItemCompletedEventHandler(object sender, deleteMaintenanceLineItemCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class deleteMaintenanceLineItemCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal deleteMaintenanceLineItemCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public deleteMaintenanceLineItemResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((deleteMaintenanceLineItemResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void unlinkMaintenanceLineItemCompletedEventHandler(object sender, unlinkMaintenanceLineItemCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class unlinkMaintenanceLineItemCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal unlinkMaintenanceLineItemCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public unlinkMaintenanceLineItemResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((unlinkMaintenanceLineItemResponseType)(this.results[0]));
            }
        }
    }
}
