// The data types, delegates and event args that the UserOrgHierarchyService proxy uses (the generator's other output):
// the data types are passed through as the proxy hands them on and carry no members of their own.
namespace Flexnet.Userorg {
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createOrgResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createUserDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class createUserResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteOrgDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteOrganizationResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class deleteUserResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getOrganizationCountRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getOrganizationCountResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getOrganizationsQueryRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getOrganizationsQueryResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getParentOrganizationsRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getParentOrganizationsResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getRelatedOrganizationsRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getRelatedOrganizationsResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getSubOrganizationsRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getSubOrganizationsResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getUserCountRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getUserCountResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getUserPermissionsRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getUserPermissionsResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getUsersQueryRequestType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class getUsersQueryResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class linkOrganizationsDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class linkOrganizationsResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class organizationDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class relateOrganizationsDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class relateOrganizationsResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateOrgDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateOrganizationResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateUserDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateUserResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateUserRolesDataType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class updateUserRolesResponseType {
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    [XmlType(Namespace="urn:com.macrovision:flexnet/operations")]
    public class userIdentifierType {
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
        
        public createOrgResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((createOrgResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void linkOrganizationsCompletedEventHandler(object sender, linkOrganizationsCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class linkOrganizationsCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal linkOrganizationsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public linkOrganizationsResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((linkOrganizationsResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void updateOrganizationCompletedEventHandler(object sender, updateOrganizationCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class updateOrganizationCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal updateOrganizationCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public updateOrganizationResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((updateOrganizationResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void deleteOrganizationCompletedEventHandler(object sender, deleteOrganizationCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class deleteOrganizationCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal deleteOrganizationCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public deleteOrganizationResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((deleteOrganizationResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getOrganizationsQueryCompletedEventHandler(object sender, getOrganizationsQueryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getOrganizationsQueryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getOrganizationsQueryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getOrganizationsQueryResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getOrganizationsQueryResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getOrganizationCountCompletedEventHandler(object sender, getOrganizationCountCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getOrganizationCountCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getOrganizationCountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getOrganizationCountResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getOrganizationCountResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getParentOrganizationsCompletedEventHandler(object sender, getParentOrganizationsCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getParentOrganizationsCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getParentOrganizationsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getParentOrganizationsResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getParentOrganizationsResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getSubOrganizationsCompletedEventHandler(object sender, getSubOrganizationsCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getSubOrganizationsCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getSubOrganizationsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getSubOrganizationsResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getSubOrganizationsResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getUsersQueryCompletedEventHandler(object sender, getUsersQueryCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getUsersQueryCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getUsersQueryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getUsersQueryResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getUsersQueryResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getUserCountCompletedEventHandler(object sender, getUserCountCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getUserCountCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getUserCountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getUserCountResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getUserCountResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void createUserCompletedEventHandler(object sender, createUserCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class createUserCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createUserCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public createUserResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((createUserResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void updateUserCompletedEventHandler(object sender, updateUserCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class updateUserCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal updateUserCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public updateUserResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((updateUserResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void updateUserRolesCompletedEventHandler(object sender, updateUserRolesCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class updateUserRolesCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal updateUserRolesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public updateUserRolesResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((updateUserRolesResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void deleteUserCompletedEventHandler(object sender, deleteUserCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class deleteUserCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal deleteUserCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public deleteUserResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((deleteUserResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void relateOrganizationsCompletedEventHandler(object sender, relateOrganizationsCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class relateOrganizationsCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal relateOrganizationsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public relateOrganizationsResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((relateOrganizationsResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getRelatedOrganizationsCompletedEventHandler(object sender, getRelatedOrganizationsCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getRelatedOrganizationsCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getRelatedOrganizationsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getRelatedOrganizationsResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getRelatedOrganizationsResponseType)(this.results[0]));
            }
        }
    }
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public delegate void getUserPermissionsCompletedEventHandler(object sender, getUserPermissionsCompletedEventArgs e);
    
    [GeneratedCode("wsdl", "4.6.1055.0")]
    public class getUserPermissionsCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal getUserPermissionsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getUserPermissionsResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getUserPermissionsResponseType)(this.results[0]));
            }
        }
    }
}
