// The data type that getUserTokenCompletedEventArgs hands back (the generator's other output); it carries no members of its own.
namespace Flexnet.Authentication;

[System.Xml.Serialization.XmlType(Namespace = "urn:com.macrovision:flexnet/platform")]
[System.CodeDom.Compiler.GeneratedCode("wsdl", "4.6.1055.0")]
public class UserTokenReturnType
{
}
