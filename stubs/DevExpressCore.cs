// Stand-in for the DevExpress ASPx controls (not served by any registry): the shared parts of the
// server controls written on the standard Web Forms controls, and their callback plumbing.
// The client side is dx.js beside this file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;

[assembly: WebResource("dx.js", "text/javascript")]

namespace DevExpress.Web
{
    /// <summary>The client handlers of a control, each a JavaScript function taking (s, e).</summary>
    public class ClientSideEvents
    {
        public string Click { get; set; }
        public string EndCallback { get; set; }
        public string SelectedIndexChanged { get; set; }
        public string CommandButtonClick { get; set; }

        internal string ToScript()
        {
            var handlers = new List<string>();
            foreach (var property in GetType().GetProperties())
            {
                var handler = (string)property.GetValue(this, null);
                if (!string.IsNullOrEmpty(handler)) handlers.Add(property.Name + ":" + handler);
            }
            return "{" + string.Join(",", handlers.ToArray()) + "}";
        }
    }

    internal static class ClientScript
    {
        static readonly JavaScriptSerializer Json = new JavaScriptSerializer();

        /// <summary>Registers the control's client object under its ClientInstanceName (else its ID).</summary>
        internal static void Register(Control control, string clientInstanceName, ClientSideEvents events, bool callbacks)
        {
            Page page = control.Page;
            if (page == null || page.IsCallback) return;
            page.ClientScript.RegisterClientScriptResource(typeof(ClientScript), "dx.js");
            string name = Name(control, clientInstanceName);
            string callback = callbacks
                ? "function(arg){" + page.ClientScript.GetCallbackEventReference(control, "arg", "dx.done", "'" + name + "'", "dx.fail", true) + ";}"
                : "null";
            page.ClientScript.RegisterClientScriptBlock(typeof(ClientScript), control.ClientID,
                "dx.reg('" + name + "','" + control.ClientID + "'," + events.ToScript() + "," + callback + ");", true);
        }

        /// <summary>The control's client name: its ClientInstanceName, else its ID.</summary>
        internal static string Name(Control control, string clientInstanceName)
        {
            return string.IsNullOrEmpty(clientInstanceName) ? control.ID : clientInstanceName;
        }

        internal static string Attribute(string clientInstanceName, Control control, string eventName)
        {
            return "dx.fire('" + Name(control, clientInstanceName) + "','" + eventName + "')";
        }

        /// <summary>A callback's answer: the control's new HTML and its cp... properties.</summary>
        internal static string Result(Control control, IDictionary<string, object> properties)
        {
            var html = new StringWriter();
            control.RenderControl(new HtmlTextWriter(html));
            string answer = Json.Serialize(new Dictionary<string, object> { { "html", html.ToString() }, { "props", properties } });
            return answer.Replace("|", "\\u007c");
        }
    }
}

namespace DevExpress.Web.ASPxClasses
{
    public class CallbackEventArgsBase : EventArgs
    {
        public CallbackEventArgsBase(string parameter) { Parameter = parameter; }
        public string Parameter { get; private set; }
    }

    public delegate void CallbackEventHandlerBase(object source, CallbackEventArgsBase e);
}

namespace DevExpress.Web.ASPxClasses.Internal
{
    public class InternalHyperLink : System.Web.UI.WebControls.HyperLink { }
}

namespace DevExpress.Web.ASPxCallbackPanel
{
    using DevExpress.Web.ASPxClasses;

    /// <summary>A panel whose content is rendered anew by a callback.</summary>
    public class ASPxCallbackPanel : System.Web.UI.WebControls.Panel, ICallbackEventHandler
    {
        readonly ClientSideEvents clientSideEvents = new ClientSideEvents();
        readonly Dictionary<string, object> jsProperties = new Dictionary<string, object>();

        public string ClientInstanceName { get; set; }
        [PersistenceMode(PersistenceMode.Attribute)]
        public ClientSideEvents ClientSideEvents { get { return clientSideEvents; } }
        public Dictionary<string, object> JSProperties { get { return jsProperties; } }
        public event CallbackEventHandlerBase Callback;

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            DevExpress.Web.ClientScript.Register(this, ClientInstanceName, clientSideEvents, true);
        }

        void ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
        {
            if (Callback != null) Callback(this, new CallbackEventArgsBase(eventArgument));
        }

        string ICallbackEventHandler.GetCallbackResult() { return DevExpress.Web.ClientScript.Result(this, jsProperties); }
    }
}

namespace DevExpress.Web.ASPxPopupControl
{
    /// <summary>A window shown and hidden on the client.</summary>
    public class ASPxPopupControl : System.Web.UI.WebControls.Panel
    {
        public string ClientInstanceName { get; set; }
        public string HeaderText { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            DevExpress.Web.ClientScript.Register(this, ClientInstanceName, new ClientSideEvents(), false);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute("display", "none");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "dxpc");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write("<div class=\"dxpc-header\">" + HttpUtility.HtmlEncode(HeaderText) + "</div>");
            base.RenderContents(writer);
        }
    }

    public class PopupControlContentControl : System.Web.UI.WebControls.Panel { }
}
