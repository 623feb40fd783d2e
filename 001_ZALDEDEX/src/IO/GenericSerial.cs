/*
 * A concrete device bound to the ISERIAL adapter type, adding no behaviour of its own.
 */
namespace ZALDEDEX.IO
{
    public class GenericSerial : Device<ISERIAL>
    {

    }
}
