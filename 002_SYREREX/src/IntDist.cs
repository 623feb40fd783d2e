using NumericalCalculation;
using System.Windows.Forms;

namespace SYREREX
{
}
