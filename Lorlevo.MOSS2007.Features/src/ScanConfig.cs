/*
 * Renders a settings form for a scanner feature and keeps its values in a SharePoint list in the
 * site collection's root web, one item per setting, with the setting's key in Title and its text
 * in a "Value" column. The constructor builds the input controls once; CreateChildControls reads
 * the list, creating and seeding it with elevated rights if it cannot be opened, and fills the
 * controls from it. On postback, bSave_Click writes each control back to the item with the
 * matching title, adds items for keys it did not find, and redirects to the web's settings page.
 * Cancel goes to the same page on the client without posting back.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls; 

namespace Lorlevo.MOSS2007.Features
{
  /// <summary>
  /// A composite web control; INamingContainer gives the child controls IDs prefixed with this
  /// control's ID, so the fixed IDs set in the constructor stay unique on the page.
  /// </summary>
  [ToolboxData("<{0}:ScanConfig runat=server></{0}:ScanConfig>")] 
  public class ScanConfig : WebControl, INamingContainer
  { 
         /// <summary>
         /// Title of the settings list in the root web, used both when the form is filled and when
         /// it is saved.
         /// </summary>
         private const string sConfigName = "VelreNor";
         /// <summary>
         /// Set in CreateChildControls, either to the existing list or to the one CreateList
         /// returns.
         /// </summary>
         private SPList oList;

          /// <summary>
          /// Written only by the ControlMode setter and read only by its getter.
          /// </summary>
          private SPControlMode mControlMode;
         
          //Placeholder table control
          Table controlsTable = new Table();
          /// <summary>
          /// Nested inside the last row of controlsTable to hold the Save and Cancel buttons side
          /// by side.
          /// </summary>
          Table buttonsTable = new System.Web.UI.WebControls.Table();

          /// <summary>
          /// This field is declared but never added to the control tree.
          /// </summary>
          private HtmlInputHidden tbAction = new HtmlInputHidden();

          /// <summary>
          /// Input controls are created in the constructor so bSave_Click can read them, and are
          /// placed into table cells later in CreateChildControls.
          /// </summary>
          private TextBox fAutoRes;
          private CheckBox cbAutoName;
          private DropDownList comboLanguage;
          private DropDownList comboFormat;
          private CheckBox cbMultipage;
          private CheckBox cbOverwrite; 
          private CheckBox cbProperties;
          private CheckBox cbBlackWhite;
          private CheckBox cbOCR;
          private CheckBox cbShowSettings;
          private CheckBox cbScannerSelect;
          private Button bSave;
          private Button bCancel;
          
          /// <summary>
          /// Builds every control and wires the Save handler. GetOperationsURL is called here as
          /// well, so constructing this control needs a current SharePoint context.
          /// </summary>
          public ScanConfig()
          {
              fAutoRes = new TextBox();
              fAutoRes.ID = "fldAutoRes";
              fAutoRes.Width = System.Web.UI.WebControls.Unit.Percentage(80);

              cbAutoName = new CheckBox();
              cbAutoName.ID = "fldAutoName";
              // Each click runs the named client-side function, passing the checkbox element.
              cbAutoName.Attributes.Add("onclick", "ws_autonameclick(this)");

              cbMultipage = new CheckBox();
              cbMultipage.ID = "fldMultipage";

              cbOverwrite = new CheckBox();
              cbOverwrite.ID = "fldOverwrite";

              cbProperties = new CheckBox();
              cbProperties.ID = "fldProperties";
              
              cbShowSettings = new CheckBox();
              cbShowSettings.ID = "fldSettings";
              cbShowSettings.Attributes.Add("onclick", "ws_showsettingsclick(this)");
             
              cbScannerSelect = new CheckBox();
              cbScannerSelect.ID = "fldScanSelect";
             
              cbOCR = new CheckBox();
              cbOCR.ID = "fldOCR";
              
              cbBlackWhite = new CheckBox();
              cbBlackWhite.ID = "fldBlackWhite";

              comboFormat = new DropDownList();
              comboFormat.ID = "fldFormat";
              // The six item texts double as their values, and only these can be stored as FORMAT,
              // since CreateChildControls selects the stored value and ListControl.SelectedValue
              // throws for a value not in Items.
              comboFormat.Items.Add("TIFF");
              comboFormat.Items.Add("PDF");
              comboFormat.Items.Add("JPEG");
              comboFormat.Items.Add("GIF");
              comboFormat.Items.Add("PNG");
              comboFormat.Items.Add("BMP");

              comboLanguage = new DropDownList();
              
              bSave = new Button();
              bSave.Text = "Save";
              bSave.ID = "bSave";
              bSave.CssClass = "ms-ButtonHeightWidth";
              // The call is not returned, so the postback that raises bSave_Click follows it.
              bSave.OnClientClick = "wsnum_save();";
              bSave.Click += new EventHandler(bSave_Click);

              bCancel = new Button();
              bCancel.Text = "Cancel";
              bCancel.ID = "bCancel";
              bCancel.CssClass = "ms-ButtonHeightWidth";
              // The URL is built once here. Returning false stops the postback, so Cancel only
              // navigates and never runs server code.
              bCancel.OnClientClick = "window.location='" + GetOperationsURL() + "';return false;";
          }

          /// <summary>
          /// Upserts all nine settings. The first pass updates every existing item whose title
          /// matches a known key and sets that key's flag; the second pass adds an item for each
          /// key whose flag stayed false. Checkboxes are stored as "TRUE" or "FALSE", the
          /// resolution as free text and the format as the selected item text.
          /// </summary>
          protected void bSave_Click(object sender, EventArgs e)
          {
              try
              {
                  // One flag per key, true once an item with that title was found and updated.
                  bool bAutoRes, bAutoName, bFormat, bMultipage, bOverwrite, bProperties, bBlackWhite, bShowSettings, bScanSelect;
                  bAutoRes = false;
                  bAutoName = false;
                  bFormat = false;
                  bMultipage = false;
                  bOverwrite = false;
                  bProperties = false;
                  bBlackWhite = false;
                  bShowSettings = false;
                  bScanSelect = false;

                  // Unlike CreateChildControls, this does not create the list, so a missing list
                  // throws here and the message is shown by the catch block.
                  SPList list = SPContext.Current.Site.RootWeb.Lists[sConfigName];
                  // If two items share a title, both get the same new value and the key counts as
                  // found.
                  foreach (SPListItem item in list.Items)
                  {
                      // Titles are compared case-sensitively, so an item titled "AutoResolution"
                      // is not matched and a new "AUTORESOLUTION" item is added beside it.
                      if (item.Title == "AUTORESOLUTION")
                      {
                          item["Value"] = fAutoRes.Text;
                          item.Update();
                          bAutoRes = true;
                      }
                      else if (item.Title == "AUTONAME")
                      {
                          if (cbAutoName.Checked)
                              item["Value"] = "TRUE";
                          else
                              item["Value"] = "FALSE";

                          item.Update();
                          bAutoName = true;
                      }
                      else if (item.Title == "FORMAT")
                      {
                          item["Value"] = comboFormat.SelectedValue;
                          item.Update();
                          bFormat = true;
                      }
                      else if (item.Title == "MULTIPAGE")
                      {
                          if (cbMultipage.Checked)
                              item["Value"] = "TRUE";
                          else
                              item["Value"] = "FALSE";

                          item.Update();
                          bMultipage = true;
                      }
                      else if (item.Title == "OVERWRITE")
                      {
                          if (cbOverwrite.Checked)
                              item["Value"] = "TRUE";
                          else
                              item["Value"] = "FALSE";

                          item.Update();
                          bOverwrite = true;
                      }
                      else if (item.Title == "SHOWPROPERTIES")
                      {
                          if (cbProperties.Checked)
                              item["Value"] = "TRUE";
                          else
                              item["Value"] = "FALSE";

                          item.Update();
                          bProperties = true;
                      }
                      else if (item.Title == "BLACKWHITE")
                      {
                          if (cbBlackWhite.Checked)
                              item["Value"] = "TRUE";
                          else
                              item["Value"] = "FALSE";

                          item.Update();
                          bBlackWhite = true;
                      }
                      else if (item.Title == "SHOWSETTINGS")
                      {
                          if (cbShowSettings.Checked)
                              item["Value"] = "TRUE";
                          else
                              item["Value"] = "FALSE";

                          item.Update();
                          bShowSettings = true;
                      }
                      else if (item.Title == "SCANSELECT")
                      {
                          if (cbScannerSelect.Checked)
                              item["Value"] = "TRUE";
                          else
                              item["Value"] = "FALSE";

                          item.Update();
                          bScanSelect = true;
                      }
                  }

                  // adding to list if not exit
                  
                  if (!bAutoRes)
                  {
                      // Reached only when no item carried this title, for example when the key was
                      // deleted from the list by hand.
                      SPListItem item = list.Items.Add();
                      item["Title"] = "AUTORESOLUTION";
                      item["Value"] = fAutoRes.Text;
                      item.Update();
                  }

                  if (!bAutoName)
                  {
                      SPListItem item = list.Items.Add();
                      item["Title"] = "AUTONAME";
                      if (cbAutoName.Checked)
                          item["Value"] = "TRUE";
                      else
                          item["Value"] = "FALSE";
                      item.Update();
                  }

                  if (!bFormat)
                  {
                      SPListItem item = list.Items.Add();
                      item["Title"] = "FORMAT";
                      item["Value"] = comboFormat.SelectedValue;
                      item.Update();
                  }

                  if (!bMultipage)
                  {
                      SPListItem item = list.Items.Add();
                      item["Title"] = "MULTIPAGE";
                      if (cbMultipage.Checked)
                          item["Value"] = "TRUE";
                      else
                          item["Value"] = "FALSE";
                      item.Update();
                  }

                  if (!bOverwrite)
                  {
                      SPListItem item = list.Items.Add();
                      item["Title"] = "OVERWRITE";
                      if (cbOverwrite.Checked)
                          item["Value"] = "TRUE";
                      else
                          item["Value"] = "FALSE";
                      item.Update();
                  }

                  if (!bProperties)
                  {
                      SPListItem item = list.Items.Add();
                      item["Title"] = "SHOWPROPERTIES";
                      if (cbProperties.Checked)
                          item["Value"] = "TRUE";
                      else
                          item["Value"] = "FALSE";
                      item.Update();
                  }

                  if (!bBlackWhite)
                  {
                      SPListItem item = list.Items.Add();
                      item["Title"] = "BLACKWHITE";
                      if (cbBlackWhite.Checked)
                          item["Value"] = "TRUE";
                      else
                          item["Value"] = "FALSE";
                      item.Update();
                  }

                  if (!bShowSettings)
                  {
                      SPListItem item = list.Items.Add();
                      item["Title"] = "SHOWSETTINGS";
                      if (cbShowSettings.Checked)
                          item["Value"] = "TRUE";
                      else
                          item["Value"] = "FALSE";
                      item.Update();
                  }

                  if (!bScanSelect)
                  {
                      SPListItem item = list.Items.Add();
                      item["Title"] = "SCANSELECT";
                      if (cbScannerSelect.Checked)
                          item["Value"] = "TRUE";
                      else
                          item["Value"] = "FALSE";
                      item.Update();
                  }

                  // With endResponse true, Response.Redirect ends the request by throwing
                  // ThreadAbortException; the catch block below also catches it, and the runtime
                  // re-raises it once that block ends.
                  Page.Response.Redirect(GetOperationsURL(), true);
              }
              catch (Exception ex)
              {
                  // A failure anywhere in the save shows its message as a label appended after the
                  // form. Items updated before the failure keep their new values.
                  Label wError = new Label();
                  wError.Text = ex.Message;
                  wError.CssClass = "ms-formvalidation";
                  this.Controls.Add(wError);
              }
          }

          /// <summary>
          /// Builds the settings page URL under the current web, which may be a subweb and not the
          /// root web that holds the list. A Url ending in "/sites/team" gains a slash and becomes
          /// "/sites/team/_layouts/settings.aspx"; one already ending in "/" gains no second slash.
          /// </summary>
          private string GetOperationsURL()
          {
              string url = Microsoft.SharePoint.SPContext.Current.Web.Url;

              if (!url.EndsWith("/"))
                  url += "/";
              url += "_layouts/settings.aspx";

              return url;
          }

          protected override void OnLoad(EventArgs e)
          {
              base.OnLoad(e);
          }

          /// <summary>
          /// Maps text to SPControlMode. The getter returns the enum member's name, so setting
          /// "EDIT" reads back as "Edit".
          /// </summary>
          public string ControlMode
          {
              get { return mControlMode.ToString(); }

              set
              {
                  // Matching is exact and case-sensitive: "EDIT", "NEW" and "Display" are the only
                  // accepted strings, and any other value leaves the current mode unchanged.
                  switch (value)
                  {
                      case "EDIT":
                          {
                              mControlMode = SPControlMode.Edit;
                              break;
                          }

                      case "NEW":
                          {
                              mControlMode = SPControlMode.New;
                              break;
                          }

                      case "Display":
                          {
                              mControlMode = SPControlMode.Display;
                              break;
                          }
                  }
              }
          }

          

          /// <summary>
          /// Builds the form as a two-column table, label on the left and input on the right, after
          /// loading every list item into a hashtable keyed by title. Each control is checked or
          /// selected from its key when present and otherwise keeps its default.
          /// </summary>
          protected override void CreateChildControls()
          {
              // creating items in page from list values
              this.Controls.Add(controlsTable);
              // 99% width applies to the outer table that holds all rows.
              controlsTable.Width = System.Web.UI.WebControls.Unit.Percentage(99);

              // Maps item Title to Value text for the lookups below.
              Hashtable htConfig = new Hashtable();

              SPWeb web = SPContext.Current.Site.RootWeb;
              try
              {
                  // Indexing Lists by a title that does not exist throws, which is how a missing
                  // list is detected.
                  oList = web.Lists[sConfigName];
              }
              catch
              {
                  // Any failure to open the list leads to creating it with elevated rights; oList
                  // is assigned inside the delegate through the closure.
                  SPSecurity.RunWithElevatedPrivileges(delegate() { oList = CreateList(); });
              }
              foreach (SPListItem item in oList.Items)
              {
                  // An item with no Value, such as the seeded AUTORESOLUTION item, is stored as
                  // the empty string, so ToString below never meets null.
                  string s = "";
                  // Setting the value if value item is not null
                  if (item["Value"] != null)
                      s = item["Value"].ToString();

                  // Hashtable.Add throws on a repeated key, so two items with the same title stop
                  // the form from being built.
                  htConfig.Add(item.Title, s);
              }

              TableRow trRow = new TableRow();
              controlsTable.Rows.Add(trRow);

              TableCell tcCell = new TableCell();
              tcCell.Text = "Autogenerated Name";
              trRow.Cells.Add(tcCell);

              TableCell tcCell2 = new TableCell();
              trRow.Cells.Add(tcCell2);

              tcCell.CssClass = "ms-formlabel";
              tcCell2.CssClass = "ms-formbody";

              tcCell2.Controls.Add(cbAutoName);
              if (htConfig.Contains("AUTONAME"))
              {
                  // Any case of "true" counts: "True" or "TRUE" checks the box, while "", "FALSE"
                  // or "yes" leaves it unchecked.
                  cbAutoName.Checked = (htConfig["AUTONAME"].ToString().ToUpper() == "TRUE");
              }

              //-----------------

              trRow = new TableRow();
              controlsTable.Rows.Add(trRow);

              tcCell = new TableCell();
              tcCell.Text = "Format";
              trRow.Cells.Add(tcCell);

              tcCell2 = new TableCell();
              trRow.Cells.Add(tcCell2);

              tcCell.CssClass = "ms-formlabel";
              tcCell2.CssClass = "ms-formbody";

              tcCell2.Controls.Add(comboFormat);

              // A stored value outside the six items makes the SelectedValue setter throw; with no
              // FORMAT item, PDF is selected.
              if (htConfig.Contains("FORMAT"))
                  comboFormat.SelectedValue = htConfig["FORMAT"].ToString();
              else
                  comboFormat.SelectedValue = "PDF";

              //-----------------

              trRow = new TableRow();
              controlsTable.Rows.Add(trRow);

              tcCell = new TableCell();
              tcCell.Text = "Create Multipage Document";
              trRow.Cells.Add(tcCell);

              tcCell2 = new TableCell();
              trRow.Cells.Add(tcCell2);

              tcCell.CssClass = "ms-formlabel";
              tcCell2.CssClass = "ms-formbody";

              tcCell2.Controls.Add(cbMultipage);

              if (htConfig.Contains("MULTIPAGE"))
              {
                  cbMultipage.Checked = (htConfig["MULTIPAGE"].ToString().ToUpper() == "TRUE");
              }

              //-----------------

              trRow = new TableRow();
              controlsTable.Rows.Add(trRow);

              tcCell = new TableCell();
              tcCell.Text = "Overwrite existing document(s)";
              trRow.Cells.Add(tcCell);

              tcCell2 = new TableCell();
              trRow.Cells.Add(tcCell2);

              tcCell.CssClass = "ms-formlabel";
              tcCell2.CssClass = "ms-formbody";

              tcCell2.Controls.Add(cbOverwrite);

              if (htConfig.Contains("OVERWRITE"))
              {
                  cbOverwrite.Checked = (htConfig["OVERWRITE"].ToString().ToUpper() == "TRUE");
              }

              //-----------------

              trRow = new TableRow();
              controlsTable.Rows.Add(trRow);

              tcCell = new TableCell();
              tcCell.Text = "Show Document Properties";
              trRow.Cells.Add(tcCell);

              tcCell2 = new TableCell();
              trRow.Cells.Add(tcCell2);

              tcCell.CssClass = "ms-formlabel";
              tcCell2.CssClass = "ms-formbody";

              tcCell2.Controls.Add(cbProperties);

              if (htConfig.Contains("SHOWPROPERTIES"))
              {
                  cbProperties.Checked = (htConfig["SHOWPROPERTIES"].ToString().ToUpper() == "TRUE");
              }

              //-----------------

              trRow = new TableRow();
              controlsTable.Rows.Add(trRow);

              tcCell = new TableCell();
              tcCell.Text = "Scan in Black and White";
              trRow.Cells.Add(tcCell);

              tcCell2 = new TableCell();
              trRow.Cells.Add(tcCell2);

              tcCell.CssClass = "ms-formlabel";
              tcCell2.CssClass = "ms-formbody";

              tcCell2.Controls.Add(cbBlackWhite);

              if (htConfig.Contains("BLACKWHITE"))
              {
                  cbBlackWhite.Checked = (htConfig["BLACKWHITE"].ToString().ToUpper() == "TRUE");
              }

              //-----------------

              trRow = new TableRow();
              controlsTable.Rows.Add(trRow);

              tcCell = new TableCell();
              tcCell.Text = "Resolution";
              trRow.Cells.Add(tcCell);

              tcCell2 = new TableCell();
              trRow.Cells.Add(tcCell2);

              //-----------------

              
              if (htConfig.Contains("AUTORESOLUTION"))
                  fAutoRes.Text = htConfig["AUTORESOLUTION"].ToString();
              else
                  fAutoRes.Text = "";

              // The resolution cell holds a nested table with the hint text in one row and the
              // text box in the next.
              Table fTable = new Table();
              fTable.Width = System.Web.UI.WebControls.Unit.Percentage(80);
              tcCell2.Controls.Add(fTable);

              TableRow fRow = new TableRow();
              fTable.Rows.Add(fRow);
              TableCell fCell = new TableCell();
              fRow.Cells.Add(fCell);

              fCell.Text = "<span class='ms-formdescription'>Leave this field blank to use default scanner settings</span>";

              fRow = new TableRow();
              fTable.Rows.Add(fRow);
              fCell = new TableCell();
              fRow.Cells.Add(fCell);

              fCell.Controls.Add(fAutoRes);

              // Label and body classes for this row are set after the nested table is built; the
              // order has no effect on rendering.
              tcCell.CssClass = "ms-formlabel";
              tcCell2.CssClass = "ms-formbody";

              //-----------------

              
              trRow = new TableRow();
              controlsTable.Rows.Add(trRow);

              tcCell = new TableCell();
              // A single cell spanning both columns draws a rule between the scan options and the
              // display options.
              tcCell.ColumnSpan = 2;
              tcCell.Text = "<HR>";
              trRow.Cells.Add(tcCell);

              tcCell.CssClass = "ms-formlabel";

              //-----------------


              trRow = new TableRow();
              controlsTable.Rows.Add(trRow);

              tcCell = new TableCell();
              tcCell.Text = "Show Settings page to the end-user";
              trRow.Cells.Add(tcCell);

              tcCell2 = new TableCell();
              trRow.Cells.Add(tcCell2);

              tcCell.CssClass = "ms-formlabel";
              tcCell2.CssClass = "ms-formbody";

              tcCell2.Controls.Add(cbShowSettings);

              if (htConfig.Contains("SHOWSETTINGS"))
              {
                  cbShowSettings.Checked = (htConfig["SHOWSETTINGS"].ToString().ToUpper() == "TRUE");
              }

              //-----------------

              trRow = new TableRow();
              controlsTable.Rows.Add(trRow);

              tcCell = new TableCell();
              tcCell.Text = "Show select scanner dialog";
              trRow.Cells.Add(tcCell);

              tcCell2 = new TableCell();
              trRow.Cells.Add(tcCell2);

              tcCell.CssClass = "ms-formlabel";
              tcCell2.CssClass = "ms-formbody";

              tcCell2.Controls.Add(cbScannerSelect);

              if (htConfig.Contains("SCANSELECT"))
              {
                  cbScannerSelect.Checked = (htConfig["SCANSELECT"].ToString().ToUpper() == "TRUE");
              }

              //-----------------

              trRow = new TableRow();
              controlsTable.Rows.Add(trRow);

              // An empty left cell keeps the buttons under the input column.
              tcCell = new TableCell();
              trRow.Cells.Add(tcCell);

              // BUTTONS
              tcCell = new TableCell();
              // Right-aligns the nested buttons table within the input column.
              tcCell.Style.Add(System.Web.UI.HtmlTextWriterStyle.TextAlign, "right");
              tcCell.CssClass = "ms-descriptiontext";
              tcCell.Controls.Add(buttonsTable);
              trRow.Cells.Add(tcCell);

              trRow = new TableRow();
              buttonsTable.Rows.Add(trRow);

              tcCell = new TableCell();
              trRow.Cells.Add(tcCell);
              tcCell.Controls.Add(bSave);

              tcCell = new TableCell();
              trRow.Cells.Add(tcCell);
              tcCell.Controls.Add(bCancel);
          }

          #region CreateList

    /// <summary>
    /// Creates the settings list as a generic list in the root web, hides it from Quick Launch,
    /// adds an optional text column "Value" and shows it in the default view, then seeds one item
    /// per key. AUTORESOLUTION gets no Value, so it reads as empty; the other eight get "TRUE" or
    /// "FALSE" except FORMAT, which gets "PDF". Called only from the elevated delegate in
    /// CreateChildControls.
    /// </summary>
    private SPList CreateList()
    {
              // The site is opened anew by its ID, since only objects made inside the elevated
              // delegate run with its rights; the context's objects stay bound to the user.
              SPSite site = new SPSite(SPContext.Current.Site.ID);

              // Allows the writes below on a GET request, where SharePoint would otherwise reject
              // updates.
              site.AllowUnsafeUpdates = true;

              SPWeb web = site.RootWeb;
              web.AllowUnsafeUpdates = true;

              Guid guid = web.Lists.Add(sConfigName, "Lorlevo Scanner Plug-in Settings", SPListTemplateType.GenericList);

              
              // Lists.Add returns the new list's GUID, and the list object is looked up by it for
              // the changes that follow.
              SPList list = web.Lists[guid];
              // Removes the list from Quick Launch, and Update saves that setting before the field
              // is added.
              list.OnQuickLaunch = false;
              list.Update();

              list.Fields.Add("Value", SPFieldType.Text, false);
              list.Update();

              // The list is fetched again by GUID before its default view is changed, so the view
              // is read from an object taken after the Value field was added.
              list = web.Lists[guid];
              SPView view = list.DefaultView;
              view.ViewFields.Add("Value");
              view.Update();

              // Seed items use the same titles that bSave_Click and CreateChildControls look for,
              // and each is saved separately with Update.
              SPListItem item = list.Items.Add();
              item["Title"] = "AUTORESOLUTION";
              item.Update();


              item = list.Items.Add();
              item["Title"] = "AUTONAME";
              item["Value"] = "FALSE";
              item.Update();


              item = list.Items.Add();
              item["Title"] = "MULTIPAGE";
              item["Value"] = "TRUE";
              item.Update();


              item = list.Items.Add();
              item["Title"] = "OVERWRITE";
              item["Value"] = "TRUE";
              item.Update();

              item = list.Items.Add();
              item["Title"] = "SHOWPROPERTIES";
              item["Value"] = "TRUE";
              item.Update();

              item = list.Items.Add();
              item["Title"] = "BLACKWHITE";
              item["Value"] = "FALSE";
              item.Update();

              item = list.Items.Add();
              item["Title"] = "FORMAT";
              item["Value"] = "PDF";
              item.Update();


              item = list.Items.Add();
              item["Title"] = "SHOWSETTINGS";
              item["Value"] = "TRUE";
              item.Update();

              item = list.Items.Add();
              item["Title"] = "SCANSELECT";
              item["Value"] = "TRUE";
              item.Update();



              // The returned list is read in CreateChildControls to fill the controls with these
              // seeded values.
              return list;
    }

#endregion
}
}
