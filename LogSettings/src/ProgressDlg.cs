using System;
using System.Windows.Forms;
using LogSettings.Resources;

namespace LogSettings
{
    public partial class ProgressDlg : Form
    {
        public Action Worker { get; set; }

        public ProgressDlg(Action worker)
        {
            InitializeComponent();

            lbl_processing.Text = StringResources.msg_dialog_loading;
            if (worker == null)
            {
                throw new ArgumentNullException();
            }
            else
            {
                this.Worker = worker;
            }
        }

        public void updateCaption(string msg)
        {
            lbl_processing.Text = msg;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Worker runs on the thread pool; the continuation is scheduled on the UI context and
            // closes the dialog even when Worker throws, with the result Abort.
            System.Threading.Tasks.Task
            .Factory.StartNew(this.Worker)
            .ContinueWith(t => { if (t.Exception != null) { this.DialogResult = DialogResult.Abort; } this.Close(); }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());

        }

    }
}
