/*
 * SOAP client of the AlnotiaDataService web service (the proxy class that the web reference names
 * and no file held). Its address comes from the application settings
 * (AlnoTia_AlnotiaDataService_AlnotiaDataService, default http://localhost:63879/AlnotiaDataService.asmx);
 * every call carries the wtSoapHeader with the user name and password. Only the operations the
 * program calls are here: HelloWorld (setup test), Version, and the remote-command exchange
 * GetCommand, UpdateCommandLog and RemoveCommand.
 */
namespace AlnoTia.AlnotiaDataService {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AlnotiaDataServiceSoap", Namespace="http://localhost/AlnotiaDataService.asmx/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WiseObject))]
    public partial class AlnotiaDataService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// Holds the credentials header. It stays unset until a caller assigns wtSoapHeaderValue,
        /// as the polling code does before each exchange.
        /// </summary>
        private wtSoapHeader wtSoapHeaderValueField;

        /// <summary>
        /// The endpoint comes from the application settings each time an instance is built. A
        /// caller may still change Url after construction, before the first Invoke.
        /// </summary>
        public AlnotiaDataService() {
            this.Url = global::AlnoTia.Properties.Settings.Default.AlnoTia_AlnotiaDataService_AlnotiaDataService;
        }

        /// <summary>
        /// The SoapHeader attributes on GetCommand, RemoveCommand and UpdateCommandLog name this
        /// property as a string, so renaming it breaks them at run time rather than at compile
        /// time.
        /// </summary>
        public wtSoapHeader wtSoapHeaderValue {
            get {
                return this.wtSoapHeaderValueField;
            }
            set {
                this.wtSoapHeaderValueField = value;
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/AlnotiaDataService.asmx/HelloWorld", RequestNamespace="http://localhost/AlnotiaDataService.asmx/", ResponseNamespace="http://localhost/AlnotiaDataService.asmx/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string HelloWorld() {
            // HelloWorld and Version have no SoapHeader attribute, so their requests carry no user
            // name or password. Invoke returns the response values in an array, and the single
            // return value is element 0.
            object[] results = this.Invoke("HelloWorld", new object[0]);
            return ((string)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/AlnotiaDataService.asmx/Version", RequestNamespace="http://localhost/AlnotiaDataService.asmx/", ResponseNamespace="http://localhost/AlnotiaDataService.asmx/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Version() {
            // Version is called like HelloWorld, with no arguments and no header. The caller
            // compares its text with the executable's version.
            object[] results = this.Invoke("Version", new object[0]);
            return ((string)(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("wtSoapHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/AlnotiaDataService.asmx/GetCommand", RequestNamespace="http://localhost/AlnotiaDataService.asmx/", ResponseNamespace="http://localhost/AlnotiaDataService.asmx/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Device_CMD[] GetCommand(string IDNODE) {
            object[] results = this.Invoke("GetCommand", new object[] {
                        IDNODE});
            // The returned array can be null or empty. The caller checks both cases and groups the
            // rows by IDREQUEST.
            return ((Device_CMD[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("wtSoapHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/AlnotiaDataService.asmx/RemoveCommand", RequestNamespace="http://localhost/AlnotiaDataService.asmx/", ResponseNamespace="http://localhost/AlnotiaDataService.asmx/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Result RemoveCommand(string IDREQUEST) {
            // Removing takes only the request id, so every command row of that request leaves the
            // queue together.
            object[] results = this.Invoke("RemoveCommand", new object[] {
                        IDREQUEST});
            // Callers treat a RES other than 0 as a failure and repeat the call once.
            return ((Result)(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("wtSoapHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/AlnotiaDataService.asmx/UpdateCommandLog", RequestNamespace="http://localhost/AlnotiaDataService.asmx/", ResponseNamespace="http://localhost/AlnotiaDataService.asmx/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Result UpdateCommandLog(string IDREQUEST, string LOGTYPE, string MESSAGE) {
            // The argument order IDREQUEST, LOGTYPE, MESSAGE must follow the method's parameter
            // order, because Invoke pairs values with parameters by position.
            object[] results = this.Invoke("UpdateCommandLog", new object[] {
                        IDREQUEST,
                        LOGTYPE,
                        MESSAGE});
            // The cast fails with an exception if the response does not carry a Result, and the
            // caller catches it and logs the error.
            return ((Result)(results[0]));
        }
    }
}
