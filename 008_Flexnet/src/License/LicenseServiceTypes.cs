// The data types, delegates and event args that the LicenseService proxy uses (the generator's other output):
// the data types are passed through as the proxy hands them on and carry no members of their own.
namespace Flexnet.License {
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class activateLicensesRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class activateLicensesResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class activateShortCodeRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class activateShortCodeResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class advancedFulfillmentLCRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class advancedFulfillmentLCResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class consolidateFulfillmentsRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class consolidateFulfillmentsResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createChildLineItemFulfillmentDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createChildLineItemFulfillmentResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createFulfillmentDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createFulfillmentResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createLicensesAsBatchRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createLicensesAsBatchResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteOnholdFulfillmentsRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteOnholdFulfillmentsResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class emailConsolidatedLicensesRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class emailConsolidatedLicensesResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class emailLicenseRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class emailLicenseResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class emergencyFulfillmentDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class emergencyFulfillmentResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getConsolidatedFulfillmentCountRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getConsolidatedFulfillmentCountResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getConsolidatedFulfillmentsQueryRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getConsolidatedFulfillmentsQueryResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getFmtAttributesForBatchActivationRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getFmtAttributesForBatchActivationResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getFulfillmentAttributesRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getFulfillmentAttributesResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getFulfillmentCountRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getFulfillmentCountResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getFulfillmentHistoryRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getFulfillmentHistoryResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getFulfillmentPropertiesRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getFulfillmentPropertiesResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getFulfillmentsQueryRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getFulfillmentsQueryResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getHostAttributesRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getHostAttributesResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class publisherErrorFulfillmentDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class publisherErrorFulfillmentResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class rehostFulfillmentDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class rehostFulfillmentResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class repairFulfillmentDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class repairFulfillmentResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class repairShortCodeRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class repairShortCodeResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class returnFulfillmentDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class returnFulfillmentResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class returnShortCodeRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class returnShortCodeResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class setLicenseRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class setLicenseResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class stopGapFulfillmentDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class stopGapFulfillmentResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class transferHostRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class transferHostResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class trustedRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class trustedResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getFulfillmentCountCompletedEventHandler(object sender, getFulfillmentCountCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getFulfillmentCountCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getFulfillmentCountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getFulfillmentCountResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getFulfillmentCountResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getFulfillmentsQueryCompletedEventHandler(object sender, getFulfillmentsQueryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getFulfillmentsQueryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getFulfillmentsQueryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getFulfillmentsQueryResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getFulfillmentsQueryResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getFulfillmentPropertiesQueryCompletedEventHandler(object sender, getFulfillmentPropertiesQueryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getFulfillmentPropertiesQueryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getFulfillmentPropertiesQueryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getFulfillmentPropertiesResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getFulfillmentPropertiesResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void rehostLicenseCompletedEventHandler(object sender, rehostLicenseCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class rehostLicenseCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal rehostLicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public rehostFulfillmentResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((rehostFulfillmentResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void returnLicenseCompletedEventHandler(object sender, returnLicenseCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class returnLicenseCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal returnLicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public returnFulfillmentResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((returnFulfillmentResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void repairLicenseCompletedEventHandler(object sender, repairLicenseCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class repairLicenseCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal repairLicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public repairFulfillmentResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((repairFulfillmentResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void emergencyLicenseCompletedEventHandler(object sender, emergencyLicenseCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class emergencyLicenseCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal emergencyLicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public emergencyFulfillmentResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((emergencyFulfillmentResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void publisherErrorLicenseCompletedEventHandler(object sender, publisherErrorLicenseCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class publisherErrorLicenseCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal publisherErrorLicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public publisherErrorFulfillmentResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((publisherErrorFulfillmentResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void stopGapLicenseCompletedEventHandler(object sender, stopGapLicenseCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class stopGapLicenseCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal stopGapLicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public stopGapFulfillmentResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((stopGapFulfillmentResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getFulfillmentAttributesFromModelCompletedEventHandler(object sender, getFulfillmentAttributesFromModelCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getFulfillmentAttributesFromModelCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getFulfillmentAttributesFromModelCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getFulfillmentAttributesResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getFulfillmentAttributesResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getHostAttributesFromLicenseTechnologyCompletedEventHandler(object sender, getHostAttributesFromLicenseTechnologyCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getHostAttributesFromLicenseTechnologyCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getHostAttributesFromLicenseTechnologyCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getHostAttributesResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getHostAttributesResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void verifyCreateLicenseCompletedEventHandler(object sender, verifyCreateLicenseCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class verifyCreateLicenseCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal verifyCreateLicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public createFulfillmentResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((createFulfillmentResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void createLicenseCompletedEventHandler(object sender, createLicenseCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class createLicenseCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createLicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public createFulfillmentResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((createFulfillmentResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void activateShortCodeCompletedEventHandler(object sender, activateShortCodeCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class activateShortCodeCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal activateShortCodeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public activateShortCodeResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((activateShortCodeResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void repairShortCodeCompletedEventHandler(object sender, repairShortCodeCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class repairShortCodeCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal repairShortCodeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public repairShortCodeResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((repairShortCodeResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void returnShortCodeCompletedEventHandler(object sender, returnShortCodeCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class returnShortCodeCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal returnShortCodeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public returnShortCodeResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((returnShortCodeResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void emailLicenseCompletedEventHandler(object sender, emailLicenseCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class emailLicenseCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal emailLicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public emailLicenseResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((emailLicenseResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void consolidateFulfillmentsCompletedEventHandler(object sender, consolidateFulfillmentsCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class consolidateFulfillmentsCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal consolidateFulfillmentsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public consolidateFulfillmentsResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((consolidateFulfillmentsResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getConsolidatedFulfillmentCountCompletedEventHandler(object sender, getConsolidatedFulfillmentCountCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getConsolidatedFulfillmentCountCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getConsolidatedFulfillmentCountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getConsolidatedFulfillmentCountResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getConsolidatedFulfillmentCountResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getConsolidatedFulfillmentsQueryCompletedEventHandler(object sender, getConsolidatedFulfillmentsQueryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getConsolidatedFulfillmentsQueryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getConsolidatedFulfillmentsQueryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getConsolidatedFulfillmentsQueryResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getConsolidatedFulfillmentsQueryResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getFulfillmentAttributesForBatchActivationCompletedEventHandler(object sender, getFulfillmentAttributesForBatchActivationCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getFulfillmentAttributesForBatchActivationCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getFulfillmentAttributesForBatchActivationCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getFmtAttributesForBatchActivationResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getFmtAttributesForBatchActivationResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void createLicensesAsBatchCompletedEventHandler(object sender, createLicensesAsBatchCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class createLicensesAsBatchCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createLicensesAsBatchCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public createLicensesAsBatchResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((createLicensesAsBatchResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void createLicensesAsBatchAndConsolidateCompletedEventHandler(object sender, createLicensesAsBatchAndConsolidateCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class createLicensesAsBatchAndConsolidateCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createLicensesAsBatchAndConsolidateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public consolidateFulfillmentsResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((consolidateFulfillmentsResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void emailConsolidatedLicensesCompletedEventHandler(object sender, emailConsolidatedLicensesCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class emailConsolidatedLicensesCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal emailConsolidatedLicensesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public emailConsolidatedLicensesResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((emailConsolidatedLicensesResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void manualActivationCompletedEventHandler(object sender, manualActivationCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class manualActivationCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal manualActivationCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public trustedResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((trustedResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void manualRepairCompletedEventHandler(object sender, manualRepairCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class manualRepairCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal manualRepairCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public trustedResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((trustedResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void manualReturnCompletedEventHandler(object sender, manualReturnCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class manualReturnCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal manualReturnCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public trustedResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((trustedResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getFulfillmentHistoryCompletedEventHandler(object sender, getFulfillmentHistoryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getFulfillmentHistoryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getFulfillmentHistoryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getFulfillmentHistoryResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getFulfillmentHistoryResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void createChildLineItemFulfillmentCompletedEventHandler(object sender, createChildLineItemFulfillmentCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class createChildLineItemFulfillmentCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createChildLineItemFulfillmentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public createChildLineItemFulfillmentResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((createChildLineItemFulfillmentResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void upgradeFulfillmentCompletedEventHandler(object sender, upgradeFulfillmentCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class upgradeFulfillmentCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal upgradeFulfillmentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public advancedFulfillmentLCResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((advancedFulfillmentLCResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void upsellFulfillmentCompletedEventHandler(object sender, upsellFulfillmentCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class upsellFulfillmentCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal upsellFulfillmentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public advancedFulfillmentLCResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((advancedFulfillmentLCResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void renewFulfillmentCompletedEventHandler(object sender, renewFulfillmentCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class renewFulfillmentCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal renewFulfillmentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public advancedFulfillmentLCResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((advancedFulfillmentLCResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void setLicenseCompletedEventHandler(object sender, setLicenseCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class setLicenseCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal setLicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public setLicenseResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((setLicenseResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void deleteOnholdFulfillmentsCompletedEventHandler(object sender, deleteOnholdFulfillmentsCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class deleteOnholdFulfillmentsCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal deleteOnholdFulfillmentsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public deleteOnholdFulfillmentsResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((deleteOnholdFulfillmentsResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void offlineFNPTrustedStorageActivationCompletedEventHandler(object sender, offlineFNPTrustedStorageActivationCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class offlineFNPTrustedStorageActivationCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal offlineFNPTrustedStorageActivationCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public activateLicensesResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((activateLicensesResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void transferHostCompletedEventHandler(object sender, transferHostCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class transferHostCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal transferHostCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public transferHostResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((transferHostResponseType)(this.results[0]));
            }
        }
    }
}
