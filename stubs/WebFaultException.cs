/*
 * Stand-in for WebFaultException<T>, which Mono's System.ServiceModel.Web lacks. WebFaultHandler,
 * a behaviour named in Web.config, answers such an exception with its status code and its
 * detail as JSON.
 */
using System.Net;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace System.ServiceModel.Web
{
    public class WebFaultException<T> : FaultException<T>, IWebFault
    {
        public WebFaultException(T detail, HttpStatusCode statusCode) : base(detail)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; private set; }
        object IWebFault.Detail { get { return Detail; } }
    }

    public interface IWebFault
    {
        HttpStatusCode StatusCode { get; }
        object Detail { get; }
    }

    public class WebFaultHandler : BehaviorExtensionElement, IEndpointBehavior, IErrorHandler
    {
        public override Type BehaviorType { get { return typeof(WebFaultHandler); } }
        protected override object CreateBehavior() { return new WebFaultHandler(); }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Add(this);
        }
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) { }
        public void Validate(ServiceEndpoint endpoint) { }

        public bool HandleError(Exception error) { return error is IWebFault; }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            var webFault = error as IWebFault;
            if (webFault == null)
                return;
            // Unlike the WebHttpBehavior of WCF, which writes a WebFaultException detail in the
            // operation's response format (XML unless JSON is chosen), this handler always
            // serializes the detail as JSON.
            fault = Message.CreateMessage(version, null, webFault.Detail, new DataContractJsonSerializer(webFault.Detail.GetType()));
            fault.Properties.Add(WebBodyFormatMessageProperty.Name, new WebBodyFormatMessageProperty(WebContentFormat.Json));
            var response = new HttpResponseMessageProperty { StatusCode = webFault.StatusCode };
            response.Headers[HttpResponseHeader.ContentType] = "application/json";
            fault.Properties.Add(HttpResponseMessageProperty.Name, response);
        }
    }
}
