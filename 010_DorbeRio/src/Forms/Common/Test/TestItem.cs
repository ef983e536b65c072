/*
 * A row control that runs one test, shows its result as an image and can wait for the operator to
 * confirm it with YES or NO. Start runs the test method on the calling thread. If user input is
 * required, Start enables the buttons and blocks on a ManualResetEvent until a button handler sets
 * the final status and signals it, or an hour passes. UI changes go through Invoke, so Start can
 * run off the UI thread.
 */
using System;
using System.Windows.Forms;
using DorbeRio.Definitions.General;
using DorbeRio.Testers.Generic;

namespace DorbeRio.Forms.Common.Test
{
    public partial class TestItem : UserControl
    {
        TestMethodDelegate testMethodHandler;
        UserValidationTimedOutDelegate userValidationTimedOut;
        /// <summary>
        /// Result returned by the test method, kept until YES accepts it; NO and timeout set ERROR
        /// instead.
        /// </summary>
        private ResultEnum partialTestStatus { get; set; }
        ResultEnum _testStatus;
        public ResultEnum testStatus
        {
            get
            {
                return _testStatus;
            }
            set
            {
                // Called from another thread, the setter re-runs itself on the UI thread and
                // returns.
                if (statusImage.InvokeRequired)
                {
                    statusImage.Invoke(new Action(() => this.testStatus = value));
                    return;
                }
                _testStatus = value;
                try
                {
                    // The enum's integer value indexes the shared image list; a bad index is
                    // caught and clears the image.
                    statusImage.Image = StaticResources.ResultImageList.Images[(int)value];
                }
                catch (System.Exception)
                {
                    statusImage.Image = null;
                }
            }
        }

        public bool requiresUserInterference
        {
            get { return ManualOKButton.Visible; }
            // YES and NO are shown or hidden together; the getter reads only YES.
            protected set { NOButton.Visible = ManualOKButton.Visible = value; }
        }
        
        /// <summary>
        /// 60 * 60 * 1000 = 3,600,000 ms.
        /// </summary>
        static readonly int WAIT_TIME = 60 * 60 * 1000; // 1 hora
        
        /// <summary>
        /// Starts unsignalled; a YES or NO click sets it to release the wait in Start.
        /// </summary>
        private readonly System.Threading.ManualResetEvent mre = new System.Threading.ManualResetEvent(false);

        public TestItem(TestTemplate testTemplate)
        {
            InitializeComponent();
            // Set label descriptor.
            this.TextLabel.Text = testTemplate.Text;
            testMethodHandler = new TestMethodDelegate(testTemplate.testMethod);

            // add the event handeling for an alternative ManualOKButton.
            this.userValidationTimedOut = new UserValidationTimedOutDelegate(testTemplate.userValidationTimedOut);
            // Added after the designer's handler, so the template's callback runs after
            // ManualOKButton_Click.
            this.ManualOKButton.Click += new EventHandler(testTemplate.OnOKButtonPressed);
            this.requiresUserInterference = testTemplate.RequiresUserInterference;
            // Buttons stay disabled until Start has a result to confirm.
            this.NOButton.Enabled = this.ManualOKButton.Enabled = false;
        }

        public void Start()
        {
            showProgressBar(true);
            partialTestStatus = testMethodHandler();
            if (this.requiresUserInterference)
            {
                EnableManualOKButton(true);
                // Blocks the calling thread until a click sets mre or the hour runs out.
                if (mre.WaitOne(WAIT_TIME) == false) // time out
                {
                    this.testStatus = ResultEnum.ERROR;
                    showProgressBar(false);
                }
            }
            else
            {
                this.testStatus = partialTestStatus;
                showProgressBar(false);
            }
            // Runs on every path, so the buttons end disabled.
            EnableManualOKButton(false);
        }

        void showProgressBar(bool show)
        {
            if (this.progressBar.InvokeRequired)
            {
                this.progressBar.Invoke(new EnableDelegate(showProgressBar), new object[] { show });
            }
            else
                this.progressBar.Visible = show;
        }

        void EnableManualOKButton(bool enabled)
        {
            if (this.ManualOKButton.InvokeRequired)
            {
                this.ManualOKButton.Invoke(new BooleanMethodDelegate(EnableManualOKButton), new object[] { enabled });
                return;
            }
            this.ManualOKButton.Enabled = enabled;
            this.NOButton.Enabled = enabled;
            // Moves keyboard focus to YES and writes "*" when that succeeds.
            if (ManualOKButton.Focus()) Console.Write("*");
        }

        private void ManualOKButton_Click(object sender, EventArgs e)
        {
            this.testStatus = partialTestStatus;
            mre.Set();
            showProgressBar(false);
        }

        private void NOButton_Click(object sender, EventArgs e)
        {
            this.testStatus = ResultEnum.ERROR;
            // Calls the template's callback before releasing the wait in Start.
            userValidationTimedOut();
            mre.Set();
            showProgressBar(false);
            EnableManualOKButton(false);
        }
    }
}
