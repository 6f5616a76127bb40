/*
 * Shows a small dialog with a path box, a check box and OK and Cancel buttons, all in one flow
 * panel. The buttons set the dialog result, and Enter and Escape trigger them through AcceptButton
 * and CancelButton. After the dialog closes, the caller reads the typed path and the check state
 * through two read-only properties that read the controls directly.
 */
using System.Windows.Forms;

namespace Cutting
{
    /// <summary>
    /// Asks for the output folder and whether to convert to TS.
    /// </summary>
    public class Select : Form
    {
        #region Attributes
        private TextBox _path = new TextBox();
        private CheckBox _convertToTS = new CheckBox();
        #endregion
        public Select()
        {
            Button ok = new Button();
            Button cancel = new Button();
            FlowLayoutPanel panel = new FlowLayoutPanel();
            _path.Width = 300;
            _convertToTS.Text = "Convert to TS";
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            panel.Dock = DockStyle.Fill;
            panel.Controls.AddRange(new Control[] { _path, _convertToTS, ok, cancel });
            Controls.Add(panel);
            AcceptButton = ok;
            CancelButton = cancel;
            Width = 340;
            Height = 140;
        }
        #region Public Attributes
        /// <summary>
        /// The output folder.
        /// </summary>
        public string SelectedPath
        {
            get { return _path.Text; }
        }
        public bool ConvertToTS
        {
            get { return _convertToTS.Checked; }
        }
        #endregion
    }
}
