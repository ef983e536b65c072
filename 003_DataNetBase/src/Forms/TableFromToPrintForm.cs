/*
 * A modal dialog lets the user pick a from/to date-time range within given bounds, and the caller
 * reads the range back with GetFromDateTime and GetToDateTime once ShowDialog returns OK. The OK
 * handler closes the form only when the range is in order; otherwise it shows a localized message
 * and keeps the form open. Cancel closes through the button's own DialogResult.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace DataNetBase.Forms;

[System.ComponentModel.Browsable(false)]
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class TableFromToPrintForm : System.Windows.Forms.Form
{
  #region Constructors and destructor

  public TableFromToPrintForm(String DateTimeFormatString, DateTime MinDateTime,
    DateTime MaxDateTime)
  {
    InitializeComponent();
    Icon = Settings.SettingsFile.BaseSettings.GetIcon();
    // Both pickers share one custom display format, so the two ends of the range read alike.
    FromDateTimePicker.Format = ToDateTimePicker.Format =
      System.Windows.Forms.DateTimePickerFormat.Custom;
    FromDateTimePicker.CustomFormat = ToDateTimePicker.CustomFormat = DateTimeFormatString;
    // A chained assignment runs right to left, so the From picker starts at MinDateTime and both
    // pickers refuse earlier values.
    FromDateTimePicker.MinDate = ToDateTimePicker.MinDate = FromDateTimePicker.Value = MinDateTime;
    // The To picker starts at MaxDateTime, so the default selection covers the whole allowed
    // range.
    FromDateTimePicker.MaxDate = ToDateTimePicker.MaxDate = ToDateTimePicker.Value = MaxDateTime;
  }

  #endregion Constructors and destructor

  #region -------------------- Event handlers ----------------------------------------

  private void FormOKButton_Click(object sender, System.EventArgs e)
  {
    // Equal times pass this check, so a range of a single instant is accepted.
    if (FromDateTimePicker.Value > ToDateTimePicker.Value)
    {
      System.Windows.Forms.MessageBox.Show(Settings.SettingsFile.BaseSettings.GetString("Demands from time, must be at or before to time..."),
        Settings.SettingsFile.BaseSettings.ProductName);
    }
    else
    {
      // FormOKButton has DialogResult None, so the form closes only here, after the check, and
      // never when the range is reversed.
      DialogResult = System.Windows.Forms.DialogResult.OK;
      Close();
    }
  }

  #endregion -------------------- Event handlers ----------------------------------------

  #region -------------------- Public helper methods ----------------------------------------

  /// <summary>
  /// Only meaningful after the dialog returned OK, because only then is From at or before To.
  /// </summary>
  public DateTime GetFromDateTime()
  {
    return FromDateTimePicker.Value;
  }

  public DateTime GetToDateTime()
  {
    return ToDateTimePicker.Value;
  }

  #endregion -------------------- Public helper methods ----------------------------------------

  #region -------------------- Fields  ----------------------------------------

  private System.ComponentModel.IContainer components;
  private System.Windows.Forms.DateTimePicker FromDateTimePicker;
  private System.Windows.Forms.Label FromLabel;
  private System.Windows.Forms.Label ToLabel;
  private System.Windows.Forms.DateTimePicker ToDateTimePicker;
  private System.Windows.Forms.Button FormCancelButton;
  private System.Windows.Forms.Button FormOKButton;

  #endregion -------------------- Fields  ----------------------------------------

  #region -------------------- Protect methods ----------------------------------------

  protected override void Dispose(bool disposing)
  {
    if (disposing)
    {
      if (components != null)
      {
        components.Dispose();
      }
    }

    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    System.ComponentModel.ComponentResourceManager resources = new
      System.ComponentModel.ComponentResourceManager(typeof(TableFromToPrintForm));
    FromDateTimePicker = new System.Windows.Forms.DateTimePicker();
    FromLabel = new System.Windows.Forms.Label();
    ToLabel = new System.Windows.Forms.Label();
    ToDateTimePicker = new System.Windows.Forms.DateTimePicker();
    FormCancelButton = new System.Windows.Forms.Button();
    FormOKButton = new System.Windows.Forms.Button();
    SuspendLayout();
    //
    // FromDateTimePicker
    //
    FromDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
    resources.ApplyResources(FromDateTimePicker, "FromDateTimePicker");
    FromDateTimePicker.Name = "FromDateTimePicker";
    //
    // FromLabel
    //
    resources.ApplyResources(FromLabel, "FromLabel");
    FromLabel.Name = "FromLabel";
    //
    // ToLabel
    //
    resources.ApplyResources(ToLabel, "ToLabel");
    ToLabel.Name = "ToLabel";
    //
    // ToDateTimePicker
    //
    ToDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
    resources.ApplyResources(ToDateTimePicker, "ToDateTimePicker");
    ToDateTimePicker.Name = "ToDateTimePicker";
    //
    // FormCancelButton
    //
    FormCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    resources.ApplyResources(FormCancelButton, "FormCancelButton");
    FormCancelButton.Name = "FormCancelButton";
    FormCancelButton.UseVisualStyleBackColor = true;
    //
    // FormOKButton
    //
    FormOKButton.DialogResult = System.Windows.Forms.DialogResult.None;
    resources.ApplyResources(FormOKButton, "FormOKButton");
    FormOKButton.Name = "FormOKButton";
    FormOKButton.UseVisualStyleBackColor = true;
    FormOKButton.Click += new System.EventHandler(FormOKButton_Click);
    //
    // TableFromToPrintForm
    //
    resources.ApplyResources(this, "$this");
    AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    CancelButton = FormCancelButton;
    Controls.Add(FormCancelButton);
    Controls.Add(FormOKButton);
    Controls.Add(ToLabel);
    Controls.Add(ToDateTimePicker);
    Controls.Add(FromLabel);
    Controls.Add(FromDateTimePicker);
    FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
    MaximizeBox = false;
    MinimizeBox = false;
    Name = "TableFromToPrintForm";
    ShowInTaskbar = false;
    ResumeLayout(false);
    PerformLayout();
  }

  #endregion -------------------- Protect methods ----------------------------------------
}
