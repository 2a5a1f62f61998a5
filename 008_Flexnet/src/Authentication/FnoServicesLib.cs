using System.Xml.Serialization;

namespace Flexnet.Authentication;

[System.Xml.Serialization.XmlType(Namespace = "urn:com.macrovision:flexnet/platform")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("wsdl", "4.6.1055.0")]
public class TokenType
{
    private IdentityType identityField;

    private string tokenField;

    public IdentityType identity
    {
        get
        {
            return identityField;
        }
        set
        {
            identityField = value;
        }
    }

    public string token
    {
        get
        {
            return tokenField;
        }
        set
        {
            tokenField = value;
        }
    }
}

[System.Xml.Serialization.XmlType(Namespace = "urn:com.macrovision:flexnet/platform")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("wsdl", "4.6.1055.0")]
public class IdentityType
{
    private string userIdField;

    public string userId
    {
        get
        {
            return userIdField;
        }
        set
        {
            userIdField = value;
        }
    }
}

[System.Xml.Serialization.XmlType(Namespace = "urn:com.macrovision:flexnet/platform")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("wsdl", "4.6.1055.0")]
public class AuthenticateUserReturnType
{
    private bool successField;

    public bool Success
    {
        get
        {
            return successField;
        }
        set
        {
            successField = value;
        }
    }
}

[System.Xml.Serialization.XmlType(Namespace = "urn:com.macrovision:flexnet/platform")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("wsdl", "4.6.1055.0")]
public class AuthenticateUserInputType
{
    private string userNameField;

    private string passwordField;

    private string domainNameField;

    public string userName
    {
        get
        {
            return userNameField;
        }
        set
        {
            userNameField = value;
        }
    }

    public string password
    {
        get
        {
            return passwordField;
        }
        set
        {
            passwordField = value;
        }
    }

    public string domainName
    {
        get
        {
            return domainNameField;
        }
        set
        {
            domainNameField = value;
        }
    }
}

[System.Xml.Serialization.XmlType(Namespace = "urn:com.macrovision:flexnet/platform")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("wsdl", "4.6.1055.0")]
public class TokenResponseType
{
    private string tokenField;

    public string token
    {
        get
        {
            return tokenField;
        }
        set
        {
            tokenField = value;
        }
    }
}

[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("wsdl", "4.6.1055.0")]
public class getUserTokenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
{
    private object[] results;

    public UserTokenReturnType Result
    {
        get
        {
            RaiseExceptionIfNecessary();
            return (UserTokenReturnType)results[0];
        }
    }

    internal getUserTokenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
        : base(exception, cancelled, userState)
    {
        this.results = results;
    }
}

[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("wsdl", "4.6.1055.0")]
public class getSecureTokenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
{
    private object[] results;

    public TokenResponseType Result
    {
        get
        {
            RaiseExceptionIfNecessary();
            return (TokenResponseType)results[0];
        }
    }

    internal getSecureTokenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
        : base(exception, cancelled, userState)
    {
        this.results = results;
    }
}

[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("wsdl", "4.6.1055.0")]
public class authenticateUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
{
    private object[] results;

    public AuthenticateUserReturnType Result
    {
        get
        {
            RaiseExceptionIfNecessary();
            return (AuthenticateUserReturnType)results[0];
        }
    }

    internal authenticateUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
        : base(exception, cancelled, userState)
    {
        this.results = results;
    }
}
