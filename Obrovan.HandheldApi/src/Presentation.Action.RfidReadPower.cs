/*
 * Stores the given power in readPower as is, without range checks.
 */
using Obrovan.EPC.TDT;

namespace Obrovan.HandheldApi
{
  partial class Presentation
  {
    public void ActionRfidSetReadPower(int power)
    {
      readPower = power;
    }
  }
}
