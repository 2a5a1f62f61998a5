// The data types, delegates and event args that the ManageDeviceService proxy uses (the generator's other output):
// the data types are passed through as the proxy hands them on and carry no members of their own.
namespace Flexnet.DeviceManagement {
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class baseProductDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class baseProductResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class cloneSuspect {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class createDevResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class deleteAddonLineItemDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class deleteAddonLineItemsResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class deleteDeviceResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class deleteUsageHistoryRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class deleteUsageHistoryResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class deviceDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class deviceIdentifier {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class generateCapabilityResponseRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class generateCapabilityResponseResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class generateCloneDetectionReportRequest {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class generateCloneDetectionReportResponse {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class generatePrebuiltLicenseDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class generatePrebuiltLicenseResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class getAutoProvisionedServerRequest {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class getAutoProvisionedServerResponse {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class getDeletedSyncRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class getDeletedSyncResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class getDeviceCountResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class getDevicesCountRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class getDevicesRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class getDevicesResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class getUsageHistoryRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class getUsageHistoryResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class getUsageSummaryRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class getUsageSummaryResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class getUsageSummaryTimesRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class getUsageSummaryTimesResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class linkAddonLineItemDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class linkAddonLineItemsResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class moveDeviceRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class moveDeviceResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class obsoleteHostResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class obsoleteHostType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class restoreServedClientRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class restoreServedClientResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class returnHostResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class returnHostType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class setDeviceStatusResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class setDeviceStatusType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class updateDevDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/opsembedded")]
    public class updateDevResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void createBaseProductCompletedEventHandler(object sender, createBaseProductCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class createBaseProductCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createBaseProductCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public baseProductResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((baseProductResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void updateBaseProductCompletedEventHandler(object sender, updateBaseProductCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class updateBaseProductCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal updateBaseProductCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public baseProductResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((baseProductResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void deleteBaseProductCompletedEventHandler(object sender, deleteBaseProductCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class deleteBaseProductCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal deleteBaseProductCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public baseProductResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((baseProductResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void createDeviceCompletedEventHandler(object sender, createDeviceCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class createDeviceCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createDeviceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public createDevResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((createDevResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void createTestDeviceCompletedEventHandler(object sender, createTestDeviceCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class createTestDeviceCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createTestDeviceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public createDevResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((createDevResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void deleteDeviceCompletedEventHandler(object sender, deleteDeviceCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class deleteDeviceCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal deleteDeviceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public deleteDeviceResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((deleteDeviceResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void updateDeviceCompletedEventHandler(object sender, updateDeviceCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class updateDeviceCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal updateDeviceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public updateDevResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((updateDevResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void generatePrebuiltLicenseCompletedEventHandler(object sender, generatePrebuiltLicenseCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class generatePrebuiltLicenseCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal generatePrebuiltLicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public generatePrebuiltLicenseResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((generatePrebuiltLicenseResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getDevicesQueryCompletedEventHandler(object sender, getDevicesQueryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getDevicesQueryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getDevicesQueryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getDevicesResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getDevicesResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getDeviceCountCompletedEventHandler(object sender, getDeviceCountCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getDeviceCountCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getDeviceCountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getDeviceCountResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getDeviceCountResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void linkAddonLineItemsCompletedEventHandler(object sender, linkAddonLineItemsCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class linkAddonLineItemsCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal linkAddonLineItemsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public linkAddonLineItemsResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((linkAddonLineItemsResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void deleteAddonLineItemsCompletedEventHandler(object sender, deleteAddonLineItemsCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class deleteAddonLineItemsCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal deleteAddonLineItemsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public deleteAddonLineItemsResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((deleteAddonLineItemsResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void incrementAddonLineItemsCompletedEventHandler(object sender, incrementAddonLineItemsCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class incrementAddonLineItemsCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal incrementAddonLineItemsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public linkAddonLineItemsResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((linkAddonLineItemsResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void decrementAddonLineItemsCompletedEventHandler(object sender, decrementAddonLineItemsCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class decrementAddonLineItemsCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal decrementAddonLineItemsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public linkAddonLineItemsResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((linkAddonLineItemsResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void setDeviceStatusCompletedEventHandler(object sender, setDeviceStatusCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class setDeviceStatusCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal setDeviceStatusCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public setDeviceStatusResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((setDeviceStatusResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void generateCapabilityResponseCompletedEventHandler(object sender, generateCapabilityResponseCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class generateCapabilityResponseCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal generateCapabilityResponseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public generateCapabilityResponseResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((generateCapabilityResponseResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getUsageSummaryCompletedEventHandler(object sender, getUsageSummaryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getUsageSummaryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getUsageSummaryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getUsageSummaryResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getUsageSummaryResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getUsageSummaryTimesCompletedEventHandler(object sender, getUsageSummaryTimesCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getUsageSummaryTimesCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getUsageSummaryTimesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getUsageSummaryTimesResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getUsageSummaryTimesResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getUsageHistoryCompletedEventHandler(object sender, getUsageHistoryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getUsageHistoryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getUsageHistoryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getUsageHistoryResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getUsageHistoryResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void deleteUsageHistoryCompletedEventHandler(object sender, deleteUsageHistoryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class deleteUsageHistoryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal deleteUsageHistoryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public deleteUsageHistoryResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((deleteUsageHistoryResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void moveDeviceCompletedEventHandler(object sender, moveDeviceCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class moveDeviceCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal moveDeviceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public moveDeviceResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((moveDeviceResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void returnHostCompletedEventHandler(object sender, returnHostCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class returnHostCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal returnHostCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public returnHostResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((returnHostResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void obsoleteHostCompletedEventHandler(object sender, obsoleteHostCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class obsoleteHostCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal obsoleteHostCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public obsoleteHostResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((obsoleteHostResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getDeletedSyncCompletedEventHandler(object sender, getDeletedSyncCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getDeletedSyncCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getDeletedSyncCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getDeletedSyncResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getDeletedSyncResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void restoreServedClientCompletedEventHandler(object sender, restoreServedClientCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class restoreServedClientCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal restoreServedClientCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public restoreServedClientResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((restoreServedClientResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getAutoProvisionedServerCompletedEventHandler(object sender, getAutoProvisionedServerCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getAutoProvisionedServerCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getAutoProvisionedServerCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getAutoProvisionedServerResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getAutoProvisionedServerResponse)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void generateCloneDetectionReportCompletedEventHandler(object sender, generateCloneDetectionReportCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class generateCloneDetectionReportCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal generateCloneDetectionReportCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public generateCloneDetectionReportResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((generateCloneDetectionReportResponse)(this.results[0]));
            }
        }
    }
}
