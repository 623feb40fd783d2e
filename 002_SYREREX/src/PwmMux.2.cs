using ZALDEDEX;

namespace SYREREX
{
}
