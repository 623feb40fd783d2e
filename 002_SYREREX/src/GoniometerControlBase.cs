namespace SYREREX
{
}
