namespace NumericalCalculation
{
}
