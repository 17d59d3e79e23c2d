// Stand-in for the DevExpress ASPx editors (not served by any registry), written on the standard
// Web Forms controls; each has a client object named by ClientInstanceName (see dx.js).
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web.ASPxEditors
{
    public class ASPxTextBox : TextBox
    {
        readonly ClientSideEvents clientSideEvents = new ClientSideEvents();
        public string ClientInstanceName { get; set; }
        public ClientSideEvents ClientSideEvents { get { return clientSideEvents; } }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            ClientScript.Register(this, ClientInstanceName, clientSideEvents, false);
        }
    }

    public class ASPxMemo : ASPxTextBox
    {
        public ASPxMemo() { TextMode = TextBoxMode.MultiLine; }

        // Without indentation, which would otherwise become part of the text.
        protected override void Render(HtmlTextWriter writer)
        {
            int indent = writer.Indent;
            writer.Indent = 0;
            base.Render(writer);
            writer.Indent = indent;
        }
    }

    public class ASPxLabel : Label
    {
        public string ClientInstanceName { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            ClientScript.Register(this, ClientInstanceName, new ClientSideEvents(), false);
        }
    }

    /// <summary>A button that raises its client Click and does not post back.</summary>
    public class ASPxButton : Button
    {
        readonly ClientSideEvents clientSideEvents = new ClientSideEvents();
        public string ClientInstanceName { get; set; }
        public ClientSideEvents ClientSideEvents { get { return clientSideEvents; } }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            UseSubmitBehavior = false;
            OnClientClick = ClientScript.Attribute(ClientInstanceName, this, "Click") + ";return false;";
            ClientScript.Register(this, ClientInstanceName, clientSideEvents, false);
        }
    }

    public class ASPxComboBox : DropDownList
    {
        public string ClientInstanceName { get; set; }

        /// <summary>The chosen item's text; setting a text that no item has chooses none.</summary>
        public override string Text
        {
            get { return SelectedItem == null ? string.Empty : SelectedItem.Text; }
            set
            {
                ClearSelection();
                ListItem item = Items.FindByText(value);
                if (item != null) item.Selected = true;
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            ClientScript.Register(this, ClientInstanceName, new ClientSideEvents(), false);
        }
    }

    /// <summary>A list whose items live in a hidden field of its own HTML, so that they outlive callbacks.</summary>
    public class ASPxListBox : ListBox
    {
        readonly ClientSideEvents clientSideEvents = new ClientSideEvents();
        public string ClientInstanceName { get; set; }
        public ClientSideEvents ClientSideEvents { get { return clientSideEvents; } }
        public string TextField { get { return DataTextField; } set { DataTextField = value; } }
        public string ValueField { get { return DataValueField; } set { DataValueField = value; } }

        public ASPxListBox() { EnableViewState = false; }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            string items = Context.Request.Form[UniqueID + "$I"];
            if (string.IsNullOrEmpty(items)) return;
            foreach (string[] pair in new JavaScriptSerializer().Deserialize<string[][]>(items))
            {
                Items.Add(new ListItem(pair[0], pair[1]));
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            ClientScript.Register(this, ClientInstanceName, clientSideEvents, false);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            Attributes["onchange"] = ClientScript.Attribute(ClientInstanceName, this, "SelectedIndexChanged");
            base.Render(writer);
            var items = new List<string[]>();
            foreach (ListItem item in Items) items.Add(new[] { item.Text, item.Value });
            writer.Write("<input type=\"hidden\" name=\"" + UniqueID + "$I\" value=\"" + HttpUtility.HtmlAttributeEncode(new JavaScriptSerializer().Serialize(items)) + "\" />");
        }
    }
}
