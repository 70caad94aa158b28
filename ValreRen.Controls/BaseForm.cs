/*
 * A base form that hides on close rather than disposing; when flagged as a queue form, it also
 * clears the shared WindowsControl view flag and asks it to show the next queued form.
 */
using System.Windows.Forms;

namespace ValreRen.Controls
{
    public partial class BaseForm : Form
    {
        /// <summary>
        /// False by default; set it with setIsQueueForm before CloseForm runs.
        /// </summary>
        private bool _isQueueForm;
        public BaseForm()
        {
            _isQueueForm = false;
            InitializeComponent();
        }

        public void setIsQueueForm(bool isQueueForm)
        {
            _isQueueForm = isQueueForm;
        }

        public bool getIsQueueForm()
        {
            return _isQueueForm;
        }

        protected virtual void CloseForm()
        {
            this.Hide();
            if(_isQueueForm)
            {
                PlatformCommon.WindowsControl.Instance.setIsViewForm(false);
                PlatformCommon.WindowsControl.Instance.ViewFormInQueue();
            }
        }
    }
}
