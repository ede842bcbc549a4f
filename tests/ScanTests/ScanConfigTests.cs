/*
 * Drives the ScanConfig control through whole page requests and checks what it shows, what it
 * writes to the "VelreNor" settings list and where it redirects. OpenPage sets a fresh HttpContext
 * for each request, hosts the control in a Page and form, and keeps the rendered view state in a
 * static field. A later OpenPage call whose query carries that view state posts the form back, so
 * a postback must come straight after the request whose form it answers. Settings are read back
 * through SPContext on the last request's context, from the one site that the constructor empties
 * before each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Lorlevo.MOSS2007.Features;
using Microsoft.SharePoint;
using Xunit;

namespace ScanTests
{
    // ScanConfig on a page, as the settings page holds it; the stand-in keeps its site collection
    // in a static field, so each test starts a new one.
    public class ScanConfigTests
    {
        const string PageUrl = "http://localhost/sites/a/_layouts/ScanConfig.aspx";

        // The application's paths, which Page reads from its configuration outside a host.
        static ScanConfigTests()
        {
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
        }

        public ScanConfigTests()
        {
            NewSiteCollection();
        }

        static void NewSiteCollection()
        {
            // This sets the stub's private static "site" to null, so the next SPContext.Site call
            // builds a new site whose list collection is empty. If that field is renamed, GetField
            // returns null and this line throws a NullReferenceException.
            typeof(SPContext).GetField("site", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        // Runs a request through the page; a query holding __VIEWSTATE makes it a postback.
        static ScanConfig OpenPage(string url = PageUrl, string query = "")
        {
            StringWriter html = new StringWriter();
            // HttpContext.Current is set first because the stub's SPContext.Current returns null
            // without it, and WebUrl reads this request's address. The response writes into html.
            HttpContext.Current = new HttpContext(new HttpRequest("", url, query), new HttpResponse(html));
            // The postback is built by hand and carries no event validation field, so with
            // validation on, the posted values would be rejected.
            Page page = new Page { EnableEventValidation = false };
            HtmlForm form = new HtmlForm();
            ScanConfig control = new ScanConfig { ID = "config" };
            page.Controls.Add(form);
            // The control goes inside a server form because its buttons and inputs must render
            // within one, or the page throws.
            form.Controls.Add(control);
            page.ProcessRequest(HttpContext.Current);
            // The response is buffered, so it is flushed to get the rendered markup into html
            // before the regex reads it.
            HttpContext.Current.Response.Flush();
            // Each call overwrites this field, so a postback always replays the view state of the
            // request just before it.
            viewState = Regex.Match(html.ToString(), "id=\"__VIEWSTATE\" value=\"([^\"]*)\"").Groups[1].Value;
            return control;
        }

        static string viewState;

        static T Child<T>(Control control, string id) where T : Control
        {
            return (T)control.FindControl(id);
        }

        static SPListItem[] Settings()
        {
            // The indexer throws an ArgumentException when the list has not been created yet.
            return SPContext.Current.Site.RootWeb.Lists["VelreNor"].Items.Cast<SPListItem>().ToArray();
        }

        static string Setting(string title)
        {
            // Single also fails when a title appears twice, so every lookup also checks that the
            // setting was not duplicated.
            return (string)Settings().Single(i => i.Title == title)["Value"];
        }

        [Fact]
        public void FirstOpenCreatesTheListAndShowsItsDefaults()
        {
            ScanConfig control = OpenPage();

            Assert.Equal(9, Settings().Length);
            Assert.Null(Setting("AUTORESOLUTION"));
            Assert.Equal("PDF", Child<DropDownList>(control, "fldFormat").SelectedValue);
            Assert.Equal("", Child<TextBox>(control, "fldAutoRes").Text);
            Assert.False(Child<CheckBox>(control, "fldAutoName").Checked);
            Assert.False(Child<CheckBox>(control, "fldBlackWhite").Checked);
            foreach (string id in new[] { "fldMultipage", "fldOverwrite", "fldProperties", "fldSettings", "fldScanSelect" })
                Assert.True(Child<CheckBox>(control, id).Checked, id);
        }

        [Fact]
        public void SaveWritesTheValuesAddsMissingSettingsAndReturnsToSettings()
        {
            // A context is made before any page request so that the test can seed a list holding
            // only FORMAT and AUTONAME, which leaves seven settings missing.
            HttpContext.Current = new HttpContext(new HttpRequest("", PageUrl, ""), new HttpResponse(new StringWriter()));
            SPWeb web = SPContext.Current.Site.RootWeb;
            SPList list = web.Lists[web.Lists.Add("VelreNor", "", SPListTemplateType.GenericList)];
            list.Fields.Add("Value", SPFieldType.Text, false);
            SPListItem item = list.Items.Add();
            item["Title"] = "FORMAT";
            item["Value"] = "TIFF";
            item.Update();
            item = list.Items.Add();
            item["Title"] = "AUTONAME";
            item["Value"] = "true";
            item.Update();

            ScanConfig control = OpenPage();
            Assert.Equal("TIFF", Child<DropDownList>(control, "fldFormat").SelectedValue);
            Assert.True(Child<CheckBox>(control, "fldAutoName").Checked);
            // MULTIPAGE has no item here, and the box shows unchecked, while on a new list (first
            // test) it shows checked.
            Assert.False(Child<CheckBox>(control, "fldMultipage").Checked);

            // Posted names are the control ID "config", then "$", then the child ID. fldAutoName
            // and fldOverwrite are left out of the post, so they come back unchecked, and
            // bSave=Save raises the Save click.
            control = OpenPage(PageUrl, "__VIEWSTATE=" + HttpUtility.UrlEncode(viewState) + "&config$fldFormat=GIF&config$fldMultipage=on&config$fldAutoRes=300x300&config$bSave=Save");

            Assert.Empty(control.Controls.OfType<Label>().Select(l => l.Text));
            Assert.Equal(302, HttpContext.Current.Response.StatusCode);
            Assert.Equal("http://localhost/sites/a/_layouts/settings.aspx", HttpContext.Current.Response.RedirectLocation);
            // Nine distinct titles among nine items means the seven missing settings were added
            // and the two seeded ones were updated in place.
            Assert.Equal(9, Settings().Select(i => i.Title).Distinct().Count());
            Assert.Equal(9, Settings().Length);
            Assert.Equal("GIF", Setting("FORMAT"));
            // The seeded "true" becomes "FALSE" because the box was unchecked, and booleans are
            // written in capitals.
            Assert.Equal("FALSE", Setting("AUTONAME"));
            Assert.Equal("TRUE", Setting("MULTIPAGE"));
            Assert.Equal("FALSE", Setting("OVERWRITE"));
            Assert.Equal("300x300", Setting("AUTORESOLUTION"));

            control = OpenPage();
            Assert.Equal("GIF", Child<DropDownList>(control, "fldFormat").SelectedValue);
            Assert.Equal("300x300", Child<TextBox>(control, "fldAutoRes").Text);
        }

        [Fact]
        public void SaveThatFailsShowsTheMessageAndStaysOnThePage()
        {
            // The list goes after the form was built from it, and Save is clicked on that form.
            ScanConfig control = OpenPage();
            // Save now finds an empty site, and the stub's lookup of the missing list throws an
            // ArgumentException that names "VelreNor", which is what the label is checked for.
            NewSiteCollection();

            ((IPostBackEventHandler)Child<Button>(control, "bSave")).RaisePostBackEvent("");

            Label error = control.Controls.OfType<Label>().Single();
            Assert.Equal("ms-formvalidation", error.CssClass);
            Assert.Contains("VelreNor", error.Text);
            Assert.Null(HttpContext.Current.Response.RedirectLocation);
        }

        [Fact]
        public void ControlModeTakesOnlyEditNewAndDisplay()
        {
            ScanConfig control = OpenPage();
            control.ControlMode = "EDIT";
            Assert.Equal("Edit", control.ControlMode);
            control.ControlMode = "Display";
            Assert.Equal("Display", control.ControlMode);
            control.ControlMode = "NEW";
            Assert.Equal("New", control.ControlMode);
            control.ControlMode = "Edit";
            control.ControlMode = "DISPLAY";
            Assert.Equal("New", control.ControlMode);
        }

        [Fact]
        public void CancelGoesToTheSettingsPageWithNoDoubledSlash()
        {
            Assert.Equal("window.location='http://localhost/sites/a/_layouts/settings.aspx';return false;",
                Child<Button>(OpenPage(), "bCancel").OnClientClick);
            Assert.Equal("window.location='http://localhost/sites/a/_layouts/settings.aspx';return false;",
                Child<Button>(OpenPage("http://localhost/sites/a/"), "bCancel").OnClientClick);
        }
    }
}
