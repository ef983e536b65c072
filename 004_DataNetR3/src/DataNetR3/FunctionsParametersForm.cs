using System;
using System.Windows.Forms;
using DataNetBase.Forms;

namespace DataNetR3
{
    /// <summary>
    /// Formulario principal de la configuración de parámetros para las funciones
    /// </summary>
    public class FunctionsParametersForm : CustomForm
    {
        #region ATRIBUTOS

        /// <summary>
        /// Atributo que permite inicializar los componentes del formulario
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Atributos interrelacionados con la interfaz de la aplicación
        /// </summary>
        private System.Windows.Forms.GroupBox FoPasteurizationGroupBox;
        private System.Windows.Forms.Label TemperatureOfBacteriumDeathLabel;
        private System.Windows.Forms.Label ReferenceTemperatureLabel;
        private System.Windows.Forms.TextBox TemperatureOfBacteriumDeathTextBox;
        private System.Windows.Forms.TextBox ReferenceTemperatureTextBox;
        private System.Windows.Forms.Button FormCancelButton;
        private System.Windows.Forms.Button FormOKButton;

        /// <summary>
        /// Set when a box's text does not parse, so that OK keeps the dialog open and saves nothing
        /// </summary>
        private bool ValueRejected;

        #endregion ATRIBUTOS

        #region MANEJO DE EVENTOS

        /// <summary>
        /// Manejador del evento Load
        /// </summary>
        /// <param name="sender">Control que dispara este evento</param>
        /// <param name="e">Argumentos del evento</param>
        private void FunctionsParametersForm_Load(object sender, EventArgs e)
        {
            // Settings hold both values in Celsius; in Fahrenheit mode they are converted only for
            // display: Tref as a temperature (72.00 °C shows as 161.60), z as a temperature
            // difference (10.00 °C shows as 18.00).
            if (SettingsFile.BaseSettings.CelsiusMode)
            {
                ReferenceTemperatureTextBox.Text = SettingsFile.DataNetSettings.FunctionsParameters.ReferenceTemperature.ToString("f2");
                TemperatureOfBacteriumDeathTextBox.Text = SettingsFile.DataNetSettings.FunctionsParameters.TemperatureOfBacteriumDeath.ToString("f2");
            }
            else
            {
                ReferenceTemperatureTextBox.Text = DataNetBase.TemperatureConverter.CelsiusToFahrenheit(SettingsFile.DataNetSettings.FunctionsParameters.ReferenceTemperature).ToString("f2");
                TemperatureOfBacteriumDeathTextBox.Text = (SettingsFile.DataNetSettings.FunctionsParameters.TemperatureOfBacteriumDeath * 1.8f).ToString("f2");
            }
        }

        /// <summary>
        /// Manejador del evento Leave del componente ReferenceTemperatureTextBox
        /// </summary>
        /// <param name="sender">Control que dispara este evento</param>
        /// <param name="e">Argumentos del evento</param>
        private void ReferenceTemperatureTextBox_Leave(object sender, EventArgs e)
        {
            UpdateTextBoxValue(ReferenceTemperatureTextBox);
        }

        /// <summary>
        /// Manejador del evento Leave del componente TemperatureOfBacteriumDeathTextBox
        /// </summary>
        /// <param name="sender">Control que dispara este evento</param>
        /// <param name="e">Argumentos del evento</param>
        private void TemperatureOfBacteriumDeathTextBox_Leave(object sender, EventArgs e)
        {
            UpdateTextBoxValue(TemperatureOfBacteriumDeathTextBox);
        }

        /// <summary>
        /// Metodo que se encarga de normalizar la información dentro del textbox
        /// </summary>
        /// <param name="myTextBox">Textbox objetivo</param>
        /// <returns>El valor actualizado</returns>
        private float UpdateTextBoxValue(TextBox myTextBox)
        {
            // Starts at 0, so an empty box, text that does not parse, or a value outside the float
            // range all give 0.
            float myValue = 0;

            try
            {
                // An empty box shows no message and gives 0.
                if (!myTextBox.Text.Equals(""))
                {
                    // float.Parse follows the current culture, so the decimal separator accepted
                    // depends on the user's regional settings.
                    myValue = float.Parse(myTextBox.Text);
                }
                // The box shows the value used: "37.5" becomes "37.50". Text that does not parse
                // stays in the box to be corrected.
                myTextBox.Text = myValue.ToString("f2");
            }
            catch
            {
                MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG426"), SettingsFile.BaseSettings.ProductName);
                ValueRejected = true;
            }

            return myValue;
        }

        /// <summary>
        /// Manejador del evento Click del botón OK
        /// </summary>
        /// <param name="sender">Control que dispara el evento</param>
        /// <param name="e">Argumentos del evento</param>
        private void FormOKButton_Click(object sender, EventArgs e)
        {
            // Pressing Enter triggers the AcceptButton without leaving the box, so both boxes are
            // parsed again here. The OK result is set only when both parse; otherwise the dialog
            // stays open and nothing is saved.
            ValueRejected = false;
            // Typed in the shown unit, kept in Celsius as the settings hold them.
            Func<float, float> Celsius = v => SettingsFile.BaseSettings.CelsiusMode ? v : DataNetBase.TemperatureConverter.FahrenheitToCelsius(v);
            float ReferenceTemperature = Celsius(UpdateTextBoxValue(ReferenceTemperatureTextBox));
            float TemperatureOfBacteriumDeath = SettingsFile.BaseSettings.CelsiusMode ? UpdateTextBoxValue(TemperatureOfBacteriumDeathTextBox) : (float)DataNetBase.TemperatureConverter.FahrenheitToCelsiusAbs(UpdateTextBoxValue(TemperatureOfBacteriumDeathTextBox));
            if (ValueRejected) return;
            SettingsFile.DataNetSettings.FunctionsParameters.ReferenceTemperature = ReferenceTemperature;
            SettingsFile.DataNetSettings.FunctionsParameters.TemperatureOfBacteriumDeath = TemperatureOfBacteriumDeath;
            DialogResult = DialogResult.OK;
        }

        #endregion MANEJO DE EVENTOS

        #region INICIALIZACION DE FORMULARIO

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public FunctionsParametersForm()
        {
            InitializeComponent();
            // Set after InitializeComponent so values applied from resources there do not replace
            // it.
            Icon = SettingsFile.BaseSettings.GetIcon();
            ApplyCustomForm(this);
        }

        /// <summary>
        /// Limpia los recursos que se estén usando
        /// </summary>
        /// <param name="disposing">Si es true, este método libera los recursos administrados</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // Libera los componentes
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Método necesario para admitir el Diseñador, no se puede modificar 
        /// el contenido del método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FunctionsParametersForm));
            this.FoPasteurizationGroupBox = new System.Windows.Forms.GroupBox();
            this.TemperatureOfBacteriumDeathTextBox = new System.Windows.Forms.TextBox();
            this.ReferenceTemperatureTextBox = new System.Windows.Forms.TextBox();
            this.TemperatureOfBacteriumDeathLabel = new System.Windows.Forms.Label();
            this.ReferenceTemperatureLabel = new System.Windows.Forms.Label();
            this.FormCancelButton = new System.Windows.Forms.Button();
            this.FormOKButton = new System.Windows.Forms.Button();
            this.FoPasteurizationGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // FoPasteurizationGroupBox
            this.FoPasteurizationGroupBox.Controls.Add(this.TemperatureOfBacteriumDeathTextBox);
            this.FoPasteurizationGroupBox.Controls.Add(this.ReferenceTemperatureTextBox);
            this.FoPasteurizationGroupBox.Controls.Add(this.TemperatureOfBacteriumDeathLabel);
            this.FoPasteurizationGroupBox.Controls.Add(this.ReferenceTemperatureLabel);
            resources.ApplyResources(this.FoPasteurizationGroupBox, "FoPasteurizationGroupBox");
            this.FoPasteurizationGroupBox.Name = "FoPasteurizationGroupBox";
            this.FoPasteurizationGroupBox.TabStop = false;
            // 
            // TemperatureOfBacteriumDeathTextBox
            resources.ApplyResources(this.TemperatureOfBacteriumDeathTextBox, "TemperatureOfBacteriumDeathTextBox");
            this.TemperatureOfBacteriumDeathTextBox.Name = "TemperatureOfBacteriumDeathTextBox";
            this.TemperatureOfBacteriumDeathTextBox.Leave += new System.EventHandler(this.TemperatureOfBacteriumDeathTextBox_Leave);
            // 
            // ReferenceTemperatureTextBox
            resources.ApplyResources(this.ReferenceTemperatureTextBox, "ReferenceTemperatureTextBox");
            this.ReferenceTemperatureTextBox.Name = "ReferenceTemperatureTextBox";
            this.ReferenceTemperatureTextBox.Leave += new System.EventHandler(this.ReferenceTemperatureTextBox_Leave);
            // 
            // TemperatureOfBacteriumDeathLabel
            resources.ApplyResources(this.TemperatureOfBacteriumDeathLabel, "TemperatureOfBacteriumDeathLabel");
            this.TemperatureOfBacteriumDeathLabel.Name = "TemperatureOfBacteriumDeathLabel";
            // 
            // ReferenceTemperatureLabel
            resources.ApplyResources(this.ReferenceTemperatureLabel, "ReferenceTemperatureLabel");
            this.ReferenceTemperatureLabel.Name = "ReferenceTemperatureLabel";
            // 
            // FormCancelButton
            this.FormCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.FormCancelButton, "FormCancelButton");
            this.FormCancelButton.Name = "FormCancelButton";
            this.FormCancelButton.UseVisualStyleBackColor = true;
            // 
            // FormOKButton
            this.FormOKButton.DialogResult = System.Windows.Forms.DialogResult.None;
            resources.ApplyResources(this.FormOKButton, "FormOKButton");
            this.FormOKButton.Name = "FormOKButton";
            this.FormOKButton.UseVisualStyleBackColor = true;
            this.FormOKButton.Click += new System.EventHandler(this.FormOKButton_Click);
            // 
            // FunctionsParametersForm
            this.AcceptButton = this.FormOKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.FormCancelButton;
            this.Controls.Add(this.FormCancelButton);
            this.Controls.Add(this.FormOKButton);
            this.Controls.Add(this.FoPasteurizationGroupBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FunctionsParametersForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FunctionsParametersForm_Load);
            this.Controls.SetChildIndex(this.FoPasteurizationGroupBox, 0);
            this.Controls.SetChildIndex(this.FormOKButton, 0);
            this.Controls.SetChildIndex(this.FormCancelButton, 0);
            this.FoPasteurizationGroupBox.ResumeLayout(false);
            this.FoPasteurizationGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion INICIALIZACION DE FORMULARIO
    }
}
