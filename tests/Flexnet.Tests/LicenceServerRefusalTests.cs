/*
 * Checks that the generated SOAP client proxies surface a refusal from RefusingLicenseServer on
 * both their synchronous and their event-based asynchronous paths. xUnit creates a new class
 * instance for each test, so every test starts its own server in the constructor and stops it in
 * Dispose. Every URL is built from the server's BaseUrl. A second test covers the proxy's
 * credential handling: a Basic credential ends up in the request header, and with no Basic
 * credential no request is sent.
 */
using System.ComponentModel;
using System.Net;
using System.Reflection;
using System.Text;
using System.Web.Services.Protocols;
using Flexnet.DeviceManagement;
using Flexnet.Entitlement;
using Flexnet.License;
using Flexnet.ProductPackaging;
using Flexnet.Userorg;
using LicenseServer;
using Xunit;

namespace Flexnet.Tests;

// Each service's proxy sends one request synchronously and one asynchronously (Completed event) to the
// licence server stand-in on 127.0.0.1 and surfaces its refusal.
public class LicenceServerRefusalTests : IDisposable
{
    /// <summary>
    /// Owned by this test instance and released in Dispose, so servers never carry over between
    /// tests.
    /// </summary>
    private readonly RefusingLicenseServer server = new RefusingLicenseServer();

    public LicenceServerRefusalTests()
    {
        // Started with 0, and all URLs are then built from server.BaseUrl instead of a fixed port.
        server.Start(0);
    }

    public void Dispose()
    {
        server.Dispose();
    }

    private string UrlOf(string service)
    {
        // BaseUrl is concatenated directly, so it has to end with "/" for the path to match the
        // one in the refusal message.
        return server.BaseUrl + "flexnet/services/" + service;
    }

    private static void AssertRefused(Exception error, string requestElement, string service)
    {
        // IsType requires exactly SoapException, not a subclass.
        var fault = Assert.IsType<SoapException>(error);
        Assert.Equal(SoapException.ClientFaultCode, fault.Code);
        // The message carries the request's XML element name, which can differ from the request
        // type's name (getDevicesCountRequestType is sent as getDeviceCountRequest).
        Assert.Equal("Licence server refuses " + requestElement + " at /flexnet/services/" + service, fault.Message);
    }

    /// <summary>
    /// Waits up to 20 seconds for the Completed event. WhenAny returns whichever task ends first,
    /// so a missing event fails Assert.Same instead of hanging, and Result is read only after
    /// completion.
    /// </summary>
    private static async Task<T> Completed<T>(TaskCompletionSource<T> completed) where T : AsyncCompletedEventArgs
    {
        Assert.Same(completed.Task, await Task.WhenAny(completed.Task, Task.Delay(TimeSpan.FromSeconds(20))));
        var args = completed.Task.Result;
        Assert.False(args.Cancelled);
        // The proxy hands back the user state passed to the Async call, "P5" in each case.
        Assert.Equal("P5", args.UserState);
        return args;
    }

    // One case per service proxy, grouped: each takes the same SoapHttpClientProtocol path.
    [Fact]
    public async Task EachServiceProxy_SurfacesTheRefusal_SyncAndAsync()
    {
        {
            var proxy = new ManageDeviceService { Url = UrlOf("ManageDeviceService") };
            AssertRefused(Record.Exception(() => proxy.getDeviceCount(new getDevicesCountRequestType())), "getDeviceCountRequest", "ManageDeviceService");

            var completed = new TaskCompletionSource<getDeviceCountCompletedEventArgs>();
            // The handler is attached before the Async call so that the completion cannot be
            // raised unseen.
            proxy.getDeviceCountCompleted += (sender, e) => completed.SetResult(e);
            proxy.getDeviceCountAsync(new getDevicesCountRequestType(), "P5");
            var args = await Completed(completed);
            AssertRefused(args.Error, "getDeviceCountRequest", "ManageDeviceService");
            // With Error set, reading Result goes through
            // AsyncCompletedEventArgs.RaiseExceptionIfNecessary, which throws
            // TargetInvocationException wrapping that error.
            Assert.Throws<TargetInvocationException>(() => args.Result);
        }
        {
            var proxy = new EntitlementOrderService { Url = UrlOf("EntitlementOrderService") };
            AssertRefused(Record.Exception(() => proxy.getEntitlementCount(new getEntitlementCountRequestType())), "getEntitlementCountRequest", "EntitlementOrderService");

            var completed = new TaskCompletionSource<getEntitlementCountCompletedEventArgs>();
            proxy.getEntitlementCountCompleted += (sender, e) => completed.SetResult(e);
            proxy.getEntitlementCountAsync(new getEntitlementCountRequestType(), "P5");
            var args = await Completed(completed);
            AssertRefused(args.Error, "getEntitlementCountRequest", "EntitlementOrderService");
            Assert.Throws<TargetInvocationException>(() => args.Result);
        }
        {
            var proxy = new LicenseService { Url = UrlOf("LicenseService") };
            AssertRefused(Record.Exception(() => proxy.getFulfillmentCount(new getFulfillmentCountRequestType())), "getFulfillmentCountRequest", "LicenseService");

            var completed = new TaskCompletionSource<getFulfillmentCountCompletedEventArgs>();
            proxy.getFulfillmentCountCompleted += (sender, e) => completed.SetResult(e);
            proxy.getFulfillmentCountAsync(new getFulfillmentCountRequestType(), "P5");
            var args = await Completed(completed);
            AssertRefused(args.Error, "getFulfillmentCountRequest", "LicenseService");
            Assert.Throws<TargetInvocationException>(() => args.Result);
        }
        {
            var proxy = new ProductPackagingService { Url = UrlOf("ProductPackagingService") };
            AssertRefused(Record.Exception(() => proxy.getProductCount(new getProductCountRequestType())), "getProductCountRequest", "ProductPackagingService");

            var completed = new TaskCompletionSource<getProductCountCompletedEventArgs>();
            proxy.getProductCountCompleted += (sender, e) => completed.SetResult(e);
            proxy.getProductCountAsync(new getProductCountRequestType(), "P5");
            var args = await Completed(completed);
            AssertRefused(args.Error, "getProductCountRequest", "ProductPackagingService");
            Assert.Throws<TargetInvocationException>(() => args.Result);
        }
        {
            var proxy = new UserOrgHierarchyService { Url = UrlOf("UserOrgHierarchyService") };
            AssertRefused(Record.Exception(() => proxy.getUserPermissions(new getUserPermissionsRequestType())), "getUserPermissionsRequest", "UserOrgHierarchyService");

            var completed = new TaskCompletionSource<getUserPermissionsCompletedEventArgs>();
            proxy.getUserPermissionsCompleted += (sender, e) => completed.SetResult(e);
            proxy.getUserPermissionsAsync(new getUserPermissionsRequestType(), "P5");
            var args = await Completed(completed);
            AssertRefused(args.Error, "getUserPermissionsRequest", "UserOrgHierarchyService");
            Assert.Throws<TargetInvocationException>(() => args.Result);
        }
    }

    // The hand-added GetWebRequest: with PreAuthenticate the caller's Basic credentials go in the Authorization header,
    // and without a Basic credential no request is sent.
    [Fact]
    public void PreAuthenticate_sends_the_callers_Basic_credentials_and_nothing_without_them()
    {
        var proxy = new LicenseService { Url = UrlOf("LicenseService"), PreAuthenticate = true };
        proxy.Credentials = new NetworkCredential("user", "password");
        // GetWRStr renders the request that would be sent. The header value is Base64 of the UTF-8
        // text "user:password".
        Assert.Contains("Authorization: Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("user:password")), proxy.GetWRStr(new Uri(proxy.Url)));
        // With Basic credentials the request is sent and reaches the server, which refuses it as
        // usual.
        AssertRefused(Record.Exception(() => proxy.getFulfillmentCount(new getFulfillmentCountRequestType())), "getFulfillmentCountRequest", "LicenseService");

        var digestOnly = new CredentialCache();
        // The cache holds only a Digest credential for this URL, leaving no Basic credential to
        // use.
        digestOnly.Add(new Uri(proxy.Url), "Digest", new NetworkCredential("user", "password"));
        proxy.Credentials = digestOnly;
        // No request is sent. The proxy throws ApplicationException locally instead of a
        // SoapException from the server.
        var refused = Assert.Throws<ApplicationException>(() => proxy.getFulfillmentCount(new getFulfillmentCountRequestType()));
        Assert.Equal("No network credentials", refused.Message);
    }
}
