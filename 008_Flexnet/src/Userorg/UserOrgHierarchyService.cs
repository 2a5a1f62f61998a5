namespace Flexnet.Userorg {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UserOrgHierarchyServiceSoapBinding", Namespace="urn:com.macrovision:flexnet/operations")]
    public class UserOrgHierarchyService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback createOrganizationOperationCompleted;
        
        private System.Threading.SendOrPostCallback linkOrganizationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback updateOrganizationOperationCompleted;
        
        private System.Threading.SendOrPostCallback deleteOrganizationOperationCompleted;
        
        private System.Threading.SendOrPostCallback getOrganizationsQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback getOrganizationCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback getParentOrganizationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getSubOrganizationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getUsersQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback getUserCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback createUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback updateUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback updateUserRolesOperationCompleted;
        
        private System.Threading.SendOrPostCallback deleteUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback relateOrganizationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getRelatedOrganizationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getUserPermissionsOperationCompleted;

        public UserOrgHierarchyService() {
            this.Url = "http://licensing.example/flexnet/services/UserOrgHierarchyService";
        }

        public event createOrganizationCompletedEventHandler createOrganizationCompleted;
        
        public event linkOrganizationsCompletedEventHandler linkOrganizationsCompleted;
        
        public event updateOrganizationCompletedEventHandler updateOrganizationCompleted;
        
        public event deleteOrganizationCompletedEventHandler deleteOrganizationCompleted;
        
        public event getOrganizationsQueryCompletedEventHandler getOrganizationsQueryCompleted;
        
        public event getOrganizationCountCompletedEventHandler getOrganizationCountCompleted;
        
        public event getParentOrganizationsCompletedEventHandler getParentOrganizationsCompleted;
        
        public event getSubOrganizationsCompletedEventHandler getSubOrganizationsCompleted;
        
        public event getUsersQueryCompletedEventHandler getUsersQueryCompleted;
        
        public event getUserCountCompletedEventHandler getUserCountCompleted;
        
        public event createUserCompletedEventHandler createUserCompleted;
        
        public event updateUserCompletedEventHandler updateUserCompleted;
        
        public event updateUserRolesCompletedEventHandler updateUserRolesCompleted;
        
        public event deleteUserCompletedEventHandler deleteUserCompleted;
        
        public event relateOrganizationsCompletedEventHandler relateOrganizationsCompleted;
        
        public event getRelatedOrganizationsCompletedEventHandler getRelatedOrganizationsCompleted;
        
        public event getUserPermissionsCompletedEventHandler getUserPermissionsCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createOrgResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public createOrgResponseType createOrganization([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("organization", IsNullable=false)] organizationDataType[] createOrgRequest) {
            object[] results = this.Invoke("createOrganization", new object[] {
                        createOrgRequest});
            return ((createOrgResponseType)(results[0]));
        }
        
        public System.IAsyncResult BegincreateOrganization(organizationDataType[] createOrgRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createOrganization", new object[] {
                        createOrgRequest}, callback, asyncState);
        }
        
        public createOrgResponseType EndcreateOrganization(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((createOrgResponseType)(results[0]));
        }
        
        public void createOrganizationAsync(organizationDataType[] createOrgRequest) {
            this.createOrganizationAsync(createOrgRequest, null);
        }
        
        public void createOrganizationAsync(organizationDataType[] createOrgRequest, object userState) {
            if ((this.createOrganizationOperationCompleted == null)) {
                this.createOrganizationOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateOrganizationOperationCompleted);
            }
            this.InvokeAsync("createOrganization", new object[] {
                        createOrgRequest}, this.createOrganizationOperationCompleted, userState);
        }
        
        private void OncreateOrganizationOperationCompleted(object arg) {
            if ((this.createOrganizationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createOrganizationCompleted(this, new createOrganizationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("linkOrganizationsResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public linkOrganizationsResponseType linkOrganizations([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("orgData", IsNullable=false)] linkOrganizationsDataType[] linkOrganizationsRequest) {
            object[] results = this.Invoke("linkOrganizations", new object[] {
                        linkOrganizationsRequest});
            return ((linkOrganizationsResponseType)(results[0]));
        }
        
        public System.IAsyncResult BeginlinkOrganizations(linkOrganizationsDataType[] linkOrganizationsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("linkOrganizations", new object[] {
                        linkOrganizationsRequest}, callback, asyncState);
        }
        
        public linkOrganizationsResponseType EndlinkOrganizations(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((linkOrganizationsResponseType)(results[0]));
        }
        
        public void linkOrganizationsAsync(linkOrganizationsDataType[] linkOrganizationsRequest) {
            this.linkOrganizationsAsync(linkOrganizationsRequest, null);
        }
        
        public void linkOrganizationsAsync(linkOrganizationsDataType[] linkOrganizationsRequest, object userState) {
            if ((this.linkOrganizationsOperationCompleted == null)) {
                this.linkOrganizationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnlinkOrganizationsOperationCompleted);
            }
            this.InvokeAsync("linkOrganizations", new object[] {
                        linkOrganizationsRequest}, this.linkOrganizationsOperationCompleted, userState);
        }
        
        private void OnlinkOrganizationsOperationCompleted(object arg) {
            if ((this.linkOrganizationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.linkOrganizationsCompleted(this, new linkOrganizationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("updateOrganizationResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public updateOrganizationResponseType updateOrganization([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("orgData", IsNullable=false)] updateOrgDataType[] updateOrganizationRequest) {
            object[] results = this.Invoke("updateOrganization", new object[] {
                        updateOrganizationRequest});
            return ((updateOrganizationResponseType)(results[0]));
        }
        
        public System.IAsyncResult BeginupdateOrganization(updateOrgDataType[] updateOrganizationRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("updateOrganization", new object[] {
                        updateOrganizationRequest}, callback, asyncState);
        }
        
        public updateOrganizationResponseType EndupdateOrganization(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((updateOrganizationResponseType)(results[0]));
        }
        
        public void updateOrganizationAsync(updateOrgDataType[] updateOrganizationRequest) {
            this.updateOrganizationAsync(updateOrganizationRequest, null);
        }
        
        public void updateOrganizationAsync(updateOrgDataType[] updateOrganizationRequest, object userState) {
            if ((this.updateOrganizationOperationCompleted == null)) {
                this.updateOrganizationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateOrganizationOperationCompleted);
            }
            this.InvokeAsync("updateOrganization", new object[] {
                        updateOrganizationRequest}, this.updateOrganizationOperationCompleted, userState);
        }
        
        private void OnupdateOrganizationOperationCompleted(object arg) {
            if ((this.updateOrganizationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateOrganizationCompleted(this, new updateOrganizationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("deleteOrganizationResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public deleteOrganizationResponseType deleteOrganization([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("orgData", IsNullable=false)] deleteOrgDataType[] deleteOrganizationRequest) {
            object[] results = this.Invoke("deleteOrganization", new object[] {
                        deleteOrganizationRequest});
            return ((deleteOrganizationResponseType)(results[0]));
        }
        
        public System.IAsyncResult BegindeleteOrganization(deleteOrgDataType[] deleteOrganizationRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deleteOrganization", new object[] {
                        deleteOrganizationRequest}, callback, asyncState);
        }
        
        public deleteOrganizationResponseType EnddeleteOrganization(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((deleteOrganizationResponseType)(results[0]));
        }
        
        public void deleteOrganizationAsync(deleteOrgDataType[] deleteOrganizationRequest) {
            this.deleteOrganizationAsync(deleteOrganizationRequest, null);
        }
        
        public void deleteOrganizationAsync(deleteOrgDataType[] deleteOrganizationRequest, object userState) {
            if ((this.deleteOrganizationOperationCompleted == null)) {
                this.deleteOrganizationOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteOrganizationOperationCompleted);
            }
            this.InvokeAsync("deleteOrganization", new object[] {
                        deleteOrganizationRequest}, this.deleteOrganizationOperationCompleted, userState);
        }
        
        private void OndeleteOrganizationOperationCompleted(object arg) {
            if ((this.deleteOrganizationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteOrganizationCompleted(this, new deleteOrganizationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getOrganizationsQueryResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getOrganizationsQueryResponseType getOrganizationsQuery([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getOrganizationsQueryRequestType getOrganizationsQueryRequest) {
            object[] results = this.Invoke("getOrganizationsQuery", new object[] {
                        getOrganizationsQueryRequest});
            return ((getOrganizationsQueryResponseType)(results[0]));
        }
        
        public System.IAsyncResult BegingetOrganizationsQuery(getOrganizationsQueryRequestType getOrganizationsQueryRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getOrganizationsQuery", new object[] {
                        getOrganizationsQueryRequest}, callback, asyncState);
        }
        
        public getOrganizationsQueryResponseType EndgetOrganizationsQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getOrganizationsQueryResponseType)(results[0]));
        }
        
        public void getOrganizationsQueryAsync(getOrganizationsQueryRequestType getOrganizationsQueryRequest) {
            this.getOrganizationsQueryAsync(getOrganizationsQueryRequest, null);
        }
        
        public void getOrganizationsQueryAsync(getOrganizationsQueryRequestType getOrganizationsQueryRequest, object userState) {
            if ((this.getOrganizationsQueryOperationCompleted == null)) {
                this.getOrganizationsQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetOrganizationsQueryOperationCompleted);
            }
            this.InvokeAsync("getOrganizationsQuery", new object[] {
                        getOrganizationsQueryRequest}, this.getOrganizationsQueryOperationCompleted, userState);
        }
        
        private void OngetOrganizationsQueryOperationCompleted(object arg) {
            if ((this.getOrganizationsQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getOrganizationsQueryCompleted(this, new getOrganizationsQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getOrganizationCountResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getOrganizationCountResponseType getOrganizationCount([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getOrganizationCountRequestType getOrganizationCountRequest) {
            object[] results = this.Invoke("getOrganizationCount", new object[] {
                        getOrganizationCountRequest});
            return ((getOrganizationCountResponseType)(results[0]));
        }
        
        public System.IAsyncResult BegingetOrganizationCount(getOrganizationCountRequestType getOrganizationCountRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getOrganizationCount", new object[] {
                        getOrganizationCountRequest}, callback, asyncState);
        }
        
        public getOrganizationCountResponseType EndgetOrganizationCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getOrganizationCountResponseType)(results[0]));
        }
        
        public void getOrganizationCountAsync(getOrganizationCountRequestType getOrganizationCountRequest) {
            this.getOrganizationCountAsync(getOrganizationCountRequest, null);
        }
        
        public void getOrganizationCountAsync(getOrganizationCountRequestType getOrganizationCountRequest, object userState) {
            if ((this.getOrganizationCountOperationCompleted == null)) {
                this.getOrganizationCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetOrganizationCountOperationCompleted);
            }
            this.InvokeAsync("getOrganizationCount", new object[] {
                        getOrganizationCountRequest}, this.getOrganizationCountOperationCompleted, userState);
        }
        
        private void OngetOrganizationCountOperationCompleted(object arg) {
            if ((this.getOrganizationCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getOrganizationCountCompleted(this, new getOrganizationCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getParentOrganizationsResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getParentOrganizationsResponseType getParentOrganizations([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getParentOrganizationsRequestType getParentOrganizationsRequest) {
            object[] results = this.Invoke("getParentOrganizations", new object[] {
                        getParentOrganizationsRequest});
            return ((getParentOrganizationsResponseType)(results[0]));
        }
        
        public System.IAsyncResult BegingetParentOrganizations(getParentOrganizationsRequestType getParentOrganizationsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getParentOrganizations", new object[] {
                        getParentOrganizationsRequest}, callback, asyncState);
        }
        
        public getParentOrganizationsResponseType EndgetParentOrganizations(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getParentOrganizationsResponseType)(results[0]));
        }
        
        public void getParentOrganizationsAsync(getParentOrganizationsRequestType getParentOrganizationsRequest) {
            this.getParentOrganizationsAsync(getParentOrganizationsRequest, null);
        }
        
        public void getParentOrganizationsAsync(getParentOrganizationsRequestType getParentOrganizationsRequest, object userState) {
            if ((this.getParentOrganizationsOperationCompleted == null)) {
                this.getParentOrganizationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetParentOrganizationsOperationCompleted);
            }
            this.InvokeAsync("getParentOrganizations", new object[] {
                        getParentOrganizationsRequest}, this.getParentOrganizationsOperationCompleted, userState);
        }
        
        private void OngetParentOrganizationsOperationCompleted(object arg) {
            if ((this.getParentOrganizationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getParentOrganizationsCompleted(this, new getParentOrganizationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getSubOrganizationsResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getSubOrganizationsResponseType getSubOrganizations([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getSubOrganizationsRequestType getSubOrganizationsRequest) {
            object[] results = this.Invoke("getSubOrganizations", new object[] {
                        getSubOrganizationsRequest});
            return ((getSubOrganizationsResponseType)(results[0]));
        }
        
        public System.IAsyncResult BegingetSubOrganizations(getSubOrganizationsRequestType getSubOrganizationsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getSubOrganizations", new object[] {
                        getSubOrganizationsRequest}, callback, asyncState);
        }
        
        public getSubOrganizationsResponseType EndgetSubOrganizations(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getSubOrganizationsResponseType)(results[0]));
        }
        
        public void getSubOrganizationsAsync(getSubOrganizationsRequestType getSubOrganizationsRequest) {
            this.getSubOrganizationsAsync(getSubOrganizationsRequest, null);
        }
        
        public void getSubOrganizationsAsync(getSubOrganizationsRequestType getSubOrganizationsRequest, object userState) {
            if ((this.getSubOrganizationsOperationCompleted == null)) {
                this.getSubOrganizationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetSubOrganizationsOperationCompleted);
            }
            this.InvokeAsync("getSubOrganizations", new object[] {
                        getSubOrganizationsRequest}, this.getSubOrganizationsOperationCompleted, userState);
        }
        
        private void OngetSubOrganizationsOperationCompleted(object arg) {
            if ((this.getSubOrganizationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSubOrganizationsCompleted(this, new getSubOrganizationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getUsersQueryResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getUsersQueryResponseType getUsersQuery([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getUsersQueryRequestType getUsersQueryRequest) {
            object[] results = this.Invoke("getUsersQuery", new object[] {
                        getUsersQueryRequest});
            return ((getUsersQueryResponseType)(results[0]));
        }
        
        public System.IAsyncResult BegingetUsersQuery(getUsersQueryRequestType getUsersQueryRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getUsersQuery", new object[] {
                        getUsersQueryRequest}, callback, asyncState);
        }
        
        public getUsersQueryResponseType EndgetUsersQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getUsersQueryResponseType)(results[0]));
        }
        
        public void getUsersQueryAsync(getUsersQueryRequestType getUsersQueryRequest) {
            this.getUsersQueryAsync(getUsersQueryRequest, null);
        }
        
        public void getUsersQueryAsync(getUsersQueryRequestType getUsersQueryRequest, object userState) {
            if ((this.getUsersQueryOperationCompleted == null)) {
                this.getUsersQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetUsersQueryOperationCompleted);
            }
            this.InvokeAsync("getUsersQuery", new object[] {
                        getUsersQueryRequest}, this.getUsersQueryOperationCompleted, userState);
        }
        
        private void OngetUsersQueryOperationCompleted(object arg) {
            if ((this.getUsersQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getUsersQueryCompleted(this, new getUsersQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getUserCountResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getUserCountResponseType getUserCount([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getUserCountRequestType getUserCountRequest) {
            object[] results = this.Invoke("getUserCount", new object[] {
                        getUserCountRequest});
            return ((getUserCountResponseType)(results[0]));
        }
        
        public System.IAsyncResult BegingetUserCount(getUserCountRequestType getUserCountRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getUserCount", new object[] {
                        getUserCountRequest}, callback, asyncState);
        }
        
        public getUserCountResponseType EndgetUserCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getUserCountResponseType)(results[0]));
        }
        
        public void getUserCountAsync(getUserCountRequestType getUserCountRequest) {
            this.getUserCountAsync(getUserCountRequest, null);
        }
        
        public void getUserCountAsync(getUserCountRequestType getUserCountRequest, object userState) {
            if ((this.getUserCountOperationCompleted == null)) {
                this.getUserCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetUserCountOperationCompleted);
            }
            this.InvokeAsync("getUserCount", new object[] {
                        getUserCountRequest}, this.getUserCountOperationCompleted, userState);
        }
        
        private void OngetUserCountOperationCompleted(object arg) {
            if ((this.getUserCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getUserCountCompleted(this, new getUserCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("createUserResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public createUserResponseType createUser([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("user", IsNullable=false)] createUserDataType[] createUserRequest) {
            object[] results = this.Invoke("createUser", new object[] {
                        createUserRequest});
            return ((createUserResponseType)(results[0]));
        }
        
        public System.IAsyncResult BegincreateUser(createUserDataType[] createUserRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createUser", new object[] {
                        createUserRequest}, callback, asyncState);
        }
        
        public createUserResponseType EndcreateUser(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((createUserResponseType)(results[0]));
        }
        
        public void createUserAsync(createUserDataType[] createUserRequest) {
            this.createUserAsync(createUserRequest, null);
        }
        
        public void createUserAsync(createUserDataType[] createUserRequest, object userState) {
            if ((this.createUserOperationCompleted == null)) {
                this.createUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateUserOperationCompleted);
            }
            this.InvokeAsync("createUser", new object[] {
                        createUserRequest}, this.createUserOperationCompleted, userState);
        }
        
        private void OncreateUserOperationCompleted(object arg) {
            if ((this.createUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createUserCompleted(this, new createUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("updateUserResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public updateUserResponseType updateUser([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("userData", IsNullable=false)] updateUserDataType[] updateUserRequest) {
            object[] results = this.Invoke("updateUser", new object[] {
                        updateUserRequest});
            return ((updateUserResponseType)(results[0]));
        }
        
        public System.IAsyncResult BeginupdateUser(updateUserDataType[] updateUserRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("updateUser", new object[] {
                        updateUserRequest}, callback, asyncState);
        }
        
        public updateUserResponseType EndupdateUser(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((updateUserResponseType)(results[0]));
        }
        
        public void updateUserAsync(updateUserDataType[] updateUserRequest) {
            this.updateUserAsync(updateUserRequest, null);
        }
        
        public void updateUserAsync(updateUserDataType[] updateUserRequest, object userState) {
            if ((this.updateUserOperationCompleted == null)) {
                this.updateUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateUserOperationCompleted);
            }
            this.InvokeAsync("updateUser", new object[] {
                        updateUserRequest}, this.updateUserOperationCompleted, userState);
        }
        
        private void OnupdateUserOperationCompleted(object arg) {
            if ((this.updateUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateUserCompleted(this, new updateUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("updateUserRolesResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public updateUserRolesResponseType updateUserRoles([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("userData", IsNullable=false)] updateUserRolesDataType[] updateUserRolesRequest) {
            object[] results = this.Invoke("updateUserRoles", new object[] {
                        updateUserRolesRequest});
            return ((updateUserRolesResponseType)(results[0]));
        }
        
        public System.IAsyncResult BeginupdateUserRoles(updateUserRolesDataType[] updateUserRolesRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("updateUserRoles", new object[] {
                        updateUserRolesRequest}, callback, asyncState);
        }
        
        public updateUserRolesResponseType EndupdateUserRoles(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((updateUserRolesResponseType)(results[0]));
        }
        
        public void updateUserRolesAsync(updateUserRolesDataType[] updateUserRolesRequest) {
            this.updateUserRolesAsync(updateUserRolesRequest, null);
        }
        
        public void updateUserRolesAsync(updateUserRolesDataType[] updateUserRolesRequest, object userState) {
            if ((this.updateUserRolesOperationCompleted == null)) {
                this.updateUserRolesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateUserRolesOperationCompleted);
            }
            this.InvokeAsync("updateUserRoles", new object[] {
                        updateUserRolesRequest}, this.updateUserRolesOperationCompleted, userState);
        }
        
        private void OnupdateUserRolesOperationCompleted(object arg) {
            if ((this.updateUserRolesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateUserRolesCompleted(this, new updateUserRolesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("deleteUserResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public deleteUserResponseType deleteUser([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("user", IsNullable=false)] userIdentifierType[] deleteUserRequest) {
            object[] results = this.Invoke("deleteUser", new object[] {
                        deleteUserRequest});
            return ((deleteUserResponseType)(results[0]));
        }
        
        public System.IAsyncResult BegindeleteUser(userIdentifierType[] deleteUserRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deleteUser", new object[] {
                        deleteUserRequest}, callback, asyncState);
        }
        
        public deleteUserResponseType EnddeleteUser(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((deleteUserResponseType)(results[0]));
        }
        
        public void deleteUserAsync(userIdentifierType[] deleteUserRequest) {
            this.deleteUserAsync(deleteUserRequest, null);
        }
        
        public void deleteUserAsync(userIdentifierType[] deleteUserRequest, object userState) {
            if ((this.deleteUserOperationCompleted == null)) {
                this.deleteUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteUserOperationCompleted);
            }
            this.InvokeAsync("deleteUser", new object[] {
                        deleteUserRequest}, this.deleteUserOperationCompleted, userState);
        }
        
        private void OndeleteUserOperationCompleted(object arg) {
            if ((this.deleteUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteUserCompleted(this, new deleteUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("relateOrganizationsResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public relateOrganizationsResponseType relateOrganizations([System.Xml.Serialization.XmlArrayAttribute(Namespace="urn:com.macrovision:flexnet/operations")] [System.Xml.Serialization.XmlArrayItemAttribute("orgData", IsNullable=false)] relateOrganizationsDataType[] relateOrganizationsRequest) {
            object[] results = this.Invoke("relateOrganizations", new object[] {
                        relateOrganizationsRequest});
            return ((relateOrganizationsResponseType)(results[0]));
        }
        
        public System.IAsyncResult BeginrelateOrganizations(relateOrganizationsDataType[] relateOrganizationsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("relateOrganizations", new object[] {
                        relateOrganizationsRequest}, callback, asyncState);
        }
        
        public relateOrganizationsResponseType EndrelateOrganizations(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((relateOrganizationsResponseType)(results[0]));
        }
        
        public void relateOrganizationsAsync(relateOrganizationsDataType[] relateOrganizationsRequest) {
            this.relateOrganizationsAsync(relateOrganizationsRequest, null);
        }
        
        public void relateOrganizationsAsync(relateOrganizationsDataType[] relateOrganizationsRequest, object userState) {
            if ((this.relateOrganizationsOperationCompleted == null)) {
                this.relateOrganizationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnrelateOrganizationsOperationCompleted);
            }
            this.InvokeAsync("relateOrganizations", new object[] {
                        relateOrganizationsRequest}, this.relateOrganizationsOperationCompleted, userState);
        }
        
        private void OnrelateOrganizationsOperationCompleted(object arg) {
            if ((this.relateOrganizationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.relateOrganizationsCompleted(this, new relateOrganizationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getRelatedOrganizationsResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getRelatedOrganizationsResponseType getRelatedOrganizations([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getRelatedOrganizationsRequestType getRelatedOrganizationsRequest) {
            object[] results = this.Invoke("getRelatedOrganizations", new object[] {
                        getRelatedOrganizationsRequest});
            return ((getRelatedOrganizationsResponseType)(results[0]));
        }
        
        public System.IAsyncResult BegingetRelatedOrganizations(getRelatedOrganizationsRequestType getRelatedOrganizationsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getRelatedOrganizations", new object[] {
                        getRelatedOrganizationsRequest}, callback, asyncState);
        }
        
        public getRelatedOrganizationsResponseType EndgetRelatedOrganizations(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getRelatedOrganizationsResponseType)(results[0]));
        }
        
        public void getRelatedOrganizationsAsync(getRelatedOrganizationsRequestType getRelatedOrganizationsRequest) {
            this.getRelatedOrganizationsAsync(getRelatedOrganizationsRequest, null);
        }
        
        public void getRelatedOrganizationsAsync(getRelatedOrganizationsRequestType getRelatedOrganizationsRequest, object userState) {
            if ((this.getRelatedOrganizationsOperationCompleted == null)) {
                this.getRelatedOrganizationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetRelatedOrganizationsOperationCompleted);
            }
            this.InvokeAsync("getRelatedOrganizations", new object[] {
                        getRelatedOrganizationsRequest}, this.getRelatedOrganizationsOperationCompleted, userState);
        }
        
        private void OngetRelatedOrganizationsOperationCompleted(object arg) {
            if ((this.getRelatedOrganizationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getRelatedOrganizationsCompleted(this, new getRelatedOrganizationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getUserPermissionsResponse", Namespace="urn:com.macrovision:flexnet/operations")]
        public getUserPermissionsResponseType getUserPermissions([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:com.macrovision:flexnet/operations")] getUserPermissionsRequestType getUserPermissionsRequest) {
            object[] results = this.Invoke("getUserPermissions", new object[] {
                        getUserPermissionsRequest});
            return ((getUserPermissionsResponseType)(results[0]));
        }
        
        public System.IAsyncResult BegingetUserPermissions(getUserPermissionsRequestType getUserPermissionsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getUserPermissions", new object[] {
                        getUserPermissionsRequest}, callback, asyncState);
        }
        
        public getUserPermissionsResponseType EndgetUserPermissions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((getUserPermissionsResponseType)(results[0]));
        }
        
        public void getUserPermissionsAsync(getUserPermissionsRequestType getUserPermissionsRequest) {
            this.getUserPermissionsAsync(getUserPermissionsRequest, null);
        }
        
        public void getUserPermissionsAsync(getUserPermissionsRequestType getUserPermissionsRequest, object userState) {
            if ((this.getUserPermissionsOperationCompleted == null)) {
                this.getUserPermissionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetUserPermissionsOperationCompleted);
            }
            this.InvokeAsync("getUserPermissions", new object[] {
                        getUserPermissionsRequest}, this.getUserPermissionsOperationCompleted, userState);
        }
        
        private void OngetUserPermissionsOperationCompleted(object arg) {
            if ((this.getUserPermissionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getUserPermissionsCompleted(this, new getUserPermissionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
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

        protected override System.Net.WebRequest GetWebRequest(System.Uri uri)
        {
            var request = (System.Net.HttpWebRequest)base.GetWebRequest(uri);
            
            if (this.PreAuthenticate)
            {
                var credentials = this.Credentials.GetCredential(uri, "Basic");
                
                if (credentials != null)
                {
                    byte[] credentialBuffer = new System.Text.UTF8Encoding().GetBytes(
                        credentials.UserName + ":" + credentials.Password);
                    
                    request.Headers["Authorization"] = "Basic " +
                        Convert.ToBase64String(credentialBuffer);
                }
                else
                {
                    throw new ApplicationException("No network credentials");
                }
            }
            
            return request;
        }
    }
}
