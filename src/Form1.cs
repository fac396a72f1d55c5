/*
 * Looks up the account behind a security identifier typed into the top box and shows its user name
 * and domain. Startup runs the form, and InitializeComponent builds and places the controls.
 * Assigning Button1 through its property hooks up the click handler. On click, the handler
 * connects to WMI on the local machine through late-bound COM calls, fetches the Win32_SID
 * instance keyed by the entered text, and copies its AccountName and ReferencedDomainName into the
 * two disabled boxes. Any exception along that path is reported with one generic message box.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace SIDDecode;

public class Form1 : Form
{
    [AccessedThroughProperty("TextBox3")]
    
    private TextBox _TextBox3;

    [AccessedThroughProperty("Label2")]
    
    private Label _Label2;

    [AccessedThroughProperty("Button1")]
    
    private Button _Button1;

    [AccessedThroughProperty("LinkLabel1")]
    
    private LinkLabel _LinkLabel1;

    [AccessedThroughProperty("Label3")]
    
    private Label _Label3;

    [AccessedThroughProperty("TextBox2")]
    
    private TextBox _TextBox2;

    [AccessedThroughProperty("Label1")]
    
    private Label _Label1;

    [AccessedThroughProperty("Label4")]
    
    private Label _Label4;

    [AccessedThroughProperty("TextBox1")]
    
    private TextBox _TextBox1;

    private IContainer components;

    [STAThread]
    public static void Main()
    {
        Application.Run(new Form1());
    }

    public Form1()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The designer container is released only on an explicit Dispose call, not from a finalizer,
    /// before the base form cleans up.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        ResourceManager resources = new ResourceManager(typeof(Form1));
        TextBox1 = new TextBox();
        TextBox2 = new TextBox();
        Button1 = new Button();
        TextBox3 = new TextBox();
        Label1 = new Label();
        Label2 = new Label();
        Label3 = new Label();
        LinkLabel1 = new LinkLabel();
        Label4 = new Label();
        SuspendLayout();
        TextBox1.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
        TextBox1.Location = new Point(48, 16);
        TextBox1.Name = "TextBox1";
        TextBox1.Size = new Size(304, 22);
        TextBox1.TabIndex = 0;
        TextBox1.Text = "";
        TextBox2.Enabled = false;
        TextBox2.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
        TextBox2.Location = new Point(80, 48);
        TextBox2.Name = "TextBox2";
        TextBox2.Size = new Size(80, 22);
        TextBox2.TabIndex = 1;
        TextBox2.Text = "";
        Button1.Location = new Point(368, 16);
        Button1.Name = "Button1";
        Button1.TabIndex = 2;
        Button1.Text = "Decode SID";
        TextBox3.Enabled = false;
        TextBox3.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
        TextBox3.Location = new Point(272, 48);
        TextBox3.Name = "TextBox3";
        TextBox3.Size = new Size(72, 22);
        TextBox3.TabIndex = 3;
        TextBox3.Text = "";
        Label1.Location = new Point(16, 56);
        Label1.Name = "Label1";
        Label1.Size = new Size(56, 16);
        Label1.TabIndex = 4;
        Label1.Text = "Username";
        Label2.Location = new Point(224, 56);
        Label2.Name = "Label2";
        Label2.Size = new Size(48, 23);
        Label2.TabIndex = 5;
        Label2.Text = "Domain";
        Label3.Location = new Point(16, 24);
        Label3.Name = "Label3";
        Label3.Size = new Size(32, 16);
        Label3.TabIndex = 6;
        Label3.Text = "SID";
        LinkLabel1.Location = new Point(280, 80);
        LinkLabel1.Name = "LinkLabel1";
        LinkLabel1.Size = new Size(72, 16);
        LinkLabel1.TabIndex = 9;
        LinkLabel1.TabStop = true;
        LinkLabel1.Text = "ExamplePages";
        Label4.Location = new Point(72, 80);
        Label4.Name = "Label4";
        Label4.Size = new Size(224, 16);
        Label4.TabIndex = 8;
        Label4.Text = "SIDDecode 1.0 created by Jane Doe at";
        AutoScaleBaseSize = new Size(5, 13);
        ClientSize = new Size(456, 101);
        Controls.Add(LinkLabel1);
        Controls.Add(Label4);
        Controls.Add(Label3);
        Controls.Add(Label2);
        Controls.Add(Label1);
        Controls.Add(TextBox3);
        Controls.Add(TextBox2);
        Controls.Add(TextBox1);
        Controls.Add(Button1);
        Icon = (Icon)resources.GetObject("$this.Icon");
        Name = "Form1";
        Text = "SIDDecode";
        ResumeLayout(false);
    }

    internal virtual TextBox TextBox1
    {
        get
        {
            return _TextBox1;
        }
        // Every setter here is Synchronized, so assignments lock on the form instance.
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _TextBox1 = value;
        }
    }

    internal virtual TextBox TextBox2
    {
        get
        {
            return _TextBox2;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _TextBox2 = value;
        }
    }

    internal virtual Button Button1
    {
        get
        {
            return _Button1;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            // The same handler is detached from the old button before the field changes and
            // attached to the new one. Replacing the button therefore never leaves the click wired
            // to a stale control, and assigning null simply unhooks it.
            EventHandler handler = Button1_Click;
            if (_Button1 != null)
            {
                _Button1.Click -= handler;
            }
            _Button1 = value;
            if (_Button1 != null)
            {
                _Button1.Click += handler;
            }
        }
    }

    internal virtual TextBox TextBox3
    {
        get
        {
            return _TextBox3;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _TextBox3 = value;
        }
    }

    internal virtual Label Label1
    {
        get
        {
            return _Label1;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _Label1 = value;
        }
    }

    internal virtual Label Label2
    {
        get
        {
            return _Label2;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _Label2 = value;
        }
    }

    internal virtual Label Label3
    {
        get
        {
            return _Label3;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _Label3 = value;
        }
    }

    internal virtual LinkLabel LinkLabel1
    {
        get
        {
            return _LinkLabel1;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _LinkLabel1 = value;
        }
    }

    internal virtual Label Label4
    {
        get
        {
            return _Label4;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _Label4 = value;
        }
    }

    private void Button1_Click(object sender, EventArgs e)
    {
        try
        {
            // "." names the local computer for ConnectServer.
            string computerName = ".";
            object locator = Interaction.CreateObject("WbemScripting.SWbemLocator");
            // The locator is an untyped COM object, so every call goes through InvokeMember.
            // ConnectServer opens the root\cimv2 namespace.
            object wmi = locator.GetType().InvokeMember("ConnectServer", BindingFlags.InvokeMethod, null, locator, new object[2] { computerName, "root\\cimv2" }, CultureInfo.CurrentCulture);
            // Backslashes are doubled before quotes are escaped, so the text can sit inside the
            // quoted key of the object path. Doing it the other way round would double the
            // backslash added before each quote. Example: a'b becomes a\'b.
            string sid = TextBox1.Text.Replace("\\", "\\\\").Replace("'", "\\'");
            // For input S-1-5-18 the path passed to Get is Win32_SID.SID='S-1-5-18'. Any exception
            // from this or the property reads below goes to the catch.
            object objSID = wmi.GetType().InvokeMember("Get", BindingFlags.InvokeMethod, null, wmi, new object[1] { "Win32_SID.SID='" + sid + "'" }, CultureInfo.CurrentCulture);
            TextBox2.Text = Conversions.ToString(objSID.GetType().InvokeMember("AccountName", BindingFlags.GetProperty, null, objSID, null, CultureInfo.CurrentCulture));
            TextBox3.Text = Conversions.ToString(objSID.GetType().InvokeMember("ReferencedDomainName", BindingFlags.GetProperty, null, objSID, null, CultureInfo.CurrentCulture));
        }
        catch (Exception ex)
        {
            // The VB Err object holds this exception while the message box shows, and it is
            // cleared afterwards.
            ProjectData.SetProjectError(ex);
            Interaction.MsgBox("Error decoding SID. Please check the SID and try again.");
            ProjectData.ClearProjectError();
        }
    }
}
