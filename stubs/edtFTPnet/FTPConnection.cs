// Stand-in for EnterpriseDT edtFTPnet's FTPConnection component: the main window holds one on
// its designer surface (never used for a transfer), so only the component and the properties
// the designer sets are here.
using System.ComponentModel;
using System.Windows.Forms;

namespace EnterpriseDT.Net.Ftp
{
    public class FTPConnection : Component
    {
        public FTPConnection(IContainer container) { container.Add(this); }
        public Control ParentControl { get; set; }
        public int Timeout { get; set; }
        public long TransferNotifyInterval { get; set; }
    }
}
