using System.Windows.Forms;

namespace SYREREX
{
}
