// Stand-in for the PCM kernel's configuration wizard: the interface an object type's wizard
// implements and a plain form of the host's that shows its page. Not the host's own code.
using System;
using System.Windows.Forms;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.PCMConfigurationWizard
{
    /// <summary>
    /// What an object type's configuration wizard hands to the host's wizard form.
    /// </summary>
    public interface IPCMConfigurationWizard
    {
        /// <summary>
        /// The page the form shows.
        /// </summary>
        Control Page { get; }
        string[] FunctionBlocks { get; }
        string MimicFilePath { get; }
    }

    /// <summary>
    /// The host's wizard form: shows the page of nso's object type's wizard with Finish, Cancel
    /// and, unless hidden, Next. Finish imports the wizard's configuration and closes.
    /// </summary>
    public class PCMConfigurationWizard : Form
    {
        private readonly IPCMNavigatorStructureObject nso;
        private readonly IPCMConfigurationWizardBroker broker;
        private readonly IPCMConfigurationWizard wizard;
        private readonly Button next = new Button();

        public PCMConfigurationWizard(IPCMNavigatorStructureObject nso)
        {
            this.nso = nso;
            broker = (IPCMConfigurationWizardBroker)nso.PCMObjectType;
            wizard = broker.GetConfigurationWizard();
            Text = nso.Caption;
            Width = 480;
            Height = 400;

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 36;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            Button finish = new Button();
            finish.Text = "Finish";
            finish.Click += new EventHandler(finish_Click);
            next.Text = "Next";
            buttons.Controls.AddRange(new Control[] { cancel, finish, next });

            wizard.Page.Dock = DockStyle.Fill;
            Controls.Add(wizard.Page);
            Controls.Add(buttons);
            CancelButton = cancel;
        }

        public Crownwood.DotNetMagic.Controls.Status EnableNextButton
        {
            get { return next.Visible ? Crownwood.DotNetMagic.Controls.Status.Default : Crownwood.DotNetMagic.Controls.Status.Hidden; }
            set { next.Visible = value != Crownwood.DotNetMagic.Controls.Status.Hidden; }
        }

        private void finish_Click(object sender, EventArgs e)
        {
            broker.ImportConfigurationFromWizard(nso, wizard.FunctionBlocks, wizard.MimicFilePath);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
